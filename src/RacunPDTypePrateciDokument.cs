using System;
using System.Xml.Serialization;

namespace Fiskal {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.apis-it.hr/fin/2012/types/f73")]
    public class RacunPDTypePrateciDokument : EntityBase<RacunPDTypePrateciDokument> {
        
        private string[] _items;
        
        private RacunPDTypePrateciDokumentItemsChoiceType3[] _itemsElementName;
        
        [System.Xml.Serialization.XmlElementAttribute("JirPD", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ZastKodPD", Order=0)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public string[] Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName", Order=1)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public RacunPDTypePrateciDokumentItemsChoiceType3[] ItemsElementName {
            get {
                return this._itemsElementName;
            }
            set {
                this._itemsElementName = value;
            }
        }
    }
}
