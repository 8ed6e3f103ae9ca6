/*
 * Builds, signs and sends fiscalization SOAP requests and returns the server's parsed XML reply.
 * Each Posalji method serializes its request, strips empty tax elements, parses the string and
 * signs it with the certificate from FiskSecurity. It then wraps the result in a SOAP envelope and
 * passes it to Send. Send posts the body over HTTPS to the endpoint chosen by the static Demo flag
 * and records every stage in Program.DebugLines. It turns transport failures into FiskException.
 * When the server answers with an error body, Send parses it into OdgovorGreska before throwing,
 * so callers can still read it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using Fiskal.Enums;
using Fiskal.Helpers;

namespace Fiskal
{
    internal class XmlSigner
    {
        /// <summary>
        /// Static, so one setting applies to every XmlSigner instance; ServerUrl reads it on each
        /// Send, so a change takes effect with the next request.
        /// </summary>
        public static bool Demo { get; set; }

        /// <summary>
        /// Evaluated per call: true selects the test endpoint, false the live one. Both addresses
        /// are application settings (Fiskal.exe.config).
        /// </summary>
        private string ServerUrl => Demo ? Properties.Settings.Default.CisDemoUrl : Properties.Settings.Default.CisUrl;

        /// <summary>
        /// Milliseconds, copied to HttpWebRequest.Timeout in Send; 10000 means a ten-second limit.
        /// EchoStructure also puts this number at the start of its transfer-error history lines.
        /// </summary>
        public static int Timeout { get; set; } = ArgumentParser.DefaultTimeout;

        /// <summary>
        /// Filled only in Send's WebException path, with the XML body the server returned alongside
        /// an error status. It is reset to null at the start of every Send, so after catching
        /// FiskException a caller sees only the current exchange's error body.
        /// </summary>
        public XmlDocument OdgovorGreska { get; set; } = null;

        /// <summary>
        /// Unlike the other requests, the echo is not signed: the SOAP envelope is added to the raw
        /// string before parsing, and the document goes straight to Send.
        /// </summary>
        internal XmlDocument PosaljiEcho( string content )
        {
            //Generiranje datoteke
            content = XmlDocumentHelper.AddEchoSoapEnvelope( content );
            // With XmlResolver set to null, LoadXml does not fetch external resources such as DTDs
            // or external entities referenced by the input.
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml( content );

            // Returns null without contacting the server; EchoStructure then reports this as
            // "Server nije odgovorio."
            if ( String.IsNullOrEmpty( doc.InnerXml ) )
            {
                return null;
            }

            //Slanje informacija na server
            return Send( doc );
        }

        /// <summary>
        /// The steps run in a fixed order: serialize, strip empty tax nodes, parse, fetch the
        /// certificate, check it, sign, add the SOAP envelope, then send. Signing comes before the
        /// envelope is added, so the signature is computed over the request element alone. The
        /// third argument to Sign is empty here, while the other request types pass an id
        /// reference.
        /// </summary>
        internal XmlDocument PosaljiPoslovniProstor( PoslovniProstorZahtjev document )
        {
            string xml = document.Serialize();
            // Stripping happens on the string before parsing, so the document that gets signed and
            // sent no longer contains these elements.
            xml = DeleteEmptyNodes( xml );

            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml( xml );

            if ( String.IsNullOrEmpty( doc.InnerXml ) )
            {
                return null;
            }

            //Dohvaćanje certifikata za potpisivanje
            X509Certificate2 certificate = FiskSecurity.FetchCertificate();
            //Provjera certifikata
            FiskSecurity.CheckIfCertificateIsValid( certificate );
            //Potpisivanje xml datoteke
            XmlDocumentHelper.Sign( doc, certificate, "" );
            //Smještanje u soap zaglavlje
            XmlDocumentHelper.AddSoapEnvelope( doc );

            //Slanje informacija na server
            return Send( doc );
        }

        /// <summary>
        /// Same pipeline as PosaljiPoslovniProstor; only the request type and the
        /// "#prateciDokumentiId" argument to Sign differ.
        /// </summary>
        internal XmlDocument PosaljiPrateciDokument( PrateciDokumentiZahtjev document )
        {
            string xml = document.Serialize();
            xml = DeleteEmptyNodes( xml );

            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml( xml );

            if ( String.IsNullOrEmpty( doc.InnerXml ) )
            {
                return null;
            }

            //Dohvaćanje certifikata za potpisivanje
            X509Certificate2 certificate = FiskSecurity.FetchCertificate();
            //Provjera certifikata
            FiskSecurity.CheckIfCertificateIsValid( certificate );
            //Potpisivanje xml datoteke
            XmlDocumentHelper.Sign( doc, certificate, "#prateciDokumentiId" );
            //Smještanje u soap zaglavlje
            XmlDocumentHelper.AddSoapEnvelope( doc );

            //Slanje informacija na server
            return Send( doc );
        }

        /// <summary>
        /// Same pipeline as PosaljiRacun, including the same "#racunId" argument to Sign.
        /// </summary>
        internal XmlDocument PosaljiProvjera( ProvjeraZahtjev document )
        {
            string xml = document.Serialize();
            xml = DeleteEmptyNodes( xml );

            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml( xml );

            if ( String.IsNullOrEmpty( doc.InnerXml ) )
            {
                return null;
            }

            //Dohvaćanje certifikata za potpisivanje
            X509Certificate2 certificate = FiskSecurity.FetchCertificate();
            //Provjera certifikata
            FiskSecurity.CheckIfCertificateIsValid( certificate );
            //Potpisivanje xml datoteke
            XmlDocumentHelper.Sign( doc, certificate, "#racunId" );
            //Smještanje u soap zaglavlje
            XmlDocumentHelper.AddSoapEnvelope( doc );

            //Slanje informacija na server
            return Send( doc );
        }

        /// <summary>
        /// Plain text replacement, not XML processing: only the exact self-closing forms with a
        /// space before the slash are removed, with or without the tns prefix. For example
        /// "&lt;tns:Pdv /&gt;&lt;tns:Pnp&gt;…" becomes "&lt;tns:Pnp&gt;…". "&lt;Pdv/&gt;" or
        /// "&lt;Pdv&gt;&lt;/Pdv&gt;" stay untouched. Elements with content are never affected.
        /// </summary>
        private string DeleteEmptyNodes( string xmlString )
        {
            xmlString = xmlString.Replace( "<tns:Pdv />", "" );
            xmlString = xmlString.Replace( "<Pdv />", "" );
            xmlString = xmlString.Replace( "<tns:Pnp />", "" );
            xmlString = xmlString.Replace( "<Pnp />", "" );
            xmlString = xmlString.Replace( "<tns:OstaliPor />", "" );
            xmlString = xmlString.Replace( "<OstaliPor />", "" );
            xmlString = xmlString.Replace( "<tns:Naknade />", "" );
            xmlString = xmlString.Replace( "<Naknade />", "" );

            return xmlString;
        }

        /// <summary>
        /// Same pipeline as the other signed requests; Sign receives "#racunId".
        /// </summary>
        internal XmlDocument PosaljiRacun( RacunZahtjev document )
        {
            string xml = document.Serialize();
            xml = DeleteEmptyNodes( xml );

            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml( xml );

            if ( String.IsNullOrEmpty( doc.InnerXml ) )
            {
                return null;
            }

            //Dohvaćanje certifikata za potpisivanje
            X509Certificate2 certificate = FiskSecurity.FetchCertificate();
            //Provjera certifikata
            FiskSecurity.CheckIfCertificateIsValid( certificate );
            //Potpisivanje xml datoteke
            XmlDocumentHelper.Sign( doc, certificate, "#racunId" );
            //Smještanje u soap zaglavlje
            XmlDocumentHelper.AddSoapEnvelope( doc );

            //Slanje informacija na server
            return Send( doc );
        }

        /// <summary>
        /// Same pipeline as the other signed requests; Sign receives "#racunPDId".
        /// </summary>
        internal XmlDocument PosaljiRacunSaPratecimDokumentom( RacunPDZahtjev document )
        {
            string xml = document.Serialize();
            xml = DeleteEmptyNodes( xml );

            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml( xml );

            if ( String.IsNullOrEmpty( doc.InnerXml ) )
            {
                return null;
            }

            //Dohvaćanje certifikata za potpisivanje
            X509Certificate2 certificate = FiskSecurity.FetchCertificate();
            //Provjera certifikata
            FiskSecurity.CheckIfCertificateIsValid( certificate );
            //Potpisivanje xml datoteke
            XmlDocumentHelper.Sign( doc, certificate, "#racunPDId" );
            //Smještanje u soap zaglavlje
            XmlDocumentHelper.AddSoapEnvelope( doc );

            //Slanje informacija na server
            return Send( doc );
        }

        /// <summary>
        /// Returns the parsed reply, or throws FiskException on an empty reply or any WebException.
        /// Non-web exceptions, such as a malformed reply failing LoadXml, propagate unchanged.
        /// </summary>
        private XmlDocument Send( XmlDocument req )
        {
            XmlDocument resp = null;
            // Cleared first so a caller that catches FiskException never reads an error body left
            // over from an earlier call on this instance.
            OdgovorGreska = null;

            try
            {
                // ServicePointManager is process-wide, so this restricts every later HTTPS
                // connection in the application to TLS 1.1 or 1.2, not just this request.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                Uri uri = new Uri( ServerUrl );
                Program.DebugLines.Add( $"DEBUG0015 ({DateTime.Now:HH.mm.ss}): Address = {uri.OriginalString}" );
                HttpWebRequest request = WebRequest.Create( uri ) as HttpWebRequest;
                // next two lines support windows proxy authentication
                request.Proxy = WebRequest.DefaultWebProxy;
                request.Proxy.Credentials = CredentialCache.DefaultCredentials;

                request.Timeout = Timeout;

                if ( request != null )
                {
                    request.ContentType = "text/xml";
                    request.Method = "POST";
                    byte[] arrRequestInfo = Encoding.UTF8.GetBytes( req.InnerXml );
                    request.ProtocolVersion = HttpVersion.Version11;
                    // The length comes from the UTF-8 byte count, not from the string length; a
                    // character such as "č" takes two bytes. HttpWebRequest needs ContentLength
                    // set before GetRequestStream is called.
                    request.ContentLength = arrRequestInfo.Length;

                    using ( Stream stream = request.GetRequestStream() )
                    {
                        Program.DebugLines.Add(
                            $"DEBUG0016 ({DateTime.Now:HH.mm.ss}): Written request begin{Environment.NewLine}" +
                            req.InnerXml +
                            $"{Environment.NewLine}DEBUG0016 ({DateTime.Now:HH.mm.ss}): Written request end" );
                        stream.Write( arrRequestInfo, 0, arrRequestInfo.Length );
                    }
                    // A non-success HTTP status makes GetResponse throw WebException, which the
                    // catch below handles; reaching the next line means a success status.
                    HttpWebResponse response = request.GetResponse() as HttpWebResponse;

                    if ( response != null )
                    {
                        Program.DebugLines.Add(
                            $"DEBUG0018 ({DateTime.Now:HH.mm.ss}): Response headers begin{Environment.NewLine}" +
                            WebHeaderCollectionToNewlineString( response.Headers ) +
                            $"{Environment.NewLine}DEBUG0018 ({DateTime.Now:HH.mm.ss}): Response headers end" );

                        //Get the stream associated with the response.
                        Stream receiveStream = response.GetResponseStream();
                        Encoding encode = Encoding.GetEncoding( "utf-8" );
                        //Pipes the stream to a higher level stream reader with the required encoding format.
                        string resp_str = null;
                        using ( StreamReader readStream = new StreamReader( receiveStream, encode ) )
                        {
                            resp_str = readStream.ReadToEnd();
                            Program.DebugLines.Add(
                                $"DEBUG0019 ({DateTime.Now:HH.mm.ss}): Response begin{Environment.NewLine}" +
                                resp_str +
                                $"{Environment.NewLine}DEBUG0019 ({DateTime.Now:HH.mm.ss}): " +
                                $"Response end" );
                        }
                        // An empty or whitespace-only body is treated as a server error. This
                        // FiskException is not a WebException, so it leaves Send directly with a
                        // ServerError entry.
                        if ( resp_str != null && resp_str.Trim().Length > 0 )
                        {
                            resp = new XmlDocument();
                            // Keeps whitespace text nodes exactly as received instead of letting
                            // LoadXml drop them.
                            resp.PreserveWhitespace = true;
                            resp.LoadXml( resp_str );
                            Program.DebugLines.Add(
                                $"DEBUG0020 ({DateTime.Now:HH.mm.ss}): Response OK" );
                        }
                        else
                        {
                            Program.DebugLines.Add(
                                $"DEBUG0017 ({DateTime.Now:HH.mm.ss}): Response is null" );
                            FiskException ex = new FiskException( "Greška u komunikaciji sa serverom." );
                            ex.AddError( ErrorCodes.ServerError, "Server je poslao praznu poruku." );

                            throw ex;
                        }
                    }
                }
            }
            catch ( WebException e )
            {
                Program.DebugLines.Add( $"DEBUG0021 ({DateTime.Now:HH.mm.ss}): Communication error" );
                FiskException ex = new FiskException( "Greška u komunikaciji sa serverom." );
                ex.AddError( ErrorCodes.ServerError, e.Message );

                try
                {
                    // For HTTP error statuses the server's body is available here; for timeouts,
                    // DNS or connection failures Response is null.
                    WebResponse wres = e.Response;

                    if ( wres == null )
                    {
                        // This throw is caught by the catch(Exception) below. A missing response
                        // therefore logs DEBUG0023 and also gains a CommunicationFault entry
                        // carrying this exception's own message.
                        throw ex;
                    }

                    using ( var sr = new StreamReader( wres.GetResponseStream() ) )
                    {
                        // Assigned before Load. If the error body is not well-formed XML, Load
                        // throws and OdgovorGreska remains an empty document rather than null.
                        OdgovorGreska = new XmlDocument();
                        OdgovorGreska.PreserveWhitespace = true;
                        OdgovorGreska.Load( sr );
                        Program.DebugLines.Add(
                            $"DEBUG0022 ({DateTime.Now:HH.mm.ss}): Error begin{Environment.NewLine}" +
                            OdgovorGreska.OuterXml +
                            $"{Environment.NewLine}DEBUG0022 ({DateTime.Now:HH.mm.ss}): Error end" );
                    }
                }
                catch ( Exception responseException )
                {
                    Program.DebugLines.Add(
                        $"DEBUG0023 ({DateTime.Now:HH.mm.ss}): No response" );
                    ex.AddError( ErrorCodes.CommunicationFault, responseException.Message );
                    throw ex;
                }
                Program.DebugLines.Add(
                    $"DEBUG0024 ({DateTime.Now:HH.mm.ss}): Server error" );
                Trace.TraceError( "Greška kod slanja SOAP poruke, odgovor primljen: {0}", e.Message );
                // Even when the error body was parsed, the exception is still thrown; callers such
                // as EchoStructure catch it and fall back to OdgovorGreska.
                throw ex;
            }

            Program.DebugLines.Add( $"DEBUG0025 ({DateTime.Now:HH.mm.ss}): Communication attempt completed" );
            return resp;
        }

        /// <summary>
        /// Enumerating a WebHeaderCollection yields header names. The indexer returns that header's
        /// values joined by commas, so each line reads like "Content-Type: text/xml".
        /// </summary>
        private string WebHeaderCollectionToNewlineString( WebHeaderCollection webHeaderCollection )
        {
            StringBuilder sb = new StringBuilder();
            foreach ( string header in webHeaderCollection )
            {
                sb.Append(
                    $"{header}: {webHeaderCollection[header]}" +
                    $"{Environment.NewLine}" );
            }
            return sb.ToString();
        }
    }
}
