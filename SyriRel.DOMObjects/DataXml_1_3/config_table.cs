namespace SyriRel.DOMObjects.DataXml_1_3 {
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
        
        [System.Xml.Serialization.XmlElementAttribute("dev_param")]
        public SyriRel.DOMObjects.DataXml_2_0.CyDevParamXml dev_param;
        
        [System.Xml.Serialization.XmlElementAttribute("port")]
        public CyPortTableXml[] port;
        
        [System.Xml.Serialization.XmlElementAttribute("user_parameter")]
        public CyUserParameterXml user_parameter;

        public CyConfigDataBase ConvertToDataBase() {
            if (this.port == null || this.port.Length == 0) {
                throw new Utils.SyriRelExceptionToBePopedUp(Properties.Resources.ErrorNoPortInXml);
            }
            var data = new CyConfigDataBase(this.port.Length);

            data.deviceInfo.family = this.device_info.family;
            data.deviceInfo.partNumber = this.device_info.part_number;
            data.deviceInfo.deviceType = this.device_info.device_type;

            data.tableInfo.type = this.table_info.type;
            data.tableInfo.sub_type = this.table_info.sub_type;
            data.tableInfo.major_version = this.table_info.major_version;
            data.tableInfo.minor_version = this.table_info.minor_version;
            data.tableInfo.patch_version = this.table_info.patch_version;

            data.devParam.flashing_vid = this.dev_param.flashing_vid;
            data.devParam.flashing_mode = this.dev_param.flashing_mode;
            if (this.dev_param.manufacturer_info != null) {
                data.devParam.manufacturer_info = this.dev_param.manufacturer_info;
            }
            
            int portIndex = 0;
            foreach(var portXml in this.port) {
                var portDb = data.portTable[portIndex];

                portDb.vdmInfo.discover_id_response = portXml.vdm_info.discover_id_response;
                portDb.vdmInfo.discover_svid_response = portXml.vdm_info.discover_svid_response;
                portDb.vdmInfo.discover_mode_response = portXml.vdm_info.discover_mode_response;
                if (portXml.vdm_info.source_cap_extended != null) {
                    portDb.vdmInfo.source_cap_extended = portXml.vdm_info.source_cap_extended;
                }

                portDb.emcaInfo.ra_timeout = portXml.emca_info.ra_timeout;
                
                portDb.portInfo.port_role = portXml.port_info.port_role;
                portDb.portInfo.dflt_port_role = portXml.port_info.dflt_port_role;
                portDb.portInfo.cur_level = portXml.port_info.cur_level;
                portDb.portInfo.is_src_bat = portXml.port_info.is_src_bat;
                portDb.portInfo.is_snk_bat = portXml.port_info.is_snk_bat;
                portDb.portInfo.sink_usb_suspend= portXml.port_info.sink_usb_suspend;
                portDb.portInfo.sink_usb_comm = portXml.port_info.sink_usb_comm;
                portDb.portInfo.rp_rd_toggle = portXml.port_info.rp_rd_toggle;
                portDb.portInfo.default_src_pdo_mask  = portXml.port_info.default_src_pdo_mask;
                portDb.portInfo.default_sink_pdo_mask  = portXml.port_info.default_sink_pdo_mask;
                portDb.portInfo.rp_supported = portXml.port_info.rp_supported;
                portDb.portInfo.usbpd_supported = portXml.port_info.usbpd_supported;
                portDb.portInfo.try_src_en = portXml.port_info.try_src_en;
                portDb.portInfo.cable_disc_en = portXml.port_info.cable_disc_en;
                portDb.portInfo.dead_bat_en = portXml.port_info.dead_bat_en;
                portDb.portInfo.err_recov_en = portXml.port_info.err_recov_en;
                portDb.portInfo.port_disable = portXml.port_info.port_disable;
                portDb.portInfo.frs_enable = portXml.port_info.frs_enable;
                portDb.portInfo.dr_swap_response = portXml.port_info.dr_swap_response;
                portDb.portInfo.pr_swap_response = portXml.port_info.pr_swap_response;
                portDb.portInfo.vconn_swap_response = portXml.port_info.vconn_swap_response;
                portDb.portInfo.src_pdo = portXml.port_info.src_pdo;
                portDb.portInfo.sink_pdo = portXml.port_info.sink_pdo;
                portDb.portInfo.sink_min_max_current = portXml.port_info.sink_min_max_current;

                portDb.dpInfo.mode_supported = portXml.dp_info.dp_mode_supported;
                portDb.dpInfo.mux_control = portXml.dp_info.dp_mux_control;
                portDb.dpInfo.mode_trigger = portXml.dp_info.dp_mode_trigger;
                portDb.dpInfo.oper = portXml.dp_info.dp_oper;
                portDb.dpInfo.pref_mode = portXml.dp_info.dp_pref_mode;

                var portXmlPowerProtection = portXml.power_protection;
                var portDbPowerProtection = portDb.powerProtection;

                if (portXmlPowerProtection != null) {
                    portDbPowerProtection.nodeExist = true;
                    portDbPowerProtection.protection_enable_v0 = portXmlPowerProtection.protection_enable;
                    portDbPowerProtection.vbusOvp.nodeExist = true;
                    portDbPowerProtection.vbusOvp.threshold = portXmlPowerProtection.ovp_threshold_percentage;
                    portDbPowerProtection.vbusOvp.debounce = portXmlPowerProtection.ovp_debounce_period;
                    portDbPowerProtection.vbusOcp.nodeExist = true;
                    portDbPowerProtection.vbusOcp.threshold = portXmlPowerProtection.ocp_threshold_percentage;
                    portDbPowerProtection.vbusOcp.debounce = portXmlPowerProtection.ocp_debounce_period;
                    portDbPowerProtection.vbusOcp.retry = portXmlPowerProtection.ocp_retry_count;
                    portDbPowerProtection.vbusOcp.offtime = portXmlPowerProtection.ocp_off_time;
                    portDbPowerProtection.vbusOcp.sample_period = portXmlPowerProtection.ocp_sample_period;
                }

                if (portXml.bb_info != null) {
                    portDb.bbInfo.nodeExist = true;
                    portDb.bbInfo.enable = portXml.bb_info.bb_enable;
                    portDb.bbInfo.always_on = portXml.bb_info.bb_always_on;
                    portDb.bbInfo.hid_enable = portXml.bb_info.bb_hid_enable;
                    portDb.bbInfo.timeout = portXml.bb_info.bb_timeout;
                    portDb.bbInfo.ec_present = portXml.bb_info.bb_ec_present;
                    if (portXml.bb_info.bb_enable == "2") {
                        portDb.bbInfo.bus_power = portXml.bb_info.bb_bus_power;
                        portDb.bbInfo.vconn_power = portXml.bb_info.bb_vconn_power;
                        portDb.bbInfo.pref_alt_mode = portXml.bb_info.bb_pref_alt_mode;
                        portDb.bbInfo.container_id = portXml.bb_info.bb_container_id;
                        portDb.bbInfo.bbMfgString = portXml.bb_info.bb_mfg_string;
                        portDb.bbInfo.bbProdString = portXml.bb_info.bb_prod_string;
                        portDb.bbInfo.unique_serial = portXml.bb_info.bb_unique_serial;
                        portDb.bbInfo.bbSerialString = portXml.bb_info.bb_serial_string;
                        portDb.bbInfo.bbConfigString = portXml.bb_info.bb_config_string;
                        portDb.bbInfo.bbBillboardInfString = portXml.bb_info.bb_billboard_inf_string;
                        portDb.bbInfo.bbHidInfString = portXml.bb_info.bb_hid_inf_string;
                        portDb.bbInfo.bbAdditionalUrlString = portXml.bb_info.bb_additional_url_string;
                        portDb.bbInfo.alt_string_array = portXml.bb_info.bb_alt_string_array;
                    }
                }                
                
                ++portIndex;
            }

            if (this.user_parameter != null) {
                data.userParameter.nodeExist = true;
                data.userParameter.parameter_1 = this.user_parameter.parameter_1;
                data.userParameter.parameter_2 = this.user_parameter.parameter_2;
                data.userParameter.parameter_3 = this.user_parameter.parameter_3;
                data.userParameter.parameter_4 = this.user_parameter.parameter_4;
                data.userParameter.parameter_5 = this.user_parameter.parameter_5;
                data.userParameter.parameter_6 = this.user_parameter.parameter_6;
                data.userParameter.parameter_7 = this.user_parameter.parameter_7;
                data.userParameter.parameter_8 = this.user_parameter.parameter_8;
            }

            return data;
        }

        public void CopyFromDataBase(CyConfigDataBase data) {

            this.device_info = new CyDeviceInfoXml();
            this.device_info.family = data.deviceInfo.family;
            this.device_info.part_number = data.deviceInfo.partNumber;
            this.device_info.device_type = data.deviceInfo.deviceType;

            this.table_info =  new CyTableInfoXml();
            this.table_info.type = data.tableInfo.type;
            this.table_info.sub_type = data.tableInfo.sub_type;
            this.table_info.major_version = data.tableInfo.major_version;
            this.table_info.minor_version = data.tableInfo.minor_version;
            this.table_info.patch_version = data.tableInfo.patch_version;

            this.dev_param = new SyriRel.DOMObjects.DataXml_2_0.CyDevParamXml();
            this.dev_param.flashing_vid = data.devParam.flashing_vid;
            this.dev_param.flashing_mode = data.devParam.flashing_mode;
            this.dev_param.manufacturer_info = data.devParam.manufacturer_info;

            int portIndex = 0;

            this.port = new CyPortTableXml[data.portTable.Length];
            foreach(var portDb in data.portTable) {
                this.port[portIndex] = new CyPortTableXml();
                
                var portXml = this.port[portIndex];
                
                portXml.index = portIndex.ToString();

                portXml.vdm_info = new SyriRel.DOMObjects.DataXml_2_0.CyVdmInfoXml();
                portXml.vdm_info.discover_id_response = portDb.vdmInfo.discover_id_response;
                portXml.vdm_info.discover_svid_response = portDb.vdmInfo.discover_svid_response;
                portXml.vdm_info.discover_mode_response = portDb.vdmInfo.discover_mode_response;
                portXml.vdm_info.source_cap_extended = portDb.vdmInfo.source_cap_extended;

                portXml.emca_info = new CyEmcaInfoXml();
                portXml.emca_info.ra_timeout = portDb.emcaInfo.ra_timeout;

                portXml.port_info = new SyriRel.DOMObjects.DataXml_2_0.CyPortInfoXml();
                portXml.port_info.port_role = portDb.portInfo.port_role;
                portXml.port_info.dflt_port_role = portDb.portInfo.dflt_port_role;
                portXml.port_info.cur_level = portDb.portInfo.cur_level;
                portXml.port_info.is_src_bat= portDb.portInfo.is_src_bat;
                portXml.port_info.is_snk_bat = portDb.portInfo.is_snk_bat;
                portXml.port_info.sink_usb_suspend = portDb.portInfo.sink_usb_suspend;
                portXml.port_info.sink_usb_comm = portDb.portInfo.sink_usb_comm;
                portXml.port_info.rp_rd_toggle = portDb.portInfo.rp_rd_toggle;
                portXml.port_info.default_src_pdo_mask = portDb.portInfo.default_src_pdo_mask;
                portXml.port_info.default_sink_pdo_mask = portDb.portInfo.default_sink_pdo_mask;
                portXml.port_info.rp_supported = portDb.portInfo.rp_supported;
                portXml.port_info.usbpd_supported = portDb.portInfo.usbpd_supported;
                portXml.port_info.try_src_en = portDb.portInfo.try_src_en;
                portXml.port_info.cable_disc_en = portDb.portInfo.cable_disc_en;
                portXml.port_info.dead_bat_en = portDb.portInfo.dead_bat_en;
                portXml.port_info.err_recov_en = portDb.portInfo.err_recov_en;
                portXml.port_info.port_disable = portDb.portInfo.port_disable;
                portXml.port_info.frs_enable = portDb.portInfo.frs_enable;
                portXml.port_info.dr_swap_response = portDb.portInfo.dr_swap_response;
                portXml.port_info.pr_swap_response = portDb.portInfo.pr_swap_response;
                portXml.port_info.vconn_swap_response = portDb.portInfo.vconn_swap_response;
                portXml.port_info.src_pdo = portDb.portInfo.src_pdo;
                portXml.port_info.sink_pdo = portDb.portInfo.sink_pdo;
                portXml.port_info.sink_min_max_current= portDb.portInfo.sink_min_max_current;

                portXml.dp_info = new SyriRel.DOMObjects.DataXml_2_0.CyDpInfoXml();
                portXml.dp_info.dp_mode_supported = portDb.dpInfo.mode_supported;
                portXml.dp_info.dp_mux_control = portDb.dpInfo.mux_control;
                portXml.dp_info.dp_mode_trigger = portDb.dpInfo.mode_trigger;
                portXml.dp_info.dp_oper = portDb.dpInfo.oper;
                portXml.dp_info.dp_pref_mode = portDb.dpInfo.pref_mode;

                var portDbPowerProtection = portDb.powerProtection;
                if (portDbPowerProtection.nodeExist == true) {
                    portXml.power_protection = new CyPowerProtectionXml();
                    var portXmlPowerProtection = portXml.power_protection;

                    portXmlPowerProtection.protection_enable = portDbPowerProtection.protection_enable_v0;

                    if (portDbPowerProtection.vbusOvp.nodeExist == true) {
                        portXmlPowerProtection.ovp_threshold_percentage = portDbPowerProtection.vbusOvp.threshold;
                        portXmlPowerProtection.ovp_debounce_period = portDbPowerProtection.vbusOvp.debounce;
                    } else {
                        portXmlPowerProtection.ovp_threshold_percentage = "0";
                        portXmlPowerProtection.ovp_debounce_period = "0";
                    }
                    
                    if (portDbPowerProtection.vbusOcp.nodeExist == true) {
                        portXmlPowerProtection.ocp_threshold_percentage = portDbPowerProtection.vbusOcp.threshold;
                        portXmlPowerProtection.ocp_debounce_period = portDbPowerProtection.vbusOcp.debounce;
                        portXmlPowerProtection.ocp_retry_count = portDbPowerProtection.vbusOcp.retry;
                        portXmlPowerProtection.ocp_off_time = portDbPowerProtection.vbusOcp.offtime;
                        portXmlPowerProtection.ocp_sample_period = portDbPowerProtection.vbusOcp.sample_period;
                    } else {
                        portXmlPowerProtection.ocp_threshold_percentage = "0";
                        portXmlPowerProtection.ocp_debounce_period = "0";
                        portXmlPowerProtection.ocp_retry_count = "0";
                        portXmlPowerProtection.ocp_off_time = "0";
                        portXmlPowerProtection.ocp_sample_period = "0";
                    }
                }

                if (portDb.bbInfo.nodeExist == true) {
                    portXml.bb_info = new SyriRel.DOMObjects.DataXml_2_0.CyBbInfoXml();
                    portXml.bb_info.bb_enable = portDb.bbInfo.enable;
                    portXml.bb_info.bb_always_on = portDb.bbInfo.always_on;
                    portXml.bb_info.bb_hid_enable = portDb.bbInfo.hid_enable;
                    portXml.bb_info.bb_timeout = portDb.bbInfo.timeout;
                    portXml.bb_info.bb_ec_present = portDb.bbInfo.ec_present;
                    if (portDb.bbInfo.bbEnable == 2) {
                        portXml.bb_info.bb_bus_power = portDb.bbInfo.bus_power;
                        portXml.bb_info.bb_vconn_power = portDb.bbInfo.vconn_power;
                        portXml.bb_info.bb_pref_alt_mode = portDb.bbInfo.pref_alt_mode;
                        portXml.bb_info.bb_container_id = portDb.bbInfo.container_id;
                        portXml.bb_info.bb_mfg_string = portDb.bbInfo.bbMfgString;
                        portXml.bb_info.bb_prod_string = portDb.bbInfo.bbProdString;
                        portXml.bb_info.bb_unique_serial = portDb.bbInfo.unique_serial;
                        portXml.bb_info.bb_serial_string = portDb.bbInfo.bbSerialString;
                        portXml.bb_info.bb_config_string = portDb.bbInfo.bbConfigString;
                        portXml.bb_info.bb_billboard_inf_string = portDb.bbInfo.bbBillboardInfString;
                        portXml.bb_info.bb_hid_inf_string = portDb.bbInfo.bbHidInfString;
                        portXml.bb_info.bb_additional_url_string = portDb.bbInfo.bbAdditionalUrlString;
                        portXml.bb_info.bb_alt_string_array = portDb.bbInfo.alt_string_array;
                    }
                }
                
                ++portIndex;
            }

            this.user_parameter = new CyUserParameterXml();
            this.user_parameter.parameter_1 = data.userParameter.parameter_1;
            this.user_parameter.parameter_2 = data.userParameter.parameter_2;
            this.user_parameter.parameter_3 = data.userParameter.parameter_3;
            this.user_parameter.parameter_4 = data.userParameter.parameter_4;
            this.user_parameter.parameter_5 = data.userParameter.parameter_5;
            this.user_parameter.parameter_6 = data.userParameter.parameter_6;
            this.user_parameter.parameter_7 = data.userParameter.parameter_7;
            this.user_parameter.parameter_8 = data.userParameter.parameter_8;
        }        
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public partial class CyPortTableXml {
        
        [System.Xml.Serialization.XmlElementAttribute("vdm_info")]
        public SyriRel.DOMObjects.DataXml_2_0.CyVdmInfoXml vdm_info;
        
        [System.Xml.Serialization.XmlElementAttribute("emca_info")]
        public CyEmcaInfoXml emca_info;
        
        [System.Xml.Serialization.XmlElementAttribute("port_info")]
        public SyriRel.DOMObjects.DataXml_2_0.CyPortInfoXml port_info;
        
        [System.Xml.Serialization.XmlElementAttribute("muxsel_info")]
        public CyMuxselInfoXml muxsel_info;
        
        [System.Xml.Serialization.XmlElementAttribute("dp_info")]
        public SyriRel.DOMObjects.DataXml_2_0.CyDpInfoXml dp_info;
        
        [System.Xml.Serialization.XmlElementAttribute("power_protection")]
        public CyPowerProtectionXml power_protection;
        
        [System.Xml.Serialization.XmlElementAttribute("bb_info")]
        public SyriRel.DOMObjects.DataXml_2_0.CyBbInfoXml bb_info;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string index;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public partial class CyMuxselInfoXml {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string gpiolist;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public partial class CyPowerProtectionXml {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string protection_enable;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ovp_threshold_percentage;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ovp_debounce_period;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ocp_threshold_percentage;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ocp_debounce_period;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ocp_off_time;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ocp_retry_count;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ocp_sample_period;
    }
}
