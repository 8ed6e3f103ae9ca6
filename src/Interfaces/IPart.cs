/*
 * A write-only parameter array plus a method returning a PorezType.
 */
namespace Fiskal.Interfaces
{
    internal interface IPart
    {
        string[] Params { set; }

        PorezType GetTax();
    }
}
