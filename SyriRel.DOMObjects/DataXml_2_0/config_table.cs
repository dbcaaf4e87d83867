namespace SyriRel.DOMObjects.DataXml_2_0 {
    using System.Xml.Serialization;
    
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
        public CyDevParamXml dev_param;
        
        [System.Xml.Serialization.XmlElementAttribute("port")]
        public CyPortTableXml[] port;
        
        [System.Xml.Serialization.XmlElementAttribute("user_parameter")]
        public CyUserParameterXml user_parameter;

        public CyConfigDataBase ConvertToDataBase()
        {
            if (port == null || port.Length == 0)
                throw new Utils.SyriRelExceptionToBePopedUp(DOMObjects.Properties.Resources.ErrorNoPortInXml);

            CyConfigDataBase cmonData = new CyConfigDataBase(port.Length);

            cmonData.deviceInfo.family = device_info.family;
            cmonData.deviceInfo.partNumber = device_info.part_number;
            cmonData.deviceInfo.deviceType = device_info.device_type;
            cmonData.tableInfo.type = table_info.type;
            cmonData.tableInfo.sub_type = table_info.sub_type;
            cmonData.tableInfo.major_version = table_info.major_version;
            cmonData.tableInfo.minor_version = table_info.minor_version;
            cmonData.tableInfo.patch_version = table_info.patch_version;
            cmonData.devParam.flashing_vid = dev_param.flashing_vid;
            cmonData.devParam.flashing_mode = dev_param.flashing_mode;
            if (dev_param.manufacturer_info != null)
            {
                cmonData.devParam.manufacturer_info = dev_param.manufacturer_info;
            }

            int i = 0;
            foreach (CyPortTableXml p in port)
            {
                CyPortTableDb cmonPort = cmonData.portTable[i];

                //VDM Info
                cmonPort.vdmInfo.discover_id_response = p.vdm_info.discover_id_response;
                cmonPort.vdmInfo.discover_svid_response = p.vdm_info.discover_svid_response;
                cmonPort.vdmInfo.discover_mode_response = p.vdm_info.discover_mode_response;
                if (p.vdm_info.source_cap_extended != null)
                {
                    cmonPort.vdmInfo.source_cap_extended = p.vdm_info.source_cap_extended;
                }

                cmonPort.emcaInfo.ra_timeout = p.emca_info.ra_timeout;

                //Port Info
                cmonPort.portInfo.port_role = p.port_info.port_role;
                cmonPort.portInfo.dflt_port_role = p.port_info.dflt_port_role;
                cmonPort.portInfo.cur_level = p.port_info.cur_level;
                cmonPort.portInfo.is_src_bat = p.port_info.is_src_bat;
                cmonPort.portInfo.is_snk_bat = p.port_info.is_snk_bat;
                cmonPort.portInfo.sink_usb_suspend = p.port_info.sink_usb_suspend;
                cmonPort.portInfo.sink_usb_comm = p.port_info.sink_usb_comm;
                cmonPort.portInfo.rp_rd_toggle = p.port_info.rp_rd_toggle;
                cmonPort.portInfo.default_src_pdo_mask = p.port_info.default_src_pdo_mask;
                cmonPort.portInfo.default_sink_pdo_mask = p.port_info.default_sink_pdo_mask;
                cmonPort.portInfo.rp_supported = p.port_info.rp_supported;
                cmonPort.portInfo.usbpd_supported = p.port_info.usbpd_supported;
                cmonPort.portInfo.try_src_en = p.port_info.try_src_en;
                cmonPort.portInfo.cable_disc_en = p.port_info.cable_disc_en;
                cmonPort.portInfo.dead_bat_en = p.port_info.dead_bat_en;
                cmonPort.portInfo.err_recov_en = p.port_info.err_recov_en;
                cmonPort.portInfo.port_disable = p.port_info.port_disable;
                cmonPort.portInfo.frs_enable = p.port_info.frs_enable;
                cmonPort.portInfo.dr_swap_response = p.port_info.dr_swap_response;
                cmonPort.portInfo.pr_swap_response = p.port_info.pr_swap_response;
                cmonPort.portInfo.vconn_swap_response = p.port_info.vconn_swap_response;
                cmonPort.portInfo.src_pdo = p.port_info.src_pdo;
                cmonPort.portInfo.sink_pdo = p.port_info.sink_pdo;
                cmonPort.portInfo.sink_min_max_current = p.port_info.sink_min_max_current;

                //DP Info
                cmonPort.dpInfo.mode_supported = p.dp_info.dp_mode_supported;
                cmonPort.dpInfo.mux_control = p.dp_info.dp_mux_control;
                cmonPort.dpInfo.mode_trigger = p.dp_info.dp_mode_trigger;
                cmonPort.dpInfo.oper = p.dp_info.dp_oper;
                cmonPort.dpInfo.pref_mode = p.dp_info.dp_pref_mode;

                // Power Protection
                CyPowerProtectionDb cmonProtection = cmonPort.powerProtection;
                CyPowerProtectionXml xmlProtection = p.power_protection;

                if (xmlProtection != null)
                {
                    cmonProtection.nodeExist = true;
                    if (p.power_protection.vbus_ovp != null)
                    {
                        cmonProtection.vbusOvp.nodeExist = true;
                        cmonProtection.vbusOvp.enable = xmlProtection.vbus_ovp.enable;
                        cmonProtection.vbusOvp.threshold = xmlProtection.vbus_ovp.threshold;
                        cmonProtection.vbusOvp.debounce = xmlProtection.vbus_ovp.debounce;
                        cmonProtection.vbusOvp.retry = xmlProtection.vbus_ovp.retry_cnt;
                    }
                    if (p.power_protection.vbus_uvp != null)
                    {
                        cmonProtection.vbusUvp.nodeExist = true;
                        cmonProtection.vbusUvp.enable = xmlProtection.vbus_uvp.enable;
                        cmonProtection.vbusUvp.threshold = xmlProtection.vbus_uvp.threshold;
                        cmonProtection.vbusUvp.debounce = xmlProtection.vbus_uvp.debounce;
                        cmonProtection.vbusUvp.retry = xmlProtection.vbus_uvp.retry_cnt;
                    }
                    if (p.power_protection.vbus_ocp != null)
                    {
                        cmonProtection.vbusOcp.nodeExist = true;
                        cmonProtection.vbusOcp.enable = xmlProtection.vbus_ocp.enable;
                        cmonProtection.vbusOcp.threshold = xmlProtection.vbus_ocp.threshold;
                        cmonProtection.vbusOcp.debounce = xmlProtection.vbus_ocp.debounce;
                        cmonProtection.vbusOcp.retry = xmlProtection.vbus_ocp.retry_cnt;
                        cmonProtection.vbusOcp.threshold2 = xmlProtection.vbus_ocp.threshold2;
                        cmonProtection.vbusOcp.debounce2 = xmlProtection.vbus_ocp.debounce2;
                        cmonProtection.vbusOcp.offtime = "10";
                        cmonProtection.vbusOcp.sample_period = "5";
                    }
                    if (p.power_protection.vbus_scp != null)
                    {
                        cmonProtection.vbusScp.nodeExist = true;
                        cmonProtection.vbusScp.enable = xmlProtection.vbus_scp.enable;
                        cmonProtection.vbusScp.threshold = xmlProtection.vbus_scp.threshold;
                        cmonProtection.vbusScp.debounce = xmlProtection.vbus_scp.debounce;
                        cmonProtection.vbusScp.retry = xmlProtection.vbus_scp.retry_cnt;
                    }

                    if (p.power_protection.vconn_ocp != null)
                    {
                        cmonProtection.vconnOcp.nodeExist = true;
                        cmonProtection.vconnOcp.enable = xmlProtection.vconn_ocp.enable;
                        cmonProtection.vconnOcp.threshold = xmlProtection.vconn_ocp.threshold;
                        cmonProtection.vconnOcp.debounce = xmlProtection.vconn_ocp.debounce;
                    }
                    if (p.power_protection.otp != null)
                    {
                        cmonProtection.otp.nodeExist = true;
                        cmonProtection.otp.enable = xmlProtection.otp.enable;
                        cmonProtection.otp.therm_type = xmlProtection.otp.therm_type;
                        cmonProtection.otp.cutoff_volt = xmlProtection.otp.cutoff_volt;
                        cmonProtection.otp.restart_volt = xmlProtection.otp.restart_volt;
                        cmonProtection.otp.debounce = xmlProtection.otp.debounce;
                        cmonProtection.otp.poll_interval = xmlProtection.otp.poll_interval;
                    }
                }

                //Power Config
                if (p.power_cfg != null)
                {
                    cmonPort.powerCfg.nodeExist = true;
                    cmonPort.powerCfg.feedbacktype = p.power_cfg.fb_type;
                    cmonPort.powerCfg.vbus_min_volt = p.power_cfg.vbus_min_volt;
                    cmonPort.powerCfg.vbus_max_volt = p.power_cfg.vbus_max_volt;
                    cmonPort.powerCfg.vbus_dflt_volt = p.power_cfg.vbus_dflt_volt;
                    cmonPort.powerCfg.fb_ctrl_r1 = p.power_cfg.fb_ctrl_r1;
                    cmonPort.powerCfg.fb_ctrl_r2 = p.power_cfg.fb_ctrl_r2;
                }


                //Charge Config
                if (p.chg_cfg != null)
                {
                    cmonPort.legChgCfg.nodeExist = true;
                    cmonPort.legChgCfg.src_sel = p.chg_cfg.src_sel;
                    cmonPort.legChgCfg.snk_sel = p.chg_cfg.snk_sel;
                    cmonPort.legChgCfg.apple_src_id = p.chg_cfg.apple_src_id;
                    cmonPort.legChgCfg.qc_src_type = p.chg_cfg.qc_src_type;
                    cmonPort.legChgCfg.afc_src_caps = p.chg_cfg.afc_src_caps;
                }
               
                //Battery Config
                if (p.bat_cfg != null)
                {
                    cmonPort.batChgCfg.nodeExist = true;
                    cmonPort.batChgCfg.max_volt = p.bat_cfg.vbatt_max_volt;
                    cmonPort.batChgCfg.cutoff_volt = p.bat_cfg.vbatt_cutoff_volt;
                    cmonPort.batChgCfg.dischg_en_volt = p.bat_cfg.vbatt_dischg_en_volt;
                    cmonPort.batChgCfg.max_cur = p.bat_cfg.vbatt_max_cur;
                }

                // Type A Port
                CyTypeAPortDb cmonDataTypeA = cmonPort.typeAport;
                CyTypeAPortXml xmlTypeA = p.type_a_port;
                if (xmlTypeA != null)
                {
                    cmonDataTypeA.nodeExist = true;
                    cmonDataTypeA._enable = xmlTypeA.enable;

                    //Type A Power Config
                    if (xmlTypeA.power_cfg != null)
                    {
                        cmonDataTypeA.powerCfg.nodeExist = true;
                        cmonDataTypeA.powerCfg.feedbacktype = xmlTypeA.power_cfg.fb_type;
                        cmonDataTypeA.powerCfg.vbus_min_volt = xmlTypeA.power_cfg.vbus_min_volt;
                        cmonDataTypeA.powerCfg.vbus_max_volt = xmlTypeA.power_cfg.vbus_max_volt;
                        cmonDataTypeA.powerCfg.vbus_dflt_volt = xmlTypeA.power_cfg.vbus_dflt_volt;
                        cmonDataTypeA.powerCfg.fb_ctrl_r1 = xmlTypeA.power_cfg.fb_ctrl_r1;
                        cmonDataTypeA.powerCfg.fb_ctrl_r2 = xmlTypeA.power_cfg.fb_ctrl_r2;
                    }

                    // Type A Charger Config
                    if (xmlTypeA.chg_cfg != null)
                    {
                        cmonDataTypeA.legChgCfg.nodeExist = true;
                        cmonDataTypeA.legChgCfg.src_sel = xmlTypeA.chg_cfg.src_sel;
                        cmonDataTypeA.legChgCfg.snk_sel = xmlTypeA.chg_cfg.snk_sel;
                        cmonDataTypeA.legChgCfg.apple_src_id = xmlTypeA.chg_cfg.apple_src_id;
                        cmonDataTypeA.legChgCfg.qc_src_type = xmlTypeA.chg_cfg.qc_src_type;
                        cmonDataTypeA.legChgCfg.afc_src_caps = xmlTypeA.chg_cfg.afc_src_caps;
                    }
                }

                //BB Info
                if (p.bb_info != null)
                {
                    cmonPort.bbInfo.nodeExist = true;
                    cmonPort.bbInfo.enable = p.bb_info.bb_enable;
                    cmonPort.bbInfo.always_on = p.bb_info.bb_always_on;
                    cmonPort.bbInfo.hid_enable = p.bb_info.bb_hid_enable;
                    cmonPort.bbInfo.timeout = p.bb_info.bb_timeout;
                    cmonPort.bbInfo.ec_present = p.bb_info.bb_ec_present;

                    if (p.bb_info.bb_enable == "2")
                    {
                        cmonPort.bbInfo.bus_power = p.bb_info.bb_bus_power;
                        cmonPort.bbInfo.vconn_power = p.bb_info.bb_vconn_power;
                        cmonPort.bbInfo.pref_alt_mode = p.bb_info.bb_pref_alt_mode;
                        cmonPort.bbInfo.container_id = p.bb_info.bb_container_id;
                        cmonPort.bbInfo.bbMfgString = p.bb_info.bb_mfg_string;
                        cmonPort.bbInfo.bbProdString = p.bb_info.bb_prod_string;
                        cmonPort.bbInfo.unique_serial = p.bb_info.bb_unique_serial;
                        cmonPort.bbInfo.bbSerialString = p.bb_info.bb_serial_string;
                        cmonPort.bbInfo.bbConfigString = p.bb_info.bb_config_string;
                        cmonPort.bbInfo.bbBillboardInfString = p.bb_info.bb_billboard_inf_string;
                        cmonPort.bbInfo.bbHidInfString = p.bb_info.bb_hid_inf_string;
                        cmonPort.bbInfo.bbAdditionalUrlString = p.bb_info.bb_additional_url_string;
                        cmonPort.bbInfo.alt_string_array = p.bb_info.bb_alt_string_array;
                    }
                }

                i++;
            }

            if (user_parameter != null)
            {
                cmonData.userParameter.nodeExist = true;
                cmonData.userParameter.parameter_1 = user_parameter.parameter_1;
                cmonData.userParameter.parameter_2 = user_parameter.parameter_2;
                cmonData.userParameter.parameter_3 = user_parameter.parameter_3;
                cmonData.userParameter.parameter_4 = user_parameter.parameter_4;
                cmonData.userParameter.parameter_5 = user_parameter.parameter_5;
                cmonData.userParameter.parameter_6 = user_parameter.parameter_6;
                cmonData.userParameter.parameter_7 = user_parameter.parameter_7;
                cmonData.userParameter.parameter_8 = user_parameter.parameter_8;
            }

            return cmonData;
        }

        public void CopyFromDataBase(CyConfigDataBase data)
        {
            device_info = new CyDeviceInfoXml();
            device_info.family = data.deviceInfo.family;
            device_info.part_number = data.deviceInfo.partNumber;
            device_info.device_type = data.deviceInfo.deviceType;
            
            table_info = new CyTableInfoXml();
            table_info.type = data.tableInfo.type;
            table_info.sub_type = data.tableInfo.sub_type;
            table_info.major_version = data.tableInfo.major_version;
            table_info.minor_version = data.tableInfo.minor_version;
            table_info.patch_version = data.tableInfo.patch_version;

            dev_param = new CyDevParamXml();
            dev_param.flashing_vid = data.devParam.flashing_vid;
            dev_param.flashing_mode = data.devParam.flashing_mode;
            dev_param.manufacturer_info = data.devParam.manufacturer_info;

            int i = 0;
            port = new CyPortTableXml[data.portTable.Length];
            foreach (CyPortTableDb p in data.portTable)
            {
                port[i] = new CyPortTableXml();

                CyPortTableXml xml = port[i];
                xml.index = i.ToString();

                //VDM Info
                xml.vdm_info = new CyVdmInfoXml();
                xml.vdm_info.discover_id_response = p.vdmInfo.discover_id_response;
                xml.vdm_info.discover_svid_response = p.vdmInfo.discover_svid_response;
                xml.vdm_info.discover_mode_response = p.vdmInfo.discover_mode_response;
                xml.vdm_info.source_cap_extended  = p.vdmInfo.source_cap_extended;

                //EMCA Info
                xml.emca_info = new CyEmcaInfoXml();
                xml.emca_info.ra_timeout = p.emcaInfo.ra_timeout;

                //Port Info
                xml.port_info = new CyPortInfoXml();           
                xml.port_info.port_role = p.portInfo.port_role;
                xml.port_info.dflt_port_role = p.portInfo.dflt_port_role;
                xml.port_info.cur_level = p.portInfo.cur_level;
                xml.port_info.is_src_bat = p.portInfo.is_src_bat;
                xml.port_info.is_snk_bat = p.portInfo.is_snk_bat;
                xml.port_info.sink_usb_suspend = p.portInfo.sink_usb_suspend;
                xml.port_info.sink_usb_comm = p.portInfo.sink_usb_comm;
                xml.port_info.rp_rd_toggle = p.portInfo.rp_rd_toggle;
                xml.port_info.default_src_pdo_mask = p.portInfo.default_src_pdo_mask;
                xml.port_info.default_sink_pdo_mask = p.portInfo.default_sink_pdo_mask;
                xml.port_info.rp_supported = p.portInfo.rp_supported;
                xml.port_info.usbpd_supported = p.portInfo.usbpd_supported;
                xml.port_info.try_src_en = p.portInfo.try_src_en;
                xml.port_info.cable_disc_en = p.portInfo.cable_disc_en;
                xml.port_info.dead_bat_en = p.portInfo.dead_bat_en;
                xml.port_info.err_recov_en = p.portInfo.err_recov_en;
                xml.port_info.port_disable = p.portInfo.port_disable;
                xml.port_info.frs_enable = p.portInfo.frs_enable;
                xml.port_info.dr_swap_response = p.portInfo.dr_swap_response;
                xml.port_info.pr_swap_response = p.portInfo.pr_swap_response;
                xml.port_info.vconn_swap_response = p.portInfo.vconn_swap_response;
                xml.port_info.src_pdo = p.portInfo.src_pdo;
                xml.port_info.sink_pdo = p.portInfo.sink_pdo;
                xml.port_info.sink_min_max_current = p.portInfo.sink_min_max_current;

                //DP Info
                xml.dp_info = new CyDpInfoXml();
                xml.dp_info.dp_mode_supported = p.dpInfo.mode_supported;
                xml.dp_info.dp_mux_control = p.dpInfo.mux_control;
                xml.dp_info.dp_mode_trigger = p.dpInfo.mode_trigger;
                xml.dp_info.dp_oper = p.dpInfo.oper;
                xml.dp_info.dp_pref_mode = p.dpInfo.pref_mode;

                //Power Protection
                CyPowerProtectionDb cmonProtection = p.powerProtection;
                if(cmonProtection.nodeExist)
                {
                    xml.power_protection = new CyPowerProtectionXml();

                    CyPowerProtectionXml xmlProtection = xml.power_protection;

                    if (cmonProtection.vbusOvp.nodeExist)
                    {
                        xmlProtection.vbus_ovp = new CyProtectionGenTableXml();
                        xmlProtection.vbus_ovp.enable = cmonProtection.vbusOvp.enable;
                        xmlProtection.vbus_ovp.threshold = cmonProtection.vbusOvp.threshold;
                        xmlProtection.vbus_ovp.debounce = cmonProtection.vbusOvp.debounce;
                        xmlProtection.vbus_ovp.retry_cnt = cmonProtection.vbusOvp.retry;
                    }
                    if (cmonProtection.vbusUvp.nodeExist)
                    {
                        xmlProtection.vbus_uvp = new CyProtectionGenTableXml();
                        xmlProtection.vbus_uvp.enable = cmonProtection.vbusUvp.enable;
                        xmlProtection.vbus_uvp.threshold = cmonProtection.vbusUvp.threshold;
                        xmlProtection.vbus_uvp.debounce = cmonProtection.vbusUvp.debounce;
                        xmlProtection.vbus_uvp.retry_cnt = cmonProtection.vbusUvp.retry;
                    }
                    if (cmonProtection.vbusOcp.nodeExist)
                    {
                        xmlProtection.vbus_ocp = new CyOcpTableXml();
                        xmlProtection.vbus_ocp.enable = cmonProtection.vbusOcp.enable;
                        xmlProtection.vbus_ocp.threshold = cmonProtection.vbusOcp.threshold;
                        xmlProtection.vbus_ocp.debounce = cmonProtection.vbusOcp.debounce;
                        xmlProtection.vbus_ocp.retry_cnt = cmonProtection.vbusOcp.retry;
                        xmlProtection.vbus_ocp.threshold2 = cmonProtection.vbusOcp.threshold2;
                        xmlProtection.vbus_ocp.debounce2 = cmonProtection.vbusOcp.debounce2;
                    }
                    if (cmonProtection.vbusScp.nodeExist)
                    {
                        xmlProtection.vbus_scp = new CyProtectionGenTableXml();
                        xmlProtection.vbus_scp.enable = cmonProtection.vbusScp.enable;
                        xmlProtection.vbus_scp.threshold = cmonProtection.vbusScp.threshold;
                        xmlProtection.vbus_scp.debounce = cmonProtection.vbusScp.debounce;
                        xmlProtection.vbus_scp.retry_cnt = cmonProtection.vbusScp.retry;
                    }
                    if (cmonProtection.vconnOcp.nodeExist)
                    {
                        xmlProtection.vconn_ocp = new CyProtectionGenTableXml();
                        xmlProtection.vconn_ocp.enable = cmonProtection.vconnOcp.enable;
                        xmlProtection.vconn_ocp.threshold = cmonProtection.vconnOcp.threshold;
                        xmlProtection.vconn_ocp.debounce = cmonProtection.vconnOcp.debounce;
                    }
                    if (cmonProtection.otp.nodeExist)
                    {
                        xmlProtection.otp = new CyOtpTableXml();
                        xmlProtection.otp.enable = cmonProtection.otp.enable;
                        xmlProtection.otp.therm_type = cmonProtection.otp.therm_type;
                        xmlProtection.otp.cutoff_volt = cmonProtection.otp.cutoff_volt;
                        xmlProtection.otp.restart_volt = cmonProtection.otp.restart_volt;
                        xmlProtection.otp.debounce = cmonProtection.otp.debounce;
                        xmlProtection.otp.poll_interval = cmonProtection.otp.poll_interval;
                    }
                }
               
                //Power Config
                if (p.powerCfg.nodeExist)
                {
                    xml.power_cfg = new CyPowerConfigXml();
                    xml.power_cfg.fb_type = p.powerCfg.feedbacktype;
                    xml.power_cfg.vbus_min_volt = p.powerCfg.vbus_min_volt;
                    xml.power_cfg.vbus_max_volt = p.powerCfg.vbus_max_volt;
                    xml.power_cfg.vbus_dflt_volt = p.powerCfg.vbus_dflt_volt;
                    xml.power_cfg.fb_ctrl_r1 = p.powerCfg.fb_ctrl_r1;
                    xml.power_cfg.fb_ctrl_r2 = p.powerCfg.fb_ctrl_r2;
                }

                //Charge Config
                if (p.legChgCfg.nodeExist)
                {
                    xml.chg_cfg = new CyChrgConfigXml();
                    xml.chg_cfg.src_sel = p.legChgCfg.src_sel;
                    xml.chg_cfg.snk_sel = p.legChgCfg.snk_sel;
                    xml.chg_cfg.apple_src_id = p.legChgCfg.apple_src_id;
                    xml.chg_cfg.qc_src_type = p.legChgCfg.qc_src_type;
                    xml.chg_cfg.afc_src_caps = p.legChgCfg.afc_src_caps;
                }

                //Battery Config
                if (p.batChgCfg.nodeExist)
                {
                    xml.bat_cfg = new CyBatteryConfigXml();
                    xml.bat_cfg.vbatt_max_volt = p.batChgCfg.max_volt;
                    xml.bat_cfg.vbatt_cutoff_volt = p.batChgCfg.cutoff_volt;
                    xml.bat_cfg.vbatt_dischg_en_volt = p.batChgCfg.dischg_en_volt;
                    xml.bat_cfg.vbatt_max_cur = p.batChgCfg.max_cur;
                }

                // Type A Port
                CyTypeAPortDb cmonTypeA = p.typeAport;
                if(cmonTypeA.nodeExist)
                {
                    xml.type_a_port = new CyTypeAPortXml();

                    CyTypeAPortXml xmlTypeA = xml.type_a_port;
                    xmlTypeA.enable = cmonTypeA._enable;

                    //Type A Power Config
                    if (cmonTypeA.powerCfg.nodeExist)
                    {
                        xmlTypeA.power_cfg = new CyPowerConfigXml();
                        xmlTypeA.power_cfg.fb_type = cmonTypeA.powerCfg.feedbacktype;
                        xmlTypeA.power_cfg.vbus_min_volt = cmonTypeA.powerCfg.vbus_min_volt;
                        xmlTypeA.power_cfg.vbus_max_volt = cmonTypeA.powerCfg.vbus_max_volt;
                        xmlTypeA.power_cfg.vbus_dflt_volt = cmonTypeA.powerCfg.vbus_dflt_volt;
                        xmlTypeA.power_cfg.fb_ctrl_r1 = cmonTypeA.powerCfg.fb_ctrl_r1;
                        xmlTypeA.power_cfg.fb_ctrl_r2 = cmonTypeA.powerCfg.fb_ctrl_r2;
                    }

                    // Type A Charger Config
                    if (cmonTypeA.legChgCfg.nodeExist)
                    {
                        xmlTypeA.chg_cfg = new CyChrgConfigXml();
                        xmlTypeA.chg_cfg.src_sel = cmonTypeA.legChgCfg.src_sel;
                        xmlTypeA.chg_cfg.snk_sel = cmonTypeA.legChgCfg.snk_sel;
                        xmlTypeA.chg_cfg.apple_src_id = cmonTypeA.legChgCfg.apple_src_id;
                        xmlTypeA.chg_cfg.qc_src_type = cmonTypeA.legChgCfg.qc_src_type;
                        xmlTypeA.chg_cfg.afc_src_caps = cmonTypeA.legChgCfg.afc_src_caps;
                    }
                }

                //BB Info
                if(p.bbInfo.nodeExist)
                {
                    xml.bb_info = new CyBbInfoXml();
                    xml.bb_info.bb_enable = p.bbInfo.enable;
                    xml.bb_info.bb_always_on = p.bbInfo.always_on;
                    xml.bb_info.bb_hid_enable = p.bbInfo.hid_enable;
                    xml.bb_info.bb_timeout = p.bbInfo.timeout;
                    xml.bb_info.bb_ec_present = p.bbInfo.ec_present;
                   
                    if(p.bbInfo.bbEnable == 2)
                    {                       
                        xml.bb_info.bb_bus_power = p.bbInfo.bus_power;
                        xml.bb_info.bb_vconn_power = p.bbInfo.vconn_power;
                        xml.bb_info.bb_pref_alt_mode = p.bbInfo.pref_alt_mode;
                        xml.bb_info.bb_container_id = p.bbInfo.container_id;
                        xml.bb_info.bb_mfg_string = p.bbInfo.bbMfgString;
                        xml.bb_info.bb_prod_string = p.bbInfo.bbProdString;
                        xml.bb_info.bb_unique_serial = p.bbInfo.unique_serial;
                        xml.bb_info.bb_serial_string = p.bbInfo.bbSerialString;
                        xml.bb_info.bb_config_string = p.bbInfo.bbConfigString;
                        xml.bb_info.bb_billboard_inf_string = p.bbInfo.bbBillboardInfString;
                        xml.bb_info.bb_hid_inf_string = p.bbInfo.bbHidInfString;
                        xml.bb_info.bb_additional_url_string = p.bbInfo.bbAdditionalUrlString;
                        xml.bb_info.bb_alt_string_array = p.bbInfo.alt_string_array;
                    }
                }       
                i++;
            }

            user_parameter = new CyUserParameterXml();
            user_parameter.parameter_1 = data.userParameter.parameter_1;
            user_parameter.parameter_2 = data.userParameter.parameter_2;
            user_parameter.parameter_3 = data.userParameter.parameter_3;
            user_parameter.parameter_4 = data.userParameter.parameter_4;
            user_parameter.parameter_5 = data.userParameter.parameter_5;
            user_parameter.parameter_6 = data.userParameter.parameter_6;
            user_parameter.parameter_7 = data.userParameter.parameter_7;
            user_parameter.parameter_8 = data.userParameter.parameter_8;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public class CyDevParamXml {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string flashing_vid;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string flashing_mode;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string manufacturer_info;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public class CyPortTableXml {
        
        [System.Xml.Serialization.XmlElementAttribute("vdm_info")]
        public CyVdmInfoXml vdm_info;
        
        [System.Xml.Serialization.XmlElementAttribute("emca_info")]
        public CyEmcaInfoXml emca_info;
        
        [System.Xml.Serialization.XmlElementAttribute("port_info")]
        public CyPortInfoXml port_info;

        [System.Xml.Serialization.XmlElementAttribute("dp_info")]
        public CyDpInfoXml dp_info;
        
        [System.Xml.Serialization.XmlElementAttribute("power_protection")]
        public CyPowerProtectionXml power_protection;

        [System.Xml.Serialization.XmlElementAttribute("power_cfg")]
        public CyPowerConfigXml power_cfg;

        [System.Xml.Serialization.XmlElementAttribute("chg_cfg")]
        public CyChrgConfigXml chg_cfg;

        [System.Xml.Serialization.XmlElementAttribute("bat_cfg")]
        public CyBatteryConfigXml bat_cfg;

        [System.Xml.Serialization.XmlElementAttribute("type_a_port")]
        public CyTypeAPortXml type_a_port;

        [System.Xml.Serialization.XmlElementAttribute("bb_info")]
        public CyBbInfoXml bb_info;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string index;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public class CyVdmInfoXml {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string discover_id_response;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string discover_svid_response;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string discover_mode_response;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string source_cap_extended;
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
        public string port_disable;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string frs_enable;
        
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://vendor.example/xsd/ezpdconfiguration")]
    public class CyPowerProtectionXml {
        
        [System.Xml.Serialization.XmlElementAttribute("vbus_ovp")]
        public CyProtectionGenTableXml vbus_ovp;
        
        [System.Xml.Serialization.XmlElementAttribute("vbus_ocp")]
        public CyOcpTableXml vbus_ocp;
        
        [System.Xml.Serialization.XmlElementAttribute("vbus_uvp")]
        public CyProtectionGenTableXml vbus_uvp;
        
        [System.Xml.Serialization.XmlElementAttribute("vbus_scp")]
        public CyProtectionGenTableXml vbus_scp;
        
        [System.Xml.Serialization.XmlElementAttribute("vconn_ocp")]
        public CyProtectionGenTableXml vconn_ocp;
        
        [System.Xml.Serialization.XmlElementAttribute("otp")]
        public CyOtpTableXml otp;
    }
}
