/*
 * String helpers that normalize fields read from input: trimming to null, checking for blank text,
 * turning amounts into a dot-decimal form, and parsing "dd.MM.yyyy HH:mm:ss" timestamps. Amount
 * and date parsing accept only the shapes checked here. An unusable amount yields null, while a
 * bad date throws a FiskException.
 */
using System;
using Fiskal.Enums;

namespace Fiskal
{
    static class FiskStringXT
    {
        /// <summary>
        /// Trims the value and maps an empty result to null; for example, "  12 " gives "12" and "
        /// " gives null. A null argument throws on Trim.
        /// </summary>
        public static string GetFiskValue(this string a)
        {
            string b = a.Trim();
            return b.Length == 0 ? null : b;
        }

        public static bool IsNullEmptyWhitespace(string s)
        {
            bool result = false;

            if (s == null)
                result = true;
            else
                result = s.Trim() == string.Empty;

            return result;
        }

        /// <summary>
        /// Accepts digits with an optional leading minus and at most one '.' or ','. num records
        /// that a character has been seen so that a later minus fails; for example, "-1,5" passes,
        /// while "1-2" and "1.2.3" fail. An empty string passes.
        /// </summary>
        private static bool IsValidDecimal(string input)
        {
            bool dot = false;
            bool num = false;

            foreach (char c in input)
            {
                if (!Char.IsDigit(c))
                {
                    if (c == '-')
                    {
                        if (num)      // minus only at the beginning
                            return false;

                        num = true;
                        continue;
                    }

                    if (c == '.' || c == ',')
                    {
                        if (dot)      // there can be only one dot or comma
                            return false;

                        dot = true;
                        num = true;   // no minus after dot or comma
                        continue;
                    }

                    return false;
                }
                else
                    num = true;
            }
            return true;
        }

        public static string ParseFiskAmount(this string a)
        {
            // After validation at most one separator exists, so Split yields one or two parts. "7"
            // becomes "7.00" and "12,5" becomes "12.5"; decimals are not padded or rounded.
            if (!string.IsNullOrEmpty(a) && IsValidDecimal(a))
            {
                string dot = ".";
                string[] values = a.Split(new char[] { '.', ',' });
                string result = null;

                if (values.Length == 1)
                {
                    result = values[0] + dot + "00";
                }
                else if (values.Length == 2)
                {
                    result = values[0] + dot + values[1];
                }

                return result;
            }
            return null;
        }

        public static DateTime ParseFiskDateTime(this string dt)
        {
            if (!string.IsNullOrEmpty(dt))
            {
                string[] parts = dt.Split(new char[] { ' ' });
                // Exactly one space must separate date and time. Double spaces or a missing time
                // fall through to the exception.
                if (parts.Length == 2 && !string.IsNullOrEmpty(parts[0]) && !string.IsNullOrEmpty(parts[1]))
                {
                    string[] a = parts[0].Split(new char[] { '.' });
                    string[] b = parts[1].Split(new char[] { ':' });

                    int d, m, y, h, min, s;

                    if (a.Length == 3 && b.Length == 3
                        && !string.IsNullOrEmpty(a[0]) && !string.IsNullOrEmpty(a[1]) && !string.IsNullOrEmpty(a[2])
                        && !string.IsNullOrEmpty(b[0]) && !string.IsNullOrEmpty(b[1]) && !string.IsNullOrEmpty(b[2])
                        && int.TryParse(a[0], out d) && int.TryParse(a[1], out m) && int.TryParse(a[2], out y)
                        && int.TryParse(b[0], out h) && int.TryParse(b[1], out min) && int.TryParse(b[2], out s))
                    {
                        // The month is checked before DaysInMonth is called, so DaysInMonth only
                        // receives 1 to 12, and day 31 in a 30-day month is rejected. Single-digit
                        // parts such as 1.2 pass because int.TryParse is used.
                        if (h >= 0 && h < 24 && min >= 0 && min < 60 && s >= 0 && s < 60
                            && m >= 1 && m <= 12 && d >= 1 && d <= DateTime.DaysInMonth(y, m))
                        {
                            return new DateTime(y, m, d, h, min, s);
                        }
                    }
                }
            }
            // neispravan zapis datuma
            FiskException ex = new FiskException("Datum '" + dt + "' nije u ispravnom formatu. Zahtjevani format je 'dd.MM.yyyy HH:mm:ss'.");
            ex.AddError(ErrorCodes.InvalidDateFormat, "Neispravan format datuma '" + dt + "'.");
            throw ex;
        }

    }
}
