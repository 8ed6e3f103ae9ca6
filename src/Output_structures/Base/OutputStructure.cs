/*
 * Abstract base for structures that produce a server reply. SignAndSend calls the subclass's
 * GetResponse and passes the node to ProcessResponse, which wraps it in a ResponseStructure along
 * with ProtectionCode. A null node is recorded in HistoryLog as a TransferError and raised as a
 * FiskException. The string constructor keeps the raw content and splits it, through
 * InputReformatter, into comment-free logical lines.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Fiskal.Enums;
using Fiskal.Helpers;
using Fiskal.Interfaces;

namespace Fiskal.Output_structures.Base
{
    internal abstract class OutputStructure:IFileStructure
    {
        protected abstract XmlNode GetResponse();
        /// <summary>
        /// Leaves Content and Lines null, so subclasses using it must not rely on them.
        /// </summary>
        protected OutputStructure()
        {
        }

        protected OutputStructure(string content)
        {
            Program.DebugLines.Add(string.Format("DEBUG0011 ({0:HH.mm.ss}): OutputStructure(string)", DateTime.Now));
            Content = content;
            Lines = InputReformatter.RemoveComments(InputReformatter.CreateLogicalParts(content));
        }

        public virtual string Content { get; }

        protected string[] Lines { get; }

        protected string ProtectionCode { get; set; }

        /// <summary>
        /// Searches only the given list, not descendants, and matches the qualified name exactly;
        /// returns null when nothing matches.
        /// </summary>
        protected XmlNode GetNodeByName(string p, XmlNodeList xmlNodeList)
        {
            foreach (XmlNode node in xmlNodeList)
            {
                if (node.Name == p)
                {
                    return node;
                }
            }
            return null;
        }


 
        protected virtual IFileStructure ProcessResponse(XmlNode xd)
        {

            if (xd == null)
            {
                var fiskException = new FiskException("Odgovor nije u očekivanom formatu. Mogući razlozi su promjena specifikacije odgovora, ili neispravan format poslane poruke. Provjerite da ulazne datoteke ne sadrže XML.", "", ProtectionCode);
                HistoryLog.SetSecondLine(ResultType.TransferError, "Neočekivani format odgovora"); 
                throw fiskException;
            }

            return new ResponseStructure(xd, ProtectionCode);
        }

        /// <summary>
        /// Returns the direct children of the root, such as the SOAP Body, or null when the
        /// document or its root is missing.
        /// </summary>
        protected XmlNodeList RemoveSoapEnvelope(XmlDocument odg)
        {
            return odg?.DocumentElement?.ChildNodes;
        }

        public virtual IFileStructure SignAndSend()
        {
            XmlNode xd = GetResponse();

            return ProcessResponse(xd);
        }


    }
}
