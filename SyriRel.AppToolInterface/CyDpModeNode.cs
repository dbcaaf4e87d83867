/*
 * Copies the DP mode drop-down selections between this node and the active port's DP info. The
 * three parameters modes_supp, mux_contr and mode_trig must be present, and the preferred mode is
 * transferred only when this node has that parameter.
 */
using SyriRel.DOMObjects;

namespace SyriRel.AppToolInterface
{
    [System.Serializable]
    public class CyDpModeNode : CyConfigNode
    {
        public CyDpModeNode(CyConfigNodeXml input) : base(input)
        {
        }

        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            CyDpInfoDb dpInfo = dataBase.ActivePort().dpInfo;

            ((CyDropParameter)Parameter("modes_supp")).Selected = dpInfo.modeSupported;
            ((CyDropParameter)Parameter("mux_contr")).Selected = dpInfo.muxControl;
            ((CyDropParameter)Parameter("mode_trig")).Selected = dpInfo.modeTrigger;

            // When pref_dp_mode is absent, the stored preferred mode is neither read nor
            // overwritten.
            if (Parameter("pref_dp_mode") != null)
                ((CyDropParameter)Parameter("pref_dp_mode")).Selected = dpInfo.prefMode;
        }

        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            // Each selection is narrowed to a byte before storing.
            dataBase.ActivePort().dpInfo.modeSupported = (byte)((CyDropParameter)Parameter("modes_supp")).Selected;
            dataBase.ActivePort().dpInfo.muxControl = (byte)((CyDropParameter)Parameter("mux_contr")).Selected;
            dataBase.ActivePort().dpInfo.modeTrigger = (byte)((CyDropParameter)Parameter("mode_trig")).Selected;

            if (Parameter("pref_dp_mode") != null)
                dataBase.ActivePort().dpInfo.prefMode = (byte)((CyDropParameter)Parameter("pref_dp_mode")).Selected;
        }
    }
}
