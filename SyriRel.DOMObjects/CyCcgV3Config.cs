using System;
using System.Runtime.InteropServices;
using SyriRel.Utils;
using System.Collections.Generic;



namespace SyriRel.DOMObjects
{
    /// <summary>
    /// Single-port configuration table: a fixed 256-byte lower table (LowerConfigTable) followed by
    /// variable-length blocks that the lower table locates by offset and size.
    /// </summary>
    public class CyCcgV3Config : CyCcgConfiguration
    {

        private LowerConfigTable _lowTable;
        /// <summary>
        /// Constructor
        /// </summary>
        public CyCcgV3Config()
            : base(512)
        {
            // Variable-length blocks are appended from byte 288 onward. Each Offset/Size pair in
            // the lower table locates one of these blocks.
            _dataPointer = 288; //18 * 4 * 4
            // User parameters sit directly after the 256-byte lower table, ahead of the first data
            // block.
            _userParamOffset = 256; //18 * 4 * 4 - 32
        }
        protected override void CreateLowTable()
        {
            _lowTable = new LowerConfigTable();
        }
        protected override void SetSignature()
        {
            _lowTable.Signature = _signature;
        }
        protected override ushort GetSignature()
        {
            return _lowTable.Signature;
        }
        protected override byte GetSubType()
        {
            return _lowTable.SubType;
        }
        protected override byte[] SerializeLowTable()
        {
            return CyConfigTable.SerializeStructure(_lowTable);
        }
        protected override void DeserializeLowTable(byte[] serialData)
        {
            _lowTable = CyConfigTable.DeserializeStructure<LowerConfigTable>(serialData);
        }
        /// <summary>
        /// Returns only the first 256 bytes, matching the size of LowerConfigTable, so the
        /// deserializer never sees the variable-length blocks. The input must be at least 256 bytes
        /// long, or Array.Copy throws.
        /// </summary>
        protected override byte[] GetLowTableByteArray(byte[] byteArray)
        {
            byte[] result = new byte[256];

            //Backup original data
            Array.Copy(byteArray, result, 256);

            return result;
        }
        /// <summary>
        /// Fills the lower table and appends the data blocks from port 0 of the model. Only
        /// portTable[0] is used. Fields guarded by a false nodeExist are not written and keep their
        /// previous values in _lowTable.
        /// </summary>
        public override void SaveFromDataBase(CyConfigDataBase data)
        {
            _lowTable.Version = data.tableInfo.Version;
            _lowTable.SubType = data.tableInfo.subType;
            // Records the total buffer length (512 from the constructor), not the 256-byte
            // lower-table size.
            _lowTable.TableSize = (ushort)_byteTable.Length;

            _lowTable.FlashingVid = data.devParam.flashingVid;
            _lowTable.FlashingMode = data.devParam.flashingMode;

            CyPortTableDb po = data.portTable[0];

            // Each Offset is taken from GetDataPointer before the matching write, so it points at
            // where that block starts. The write's return value becomes the Size. Changing the
            // order of these pairs moves the blocks in the output.
            _lowTable.DidOffset = GetDataPointer(true);
            _lowTable.DidSize = Write1dArrayToUpperTable(po.vdmInfo.didResp);

            _lowTable.SvidOffset = GetDataPointer(true);
            _lowTable.SvidSize = Write1dArrayToUpperTable(po.vdmInfo.svidResp);

            _lowTable.DmodeOffset = GetDataPointer(true);
            _lowTable.DmodeSize = Write1dArrayToUpperTable(po.vdmInfo.modeResp);

            _lowTable.RaTimeOut = po.emcaInfo.raTimeout;

            // PortType and PortRole both receive portRole, and the two Default fields both receive
            // dfltPortRole. ConvertToDataBase reads back only PortRole and DefaultPortRole.
            _lowTable.PortType = po.portInfo.portRole;
            _lowTable.DefaultPortType = po.portInfo.dfltPortRole;
            _lowTable.PortRole = po.portInfo.portRole;
            _lowTable.DefaultPortRole = po.portInfo.dfltPortRole;
            _lowTable.TypeCCurrent = po.portInfo.curLevel;

            _lowTable.SourceConnectedBattery = po.portInfo.isSrcBat;
            _lowTable.SinkConnectedBattery = po.portInfo.isSnkBat;
            _lowTable.GiveBackFlag = po.portInfo.sinkGiveBack;
            _lowTable.MinimumOperatingCurrent = po.portInfo.minOpCurPower;
            _lowTable.USBSuspendSupport = po.portInfo.sinkUsbSuspend;
            _lowTable.USBCommunicationSupport = po.portInfo.sinkUsbComm;

            _lowTable.SwapResponse = po.portInfo.swapResponses;
            _lowTable.DRPToggle = po.portInfo.rpRdToggle;

            _lowTable.EcInitPeriod = po.portInfo.ecInitDone;

            _lowTable.DefaultSourcePDOMask = po.portInfo.defaultSrcPdoMask;
            // A null srcPdo array gives a count of 0 rather than an exception. The count is stored
            // as a byte.
            try
            {
                _lowTable.SourcePDOsCount = (byte)po.portInfo.srcPdo.Length;
            }
            catch (NullReferenceException)
            {
                _lowTable.SourcePDOsCount = 0;
            }

            _lowTable.DefaultSinkPDOMask = po.portInfo.defaultSinkPdoMask;
            try
            {
                _lowTable.SinkPDOsCount = (byte)po.portInfo.sinkPdo.Length;
            }
            catch (NullReferenceException)
            {
                _lowTable.SinkPDOsCount = 0;
            }

            _lowTable.RpSupported = po.portInfo.rpSupported;
            _lowTable.USBPDOperationSupport = po.portInfo.usbPdSupported;
            _lowTable.VCONNOCPCurrentThreshold = po.portInfo.vconOcpThresh;
            _lowTable.TrySrcSink = po.portInfo.trySrcEn;

            // Always a fresh 7-element array, matching the marshalled SizeConst. Unused slots stay
            // 0, and an input longer than 7 makes CopyTo throw ArgumentException, which is not
            // caught here.
            _lowTable.SourcePDOs = new uint[7];
            try
            {
                po.portInfo.srcPdo.CopyTo(_lowTable.SourcePDOs, 0);
            }
            catch(NullReferenceException){}

            _lowTable.SinkPDOs = new uint[7];
            _lowTable.SinkMinMaxCurrent = new ushort[7];
            // If sinkPdo is null, the NullReferenceException skips the sinkMinMaxCurrent copy too,
            // and both arrays stay all zero.
            try
            {
                po.portInfo.sinkPdo.CopyTo(_lowTable.SinkPDOs, 0);
                po.portInfo.sinkMinMaxCurrent.CopyTo(_lowTable.SinkMinMaxCurrent, 0);
            }
            catch (NullReferenceException) { }

            _lowTable.ProtectionEnable = po.powerProtection.protectionEnV0;
            if (po.powerProtection.vbusOvp.nodeExist)
            {
                _lowTable.OVPThresholdPercentage = po.powerProtection.vbusOvp.Threshold;
                _lowTable.OVPDebouncePeriod = po.powerProtection.vbusOvp.DebouncePeriod;
            }
            if (po.powerProtection.vbusOcp.nodeExist)
            {
                _lowTable.OCPSamplePeriod = po.powerProtection.vbusOcp.SamplePeriod;
                _lowTable.OCPSampleCount = po.powerProtection.vbusOcp.SampleCount;
                _lowTable.OCPOffTime = po.powerProtection.vbusOcp.Offtime;
                _lowTable.OCPRetryCount = po.powerProtection.vbusOcp.RetryCount;
            }
            if (po.powerProtection.vbusUvp.nodeExist)
            {
                _lowTable.UVPThresholdPercentage = po.powerProtection.vbusUvp.Threshold;
                _lowTable.UVPDebouncePeriod = po.powerProtection.vbusUvp.DebouncePeriod;
                _lowTable.UVPTimerPeriod = po.powerProtection.vbusUvp.TimerPeriod;
            }
            if (po.powerProtection.otp.nodeExist)
            {
                _lowTable.OTPSamplePeriod = po.powerProtection.otp.SamplePeriod;
                _lowTable.OTPSampleCount = po.powerProtection.otp.SampleCount;
                _lowTable.OTPOffTime = po.powerProtection.otp.Offtime;
                _lowTable.OTPRetryCount = po.powerProtection.otp.RetryCount;
            }
            _lowTable.MuxelGpioMap = po.muxselInfo.gpioList;

            _lowTable.DpModesSupported = po.dpInfo.modeSupported;
            _lowTable.DpMuxControl = po.dpInfo.muxControl;
            _lowTable.DpModeTrigger = po.dpInfo.modeTrigger;
            _lowTable.DpPrefMode = po.dpInfo.prefMode;

            if (po.bbInfo.nodeExist)
            {
                _lowTable.BillBoardEnable = po.bbInfo.bbEnable;
                _lowTable.BillBoardProgrammer = po.bbInfo.bbHidEnable;
                _lowTable.BillBoardTimeOut = po.bbInfo.bbTimeout;
                _lowTable.DpOperation = po.bbInfo.dongleModes;
                _lowTable.ECPresent = po.bbInfo.bbEcPresent;
            }

            // The manufacturer block is always appended, even when empty.
            _lowTable.MfgInfoOffset = GetDataPointer(true);
            _lowTable.MfgInfoSize = Write1dArrayToUpperTable(data.devParam.mfgStrComplete);

            // The extended source capability block is appended only when non-empty. Otherwise
            // ExtSrcCapOffset and ExtSrcCapSize keep their previous values.
            if (po.vdmInfo.scedbResponse.Length != 0)
            {
                _lowTable.ExtSrcCapOffset = GetDataPointer(true);
                _lowTable.ExtSrcCapSize = Write1dArrayToUpperTable(po.vdmInfo.scedbResponse);
            }
            _userParam = data.userParameter.parameter;
        }
        /// <summary>
        /// Builds a one-port model from the current lower table and data blocks. All protection,
        /// billboard and user-parameter nodes are marked present, whatever the values are.
        /// </summary>
        public override CyConfigDataBase ConvertToDataBase()
        {
            CyConfigDataBase data = new CyConfigDataBase(1);

            data.tableInfo = new CyTableInfoDb();
            data.tableInfo.Version = _lowTable.Version;
            data.tableInfo.subType = _lowTable.SubType;

            data.devParam = new CyDevParamDb();
            data.devParam.flashingVid = _lowTable.FlashingVid;
            data.devParam.flashingMode = _lowTable.FlashingMode;

            CyPortTableDb po = data.portTable[0];

            po.vdmInfo = new CyVdmInfoDb();
            po.vdmInfo.didResp = ReadByteArray(_lowTable.DidOffset, _lowTable.DidSize);
            po.vdmInfo.svidResp = ReadByteArray(_lowTable.SvidOffset, _lowTable.SvidSize);
            po.vdmInfo.modeResp = ReadByteArray(_lowTable.DmodeOffset, _lowTable.DmodeSize);
            po.emcaInfo.raTimeout = _lowTable.RaTimeOut;

            po.portInfo = new CyPortInfoDb();
            po.portInfo.portRole = _lowTable.PortRole;
            po.portInfo.dfltPortRole = _lowTable.DefaultPortRole;
            po.portInfo.curLevel = _lowTable.TypeCCurrent;
            po.portInfo.isSrcBat = _lowTable.SourceConnectedBattery;
            po.portInfo.isSnkBat = _lowTable.SinkConnectedBattery;
            po.portInfo.sinkGiveBack = _lowTable.GiveBackFlag;
            po.portInfo.minOpCurPower = _lowTable.MinimumOperatingCurrent;
            po.portInfo.sinkUsbSuspend = _lowTable.USBSuspendSupport;
            po.portInfo.sinkUsbComm = _lowTable.USBCommunicationSupport;
            po.portInfo.swapResponses = _lowTable.SwapResponse;
            po.portInfo.rpRdToggle = _lowTable.DRPToggle;

            po.portInfo.defaultSrcPdoMask = _lowTable.DefaultSourcePDOMask;
            po.portInfo.defaultSinkPdoMask = _lowTable.DefaultSinkPDOMask;
            po.portInfo.rpSupported = _lowTable.RpSupported;
            po.portInfo.usbPdSupported = _lowTable.USBPDOperationSupport;
            po.portInfo.vconOcpThresh = _lowTable.VCONNOCPCurrentThreshold;
            po.portInfo.trySrcEn = _lowTable.TrySrcSink;
            po.portInfo.ecInitDone = _lowTable.EcInitPeriod;

            // Counts above 7 are rejected because the PDO arrays hold exactly 7 entries.
            // Array.Resize would otherwise pad them with zeros instead of failing.
            if (_lowTable.SourcePDOsCount > 7)
            {
                throw new SyriRelExceptionToBePopedUp(Properties.Resources.ErrorInvalidSrcPdoCount);
            }
            if (_lowTable.SinkPDOsCount > 7)
            {
                throw new SyriRelExceptionToBePopedUp(Properties.Resources.ErrorInvalidSinkPdoCount);
            }
            // Truncates the fixed 7-entry array to the stored count. For example, a count of 3
            // keeps entries 0 to 2, and a count of 0 gives an empty array.
            uint[] ts = _lowTable.SourcePDOs;
            Array.Resize(ref ts, _lowTable.SourcePDOsCount);
            po.portInfo.srcPdo = ts;
            uint[] ts1 = _lowTable.SinkPDOs;
            Array.Resize(ref ts1, _lowTable.SinkPDOsCount);
            po.portInfo.sinkPdo = ts1;
            // Sink min/max currents are paired with sink PDOs, so they are cut to SinkPDOsCount as
            // well.
            ushort[] ts2 = _lowTable.SinkMinMaxCurrent;
            Array.Resize(ref ts2, _lowTable.SinkPDOsCount);
            po.portInfo.sinkMinMaxCurrent = ts2;

            po.powerProtection = new CyPowerProtectionDb();
            po.powerProtection.protectionEnV0 = _lowTable.ProtectionEnable;

            po.powerProtection.vbusOvp.nodeExist = true;
            po.powerProtection.vbusOvp.Threshold = _lowTable.OVPThresholdPercentage;
            po.powerProtection.vbusOvp.DebouncePeriod = _lowTable.OVPDebouncePeriod;

            po.powerProtection.vbusOcp.nodeExist = true;
            po.powerProtection.vbusOcp.SamplePeriod = _lowTable.OCPSamplePeriod;
            po.powerProtection.vbusOcp.SampleCount = _lowTable.OCPSampleCount;
            po.powerProtection.vbusOcp.Offtime = _lowTable.OCPOffTime;
            po.powerProtection.vbusOcp.RetryCount = _lowTable.OCPRetryCount;

            po.powerProtection.vbusUvp.nodeExist = true;
            po.powerProtection.vbusUvp.Threshold = _lowTable.UVPThresholdPercentage;
            po.powerProtection.vbusUvp.DebouncePeriod = _lowTable.UVPDebouncePeriod;
            po.powerProtection.vbusUvp.TimerPeriod = _lowTable.UVPTimerPeriod;

            po.powerProtection.otp.nodeExist = true;
            po.powerProtection.otp.SamplePeriod = _lowTable.OTPSamplePeriod;
            po.powerProtection.otp.SampleCount = _lowTable.OTPSampleCount;
            po.powerProtection.otp.Offtime = _lowTable.OTPOffTime;
            po.powerProtection.otp.RetryCount = _lowTable.OTPRetryCount;

            po.muxselInfo.gpioList = _lowTable.MuxelGpioMap;
            po.dpInfo = new CyDpInfoDb();

            po.dpInfo.modeSupported = _lowTable.DpModesSupported;
            po.dpInfo.muxControl = _lowTable.DpMuxControl;
            po.dpInfo.modeTrigger = _lowTable.DpModeTrigger;
            po.dpInfo.prefMode = _lowTable.DpPrefMode;


            po.bbInfo = new CyBbInfoDb();
            po.bbInfo.nodeExist = true;
            po.bbInfo.bbEnable = _lowTable.BillBoardEnable;
            po.bbInfo.bbHidEnable = _lowTable.BillBoardProgrammer;
            po.bbInfo.bbTimeout = _lowTable.BillBoardTimeOut;
            po.bbInfo.dongleModes = _lowTable.DpOperation;
            po.bbInfo.bbEcPresent = _lowTable.ECPresent;

            data.devParam.mfgStrComplete
                = ReadByteArray(_lowTable.MfgInfoOffset, _lowTable.MfgInfoSize);
            po.vdmInfo.scedbResponse
                = ReadByteArray(_lowTable.ExtSrcCapOffset, _lowTable.ExtSrcCapSize);
            // A 23-byte response is extended to 24 bytes. Array.Resize appends a single zero byte.
            if (po.vdmInfo.scedbResponse.Length == 23)//Padding first
            {
                Array.Resize(ref po.vdmInfo.scedbResponse, 24);
            }
            data.userParameter = new CyUserParameterDb();
            data.userParameter.nodeExist = true;
            data.userParameter.parameter = _userParam;
            // Runs last, after didResp has been filled from the data block.
            data.ExtractVidPidFromIdResponse();

            return data;
        }
        /// <summary>
        /// Packed binary image of the lower table. It must marshal to exactly 256 bytes, the size
        /// used by GetLowTableByteArray and _userParamOffset. The running byte offsets are: Reserv0
        /// ends at 20, Reserv1 at 44, Reserv2 at 80, SinkPDOs at 152, Reserv3 at 160, Reserv4 at
        /// 208, Reserv5 at 224, Reserv6 at 242 and Reserv7 at 256. Adding, removing or resizing any
        /// field shifts every later field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        private struct LowerConfigTable
        {
            /*00+04*/
            public UInt16 Signature;
            public byte Type;
            public byte SubType;
            public UInt16 Version;
            public UInt16 TableSize;
            public byte TableCheckSum;
            /// <summary>
            /// Padding that keeps FlashingVid at byte 20.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11,
         ArraySubType = UnmanagedType.U1)]
            public byte[] Reserv0;
            public UInt16 FlashingVid;
            public UInt16 FlashingMode;
            public UInt16 DidOffset;
            public UInt16 DidSize;
            public UInt16 SvidOffset;
            public UInt16 SvidSize;
            public UInt16 DmodeOffset;
            public UInt16 DmodeSize;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8,
         ArraySubType = UnmanagedType.U1)]
            public byte[] Reserv1;
            public UInt16 RaTimeOut;
            public byte ProtectionEnable;
            public byte OVPThresholdPercentage;
            public byte OVPDebouncePeriod;
            public byte UVPThresholdPercentage;
            public byte UVPDebouncePeriod;
            public byte UVPTimerPeriod;
            public byte OCPSamplePeriod;
            public byte OCPSampleCount;
            public byte OCPOffTime;
            public byte OCPRetryCount;

            public byte OTPSamplePeriod;
            public byte OTPSampleCount;
            public byte OTPOffTime;
            public byte OTPRetryCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20,
         ArraySubType = UnmanagedType.U1)]
            public byte[] Reserv2;

            public byte PortType;
            public byte DefaultPortType;
            public byte PortRole;
            public byte DefaultPortRole;
            public byte TypeCCurrent;
            public byte SourcePDOsCount;
            public byte SinkPDOsCount;
            public byte SourceConnectedBattery;
            public byte SinkConnectedBattery;
            public byte GiveBackFlag;
            public UInt16 MinimumOperatingCurrent;
            public byte USBSuspendSupport;
            public byte USBCommunicationSupport;
            public byte SwapResponse;
            public byte DRPToggle;

            /// <summary>
            /// Seven 4-byte entries, 28 bytes in all. SaveFromDataBase and ConvertToDataBase both
            /// assume exactly 7.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7,
         ArraySubType = UnmanagedType.U1)]
            public UInt32[] SourcePDOs;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7,
         ArraySubType = UnmanagedType.U1)]
            public UInt32[] SinkPDOs;
            public byte DefaultSourcePDOMask;
            public byte DefaultSinkPDOMask;
            public byte RpSupported;
            public byte USBPDOperationSupport;
            public UInt16 VCONNOCPCurrentThreshold;
            public byte TrySrcSink;
            /// <summary>
            /// One byte that brings SinkMinMaxCurrent to byte 160.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1,
         ArraySubType = UnmanagedType.U1)]
            private byte[] Reserv3;

            /// <summary>
            /// Seven 2-byte entries, one per sink PDO, in the same index order as SinkPDOs.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7,
         ArraySubType = UnmanagedType.U1)]
            public UInt16[] SinkMinMaxCurrent;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 34,
                ArraySubType = UnmanagedType.U1)]
            private byte[] Reserv4;

            /// <summary>
            /// Eight bytes, copied as the same array reference to and from gpioList.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U1)]
            public byte[] MuxelGpioMap;

            public byte DpModesSupported;
            public byte DpMuxControl;
            public byte DpModeTrigger;
            public byte DpPrefMode;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4,
                ArraySubType = UnmanagedType.U1)]
            public byte[] Reserv5;

            public byte BillBoardEnable;
            public byte BillBoardProgrammer;
            public UInt16 BillBoardTimeOut;
            public byte DpOperation;
            public byte ECPresent;
            public UInt16 EcInitPeriod;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10,
                ArraySubType = UnmanagedType.U1)]
            public byte[] Reserv6;

            /// <summary>
            /// Offset/size pair read by ConvertToDataBase even when SaveFromDataBase skipped
            /// writing it.
            /// </summary>
            public UInt16 ExtSrcCapOffset;
            public UInt16 ExtSrcCapSize;
            public UInt16 MfgInfoOffset;
            public UInt16 MfgInfoSize;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6,
                ArraySubType = UnmanagedType.U1)]
            public byte[] Reserv7;
        }
    }
}
