/*
 * Holds an "other tax" entry. It reads a name from the first value and hands the remaining values
 * to Porez, which reads rate, base and amount, then combines all four in GetOtherTaxes.
 */
using System;
using Fiskal.Enums;

namespace Fiskal.Parsing.Textline_data
{
    //Ovaj parametar se pojavlja 0..N puta u "Racun/Porezi"
    internal class Ostalo : Porez
    {
        public string Naziv { get; set; }

        public override string[] Params
        {
            set
            {
                string parametarName = "";
                try
                {
                    parametarName = "Naziv";
                    Naziv = FiskStringXT.GetFiskValue( value[0] );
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

                //Slanje klasi roditelju vrijednosti parametara 2-4
                string[] gl = new string[value.Length - 1];
                // The name is dropped and the rest is shifted down for Porez. For example,
                // ["Naziv", "25", "100", "25"] gives the base ["25", "100", "25"], read as Stopa,
                // Osnovica and Iznos.
                Array.Copy( value, 1, gl, 0, gl.Length );
                base.Params = gl;
            }
        }

        /// <summary>
        /// One name value plus the three values Porez reads.
        /// </summary>
        public static int PropertyCount => 4;

        public PorezOstaloType GetOtherTaxes()
        {
            return new PorezOstaloType
            {
                Iznos = Iznos,
                Naziv = Naziv,
                Osnovica = Osnovica,
                Stopa = Stopa
            };
        }
    }
}
