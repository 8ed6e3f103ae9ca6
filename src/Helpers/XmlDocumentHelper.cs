/*
 * Extension methods that prepare and read XML for SOAP exchange. Two methods wrap content in a
 * SOAP envelope: a raw string for echo messages, or an XmlDocument whose root is rebuilt inside
 * the envelope body. Sign adds an enveloped XML-DSig signature, using the certificate's RSA key,
 * as the last child of the root. GetResponseMessage finds a reply element by tag name.
 * AddSoapEnvelope copies the root's whole InnerXml, so running Sign first puts the signature
 * inside the envelope with the rest of the root.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace Fiskal.Helpers
{
    internal static class XmlDocumentHelper
    {
        /// <summary>
        /// The content is inserted verbatim, with no escaping or checks, so it must already be
        /// well-formed body XML; any f73 prefix it uses is declared on the envelope.
        /// </summary>
        public static string AddEchoSoapEnvelope(this string xmlContent)
        {
            var sb = new StringBuilder();
            sb.Append("<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:f73=\"http://www.apis-it.hr/fin/2012/types/f73\">");
            sb.Append("<soapenv:Body>");
            sb.Append(xmlContent);
            sb.Append("</soapenv:Body>");
            sb.Append("</soapenv:Envelope>");

            return sb.ToString();
        }

        public static XmlDocument AddSoapEnvelope(this XmlDocument doc)
        {
            // A null document, an empty one, or one with no root element is returned unchanged
            // instead of being wrapped.
            if (doc == null || string.IsNullOrEmpty(doc.InnerXml) || doc.DocumentElement == null)
            {
                return doc;
            }
            var sb = new StringBuilder();
            sb.Append("<soapenv:Envelope xmlns:xd=\"http://www.w3.org/2000/09/xmldsig#\" xmlns:tns=\"http://www.apisit.hr/fin/2012/types/f73\" xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">");
            sb.Append("<soapenv:Body>");
            // The root's start tag is rebuilt by hand from its name and from each attribute's name
            // and value as read; its children are then copied as raw InnerXml.
            sb.Append("<" + doc.DocumentElement.Name);

            for (var i = 0; i < doc.DocumentElement.Attributes.Count; i++)
            {
                sb.Append(" " + doc.DocumentElement.Attributes[i].Name + "=\"" + doc.DocumentElement.Attributes[i].Value + "\"");
            }

            sb.Append(">");
            sb.Append(doc.DocumentElement.InnerXml);
            sb.Append("</" + doc.DocumentElement.Name + ">");
            sb.Append("</soapenv:Body>");
            sb.Append("</soapenv:Envelope>");

            var content = sb.ToString();
            try
            {
                // LoadXml replaces the contents of the caller's own instance, so the returned
                // document is the same object now holding the envelope; a parse failure is logged
                // and rethrown.
                doc.LoadXml(content);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Greška kod dodavanja SOAP envelop-a: {0}", ex.Message);
                throw;
            }

            return doc;
        }

        public static XmlNode GetResponseMessage(this XmlDocument document, string responseNodeName)
        {
            // Matching uses the qualified name, so a prefix must be included if the reply uses
            // one; only the first match in document order is returned, and null means none.
            var nodes = document.GetElementsByTagName(responseNodeName);
            if (nodes.Count > 0)
            {
                return nodes.Item(0);
            }

            return null;
        }

        /// <summary>
        /// The default empty reference URI signs the whole document; the enveloped transform leaves
        /// the signature out of the digest, which is why it can be appended to the signed root
        /// afterwards.
        /// </summary>
        public static XmlDocument Sign(this XmlDocument doc, X509Certificate2 cer, string referenceUri = "")
        {
            // The "as" cast yields null when the private key is not an RSACryptoServiceProvider;
            // ComputeSignature then fails inside the try, and the error is logged and rethrown.
            var key = cer.PrivateKey as System.Security.Cryptography.RSACryptoServiceProvider;

            try
            {
                SignedXml sx = new SignedXml(doc)
                {
                    SigningKey = key,
                    SignedInfo = { CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl }
                };

                KeyInfo ki = new KeyInfo();
                KeyInfoX509Data kd = new KeyInfoX509Data();

                // Both the certificate itself and its issuer and serial number go into KeyInfo, so
                // a verifier can find the key either way.
                kd.AddCertificate(cer);
                kd.AddIssuerSerial(cer.Issuer, cer.GetSerialNumberString());

                ki.AddClause(kd);
                sx.KeyInfo = ki;

                Reference r = new Reference(referenceUri);

                r.AddTransform(new XmlDsigEnvelopedSignatureTransform(false));
                r.AddTransform(new XmlDsigExcC14NTransform(false));

                sx.AddReference(r);

                sx.ComputeSignature();

                XmlElement xmlDigitalSignature = sx.GetXml();

                // With no root element the signature is computed but never attached, and the
                // document is still returned.
                doc.DocumentElement?.AppendChild(xmlDigitalSignature);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Greška kod potpisivanja XML dokumenta: {0}", ex.Message);
                throw;
            }

            return doc;
        }
    }
}
