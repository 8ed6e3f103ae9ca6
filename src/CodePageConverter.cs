using System.Text;

namespace Fiskal
{
    class CodePageConverter
    {
        /// <summary>
        /// Vrši konverziju iz jedne kodne stranice u drugu. Ako se ne može napraviti konverzija između kodnih stranica, vraća početni zapis sadržaja.
        /// </summary>
        /// <param name="value">Sadržaj koji se konvertira.</param>
        /// <param name="CPFrom">Kodna stranica iz koje se konvertira.</param>
        /// <param name="CPTo">Kodna stranica u koju se konvertira.</param>
        /// <returns>Konvertirani sadržaj u novu kodnu stranicu.</returns>
        public static string Convert(string value, string CPFrom, string CPTo)
        {
            int comp;
            string source, dest;

            switch (CPFrom)
            {
                case "CP437":
                    source = "sSdDcCcCzZ";
                    break;
                case "CP437CRO":
                    source = "{[|\\~^}]`@";
                    break;
                case "CP852":
                    source = "ȱȰȈȉřŲĴŃŧŦ";
                    break;
                default:
                    source = "šŠđĐčČćĆžŽ";
                    break;
            }

            switch (CPTo)
            {
                case "CP437":
                    dest = "sSdDcCcCzZ";
                    break;
                case "CP437CRO":
                    dest = "{[|\\~^}]`@";
                    break;
                case "CP852":
                    dest = "ȱȰȈȉřŲĴŃŧŦ";
                    break;
                default:
                    dest = "šŠđĐčČćĆžŽ";
                    break;
            }

            if (source == dest)
                return value;

            StringBuilder sb = new StringBuilder();

            foreach (char c in value)
            {
                comp = source.IndexOf(c);

                if (comp > -1)
                {
                    sb.Append(dest[comp]);
                }
                else
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }
    }
}
