namespace SyriRel.DOMObjects.DataXml_2_0 {
    using System.Xml.Serialization;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public class CyPowerConfigXml
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fb_type;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vbus_min_volt;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vbus_max_volt;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vbus_dflt_volt;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fb_ctrl_r1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fb_ctrl_r2;
    }
}
