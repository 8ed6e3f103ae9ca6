/*
 * An exception that carries, besides its message, a list of numeric error codes with texts, plus
 * an optional guid and ZKI value. Callers add entries with AddError before throwing. Errors and
 * OutputParameters then render them as ';'-delimited text, using InputReformatter's delimiter and
 * escape characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fiskal.Enums;

namespace Fiskal
{
    class FiskException : Exception
    {
        readonly string guid;
        readonly List<KeyValuePair<ErrorCodes, string>> errs = new List<KeyValuePair<ErrorCodes, string>>();

        public string ZKI { get; set; }
        
        public FiskException() : base() { }
        public FiskException(string message) : base(message) { }
        public FiskException(string message, Exception innerException) : base(message, innerException) { }

        public FiskException(string guid, string zki) : this("", guid, zki) { }
        public FiskException(string message, string guid, string zki) : this(message, guid, zki, null) { }
        /// <summary>
        /// The shorter guid/ZKI constructors chain here, with an empty message and no inner
        /// exception.
        /// </summary>
        public FiskException(string message, string guid, string zki, Exception innerException) : this(message, innerException)
        {
            this.guid = guid;
            this.ZKI = zki;
        }

        internal void AddError(ErrorCodes ec, string msg)
        {
            errs.Add(new KeyValuePair<ErrorCodes, string>(ec, msg));
        }

        public string Errors
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<ErrorCodes, string> kvp in errs)
                {
                    // Each entry becomes "code;text" plus a newline, with the code written as its
                    // integer value.
                    sb.Append((int)kvp.Key);
                    sb.Append(InputReformatter.FieldDelimiter);
                    sb.Append(kvp.Value);
                    sb.Append(Environment.NewLine);
                }
                return sb.ToString();
            }
        }

        public string OutputParameters
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // A null guid or ZKI leaves its side empty, but the delimiter is always written,
                // so both null gives ";".
                if (guid != null)
                {
                    sb.Append(replaceDelimiters(guid));
                }
                sb.Append(InputReformatter.FieldDelimiter);
                if (ZKI != null)
                {
                    sb.Append(replaceDelimiters(ZKI));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Prefixes every ';' with a backslash, which InputReformatter.GetUnits reads back as a
        /// literal semicolon; for example, a;b becomes a\;b.
        /// </summary>
        string replaceDelimiters(string s)
        {
            return s.Replace(InputReformatter.FieldDelimiter.ToString(), InputReformatter.EscapeChar.ToString() + InputReformatter.FieldDelimiter.ToString());
        }
    }
}
