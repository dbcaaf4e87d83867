/*
 * Boolean configuration parameter that starts from the XML check flag; Save replaces the flag and
 * then runs the save callback when one is attached.
 */
using SyriRel.DOMObjects;
using System;

namespace SyriRel.AppToolInterface
{
    [Serializable]
    public class CyCheckParameter : CyConfigParameter
    {
        public bool check;
        public CyCheckParameter(CyCheckParameterXml input) : base(input)
        {
            check = input.check;
        }
        public void Save(bool checkVal)
        {
            check = checkVal;
            if (_saveCb != null)
            {
                _saveCb();
            }
        }
    }
}
