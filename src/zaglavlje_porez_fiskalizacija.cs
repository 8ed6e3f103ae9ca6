namespace Fiskal
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.apis-it.hr/fin/2012/types/f73")]
    public class ZaglavljeType : EntityBase<ZaglavljeType>
    {

        private string _idPoruke;

        private string _datumVrijeme;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string IdPoruke
        {
            get
            {
                return this._idPoruke;
            }
            set
            {
                this._idPoruke = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string DatumVrijeme
        {
            get
            {
                return this._datumVrijeme;
            }
            set
            {
                this._datumVrijeme = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.apis-it.hr/fin/2012/types/f73")]
    public class PorezOstaloType : EntityBase<PorezOstaloType>
    {

        private string _naziv;

        private string _stopa;

        private string _osnovica;

        private string _iznos;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string Naziv
        {
            get
            {
                return this._naziv;
            }
            set
            {
                this._naziv = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string Stopa
        {
            get
            {
                return this._stopa;
            }
            set
            {
                this._stopa = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string Osnovica
        {
            get
            {
                return this._osnovica;
            }
            set
            {
                this._osnovica = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public string Iznos
        {
            get
            {
                return this._iznos;
            }
            set
            {
                this._iznos = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.apis-it.hr/fin/2012/types/f73")]
    public class PorezType : EntityBase<PorezType>
    {

        private string _stopa;

        private string _osnovica;

        private string _iznos;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string Stopa
        {
            get
            {
                return this._stopa;
            }
            set
            {
                this._stopa = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string Osnovica
        {
            get
            {
                return this._osnovica;
            }
            set
            {
                this._osnovica = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string Iznos
        {
            get
            {
                return this._iznos;
            }
            set
            {
                this._iznos = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.apis-it.hr/fin/2012/types/f73")]
    public class BrojRacunaType : EntityBase<BrojRacunaType>
    {

        private string _brOznRac;

        private string _oznPosPr;

        private string _oznNapUr;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string BrOznRac
        {
            get
            {
                return this._brOznRac;
            }
            set
            {
                this._brOznRac = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string OznPosPr
        {
            get
            {
                return this._oznPosPr;
            }
            set
            {
                this._oznPosPr = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string OznNapUr
        {
            get
            {
                return this._oznNapUr;
            }
            set
            {
                this._oznNapUr = value;
            }
        }

    }
}
