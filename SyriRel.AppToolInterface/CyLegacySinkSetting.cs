/*
 * Maps two dropdowns to bits of the active port's legacy charging SinkSettings byte: bit 0 for
 * "bc_12_en" and bit 1 for "apple_en". Reading leaves the parameters as they are when the config
 * node is not marked present, and writing marks it present.
 */
using System;
using SyriRel.DOMObjects;
using SyriRel.AppToolInterface.Properties;
using SyriRel.Utils;

namespace SyriRel.AppToolInterface
{
  [Serializable()]
  public class CyLegacySinkSetting : CyConfigNode
  {
    public CyLegacySinkSetting(CyConfigNodeXml input) : base(input) { }

    public override void SetSaveCallBack() {}

    public override void ReadFromDataXml(CyConfigDataBase dataBase)
    {
      CyBatteryChrgTableDb chgNode = dataBase.ActivePort().legChgCfg;

      if (chgNode.nodeExist == false)
      {
        return;
      }

      foreach (CyConfigParameter param in parameters)
      {
        switch (param.key)
        {
          case "bc_12_en":
            (param as CyDropParameter).Selected = (uint)(chgNode.SinkSettings & 0x01);
            break;

          case "apple_en":
            (param as CyDropParameter).Selected = (uint)((chgNode.SinkSettings & 0x02) >> 1);
            break;
        }
      }
    }

    public override void WriteToDataXml(ref CyConfigDataBase dataBase)
    {
      CyBatteryChrgTableDb chgNode = dataBase.ActivePort().legChgCfg;
      chgNode.nodeExist = true;

      foreach (CyConfigParameter param in parameters)
      {
        switch (param.key)
        {
          // The "bc_12_en" case assigns the whole byte, while "apple_en" ORs in bit 1, so the
          // result is right only if "bc_12_en" comes first in parameters; e.g. selections 1 and 1
          // give 0x03.
          case "bc_12_en":
            chgNode.SinkSettings = (byte)(param as CyDropParameter).Selected;
            break;

          case "apple_en":
            chgNode.SinkSettings |= (byte)((param as CyDropParameter).Selected << 1);
            break;
        }
      }
    }
  }
}
