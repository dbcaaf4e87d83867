/*
 * Drop-down configuration parameter holding parallel arrays of option labels and numeric values,
 * where a label's index gives its value. Every change to the selection goes through the Selected
 * setter, which stores only a listed value. SetDropDownValue converts from a label and
 * GetSelectedString converts back. Save, SetDropDownValue and SetValidValue can then run the save
 * callback.
 */
using SyriRel.DOMObjects;
using SyriRel.AppToolInterface.Properties;
using SyriRel.Utils;
using System;

namespace SyriRel.AppToolInterface
{
    [Serializable]
    public class CyDropParameter : CyConfigParameter
    {
        public string[] options = null;
        public uint[] values = null;
        private uint selected = 0;
        public CyDropParameter(CyDropParameterXml input) : base(input)
        {
            options = input.options;
            values = input.values;
            selected = input.selected;
        }

        public uint Selected
        {
            get
            {
                return selected;
            }
            set
            {
                // Example: with values {0, 1, 2}, assigning 7 finds no match, so the first entry,
                // 0, is stored and a warning naming the parameter's path is logged.
                bool valid = false;
                foreach (uint val in values)
                {
                    if (value == val)
                    {
                        valid = true;
                        break;
                    }
                }
                
                if (!valid)
                {
                    value = values[0];
                    SyriRelMessageHandler.LogMessage(GetParameterHierarchy() + ": value modified by utility", CyLogMessageType.WARNING); // 0000123: Utility should sanitize VDM_INFO input in DB
                }
                
                selected = value;
            }
        }

        public void Save(uint value)
        {
            Selected = value;
            if (_saveCb != null)
            {
                _saveCb();
            }
        }

        public void SetDropDownValue(string optionVal)
        {
            int index = 0;
            // options and values are paired by index, so the two arrays must line up. A label not
            // found in options raises an exception that pops up with the parameter name.
            foreach (string option in options)
            {
                if (optionVal == option)
                {
                    Selected = values[index];
                    if (_saveCb != null)
                    {
                        _saveCb();
                    }
                    return;
                }
                index++;
            }
            throw new SyriRelExceptionToBePopedUp(Resources.InvalidDropdownValueInXml + name);
        }

        public string GetSelectedString()
        {
            int index = 0;
            foreach (uint value in values)
            {
                int num = (int)value;
                if (Selected == num)
                {
                    return options[index];
                }
                ++index;
            }
            // Returns an empty string when the selected value has no entry in values.
            return "";
        }

        /// <summary>
        /// Leaves a listed selection unchanged and otherwise resets it to values[0]; in both cases
        /// the callback runs only when callBack is true.
        /// </summary>
        public void SetValidValue(bool callBack = false)
        {
            foreach (uint value in values)
            {
                int num = (int)value;
                if (Selected == num)
                {
                    if (callBack)
                    {
                        if (_saveCb != null)
                        {
                            _saveCb();
                        }
                    }
                    return;
                }
            }
            Selected = values[0];
            if (callBack)
            {
                if (_saveCb != null)
                {
                    _saveCb();
                }
            }
            return;
        }
    }
}
