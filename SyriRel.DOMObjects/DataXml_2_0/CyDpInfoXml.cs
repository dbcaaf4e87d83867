namespace SyriRel.DOMObjects.DataXml_2_0 {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public class CyDpInfoXml {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string dp_mode_supported;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string dp_mux_control;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string dp_mode_trigger;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string dp_oper;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string dp_pref_mode;
    }
}
