namespace SyriRel.DOMObjects.DataXml_0_1
{
    using SyriRel.DOMObjects;
    using SyriRel.DOMObjects.DataXml_0_1;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://vendor.example/xsd/ezpdconfiguration")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://vendor.example/xsd/ezpdconfiguration", IsNullable = false)]
    public class config_table
    {
        [System.Xml.Serialization.XmlElementAttribute("device_info")]
        public CyDeviceInfoXml device_info;

        [System.Xml.Serialization.XmlElementAttribute("table_info")]
        public CyTableInfoXml table_info;

        [System.Xml.Serialization.XmlElementAttribute("vdm_info")]
        public CyVdmInfoXml vdm_info;

        [System.Xml.Serialization.XmlElementAttribute("emca_info")]
        public CyEmcaInfoXml emca_info;

        [System.Xml.Serialization.XmlElementAttribute("port_info")]
        public CyPortInfoXml port_info;

        [System.Xml.Serialization.XmlElementAttribute("misc_info")]
        public CyMiscInfoXml misc_info;

        [System.Xml.Serialization.XmlElementAttribute("pwr_protect_info")]
        public CyPowerProtectionXml pwr_protect_info;

        [System.Xml.Serialization.XmlElementAttribute("user_parameter")]
        public CyUserParameterXml user_parameter;

        public CyConfigDataBase ConvertToDataBase()
        {
            var data    =   new CyConfigDataBase(1);

            if (device_info.family != null)
            {
                data.deviceInfo.family      =   device_info.family;
            }
            else
            {
                data.deviceInfo.family      =   "CCG" + device_info.part_number.ToCharArray()[4].ToString();
            }
            
            data.deviceInfo.partNumber      =   device_info.part_number;
            data.deviceInfo.deviceType      =   device_info.device_type;

            data.tableInfo.type             =   table_info.type;
            data.tableInfo.sub_type         =   table_info.sub_type;
            data.tableInfo.major_version    =   table_info.major_version;
            data.tableInfo.minor_version    =   table_info.minor_version;
            data.tableInfo.patch_version    =   table_info.patch_version;

            data.devParam.flashing_vid          =   vdm_info.flashing_vid;
            data.devParam.flashing_mode         =   vdm_info.flashing_mode;

            var portTable                       =   data.portTable[0];
            portTable.vdmInfo.discover_id_response      =   vdm_info.discover_id_response;
            portTable.vdmInfo.discover_svid_response    =   vdm_info.discover_svid_response;
            portTable.vdmInfo.discover_mode_response    =   vdm_info.discover_mode_response;
            portTable.emcaInfo.ra_timeout               =   emca_info.ra_timeout;

            portTable.portInfo.port_role                =   port_info.port_role;
            portTable.portInfo.dflt_port_role           =   port_info.dflt_port_role;
            portTable.portInfo.cur_level                =   port_info.cur_level;
            portTable.portInfo.src_pdo                  =   port_info.src_pdo;
            portTable.portInfo.sink_pdo                 =   port_info.sink_pdo;
            portTable.portInfo.is_src_bat               =   port_info.is_src_bat;
            portTable.portInfo.is_snk_bat               =   port_info.is_sink_bat;
            portTable.portInfo.sink_give_back           =   port_info.sink_give_back;
            portTable.portInfo.min_op_cur_power         =   port_info.min_op_cur_power;
            portTable.portInfo.sink_usb_suspend         =   port_info.sink_usb_suspend;
            portTable.portInfo.sink_usb_comm            =   port_info.sink_usb_comm;
            portTable.portInfo.dr_swap_response         =   port_info.dr_swap_response;
            portTable.portInfo.pr_swap_response         =   port_info.pr_swap_response;
            portTable.portInfo.vconn_swap_response      =   port_info.vconn_swap_response;
            portTable.portInfo.rp_rd_toggle             =   port_info.rp_rd_toggle;
            portTable.portInfo.default_src_pdo_mask     =   port_info.default_src_pdo_mask;
            portTable.portInfo.default_sink_pdo_mask    =   port_info.default_sink_pdo_mask;
            portTable.portInfo.rp_supported             =   port_info.rp_supported;
            portTable.portInfo.usbpd_supported          =   port_info.usbpd_supported;
            portTable.portInfo.vconn_ocp_threshold      =   port_info.vconn_ocp_threshold;
            portTable.portInfo.try_src_en               =   port_info.try_src_snk;

            if (misc_info != null)
            {
                portTable.dpInfo.mode_supported             =   misc_info.dp_modes;
                portTable.dpInfo.mux_control                =   misc_info.dp_mux;
                portTable.dpInfo.mode_trigger               =   misc_info.dp_trigger;
                portTable.dpInfo.pref_mode                  =   misc_info.dp_preferred_mode;
                portTable.bbInfo.nodeExist                  =   true;
                portTable.bbInfo.enable                     =   misc_info.billboard_enable;
                portTable.bbInfo.hid_enable                 =   misc_info.billboard_programmer;
                portTable.bbInfo.timeout                    =   misc_info.billboard_timeout;
                portTable.bbInfo.dp_to_c_supported          =   misc_info.dp_to_c_supported;
                portTable.bbInfo.ec_present                 =   misc_info.billboard_ec_present;
                portTable.portInfo.ec_init_done             =   misc_info.ec_init_done;
            }
            else
            {
                portTable.dpInfo.mode_supported             =   "0";
                portTable.dpInfo.mux_control                =   "0";
                portTable.dpInfo.mode_trigger               =   "0";
                portTable.dpInfo.pref_mode                  =   "0";
                portTable.bbInfo.nodeExist                  =   false;
            }

            var powerProtectionDb               =   portTable.powerProtection;
            if (pwr_protect_info != null)
            {
                powerProtectionDb.nodeExist                 =   true;
                powerProtectionDb.protection_enable_v0      =   pwr_protect_info.pwr_protect_modes;
                powerProtectionDb.vbusOvp.nodeExist         =   true;
                powerProtectionDb.vbusOvp.threshold         =   pwr_protect_info.ovp_threshold_per;
                powerProtectionDb.vbusOvp.debounce          =   pwr_protect_info.ovp_debounce_period;

                powerProtectionDb.vbusOcp.nodeExist         =   true;
                powerProtectionDb.vbusOcp.threshold         =   pwr_protect_info.ocp_threshold_per;
                powerProtectionDb.vbusOcp.debounce          =   pwr_protect_info.ocp_debounce_period;
                powerProtectionDb.vbusOcp.retry             =   pwr_protect_info.ocp_retry_count;
                powerProtectionDb.vbusOcp.offtime           =   pwr_protect_info.ocp_off_time;
                powerProtectionDb.vbusOcp.sample_period     =   pwr_protect_info.ocp_sample_period;
            }

            if (user_parameter != null)
            {
                data.userParameter.nodeExist               =   true;
                data.userParameter.parameter_1             =   user_parameter.parameter_1;
                data.userParameter.parameter_2             =   user_parameter.parameter_2;
                data.userParameter.parameter_3             =   user_parameter.parameter_3;
                data.userParameter.parameter_4             =   user_parameter.parameter_4;
                data.userParameter.parameter_5             =   user_parameter.parameter_5;
                data.userParameter.parameter_6             =   user_parameter.parameter_6;
                data.userParameter.parameter_7             =   user_parameter.parameter_7;
                data.userParameter.parameter_8             =   user_parameter.parameter_8;
            }

            return data;
        }

        public void CopyFromDataBase(CyConfigDataBase data)
        {
            device_info                 =   new CyDeviceInfoXml();
            device_info.family          =   data.deviceInfo.family;
            device_info.part_number     =   data.deviceInfo.partNumber;
            device_info.device_type     =   data.deviceInfo.deviceType;

            table_info                  =   new CyTableInfoXml();
            table_info.type             =   data.tableInfo.type;
            table_info.sub_type         =   data.tableInfo.sub_type;
            table_info.major_version    =   data.tableInfo.major_version;
            table_info.minor_version    =   data.tableInfo.minor_version;
            table_info.patch_version    =   data.tableInfo.patch_version;

            vdm_info                    =   new CyVdmInfoXml();
            vdm_info.flashing_vid       =   data.devParam.flashing_vid;
            vdm_info.flashing_mode      =   data.devParam.flashing_mode;
            var portTable               =   data.portTable[0];
            vdm_info.discover_id_response       =   portTable.vdmInfo.discover_id_response;
            vdm_info.discover_svid_response     =   portTable.vdmInfo.discover_svid_response;
            vdm_info.discover_mode_response     =   portTable.vdmInfo.discover_mode_response;

            emca_info                           =   new CyEmcaInfoXml();
            emca_info.ra_timeout                =   portTable.emcaInfo.ra_timeout;

            port_info                       =   new CyPortInfoXml();
            port_info.port_role             =   portTable.portInfo.port_role;
            port_info.dflt_port_role        =   portTable.portInfo.dflt_port_role;
            port_info.cur_level             =   portTable.portInfo.cur_level;
            port_info.src_pdo               =   portTable.portInfo.src_pdo;
            port_info.sink_pdo              =   portTable.portInfo.sink_pdo;
            port_info.is_src_bat            =   portTable.portInfo.is_src_bat;
            port_info.is_sink_bat           =   portTable.portInfo.is_snk_bat;
            port_info.sink_give_back        =   portTable.portInfo.sink_give_back;
            port_info.min_op_cur_power      =   portTable.portInfo.min_op_cur_power;
            port_info.sink_usb_suspend      =   portTable.portInfo.sink_usb_suspend;
            port_info.sink_usb_comm         =   portTable.portInfo.sink_usb_comm;
            port_info.dr_swap_response      =   portTable.portInfo.dr_swap_response;
            port_info.pr_swap_response      =   portTable.portInfo.pr_swap_response;
            port_info.vconn_swap_response   =   portTable.portInfo.vconn_swap_response;
            port_info.rp_rd_toggle          =   portTable.portInfo.rp_rd_toggle;
            port_info.default_src_pdo_mask  =   portTable.portInfo.default_src_pdo_mask;
            port_info.default_sink_pdo_mask =   portTable.portInfo.default_sink_pdo_mask;
            port_info.rp_supported          =   portTable.portInfo.rp_supported;
            port_info.usbpd_supported       =   portTable.portInfo.usbpd_supported;
            port_info.vconn_ocp_threshold   =   portTable.portInfo.vconn_ocp_threshold;
            port_info.try_src_snk           =   portTable.portInfo.try_src_en;

            misc_info                       =   new CyMiscInfoXml();
            misc_info.dp_modes              =   portTable.dpInfo.mode_supported;
            misc_info.dp_mux                =   portTable.dpInfo.mux_control;
            misc_info.dp_trigger            =   portTable.dpInfo.mode_trigger;
            misc_info.dp_preferred_mode     =   portTable.dpInfo.pref_mode;
            misc_info.billboard_enable      =   portTable.bbInfo.enable;
            misc_info.billboard_programmer  =   portTable.bbInfo.hid_enable;
            misc_info.billboard_timeout     =   portTable.bbInfo.timeout;
            misc_info.dp_to_c_supported     =   portTable.bbInfo.dp_to_c_supported;
            misc_info.billboard_ec_present  =   portTable.bbInfo.ec_present;
            misc_info.ec_init_done          =   portTable.portInfo.ec_init_done;

            var powerProtection             =   portTable.powerProtection;

            if (powerProtection.nodeExist)
            {
                pwr_protect_info                    =   new CyPowerProtectionXml();
                pwr_protect_info.pwr_protect_modes  =   powerProtection.protection_enable_v0;
                if (powerProtection.vbusOvp.nodeExist)
                {
                    pwr_protect_info.ovp_threshold_per      =   powerProtection.vbusOvp.threshold;
                    pwr_protect_info.ovp_debounce_period    =   powerProtection.vbusOvp.debounce;
                }
                else
                {
                    pwr_protect_info.ovp_threshold_per      =   "0";
                    pwr_protect_info.ovp_debounce_period    =   "0";
                }

                if (powerProtection.vbusOcp.nodeExist)
                {
                    pwr_protect_info.ocp_threshold_per      =   powerProtection.vbusOcp.threshold;
                    pwr_protect_info.ocp_debounce_period    =   powerProtection.vbusOcp.debounce;
                    pwr_protect_info.ocp_retry_count        =   powerProtection.vbusOcp.retry;
                    pwr_protect_info.ocp_off_time           =   powerProtection.vbusOcp.offtime;
                    pwr_protect_info.ocp_sample_period      =   powerProtection.vbusOcp.sample_period;
                }
                else
                {
                    pwr_protect_info.ocp_threshold_per      =   "0";
                    pwr_protect_info.ocp_debounce_period    =   "0";
                    pwr_protect_info.ocp_retry_count        =   "0";
                    pwr_protect_info.ocp_off_time           =   "0";
                    pwr_protect_info.ocp_sample_period      =   "0";
                }
            }

            user_parameter                  =   new CyUserParameterXml();
            user_parameter.parameter_1      =   data.userParameter.parameter_1;
            user_parameter.parameter_2      =   data.userParameter.parameter_2;
            user_parameter.parameter_3      =   data.userParameter.parameter_3;
            user_parameter.parameter_4      =   data.userParameter.parameter_4;
            user_parameter.parameter_5      =   data.userParameter.parameter_5;
            user_parameter.parameter_6      =   data.userParameter.parameter_6;
            user_parameter.parameter_7      =   data.userParameter.parameter_7;
            user_parameter.parameter_8      =   data.userParameter.parameter_8;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://vendor.example/xsd/ezpdconfiguration")]
    public class CyVdmInfoXml
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string flashing_vid;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string flashing_mode;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string discover_id_response;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string discover_svid_response;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string discover_mode_response;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bist_tx_timeout;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://vendor.example/xsd/ezpdconfiguration")]
    public class CyPortInfoXml
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string port_role;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string dflt_port_role;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string cur_level;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string src_pdo;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string sink_pdo;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string is_src_bat;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string is_sink_bat;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string sink_give_back;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string min_op_cur_power;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string sink_usb_suspend;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string sink_usb_comm;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string dr_swap_response;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string pr_swap_response;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vconn_swap_response;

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
        public string vconn_ocp_threshold;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string try_src_snk;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://vendor.example/xsd/ezpdconfiguration")]
    public class CyMiscInfoXml
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string dp_modes;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string dp_mux;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string dp_trigger;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string dp_preferred_mode = "0";

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string billboard_enable;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string billboard_programmer;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string billboard_timeout;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string dp_to_c_supported;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string billboard_ec_present = "0";

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ec_init_done = "0";
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://vendor.example/xsd/ezpdconfiguration")]
    public class CyPowerProtectionXml
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string pwr_protect_modes;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ovp_threshold_per;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ovp_debounce_period;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ocp_threshold_per;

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
