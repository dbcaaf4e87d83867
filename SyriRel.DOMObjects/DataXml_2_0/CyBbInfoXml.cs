namespace SyriRel.DOMObjects.DataXml_2_0 {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public class CyBbInfoXml {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_enable;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_always_on;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_hid_enable;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_timeout;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_ec_present;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_bus_power;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_vconn_power;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_pref_alt_mode;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_container_id;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_mfg_string;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_prod_string;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_unique_serial;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_serial_string;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_config_string;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_billboard_inf_string;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_hid_inf_string;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_additional_url_string;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_alt_string_array;
    }
}
