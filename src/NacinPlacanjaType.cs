using System;
using System.Xml.Serialization;

namespace Fiskal {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.apis-it.hr/fin/2012/types/f73")]
    public enum NacinPlacanjaType {
        
        /// <remarks/>
        G,
        
        /// <remarks/>
        K,
        
        /// <remarks/>
        C,
        
        /// <remarks/>
        T,
        
        /// <remarks/>
        O,
    }
}
