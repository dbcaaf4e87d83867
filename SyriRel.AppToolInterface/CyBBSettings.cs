/*
 * Maps the active port's billboard info between the configuration database and this node's text
 * parameters, in both directions. Reading stops when the database has no billboard node. Writing
 * stops unless the node itself is displayed ("2"). Two fields depend on state set by
 * CyCcgxSetting: the serial string depends on the ser_num parameter's visibility, and the
 * container ID depends on the length of bbContainerId.
 */
using System;
using SyriRel.DOMObjects;

namespace SyriRel.AppToolInterface
{
    [Serializable]
    public class CyBBSettings : CyConfigNode
    {
        public CyBBSettings(CyConfigNodeXml input)
            : base(input)
        {

        }
        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            CyBbInfoDb info = dataBase.ActivePort().bbInfo;
            ///< Done if XML lacks BB Info node
            if (!info.nodeExist)
            {
                return;
            }
            ///< Fill value to Respective parameters for Database selected
            this.TextParam("vid").Text = parentNode.parentNode.Node("disc_ident").Node("dev_ids").TextParam("usb_vend_id").Text;
            this.TextParam("pid").Text = parentNode.parentNode.Node("disc_ident").Node("dev_ids").TextParam("usb_prod_id").Text;
            this.TextParam("mfg_string").Text = info.bbMfgString;
            this.TextParam("prod_string").Text = info.bbProdString;
            this.TextParam("ser_num").Text = info.bbSerialString;
            this.TextParam("config_string").Text = info.bbConfigString;
            this.TextParam("inf_string").Text = info.bbBillboardInfString;
            this.TextParam("hid_inf_string").Text = info.bbHidInfString;
            this.TextParam("cont_id").Text = info.bbContIdTextBoxStr;
            this.TextParam("info_string").Text = info.bbAdditionalUrlString;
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
            dataBase.ActivePort().bbInfo.bbMfgString = TextParam("mfg_string").Text;
            dataBase.ActivePort().bbInfo.bbProdString = TextParam("prod_string").Text;
            ///< Serial Num not changable for CCGX
            if (TextParam("ser_num").displayable == "2")
            {
                // ser_num is displayed as "2" only when CyCcgxSetting's bb_ser_num_set selection
                // is 2. Otherwise the stored serial string keeps its earlier value.
                dataBase.ActivePort().bbInfo.bbSerialString = TextParam("ser_num").Text;
            }
            dataBase.ActivePort().bbInfo.bbConfigString = TextParam("config_string").Text;
            dataBase.ActivePort().bbInfo.bbBillboardInfString = TextParam("inf_string").Text;
            dataBase.ActivePort().bbInfo.bbHidInfString = TextParam("hid_inf_string").Text;
            //'Only if container ID is Edit type
            if (dataBase.ActivePort().bbInfo.bbContainerId.Length == 16)
            {
                // CyCcgxSetting.WriteToDataXml stores a 16-byte bbContainerId for selection 0
                // (Edit) and an empty array for any other selection, so the typed ID is copied
                // only in the Edit case.
                dataBase.ActivePort().bbInfo.bbContIdTextBoxStr = TextParam("cont_id").Text;
            }
            dataBase.ActivePort().bbInfo.bbAdditionalUrlString = TextParam("info_string").Text;
        }
    }
}
