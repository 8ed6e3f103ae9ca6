using Fiskal.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Fiskal.Output_structures
{
    internal class RacunStructure : Base.OutputStructure
    {
        #region Fields and constants

        private const int GeneralInfoLine = 0;
        private const int PdvLine = 1;
        private const int PnpLine = 2;
        private const int OtherTaxesLine = 3;
        private const int OtherLine = 4;
        /// <summary>
        /// When true, GetResponse sends a ProvjeraZahtjev and expects ProvjeraOdgovor; when false,
        /// it sends a RacunZahtjev and expects RacunOdgovor.
        /// </summary>
        private readonly bool _provjera;

        #endregion

        #region Constructors

        /// <summary>
        /// A null input leaves all parsed properties unset. Otherwise at least LastLine + 1 lines
        /// are needed, which is 5 with the current constants; further lines are ignored.
        /// </summary>
        public RacunStructure(string serializedstructure, bool provjera = false)
            : base(serializedstructure)
        {
            _provjera = provjera;
            if (serializedstructure != null)
            {
                if (Lines.Length > LastLine)
                {
                    var generaline = Lines[GeneralInfoLine].Trim();
                    var pdvline = Lines[PdvLine].Trim();
                    var pnpline = Lines[PnpLine].Trim();
                    var otherline = Lines[OtherTaxesLine].Trim();
                    var additionalline = Lines[OtherLine].Trim();

                    GetGeneralInfo(generaline);
                    PdvArray = GetInfo<Fiskal.Parsing.Textline_data.Pdv>(pdvline, Fiskal.Parsing.Textline_data.Pdv.PropertyCount);
                    PnpArray = GetInfo<Fiskal.Parsing.Textline_data.Pnp>(pnpline, Fiskal.Parsing.Textline_data.Pnp.PropertyCount);
                    OstaloArray = GetInfo<Fiskal.Parsing.Textline_data.Ostalo>(otherline, Fiskal.Parsing.Textline_data.Ostalo.PropertyCount);
                    NaknadaArray = GetInfo<Fiskal.Parsing.Textline_data.Naknada>(additionalline, Fiskal.Parsing.Textline_data.Naknada.PropertyCount);
                }
                else
                {
                    var fex = new FiskException(string.Format("Neispravan broj linija u ulaznoj datoteci (učitano {0}, mora biti {1}).", Lines.Length, LastLine + 1));
                    fex.AddError(Enums.ErrorCodes.IncorrectLineCount, string.Format("Neispravan broj linija u ulaznoj datoteci (učitano {0}, mora biti {1}).", Lines.Length, LastLine + 1));

                    HistoryLog.SetFirstLine(Enums.QueryType.Receipt);
                    HistoryLog.SetSecondLine(Enums.ResultType.InputError, fex.Message);
                    throw fex;
                }
            }
        }

        #endregion

        #region Properties

        #region Protected

        protected Fiskal.Parsing.Textline_data.GeneralInfo GeneralInfo { get; private set; }

        /// <summary>
        /// The file type line 1 is parsed as; read in the constructor, before a derived
        /// constructor runs.
        /// </summary>
        protected virtual Fiskal.Enums.InputFileType InputFileType => Fiskal.Enums.InputFileType.Racun;

        private int LastLine
        {
            // The highest line index in use, which is 4 here. The outer Math.Max with 0 keeps it
            // from going negative.
            get { return Math.Max(0, Math.Max(PdvLine, Math.Max(PnpLine, Math.Max(OtherTaxesLine, OtherLine)))); }
        }

        protected Fiskal.Parsing.Textline_data.Naknada[] NaknadaArray { get; private set; }

        protected Fiskal.Parsing.Textline_data.Ostalo[] OstaloArray { get; private set; }

        protected Fiskal.Parsing.Textline_data.Pdv[] PdvArray { get; private set; }

        protected Fiskal.Parsing.Textline_data.Pnp[] PnpArray { get; private set; }

        #endregion

        #endregion

        #region Methods

        #region Protected

        /// <summary>
        /// Besides parsing, writes the first log line, keyed by number, premises label and device
        /// label joined with "-".
        /// </summary>
        protected void GetGeneralInfo(string generaline)
        {
            GeneralInfo = new Fiskal.Parsing.Textline_data.GeneralInfo(generaline, InputFileType);
            HistoryLog.SetFirstLine(Fiskal.Enums.QueryType.Receipt, GeneralInfo.BrOznDok + "-" + GeneralInfo.OznakaPoslovnogProstora + "-" + GeneralInfo.OznakaNaplatnogUredjaja);
        }

        /// <summary>
        /// Splits a line into values and groups them pc at a time, creating one T per group. An
        /// empty line gives an empty array. A count that is not a multiple of pc throws
        /// InvalidDataException; for example, pc 3 with 7 values throws, and 6 values give two
        /// parts from indexes 0 and 3. If the line splits into no values, null is returned.
        /// </summary>
        private T[] GetInfo<T>(string line, int pc) where T : IPart, new()
        {
            if (String.IsNullOrEmpty(line))
                return new T[] { };

            var vals = InputReformatter.GetUnits(line);
            var cnt = vals.Length;

            var tt = typeof(T);
            T[] collectioninfo = null;


            if (!(0 == cnt % pc))
            {
                var ido = new InvalidDataException(string.Format("Broj vrijednosti za {0} mora biti višekratnik broja {1}.", tt.Name, pc));
                HistoryLog.SetFirstLine(Fiskal.Enums.QueryType.Receipt);
                HistoryLog.SetSecondLine(Enums.ResultType.InputError, ido.Message);
                throw ido;
            }
            else
            {
                if (cnt > 0)
                {
                    collectioninfo = new T[cnt / pc];
                    for (var i = 0; i < cnt; i += pc)
                    {
                        string[] vars = new string[pc];
                        Array.Copy(vals, i, vars, 0, pc);

                        T tinfo = new T();

                        try
                        {
                            // Setting Params parses the group; a FiskException from it gets the
                            // zero-based part index (i / pc) added as an error.
                            tinfo.Params = vars;
                        }
                        catch (Fiskal.FiskException fiskex)
                        {
                            fiskex.AddError(Enums.ErrorCodes.InvalidRowValues, string.Format("Neispravne vrijednosti za {0}({1}).", tt.Name, i / pc));
                            throw;
                        }

                        collectioninfo[i / pc] = tinfo;
                    }
                }
            }

            return collectioninfo;
        }

        /// <summary>
        /// A null array gives a null list; otherwise the list holds one tax entry per part, in
        /// input order.
        /// </summary>
        private List<PorezType> GetPorez<T>(T[] porez) where T : Fiskal.Interfaces.IPart
        {
            List<PorezType> PT = null;

            if (porez != null)
            {
                PT = new List<PorezType>();

                foreach (var p in porez)
                {
                    PT.Add(p.GetTax());
                }
            }

            return PT;
        }

        private ProvjeraZahtjev GetProvjera()
        {
            var zahtjev = new ProvjeraZahtjev
            {
                Id = "racunId",
                Racun = GetRacunType(),
                Zaglavlje = GetZaglavljeType()
            };

            return zahtjev;
        }

        private RacunZahtjev GetRacun()
        {
            var zahtjev = new RacunZahtjev
            {
                Id = "racunId",
                Racun = GetRacunType(),
                Zaglavlje = GetZaglavljeType()
            };

            return zahtjev;
        }

        /// <summary>
        /// Builds a new RacunType from GeneralInfo and the part arrays. As a side effect it sets
        /// ProtectionCode from the Oib, date, number, premises, device and total, so the code
        /// always matches the last invoice built.
        /// </summary>
        protected RacunType GetRacunType()
        {
            var brac = new BrojRacunaType
            {
                BrOznRac = GeneralInfo.BrOznDok,
                OznNapUr = GeneralInfo.OznakaNaplatnogUredjaja,
                OznPosPr = GeneralInfo.OznakaPoslovnogProstora
            };

            List<PorezOstaloType> po = null;
            // OstaloArray and NaknadaArray can be null when the constructor was given null
            // content, so a null array leaves the field null.
            if (OstaloArray != null)
            {
                po = OstaloArray.Select(p => p.GetOtherTaxes()).ToList();
            }

            List<NaknadaType> n = null;
            if (NaknadaArray != null)
            {
                n = NaknadaArray.Select(p => p.GetNaknada()).ToList();
            }

            ProtectionCode = Helpers.ZkiGenerator.GenerateZki(GeneralInfo.Oib, GeneralInfo.Datum, GeneralInfo.BrOznDok, GeneralInfo.OznakaPoslovnogProstora, GeneralInfo.OznakaNaplatnogUredjaja, GeneralInfo.IznosUkupno);

            return new RacunType
            {
                BrRac = brac,
                DatVrijeme = FiskDateTimeXT.GetFiskDateTime(GeneralInfo.Datum),
                IznosMarza = GeneralInfo.IznosMarze,
                IznosNePodlOpor = GeneralInfo.IznosNepodlozanOporezivanju,
                IznosOslobPdv = GeneralInfo.IznosOslobodjenPdVa,
                IznosUkupno = GeneralInfo.IznosUkupno,
                NacinPlac = GeneralInfo.NacinPlacanja,
                NakDost = GeneralInfo.NaknadnaDostava,
                Oib = GeneralInfo.Oib,
                OibOper = GeneralInfo.OibOperativca,
                OznSlijed = GeneralInfo.OznakaSlijednosti,
                ParagonBrRac = GeneralInfo.ParagonBrojRacuna,
                SpecNamj = GeneralInfo.SpecijalnaNamjena,
                USustPdv = GeneralInfo.USustavuPdVa,
                Pdv = GetPorez(PdvArray),
                Pnp = GetPorez(PnpArray),
                ZastKod = ProtectionCode,
                OstaliPor = po,
                Naknade = n
            };
        }

        /// <summary>
        /// On a FiskException the signer's error reply is used if one exists. Otherwise the
        /// exception is tagged with ProtectionCode, which the request build has set, then the
        /// transfer error is logged and the exception rethrown.
        /// </summary>
        protected override XmlNode GetResponse()
        {
            var xmls = new XmlSigner();
            XmlDocument xd;
            try
            {
                if (_provjera)
                    xd = xmls.PosaljiProvjera(GetProvjera());
                else
                    xd = xmls.PosaljiRacun(GetRacun());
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
                var prefix = xd.DocumentElement.FirstChild.GetPrefixOfNamespace(xd.DocumentElement.FirstChild.NamespaceURI);

                var nd = GetNodeByName(prefix + ":Body", RemoveSoapEnvelope(xd));

                // The check reply element is looked up as "tns:ProvjeraOdgovor" when the body
                // prefix is "soap", and as "f73:ProvjeraOdgovor" for any other prefix.
                if (_provjera)
                    nd = GetNodeByName((prefix == "soap" ? "tns" : "f73") + ":ProvjeraOdgovor", nd.ChildNodes);
                else
                    nd = GetNodeByName("tns:RacunOdgovor", nd.ChildNodes);

                return nd;
            }

            var error = "Server nije odgovorio.";
            var fex = new FiskException(error, "", ProtectionCode);
            fex.AddError(Enums.ErrorCodes.NoResponse, error);
            HistoryLog.SetSecondLine(Enums.ResultType.TransferError, string.Format("{0} {1} {2}", XmlSigner.Timeout, fex.ZKI, fex.Message));
            throw fex;
        }

        /// <summary>
        /// Local time as dd.MM.yyyy, then T, then HH:mm:ss, with a new Guid as the message id on
        /// every call.
        /// </summary>
        protected ZaglavljeType GetZaglavljeType()
        {
            var now = DateTime.Now;
            var zag = new ZaglavljeType
            {
                DatumVrijeme = string.Format("{0:dd.MM.yyyy}T{1}", now, now.ToString("HH:mm:ss")),
                IdPoruke = Guid.NewGuid().ToString()
            };

            return zag;
        }
        #endregion

        #endregion
    }
}
