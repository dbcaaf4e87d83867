/*
 * Builds runtime configuration parameters from their XML descriptions and holds their shared
 * fields, save callback and log path. CreateNew picks the subclass from the XML object's runtime
 * type, and each constructor copies the XML fields. GetParameterHierarchy reads parentNode, so
 * SetParentNode must run first.
 */
using SyriRel.DOMObjects;
using SyriRel.Utils;
using System;
using System.Collections.Generic;

namespace SyriRel.AppToolInterface
{
    [Serializable]
    public class CyConfigParameter : CyConfigGuiBase
    {
        public bool readOnly = false;
        /// <summary>
        /// Kept out of serialization, so after a round trip it is null until something reattaches
        /// it; each Save path checks it for null before calling.
        /// </summary>
        [NonSerialized] 
        public delSaveCb _saveCb = null;
        public static CyConfigParameter CreateNew(CyConfigParameterXml input)
        {
            // Any XML type not matched here falls back to a plain CyConfigParameter carrying only
            // the common fields.
            if (input is CyTextParameterXml)
            {
                return new CyTextParameter(input as CyTextParameterXml);
            }
            else if (input is CyDropParameterXml)
            {
                return new CyDropParameter(input as CyDropParameterXml);
            }
            else if (input is CyCheckParameterXml)
            {
                return new CyCheckParameter(input as CyCheckParameterXml);
            }
            else
            {
                return new CyConfigParameter(input);
            }
        }

        public CyConfigParameter(CyConfigParameterXml input)
        {
            name = input.name;
            key = input.key;
            SuppVer = input.suppVer;
            tag = input.tag;
            spec = input.spec;
            displayable = input.displayable;
            readOnly = input.readOnly;
        }

        public void SetParentNode(CyConfigNode parent)
        {
            parentNode = parent;
        }

        /// <summary>
        /// Example: if GetHierarchy returns [B, A], the reversed list yields "A=&gt;B=&gt;"
        /// followed by this parameter's name.
        /// </summary>
        protected string GetParameterHierarchy()
        {
            List<string> hierList = parentNode.GetHierarchy(new List<string>());
            hierList.Reverse();

            string hier = "";
            foreach (string item in hierList)
            {
                hier += item + "=>";
            }
            hier += name;

            return hier;
        }
    }
}
