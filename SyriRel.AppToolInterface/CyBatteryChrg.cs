/*
 * Copies the four battery-charging text settings between this node's parameters and the active
 * port's battery table. Reading fills the text boxes only when the stored table is marked as
 * existing. Writing builds a new table from the current texts and puts it in place of the port's
 * table, so both methods move the same four keys.
 */
using SyriRel.DOMObjects;

namespace SyriRel.AppToolInterface
{
    public class CyBatteryChrg : CyConfigNode
    {
        public CyBatteryChrg(CyConfigNodeXml input) : base(input)
        {
        }

        public override void SetSaveCallBack()
        {
        }

        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            // If the stored table is not marked as existing, the method returns early and the
            // parameters keep the text they already hold.
            CyBatteryTableDb batteryTableDb = dataBase.ActivePort().batChgCfg;
            if (!batteryTableDb.nodeExist)
                return;

            foreach (CyConfigParameter parameter in parameters)
            {
                // Each parameter is matched by key and is assumed to be a text parameter; keys
                // outside these four are ignored.
                switch (parameter.key)
                {
                    case "batt_max_volt":
                        ((CyTextParameter)parameter).Text = batteryTableDb.max_volt;
                        break;
                    case "batt_cutoff_volt":
                        ((CyTextParameter)parameter).Text = batteryTableDb.cutoff_volt;
                        break;
                    case "batt_dschrg_en_volt":
                        ((CyTextParameter)parameter).Text = batteryTableDb.dischg_en_volt;
                        break;
                    case "batt_max_cur":
                        ((CyTextParameter)parameter).Text = batteryTableDb.max_cur;
                        break;
                }
            }
        }

        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            // A fresh table is built instead of editing the stored one, so a field whose key is
            // not among this node's parameters gets the table's default value, not its previous
            // one.
            CyBatteryTableDb batteryTableDb = new CyBatteryTableDb();
            batteryTableDb.nodeExist = true;

            foreach (CyConfigParameter parameter in parameters)
            {
                switch (parameter.key)
                {
                    case "batt_max_volt":
                        batteryTableDb.max_volt = ((CyTextParameter)parameter).Text;
                        break;
                    case "batt_cutoff_volt":
                        batteryTableDb.cutoff_volt = ((CyTextParameter)parameter).Text;
                        break;
                    case "batt_dschrg_en_volt":
                        batteryTableDb.dischg_en_volt = ((CyTextParameter)parameter).Text;
                        break;
                    case "batt_max_cur":
                        batteryTableDb.max_cur = ((CyTextParameter)parameter).Text;
                        break;
                }
            }

            // Assigning the whole object replaces the active port's previous battery table,
            // including its existence flag.
            dataBase.ActivePort().batChgCfg = batteryTableDb;
        }
    }
}
