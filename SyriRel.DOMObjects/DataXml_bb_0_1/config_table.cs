namespace SyriRel.DOMObjects.DataXml_bb_0_1 {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://vendor.example/xsd/ezpdconfiguration", IsNullable=false)]
    public partial class config_table {
        
        [System.Xml.Serialization.XmlElementAttribute("device_info")]
        public CyDeviceInfoXml device_info;
        
        [System.Xml.Serialization.XmlElementAttribute("table_info")]
        public CyTableInfoXml table_info;
        
        [System.Xml.Serialization.XmlElementAttribute("bb_flashing_info")]
        public CyBbFlashingInfoXml bb_flashing_info;
        
        [System.Xml.Serialization.XmlElementAttribute("bb_info")]
        public CyBbExtInfoXml bb_info;
        
        [System.Xml.Serialization.XmlElementAttribute("gpio_config")]
        public CyGpioConfigurationsXml gpio_config;

        public CyConfigDataBase ConvertToDataBase() {

            var data = new CyConfigDataBase(0);

            data.deviceInfo.partNumber = this.device_info.part_number;
            data.deviceInfo.deviceType = this.device_info.device_type;
            data.deviceInfo.family = this.device_info.family;

            data.tableInfo.major_version = this.table_info.major_version;
            data.tableInfo.minor_version = this.table_info.minor_version;
            data.tableInfo.patch_version = this.table_info.patch_version;

            data.bbFlashingInfo.nodeExist = true;
            data.bbFlashingInfo.vid = this.bb_flashing_info.vid;
            data.bbFlashingInfo.pid = this.bb_flashing_info.pid;
            data.bbFlashingInfo.mnfctStr = this.bb_flashing_info.manufacturer;
            data.bbFlashingInfo.prodStr = this.bb_flashing_info.product;

            data.bbExtInfo.nodeExist = true;
            data.bbExtInfo.vid = this.bb_info.vid;
            data.bbExtInfo.pid = this.bb_info.pid;
            data.bbExtInfo.ccg_i2c_slave_address = this.bb_info.ccg_i2c_slave_address;
            data.bbExtInfo.ccg_interrupt_gpio = this.bb_info.ccg_interrupt_gpio;
            data.bbExtInfo.manufacturer = this.bb_info.manufacturer;
            data.bbExtInfo.product = this.bb_info.product;
            data.bbExtInfo.ser_num = this.bb_info.ser_num;
            data.bbExtInfo.additional_info_url = this.bb_info.additional_info_url;
            data.bbExtInfo.config_name = this.bb_info.config_name;
            data.bbExtInfo.billboard_name = this.bb_info.billboard_name;
            data.bbExtInfo.hid_name = this.bb_info.hid_name;
            data.bbExtInfo.cont_uuid = this.bb_info.cont_uuid;
            data.bbExtInfo.vconn_power = this.bb_info.vconn_power;
            data.bbExtInfo.mode_vid = this.bb_info.mode_vid;
            data.bbExtInfo.mode_value = this.bb_info.mode_value;
            data.bbExtInfo.mode_index = this.bb_info.mode_index;
            data.bbExtInfo.mode_name = this.bb_info.mode_name;
            data.bbExtInfo.preferred_mode = this.bb_info.preferred_mode;
            data.bbExtInfo.hid_interface_disabled = this.bb_info.hid_interface_disabled;
            data.bbExtInfo.hold_ec_gpio = this.bb_info.hold_ec_gpio;
            data.bbExtInfo.hold_bb_gpio = this.bb_info.hold_bb_gpio;
            data.bbExtInfo.scb1_configuration = this.bb_info.scb1_configuration;
            data.bbExtInfo.ccgx_boot_wait_time_out = this.bb_info.ccgx_boot_wait_time_out;

            data.bbGpioConfig._enable = this.gpio_config.enable;
            if (this.gpio_config.enable == "1") {
                data.bbGpioConfig.gpios = new CyGpioDb[this.gpio_config.gpio.Length];
                int c = 0;
                foreach (var gpio in this.gpio_config.gpio) {
                    data.bbGpioConfig.gpios[c] = new CyGpioDb();
                    data.bbGpioConfig.gpios[c]._index = gpio.index;
                    data.bbGpioConfig.gpios[c].initial_state = gpio.initial_state;
                    data.bbGpioConfig.gpios[c].drive_mode = gpio.drive_mode;
                    ++c;
                }
            }

            return data;
        }

        public void CopyFromDataBase(CyConfigDataBase data) {

            device_info = new CyDeviceInfoXml();
            device_info.family = data.deviceInfo.family;
            device_info.part_number = data.deviceInfo.partNumber;
            device_info.device_type = data.deviceInfo.deviceType;

            table_info =  new CyTableInfoXml();
            table_info.major_version = data.tableInfo.major_version;
            table_info.minor_version = data.tableInfo.minor_version;
            table_info.patch_version = data.tableInfo.patch_version;

            bb_flashing_info = new CyBbFlashingInfoXml();
            bb_flashing_info.vid = data.bbFlashingInfo.vid;
            bb_flashing_info.pid = data.bbFlashingInfo.pid;
            bb_flashing_info.manufacturer = data.bbFlashingInfo.mnfctStr;
            bb_flashing_info.product = data.bbFlashingInfo.prodStr;

            bb_info = new CyBbExtInfoXml();
            bb_info.vid = data.bbExtInfo.vid;
            bb_info.pid = data.bbExtInfo.pid;
            bb_info.ccg_i2c_slave_address = data.bbExtInfo.ccg_i2c_slave_address;
            bb_info.ccg_interrupt_gpio = data.bbExtInfo.ccg_interrupt_gpio;
            bb_info.manufacturer = data.bbExtInfo.manufacturer;
            bb_info.product = data.bbExtInfo.product;
            bb_info.ser_num = data.bbExtInfo.ser_num;
            bb_info.additional_info_url = data.bbExtInfo.additional_info_url;
            bb_info.config_name = data.bbExtInfo.config_name;
            bb_info.billboard_name = data.bbExtInfo.billboard_name;
            bb_info.hid_name = data.bbExtInfo.hid_name;
            bb_info.cont_uuid = data.bbExtInfo.cont_uuid;
            bb_info.vconn_power = data.bbExtInfo.vconn_power;
            bb_info.mode_vid = data.bbExtInfo.mode_vid;
            bb_info.mode_value = data.bbExtInfo.mode_value;
            bb_info.mode_index = data.bbExtInfo.mode_index;
            bb_info.mode_name = data.bbExtInfo.mode_name;
            bb_info.preferred_mode = data.bbExtInfo.preferred_mode;
            bb_info.hid_interface_disabled = data.bbExtInfo.hid_interface_disabled;
            bb_info.hold_ec_gpio = data.bbExtInfo.hold_ec_gpio;
            bb_info.hold_bb_gpio = data.bbExtInfo.hold_bb_gpio;
            bb_info.scb1_configuration = data.bbExtInfo.scb1_configuration;
            bb_info.ccgx_boot_wait_time_out = data.bbExtInfo.ccgx_boot_wait_time_out;

            gpio_config = new CyGpioConfigurationsXml();
            gpio_config.enable = data.bbGpioConfig._enable;
            if (gpio_config.enable == "1") {
                gpio_config.gpio = new CyGpioXml[data.bbGpioConfig.gpios.Length];
                int c = 0;
                foreach (var gpio in data.bbGpioConfig.gpios) {
                    gpio_config.gpio[c] = new CyGpioXml();
                    gpio_config.gpio[c].index = gpio._index;
                    gpio_config.gpio[c].initial_state = gpio.initial_state;
                    gpio_config.gpio[c].drive_mode = gpio.drive_mode;
                    ++c;
                }
            }
        }        
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public partial class CyBbFlashingInfoXml {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vid;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string pid;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string manufacturer;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string product;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public partial class CyBbExtInfoXml {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vid;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string pid;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ccg_i2c_slave_address;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ccg_interrupt_gpio;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string manufacturer;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string product;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ser_num;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string additional_info_url;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string config_name;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string billboard_name;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string hid_name;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string cont_uuid;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vconn_power;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mode_vid;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mode_value;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mode_index;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mode_name;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string preferred_mode;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string hid_interface_disabled;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string hold_ec_gpio;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string hold_bb_gpio;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string scb1_configuration;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ccgx_boot_wait_time_out;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public partial class CyGpioConfigurationsXml {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string enable;
        
        [System.Xml.Serialization.XmlElementAttribute("gpio")]
        public CyGpioXml[] gpio;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public partial class CyGpioXml {

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string index;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string initial_state;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string drive_mode;
    }
}
