/*
 * Edits legacy source charging options and packs them into the SourceSetting byte: bits 0–1 hold
 * the mode, bit 2 qc_en, bit 3 afc_en and bit 4 qc_4_en. QcSrcType and AppleSrcId are stored
 * alongside. Save callbacks on "chg_mode", "qc_en" and "afc_en" show or hide dependent parameters
 * and the "afc_src_caps" child node, using displayable "2" and "1". Both read and write use the
 * typeAport config when the great-grandparent node exists.
 */
using System;
using System.Collections.Generic;
using SyriRel.DOMObjects;
using SyriRel.AppToolInterface.Properties;
using SyriRel.Utils;

namespace SyriRel.AppToolInterface
{
  [Serializable()]
  public class CyLegacySourceSetting : CyConfigNode
  {
    /// <summary>
    /// The same three callbacks are set here and in SetSaveCallBack, so the two lists must stay in
    /// step.
    /// </summary>
    public CyLegacySourceSetting(CyConfigNodeXml input) : base(input)
    {
      Parameter("chg_mode")._saveCb = SetChgMode;
      Parameter("qc_en")._saveCb = SetQcEnable;
      Parameter("afc_en")._saveCb = SetAfcSrcCapEnable;
    }

    public override void SetSaveCallBack()
    {
      Parameter("chg_mode")._saveCb = SetChgMode;
      Parameter("qc_en")._saveCb = SetQcEnable;
      Parameter("afc_en")._saveCb = SetAfcSrcCapEnable;
    }

    private void SetChgMode()
    {
      uint chgMode = DropParam("chg_mode").Selected;
      uint qcEn = DropParam("qc_en").Selected;

      foreach (CyConfigParameter param in parameters)
      {
        switch (param.key)
        {
          case "qc_en":
            (param as CyDropParameter).displayable = ((chgMode & 0x01) != 0 /* Quick Charge*/) ? "2" : "1";
            break;

          case "qc_src_type":
            (param as CyDropParameter).displayable = ((chgMode & 0x01) * qcEn != 0 /* Quick Charge Enabled*/) ? "2" : "1";
            break;

          case "qc_4_en":
            (param as CyDropParameter).displayable = ((chgMode & 0x01) * qcEn != 0 /* Quick Charge Enabled*/) ? "2" : "1";
            break;

          case "afc_en":
            (param as CyDropParameter).displayable = ((chgMode & 0x01) != 0 /* Quick Charge Enabled*/) ? "2" : "1";
            break;

          case "apple_src_id":
            (param as CyDropParameter).displayable = ((chgMode & 0x02) != 0 /* Apple Charging enabled */) ? "2" : "1";
            break;

          case "appl_24_en":
            (param as CyDropParameter).displayable = ((chgMode & 0x01) != 0) ? "2" : "1";
            break;
        }
      }

      // With bit 0 clear, the AFC caps node is hidden outright; otherwise SetAfcSrcCapEnable
      // decides from afc_en. Both paths refresh the parent tree and reselect this node.
      if ((chgMode & 0x01) == 0)
      {
        Node("afc_src_caps").displayable = "1";
        parentNode.RefreshNodeTree(new List<string>());
        ReselectNode(new List<string>());
      }
      else
      {
        SetAfcSrcCapEnable();
      }
    }

    private void SetQcEnable()
    {
      uint quickEn = 0;
      // This test compares the whole mode value with 1, unlike the bit 0 test in SetChgMode.
      if (DropParam("chg_mode").Selected == 0x01/* QC Enabled*/)
      {
        quickEn = DropParam("qc_en").Selected;
      }

      Parameter("qc_src_type").displayable = (quickEn == 0x01) ? "2" : "1";
      // "qc_4_en" may not exist on this node, so it is only updated when present.
      if (Parameter("qc_4_en") != null)
      {
        Parameter("qc_4_en").displayable = (quickEn == 0x01) ? "2" : "1";
      }
      ReselectNode(null);
    }

    private void SetAfcSrcCapEnable()
    {
      uint afcEn = 0;
      if (DropParam("chg_mode").Selected == 0x01/* QC Enabled*/)
      {
        afcEn = DropParam("afc_en").Selected;
      }

      Node("afc_src_caps").displayable = (afcEn == 0x01) ? "2" : "1";
      parentNode.RefreshNodeTree(new List<string>());
      ReselectNode(new List<string>());
    }

    public override void ReadFromDataXml(CyConfigDataBase dataBase)
    {
      CyBatteryChrgTableDb chgNode;

      if (parentNode.parentNode.parentNode != null)
      {
        chgNode = dataBase.ActivePort().typeAport.legChgCfg;
      }
      else
      {
        chgNode = dataBase.ActivePort().legChgCfg;
      }

      if (chgNode.nodeExist == false)
      {
        return;
      }


      UInt32 aplEn = 0;
      foreach (CyConfigParameter param in parameters)
      {
        switch (param.key)
        {
          case "chg_mode":
            // A stored mode of 3 is shown as mode 1 with appl_24_en set; e.g. SourceSetting 0x0B
            // gives chg_mode 1, afc_en 1 and aplEn 1. This relies on "chg_mode" coming before
            // "appl_24_en" in parameters.
            if ((chgNode.SourceSetting & 0x3) == 0x3)
            {
              (param as CyDropParameter).Save(1);
              aplEn = 1;
            }
            else
            {
              (param as CyDropParameter).Save((uint)(chgNode.SourceSetting & 0x3));
            }
            break;

          case "qc_en":
            (param as CyDropParameter).Save((uint)((chgNode.SourceSetting & 0x4) >> 2));
            break;

          case "qc_src_type":
            (param as CyDropParameter).Selected = chgNode.QcSrcType;
            break;

          case "qc_4_en":
            (param as CyDropParameter).Save((uint)((chgNode.SourceSetting & 0x10) >> 4));
            break;

          case "afc_en":
            (param as CyDropParameter).Save((uint)((chgNode.SourceSetting & 0x8) >> 3));
            break;

          case "apple_src_id":
            (param as CyDropParameter).Selected = chgNode.AppleSrcId;
            break;

          case "appl_24_en":
            (param as CyDropParameter).Selected = aplEn;
            break;
        }
      }

      // The base read runs after this node's own fields are filled.
      base.ReadFromDataXml(dataBase);
    }

    public override void WriteToDataXml(ref CyConfigDataBase dataBase)
    {
      CyBatteryChrgTableDb chgNode;

      if (parentNode.parentNode.parentNode != null)
      {
        // On the typeAport path, the typeAport node is also marked present.
        dataBase.ActivePort().typeAport.nodeExist = true;
        chgNode = dataBase.ActivePort().typeAport.legChgCfg;
      }
      else
      {
        chgNode = dataBase.ActivePort().legChgCfg;
      }

      chgNode.nodeExist = true;

      foreach (CyConfigParameter param in parameters)
      {
        switch (param.key)
        {
          case "chg_mode":
            // "chg_mode" assigns the byte and the other cases OR into it, so "chg_mode" must be
            // visited first.
            chgNode.SourceSetting = (byte)(param as CyDropParameter).Selected;
            break;

          case "qc_en":
            chgNode.SourceSetting |= (byte)((param as CyDropParameter).Selected << 2);
            break;

          case "qc_4_en":
            chgNode.SourceSetting |= (byte)((param as CyDropParameter).Selected << 4);
            break;

          case "afc_en":
            chgNode.SourceSetting |= (byte)((param as CyDropParameter).Selected << 3);
            break;

          case "apple_src_id":
            chgNode.AppleSrcId = (byte)(param as CyDropParameter).Selected;
            break;

          case "qc_src_type":
            chgNode.QcSrcType = (byte)(param as CyDropParameter).Selected;
            break;

          case "appl_24_en":
            // Only a visible and selected appl_24_en sets bit 1 and forces AppleSrcId to 2,
            // overriding apple_src_id. Mode 1 plus this option gives bits 0x03, which reads back
            // as described above.
            if (((param as CyDropParameter).displayable == "2")&&((param as CyDropParameter).Selected== 1))
            {
              chgNode.SourceSetting |= 0x02;
              chgNode.AppleSrcId = 2;
            }
            break;
        }
      }

      base.WriteToDataXml(ref dataBase);
    }
  }
}
