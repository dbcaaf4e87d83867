/*
 * Carries the enable switch of the active port's type-A entry and sets the display flags of its
 * power_settings and legacy_charging child nodes. The constructor and SetSaveCallBack both attach
 * SetEnable to the enable parameter, so each save of that parameter updates both children. Reading
 * is skipped when the entry is not marked as existing. Writing marks the entry as existing before
 * the base write and stores the enable value after it.
 */
using SyriRel.DOMObjects;

namespace SyriRel.AppToolInterface
{
    public class CyTypeANode : CyConfigNode
    {
        public CyTypeANode(CyConfigNodeXml input) : base(input)
        {
            Parameter("enable")._saveCb = SetEnable;
        }

        public override void SetSaveCallBack()
        {
            Parameter("enable")._saveCb = SetEnable;
        }

        private void SetEnable()
        {
            // A selected value of 1 sets both children to "2"; any other value sets them to "1".
            bool enable = DropParam("enable").Selected == 1;
            Node("power_settings").displayable = enable ? "2" : "1";
            Node("legacy_charging").displayable = enable ? "2" : "1";
            RefreshNodeTree(new System.Collections.Generic.List<string>());
        }

        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            CyTypeAPortDb typeAPortDb = dataBase.ActivePort().typeAport;
            if (!typeAPortDb.nodeExist)
                return;

            foreach (CyConfigParameter parameter in parameters)
            {
                switch (parameter.key)
                {
                    // The stored enable value is applied through Save, and the base read follows.
                    case "enable":
                        ((CyDropParameter)parameter).Save(typeAPortDb.enable);
                        break;
                }
            }
            base.ReadFromDataXml(dataBase);
        }

        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            // The existence flag is set before the base write, and the enable value is written
            // after it returns.
            dataBase.ActivePort().typeAport.nodeExist = true;
            base.WriteToDataXml(ref dataBase);
            foreach (CyConfigParameter parameter in parameters)
            {
                switch (parameter.key)
                {
                    case "enable":
                        dataBase.ActivePort().typeAport.enable = (byte)((CyDropParameter)parameter).Selected;
                        break;
                }
            }
        }
    }
}
