namespace SyriRel.DOMObjects.DataXml_2_0 {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public class CyChrgConfigXml {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string src_sel;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string snk_sel;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string apple_src_id;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string qc_src_type;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string qc_snk_max_volt;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string afc_src_caps;
    }
}
