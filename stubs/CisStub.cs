/*
 * Stand-in for the tax administration's fiscalization service (CIS), for local runs and tests
 * only; it is not the real service. An HttpListener on 127.0.0.1 (port from the command line,
 * default 8449, any path) answers each SOAP request from what the request holds:
 *   f73:EchoRequest -> tns:EchoResponse with the same text;
 *   RacunZahtjev, ProvjeraZahtjev, PoslovniProstorZahtjev, PrateciDokumentiZahtjev, RacunPDZahtjev
 *   -> tns:RacunOdgovor, ProvjeraOdgovor, ... with tns:Zaglavlje (the request's IdPoruke, the reply's
 *   DatumVrijeme) and, for a receipt, an accompanying document and a receipt with accompanying
 *   document, a fresh tns:Jir.
 * When a check fails it answers HTTP 500 with tns:Greske in the reply element. Its own error codes:
 *   S001  the XML signature is missing or does not verify (with the certificate in its KeyInfo)
 *   S002  an OIB fails the ISO 7064 MOD 11,10 check digit
 *   S003  a ZastKod or ZastKodPD is not 32 hex digits
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace CisStub
{
    static class Program
    {
        const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        const string F73 = "http://www.apis-it.hr/fin/2012/types/f73";

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8449;
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Console.WriteLine("CIS stand-in listening on http://127.0.0.1:{0}/", port);
            while (true)
                Handle(listener.GetContext());
        }

        static void Handle(HttpListenerContext context)
        {
            string reply;
            int status;
            try
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                status = Answer(body, out reply);
            }
            catch (Exception ex)
            {
                status = 400;
                reply = ex.Message;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static int Answer(string body, out string reply)
        {
            var doc = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
            doc.LoadXml(body);
            var request = (XmlElement)doc.GetElementsByTagName("Body", Soap)[0].SelectSingleNode("*");
            string name = request.LocalName;
            if (name == "EchoRequest")
            {
                reply = Envelope("EchoResponse", SecurityElement.Escape(request.InnerText));
                return 200;
            }
            if (!name.EndsWith("Zahtjev"))
                throw new InvalidDataException("Nepoznat zahtjev '" + name + "'.");

            string odgovor = name.Replace("Zahtjev", "Odgovor");
            string idPoruke = request.GetElementsByTagName("IdPoruke", F73)[0]?.InnerText;
            string content = "<tns:Zaglavlje><tns:IdPoruke>" + SecurityElement.Escape(idPoruke) + "</tns:IdPoruke><tns:DatumVrijeme>"
                + DateTime.Now.ToString("dd.MM.yyyy'T'HH:mm:ss") + "</tns:DatumVrijeme></tns:Zaglavlje>";

            List<string> errors = Check(request);
            if (errors.Count > 0)
            {
                reply = Envelope(odgovor, content + "<tns:Greske>" + string.Concat(errors) + "</tns:Greske>");
                return 500;
            }
            if (name != "ProvjeraZahtjev" && name != "PoslovniProstorZahtjev")
                content += "<tns:Jir>" + Guid.NewGuid() + "</tns:Jir>";
            reply = Envelope(odgovor, content);
            return 200;
        }

        static List<string> Check(XmlElement request)
        {
            var errors = new List<string>();
            if (!SignatureVerifies(request))
                errors.Add(Greska("S001", "Digitalni potpis nije ispravan."));
            foreach (XmlElement e in request.GetElementsByTagName("*", F73))
            {
                if ((e.LocalName == "Oib" || e.LocalName == "OibOper") && !OibValid(e.InnerText))
                    errors.Add(Greska("S002", "OIB '" + e.InnerText + "' nije ispravan."));
                if ((e.LocalName == "ZastKod" || e.LocalName == "ZastKodPD") && !Regex.IsMatch(e.InnerText, "^[0-9a-fA-F]{32}$"))
                    errors.Add(Greska("S003", "Zaštitni kod '" + e.InnerText + "' nije ispravan."));
            }
            return errors;
        }

        /// <summary>
        /// Checked on the request element loaded as a document of its own, as it was signed.
        /// </summary>
        static bool SignatureVerifies(XmlElement request)
        {
            var own = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
            own.LoadXml(request.OuterXml);
            var signatures = own.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (signatures.Count == 0)
                return false;
            var signedXml = new SignedXml(own);
            signedXml.LoadXml((XmlElement)signatures[0]);
            return signedXml.CheckSignature();
        }

        /// <summary>
        /// ISO 7064 MOD 11,10 over the first ten digits gives the eleventh.
        /// </summary>
        static bool OibValid(string oib)
        {
            if (!Regex.IsMatch(oib, "^[0-9]{11}$"))
                return false;
            int a = 10;
            for (int i = 0; i < 10; i++)
            {
                a = (a + oib[i] - '0') % 10;
                if (a == 0)
                    a = 10;
                a = a * 2 % 11;
            }
            return (11 - a) % 10 == oib[10] - '0';
        }

        static string Greska(string code, string message)
        {
            return "<tns:Greska><tns:SifraGreske>" + code + "</tns:SifraGreske><tns:PorukaGreske>"
                + SecurityElement.Escape(message) + "</tns:PorukaGreske></tns:Greska>";
        }

        static string Envelope(string name, string content)
        {
            return "<soap:Envelope xmlns:soap=\"" + Soap + "\"><soap:Body><tns:" + name + " xmlns:tns=\"" + F73 + "\">"
                + content + "</tns:" + name + "></soap:Body></soap:Envelope>";
        }
    }
}
