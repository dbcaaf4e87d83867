using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace SyriRel.DOMObjects
{
    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://vendor.example/xsd/ezpdconfiguration")]
    public class CyDeviceInfoXml
    {

        [XmlAttributeAttribute()]
        public string family;

        [XmlAttributeAttribute()]
        public string part_number;

        [XmlAttributeAttribute()]
        public string device_type;
    }
    

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://vendor.example/xsd/ezpdconfiguration")]
    public class CyTableInfoXml
    {

        [XmlAttributeAttribute()]
        public string type;

        [XmlAttributeAttribute()]
        public string sub_type;

        [XmlAttributeAttribute()]
        public string major_version;

        [XmlAttributeAttribute()]
        public string minor_version;

        [XmlAttributeAttribute()]
        public string patch_version;
    }

   
    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://vendor.example/xsd/ezpdconfiguration")]
    public class CyEmcaInfoXml
    {

        [XmlAttributeAttribute()]
        public string ra_timeout;
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://vendor.example/xsd/ezpdconfiguration")]
    public class CyUserParameterXml
    {

        [XmlAttributeAttribute()]
        public string parameter_1;

        [XmlAttributeAttribute()]
        public string parameter_2;

        [XmlAttributeAttribute()]
        public string parameter_3;

        [XmlAttributeAttribute()]
        public string parameter_4;

        [XmlAttributeAttribute()]
        public string parameter_5;

        [XmlAttributeAttribute()]
        public string parameter_6;

        [XmlAttributeAttribute()]
        public string parameter_7;

        [XmlAttributeAttribute()]
        public string parameter_8;
    }
}
