/*
 * Contract for content that can be signed and sent, returning a structure.
 */
namespace Fiskal.Interfaces
{
    internal interface IFileStructure
    {
        string Content { get; }
        IFileStructure SignAndSend();
    }
}
