/*
 * Maps an input file type to the output structure that processes it, passing the serialized input
 * text to that structure's constructor. Each structure derives from OutputStructure and is
 * returned through the IFileStructure interface. An unknown type throws
 * ArgumentOutOfRangeException.
 */
using System;
using Fiskal.Enums;
using Fiskal.Interfaces;
using Fiskal.Output_structures;
using Fiskal.Output_structures.Base;

namespace Fiskal.Factories
{
    internal static class FileStructureFactory
    {
        internal static IFileStructure Create( InputFileType ift, string serializedstructure, long timeout)
        {
            OutputStructure structure = null;

            //See InputFileType for information
            switch ( ift )
            {
                case InputFileType.PoslovniProstor:
                    structure = new PoslovniProstorStructure( serializedstructure );
                    break;

                case InputFileType.Racun:
                    structure = new RacunStructure( serializedstructure, false );
                    break;

                case InputFileType.Echo:
                    structure = new EchoStructure( serializedstructure );
                    break;

                case InputFileType.Provjera:
                    // The Provjera type reuses RacunStructure, with the second constructor
                    // argument set to true instead of false.
                    structure = new RacunStructure( serializedstructure, true );
                    break;

                case InputFileType.PrateciDokument:
                    structure = new PrateciDokumentStructure( serializedstructure);
                    break;

                case InputFileType.RacunSaPratecimDokumentom:
                    structure = new RacunSaPratecimDokumentomStructure( serializedstructure);
                    break;
                default:
                    // Reached for enum values that have no case above, so each newly added
                    // InputFileType needs a case here.
                    throw new ArgumentOutOfRangeException(nameof(ift), ift, null);
            }

            return structure;
        }
    }
}
