/*
 * Maps Discover Identity settings in the configuration tree to and from the active port's
 * discoverIdResponse words. CyDiscoverIdentity resets the response to four words and sets word 0.
 * CyDeviceId packs words 1 to 3. CyCableVdo and CyAmaVdo both decode word 4, and when displayable
 * is "2" they grow the response to five words and write it. Reading decodes fields with ExtractBit
 * and writing rebuilds them with shifts; for every field here, the write shift equals 31 minus the
 * last position the field is read from. CyDeviceId's save callback decides whether the ama_vdo
 * node is displayable.
 */
using SyriRel.Utils;
using SyriRel.DOMObjects;
using System;
using System.Collections.Generic;

namespace SyriRel.AppToolInterface
{
    #region Discover Identity
    /* when discover Identity received it sets identity response of active port to default value as per 4.51.9. 
     * Its set to be same as 0x29 data objects with product type UFP - hubs in current hardware.
     */
    [Serializable]
    public class CyDiscoverIdentity : CyConfigNode
    {
        public CyDiscoverIdentity(CyConfigNodeXml input) : base(input)
        {

        }

        /// <summary>
        /// Replaces any earlier response with a single 4-word entry whose other words start at
        /// zero, sets the fixed word 0, then runs the base write. CyDeviceId writes words 1 to 3 by
        /// index and the VDO nodes resize this entry, so the array has to exist first.
        /// </summary>
        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            dataBase.ActivePort().vdmInfo.discoverIdResponse = new uint[1][];
            dataBase.ActivePort().vdmInfo.discoverIdResponse[0] = new uint[4];
            dataBase.ActivePort().vdmInfo.discoverIdResponse[0][0] = 0xFF008041u;  // 4.51.9 Header, all endiance are big in api. 

            base.WriteToDataXml(ref dataBase);
        }
    }
    #endregion

    #region Device Id
    [Serializable]
    public class CyDeviceId : CyConfigNode
    {
        public CyDeviceId(CyConfigNodeXml input) : base(input)
        {
            // _saveCb is not serialized and is null after deserialization, so the callback is
            // attached here and again in SetSaveCallBack.
            Parameter("prod_type_ufp")._saveCb = MakeAmaVDOEnable;
        }

        public override void SetSaveCallBack()
        {
            Parameter("prod_type_ufp")._saveCb = MakeAmaVDOEnable;
        }

        /// <summary>
        /// Product type UFP value 5 makes ama_vdo displayable "2" and any other value makes it "1".
        /// This matters because CyAmaVdo.WriteToDataXml only writes word 4 when displayable is "2".
        /// The tree refresh and reselect run even when ama_vdo is absent.
        /// </summary>
        private void MakeAmaVDOEnable()
        {
            string enable = "1";
            if (DropParam("prod_type_ufp").Selected == 5)
            {
                enable = "2";
            }
            try
            {
                parentNode.Node("ama_vdo").displayable = enable;
            }
            catch (Exception)
            {
                // SKIP IF NOT PRESENT, ZENDABEX NATIVE CONFIGURATION DOES NOT HAVE ALT MODE
            }
            parentNode.RefreshNodeTree(new List<string>());
            ReselectNode(new List<string>());
        }

        /// <summary>
        /// Leaves every parameter unchanged when vdmInfo.didPresent is false; otherwise words 1 to
        /// 3 of the first response entry must exist.
        /// </summary>
        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            CyVdmInfoDb vdmInfo = dataBase.ActivePort().vdmInfo;
            
            if (!vdmInfo.didPresent)
            {
                return;
            }
            uint idHeader = vdmInfo.discoverIdResponse[0][1];
            uint certStdVidResp = vdmInfo.discoverIdResponse[0][2];
            uint prodTypePidResp = vdmInfo.discoverIdResponse[0][3];

            // vid and pid feed only the ParentGui checks below; neither is assigned to a parameter
            // here.
            uint vid = ExtractBit(idHeader, 16, 31);
            uint pid = ExtractBit(prodTypePidResp, 0, 15);

            //ErrorChecking
            ParentGui.CheckVid(vid);
            ParentGui.CheckPid(pid, dataBase);

            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    case "usb_host_supp":
                        (param as CyDropParameter).Selected = ExtractBit(idHeader, 0, 0);
                        break;
                    case "usb_dev_supp":
                        (param as CyDropParameter).Selected = ExtractBit(idHeader, 1, 1);
                        break;
                    case "modal_op_supp":
                        (param as CyDropParameter).Selected = ExtractBit(idHeader, 5, 5);
                        break;
                    // Uses Save rather than Selected so that MakeAmaVDOEnable runs and ama_vdo's
                    // visibility follows the product type just read.
                    case "prod_type_ufp":
                        (param as CyDropParameter).Save(ExtractBit(idHeader, 2, 4));
                        break;
                    case "prod_type_dfp":
                        (param as CyDropParameter).Selected = ExtractBit(idHeader, 6, 8);
                        break;
                    // The whole of word 2 goes into this parameter, with no bit extraction.
                    case "usb_if_comp_id":
                        (param as CyTextParameter).Value = certStdVidResp;
                        break;
                    case "bcd_dev":
                        (param as CyTextParameter).Value = ExtractBit(prodTypePidResp, 16, 31);
                        break;
                }
            }
        }

        /// <summary>
        /// Both words start at zero and each field is ORed in, so a field with no matching
        /// parameter leaves its bits zero. Example: usb_host_supp 1 and prod_type_ufp 5 give
        /// 0x80000000 | 5&lt;&lt;27 = 0xA8000000.
        /// </summary>
        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            uint idHeader = 0;
            uint prodTypePid = 0;
            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    case "usb_host_supp":
                        idHeader |= (param as CyDropParameter).Selected << 31;
                        break;
                    case "usb_dev_supp":
                        idHeader |= (param as CyDropParameter).Selected << 30;
                        break;
                    case "modal_op_supp":
                        idHeader |= (param as CyDropParameter).Selected << 26;
                        break;
                    case "prod_type_ufp":
                        idHeader |= (param as CyDropParameter).Selected << 27;
                        break;
                    case "prod_type_dfp":
                        idHeader |= (param as CyDropParameter).Selected << 23;
                        break;
                    // Unshifted, which fits the 31-minus rule for the 16..31 positions vid is read
                    // from.
                    case "usb_vend_id":
                        idHeader |= (param as CyTextParameter).Value;
                        break;
                    case "usb_if_comp_id":
                        // Word 2 is written directly inside the loop, so discoverIdResponse[0]
                        // must already have at least three entries.
                        dataBase.ActivePort().vdmInfo.discoverIdResponse[0][2] = (param as CyTextParameter).Value;
                        break;
                    case "usb_prod_id":
                        // Shifted into the upper half, matching the 0..15 positions pid is read
                        // from.
                        prodTypePid |= (param as CyTextParameter).Value << 16;
                        break;
                    case "bcd_dev":
                        prodTypePid |= (param as CyTextParameter).Value;
                        break;
                }
            }
            // Words 1 and 3 are stored only after the loop, replacing whatever they held.
            dataBase.ActivePort().vdmInfo.discoverIdResponse[0][1] = idHeader;
            dataBase.ActivePort().vdmInfo.discoverIdResponse[0][3] = prodTypePid;
        }
    }
    #endregion
    #region Cable VDO
    [Serializable]
    public class CyCableVdo : CyConfigNode
    {
        public CyCableVdo(CyConfigNodeXml input) : base(input)
        {
        }
        /// <summary>
        /// Decodes word 4 only when Discover Identity data is present and the response has a fifth
        /// word; otherwise the parameters keep their current values.
        /// </summary>
        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            CyVdmInfoDb vdmInfo = dataBase.ActivePort().vdmInfo;
            
            if (!vdmInfo.didPresent)
            {
                return;
            }
            if (vdmInfo.discoverIdResponse[0].Length < 5)
            {
                return;
            }
            // hw_version and fw_version are assigned as hex strings through the Text setter, so a
            // field value of 0xA becomes "A".
            uint cableVdo = vdmInfo.discoverIdResponse[0][4];
            (Parameter("hw_version") as CyTextParameter).Text = ExtractBit(cableVdo, 0, 3).ToString("X");
            (Parameter("fw_version") as CyTextParameter).Text = ExtractBit(cableVdo, 4, 7).ToString("X");
            (Parameter("cable_type") as CyDropParameter).Selected = ExtractBit(cableVdo, 12, 13);
            (Parameter("conn_type") as CyDropParameter).Selected = ExtractBit(cableVdo, 14, 14);
            (Parameter("cable_latency") as CyDropParameter).Selected = ExtractBit(cableVdo, 15, 18);
            (Parameter("termin_type") as CyDropParameter).Selected = ExtractBit(cableVdo, 19, 20);
            (Parameter("sstx1_supp") as CyDropParameter).Selected = ExtractBit(cableVdo, 21, 21);
            (Parameter("sstx2_supp") as CyDropParameter).Selected = ExtractBit(cableVdo, 22, 22);
            (Parameter("ssrx1_supp") as CyDropParameter).Selected = ExtractBit(cableVdo, 23, 23);
            (Parameter("ssrx2_supp") as CyDropParameter).Selected = ExtractBit(cableVdo, 24, 24);
            (Parameter("vbus_cur_cap") as CyDropParameter).Selected = ExtractBit(cableVdo, 25, 26);
            (Parameter("vbus_thro_cable") as CyDropParameter).Selected = ExtractBit(cableVdo, 27, 27);
            (Parameter("sop_dp_contr") as CyDropParameter).Selected = ExtractBit(cableVdo, 28, 28);
            (Parameter("usb_version") as CyDropParameter).Selected = ExtractBit(cableVdo, 29, 31);
        }
        /// <summary>
        /// Writes nothing unless displayable is "2". Example: hw_version 0xA contributes 0xA
        /// &lt;&lt; 28 = 0xA0000000 to word 4.
        /// </summary>
        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            if (displayable != "2")
            {
                return;
            }
            // Array.Resize keeps the existing words and adds a zero fifth word to a 4-word entry.
            // CyAmaVdo writes the same word 4, so if both nodes are displayable "2", whichever
            // writes last sets it.
            System.Array.Resize(ref dataBase.ActivePort().vdmInfo.discoverIdResponse[0], 5);
            uint cableVdo = 0;
            cableVdo |= (Parameter("hw_version") as CyTextParameter).Value<<28;
            cableVdo |= (Parameter("fw_version") as CyTextParameter).Value<<24;
            cableVdo |= (Parameter("cable_type") as CyDropParameter).Selected<<18;
            cableVdo |= (Parameter("conn_type") as CyDropParameter).Selected<<17;
            cableVdo |= (Parameter("cable_latency") as CyDropParameter).Selected << 13;
            cableVdo |= (Parameter("termin_type") as CyDropParameter).Selected << 11;
            cableVdo |= (Parameter("sstx1_supp") as CyDropParameter).Selected << 10;
            cableVdo |= (Parameter("sstx2_supp") as CyDropParameter).Selected<<9;
            cableVdo |= (Parameter("ssrx1_supp") as CyDropParameter).Selected<<8;
            cableVdo |= (Parameter("ssrx2_supp") as CyDropParameter).Selected<<7;
            cableVdo |= (Parameter("vbus_cur_cap") as CyDropParameter).Selected<<5;
            cableVdo |= (Parameter("vbus_thro_cable") as CyDropParameter).Selected<<4;
            cableVdo |= (Parameter("sop_dp_contr") as CyDropParameter).Selected<<3;
            cableVdo |= (Parameter("usb_version") as CyDropParameter).Selected;
            dataBase.ActivePort().vdmInfo.discoverIdResponse[0][4] = cableVdo;
        }
    }

    #endregion
    #region AMA VDO
    [Serializable]
    public class CyAmaVdo : CyConfigNode
    {
        public CyAmaVdo(CyConfigNodeXml input) : base(input)
        {
        }
        /// <summary>
        /// Uses the same guards as CyCableVdo; here hw_version and fw_version are set through Value
        /// rather than as hex Text.
        /// </summary>
        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            CyVdmInfoDb vdmInfo = dataBase.ActivePort().vdmInfo;
		
            if (!vdmInfo.didPresent)
            {
                return;
            }
            if (vdmInfo.discoverIdResponse[0].Length < 5)
            {
                return;
            }
            uint amaVdo = vdmInfo.discoverIdResponse[0][4];
            (Parameter("hw_version") as CyTextParameter).Value = ExtractBit(amaVdo, 0, 3);
            (Parameter("fw_version") as CyTextParameter).Value = ExtractBit(amaVdo, 4, 7);
            (Parameter("sstx1_supp") as CyDropParameter).Selected = ExtractBit(amaVdo, 20, 20);
            (Parameter("sstx2_supp") as CyDropParameter).Selected = ExtractBit(amaVdo, 21, 21);
            (Parameter("ssrx1_supp") as CyDropParameter).Selected = ExtractBit(amaVdo, 22, 22);
            (Parameter("ssrx2_supp") as CyDropParameter).Selected = ExtractBit(amaVdo, 23, 23);
            (Parameter("vconn_power") as CyDropParameter).Selected = ExtractBit(amaVdo, 24, 26);
            (Parameter("vconn_reqd") as CyDropParameter).Selected = ExtractBit(amaVdo, 27, 27);
            (Parameter("vbus_reqd") as CyDropParameter).Selected = ExtractBit(amaVdo, 28, 28);
            (Parameter("usb_version") as CyDropParameter).Selected = ExtractBit(amaVdo, 29, 31);
        }
        /// <summary>
        /// Writes only when displayable is "2", which MakeAmaVDOEnable sets for product type UFP
        /// value 5; otherwise word 4 is left as it is.
        /// </summary>
        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            if (displayable != "2")
            {
                return;
            }
            // Resized as in CyCableVdo so that index 4 exists before it is assigned.
            System.Array.Resize(ref dataBase.ActivePort().vdmInfo.discoverIdResponse[0], 5);
            uint amaVdo = 0;
            amaVdo |= (Parameter("hw_version") as CyTextParameter).Value << 28;
            amaVdo |= (Parameter("fw_version") as CyTextParameter).Value << 24;
            amaVdo |= (Parameter("sstx1_supp") as CyDropParameter).Selected << 11;
            amaVdo |= (Parameter("sstx2_supp") as CyDropParameter).Selected << 10;
            amaVdo |= (Parameter("ssrx1_supp") as CyDropParameter).Selected << 9;
            amaVdo |= (Parameter("ssrx2_supp") as CyDropParameter).Selected << 8;
            amaVdo |= (Parameter("vconn_power") as CyDropParameter).Selected << 5;
            amaVdo |= (Parameter("vconn_reqd") as CyDropParameter).Selected << 4;
            amaVdo |= (Parameter("vbus_reqd") as CyDropParameter).Selected << 3;
            amaVdo |= (Parameter("usb_version") as CyDropParameter).Selected;
            dataBase.ActivePort().vdmInfo.discoverIdResponse[0][4] = amaVdo;

        }
    }
    #endregion
}
