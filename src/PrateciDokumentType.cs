using System;
using System.Xml.Serialization;

namespace Fiskal {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.apis-it.hr/fin/2012/types/f73")]
    public class PrateciDokumentType : EntityBase<PrateciDokumentType> {
        
        private string _oib;
        
        private string _datVrijeme;
        
        private BrojPDType _brPratecegDokumenta;
        
        private string _iznosUkupno;
        
        private string _zastKodPD;
        
        private bool _nakDost;

		#region Konstruktori
		public PrateciDokumentType() {
            _brPratecegDokumenta = new BrojPDType();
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
        public string DatVrijeme {
            get {
                return this._datVrijeme;
            }
            set {
                this._datVrijeme = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public BrojPDType BrPratecegDokumenta {
            get {
                return this._brPratecegDokumenta;
            }
            set {
                this._brPratecegDokumenta = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public string IznosUkupno {
            get {
                return this._iznosUkupno;
            }
            set {
                this._iznosUkupno = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public string ZastKodPD {
            get {
                return this._zastKodPD;
            }
            set {
                this._zastKodPD = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
        public bool NakDost {
            get {
                return this._nakDost;
            }
            set {
                this._nakDost = value;
            }
        }
    }
}
