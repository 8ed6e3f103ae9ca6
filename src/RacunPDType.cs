using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Fiskal {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.apis-it.hr/fin/2012/types/f73")]
    public class RacunPDType : EntityBase<RacunPDType> {
        
        private string _oib;
        
        private bool _uSustPdv;
        
        private string _datVrijeme;
        
        private OznakaSlijednostiType _oznSlijed;
        
        private BrojRacunaType _brRac;
        
        private List<PorezType> _pdv;
        
        private List<PorezType> _pnp;
        
        private List<PorezOstaloType> _ostaliPor;
        
        private string _iznosOslobPdv;
        
        private string _iznosMarza;
        
        private string _iznosNePodlOpor;
        
        private List<NaknadaType> _naknade;
        
        private string _iznosUkupno;
        
        private NacinPlacanjaType _nacinPlac;
        
        private string _oibOper;
        
        private string _zastKod;
        
        private bool _nakDost;

        private string _paragonBrRac;

        private string _specNamj;
        
        private RacunPDTypePrateciDokument _prateciDokument;

		#region Konstruktori
		public RacunPDType() {
            _prateciDokument = new RacunPDTypePrateciDokument();
            _naknade = new List<NaknadaType>();
            _ostaliPor = new List<PorezOstaloType>();
            _pnp = new List<PorezType>();
            _pdv = new List<PorezType>();
            _brRac = new BrojRacunaType();
		}
		#endregion

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Oib {
            get {
                return this._oib;
            }
            set {
                this._oib = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public bool USustPdv {
            get {
                return this._uSustPdv;
            }
            set {
                this._uSustPdv = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string DatVrijeme {
            get {
                return this._datVrijeme;
            }
            set {
                this._datVrijeme = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public OznakaSlijednostiType OznSlijed {
            get {
                return this._oznSlijed;
            }
            set {
                this._oznSlijed = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public BrojRacunaType BrRac {
            get {
                return this._brRac;
            }
            set {
                this._brRac = value;
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order = 5)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Porez", IsNullable = false)]
        public List<PorezType> Pdv {
            get {
                return this._pdv;
            }
            set {
                this._pdv = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order = 6)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Porez", IsNullable = false)]
        public List<PorezType> Pnp {
            get {
                return this._pnp;
            }
            set {
                this._pnp = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order = 7)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Porez", IsNullable = false)]
        public List<PorezOstaloType> OstaliPor {
            get {
                return this._ostaliPor;
            }
            set {
                this._ostaliPor = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 8)]
        public string IznosOslobPdv {
            get {
                return this._iznosOslobPdv;
            }
            set {
                this._iznosOslobPdv = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 9)]
        public string IznosMarza {
            get {
                return this._iznosMarza;
            }
            set {
                this._iznosMarza = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 10)]
        public string IznosNePodlOpor {
            get {
                return this._iznosNePodlOpor;
            }
            set {
                this._iznosNePodlOpor = value;
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order = 11)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Naknada", IsNullable = false)]
        public List<NaknadaType> Naknade {
            get {
                return this._naknade;
            }
            set {
                this._naknade = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 12)]
        public string IznosUkupno {
            get {
                return this._iznosUkupno;
            }
            set {
                this._iznosUkupno = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 13)]
        public NacinPlacanjaType NacinPlac {
            get {
                return this._nacinPlac;
            }
            set {
                this._nacinPlac = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 14)]
        public string OibOper {
            get {
                return this._oibOper;
            }
            set {
                this._oibOper = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 15)]
        public string ZastKod {
            get {
                return this._zastKod;
            }
            set {
                this._zastKod = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 16)]
        public bool NakDost {
            get {
                return this._nakDost;
            }
            set {
                this._nakDost = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 17)]
        public string ParagonBrRac {
            get {
                return this._paragonBrRac;
            }
            set {
                this._paragonBrRac = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 18)]
        public string SpecNamj {
            get {
                return this._specNamj;
            }
            set {
                this._specNamj = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public RacunPDTypePrateciDokument PrateciDokument {
            get {
                return this._prateciDokument;
            }
            set {
                this._prateciDokument = value;
            }
        }
    }
}
