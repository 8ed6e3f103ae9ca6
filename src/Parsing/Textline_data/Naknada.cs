/*
 * Holds one fee entry, a name followed by an amount, read from a split input line. Parsing
 * failures are logged to HistoryLog as input errors and rethrown as FiskException. GetNaknada
 * converts the entry to the serializable NaknadaType.
 */
using System;
using Fiskal.Enums;
using Fiskal.Interfaces;

namespace Fiskal.Parsing.Textline_data
{
    //Ovaj parametar se pojavlja 0..N puta u "Racun/Porezi"
    internal class Naknada : IPart
    {
        public string Iznos { get; set; }

        public string Naziv { get; set; }

        /// <summary>
        /// Expects value[0] to be the name and value[1] the amount, matching PropertyCount. A
        /// shorter array raises IndexOutOfRangeException, which neither catch handles.
        /// </summary>
        public string[] Params
        {
            set
            {
                string parametarName = "";
                try
                {
                    parametarName = "Naziv";
                    Naziv = FiskStringXT.GetFiskValue( value[0] );

                    parametarName = "Iznos";
                    Iznos = FiskStringXT.ParseFiskAmount( FiskStringXT.GetFiskValue( value[1] ) );
                }
                catch ( FiskException e )
                {
                    e.AddError( ErrorCodes.InvalidFieldValue, $"Neispravna vrijednost na polju '{parametarName}'." );

                    HistoryLog.SetFirstLine( QueryType.Receipt, null );
                    HistoryLog.SetSecondLine( ResultType.InputError, e.Message );

                    throw;
                }
                catch ( NullReferenceException nre )
                {
                    FiskException ex = new FiskException( nre.Message );
                    ex.AddError( ErrorCodes.InvalidData, $"Parametar '{parametarName}' ne smije biti prazan." );

                    HistoryLog.SetFirstLine( QueryType.Receipt, null );
                    HistoryLog.SetSecondLine( ResultType.InputError, ex.Message );

                    throw ex;
                }
            }
        }

        public static int PropertyCount => 2;

        public NaknadaType GetNaknada()
        {
            return new NaknadaType
            {
                IznosN = Iznos,
                NazivN = Naziv
            };
        }

        /// <summary>
        /// A fee is not a tax, so this IPart member always returns null; GetNaknada is what yields
        /// the fee's data.
        /// </summary>
        public PorezType GetTax()
        {
            return null;
        }
    }
}
