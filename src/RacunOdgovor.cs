using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Fiskal {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.apis-it.hr/fin/2012/types/f73")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.apis-it.hr/fin/2012/types/f73", IsNullable=false)]
    public class RacunOdgovor : EntityBase<RacunOdgovor> {
        
        private ZaglavljeOdgovorType _zaglavlje;
        
        private string _jir;
        
        private List<GreskaType> _greske;

        private string _id;

		#region Konstruktori
		public RacunOdgovor() {
            _greske = new List<GreskaType>();
			_zaglavlje = new ZaglavljeOdgovorType();
		}
		#endregion

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ZaglavljeOdgovorType Zaglavlje {
            get {
                return this._zaglavlje;
            }
            set {
                this._zaglavlje = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string Jir {
            get {
                return this._jir;
            }
            set {
                this._jir = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order = 2)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Greska", IsNullable = false)]
        public List<GreskaType> Greske {
            get {
                return this._greske;
            }
            set {
                this._greske = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this._id;
            }
            set {
                this._id = value;
            }
        }
    }
}
