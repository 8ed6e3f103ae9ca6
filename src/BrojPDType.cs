using System;
using System.Xml.Serialization;

namespace Fiskal {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.apis-it.hr/fin/2012/types/f73")]
    public class BrojPDType : EntityBase<BrojPDType> {
        
        private string _brOznPD;
        
        private string _oznPosPr;
        
        private string _oznNapUr;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string BrOznPD {
            get {
                return this._brOznPD;
            }
            set {
                this._brOznPD = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string OznPosPr {
            get {
                return this._oznPosPr;
            }
            set {
                this._oznPosPr = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string OznNapUr {
            get {
                return this._oznNapUr;
            }
            set {
                this._oznNapUr = value;
            }
        }
    }
}
