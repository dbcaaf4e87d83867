/*
 * Represents one source or sink PDO as a set of parameters and converts them to and from a 32-bit
 * word at _index in the active port's srcPdo or sinkPdo array. Sinks also carry a
 * sinkMinMaxCurrent entry, and both sides carry a bit in the default PDO mask. The "type"
 * selection decides which parameters are shown, and only shown parameters are read or written.
 * Callbacks keep the min and max voltage limits from crossing and lock tagged fields of fixed
 * PDOs. The parent node calls PdoType, GetVoltage, Enabled and CheckEqual to sort the PDOs and
 * check them for duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyriRel.DOMObjects;
using SyriRel.Utils;

namespace SyriRel.AppToolInterface
{
  [Serializable()]
  public class CyPdoNode : CyConfigNode
  {
    public CyPdoNode(CyConfigNodeXml input) : base (input)
    {
      Parameter("type")._saveCb = SelectPdoType;
      Parameter("volt")._saveCb = SetPdoParamReadOnly;
      Parameter("max_volt")._saveCb = ResetMinVoltageRange;
      Parameter("min_volt")._saveCb = ResetMaxVoltageRange;
    }

    public override void SetSaveCallBack()
    {
      Parameter("type")._saveCb = SelectPdoType;
      Parameter("volt")._saveCb = SetPdoParamReadOnly;
      Parameter("max_volt")._saveCb = ResetMinVoltageRange;
      Parameter("min_volt")._saveCb = ResetMaxVoltageRange;
    }

    private void SelectPdoType()
    {
      if ((key != "source_pdo") && (key != "sink_pdo"))
      {
        //error
        throw new InvalidOperationException("Pdo function called for non pdo node:" + key);
      }

      uint pdoType = (Parameter("type") as CyDropParameter).Selected;
      foreach (var param in parameters)
      {
        if ((param.key == "type")||(param.key == "enable"))
        {
          continue;
        }

        // A parameter is shown when its tag contains the type plus 11; e.g. type 0 looks for "11"
        // and type 3 for "14".
        if(param.tag.Contains((pdoType+11).ToString()))
        {
          param.displayable = "2";
        }
        else
        {
          param.displayable = "1";
        }
      }
      ReselectNode(new List<string>());
    }

    public UInt32 PdoType()
    {
      return (Parameter("type") as CyDropParameter).Selected;
    }

    /// <summary>
    /// Returns the voltage used for sorting and comparing: volt for type 0, max_volt for type 3,
    /// and min_volt for any other type.
    /// </summary>
    public UInt32 GetVoltage()
    {
      if (PdoType() == 0)
      {
        return (Parameter("volt") as CyTextParameter).Value;
      }
      else if (PdoType() == 3)
      {
        return (Parameter("max_volt") as CyTextParameter).Value;
      }
      else
      {
        return (Parameter("min_volt") as CyTextParameter).Value;
      }
    }

    public bool Enabled()
    {
      return (Parameter("enable") as CyCheckParameter).check;
    }

    public bool CheckEqual(CyPdoNode other)
    {
      // Type and the GetVoltage value must match before the remaining range end is compared.
      if (this.PdoType() != other.PdoType())
      {
        return false;
      }

      if (this.GetVoltage() != other.GetVoltage())
      {
        return false;
      }

      // Beyond type and the GetVoltage value, non-fixed types compare the other end of their range:
      // PPS its min_volt text and the others their max_volt text.
      if (this.PdoType() == 3 /* PPS */)
      {
        if ((this.Parameter("min_volt") as CyTextParameter).Text != (other.Parameter("min_volt") as CyTextParameter).Text)
        {
          return false;
        }
      }
      else if(this.PdoType() != 0 /* Fixed */)
      {
        if ((this.Parameter("max_volt") as CyTextParameter).Text != (other.Parameter("max_volt") as CyTextParameter).Text)
        {
          return false;
        }
      }

      return true;
    }

    private void SetPdoParamReadOnly()
    {
      if ((key != "source_pdo") && (key != "sink_pdo"))
      {
        //error
        throw new InvalidOperationException("Pdo function called for non pdo node:" + key);
      }

      //this function should be placed in fixed pdo
      if (PdoType() != 0)
      {
        throw new InvalidOperationException("Fixed Pdo function called for non fixed pdo:" + key);
      }

      // A fixed PDO whose voltage text is anything but "5000" makes every parameter tagged ",15,"
      // read-only; at "5000" they stay editable.
      bool autoFill = ((Parameter("volt") as CyTextParameter).Text != "5000") ? true : false;

      foreach (var param in parameters)
      {
        if (param.tag.Contains(",15,"))
        {
          param.readOnly = autoFill;
        }
      }

      ReselectNode(null);
    }

    private void ResetMinVoltageRange()
    {
      // Each limit follows the other field's value, so min_volt can never be raised above
      // max_volt, nor max_volt lowered below min_volt.
      this.TextParam("min_volt").max = this.TextParam("max_volt").Value;
    }

    private void ResetMaxVoltageRange()
    {
      this.TextParam("max_volt").min = this.TextParam("min_volt").Value;
    }

    public override void ReadFromDataXml(CyConfigDataBase dataBase)
    {
      UInt32 pdoValue, pdoType;
      UInt16 minMaxCurr = 0;
      byte pdoMask;
      if (key.Contains("source") == true)
      {
        pdoValue = dataBase.ActivePort().portInfo.srcPdo[_index];
        // ExtractBit positions count from the most significant bit, matching the shifts in
        // WriteToDataXml; e.g. type at 0–1 is written with << 30, and a fixed volt at 12–21 with
        // << 10.
        pdoType = ExtractBit(pdoValue, 0, 1);
        pdoMask = dataBase.ActivePort().portInfo.defaultSrcPdoMask;
      }
      else
      {
        pdoValue = dataBase.ActivePort().portInfo.sinkPdo[_index];
        pdoType = ExtractBit(pdoValue, 0, 1);
        // When sinkMinMaxCurrent is null, minMaxCurr stays 0, so the fields read from it come out
        // as 0.
        if (dataBase.ActivePort().portInfo.sinkMinMaxCurrent != null)
        {
          minMaxCurr = dataBase.ActivePort().portInfo.sinkMinMaxCurrent[_index];
        }
        pdoMask = dataBase.ActivePort().portInfo.defaultSinkPdoMask;
      }

      foreach (var param in parameters)
      {
        // Hidden parameters keep their values; which ones are visible depends on the type shown
        // before this loop.
        if (param.displayable != "2")
        {
          continue;
        }

        switch (param.key)
        {
          case "type":
            (param as CyDropParameter).Save(pdoType);
            break;

          case "enable":
            (param as CyCheckParameter).check = ((pdoMask >> _index) & 0x01) == 0x01;
            break;

          case "drp_supp":
            (param as CyDropParameter).Selected = ExtractBit(pdoValue, 2, 2);
            break;

          case "usb_susp_supp":
          case "high_cap":
            (param as CyDropParameter).Selected = ExtractBit(pdoValue, 3, 3);
            break;

          case "usb_comm_cap":
            (param as CyDropParameter).Selected = ExtractBit(pdoValue, 5, 5);
            break;

          case "data_role_swap":
            (param as CyDropParameter).Selected = ExtractBit(pdoValue, 6, 6);
            break;

          case "unchunk_ext_msg_supp":
            (param as CyDropParameter).Selected = ExtractBit(pdoValue, 7, 7);
            break;

          case "frs_reqd_cur":
            (param as CyDropParameter).Selected = ExtractBit(pdoValue, 7, 8);
            break;

          case "peak_cur":
            (param as CyTextParameter).Text = (ExtractBit(pdoValue, 10, 11)).ToString();
            break;

          case "volt":
          case "min_volt":
            // Voltage steps are 100 for type 3 and 50 otherwise; e.g. a fixed word holding 100 at
            // positions 12–21 loads 5000.
            if (pdoType == 3) // PPS mask
            {
              (param as CyTextParameter).Save(ExtractBit(pdoValue, 16, 23) * 100);
            }
            else
            {
              (param as CyTextParameter).Save(ExtractBit(pdoValue, 12, 21) * 50);
            }
            break;

          case "max_volt":
            if (pdoType == 3) // PPS mask
            {
              (param as CyTextParameter).Save(ExtractBit(pdoValue, 7, 14) * 100);
            }
            else
            {
              (param as CyTextParameter).Save(ExtractBit(pdoValue, 2, 11) * 50);
            }
            break;

          case "max_cur":
          case "op_cur":
          case "max_cur_pps":
          case "op_cur_pps":
            // Current steps are 50 for type 3 and 10 otherwise, and the power fields below use
            // steps of 250.
            if (pdoType == 3) // PPS mask
            {
              (param as CyTextParameter).Text = ((ExtractBit(pdoValue, 25, 31) * 50)).ToString();
            }
            else
            {
              (param as CyTextParameter).Text = ((ExtractBit(pdoValue, 22, 31) * 10)).ToString();

            }
            break;

          case "max_power":
          case "op_power":
            (param as CyTextParameter).Text = ((ExtractBit(pdoValue, 22, 31) * 250)).ToString();
            break;

          case "sink_give_back":
            (param as CyDropParameter).Selected = ExtractBit(minMaxCurr, 16, 16);
            break;

          case "pps_pow_ltd":
            (param as CyDropParameter).Selected = ExtractBit(pdoValue, 4, 4);
            break;

          case "min_max_cur":
            (param as CyTextParameter).Text = ((ExtractBit(minMaxCurr, 17, 31)) * 10).ToString();
            break;
        }
      }
    }

    public override void WriteToDataXml(ref CyConfigDataBase dataBase)
    {
      // The word is built from zero by ORing each visible field in at its shift; e.g. fixed volt
      // 5000 gives 100 << 10, and max_cur 3000 gives 300, for 0x1912C.
      UInt32 pdoValue = 0;
      UInt32 minMaxCurr = 0;
      bool enable = false;
      foreach (var param in parameters)
      {
        // skip the hidden node
        if (param.displayable != "2")
        {
          continue;
        }

        switch (param.key)
        {
          case "type":
            // The type occupies the top two bits.
            pdoValue |= (param as CyDropParameter).Selected << 30;
            break;

          case "enable":
            enable = (param as CyCheckParameter).check;
            break;

          case "drp_supp":
            pdoValue |= (param as CyDropParameter).Selected << 29;
            break;

          case "usb_susp_supp":
          case "high_cap":
            pdoValue |= (param as CyDropParameter).Selected << 28;
            break;

          case "usb_comm_cap":
            pdoValue |= (param as CyDropParameter).Selected << 26;
            break;

          case "data_role_swap":
            pdoValue |= (param as CyDropParameter).Selected << 25;
            break;

          case "unchunk_ext_msg_supp":
            pdoValue |= (param as CyDropParameter).Selected << 24;
            break;

          case "frs_reqd_cur":
            pdoValue |= (param as CyDropParameter).Selected << 23;
            break;

          case "peak_cur":
            pdoValue |= (param as CyTextParameter).Value << 20;
            break;

          case "pps_pow_ltd":
            pdoValue |= (param as CyDropParameter).Selected << 27;
            break;

          case "volt":
          case "min_volt":
            if (PdoType() == 3) // PPS mask
            {
              // Integer division truncates, so a PPS value of 3350 is stored as 33 and reads back
              // as 3300.
              pdoValue |= ((param as CyTextParameter).Value / 100) << 8;
            }
            else
            {
              pdoValue |= ((param as CyTextParameter).Value / 50) << 10;
            }
            break;

          case "max_volt":
            if (PdoType() == 3) // PPS mask
            {
              pdoValue |= ((param as CyTextParameter).Value / 100) << 17;
            }
            else
            {
              pdoValue |= ((param as CyTextParameter).Value / 50) << 20;
            }
            break;

          case "max_cur":
          case "op_cur":
          case "max_cur_pps":
          case "op_cur_pps":
            if (PdoType() == 3) // PPS mask
            {
              pdoValue |= (param as CyTextParameter).Value / 50;
            }
            else
            {
              pdoValue |= (param as CyTextParameter).Value / 10;
            }
            break;

          case "max_power":
          case "op_power":
            pdoValue |= (param as CyTextParameter).Value / 250;
            break;

          case "sink_give_back":
            minMaxCurr |= (param as CyDropParameter).Selected << 15;
            break;

          case "min_max_cur":
            minMaxCurr |= (param as CyTextParameter).Value / 10;
            break;
        }
      }

      // Source PDOs write only the word; sink PDOs also write the min/max current entry. Each case
      // writes into arrays the parent sized to its child count, and an enabled PDO sets bit _index
      // in the mask, e.g. 0x04 for _index 2.
      if (key.Contains("source") == true)
      {
        dataBase.ActivePort().portInfo.srcPdo[_index] = pdoValue;
        if (enable == true)
        {
          dataBase.ActivePort().portInfo.defaultSrcPdoMask |= (byte)(0x01 << _index);
        }
      }
      else
      {
        dataBase.ActivePort().portInfo.sinkMinMaxCurrent[_index] = (UInt16)minMaxCurr;
        dataBase.ActivePort().portInfo.sinkPdo[_index] = pdoValue;
        if (enable == true)
        {
          dataBase.ActivePort().portInfo.defaultSinkPdoMask |= (byte)(0x01 << _index);
        }
      }

    }

    public override bool IsRemovableNode()
    {
      return true;
    }
  }
}
