/*
 * Parses the serialized input text. Lines are split on '\n', fields within a line are split on ';'
 * with a backslash as the escape, and lines whose trimmed text starts with '#' are dropped as
 * comments. FieldDelimiter and EscapeChar expose the same characters, so writers such as
 * FiskException.OutputParameters escape their output in the form GetUnits reads.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Fiskal
{
    static class InputReformatter
    {
        const string CommentMark = "#";
        const char FirstLevelSplitter = '\n';
        const char SecondLevelSplitter = ';';
        const char EscapeCharacter = '\\';

        public const string RequiredDateTimeFormat = "dd.MM.yyyy HH:mm:ss";
               
        #region PRIVATE_CONSTANTS

        internal static char EscapeChar
        {
            get
            {
                return EscapeCharacter;
            }
        }

        internal static char FieldDelimiter
        {
            get
            {
                return SecondLevelSplitter;
            }
        }
        #endregion

        #region FORMATTING_METHODS

        internal static string[] CreateLogicalParts(string serializedstructure)
        {
            // Splits only on '\n', so CRLF input leaves a trailing '\r' in each part that ended
            // with CRLF.
            return serializedstructure.Split(new char[] { FirstLevelSplitter });
        }

        /// <summary>
        /// Splits one line into fields with a two-state scanner. For example, a\;b;c\\d;e\x gives
        /// a;b, then c\d, then e\x. An escaped ';' or backslash is kept literally, and a backslash
        /// before any other character is kept along with that character.
        /// </summary>
        internal static string[] GetUnits(string logicalPart)
        {
            List<string> result = new List<string>();

            int state = 0;
            const int EscapeExpected = 1;
            StringBuilder sb = new StringBuilder();

            foreach (char c in logicalPart)
            {
                switch (state)
                {
                    case 0:
                        if (c == EscapeCharacter)
                            state = EscapeExpected;
                        else if (c == SecondLevelSplitter)
                        {
                            result.Add(sb.ToString());
                            sb = new StringBuilder();
                        }
                        else
                            sb.Append(c);
                        break;
                    case EscapeExpected:              // simple escape handling; is \ or ; escaped by escape sequences, or \ is literal
                        if (c == EscapeCharacter)
                            sb.Append(EscapeCharacter);  // doubled escape character
                        else if (c == SecondLevelSplitter)
                            sb.Append(SecondLevelSplitter); // escaped field delimiter
                        else
                        {
                            sb.Append(EscapeCharacter);
                            sb.Append(c);  // literal backslash
                        }
                        state = 0;    // reset state
                        break;
                    default:
                        break;
                }
            }
            // The last field is added even when empty, so "a;" gives two fields and "" gives one
            // empty field. A lone trailing backslash is dropped because the loop ends in the
            // escape state.
            result.Add(sb.ToString());     // field/value delimiter not needed at the end, add last value
            

            return result.ToArray();
        }
        #endregion

        #region REMOVING_COMMENTS

        static bool IsComment(string line)
        {
            return line.Trim().StartsWith(CommentMark);
        }

        /// <summary>
        /// Works in two passes: the first counts comment lines to size the result array exactly,
        /// and the second copies the remaining lines in their original order.
        /// </summary>
        public static string[] RemoveComments(string[] fullfile)
        {
            int n = 0;
            foreach (string s in fullfile)
            {
                if (IsComment(s))
                {
                    n++;
                }
            }

            string[] b = new string[fullfile.Length - n];
            int i = 0;
            foreach (string s in fullfile)
            {
                if (!IsComment(s))
                {
                    b[i++] = s;
                }
            }
            return b;
        }
        #endregion
    }
}
