/*
 * Edits the active port's billboard mode settings and keeps related visibility in step with them.
 * Save callbacks on bb_type, bb_ser_num_set and bb_cont_id_set change displayable flags in three
 * places: on this node's own parameters, on the ser_num and cont_id fields of the bb_settings
 * node, and on the bb_settings and alt_modes nodes themselves. ReadFromDataXml fills only the
 * parameters currently shown. WriteToDataXml writes every parameter once the node itself is shown.
 * The container ID choice is carried through the length of bbContainerId rather than through a
 * stored flag.
 */
using System;
using SyriRel.DOMObjects;
using System.Collections.Generic;

namespace SyriRel.AppToolInterface
{
    [Serializable]
    public class CyCcgxSetting : CyConfigNode
    {
        public CyCcgxSetting(CyConfigNodeXml input)
          : base(input)
        {
            // SetSaveCallBack registers the same three callbacks again, so both places must be
            // changed together when a callback is added or altered.
            Parameter("bb_cont_id_set")._saveCb = new delSaveCb(SetContIDVisibility);
            Parameter("bb_ser_num_set")._saveCb = new delSaveCb(SetSerialVisibility);
            Parameter("bb_type")._saveCb = new delSaveCb(SetBillBoardType);
        }
        public override void SetSaveCallBack()
        {
            Parameter("bb_cont_id_set")._saveCb = new delSaveCb(SetContIDVisibility);
            Parameter("bb_ser_num_set")._saveCb = new delSaveCb(SetSerialVisibility);
            Parameter("bb_type")._saveCb = new delSaveCb(SetBillBoardType);
        }
        /// <summary>
        /// A bb_type of 0 hides the general billboard parameters (displayable "1") and any other
        /// value shows them. Only type 2 also shows the power, container ID, VCONN power and serial
        /// settings, plus the bb_settings and alt_modes nodes. For example, type 1 shows ec_present
        /// through dongle_mode but hides bb_power_set.
        /// </summary>
        private void SetBillBoardType()
        {
            uint bbType = DropParam("bb_type").Selected;
            foreach (CyConfigParameter param in this.parameters)
            {
                switch (param.key)
                {
                    case "ec_present":
                        param.displayable = bbType != 0 ? "2" : "1";
                        break;
                    case "bb_enable":
                        param.displayable = bbType != 0 ? "2" : "1";
                        break;
                    case "bb_program_supp":
                        param.displayable = bbType != 0 ? "2" : "1";
                        break;
                    case "bb_timeout":
                        param.displayable = bbType != 0 ? "2" : "1";
                        break;
                    case "dongle_mode":
                        param.displayable = bbType != 0 ? "2" : "1";
                        break;
                    case "bb_power_set":
                    case "bb_cont_id_set":
                    case "bb_vcon_power_set":
                    case "bb_ser_num_set":
                        param.displayable = bbType == 2 ? "2" : "1";
                        break;
                    default:
                        break;
                }
            }

            // A NullReferenceException from either sibling lookup is ignored, so the tree refresh
            // below still runs if a lookup fails.
            try
            {
                parentNode.Node("bb_settings").displayable = bbType == 2 ? "2" : "1";
            }
            catch (NullReferenceException) { }
            try
            {
                parentNode.Node("alt_modes").displayable = bbType == 2 ? "2" : "1";
            }
            catch (NullReferenceException) { }
            // After the flags change, the parent's node tree is refreshed and this node is
            // reselected, each call given an empty list.
            parentNode.RefreshNodeTree(new List<string>());
            ReselectNode(new List<string>());
        }
        private void SetSerialVisibility()
        {
            string serialDisplayable;
            // Only selection 2 shows the ser_num field of bb_settings. Every other selection hides
            // it with "0", which also stops CyBBSettings from writing the serial string.
            if ((Parameter("bb_ser_num_set") as CyDropParameter).Selected == 2)
            {
                serialDisplayable = "2";
            }
            else
            {
                serialDisplayable = "0";
            }
            parentNode.Node("bb_settings").Parameter("ser_num").displayable = serialDisplayable;
        }
        private void SetContIDVisibility()
        {
            string contIdDisplayable;
            // Selection 1 (read-only container ID) hides cont_id with "0", and any other selection
            // shows it with "2".
            if ((Parameter("bb_cont_id_set") as CyDropParameter).Selected == 1)
            {
                contIdDisplayable = "0";
            }
            else
            {
                contIdDisplayable = "2";
            }
            parentNode.Node("bb_settings").Parameter("cont_id").displayable = contIdDisplayable;
        }
        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            ///< Fill BillBoard device value          
            ///< Bb Info Root Node Object
            CyBbInfoDb info = dataBase.ActivePort().bbInfo;
            ///< Done if XML lacks BB Info node
            if (!info.nodeExist)
            {
                return;
            }
            ///< Fill value to Respective parameters for Database selected
            uint setContainerId = 0;
            // setContainerId stays 0 unless bbEnable is 2. In that case an empty bbContainerId
            // maps to 1 (Read-Only) and any non-empty one maps to 0 (Edit).
            if (info.bbEnable == 2)
            {
                if (info.bbContainerId.Length == 0)
                    setContainerId = 1;             ///< Selection is Read-Only
                else
                    setContainerId = 0;             ///< Selection is Edit
            }
            foreach (CyConfigParameter param in this.parameters)
            {
                // Hidden parameters keep their current values, so the visibility set by the
                // callbacks decides which stored fields get loaded.
                if (param.displayable != "2")
                {
                    continue;
                }
                switch (param.key)
                {
                    // bb_type, bb_cont_id_set and bb_ser_num_set are set through Save rather than
                    // Selected. These are the three parameters that have save callbacks
                    // registered.
                    case "bb_type":
                        (param as CyDropParameter).Save(info.bbEnable);
                        break;
                    case "ec_present":
                        (param as CyDropParameter).Selected = info.bbEcPresent;
                        break;
                    case "bb_enable":
                        (param as CyDropParameter).Selected = info.bbAlwaysOn;
                        break;
                    case "bb_program_supp":
                        (param as CyDropParameter).Selected = info.bbHidEnable;
                        break;
                    case "bb_timeout":
                        (param as CyTextParameter).Value = info.bbTimeout;
                        break;
                    case "dongle_mode":
                        (param as CyDropParameter).Selected = info.dongleModes;
                        break;
                    case "bb_power_set":
                        (param as CyDropParameter).Selected = info.bbBusPower;
                        break;
                    case "bb_cont_id_set":
                        (param as CyDropParameter).Save(setContainerId);
                        break;
                    case "bb_vcon_power_set":
                        (param as CyDropParameter).Selected = info.bbVconnPower;
                        break;
                    case "bb_ser_num_set":
                        (param as CyDropParameter).Save(info.serialStringSetting);
                        break;
                    default:
                        break;
                }
            }
        }
        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            ///< Verify BB Info node display status
            if (displayable != "2")
            {
                return;
            }
            ///< Write BB Node Info to  XML base class
            dataBase.ActivePort().bbInfo.nodeExist = true;
            // Unlike reading, every parameter is written here whatever its own displayable flag,
            // once the node itself is shown.
            foreach (CyConfigParameter param in this.parameters)
            {
                switch (param.key)
                {
                    case "bb_type":
                        dataBase.ActivePort().bbInfo.bbEnable = (byte)(param as CyDropParameter).Selected;
                        break;
                    case "ec_present":
                        dataBase.ActivePort().bbInfo.bbEcPresent = (byte)(param as CyDropParameter).Selected;
                        break;
                    case "bb_enable":
                        dataBase.ActivePort().bbInfo.bbAlwaysOn = (byte)(param as CyDropParameter).Selected;
                        break;
                    case "bb_program_supp":
                        dataBase.ActivePort().bbInfo.bbHidEnable = (byte)(param as CyDropParameter).Selected;
                        break;
                    case "bb_timeout":
                        dataBase.ActivePort().bbInfo.timeout = (param as CyTextParameter).Text;
                        break;
                    case "dongle_mode":
                        dataBase.ActivePort().bbInfo.dongleModes = (byte)(param as CyDropParameter).Selected;
                        break;
                    case "bb_power_set":
                        dataBase.ActivePort().bbInfo.bbBusPower = (byte)(param as CyDropParameter).Selected;
                        break;
                    case "bb_cont_id_set":
                        // Selection 0 (Edit) stores a zero-filled 16-byte container ID, and any
                        // other selection stores an empty array. On reading with bbEnable 2, an
                        // empty array turns back into selection 1. CyBBSettings copies the typed
                        // ID only when the length is 16.
                        if ((param as CyDropParameter).Selected == 0)
                        {
                            dataBase.ActivePort().bbInfo.bbContainerId = new byte[16];
                        }
                        else
                        {
                            dataBase.ActivePort().bbInfo.bbContainerId = new byte[0];
                        }
                        break;
                    case "bb_vcon_power_set":
                        dataBase.ActivePort().bbInfo.bbVconnPower = (byte)(param as CyDropParameter).Selected;
                        break;
                    case "bb_ser_num_set":
                        dataBase.ActivePort().bbInfo.serialStringSetting = (byte)(param as CyDropParameter).Selected;
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
