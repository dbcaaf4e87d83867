/*
 * Exception that wraps a cause and reports a message joining a resource prefix, its own text and
 * the cause's message.
 */
using System;
using SyriRel.Utils.Properties;

namespace SyriRel.Utils
{
    public class CyDecodingFailedException : Exception
    {
        public CyDecodingFailedException(string message, Exception e) : base(message, e)
        {
        }

        public override string Message
        {
            get
            {
                // The cause's message follows on its own line, after the newline.
                return Resources.DecodingExceptionPrefix + base.Message + "\n" + InnerException.Message;
            }
        }
    }
}
