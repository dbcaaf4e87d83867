namespace SyriRel.DOMObjects.DataXml_2_0 {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public class CyBatteryConfigXml {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vbatt_max_volt;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vbatt_cutoff_volt;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vbatt_dischg_en_volt;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vbatt_max_cur;
    }
}
