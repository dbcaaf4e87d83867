/*
 * Binds the device-level settings to the configuration database and reacts to edits on five of
 * them. Save callbacks, attached by key, update related parts of the GUI tree when a value is
 * saved: the second port's display flag from the part number, the major version, the USB IDs held
 * by the parent GUI, and the cable options of port 0 when PD 3.0 is toggled. ReadFromDataXml loads
 * values from the database. WriteToDataXml first checks that a non-zero flashing VID appears in
 * the SVID lists and throws if it does not, then stores every value back. The two cached fields
 * let a PD 3.0 switch-off restore the cable choices held before the switch-on.
 */
using System;
using SyriRel.DOMObjects;

namespace SyriRel.AppToolInterface
{
    public class CyDeviceParam : CyConfigNode
    {
        /// <summary>
        /// Cable-type and VBUS-through-cable selections of port 0, saved when PD 3.0 is switched on
        /// and put back when it is switched off.
        /// </summary>
        private uint cableTypeOldValue;
        private uint vbusThruCableOldValue;

        /// <summary>
        /// Keys not listed in the switch get no callback from here.
        /// </summary>
        public CyDeviceParam(CyConfigNodeXml input) : base(input)
        {
            foreach (CyConfigParameter parameter in parameters)
                switch (parameter.key)
                {
                    case "part_num":
                        parameter._saveCb = SecondPortEnableOrDisable;
                        break;
                    case "usb_vend_id":
                        parameter._saveCb = SaveVid;
                        break;
                    case "usb_prod_id":
                        parameter._saveCb = SavePid;
                        break;
                    case "maj_ver":
                        parameter._saveCb = SetSelectedVersion;
                        break;
                    case "pd_3_en":
                        parameter._saveCb = ChangeCableParametersForPD3;
                        break;
                }
        }
        /// <summary>
        /// Repeats the constructor's key-to-callback mapping so callbacks can be attached again on
        /// an existing node; the two lists must be changed together when a key is added.
        /// </summary>
        public override void SetSaveCallBack()
        {
            foreach (CyConfigParameter parameter in parameters)
                switch (parameter.key)
                {
                    case "part_num":
                        parameter._saveCb = SecondPortEnableOrDisable;
                        break;
                    case "usb_vend_id":
                        parameter._saveCb = SaveVid;
                        break;
                    case "usb_prod_id":
                        parameter._saveCb = SavePid;
                        break;
                    case "maj_ver":
                        parameter._saveCb = SetSelectedVersion;
                        break;
                    case "pd_3_en":
                        parameter._saveCb = ChangeCableParametersForPD3;
                        break;
                }
        }

        //private method used to update cable type and Vbus Thru cable for PD 3.0
        private void ChangeCableParametersForPD3()
        {
            // With PD 3.0 selected (value 1), port 0's cable type list shrinks to two entries with
            // values 2 and 3; otherwise the full four-entry list with values 0 to 3 is restored.
            // Only port_node_0 is changed here.
            if (DropParam("pd_3_en").Selected == 1)
            {
                 // Options and values are parallel arrays, so entry n of one must match entry n of
                 // the other.
                 ParentGui.Node("port_node_0").Node("disc_ident").Node("cable_vdo").DropParam("cable_type").options = (new string[] { "Type-C to Type-C", "Captive" });

                 ParentGui.Node("port_node_0").Node("disc_ident").Node("cable_vdo").DropParam("cable_type").values = (new uint[] { 0x2, 0x3 });

                //storing old values so that user selected configuration not lost
                cableTypeOldValue = ParentGui.Node("port_node_0").Node("disc_ident").Node("cable_vdo").DropParam("cable_type").Selected;
                // The selection is overwritten only after it has been read into the cache; 0x2 is
                // one of the values in the reduced list.
                ParentGui.Node("port_node_0").Node("disc_ident").Node("cable_vdo").DropParam("cable_type").Selected = 0x2;

                vbusThruCableOldValue = ParentGui.Node("port_node_0").Node("disc_ident").Node("cable_vdo").DropParam("vbus_thro_cable").Selected;
                // VBUS-through-cable is cached first and then forced to 0 while PD 3.0 is on.
                ParentGui.Node("port_node_0").Node("disc_ident").Node("cable_vdo").DropParam("vbus_thro_cable").Selected = 0;
                ParentGui.Node("port_node_0").Node("disc_ident").Node("cable_vdo").DropParam("vbus_thro_cable").displayable = "1";

                // The manufacturer info display flag moves opposite to the VBUS-through-cable
                // flag: "2" here and "1" in the other branch.
                Parameter("mfg_info").displayable = "2";

            }
            else
            {
                ParentGui.Node("port_node_0").Node("disc_ident").Node("cable_vdo").DropParam("cable_type").options = (new string[] { "Type-C to Type-A", "Type-C to Type-B", "Type-C to Type-C", "Captive" });
                ParentGui.Node("port_node_0").Node("disc_ident").Node("cable_vdo").DropParam("cable_type").values = (new uint[] { 0x0, 0x1, 0x2, 0x3 });
                // Restores the cached selections; if PD 3.0 was never switched on for this object,
                // both fields still hold their default 0.
                ParentGui.Node("port_node_0").Node("disc_ident").Node("cable_vdo").DropParam("cable_type").Selected = cableTypeOldValue;
                ParentGui.Node("port_node_0").Node("disc_ident").Node("cable_vdo").DropParam("vbus_thro_cable").Selected = vbusThruCableOldValue;
                 ParentGui.Node("port_node_0").Node("disc_ident").Node("cable_vdo").DropParam("vbus_thro_cable").displayable = "2";

                Parameter("mfg_info").displayable = "1";
            }

            ReselectNode(null);
        }
        private void SecondPortEnableOrDisable()
        {
            // Runs only when this node's tag contains ",3,"; otherwise the second port's display
            // flag is left as it is.
            if (!tag.Contains(",3,")) return;
            string partNumber = ((CyDropParameter)Parameter("part_num")).GetSelectedString();
            CyConfigNode port2Node = _parentGui.Node("port_node_1");
            if (port2Node != null)
            {
                // The character at index 5 of the selected part number string decides: '1' gives
                // flag "1", any other character gives "2". The string must have at least six
                // characters.
                if (partNumber.ToCharArray()[5] != '1') port2Node.displayable = "2";
                else port2Node.displayable = "1";
                // The second port's subtree is refreshed with an empty list after its flag
                // changes.
                port2Node.RefreshNodeTree(new System.Collections.Generic.List<string>());
            }
        }
        private void SetSelectedVersion()
        {
            // The major version is stored on the parent GUI before both port subtrees are
            // refreshed. The second port is skipped when that node does not exist.
            ParentGui.selectedVer = (byte)DropParam("maj_ver").Selected;
            ParentGui.Node("port_node_0").RefreshNodeTree(new System.Collections.Generic.List<string>());
            ParentGui.Node("port_node_1")?.RefreshNodeTree(new System.Collections.Generic.List<string>());
        }

        private void SaveVid()
        {
            // Forwards the VID's raw text, not a parsed number, to the parent GUI.
            _parentGui.SaveVid(((CyTextParameter)Parameter("usb_vend_id")).Text);
        }

        private void SavePid()
        {
            // Passes the PID text with 0 as the second argument.
            _parentGui.SavePid(((CyTextParameter)Parameter("usb_prod_id")).Text, 0);
        }

        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            // Each stored value is routed by key; parameters with other keys keep their current
            // values.
            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    case "part_num":
                        ((CyDropParameter)param).SetDropDownValue(dataBase.deviceInfo.partNumber);
                        break;
                    case "flash_vid":
                        ((CyTextParameter)param).Text = dataBase.devParam.flashingVid.ToString("X4");
                        break;
                    case "flash_mode":
                        ((CyDropParameter)param).Selected = dataBase.devParam.flashingMode;
                        break;
                    case "mfg_info":
                        ((CyTextParameter)param).Text = dataBase.devParam.manufacturerStr;
                        break;
                    case "usb_vend_id":
                        ((CyTextParameter)param).Save(dataBase.devParam.vid);
                        break;
                    case "usb_prod_id":
                        ((CyTextParameter)param).Save(dataBase.devParam.pid);
                        break;
                    case "maj_ver":
                        // When the database asks for the default major version, nothing is loaded
                        // from it. SetSelectedVersion instead pushes the drop-down's current
                        // selection to the parent GUI and refreshes the ports.
                        if (dataBase.tableInfo.setDefMajVersion)
                            SetSelectedVersion();
                        else
                            ((CyDropParameter)param).SetDropDownValue(dataBase.tableInfo.majorVersion.ToString());
                        break;
                    case "pd_3_en":
                        ((CyDropParameter)param).Selected = dataBase.devParam.pd3Enable;
                        break;
                    case "svid_avl":
                        ((CyDropParameter)param).Selected = dataBase.devParam.svidAvailable;
                        break;
                    case "lock_config":
                        ((CyDropParameter)param).Selected = dataBase.devParam.lockConfigure;
                        break;
                }
            }
        }

        /// <summary>
        /// Returns true when there is nothing to check or each port holds the flashing VID.
        /// Otherwise it returns false with a message naming the port that lacks the VID, or a
        /// general message when both lack it.
        /// </summary>
        private bool CheckFlashVidExist(out string msg)
        {
            uint flashVid;
            try
            {
                // A NullReferenceException while reading the flash VID parameter makes the check
                // pass with an empty message.
                flashVid = TextParam("flash_vid").Value;
            }
            catch (NullReferenceException)
            {
                msg = "";
                return true;
            }

            // A flashing VID of 0 turns the check off.
            if (flashVid == 0)
            {
                msg = "";
                return true;
            }

            uint mode = DropParam("flash_mode").Selected;

            // Both flags start true, so a port index with no port behind it counts as passing.
            // With only one port, only exist[0] can become false.
            bool[] exist = new bool[2] { true, true };

            var portIndex = 0;
            foreach (CyConfigNode port in ParentGui.GetPortList())
            {
                // Each port counts as missing the VID until a matching SVID node is found.
                exist[portIndex] = false;

                foreach (CyResizableNode2 svidNode in port.Node("svid_config").subNodes)
                {
                    if (svidNode.TextParam("svid_value").Value == flashVid)
                    {
                        // A matching SVID still fails for this port when the selected flashing
                        // mode exceeds that node's remParams count. For example, mode 3 with two
                        // entries fails and mode 2 passes; the search stops at the first match
                        // either way.
                        if (mode > svidNode.remParams.Count)
                        {
                            break;
                        }

                        exist[portIndex] = true;
                        break;
                    }
                }

                portIndex++;
            }

            // When exactly one port lacks the VID, the message names the other index. For example,
            // exist[0] true and exist[1] false gives "port-1".
            if (exist[0] && exist[1])
            {
                msg = "";
                return true;
            }
            else if (exist[0] || exist[1])
            {
                string failedPort = exist[0] ? "1" : "0";

                msg = Properties.Resources.SaveErrorFlashVidNotInSvid +
                      "svid list of port-" + failedPort;
                return false;
            }
            else
            {
                msg = Properties.Resources.SaveErrorFlashVidNotInSvid + "svid list";
                return false;
            }
        }

        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            string msg;
            // The check runs before any field is written, so a failure leaves the database
            // unchanged by this node.
            if (!CheckFlashVidExist(out msg))
            {
                throw new Utils.CySavingCheckFailedException(msg);
            }

            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    case "part_num":
                        dataBase.deviceInfo.partNumber = ((CyDropParameter)param).GetSelectedString();
                        // The part number field gets the displayed string, while the silicon ID
                        // gets the selected entry's numeric value cut to 16 bits.
                        dataBase.deviceInfo.siliconId = (ushort)((CyDropParameter)param).Selected;
                        break;
                    case "flash_vid":
                        // The flashing VID is stored as its text, not as the parsed Value used by
                        // the check.
                        dataBase.devParam.flashing_vid = ((CyTextParameter)param).Text;
                        break;
                    case "flash_mode":
                        dataBase.devParam.flashingMode = (ushort)((CyDropParameter)param).Selected;
                        break;
                    case "mfg_info":
                        dataBase.devParam.manufacturerStr = ((CyTextParameter)param).Text;
                        break;
                    case "usb_vend_id":
                        // VID and PID come from the parsed Value and are truncated to 16 bits.
                        dataBase.devParam.vid = (ushort)((CyTextParameter)param).Value;
                        break;
                    case "usb_prod_id":
                        dataBase.devParam.pid = (ushort)((CyTextParameter)param).Value;
                        break;
                    case "maj_ver":
                        // The byte casts keep only the low 8 bits of each selected value.
                        dataBase.tableInfo.majorVersion = (byte)((CyDropParameter)param).Selected;
                        break;
                    case "pd_3_en":
                        dataBase.devParam.pd3Enable = (byte)((CyDropParameter)param).Selected;
                        break;
                    case "svid_avl":
                        dataBase.devParam.svidAvailable = (byte)((CyDropParameter)param).Selected;
                        break;
                    case "lock_config":
                        dataBase.devParam.lockConfigure = (byte)((CyDropParameter)param).Selected;
                        break;
                }
            }
        }
    }
}
