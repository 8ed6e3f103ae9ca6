/*
 * Base class for tax entries read from a split input line: rate, base and amount, in that order,
 * each normalized through ParseFiskAmount. Errors are logged to HistoryLog and rethrown as
 * FiskException. GetTax packs the values into PorezType for serialization.
 */
using System;
using Fiskal.Enums;
using Fiskal.Interfaces;

namespace Fiskal.Parsing.Textline_data
{
    internal abstract class Porez : IPart
    {
        public string Iznos { get; set; }

        public string Osnovica { get; set; }

        /// <summary>
        /// Virtual so that Ostalo can consume a leading name value and pass the rest here.
        /// Positions are fixed: value[0] rate, value[1] base, value[2] amount.
        /// </summary>
        public virtual string[] Params
        {
            set
            {
                string parametarName = "";
                try
                {
                    parametarName = "Stopa";
                    Stopa = FiskStringXT.ParseFiskAmount( FiskStringXT.GetFiskValue( value[0] ) );

                    parametarName = "Osnovica";
                    Osnovica = FiskStringXT.ParseFiskAmount( FiskStringXT.GetFiskValue( value[1] ) );

                    parametarName = "Iznos";
                    Iznos = FiskStringXT.ParseFiskAmount( FiskStringXT.GetFiskValue( value[2] ) );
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

        public string Stopa { get; set; }

        /// <summary>
        /// Returns a new PorezType on each call, holding the strings parsed in Params.
        /// </summary>
        public virtual PorezType GetTax()
        {
            return new PorezType
            {
                Iznos = Iznos,
                Osnovica = Osnovica,
                Stopa = Stopa
            };
        }
    }
}
