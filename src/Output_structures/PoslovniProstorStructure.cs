/*
 * Reads one line of business-premises data, checks it and sends it as a signed request, then
 * returns the reply element. The constructor splits the first line into 13 values and stores them
 * in the properties. It then works out whether the premises carry an address or other types, and
 * logs the premises label. GetResponse builds the request from those properties, sends it through
 * XmlSigner and picks the reply out of the SOAP body. Every input error records both history-log
 * lines before the FiskException is thrown.
 */
using System;
using System.Xml;

namespace Fiskal.Output_structures
{
    internal class PoslovniProstorStructure : Base.OutputStructure
    {
        #region Constructor

        private const int PropertyCount = 13;

        /// <summary>
        /// A null input skips all parsing and leaves every property at its default. Only Lines[0]
        /// is read, so any lines after the first are ignored.
        /// </summary>
        public PoslovniProstorStructure(string serializedstructure)
            : base(serializedstructure)
        {
            if (serializedstructure != null)
            {
                if (Lines.Length != 0)
                {
                    var generaline = Lines[0].Trim();
                    GetGeneralInfo(generaline);
                }
                else
                {
                    // Reached only when the input has no lines at all; the message asks for 1
                    // line.
                    var message = string.Format("Neispravan broj linija u ulaznoj datoteci (učitano {0}, mora biti {1}).", Lines.Length, 1);
                    var fex = new FiskException(message);
                    fex.AddError(Enums.ErrorCodes.IncorrectLineCount, message);

                    // The first log line is written without a premises label because none has been
                    // parsed yet.
                    HistoryLog.SetFirstLine(Enums.QueryType.Shop);
                    HistoryLog.SetSecondLine(Enums.ResultType.InputError, fex.Message);
                    throw fex;
                }
            }
        }

        #endregion

        #region Properties

        #region Protected

        protected string Kbr { get; private set; }

        protected string Kbrdod { get; set; }

        protected string Naselje { get; private set; }

        protected string Oib { get; private set; }

        protected string Opcina { get; private set; }

        protected Enums.PoslovniProstorTip Ostalitipovi { get; private set; }

        protected string Otips { get; private set; }

        protected string Oznposlpros { get; private set; }

        protected OznakaZatvaranjaType Oznzat { get; private set; }

        protected bool Oznzatspec { get; private set; }

        protected string Pbr { get; private set; }

        protected string Pocprimj { get; private set; }

        protected string Radvrij { get; private set; }

        protected string Specnamj { get; private set; }

        protected string Ulica { get; private set; }

        #endregion

        #endregion

        #region Methods

        #region Private

        /// <summary>
        /// Decides which branch of the address choice the request will use, from the already parsed
        /// fields. Address fields and the other-types value exclude each other. For example, Ulica
        /// "x" with Otips "y" is rejected, Ulica "x" alone gives SAdresom, and all seven empty
        /// gives Nijedan.
        /// </summary>
        private void DetermineTip()
        {
            bool adresa = ImaAdrese();
            bool tipovi = ImaOstalihTipova();

            if (adresa && tipovi)
            {
                var fex = new FiskException("Neispravan zahtjev poslovnog prostora.");
                fex.AddError(Enums.ErrorCodes.InvalidRequest, "Dozvoljeno je navoditi samo podatke za adresu, ili samo podatak o ostalim tipovima poslovnog prostora.");

                HistoryLog.SetFirstLine(Enums.QueryType.Shop);
                HistoryLog.SetSecondLine(Enums.ResultType.InputError, fex.Message);
                throw fex;
            }

            if (adresa)
                Ostalitipovi = Enums.PoslovniProstorTip.SAdresom;
            else if (tipovi)
                Ostalitipovi = Enums.PoslovniProstorTip.BezAdrese;
            else
                Ostalitipovi = Enums.PoslovniProstorTip.Nijedan;
        }

        private void GetGeneralInfo(string generaline)
        {
            if (generaline != null)
            {
                var gens = InputReformatter.GetUnits(generaline);

                if (gens.Length != PropertyCount)
                {
                    var fex = new FiskException("Neispravan broj parametara u liniji 1.");
                    fex.AddError(Enums.ErrorCodes.InvalidData, string.Format("Linija 1 ulazne datoteke za poslovni prostor mora navesti {0} parametara.", PropertyCount));

                    HistoryLog.SetFirstLine(Enums.QueryType.Shop);
                    HistoryLog.SetSecondLine(Enums.ResultType.InputError, fex.Message);
                    throw fex;
                }
                else
                {
                    // desc always names the field being parsed, so either catch block can report
                    // which field failed. For example, a failure on gens[4] reports "Ulica
                    // (parametar 5)".
                    var desc = string.Empty;
                    try
                    {
                        desc = "OIB (parametar 1)"; 
                        Oib = FiskStringXT.GetFiskValue(gens[0]);

                        desc = "OznPoslPros (parametar 2)";
                        Oznposlpros = FiskStringXT.GetFiskValue(gens[1]);

                        desc = "RadVrij (parametar 3)";
                        Radvrij = FiskStringXT.GetFiskValue(gens[2]);

                        desc = "PocPrimj (parametar 4)";
                        Pocprimj = FiskStringXT.GetFiskValue(gens[3]);

                        desc = "Ulica (parametar 5)";
                        Ulica = FiskStringXT.GetFiskValue(gens[4]);

                        desc = "KBR (parametar 6)";
                        Kbr = FiskStringXT.GetFiskValue(gens[5]);

                        desc = "KBRDod (parametar 7)";
                        Kbrdod = FiskStringXT.GetFiskValue(gens[6]);

                        desc = "PBR (parametar 8)";
                        Pbr = FiskStringXT.GetFiskValue(gens[7]);

                        desc = "Naselje (parametar 9)";
                        Naselje = FiskStringXT.GetFiskValue(gens[8]);

                        desc = "Opcina (parametar 10)";
                        Opcina = FiskStringXT.GetFiskValue(gens[9]);

                        desc = "OznZat (parametar 11)";
                        // An empty or whitespace value 11 means no closing mark. Oznzatspec then
                        // stays false, Oznzat keeps its default, and GetPoslovniProstor leaves it
                        // out of the request.
                        Oznzatspec = !FiskStringXT.IsNullEmptyWhitespace(gens[10]);
                        if (Oznzatspec)
                            Oznzat = GetOznakaZatvaranja(FiskStringXT.GetFiskValue(gens[10]));

                        desc = "SpecNamj (parametar 12)";
                        Specnamj = FiskStringXT.GetFiskValue(gens[11]);

                        desc = "OstaliTipoviPP (parametar 13)";
                        Otips = FiskStringXT.GetFiskValue(gens[12]);
                    }
                    catch (FiskException ex)
                    {
                        // The FiskException from a value (for example from GetOznakaZatvaranja) is
                        // rethrown as the same object, with the field description added as an
                        // extra error.
                        ex.AddError(Enums.ErrorCodes.InvalidFieldValue, "Neispravna vrijednost na polju '" + desc + "' u retku 1.");

                        HistoryLog.SetFirstLine(Enums.QueryType.Shop);
                        HistoryLog.SetSecondLine(Enums.ResultType.InputError, ex.Message);
                        throw;
                    }
                    catch (NullReferenceException ex)
                    {
                        var fex = new FiskException(ex.Message);
                        fex.AddError(Enums.ErrorCodes.InvalidData, "'" + desc + "' ne smije biti prazan.");

                        HistoryLog.SetFirstLine(Enums.QueryType.Shop);
                        HistoryLog.SetSecondLine(Enums.ResultType.InputError, fex.Message);
                        throw fex;
                    }

                    // Runs only after every field is set, because it reads the address fields and
                    // Otips.
                    DetermineTip();

                    HistoryLog.SetFirstLine(Enums.QueryType.Shop, Oznposlpros);
                }
            }
        }

        /// <summary>
        /// Only the exact string "Z" is accepted; any other value, including "z", throws.
        /// GetGeneralInfo catches that throw and adds the field name.
        /// </summary>
        private OznakaZatvaranjaType GetOznakaZatvaranja(string p)
        {
            switch (p)
            {
                case "Z":
                    return OznakaZatvaranjaType.Z;
                default:
                    var error = "Neispravna oznaka zatvaranja '" + p + "'.";
                    var fex = new FiskException(error);
                    fex.AddError(Enums.ErrorCodes.InvalidData, error);
                    throw fex;
            }
        }

        /// <summary>
        /// Maps the parsed properties onto a new PoslovniProstorType and wraps it with a fresh
        /// header. For SAdresom the item is an AdresaType built from the six address fields, and
        /// for BezAdrese it is the Otips string. For Nijedan the item stays null.
        /// </summary>
        private PoslovniProstorZahtjev GetPoslovniProstor()
        {
            var pp = new PoslovniProstorType();
            pp.AdresniPodatak = new AdresniPodatakType();

            object item = null;
            switch (Ostalitipovi)
            {
                case Enums.PoslovniProstorTip.SAdresom:
                    item = new AdresaType { BrojPoste = Pbr, KucniBroj = Kbr, KucniBrojDodatak = Kbrdod, Naselje = Naselje, Opcina = Opcina, Ulica = Ulica };
                    break;
                case Enums.PoslovniProstorTip.BezAdrese:
                    item = Otips;
                    break;
            }
            pp.AdresniPodatak.Item = item;

            pp.DatumPocetkaPrimjene = Pocprimj;
            pp.Oib = Oib;

            // The Specified flag and the value are kept in step, so the closing mark is only set
            // when it was given in the input.
            pp.OznakaZatvaranjaSpecified = Oznzatspec;
            if(Oznzatspec)
                pp.OznakaZatvaranja = Oznzat;

            pp.OznPoslProstora = Oznposlpros;
            pp.RadnoVrijeme = Radvrij;
            pp.SpecNamj = Specnamj;

            // Local time, formatted as dd.MM.yyyy, then a literal T, then HH:mm:ss. Each call gets
            // a new Guid as the message id.
            var now = DateTime.Now;

            var zag = new ZaglavljeType
            {
                DatumVrijeme = string.Format("{0:dd.MM.yyyy}T{1}", now, now.ToString("HH:mm:ss")),
                IdPoruke = Guid.NewGuid().ToString()
            };

            var zahtjev = new PoslovniProstorZahtjev
            {
                Id = "RacunZahtjev",
                PoslovniProstor = pp,
                Zaglavlje = zag
            };

            return zahtjev;
        }

        /// <summary>
        /// When the send throws a FiskException, the error reply held by the signer is used in its
        /// place. Only if there is no such reply is a transfer error logged and the exception
        /// rethrown. A null result from a send that did not throw ends in a NoResponse error.
        /// </summary>
        protected override XmlNode GetResponse()
        {
            var xmls = new XmlSigner();
            XmlDocument xd;

            try
            {
                xd = xmls.PosaljiPoslovniProstor(GetPoslovniProstor());
            }
            catch (FiskException ex)
            {
                xd = xmls.OdgovorGreska;
                if (null == xd)
                {
                    HistoryLog.SetSecondLine(Enums.ResultType.TransferError, string.Format("{0} {1}", XmlSigner.Timeout, ex.Message));
                    throw;
                }
            }

            if (null != xd)
            {
                // Looks for a body element with the literal prefix "soap" and, inside it, the
                // premises reply element.
                var nd = GetNodeByName("soap:Body", RemoveSoapEnvelope(xd));
                nd = GetNodeByName("tns:PoslovniProstorOdgovor", nd.ChildNodes);

                return nd;
            }

            var error = "Server nije odgovorio.";
            var fex = new FiskException(error, "", "");
            fex.AddError(Enums.ErrorCodes.NoResponse, error);
            HistoryLog.SetSecondLine(Enums.ResultType.TransferError, string.Format("{0} {1}", XmlSigner.Timeout, fex.Message));
            throw fex;
        }

        /// <summary>
        /// True when at least one of the six address fields is non-empty; a single filled field
        /// counts as an address.
        /// </summary>
        private bool ImaAdrese()
        {
            return
                !string.IsNullOrEmpty(Ulica)
                || !string.IsNullOrEmpty(Kbr)
                || !string.IsNullOrEmpty(Kbrdod)
                || !string.IsNullOrEmpty(Pbr)
                || !string.IsNullOrEmpty(Naselje)
                || !string.IsNullOrEmpty(Opcina);
        }

        private bool ImaOstalihTipova()
        {
            return
                !string.IsNullOrEmpty(Otips);
        }

        #endregion

        #endregion
    }
}
