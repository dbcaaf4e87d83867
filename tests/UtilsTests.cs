/*
 * Runs CyUtility's command-line and text helpers, and SyriRelMessageHandler's log routing, on
 * fixed inputs and asserts exact results. The array test feeds each ConvertToString output
 * straight into the matching parser, so both formats must change together. The logging test
 * installs callbacks into the handler's static state and changes its verbose flag.
 */
using System.Collections.Generic;
using SyriRel.Utils;
using Xunit;

namespace SyriRel.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void GetParametersReadsTheCommandLineSwitches()
        {
            // "-o" is followed by another switch, so its value is expected back empty rather than
            // "-o2".
            string[] args = { "-if", "fw.cyacd", "-index", "2", "-o", "-o2", "out2" };
            string value = "";
            // Finding "-IF" when the argument is "-if" shows that switch names match regardless of
            // case.
            Assert.True(CyUtility.GetParameters(args, "-IF", ref value));
            Assert.Equal("fw.cyacd", value);
            Assert.True(CyUtility.GetParameters(args, "-o", ref value));
            Assert.Equal("", value);
            Assert.True(CyUtility.GetParameters(args, "-o2", ref value));
            Assert.Equal("out2", value);
            // With a null value the call still reports "-index" as present, and it leaves the
            // value null even though "2" follows.
            string presence = null;
            Assert.True(CyUtility.GetParameters(args, "-index", ref presence));
            Assert.Null(presence);
            // "-i" begins both "-if" and "-index" yet is not found, so only whole arguments match.
            Assert.False(CyUtility.GetParameters(args, "-i", ref value));
        }

        [Fact]
        public void ArrayTextRoundTrips()
        {
            // The empty middle row checks that an empty array prints as [] and parses back to an
            // empty row.
            uint[][] table = { new uint[] { 1, 0xABCD }, new uint[0], new uint[] { 3 } };
            string text = CyUtility.ConvertToString(table);
            Assert.Equal("[[0x00000001, 0x0000ABCD],[],[0x00000003]]", text);
            uint[][] back = CyUtility.ConvertTo2dDoubleArray(text);
            Assert.Equal(new uint[] { 1, 0xABCD }, back[0]);
            Assert.Empty(back[1]);
            Assert.Equal(new uint[] { 3 }, back[2]);

            Assert.Equal(new byte[] { 1, 10 }, CyUtility.ConvertToByteArray(CyUtility.ConvertToString(new byte[] { 1, 10 })));
            Assert.Equal(new ushort[] { 0x04B4, 0xF5 }, CyUtility.ConvertToShortArray(CyUtility.ConvertToString(new ushort[] { 0x04B4, 0xF5 })));
            Assert.Equal(new[] { "a", "b" }, CyUtility.ConvertToStringArray(CyUtility.ConvertToString(new[] { "a", "b" })));
            // Items are read as hex with or without 0x, so "A" is 10 and "0x20" is 32.
            Assert.Equal(new uint[] { 0xA, 0x1F, 0x20 }, CyUtility.SplitValues("A,1F,0x20"));
            Assert.Equal(new byte[] { 0x0A, 0x0B }, CyUtility.CreateByteArrayFromHexString("0A0B"));
        }

        [Fact]
        public void LittleEndianWordIsReadByteReversed()
        {
            // The pairs 78 56 34 12 are taken lowest byte first, giving 0x12345678.
            Assert.Equal(0x12345678u, CyUtility.ConvertFromLittleString("78563412"));
            Assert.Equal(0x0201u, CyUtility.ConvertFromLittleString("0102"));
        }

        [Fact]
        public void FirmwareModeTextMeetsTheHalNames()
        {
            Assert.Equal(CyFirmwareMode.EN_CCG_IMAGE_FW1, CyUtility.FirmwareModeFromString("FW:1"));
            Assert.Equal(CyFirmwareMode.EN_CCG_IMAGE_FW2, CyUtility.FirmwareModeFromString("FW:2"));
            Assert.Equal("FW:2", CyUtility.FirmwareModeToString(CyFirmwareMode.EN_CCG_IMAGE_FW2));
        }

        [Fact]
        public void LogMessagesReachTheWindowAsTypesItPrints()
        {
            var logged = new List<KeyValuePair<string, CyLogMessageType>>();
            // Only the third callback records anything, and the test counts what reaches it.
            SyriRelMessageHandler.Initialize(t => { }, t => { }, (t, k) => logged.Add(new KeyValuePair<string, CyLogMessageType>(t, k)),
                (t, k) => 0, i => { });
            // With verbose on, a leading @ turns INFO into CY_MSG_WITHOUT_PROMPT, the "Error:" and
            // "Warning:" prefixes select their types, and plain text stays INFO.
            SyriRelMessageHandler._verbose = true;
            SyriRelMessageHandler.LogMessage("@raw line", CyLogMessageType.CY_MSG_INFO);
            SyriRelMessageHandler.LogMessage("Error: flash failed");
            SyriRelMessageHandler.LogMessage("Warning: slow");
            SyriRelMessageHandler.LogMessage("progress");
            SyriRelMessageHandler._verbose = false;
            // With verbose off this @ line is not passed on, so four entries are expected, not
            // five.
            SyriRelMessageHandler.LogMessage("@hidden", CyLogMessageType.CY_MSG_INFO);

            Assert.Equal(4, logged.Count);
            Assert.Equal(CyLogMessageType.CY_MSG_WITHOUT_PROMPT, logged[0].Value);
            Assert.Equal(CyLogMessageType.CY_MSG_ERROR, logged[1].Value);
            Assert.Equal(CyLogMessageType.CY_MSG_WARNING, logged[2].Value);
            Assert.Equal(CyLogMessageType.CY_MSG_INFO, logged[3].Value);
        }
    }
}
