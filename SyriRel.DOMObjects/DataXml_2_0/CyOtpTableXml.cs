namespace SyriRel.DOMObjects.DataXml_2_0 {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public class CyOtpTableXml {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string enable;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string therm_type;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string cutoff_volt;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string restart_volt;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string debounce;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string poll_interval;
    }
}
