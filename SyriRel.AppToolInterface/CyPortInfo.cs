/*
 * Binds a port's settings node to the port record in the configuration database, through
 * dataBase.ActivePort().portInfo. ReadFromDataXml copies each known field into the matching
 * dropdown or text parameter by key, and WriteToDataXml copies them back, narrowing values to byte
 * or ushort. Save callbacks are hooked to port_role and prod_id. The role callback locks or
 * unlocks the role fields, shows or hides the PDO and scedb_config sections, then refreshes the
 * tree and reselects. The product ID callback hands the text and the port index to the parent GUI.
 * Which record is read or written depends on the database's active port at call time, not on this
 * node.
 */
using SyriRel.DOMObjects;

namespace SyriRel.AppToolInterface
{
    /// <summary>
    /// Port settings node; the port role controls which role fields can be edited and which PDO
    /// sections are shown.
    /// </summary>
    [System.Serializable]
    public class CyPortInfo : CyConfigNode
    {
        /// <summary>
        /// The constructor and SetSaveCallBack set the same callbacks and must be kept in step.
        /// </summary>
        public CyPortInfo(CyConfigNodeXml input) : base(input)
        {
            // These two lookups have no null guard, unlike pref_role in SetPortRole, so both keys
            // must be present in every layout this node is built from.
            Parameter("port_role")._saveCb = SetPortRole;
            Parameter("prod_id")._saveCb = SavePid;
        }
        /// <summary>
        /// Binds SetPortRole and SavePid to their keys again for a node whose callbacks were not
        /// set by this constructor.
        /// </summary>
        public override void SetSaveCallBack()
        {
            Parameter("port_role")._saveCb = SetPortRole;
            Parameter("prod_id")._saveCb = SavePid;
        }

        /// <summary>
        /// The raw text is passed on, not the parsed Value, and the index comes from the parent
        /// node rather than from this node.
        /// </summary>
        private void SavePid()
        {
            // Passes the port's index so SavePid knows which port the product ID belongs to.
            ParentGui.SavePid(((CyTextParameter)Parameter("prod_id")).Text, parentNode._index);
        }

        /// <summary>
        /// Worked case, role 1: def_port_role is locked and set to 1, pref_role and rp_rd_toggle
        /// are locked and cleared to 0, source PDOs and scedb_config are shown, and sink PDOs are
        /// hidden. With role 2, all three fields stay editable, their selections are left as they
        /// are, and both PDO sections are shown.
        /// </summary>
        private void SetPortRole()
        {
            // Role 2 is the only value that keeps the role fields editable; 0 and 1 fix the role.
            uint portRole = ((CyDropParameter)Parameter("port_role")).Selected;
            Parameter("def_port_role").readOnly = portRole != 2;
            // pref_role is missing from some layouts; the empty catch lets those go on.
            try
            {
                Parameter("pref_role").readOnly = portRole != 2;
            }
            catch (System.NullReferenceException)
            {
            }

            // rp_rd_toggle has no guard here or below, so unlike pref_role it must exist in every
            // layout.
            Parameter("rp_rd_toggle").readOnly = portRole != 2;

            // Both flags start visible, and that is the result kept when the role is 2.
            bool srcDisplayable = true;
            bool snkDisplayable = true;
            // The port_role value is copied as it is into def_port_role, so role 0 selects
            // def_port_role's value 0 and role 1 its value 1.
            if (portRole != 2)
            {
                ((CyDropParameter)Parameter("def_port_role")).Selected = portRole;
                // Same guard as for readOnly above: a layout without pref_role skips this reset.
                try
                {
                    ((CyDropParameter)Parameter("pref_role")).Selected = 0;
                }
                catch (System.NullReferenceException)
                {
                }

                ((CyDropParameter)Parameter("rp_rd_toggle")).Selected = 0;
                // Role 1 shows only source PDOs and role 0 only sink PDOs; role 2 shows both.
                srcDisplayable = (portRole == 1);
                // A role value other than 0, 1 or 2 leaves both flags false, which hides both PDO
                // sections.
                snkDisplayable = (portRole == 0);

            }

            // These lookups are not guarded, so a pdo node holding both source_pdos and sink_pdos
            // must exist under the parent, unlike scedb_config below.
            parentNode.Node("pdo").Node("source_pdos").displayable = srcDisplayable ? "2" : "1";
            parentNode.Node("pdo").Node("sink_pdos").displayable = snkDisplayable ? "2" : "1";
            // scedb_config follows the source flag, so it is hidden for a sink-only port and shown
            // for roles 1 and 2.
            try
            {
                // The scedb_config node may not exist, and that case is ignored.
                parentNode.Node("scedb_config").displayable = srcDisplayable ? "2" : "1";
            }
            catch (System.NullReferenceException)
            {

            }

            // The tree is refreshed before reselecting, so the new visibility is in place when the
            // node is shown again.
            parentNode.RefreshNodeTree(new System.Collections.Generic.List<string>());
            // Reselecting comes last so the node is shown again only after its tree reflects the
            // new visibility.
            ReselectNode(new System.Collections.Generic.List<string>());

        }

        /// <summary>
        /// Walks this node's parameters and sets each one by key. A parameter whose key is not in
        /// the switch keeps its current value, and a listed field that is absent from the layout is
        /// never visited.
        /// </summary>
        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            foreach (CyConfigParameter parameter in parameters)
            {
                switch (parameter.key)
                {
                    // Unlike the other fields, prod_id and port_role, the two keys that carry save
                    // callbacks, are loaded with Save rather than by setting Text or Selected.
                    case "prod_id":
                        ((CyTextParameter)parameter).Save(dataBase.ActivePort().portInfo.pid);
                        break;
                    case "port_role":
                        ((CyDropParameter)parameter).Save(dataBase.ActivePort().portInfo.portRole);
                        break;
                    case "def_port_role":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.dfltPortRole;
                        break;
                    case "pref_role":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.trySrcEn;
                        break;
                    case "cur_level":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.curLevel;
                        break;
                    case "source_bat_conn":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.isSrcBat;
                        break;
                    case "sink_bat_conn":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.isSnkBat;
                        break;
                    case "sink_usb_susp":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.sinkUsbSuspend;
                        break;
                    case "sink_usb_comm":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.sinkUsbComm;
                        break;
                    case "rp_rd_toggle":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.rpRdToggle;
                        break;
                    case "rp_supp":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.rpSupported;
                        break;
                    case "source_ext_power":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.srcExtPwr;
                        break;
                    case "sink_ext_power":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.snkExtPwr;
                        break;
                    // vconn_cur_thresh and ec_ini_period are strings on both sides and are copied
                    // as text, with no parsing into a number.
                    case "vconn_cur_thresh":
                        ((CyTextParameter)parameter).Text = dataBase.ActivePort().portInfo.vconn_ocp_threshold;
                        break;
                    case "cab_disc_enable":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.cableDiscEn;
                        break;
                    case "dead_bat_enable":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.deadBatEn;
                        break;
                    case "error_rec_enable":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.errRecovEn;
                        break;
                    case "dr_swap_resp":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.drSwapResponse;
                        break;
                    case "pr_swap_resp":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.prSwapResponse;
                        break;
                    case "vcon_swap_resp":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.vconnSwapResponse;
                        break;
                    case "sink_give_back":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.sinkGiveBack;
                        break;
                    // The stored value is scaled up by 10 for display, e.g. a stored 45 shows as
                    // 450; the write path divides it back.
                    case "min_max_cur":
                        ((CyTextParameter)parameter).Value = (uint)(dataBase.ActivePort().portInfo.minOpCurPower * 10);
                        break;
                    case "frs_enable":
                        ((CyDropParameter)parameter).Selected = dataBase.ActivePort().portInfo.frsEnable;
                        break;
                    case "ec_ini_period":
                        ((CyTextParameter)parameter).Text = dataBase.ActivePort().portInfo.ec_init_done;
                        break;
                }
            }
        }

        /// <summary>
        /// Mirrors ReadFromDataXml key for key, but runs no validation before writing. In the
        /// default unchecked context, the byte casts keep only the low 8 bits of a selection, e.g.
        /// 258 is stored as 2.
        /// </summary>
        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            foreach (CyConfigParameter parameter in parameters)
            {
                switch (parameter.key)
                {
                    case "prod_id":
                        // A product ID above 0xFFFF keeps only its low 16 bits in an unchecked
                        // context, e.g. 0x12345 becomes 0x2345.
                        dataBase.ActivePort().portInfo.pid = (ushort)((CyTextParameter)parameter).Value;
                        break;
                    case "port_role":
                        // Writing the role here does not run SetPortRole; that happens only
                        // through the parameter's save callback.
                        dataBase.ActivePort().portInfo.portRole = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "def_port_role":
                        dataBase.ActivePort().portInfo.dfltPortRole = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "pref_role":
                        dataBase.ActivePort().portInfo.trySrcEn = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "cur_level":
                        dataBase.ActivePort().portInfo.curLevel = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "source_bat_conn":
                        dataBase.ActivePort().portInfo.isSrcBat = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "sink_bat_conn":
                        dataBase.ActivePort().portInfo.isSnkBat = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "sink_usb_susp":
                        dataBase.ActivePort().portInfo.sinkUsbSuspend = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "sink_usb_comm":
                        dataBase.ActivePort().portInfo.sinkUsbComm = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "rp_rd_toggle":
                        dataBase.ActivePort().portInfo.rpRdToggle = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "rp_supp":
                        dataBase.ActivePort().portInfo.rpSupported = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "source_ext_power":
                        dataBase.ActivePort().portInfo.srcExtPwr = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "sink_ext_power":
                        dataBase.ActivePort().portInfo.snkExtPwr = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "vconn_cur_thresh":
                        // The text is stored as typed, so anything the parameter accepted reaches
                        // the database unchanged.
                        dataBase.ActivePort().portInfo.vconn_ocp_threshold = ((CyTextParameter)parameter).Text;
                        break;
                    case "cab_disc_enable":
                        dataBase.ActivePort().portInfo.cableDiscEn = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "dead_bat_enable":
                        dataBase.ActivePort().portInfo.deadBatEn = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "error_rec_enable":
                        dataBase.ActivePort().portInfo.errRecovEn = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "dr_swap_resp":
                        dataBase.ActivePort().portInfo.drSwapResponse = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "pr_swap_resp":
                        dataBase.ActivePort().portInfo.prSwapResponse = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "vcon_swap_resp":
                        dataBase.ActivePort().portInfo.vconnSwapResponse = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "sink_give_back":
                        dataBase.ActivePort().portInfo.sinkGiveBack = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "min_max_cur":
                        // Integer division drops the remainder, e.g. 305 is stored as 30 and reads
                        // back as 300.
                        dataBase.ActivePort().portInfo.minOpCurPower = (ushort)(((CyTextParameter)parameter).Value / 10);
                        break;
                    case "frs_enable":
                        dataBase.ActivePort().portInfo.frsEnable = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "ec_ini_period":
                        dataBase.ActivePort().portInfo.ec_init_done = ((CyTextParameter)parameter).Text;
                        break;
                }
            }
        }
    }
}
