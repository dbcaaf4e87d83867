/*
 * Transfers power settings between this node's parameters and one of two power configuration
 * records of the active port. The record is chosen by whether this node's parent has a parent of
 * its own: if it does, the record under the port's type-A entry is used, otherwise the port's own
 * record. Reading is skipped when the chosen record is not marked as existing. Writing builds a
 * new record marked as existing and replaces the chosen one.
 */
using SyriRel.DOMObjects;

namespace SyriRel.AppToolInterface
{
    public class CyPowerSettings : CyConfigNode
    {
        public CyPowerSettings(CyConfigNodeXml input) : base(input)
        {
        }

        public override void SetSaveCallBack()
        {
        }

        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            CyPowerConfigDb powerConfigDb;

            // WriteToDataXml uses the same parent test, so a node always reads and writes the same
            // record.
            if (parentNode.parentNode != null) //if parent node is typeAPort
            {
                powerConfigDb = dataBase.ActivePort().typeAport.powerCfg;
            }
            else
            {
                powerConfigDb = dataBase.ActivePort().powerCfg;
            }

            // The early return leaves every parameter at its current value.
            if(!powerConfigDb.nodeExist)
                return;

            foreach (CyConfigParameter parameter in parameters)
            {
                switch (parameter.key)
                {
                    // The feedback type is a drop-down selection; the other five keys are text
                    // values.
                    case "feedback_type":
                        ((CyDropParameter)parameter).Selected = powerConfigDb.FeedbackType;
                        break;
                    case "vbus_min_volt":
                        ((CyTextParameter)parameter).Text = powerConfigDb.vbus_min_volt;
                        break;
                    case "vbus_max_volt":
                        ((CyTextParameter)parameter).Text = powerConfigDb.vbus_max_volt;
                        break;
                    case "vbus_dflt_volt":
                        ((CyTextParameter)parameter).Text = powerConfigDb.vbus_dflt_volt;
                        break;
                    case "feedback_r1":
                        ((CyTextParameter)parameter).Text = powerConfigDb.fb_ctrl_r1;
                        break;
                    case "feedback_r2":
                        ((CyTextParameter)parameter).Text = powerConfigDb.fb_ctrl_r2;
                        break;
                }
            }
        }

        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            // A new record is built, so any key missing from this node's parameters leaves its
            // field at the default value.
            CyPowerConfigDb powerConfigDb = new CyPowerConfigDb();
            powerConfigDb.nodeExist = true;

            foreach (CyConfigParameter parameter in parameters)
            {
                switch (parameter.key)
                {
                    case "feedback_type":
                        // The selection is cut to a byte when stored.
                        powerConfigDb.FeedbackType = (byte)((CyDropParameter)parameter).Selected;
                        break;
                    case "vbus_min_volt":
                        powerConfigDb.vbus_min_volt = ((CyTextParameter)parameter).Text;
                        break;
                    case "vbus_max_volt":
                        powerConfigDb.vbus_max_volt = ((CyTextParameter)parameter).Text;
                        break;
                    case "vbus_dflt_volt":
                        powerConfigDb.vbus_dflt_volt = ((CyTextParameter)parameter).Text;
                        break;
                    case "feedback_r1":
                        powerConfigDb.fb_ctrl_r1 = ((CyTextParameter)parameter).Text;
                        break;
                    case "feedback_r2":
                        powerConfigDb.fb_ctrl_r2 = ((CyTextParameter)parameter).Text;
                        break;
                }
            }

            // Writing into the type-A entry also marks that entry as existing, not only its power
            // record.
            if (parentNode.parentNode != null) //if parent node is typeAPort
            {
                dataBase.ActivePort().typeAport.nodeExist = true;
                dataBase.ActivePort().typeAport.powerCfg = powerConfigDb;
            }
            else
            {
                dataBase.ActivePort().powerCfg = powerConfigDb;
            }

        }
    }
}
