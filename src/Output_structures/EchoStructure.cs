/*
 * Sends an echo request carrying the file's content and returns the echoed text. The constructor
 * records an Echo query in HistoryLog. GetResponse sends the content through XmlSigner and falls
 * back to the server's error body when sending fails. It then descends to the tns:EchoResponse
 * node, which ProcessResponse turns into a ResponseStructure holding the node's text. Transfer
 * errors are written to HistoryLog with the timeout value in front.
 */
using System;
using System.Xml;
using Fiskal.Enums;
using Fiskal.Helpers;
using Fiskal.Interfaces;
using Fiskal.Output_structures.Base;

namespace Fiskal.Output_structures
{
    internal class EchoStructure : OutputStructure
    {
        public EchoStructure( string content ) : base( content )
        {
            Program.DebugLines.Add(
                $"DEBUG0008 ({DateTime.Now:HH.mm.ss}): Echo" );
            HistoryLog.SetFirstLine( QueryType.Echo, null );
        }

        protected string ExtractExactResponse( XmlNode xd )
        {
            string result = "";

            if ( xd != null )
            {
                if ( xd.Name == "tns:EchoResponse" )
                {
                    result = xd.InnerText;
                }
            }
            return result;
        }

        protected override XmlNode GetResponse()
        {
            XmlSigner xmlRequestSender = new XmlSigner();
            XmlDocument response = null;

            try
            {
                response = xmlRequestSender.PosaljiEcho( GetXml() );
            }
            catch ( FiskException ex )
            {
                // Send throws even when the server returned an error body, so that body is taken
                // from OdgovorGreska; only when none was captured is the failure logged and
                // rethrown.
                response = xmlRequestSender.OdgovorGreska;

                if ( response == null )
                {
                    HistoryLog.SetSecondLine( ResultType.TransferError, $"{XmlSigner.Timeout} {ex.Message}" );
                    throw;
                }
            }

            if ( response != null )
            {
                var nodeBody = GetNodeByName( "soap:Body", RemoveSoapEnvelope( response ) );

                nodeBody = GetNodeByName( "tns:EchoResponse", nodeBody.ChildNodes);
                return nodeBody;
            }

            string error = "Server nije odgovorio.";
            FiskException exception = new FiskException( error );
            exception.AddError( ErrorCodes.NoResponse, error );
            // The message starts with the timeout in milliseconds, for example "10000 Server nije
            // odgovorio."
            HistoryLog.SetSecondLine( ResultType.TransferError, $"{XmlSigner.Timeout} {exception.Message}" );

            throw exception;
        }

        private string GetXml()
        {
            // Content is inserted without escaping, so any markup in the input becomes part of the
            // request XML; ProcessResponse's format error tells users to check the input files for
            // XML.
            return "<f73:EchoRequest>" + Content + "</f73:EchoRequest>";
        }

        protected override IFileStructure ProcessResponse( XmlNode xd )
        {
            if ( xd == null )
            {
                FiskException exception = new FiskException(
                    "Odgovor nije u očekivanom formatu. Mogući razlozi su promjena specifikacije " +
                    "odgovora, ili neispravan format poslane poruke. Provjerite da ulazne datoteke ne " +
                    "sadrže XML." );

                HistoryLog.SetSecondLine( ResultType.TransferError, "Neočekivani format odgovora" );
                throw exception;
            }

            // ExtractExactResponse returns the node's text only when its name is exactly
            // "tns:EchoResponse" and otherwise returns an empty string.
            return new ResponseStructure( ExtractExactResponse( xd ) );
        }
    }
}
