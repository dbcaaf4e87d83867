/*
 * Moves the ra_removal_delay text to and from the active port's EMCA info. Writing also sets the
 * table's appType to 1, so saving this node changes that table-wide field.
 */
using SyriRel.DOMObjects;

namespace SyriRel.AppToolInterface
{
    [System.Serializable]
    public class CyEmcaNode : CyConfigNode
    {
        public CyEmcaNode(CyConfigNodeXml input) : base(input)
        {
        }

        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            ((CyTextParameter)Parameter("ra_removal_delay")).Text = dataBase.ActivePort().emcaInfo.ra_timeout;
        }

        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            dataBase.ActivePort().emcaInfo.ra_timeout = ((CyTextParameter)Parameter("ra_removal_delay")).Text;
            dataBase.tableInfo.appType = 1;
        }
    }
}
