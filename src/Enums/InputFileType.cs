/*
 * Names the six kinds of input file, numbered from zero.
 */
namespace Fiskal.Enums
{
    internal enum InputFileType
    {
        PoslovniProstor,
        Racun,
        Echo,
        Provjera,
        PrateciDokument,
        RacunSaPratecimDokumentom
    }
}
