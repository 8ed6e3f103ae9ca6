using System.Linq;
using System.Xml;

namespace Fiskal.Output_structures
{
    internal class RacunSaPratecimDokumentomStructure : RacunStructure
    {
        public RacunSaPratecimDokumentomStructure(string serializedstructure)
            : base(serializedstructure)
        {
        }

        protected override Enums.InputFileType InputFileType => Enums.InputFileType.RacunSaPratecimDokumentom;

        /// <summary>
        /// Not cached: every read calls GetRacunType again, which builds a new invoice and
        /// recomputes ProtectionCode.
        /// </summary>
        protected RacunPDType RacunPdType
        {
            get
            {
                var rt = GetRacunType();
                // Values 17 (JirPD) and 18 (ZkiPD) of line 1, each sent only when given.
                var pd = new[] { GeneralInfo.JirPd, GeneralInfo.ZastKodPd };
                var r = new RacunPDType
                {
                    PrateciDokument = new RacunPDTypePrateciDokument
                    {
                        ItemsElementName = new[]
                        {
                            RacunPDTypePrateciDokumentItemsChoiceType3.JirPD,
                            RacunPDTypePrateciDokumentItemsChoiceType3.ZastKodPD
                        }.Where((name, i) => pd[i] != null).ToArray(),
                        Items = pd.Where(item => item != null).ToArray()
                    },
                    DatVrijeme = rt.DatVrijeme,
                    IznosUkupno = rt.IznosUkupno,
                    NakDost = rt.NakDost,
                    BrRac = rt.BrRac,
                    IznosMarza = rt.IznosMarza,
                    IznosNePodlOpor = rt.IznosNePodlOpor,
                    IznosOslobPdv = rt.IznosOslobPdv,
                    NacinPlac = rt.NacinPlac,
                    Naknade = rt.Naknade,
                    Oib = rt.Oib,
                    OibOper = rt.OibOper,
                    OstaliPor = rt.OstaliPor,
                    OznSlijed = rt.OznSlijed,
                    ParagonBrRac = rt.ParagonBrRac,
                    Pdv = rt.Pdv,
                    Pnp = rt.Pnp,
                    SpecNamj = rt.SpecNamj,
                    USustPdv = rt.USustPdv,
                    ZastKod = rt.ZastKod
                };
                return r;
            }
        }

        /// <summary>
        /// Each call builds a new header with a fresh message id and the current time.
        /// </summary>
        private RacunPDZahtjev GetRacunPdZahtjev()
        {
            var zahtjev = new RacunPDZahtjev
            {
                Id = "racunPDId",
                Racun = RacunPdType,
                Zaglavlje = GetZaglavljeType()
            };

            return zahtjev;
        }

        /// <summary>
        /// Handles errors the same way as RacunStructure.GetResponse: on a FiskException it falls
        /// back to the signer's error reply, or else logs the transfer error with ProtectionCode
        /// and rethrows.
        /// </summary>
        protected override XmlNode GetResponse()
        {
            var xmls = new XmlSigner();
            XmlDocument xd;
            try
            {
                xd = xmls.PosaljiRacunSaPratecimDokumentom(GetRacunPdZahtjev());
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
            {
                // The body prefix is taken from the namespace of the envelope's first child, not
                // fixed. For example, a first child in a namespace bound to "env" makes the search
                // look for "env:Body".
                var prefix = xd.DocumentElement.FirstChild.GetPrefixOfNamespace(xd.DocumentElement.FirstChild.NamespaceURI);

                var nd = GetNodeByName(prefix + ":Body", RemoveSoapEnvelope(xd));
                nd = GetNodeByName("tns:RacunPDOdgovor", nd.ChildNodes);

                return nd;
            }

            var error = "Server nije odgovorio.";
            var fex = new FiskException(error, "", ProtectionCode);
            fex.AddError(Enums.ErrorCodes.NoResponse, error);
            HistoryLog.SetSecondLine(Enums.ResultType.TransferError, string.Format("{0} {1} {2}", XmlSigner.Timeout, fex.ZKI, fex.Message));
            throw fex;
        }
    }
}
