namespace Fiskal {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.apis-it.hr/fin/2012/types/f73")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.apis-it.hr/fin/2012/types/f73", IsNullable=false)]
    public class PoslovniProstorZahtjev : EntityBase<PoslovniProstorZahtjev>
    {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private ZaglavljeType zaglavljeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private PoslovniProstorType poslovniProstorField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string idField;

        public PoslovniProstorZahtjev()
        {
            this.poslovniProstorField = new PoslovniProstorType();
            this.zaglavljeField = new ZaglavljeType();
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ZaglavljeType Zaglavlje {
            get {
                return this.zaglavljeField;
            }
            set {
                this.zaglavljeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public PoslovniProstorType PoslovniProstor {
            get {
                return this.poslovniProstorField;
            }
            set {
                this.poslovniProstorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
  
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.apis-it.hr/fin/2012/types/f73")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.apis-it.hr/fin/2012/types/f73", IsNullable=true)]
    public class PoslovniProstorType : EntityBase<PoslovniProstorType>
    {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string oibField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string oznPoslProstoraField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private AdresniPodatakType adresniPodatakField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string radnoVrijemeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string datumPocetkaPrimjeneField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private OznakaZatvaranjaType oznakaZatvaranjaField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool oznakaZatvaranjaFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string specNamjField;
        
        public PoslovniProstorType() {
            this.adresniPodatakField = new AdresniPodatakType();
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Oib {
            get {
                return this.oibField;
            }
            set {
                this.oibField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string OznPoslProstora {
            get {
                return this.oznPoslProstoraField;
            }
            set {
                this.oznPoslProstoraField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public AdresniPodatakType AdresniPodatak {
            get {
                return this.adresniPodatakField;
            }
            set {
                this.adresniPodatakField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string RadnoVrijeme {
            get {
                return this.radnoVrijemeField;
            }
            set {
                this.radnoVrijemeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string DatumPocetkaPrimjene {
            get {
                return this.datumPocetkaPrimjeneField;
            }
            set {
                this.datumPocetkaPrimjeneField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public OznakaZatvaranjaType OznakaZatvaranja {
            get {
                return this.oznakaZatvaranjaField;
            }
            set {
                this.oznakaZatvaranjaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OznakaZatvaranjaSpecified {
            get {
                return this.oznakaZatvaranjaFieldSpecified;
            }
            set {
                this.oznakaZatvaranjaFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string SpecNamj {
            get {
                return this.specNamjField;
            }
            set {
                this.specNamjField = value;
            }
        }
    }
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.apis-it.hr/fin/2012/types/f73")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.apis-it.hr/fin/2012/types/f73", IsNullable=false)]
    public class ProvjeraZahtjev : EntityBase<ProvjeraZahtjev>
    {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private ZaglavljeType zaglavljeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private RacunType racunField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string idField;


        public ProvjeraZahtjev()
        {
            this.racunField = new RacunType();
            this.zaglavljeField = new ZaglavljeType();
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ZaglavljeType Zaglavlje {
            get {
                return this.zaglavljeField;
            }
            set {
                this.zaglavljeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public RacunType Racun {
            get {
                return this.racunField;
            }
            set {
                this.racunField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
}
