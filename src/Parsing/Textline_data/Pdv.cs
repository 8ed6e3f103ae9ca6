/*
 * VAT entry; all three values are parsed by Porez.
 */
namespace Fiskal.Parsing.Textline_data
{
    //Ovaj parametar se pojavlja 0..1 puta u "message/zaglavlje/Racun"
    internal class Pdv : Porez
    {
        public static int PropertyCount => 3;
    }
}
