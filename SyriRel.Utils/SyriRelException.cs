/*
 * Exception types that name specific failures. The two file-format exceptions extend Message with
 * the file kind and, when the line is non-zero, the line number. Example: new
 * CyInvalidHexFormat("Bad checksum", 12).Message reads "Bad checksum in hex file at line:12". A
 * line of 0 omits the " at line:" part.
 */
using System;

namespace SyriRel.Utils
{
    public class CySavingCheckFailedException : Exception
    {
        public CySavingCheckFailedException(string message) : base(message)
        {
        }
    }

    public class CyInvalidCyacdFormat : Exception
    {
        int _lineNo;
        public CyInvalidCyacdFormat(string message, int line) : base(message)
        {
            _lineNo = line;
        }

        public override string Message
        {
            get
            {
                string message = base.Message + " in cyacd file";
                if(_lineNo != 0)
                {
                    message += " at line:" + _lineNo;
                }
                return message;
            }
        }
    }

    public class CyInvalidHexFormat : Exception
    {
        int _lineNo;
        public CyInvalidHexFormat(string message, int line) : base(message)
        {
            _lineNo = line;
        }

        public override string Message
        {
            get
            {
                string message = base.Message + " in hex file";
                if (_lineNo != 0)
                {
                    message += " at line:" + _lineNo;
                }
                return message;
            }
        }
    }

    public class SyriRelExceptionToBePopedUp : Exception
    {
        public SyriRelExceptionToBePopedUp(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Carries no custom message, so Message is the default text Exception builds from the type
    /// name.
    /// </summary>
    public class SyriRelExceptionOperationCancelled : Exception
    {
    }
}
