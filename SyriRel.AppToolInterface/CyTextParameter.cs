/*
 * Text or numeric configuration parameter stored as a string, whose valueType picks the format:
 * "0" hex, "1" decimal, "2" plain string. Text takes a string and Value takes a number. Both cut
 * the result to limit characters and clamp numbers to min..max when min and max differ, through
 * ClipAroundRange. A warning is logged when Text truncates or any value is clamped.
 */
using SyriRel.DOMObjects;
using SyriRel.Utils;
using System;

namespace SyriRel.AppToolInterface
{
    [Serializable]
    public class CyTextParameter : CyConfigParameter
    {
        public string valueType = "";
        public uint limit = 0; // number of characters in text
        public uint min = 0; // minimum numerical value
        public uint max = 0; // maximum numerical value
        private string text = "";

        public CyTextParameter(CyTextParameterXml input) : base(input)
        {
            valueType = input.valueType;
            text = input.text;
            limit = input.limit;
            min = input.min;
            max = input.max;
        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                if (value == null)
                {
                    value = "";
                }
                // Keeps the first limit characters; for example, limit 4 turns "12345" into
                // "1234".
                if (value.Length > limit)
                {
                    value = value.Remove((int)limit);
                    SyriRelMessageHandler.LogMessage(GetParameterHierarchy() + ": value modified by utility", CyLogMessageType.WARNING); // 0000123: Utility should sanitize VDM_INFO input in DB
                    
                }
                if (valueType == "0") // hex limit is same as limit, adding 2 is not useful
                {
                    // Equal min and max switch range checking off. Example: limit 4, min 0, max
                    // 0xFF and input "1ff" parse to 511, clamp to 255 and are stored as "FF".
                    if (min != max)
                    {
                        value = ClipAroundRange(Convert.ToUInt32(value, 16), min, max).ToString("X");
                    }
                    value = value.ToUpper();
                }
                else if (valueType == "1")
                {
                    if (min != max)
                    {
                        value = ClipAroundRange(Convert.ToUInt32(value, 10), min, max).ToString();
                    }
                }
                text = value;
            }
        }

        #region Dependants
        public uint Value
        {
            get
            {
                // Parses the stored text as base 16 for valueType "0" and as base 10 for any other
                // type except "2", which has no numeric value and throws.
                byte numBase = 10;
                if (valueType == "2")
                {
                    throw new Exception("Value is invalid for string parameter");
                }
                if (valueType == "0")
                {
                    numBase = 16;
                }
                return Convert.ToUInt32(text, numBase);
            }
            set
            {
                if (valueType == "2")
                {
                    throw new Exception("Value is invalid for string parameter");
                }
                string val;
                if (valueType == "0")
                {
                    if (min != max)
                    {
                        value = ClipAroundRange(value, min, max);
                    }
                    val = value.ToString("X");
                    // Truncation keeps the leading digits, so with limit 2 the value 0x1234 is
                    // stored as "12".
                    if (val.Length > limit)
                    {
                        val = val.Remove((int)limit);
                    }
                }
                else
                {
                    if (min != max)
                    {
                        value = ClipAroundRange(value, min, max);
                    }
                    val = value.ToString();
                    if (val.Length > limit)
                    {
                        val = val.Remove((int)limit);
                    }
                }
                text = val;
            }
        }

        /// <summary>
        /// Clamps value into min..max and logs a warning with the parameter path when it had to
        /// move it. Example: min 1 and max 10 turn 0 into 1 and 15 into 10.
        /// </summary>
        uint ClipAroundRange(uint value, uint min, uint max)
        {
            bool modified = false;
            if (value < min)
            {
                value = min;
                modified = true;
            }
            if (value > max)
            {
                value = max;
                modified = true;
            }
            if (modified)
            {
                SyriRelMessageHandler.LogMessage(GetParameterHierarchy() + ": value modified by utility", CyLogMessageType.WARNING); // 0000123: Utility should sanitize VDM_INFO input in DB
            }
            return value;
        }
        #endregion
        /// <summary>
        /// Both Save overloads assign through the validating setter first, so the callback sees the
        /// sanitized text.
        /// </summary>
        public void Save(string value)
        {
            Text = value;
            if (_saveCb != null)
            {
                _saveCb();
            }
        }
        public void Save(uint value)
        {
            Value = value;
            if (_saveCb != null)
            {
                _saveCb();
            }
        }
    }
}
