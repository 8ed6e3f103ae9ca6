using System;
using Fiskal.Helpers;
using Fiskal.Parsing.Textline_data;
using System.Xml;

namespace Fiskal.Output_structures
{
    internal class PrateciDokumentStructure : Base.OutputStructure
    {
        private const int GeneralInfoLine = 0;

        public PrateciDokumentStructure(string content)
            : base(content)
        {
            if (content != null)
            {
                var generaline = Lines[GeneralInfoLine].Trim();
                GeneralInfo = new GeneralInfo(generaline, Enums.InputFileType.PrateciDokument);
            }
        }

        private BrojPDType _brojPdType;
        /// <summary>
        /// Built on the first read from GeneralInfo and then returned unchanged; later changes to
        /// GeneralInfo are not picked up.
        /// </summary>
        protected BrojPDType BrojPdType
        {
            get
            {
                if (null != _brojPdType)
                    return _brojPdType;

                _brojPdType = new BrojPDType
                {
                    BrOznPD = GeneralInfo.BrOznDok,
                    OznNapUr = GeneralInfo.OznakaNaplatnogUredjaja,
                    OznPosPr = GeneralInfo.OznakaPoslovnogProstora
                };
                return _brojPdType;
            }
        }
        protected GeneralInfo GeneralInfo { get; }

        private PrateciDokumentType _prateciDokumentType;
        /// <summary>
        /// The first read computes ProtectionCode from six GeneralInfo values and caches the
        /// document. Because ProtectionCode is set here, it has no value until this getter has run
        /// once.
        /// </summary>
        protected PrateciDokumentType PrateciDokument
        {
            get
            {
                if (null != _prateciDokumentType)
                    return _prateciDokumentType;

                ProtectionCode = ZkiGenerator.GenerateZki(GeneralInfo.Oib, GeneralInfo.Datum, GeneralInfo.BrOznDok, GeneralInfo.OznakaPoslovnogProstora, GeneralInfo.OznakaNaplatnogUredjaja, GeneralInfo.IznosUkupno);

                _prateciDokumentType = new PrateciDokumentType
                {
                    BrPratecegDokumenta = BrojPdType,
                    DatVrijeme = FiskDateTimeXT.GetFiskDateTime(GeneralInfo.Datum),
                    IznosUkupno = GeneralInfo.IznosUkupno,
                    NakDost = GeneralInfo.NaknadnaDostava,
                    Oib = GeneralInfo.Oib,
                    ZastKodPD = ProtectionCode
                };
                return _prateciDokumentType;
            }
        }

        private ZaglavljeType _zaglavljeType;
        /// <summary>
        /// Cached, so the message id and timestamp are fixed at the first read and reused by every
        /// later request from the same instance.
        /// </summary>
        protected ZaglavljeType ZaglavljeType
        {
            get
            {
                if (null != _zaglavljeType)
                    return _zaglavljeType;

                _zaglavljeType = new ZaglavljeType
                {
                    IdPoruke = Guid.NewGuid().ToString(),
                    DatumVrijeme = FiskDateTimeXT.GetFiskDateTime(DateTime.Now)
                };
                return _zaglavljeType;
            }
        }

        /// <summary>
        /// Reading PrateciDokument here sets ProtectionCode before the send in GetResponse, so the
        /// catch there can attach it.
        /// </summary>
        private PrateciDokumentiZahtjev GetPrateciDokumentiZahtjev()
        {
            var zahtjev = new PrateciDokumentiZahtjev
            {
                Id = "prateciDokumentiId",
                PrateciDokument = PrateciDokument,
                Zaglavlje = ZaglavljeType
            };

            return zahtjev;
        }

        /// <summary>
        /// On a FiskException the signer's error reply is used if there is one. Otherwise the
        /// exception gets ProtectionCode as its ZKI, a transfer error is logged and the exception
        /// is rethrown. A reply is reduced to the accompanying-documents reply element by
        /// XmlDocumentHelper.
        /// </summary>
        protected override XmlNode GetResponse()
        {
            var xmls = new XmlSigner();
            XmlDocument xd;
            try
            {
                xd = xmls.PosaljiPrateciDokument(GetPrateciDokumentiZahtjev());
            }
            catch (FiskException ex)
            {
                xd = xmls.OdgovorGreska;
                if (null == xd)
                {
                    ex.ZKI = ProtectionCode;
                    HistoryLog.SetSecondLine(Enums.ResultType.TransferError, string.Format("{0} {1} {2}", XmlSigner.Timeout, ex.ZKI, ex.Message));
                    throw;
                }
            }
            if (null != xd)
                return XmlDocumentHelper.GetResponseMessage(xd, "tns:PrateciDokumentiOdgovor");

            var error = "Server nije odgovorio.";
            // ProtectionCode is passed in so the NoResponse error and the log line carry the code
            // for this document.
            var fex = new FiskException(error, "", ProtectionCode);
            fex.AddError(Enums.ErrorCodes.NoResponse, error);
            HistoryLog.SetSecondLine(Enums.ResultType.TransferError, string.Format("{0} {1} {2}", XmlSigner.Timeout, fex.ZKI, fex.Message));
            throw fex;
        }
    }
}
