/*
 * Holds a reply in the text form that is returned to the caller, either as given text or as parsed
 * from a reply element. The XML constructor reads the header, the errors and the Jir from the
 * node, fills the error list and writes the second history-log line. Content then renders the
 * reply text: the message id and ZKI, then one line per entry.
 */
using Fiskal.Parsing.Textline_data;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Fiskal.Output_structures
{
    internal class ResponseStructure : Base.OutputStructure
    {
        #region Constructor

        /// <summary>
        /// The text is later returned unchanged by Content, and the result is logged as success
        /// without detail.
        /// </summary>
        public ResponseStructure(string exactcontent)
        {
            _content = exactcontent;
            HistoryLog.SetSecondLine(Enums.ResultType.Success);
        }

        /// <summary>
        /// ProtectionCode is set before ParseNode runs, because ParseNode writes it into the
        /// success log line.
        /// </summary>
        public ResponseStructure(XmlNode xn, string zki)
        {
            ProtectionCode = zki;
            _xd = xn;
            ParseNode();
        }

        #endregion

        #region Private properties

        private readonly string _content;
        private readonly XmlNode _xd;

        /// <summary>
        /// Pairs of code and message, one per server error; for a successful send it holds a single
        /// pair of "0" and the Jir.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> _erresponse = new List<KeyValuePair<string, string>>();
        private string _responseguid = "";

        #endregion

        #region Properties

        #region Public
        /// <summary>
        /// Given text wins. Otherwise the first line is the reply's message id, the field delimiter
        /// and the ZKI, followed by one line per pair. For example, a successful reply gives
        /// "id&lt;delim&gt;zki" and then "0&lt;delim&gt;jir". The id is empty if no IdPoruke was
        /// found.
        /// </summary>
        public override string Content
        {
            get
            {
                if (_content != null)
                    return _content;
                else
                {
                    var sb = new StringBuilder();

                    sb.Append(_responseguid);
                    sb.Append(InputReformatter.FieldDelimiter);
                    sb.Append(ProtectionCode);
                    sb.Append(System.Environment.NewLine);

                    foreach (var kvp in _erresponse)
                    {
                        sb.Append(kvp.Key);
                        sb.Append(InputReformatter.FieldDelimiter);
                        sb.Append(kvp.Value);
                        sb.Append(System.Environment.NewLine);
                    }

                    return sb.ToString();
                }
            }
        }

        #endregion

        #endregion

        #region Methods

        #region Protected

        /// <summary>
        /// Returns the node passed in, or null for an instance built from text.
        /// </summary>
        protected override XmlNode GetResponse()
        {
            return _xd;
        }

        #endregion

        #region Private

        /// <summary>
        /// Element names are searched with the prefix the node itself uses, at any depth below it.
        /// Only the first Zaglavlje and the first Greske are read.
        /// </summary>
        private void ParseNode()
        {
            if (_xd != null)
            {
                var prefix = _xd.GetPrefixOfNamespace(_xd.NamespaceURI);

                var zagl = ((XmlElement)_xd).GetElementsByTagName(prefix + ":Zaglavlje");
                var greske = ((XmlElement)_xd).GetElementsByTagName(prefix + ":Greske");
                var jir = ((XmlElement)_xd).GetElementsByTagName(prefix + ":Jir");

                string datimevraz = "";

                if (zagl.Count > 0)
                {
                    var id = ((XmlElement)zagl[0]).GetElementsByTagName(prefix + ":IdPoruke");
                    if (id.Count > 0)
                    {
                        _responseguid = id[0].FirstChild.Value;
                    }

                    var datimv = ((XmlElement)zagl[0]).GetElementsByTagName(prefix + ":DatumVrijeme");
                    if (datimv.Count > 0)
                    {
                        datimevraz = datimv[0].FirstChild.Value;
                    }
                }
                // Errors take precedence over the Jir: when Greske is present the Jir is not read.
                // If Greske has no Greska children, nothing is logged.
                if (greske.Count > 0)
                {
                    var gr = ((XmlElement)greske[0]).GetElementsByTagName(prefix + ":Greska");
                    if (gr.Count > 0)
                    {
                        foreach (XmlElement xer in gr)
                        {
                            // A missing code or message element gives a null half of the pair
                            // instead of an exception.
                            var greskasifra = xer[prefix + ":SifraGreske"]?.FirstChild.Value;
                            var greskaporuka = xer[prefix + ":PorukaGreske"]?.FirstChild.Value;
                            _erresponse.Add(new KeyValuePair<string, string>(greskasifra, greskaporuka));
                        }
                        // Only the first error is written to the log; the rest appear only in
                        // Content.
                        HistoryLog.SetSecondLine(Enums.ResultType.ServerError, _erresponse[0].Key + " " + _erresponse[0].Value);
                    }
                }
                else if (jir.Count > 0)
                {
                    _erresponse.Add(new KeyValuePair<string, string>("0", jir[0].FirstChild.Value));
                    HistoryLog.SetSecondLine(Enums.ResultType.Success, datimevraz + " " + ProtectionCode + " " + jir[0].FirstChild.Value);    
                }
                else
                {
                    // Neither errors nor a Jir were found, so the reply is logged as success with
                    // only the reply time, which is empty when no DatumVrijeme was present.
                    HistoryLog.SetSecondLine(Enums.ResultType.Success, datimevraz ?? "");
                }
            }
        }
        #endregion

        #endregion
    }
}
