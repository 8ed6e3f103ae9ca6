using System.Xml.Serialization;

namespace Fiskal {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.apis-it.hr/fin/2012/types/f73")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.apis-it.hr/fin/2012/types/f73", IsNullable=false)]
    public enum OznakaZatvaranjaType {
        
        /// <remarks/>
        Z,
    }
}
