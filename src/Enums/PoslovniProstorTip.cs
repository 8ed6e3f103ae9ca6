/*
 * Three cases, SAdresom, BezAdrese and Nijedan, numbered from zero.
 */
namespace Fiskal.Enums
{
    internal enum PoslovniProstorTip
    {
        SAdresom,
        BezAdrese,
        Nijedan
    }
}
