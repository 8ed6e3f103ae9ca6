/*
 * Parses the first line of a receipt input file into read-only properties. The line is split into
 * values that are read by position. Payment method and sequence mark are mapped to enums, and
 * amounts are normalized through FiskStringXT. The number of required values depends on the input
 * file type; the receipt-with-accompanying-document type needs two extra values. Any failure
 * writes an InputError to HistoryLog and throws a FiskException naming the offending parameter.
 */
using System;
using System.IO;
using Fiskal.Enums;

namespace Fiskal.Parsing.Textline_data
{
    internal class GeneralInfo
    {
        /// <summary>
        /// Positions 1 to 16 are shared by both receipt types; the
        /// receipt-with-accompanying-document type adds positions 17 and 18.
        /// </summary>
        private const int RacunPropertiesCount = 16;
        private const int RacunPdPropertiesCount = 18;

        /// <summary>
        /// Input file types other than the two receipt types keep the default of 16.
        /// </summary>
        protected int PropertyCount { get; } = RacunPropertiesCount;

        public GeneralInfo( string generalLine, InputFileType inputFileType )
        {
            if ( inputFileType == InputFileType.Racun )
            {
                PropertyCount = RacunPropertiesCount;
            }
            else if ( inputFileType == InputFileType.RacunSaPratecimDokumentom )
            {
                PropertyCount = RacunPdPropertiesCount;
            }

            string[] gl = InputReformatter.GetUnits( generalLine );

            int gll = gl.Length;
            // Only too few values are rejected. Surplus values are ignored: for example, 20 values
            // on a Racun line pass, and values 17 to 20 are never read.
            if ( gll < PropertyCount )
            {
                // The history entry is recorded as a Receipt query for both receipt file types.
                HistoryLog.SetFirstLine( QueryType.Receipt, null );
                HistoryLog.SetSecondLine( ResultType.InputError, $"Broj vrijednosti u prvoj liniji za račun mora biti {PropertyCount}, a proslijeđeno je {gll}." );

                throw new InvalidDataException( $"Broj vrijednosti u prvoj liniji za račun mora biti {PropertyCount}, a proslijeđeno je {gll}." );
            }

            // Updated before each field is read so the catch blocks can name the failing field. If
            // the amount at position 8 fails, the added error reads "Neispravna vrijednost na
            // polju 'IznosUkupno (parametar 8)' u retku 1."
            string parametarName = "";
            try
            {
                parametarName = "OIB (parametar 1)";
                Oib = FiskStringXT.GetFiskValue( gl[0] );

                parametarName = "USustavuPDVa (parametar 2)";
                // True only for the exact value "1"; "0", "true" or an empty value give false. The
                // same rule applies to NaknadnaDostava.
                USustavuPdVa = FiskStringXT.GetFiskValue( gl[1] ) == "1";

                parametarName = "Datum (parametar 3)";
                string datum = FiskStringXT.GetFiskValue( gl[2] );
                // When GetFiskValue returns null for this position, Datum is not set and keeps
                // default(DateTime).
                if ( datum != null )
                {
                    Datum = FiskStringXT.ParseFiskDateTime( datum );
                }

                parametarName = "OznakaSlijednosti (parametar 4)";
                OznakaSlijednosti = GetOznakaSlijednosti( FiskStringXT.GetFiskValue( gl[3] ) );

                parametarName = "BrOznRac (parametar 5)";
                BrOznDok = FiskStringXT.GetFiskValue( gl[4] );

                parametarName = "OznakaPoslovnogProstora (parametar 6)";
                OznakaPoslovnogProstora = FiskStringXT.GetFiskValue( gl[5] );

                parametarName = "OznakaNaplatnogUredjaja (parametar 7)";
                OznakaNaplatnogUredjaja = FiskStringXT.GetFiskValue( gl[6] );

                parametarName = "IznosUkupno (parametar 8)";
                // Amounts are kept as the strings ParseFiskAmount returns, not as numbers.
                IznosUkupno = FiskStringXT.ParseFiskAmount( FiskStringXT.GetFiskValue( gl[7] ) );

                parametarName = "NacinPlacanja (parametar 9)";
                NacinPlacanja = GetNacinPlacanja( FiskStringXT.GetFiskValue( gl[8] ) );

                parametarName = "OIBOper (parametar 10)";
                OibOperativca = FiskStringXT.GetFiskValue( gl[9] );

                parametarName = "NaknadnaDostava (parametar 11)";
                NaknadnaDostava = FiskStringXT.GetFiskValue( gl[10] ) == "1";

                parametarName = "IznosOslobodjenPDVa (parametar 12)";
                IznosOslobodjenPdVa = FiskStringXT.ParseFiskAmount( FiskStringXT.GetFiskValue( gl[11] ) );

                parametarName = "IznosMarze (parametar 13)";
                IznosMarze = FiskStringXT.ParseFiskAmount( FiskStringXT.GetFiskValue( gl[12] ) );

                parametarName = "IznosNepodlozanOporezivanju (parametar 14)";
                IznosNepodlozanOporezivanju = FiskStringXT.ParseFiskAmount( FiskStringXT.GetFiskValue( gl[13] ) );

                parametarName = "ParagonBrojRacuna (parametar 15)";
                ParagonBrojRacuna = FiskStringXT.GetFiskValue( gl[14] );

                parametarName = "SpecijalnaNamjena (parametar 16)";
                SpecijalnaNamjena = FiskStringXT.GetFiskValue( gl[15] );

                // Indexes 16 and 17 can be read only because PropertyCount was 18 for this type,
                // so the length check above already guaranteed them.
                if ( inputFileType == InputFileType.RacunSaPratecimDokumentom )
                {
                    parametarName = "JirPD (parametar 17)";
                    JirPd = FiskStringXT.GetFiskValue( gl[RacunPropertiesCount] );

                    parametarName = "ZkiPD (parametar 18)";
                    ZastKodPd = FiskStringXT.GetFiskValue( gl[17] );
                }
            }
            catch ( FiskException e )
            {
                // Adds the field-specific entry to the existing exception and rethrows it with
                // "throw;", which keeps the original stack trace.
                e.AddError( ErrorCodes.InvalidFieldValue, $"Neispravna vrijednost na polju '{parametarName}' u retku 1." );

                HistoryLog.SetFirstLine( QueryType.Receipt, null );
                HistoryLog.SetSecondLine( ResultType.InputError, e.Message );

                throw;
            }
            catch ( NullReferenceException nre )
            {
                // A null value that reaches code which dereferences it becomes a FiskException
                // reporting that the named field must not be empty.
                FiskException ex = new FiskException( nre.Message );
                ex.AddError( ErrorCodes.InvalidData, $"'{parametarName}' ne smije biti prazan." );

                HistoryLog.SetFirstLine( QueryType.Receipt, null );
                HistoryLog.SetSecondLine( ResultType.InputError, ex.Message );

                throw ex;
            }
        }

        public string BrOznDok { get; }

        public DateTime Datum { get; }

        public string IznosMarze { get; }

        public string IznosNepodlozanOporezivanju { get; }

        public string IznosOslobodjenPdVa { get; }

        public string IznosUkupno { get; }

        public string JirPd { get; }

        public NacinPlacanjaType NacinPlacanja { get; }

        public bool NaknadnaDostava { get; }

        public string Oib { get; }

        public string OibOperativca { get; }

        public string OznakaNaplatnogUredjaja { get; }

        public string OznakaPoslovnogProstora { get; }

        public OznakaSlijednostiType OznakaSlijednosti { get; }

        public string ParagonBrojRacuna { get; }

        public string SpecijalnaNamjena { get; }

        public bool USustavuPdVa { get; }

        public string ZastKodPd { get; }

        /// <summary>
        /// The match is case-sensitive: "g", null or any unknown letter throws. The constructor's
        /// catch then adds the parameter 9 field name to that exception.
        /// </summary>
        private NacinPlacanjaType GetNacinPlacanja( string p )
        {
            switch ( p )
            {
                case "G":
                    return NacinPlacanjaType.G;

                case "K":
                    return NacinPlacanjaType.K;

                case "C":
                    return NacinPlacanjaType.C;

                case "T":
                    return NacinPlacanjaType.T;

                case "O":
                    return NacinPlacanjaType.O;
            }

            FiskException ex = new FiskException( "Nepoznat način plaćanja '" + p + "'." );
            ex.AddError( ErrorCodes.InvalidData, "Nepoznat način plaćanja '" + p + "'." );

            throw ex;
        }

        /// <summary>
        /// Only "N" and "P" are accepted; anything else, including null, throws a FiskException
        /// with an InvalidData entry.
        /// </summary>
        private OznakaSlijednostiType GetOznakaSlijednosti( string p )
        {
            switch ( p )
            {
                case "N":
                    return OznakaSlijednostiType.N;

                case "P":
                    return OznakaSlijednostiType.P;
            }

            FiskException ex = new FiskException( "Nepoznata oznaka slijednosti '" + p + "'." );
            ex.AddError( ErrorCodes.InvalidData, "Nepoznata oznaka slijednosti '" + p + "'." );

            throw ex;
        }
    }
}
