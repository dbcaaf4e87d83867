namespace SyriRel.DOMObjects.DataXmlBkup_v100 {
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Xml;
    using System;
    using System.ComponentModel;
    using System.Xml.Schema;
    using SyriRel.Utils;
    using SyriRel.DOMObjects.Properties;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://vendor.example/xsd/ezpdconfiguration", IsNullable=false)]
    public class config_table {
        
        [System.Xml.Serialization.XmlElementAttribute("device_info")]
        public CyDeviceInfoXml device_info;
        
        [System.Xml.Serialization.XmlElementAttribute("table_info")]
        public CyTableInfoXml table_info;
        
        [System.Xml.Serialization.XmlElementAttribute("dev_param")]
        public SyriRel.DOMObjects.DataXml_2_0.CyDevParamXml dev_param;
        
        [System.Xml.Serialization.XmlElementAttribute("port")]
        public CyPortTableXml[] port;
        
        [System.Xml.Serialization.XmlElementAttribute("bb_flashing_info")]
        public SyriRel.DOMObjects.DataXml_bb_0_1.CyBbFlashingInfoXml bb_flashing_info;
        
        [System.Xml.Serialization.XmlElementAttribute("bb_info")]
        public SyriRel.DOMObjects.DataXml_bb_0_1.CyBbExtInfoXml bb_info;
        
        [System.Xml.Serialization.XmlElementAttribute("user_parameter")]
        public CyUserParameterXml user_parameter;

        public CyConfigDataBase ConvertToDataBase() {
    			if (port == null || port.Length == 0) {
    				throw new SyriRelExceptionToBePopedUp (Resources.ErrorNoPortInXml);	
    			}
    			
    			CyConfigDataBase cfgDb = new CyConfigDataBase (port.Length);
    			
    			cfgDb.deviceInfo.family = this.device_info.family;
    			string family = this.device_info.family;
    			cfgDb.deviceInfo.partNumber = this.device_info.part_number;
    			cfgDb.deviceInfo.deviceType = this.device_info.device_type;
    			
    			cfgDb.tableInfo.type = this.table_info.type;
    			cfgDb.tableInfo.sub_type = this.table_info.sub_type;
    			cfgDb.tableInfo.major_version = this.table_info.major_version;
    			cfgDb.tableInfo.minor_version = this.table_info.minor_version;
    			cfgDb.tableInfo.patch_version = this.table_info.patch_version;
    			
    			
    			cfgDb.devParam.flashing_vid = this.dev_param.flashing_vid;
    			cfgDb.devParam.flashing_mode = this.dev_param.flashing_mode;
    			
    
    			if (this.dev_param.manufacturer_info != null) {
    				cfgDb.devParam.manufacturer_info = this.dev_param.manufacturer_info;
    			}
    
    			if (family == "USB Serial") {
    				port = new CyPortTableXml[0];
    			}
    			int idx = 0;			
    			foreach (CyPortTableXml portTable in port) {
    				CyPortTableDb portTableDB = cfgDb.portTable [idx];
    				portTableDB.vdmInfo.discover_id_response = portTable.vdm_info.discover_id_response;
    				portTableDB.vdmInfo.discover_svid_response = portTable.vdm_info.discover_svid_response;
    				portTableDB.vdmInfo.discover_mode_response = portTable.vdm_info.discover_mode_response;
    
    				if (portTable.vdm_info.source_cap_extended != null) {
    					portTableDB.vdmInfo.source_cap_extended = portTable.vdm_info.source_cap_extended;
    				}
    					
    				portTableDB.emcaInfo.ra_timeout = portTable.emca_info.ra_timeout;
    
    				portTableDB.portInfo.port_role = portTable.port_info.port_role;
    				portTableDB.portInfo.dflt_port_role = portTable.port_info.dflt_port_role;
    				portTableDB.portInfo.cur_level = portTable.port_info.cur_level;
    				portTableDB.portInfo.is_src_bat = portTable.port_info.is_src_bat;
    				portTableDB.portInfo.is_snk_bat = portTable.port_info.is_snk_bat;
                    portTableDB.portInfo.sink_usb_suspend = portTable.port_info.sink_usb_suspend;
                    portTableDB.portInfo.sink_usb_comm = portTable.port_info.sink_usb_comm;
                    portTableDB.portInfo.rp_rd_toggle = portTable.port_info.rp_rd_toggle;
    				portTableDB.portInfo.default_src_pdo_mask = portTable.port_info.default_src_pdo_mask;
    				portTableDB.portInfo.default_sink_pdo_mask = portTable.port_info.default_sink_pdo_mask;
    				portTableDB.portInfo.rp_supported = portTable.port_info.rp_supported;
    				portTableDB.portInfo.usbpd_supported = portTable.port_info.usbpd_supported;
    				portTableDB.portInfo.try_src_en = portTable.port_info.try_src_en;
    				portTableDB.portInfo.cable_disc_en = portTable.port_info.cable_disc_en;
    				portTableDB.portInfo.dead_bat_en = portTable.port_info.dead_bat_en;
    				portTableDB.portInfo.err_recov_en = portTable.port_info.err_recov_en;
    				
    				portTableDB.portInfo.dr_swap_response = portTable.port_info.dr_swap_response;
    				portTableDB.portInfo.pr_swap_response = portTable.port_info.pr_swap_response;
    				portTableDB.portInfo.vconn_swap_response = portTable.port_info.vconn_swap_response;
    				portTableDB.portInfo.src_pdo = portTable.port_info.src_pdo;
    				portTableDB.portInfo.sink_pdo = portTable.port_info.sink_pdo;
				
    				portTableDB.portInfo.sink_min_max_current = portTable.port_info.sink_min_max_current;
    				portTableDB.portInfo.vconn_ocp_threshold = portTable.port_info.vconn_ocp_threshold;
                    portTableDB.portInfo.port_disable = portTable.port_info.port_disable;
                    portTableDB.portInfo.frs_enable = portTable.port_info.frs_enable;
    				portTableDB.dpInfo.mode_supported = portTable.dp_info.dp_mode_supported;
    				portTableDB.dpInfo.mux_control = RemoveHexChar(portTable.dp_info.dp_mux_control);
    				portTableDB.dpInfo.mode_trigger = RemoveHexChar(portTable.dp_info.dp_mode_trigger);
    				portTableDB.dpInfo.oper = "0";	//dp_info not support operation,just fix it try 0
    				portTableDB.dpInfo.pref_mode = RemoveHexChar(portTable.dp_info.dp_pref_mode);

                    CyPowerProtectionDb protDb = portTableDB.powerProtection;
    				SyriRel.DOMObjects.DataXml_1_3.CyPowerProtectionXml protXml = portTable.power_protection;
    
    				if (protXml != null) {
    					protDb.nodeExist = true;
    					protDb.protection_enable_v0 = protXml.protection_enable;
    
    					protDb.vbusOvp.nodeExist = true;
    					protDb.vbusOvp.threshold = protXml.ovp_threshold_percentage;
    					protDb.vbusOvp.debounce = protXml.ovp_debounce_period;
    					
    					protDb.vbusOcp.nodeExist = true;
    					protDb.vbusOcp.threshold = protXml.ocp_threshold_percentage;
    					protDb.vbusOcp.debounce = protXml.ocp_debounce_period;
    					protDb.vbusOcp.retry = protXml.ocp_retry_count;
                        protDb.vbusOcp.offtime = protXml.ocp_off_time;
                        protDb.vbusOcp.sample_period = protXml.ocp_sample_period;
					}

                    if (portTable.misc_info != null)
                    {
                        portTableDB.bbInfo.nodeExist = true;
                        portTableDB.bbInfo.enable = portTable.misc_info.billboard_enable;
                        portTableDB.bbInfo.always_on = portTable.misc_info.billboard_always_on;
                        portTableDB.bbInfo.hid_enable = portTable.misc_info.billboard_programmer;
                        portTableDB.bbInfo.timeout = portTable.misc_info.billboard_timeout;
                        portTableDB.bbInfo.dp_to_c_supported = portTable.misc_info.dp_to_c_supported;
                        portTableDB.bbInfo.ec_present = portTable.misc_info.ec_present;
                        if (portTable.misc_info.billboard_enable == "2")
                        {
                            portTableDB.bbInfo.bus_power = portTable.misc_info.bb_bus_power;
                            portTableDB.bbInfo.vconn_power = portTable.misc_info.bb_vconn_power;
                            portTableDB.bbInfo.pref_alt_mode = portTable.misc_info.bb_pref_alt_mode;
                            portTableDB.bbInfo.container_id = portTable.misc_info.bb_container_id;
                            portTableDB.bbInfo.bbMfgString = portTable.misc_info.bb_mfg_string;
                            portTableDB.bbInfo.bbProdString = portTable.misc_info.bb_prod_string;
                            portTableDB.bbInfo.unique_serial = portTable.misc_info.bb_unique_serial;
                            portTableDB.bbInfo.bbSerialString = portTable.misc_info.bb_serial_string;
                            portTableDB.bbInfo.bbConfigString = portTable.misc_info.bb_config_string;
                            portTableDB.bbInfo.bbBillboardInfString = portTable.misc_info.bb_billboard_inf_string;
                            portTableDB.bbInfo.bbHidInfString = portTable.misc_info.bb_hid_inf_string;
                            portTableDB.bbInfo.bbAdditionalUrlString = portTable.misc_info.bb_additional_url_string;
                            portTableDB.bbInfo.alt_string_array = portTable.misc_info.bb_alt_string_array;
                        }
                    }
                    idx++;
    			}
    
    			if (bb_flashing_info != null) {
    				cfgDb.bbFlashingInfo.nodeExist = true;
    				cfgDb.bbFlashingInfo.vid = this.bb_flashing_info.vid;
    				cfgDb.bbFlashingInfo.pid = this.bb_flashing_info.pid;
    				cfgDb.bbFlashingInfo.mnfctStr = this.bb_flashing_info.manufacturer;
    				cfgDb.bbFlashingInfo.prodStr = this.bb_flashing_info.product;
				}

            if (bb_info != null) {
                cfgDb.bbExtInfo.nodeExist = true;
                cfgDb.bbExtInfo.vid = this.bb_info.vid;
                cfgDb.bbExtInfo.pid = this.bb_info.pid;
                cfgDb.bbExtInfo.ccg_i2c_slave_address = this.bb_info.ccg_i2c_slave_address;
                cfgDb.bbExtInfo.ccg_interrupt_gpio = this.bb_info.ccg_interrupt_gpio;
                cfgDb.bbExtInfo.manufacturer = this.bb_info.manufacturer;
                cfgDb.bbExtInfo.product = this.bb_info.product;
                cfgDb.bbExtInfo.ser_num = this.bb_info.ser_num;
                cfgDb.bbExtInfo.additional_info_url = this.bb_info.additional_info_url;
                cfgDb.bbExtInfo.config_name = this.bb_info.config_name;
                cfgDb.bbExtInfo.billboard_name = this.bb_info.billboard_name;
                cfgDb.bbExtInfo.hid_name = this.bb_info.hid_name;
                cfgDb.bbExtInfo.cont_uuid = this.bb_info.cont_uuid;
                cfgDb.bbExtInfo.vconn_power = this.bb_info.vconn_power;
                cfgDb.bbExtInfo.mode_vid = this.bb_info.mode_vid;
                cfgDb.bbExtInfo.mode_index = this.bb_info.mode_index;
                cfgDb.bbExtInfo.mode_name = this.bb_info.mode_name;
                cfgDb.bbExtInfo.preferred_mode = this.bb_info.preferred_mode;
                cfgDb.bbExtInfo.hid_interface_disabled = this.bb_info.hid_interface_disabled;
                cfgDb.bbExtInfo.hold_ec_gpio = this.bb_info.hold_ec_gpio;
                cfgDb.bbExtInfo.hold_bb_gpio = this.bb_info.hold_bb_gpio;
                cfgDb.bbExtInfo.scb1_configuration = this.bb_info.scb1_configuration;
             
                cfgDb.bbGpioConfig._enable = "0";
            }
				

            if (user_parameter != null)
            {
                    cfgDb.userParameter.nodeExist = true;
                    cfgDb.userParameter.parameter_1 = this.user_parameter.parameter_1;
                    cfgDb.userParameter.parameter_2 = this.user_parameter.parameter_2;
                    cfgDb.userParameter.parameter_3 = this.user_parameter.parameter_3;
                    cfgDb.userParameter.parameter_4 = this.user_parameter.parameter_4;
                    cfgDb.userParameter.parameter_5 = this.user_parameter.parameter_5;
                    cfgDb.userParameter.parameter_6 = this.user_parameter.parameter_6;
                    cfgDb.userParameter.parameter_7 = this.user_parameter.parameter_7;
                    cfgDb.userParameter.parameter_8 = this.user_parameter.parameter_8;
            }

            return cfgDb;
        }

        private string RemoveHexChar(string input){
        			if (input == null) {
    					return "0";
    				}
    				if (input.StartsWith ("0x")) {
    					return input.Substring (2);
    				}
    				return input;
        }
        
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public class CyPortTableXml {
        
        [System.Xml.Serialization.XmlElementAttribute("vdm_info")]
        public SyriRel.DOMObjects.DataXml_2_0.CyVdmInfoXml vdm_info;
        
        [System.Xml.Serialization.XmlElementAttribute("emca_info")]
        public CyEmcaInfoXml emca_info;
        
        [System.Xml.Serialization.XmlElementAttribute("port_info")]
        public CyPortInfoXml port_info;
        
        [System.Xml.Serialization.XmlElementAttribute("muxsel_info")]
        public SyriRel.DOMObjects.DataXml_1_3.CyMuxselInfoXml muxsel_info;
        
        [System.Xml.Serialization.XmlElementAttribute("dp_info")]
        public SyriRel.DOMObjects.DataXml_2_0.CyDpInfoXml dp_info;
        
        [System.Xml.Serialization.XmlElementAttribute("power_protection")]
        public SyriRel.DOMObjects.DataXml_1_3.CyPowerProtectionXml power_protection;
        
        [System.Xml.Serialization.XmlElementAttribute("misc_info")]
        public CyMiscInfoXml misc_info;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string index;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public class CyPortInfoXml {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string port_role;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string dflt_port_role;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string cur_level;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string is_src_bat;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string is_snk_bat;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string sink_usb_suspend;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string sink_usb_comm;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string rp_rd_toggle;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string default_src_pdo_mask;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string default_sink_pdo_mask;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string rp_supported;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string usbpd_supported;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string try_src_en;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string cable_disc_en;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string dead_bat_en;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string err_recov_en;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vbus_ovp_limit;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vbus_uvp_limit;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vconn_uvp_limit;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string dr_swap_response;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string pr_swap_response;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vconn_swap_response;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string src_pdo;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string sink_pdo;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string sink_min_max_current;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vconn_ocp_threshold;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string port_disable;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string frs_enable;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public class CyMiscInfoXml {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string billboard_always_on;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_alt_string_array;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_additional_url_string;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_hid_inf_string;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_billboard_inf_string;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_config_string;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_serial_string;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_unique_serial;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_prod_string;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_mfg_string;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_container_id;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_pref_alt_mode;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_vconn_power;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_bus_power;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bb_hid_enable;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string billboard_enable;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string billboard_programmer;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string billboard_timeout;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string dp_to_c_supported;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ec_present;        

    }
}
