/*
 * Three query kinds, Receipt, Shop and Echo, numbered from zero.
 */
namespace Fiskal.Enums
{
    internal enum QueryType
    {
        Receipt,
        Shop,
        Echo
    }
}
