/*
 * Checks CyPdHal against a device description that the static constructor writes to a temporary
 * folder and points SYRIREL_DEVICES at. Each instance re-registers the message handler and the HAL
 * callbacks, so results land in this instance's fields: the device count, the silicon ID and table
 * of a read, the logged text and the populated signal. Scans are awaited through the populated
 * callback. Reads, flashes and other jobs are awaited by polling IsDllBusy. Configuration files
 * and the expected read-back strings come from the same seeded bytes, so a flash can be checked by
 * reading it back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using SyriRel.HAL;
using SyriRel.Utils;
using Xunit;

namespace SyriRel.Tests
{
    /// <summary>
    /// Tests that drive the native library (the stand-in libezpdflash.so) share its static state and
    /// the message handler, so they run in this collection, apart from the others.
    /// </summary>
    [CollectionDefinition("Native library", DisableParallelization = true)]
    public class NativeLibraryCollection
    {
    }

    /// <summary>
    /// CyPdHal with the stand-in library loaded, over a device description written here.
    /// </summary>
    [Collection("Native library")]
    public class HalTests
    {
        /// <summary>
        /// Written as the header of start.cyacd and matching the i2c line's ID in devices.txt; Read
        /// checks only Sid &amp; 0xFFFF0000 = 0x18000000 against what the library reports.
        /// </summary>
        const uint Sid = 0x18002200;
        static readonly string _dir = Path.Combine(Path.GetTempPath(), "SyriRelHalTests");
        /// <summary>
        /// Set by the scan-populated callback registered in the constructor; scan tests reset or
        /// wait on it.
        /// </summary>
        readonly ManualResetEventSlim _populated = new ManualResetEventSlim();
        uint _count;
        /// <summary>
        /// Filled together with _table by the read callback; Read clears _table first so a stale
        /// value cannot pass.
        /// </summary>
        uint _readSid;
        string _table;
        readonly List<string> _log = new List<string>();

        static HalTests()
        {
            Directory.CreateDirectory(_dir);
            // Seed 0x10 is the table the device holds at first, so the first Read expects
            // Table(0x10).
            File.WriteAllLines(Path.Combine(_dir, "start.cyacd"), Cyacd(Sid, 0x10));
            File.WriteAllText(Path.Combine(_dir, "devices.txt"),
                "bridge Test Bridge\n" +
                "i2c PDX P-1 CCG4 NOTEBOOK 18002200 FW:1 0 0 0 16:2:16 start.cyacd\n" +
                "port Port0\n" +
                "SOP'' Marker P-2 CMG1 CABLE 26002200 FW 0 0 0 0:1:16 -\n" +
                "billboard BB P-3 USB-Serial BILLBOARD 08002200 FW 0 0 0 0:1:16 -\n");
            // The variable is process-wide; ScanNumbersTheEleventhBridgeTen points it elsewhere
            // and restores this path afterwards.
            Environment.SetEnvironmentVariable("SYRIREL_DEVICES", Path.Combine(_dir, "devices.txt"));
        }

        public HalTests()
        {
            // The third handler collects logged text under a lock, the same lock the refused-flash
            // test takes to read _log while the library may still be reporting from another
            // thread.
            SyriRelMessageHandler.Initialize(t => { }, t => { }, (t, k) => { lock (_log) _log.Add(t); }, (t, k) => 0, i => { });
            CyPdHal.Initialize(n => _count = n, (s, t) => { _readSid = s; _table = t; }, p => { });
            CyPdHal.SetCallBacks(() => { }, () => _populated.Set(), () => { });
        }

        /// <summary>
        /// A configuration .cyacd as the program writes it: two 16-byte rows from row 16.
        /// </summary>
        static string[] Cyacd(uint sid, int seed)
        {
            List<string> lines = new List<string> { sid.ToString("X8") + "0000" };
            for (int row = 16; row < 18; row++)
            {
                StringBuilder line = new StringBuilder(string.Format(":00{0:X4}0010", row));
                // Starts with the bytes of the record header, the row number and the length 0x10;
                // the leading 00 and the high row byte add nothing for rows below 256.
                int sum = row + 0x10;
                foreach (byte b in Row(row, seed))
                {
                    line.Append(b.ToString("X2"));
                    sum += b;
                }
                // Appends the two's-complement checksum so the record's bytes sum to 0 mod 256;
                // for seed 0x10, row 16 holds 0x10..0x1F, and 16 + 16 + 376 = 408 leaves 152,
                // giving 256 - 152 = 0x68.
                lines.Add(line.Append(((256 - sum % 256) % 256).ToString("X2")).ToString());
            }
            return lines.ToArray();
        }

        static IEnumerable<byte> Row(int row, int seed)
        {
            // Byte i of a row is seed + row * 16 + i, wrapped to a byte; for seed 0x80 and row 17
            // that is 0x90..0x9F.
            return Enumerable.Range(0, 16).Select(i => (byte)(seed + row * 16 + i));
        }

        static string Table(int seed)
        {
            // Rows 16 and 17 as 64 uppercase hex digits without separators, the form the read
            // callback is expected to report.
            return string.Concat(Row(16, seed).Concat(Row(17, seed)).Select(b => b.ToString("X2")));
        }

        static void WaitWhileBusy()
        {
            // Polls for about 5 s at most and returns quietly on timeout, so a library that stays
            // busy shows up as a failing assertion after the call.
            for (int i = 0; i < 500 && CyPdHal.IsDllBusy(); i++)
            {
                Thread.Sleep(10);
            }
        }

        string Read()
        {
            _table = null;
            // True only means the read was accepted; the table arrives later through the read
            // callback.
            Assert.True(CyPdHal.I2CRead(0, true));
            WaitWhileBusy();
            Assert.Equal(Sid & 0xFFFF0000, _readSid);
            return _table;
        }

        [Fact]
        public void ScanBuildsTheTreeAndCountFromTheDevices()
        {
            Assert.True(CyPdHal.FindAllDeviceList(true));
            Assert.True(_populated.Wait(5000));

            // Counted: the bridge, the I2C device, the SOP'' role and the billboard device.
            Assert.Equal(4u, _count);
            // Top-level nodes get their scan index in parentheses, so the bridge and the billboard
            // are 0 and 1.
            List<CyDeviceTreeNode> top = CyPdHal.GetRootNode()._childs;
            Assert.Equal(new[] { "Test Bridge (0)", "BB (1)" }, top.Select(n => n._name));
            Assert.Equal(CyCcgDeviceType.HID, top[0]._type);
            Assert.Equal(CyCcgDeviceType.BILLBOARD, top[1]._type);
            Assert.Equal(1u, top[1]._devId);
            CyDeviceTreeNode device = top[0]._childs.Single();
            Assert.Equal("PDX", device._name);
            Assert.Equal(CyCcgDeviceType.I2C, device._type);
            // The I2C device's single child is the port, and the port's single child is the SOP''
            // role.
            CyDeviceTreeNode role = device._childs.Single()._childs.Single();
            Assert.Equal(CyCcgDeviceType.SopDoublePrime, role._type);
            Assert.Equal(0u, role._portId);

            // Closing the main window stops the plug watcher, which Mono never creates.
            CyPdHal.StopEventWatcher();
        }

        [Fact]
        public void AcceptedScanRefusesAReadAndASecondScanUntilItEnds()
        {
            // A plug event's scan, then the user's read and a second plug event while the scan
            // still holds the library (its tree is taken after them); repeated, as its worker
            // may start at once or later.
            for (int i = 0; i < 20; i++)
            {
                ManualResetEventSlim called = new ManualResetEventSlim();
                _populated.Reset();
                // The populated callback blocks until the test has made its two refused calls, so
                // the scan is sure to still hold the library while they run.
                CyPdHal.SetCallBacks(() => { }, () => { called.Wait(5000); _populated.Set(); }, () => { });
                Assert.True(CyPdHal.FindAllDeviceList(false));
                Assert.False(CyPdHal.I2CRead(0, true));
                Assert.False(CyPdHal.FindAllDeviceList(false));
                // Releasing the callback lets the scan finish; the busy wait then frees the
                // library before the next round.
                called.Set();
                Assert.True(_populated.Wait(5000));
                WaitWhileBusy();
            }
            // The refused second scans did not change the count left by the accepted ones.
            Assert.Equal(4u, _count);
        }

        [Fact]
        public void ScanNumbersTheEleventhBridgeTen()
        {
            string path = Path.Combine(_dir, "bridges.txt");
            File.WriteAllText(path, string.Concat(Enumerable.Repeat("bridge Bridge\n", 11)));
            Environment.SetEnvironmentVariable("SYRIREL_DEVICES", path);
            try
            {
                Assert.True(CyPdHal.FindAllDeviceList(true));
                Assert.True(_populated.Wait(5000));
                Assert.Equal(Enumerable.Range(0, 11).Select(i => (uint)i), CyPdHal.GetRootNode()._childs.Select(n => n._devId));
            }
            finally
            {
                // The scan must end before the variable is restored, or it could still be reading
                // the eleven-bridge file.
                WaitWhileBusy();
                Environment.SetEnvironmentVariable("SYRIREL_DEVICES", Path.Combine(_dir, "devices.txt"));
            }
        }

        [Fact]
        public void SwitchingTheBillboardImageRefreshesTheBillboardInformation()
        {
            ManualResetEventSlim printed = new ManualResetEventSlim();
            CyPdHal.SetCallBacks(() => { }, () => { }, () => printed.Set());
            // The third callback set above must fire before the info structure is read; its part
            // number is the billboard line's.
            Assert.True(CyPdHal.SwitchRunningFirmware(2, 1, 0, ""));
            Assert.True(printed.Wait(5000));
            WaitWhileBusy();
            Assert.Equal("P-3", CyPdHal.GetInfoStructure().partNum);
        }

        [Fact]
        public void AlternateImageOfTheSameBaseIsOlderByItsAppVersion()
        {
            // Base 2.2.4.18 in both images; the running image's app version is 3.0.
            Func<string, bool> older = alt => CyVersionInfo.CompareImageVersion(
                new CyVersionInfo("2204001230000000", false, false), new CyVersionInfo(alt, false, false),
                new CyVersionInfo("2204001230000000", true, false), new CyVersionInfo(alt, true, false));
            // An alternate app version of 2.0 makes it older than the running 3.0; 4.0 does not.
            Assert.True(older("2204001220000000"));
            Assert.False(older("2204001240000000"));
        }

        [Fact]
        public void FlashedConfigurationReadsBackAsTheSameTable()
        {
            Assert.Equal(Table(0x10), Read());

            string path = Path.Combine(_dir, "new.cyacd");
            File.WriteAllLines(path, Cyacd(Sid, 0x80));
            // Flashing keeps Sid, so the next Read passes its silicon ID check and must return the
            // new seed's table.
            Assert.True(CyPdHal.I2CFirmwareAndConfigure(0, path, "", ""));
            WaitWhileBusy();

            Assert.Equal(Table(0x80), Read());
        }

        [Fact]
        public void RefusedFlashLogsItsCodeAndTheBillboardReportsItsApplication()
        {
            string path = Path.Combine(_dir, "other.cyacd");
            // The file carries the SOP'' line's ID instead of Sid; the request is still accepted
            // and the refusal arrives only as a logged error code.
            File.WriteAllLines(path, Cyacd(0x26002200, 0x40));
            Assert.True(CyPdHal.I2CFirmwareAndConfigure(0, path, "", ""));
            WaitWhileBusy();
            lock (_log)
                Assert.Contains("Flash failed with error code: 1", _log);

            // Device ID 1 is the billboard's, as numbered by the scan.
            Assert.True(CyPdHal.BbGetInfo(1));
            WaitWhileBusy();
            Assert.Equal("BILLBOARD", CyPdHal.GetInfoStructure().appType.ToString());
        }
    }
}
