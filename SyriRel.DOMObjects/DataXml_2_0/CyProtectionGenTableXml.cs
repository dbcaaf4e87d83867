namespace SyriRel.DOMObjects.DataXml_2_0 {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public class CyProtectionGenTableXml {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string enable;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string threshold;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string debounce;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string retry_cnt;
    }
}
