/*
 * Edits a list of AFC source capabilities held as pairs of dropdown parameters, a "volt" entry
 * followed by a second entry. Each pair is packed into one byte, with the voltage selection in the
 * high nibble and the other selection in the low nibble. ReadFromDataXml adds one pair per stored
 * byte, and WriteToDataXml packs the pairs back and rejects two caps with the same voltage nibble.
 * Pairs are added and removed together, and names are rebuilt from the pair index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyriRel.DOMObjects;
using SyriRel.AppToolInterface.Properties;
using SyriRel.Utils;

namespace SyriRel.AppToolInterface
{
  [Serializable()]
  public class CyAfcSourceCaps : CyResizableNode2
  {
    public CyAfcSourceCaps(CyResizableNode2Xml input) : base(input) { }

    public override void SetSaveCallBack() { }

    public override void AddParameterDynamically(bool btnClick = false, bool reSelect = true)
    {
      // Appends one clone of each default parameter, so a call adds one whole pair; index / 2 gives
      // the pair number, e.g. clones at 4 and 5 are both named "... 2".
      foreach (CyDropParameter param in defaultParam)
      {
        remParams.Add(CyUtility.Clone(param));
        var index = remParams.Count - 1;
        remParams[index].name = param.name + " " + (index / 2).ToString();
        remParams[index].SetParentNode(this);
      }

      if (btnClick == true)
      {
        if (reSelect == true)
        {
          ReselectNode(new List<string>());
        }
      }
    }

    public override void RemoveParameterDynamically(int index)
    {
      // Removal is refused while at most one parameter is left.
      if (remParams.Count <= 1)
      {
        throw new InvalidOperationException("Trying to remove non-removable parameter");
      }

      remParams.RemoveAt(index);

      // After the first RemoveAt, the partner of an even index has slid down to the same index,
      // and the partner of an odd index sits just below it; e.g. with six entries, removing 3 also
      // removes 2, leaving the old 0, 1, 4 and 5.
      if (index % 2 == 0)
      {
        remParams.RemoveAt(index);
      }
      else
      {
        remParams.RemoveAt(index - 1);
      }

      // Every name is rebuilt so numbering has no gaps: i % 2 picks the default parameter for the
      // slot in the pair, and i / 2 picks the pair number, so the old entries 4 and 5 become "...
      // 1" after an earlier pair is removed.
      for (int i = 0; i < remParams.Count; i++)
      {
        remParams[i].name = defaultParam[i % 2].name + " " + (i / 2).ToString();
      }

      ReselectNode(new List<string>());
    }

    public override void ReadFromDataXml(CyConfigDataBase dataBase)
    {
      CyBatteryChrgTableDb chgData;
      if (parentNode.parentNode.parentNode.parentNode != null)
      {
        chgData = dataBase.ActivePort().typeAport.legChgCfg;
      }
      else
      {
        chgData = dataBase.ActivePort().legChgCfg;
      }
      if (chgData.nodeExist == false)
      {
        return;
      }

      int nums = chgData.AfcSrcCap.Length;
      byte[] caps = chgData.AfcSrcCap;

      // Indices i*2 and i*2+1 address the pair just appended only if remParams was empty before
      // the loop; e.g. byte 0x53 selects 5 in the first entry and 3 in the second.
      for (int i = 0; i < nums; i++)
      {
        AddParameterDynamically(false, true);
        (remParams[i * 2] as CyDropParameter).Selected = ((caps[i] & 0xF0u) >> 4);
        (remParams[i * 2 + 1] as CyDropParameter).Selected = (caps[i] & 0x0Fu);
      }
    }

    /// <summary>
    /// Compares only high nibbles, so 0x51 and 0x53 count as the same voltage.
    /// </summary>
    bool CheckForMultipleCapsWithSameVolt(byte[] caps)
    {
      for (int i = 0; i < caps.Length; i++)
      {
        for (int j = i + 1; j < caps.Length; j++)
        {
          if ((caps[i] & 0xF0) == (caps[j] & 0xF0))
          {
            return true;
          }
        }
      }

      return false;
    }

    public override void WriteToDataXml(ref CyConfigDataBase dataBase)
    {
      // A "volt" entry starts a fresh byte in the high nibble, and the following entry ORs into
      // the low nibble and closes the pair; e.g. selections 5 and 3 give 0x53. The buffer holds at
      // most 16 pairs.
      byte[] caps = new byte[16];
      byte index = 0;
      foreach (var param in remParams)
      {
        if (param.key == "volt")
        {
          caps[index] = (byte)((param as CyDropParameter).Selected << 4);
        }
        else
        {
          caps[index] |= (byte)((param as CyDropParameter).Selected);
          index++;
        }
      }

      // Trims the buffer to the number of completed pairs.
      Array.Resize(ref caps, index);

      if (CheckForMultipleCapsWithSameVolt(caps) == true)
      {
        throw new CySavingCheckFailedException(Resources.SaveErrorMultipleAfc+name);
      }

      // Uses the same ancestor test as ReadFromDataXml, so both sides target the same config node.
      if (parentNode.parentNode.parentNode.parentNode != null)
      {
        dataBase.ActivePort().typeAport.legChgCfg.AfcSrcCap = caps;
      }
      else
      {
        dataBase.ActivePort().legChgCfg.AfcSrcCap = caps;
      }
    }
  }
}
