/*
 * Binds the extended Billboard parameters to bbExtInfo and the GPIO enable flag to bbGpioConfig.
 * It also decides which entries of the parent GUI's gpio_config node are shown. Three handlers
 * react to edits of hold_ec_gpio, hold_bb_gpio, scb1_config and gpio_config_en by setting display
 * states on gpio_config entries or on that node itself. ReadFromDataXml copies stored values into
 * parameters by key. WriteToDataXml copies them back by key, narrowing numeric values to byte or
 * ushort.
 */
using System;
using SyriRel.DOMObjects;
using System.Collections.Generic;

namespace SyriRel.AppToolInterface
{
    /// <summary>
    /// Extended Billboard settings, kept in bbExtInfo, plus the GPIO enable flag kept in
    /// bbGpioConfig.
    /// </summary>
    [Serializable]
    public class CyExtBbSettings : CyConfigNode
    {
        /// <summary>
        /// The constructor and SetSaveCallBack wire the same callbacks, so a node built either way
        /// reacts to edits alike.
        /// </summary>
        public CyExtBbSettings(CyConfigNodeXml input)
            : base(input)
        {
            // Both hold selectors share one handler because it recomputes the display state from
            // both selections together.
            Parameter("hold_ec_gpio")._saveCb = new delSaveCb(ShowOrHideGpio);
            Parameter("hold_bb_gpio")._saveCb = new delSaveCb(ShowOrHideGpio);
            Parameter("scb1_config")._saveCb = new delSaveCb(SetScb1Config);
            Parameter("gpio_config_en")._saveCb = new delSaveCb(SetGpioConfigEnable);
        }
        public override void SetSaveCallBack()
        {
            // Any new callback has to be added here and in the constructor to keep the two paths
            // matching.
            Parameter("hold_ec_gpio")._saveCb = new delSaveCb(ShowOrHideGpio);
            Parameter("hold_bb_gpio")._saveCb = new delSaveCb(ShowOrHideGpio);
            Parameter("scb1_config")._saveCb = new delSaveCb(SetScb1Config);
            Parameter("gpio_config_en")._saveCb = new delSaveCb(SetGpioConfigEnable);
        }
        /// <summary>
        /// Hides GPIO display entries 10 to 15, then shows the pair for each chosen hold GPIO.
        /// Selection n maps to entries 2n and 2n+1; for example, selection 5 shows entries 10 and
        /// 11.
        /// </summary>
        private void ShowOrHideGpio()
        {
            // Both selections are read on every call, so editing either selector also re-applies
            // the other selector's entries.
            int ecGpio = (int)DropParam("hold_ec_gpio").Selected;
            int bbGpio = (int)DropParam("hold_bb_gpio").Selected;
            //Hide All gpio configuration display in main menu
            ParentGui.Node("gpio_config").parameters[10].displayable = "2";
            ParentGui.Node("gpio_config").parameters[11].displayable = "2";
            ParentGui.Node("gpio_config").parameters[12].displayable = "2";
            ParentGui.Node("gpio_config").parameters[13].displayable = "2";
            ParentGui.Node("gpio_config").parameters[14].displayable = "2";
            ParentGui.Node("gpio_config").parameters[15].displayable = "2";
            //Display Configured Gpio's
            if (ecGpio != 0)
            {
                // Zero means no GPIO is chosen, so nothing is shown for that selector.
                ParentGui.Node("gpio_config").parameters[ecGpio * 2].displayable = "1";
                ParentGui.Node("gpio_config").parameters[ecGpio * 2 + 1].displayable = "1";
            }
            // Selections 5, 6 and 7 map to entries 10 and 11, 12 and 13, and 14 and 15. If both
            // selectors pick the same GPIO, that pair is simply set twice.
            if (bbGpio != 0)
            {
                ParentGui.Node("gpio_config").parameters[bbGpio * 2].displayable = "1";
                ParentGui.Node("gpio_config").parameters[bbGpio * 2 + 1].displayable = "1";
            }
        }
        /// <summary>
        /// Selection 0 gives "2" and any other selection gives "1" for SCB1 display entries 16 to
        /// 19.
        /// </summary>
        private void SetScb1Config()
        {
            // Only selection 0 gives "2"; selection 1 and every higher selection give "1".
            string scb1Displayable = DropParam("scb1_config").Selected == 0 ? "2" : "1";
            //Hide/Display SCB1 Configuration on main menu
            ParentGui.Node("gpio_config").parameters[16].displayable = scb1Displayable;
            ParentGui.Node("gpio_config").parameters[17].displayable = scb1Displayable;
            ParentGui.Node("gpio_config").parameters[18].displayable = scb1Displayable;
            ParentGui.Node("gpio_config").parameters[19].displayable = scb1Displayable;
        }
        /// <summary>
        /// Selection 1 sets the GPIO node to "2"; any other selection sets it to "1". The tree is
        /// then refreshed so the change shows.
        /// </summary>
        private void SetGpioConfigEnable()
        {
            // Any selection other than 1, including 0, leaves enable false and so gives "1".
            bool enable = DropParam("gpio_config_en").Selected == 1;
            //Hide/Display GPIO Configuration on main menu
            ParentGui.Node("gpio_config").displayable = enable ? "2" : "1";
            // Only this handler refreshes the tree. The hold-GPIO and SCB1 handlers change entry
            // display states without a refresh.
            ParentGui.Node("gpio_config").RefreshNodeTree(new List<string>());
        }
        /// <summary>
        /// Does nothing when the stored data has no extended node.
        /// </summary>
        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            if (!dataBase.bbExtInfo.nodeExist)
            {
                return;
            }
            // Parameters are matched by key, so their order in the list does not matter. A key
            // with no case here keeps its current value.
            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    // Numeric fields such as VID, PID, I2C address, interrupt GPIO and boot
                    // timeout load through Value. The string fields load through Text.
                    case "vid":
                        ((CyTextParameter)param).Value = dataBase.bbExtInfo.Vid;
                        break;
                    case "pid":
                        ((CyTextParameter)param).Value = dataBase.bbExtInfo.Pid;
                        break;
                    case "mfg_string":
                        ((CyTextParameter)param).Text = dataBase.bbExtInfo.manufacturer;
                        break;
                    case "prod_string":
                        ((CyTextParameter)param).Text = dataBase.bbExtInfo.product;
                        break;
                    case "ser_num":
                        ((CyTextParameter)param).Text = dataBase.bbExtInfo.ser_num;
                        break;
                    case "config_string":
                        ((CyTextParameter)param).Text = dataBase.bbExtInfo.config_name;
                        break;
                    case "inf_string":
                        ((CyTextParameter)param).Text = dataBase.bbExtInfo.billboard_name;
                        break;
                    case "hid_inf_string":
                        ((CyTextParameter)param).Text = dataBase.bbExtInfo.hid_name;
                        break;
                    case "cont_id":
                        ((CyTextParameter)param).Text = dataBase.bbExtInfo.bbContIdTextBoxStr;
                        break;
                    case "bb_vcon_power_set":
                        ((CyDropParameter)param).Selected = dataBase.bbExtInfo.vconnPower;
                        break;
                    case "i2c_addr":
                        ((CyTextParameter)param).Value = dataBase.bbExtInfo.i2cAddr;
                        break;
                    case "intr_gpio":
                        ((CyTextParameter)param).Value = dataBase.bbExtInfo.intrGpio;
                        break;
                    case "info_string":
                        ((CyTextParameter)param).Text = dataBase.bbExtInfo.additional_info_url;
                        break;
                    case "programmable":
                        ((CyDropParameter)param).Selected = dataBase.bbExtInfo.hidEnable;
                        break;
                    // The hold, SCB1 and GPIO-enable selectors are loaded with Save(...), whereas
                    // bb_vcon_power_set and programmable are loaded by assigning Selected
                    // directly.
                    case "hold_ec_gpio":
                        ((CyDropParameter)param).Save(dataBase.bbExtInfo.holdEcGpio);
                        break;
                    case "hold_bb_gpio":
                        ((CyDropParameter)param).Save(dataBase.bbExtInfo.holdBbGpio);
                        break;
                    case "scb1_config":
                        ((CyDropParameter)param).Save(dataBase.bbExtInfo.scb1Config);
                        break;
                    case "boot_time_out":
                        ((CyTextParameter)param).Value = dataBase.bbExtInfo.bootWaitTimeout;
                        break;
                    // This value comes from bbGpioConfig rather than bbExtInfo.
                    case "gpio_config_en":
                        ((CyDropParameter)param).Save(dataBase.bbGpioConfig.enable);
                        break;
                    // Keys not listed above fall through here untouched.
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Writes only while this node's display state is "2". Otherwise bbExtInfo is left as it
        /// was, nodeExist included.
        /// </summary>
        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            if (displayable != "2")
            {
                return;
            }
            // nodeExist is set before the loop, so a later read of this data loads the parameters
            // even if no key below matches.
            dataBase.bbExtInfo.nodeExist = true;
            // The keys here mirror the read switch, so each parameter written can be read back
            // into the same parameter.
            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    case "vid":
                        // The casts keep only the low bits, so VID and PID keep 16 bits and the
                        // byte fields keep 8.
                        dataBase.bbExtInfo.Vid = (ushort)((CyTextParameter)param).Value;
                        break;
                    case "pid":
                        dataBase.bbExtInfo.Pid = (ushort)((CyTextParameter)param).Value;
                        break;
                    case "mfg_string":
                        dataBase.bbExtInfo.manufacturer = ((CyTextParameter)param).Text;
                        break;
                    case "prod_string":
                        dataBase.bbExtInfo.product = ((CyTextParameter)param).Text;
                        break;
                    case "ser_num":
                        dataBase.bbExtInfo.ser_num = ((CyTextParameter)param).Text;
                        break;
                    case "config_string":
                        dataBase.bbExtInfo.config_name = ((CyTextParameter)param).Text;
                        break;
                    case "inf_string":
                        dataBase.bbExtInfo.billboard_name = ((CyTextParameter)param).Text;
                        break;
                    case "hid_inf_string":
                        dataBase.bbExtInfo.hid_name = ((CyTextParameter)param).Text;
                        break;
                    case "cont_id":
                        // The container ID is stored as the raw text, with no numeric conversion.
                        dataBase.bbExtInfo.bbContIdTextBoxStr = ((CyTextParameter)param).Text;
                        break;
                    case "bb_vcon_power_set":
                        // Drop selections are narrowed to byte in the same way as the text values.
                        dataBase.bbExtInfo.vconnPower = (byte)((CyDropParameter)param).Selected;
                        break;
                    case "i2c_addr":
                        // An i2c_addr Value of 300 would be stored as 44, because the byte cast
                        // keeps 300 minus 256.
                        dataBase.bbExtInfo.i2cAddr = (byte)((CyTextParameter)param).Value;
                        break;
                    case "intr_gpio":
                        dataBase.bbExtInfo.intrGpio = (byte)((CyTextParameter)param).Value;
                        break;
                    case "info_string":
                        dataBase.bbExtInfo.additional_info_url = ((CyTextParameter)param).Text;
                        break;
                    case "programmable":
                        dataBase.bbExtInfo.hidEnable = (byte)((CyDropParameter)param).Selected;
                        break;
                    case "hold_ec_gpio":
                        // The hold and SCB1 selections are written by assigning from Selected,
                        // while the read path restores them through Save.
                        dataBase.bbExtInfo.holdEcGpio = (byte)((CyDropParameter)param).Selected;
                        break;
                    case "hold_bb_gpio":
                        dataBase.bbExtInfo.holdBbGpio = (byte)((CyDropParameter)param).Selected;
                        break;
                    case "scb1_config":
                        dataBase.bbExtInfo.scb1Config = (byte)((CyDropParameter)param).Selected;
                        break;
                    case "boot_time_out":
                        // The boot timeout is read from bootWaitTimeout but written to
                        // ccgx_boot_wait_time_out as text.
                        dataBase.bbExtInfo.ccgx_boot_wait_time_out = ((CyTextParameter)param).Text;
                        break;
                    // gpio_config_en is written to bbGpioConfig, the same field the read path
                    // takes it from, so this value round-trips outside bbExtInfo.
                    case "gpio_config_en":
                        dataBase.bbGpioConfig.enable = (byte)((CyDropParameter)param).Selected;
                        break;
                    // Keys with no case here are not written, and their bbExtInfo fields keep what
                    // they held before.
                    default:
                        break;
                }
            }
        }
    }
}
