/*
 * Holds the PDO child nodes for the source side or the sink side, chosen by whether the key
 * contains "source". Reading creates one child per stored PDO word, and the base class then fills
 * the children. Writing sorts the children by type and voltage and runs two checks that throw
 * CySavingCheckFailedException. It then resizes the port's arrays to the child count and leaves
 * each child's encoding to the base write.
 */
using System;
using System.Linq;
using SyriRel.DOMObjects;
using SyriRel.AppToolInterface.Properties;
using SyriRel.Utils;

namespace SyriRel.AppToolInterface
{
  [Serializable()]
  public class CyPdoParentNode : CyResizableNode1
  {
    public CyPdoParentNode(CyResizableNode1Xml input) : base(input) { }


    private void SortPdo()
    {
      // Sorts by type, then by GetVoltage value; e.g. fixed 9000, fixed 5000, PPS becomes fixed
      // 5000, fixed 9000, PPS. The names are refreshed afterwards because the positions change.
      subNodes.Sort((x, y) =>
      {
        int result = (x as CyPdoNode).PdoType().CompareTo((y as CyPdoNode).PdoType());

        if (result == 0)
        {
          result = (x as CyPdoNode).GetVoltage().CompareTo((y as CyPdoNode).GetVoltage());
        }

        return result;
      });

      RefreshSubNodesName();
    }

    /// <summary>
    /// Relies on the sort: the list passes only if it begins with fixed 5000 PDOs and one of those
    /// leading entries is enabled. An empty list fails.
    /// </summary>
    private bool Check5vPdoEnabled()
    {
      foreach (var node in subNodes)
      {
        if ((node as CyPdoNode).PdoType() != 0)
        {
          return false;
        }

        if ((node as CyPdoNode).GetVoltage() != 5000)
        {
          return false;
        }


        if ((node as CyPdoNode).Enabled() == true)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Walks the sorted list comparing each entry with a reference entry. Two equal enabled PDOs
    /// fail the check. An enabled reference followed by a disabled copy keeps the reference. Two
    /// disabled copies move the reference to i + 1 and skip one extra entry. A disabled reference
    /// followed by an enabled copy makes the enabled one the reference. For example, enabled A,
    /// disabled A, enabled A fails when entry 0 is compared with entry 2.
    /// </summary>
    private bool CheckMultiplePdoEnabled()
    {
      if (CyUtility._allowMultPdos == true)
      {
        return false;
      }

      int index = 0;
      for (int i = 1; i < subNodes.Count; i++)
      {
        if ((subNodes[index] as CyPdoNode).CheckEqual(subNodes[i] as CyPdoNode))
        {
          string status = (subNodes[index] as CyPdoNode).Enabled().ToString() + (subNodes[i] as CyPdoNode).Enabled().ToString();
          
          switch (status)
          {
            case "TrueTrue":
              return true;

            case "TrueFalse":
              //index dont change
              continue;

            case "FalseFalse":
              //both are false as a result make next as master 
              index = i + 1;
              i++;
              break;

            case "FalseTrue":
              //make this as master
              index = i;
              break;
          }
        }
        else
        {
          index = i;
        }
      }

      return false;
    }

    public override void ReadFromDataXml(CyConfigDataBase dataBase)
    {
      UInt32[] pdoArray;

      if (key.Contains("source") == true)
      {
        pdoArray = dataBase.ActivePort().portInfo.srcPdo;
      }
      else
      {
        pdoArray = dataBase.ActivePort().portInfo.sinkPdo;
      }

      //create nodes dynamically
      foreach (var pdo in pdoArray)
      {
        // Only the count of stored words matters here; the base read loads the values into the new
        // children.
        AddNodeDynamically(false);
      }

      //read data from xml
      base.ReadFromDataXml(dataBase);
    }

    public override void WriteToDataXml(ref CyConfigDataBase dataBase)
    {
      // nedd not save for hidden node
      if (displayable != "2")
      {
        return;
      }

      SortPdo();

      if (Check5vPdoEnabled() == false)
      {
        throw new CySavingCheckFailedException(Resources.SaveError5vDisabled + name);
      }

      if (CheckMultiplePdoEnabled() == true)
      {
        throw new CySavingCheckFailedException(Resources.SaveErrorMultiplePdos + name);
      }

      if (key.Contains("source") == true)
      {
        // New zero-filled arrays sized to the child count replace the old ones before each child
        // writes its own slot.
        dataBase.ActivePort().portInfo.srcPdo = new UInt32[subNodes.Count];
      }
      else
      {
        dataBase.ActivePort().portInfo.sinkPdo = new UInt32[subNodes.Count];
        dataBase.ActivePort().portInfo.sinkMinMaxCurrent = new UInt16[subNodes.Count];
      }

      //write data to dataBase
      base.WriteToDataXml(ref dataBase);
    }
  }
}
