/*
 * Moves the billboard flashing identity between the database's bbFlashingInfo and this node's text
 * parameters. The identity is the VID, PID, manufacturer string and product string. Reading stops
 * when the database has no flashing node. Writing always marks the node present and does not check
 * displayable.
 */
using System;
using SyriRel.DOMObjects;

namespace SyriRel.AppToolInterface
{
    [Serializable]
    public class CyFlashingParam : CyConfigNode
    {
        public CyFlashingParam(CyConfigNodeXml input)
            : base(input)
        {

        }
        public override void SetSaveCallBack()
        {

        }
        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            CyBbFlashingInfoDb flash = dataBase.bbFlashingInfo;
            if (!flash.nodeExist)
            {
                return;
            }
            // VID and PID are loaded as numeric Values from Vid and Pid, while the two strings are
            // loaded as Text.
            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    case "flash_vid":
                        ((CyTextParameter)param).Value = flash.Vid;
                        break;
                    case "flash_pid":
                        ((CyTextParameter)param).Value = flash.Pid;
                        break;
                    case "flash_mfg":
                        ((CyTextParameter)param).Text = flash.mnfctStr;
                        break;
                    case "flash_prdct":
                        ((CyTextParameter)param).Text = flash.prodStr;
                        break;
                    default:
                        break;
                }
            }
        }
        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            // nodeExist is set before the loop, so a write always produces the flashing node even
            // when no parameter key matches.
            dataBase.bbFlashingInfo.nodeExist = true;
            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    case "flash_vid":
                        // VID and PID are written as the parameters' Text into vid and pid, not as
                        // the numeric Values read above.
                        dataBase.bbFlashingInfo.vid = ((CyTextParameter)param).Text;
                        break;
                    case "flash_pid":
                        dataBase.bbFlashingInfo.pid = ((CyTextParameter)param).Text;
                        break;
                    case "flash_mfg":
                        dataBase.bbFlashingInfo.mnfctStr = ((CyTextParameter)param).Text;
                        break;
                    case "flash_prdct":
                        dataBase.bbFlashingInfo.prodStr = ((CyTextParameter)param).Text;
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
