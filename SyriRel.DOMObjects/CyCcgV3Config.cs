/*
 * Converts one port's settings between the in-memory CyConfigDataBase model and a packed binary
 * table made of a fixed-layout LowerConfigTable struct followed by variable-length blocks.
 * SaveFromDataBase copies scalar settings into the struct. For each byte array, it takes an offset
 * from GetDataPointer, writes the array with Write1dArrayToUpperTable and stores the size that
 * call returns. ConvertToDataBase reverses this: it reads each block back with ReadByteArray from
 * its stored offset and size, and trims the seven-slot PDO arrays to their recorded counts. The
 * small protected overrides let the base class create, sign, serialize and deserialize the struct
 * through CyConfigTable.
 */
using System;
using System.Runtime.InteropServices;
using SyriRel.Utils;
using System.Collections.Generic;



namespace SyriRel.DOMObjects
{
    /// <summary>
    /// Only portTable[0] is read or written in either direction, so this layout carries the
    /// settings of a single port.
    /// </summary>
    public class CyCcgV3Config : CyCcgConfiguration
    {

        /// <summary>
        /// Fixed part of the table. CreateLowTable resets it, DeserializeLowTable or
        /// SaveFromDataBase fills it, and SerializeLowTable turns it back into bytes.
        /// </summary>
        private LowerConfigTable _lowTable;
        /// <summary>
        /// Constructor
        /// </summary>
        public CyCcgV3Config()
            : base(512)
        {
            // Variable-length blocks written by SaveFromDataBase start at byte 288, which leaves
            // 32 bytes between _userParamOffset (256) and the first block.
            _dataPointer = 288; //18 * 4 * 4
            _userParamOffset = 256; //18 * 4 * 4 - 32
        }
        protected override void CreateLowTable()
        {
            // Because LowerConfigTable is a struct, assigning a new instance clears every field to
            // zero and leaves its array fields null until they are set.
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
            // The byte positions come from the struct's declared field order, Pack = 1 and the
            // MarshalAs sizes, so reordering or resizing a field moves every later field.
            return CyConfigTable.SerializeStructure(_lowTable);
        }
        protected override void DeserializeLowTable(byte[] serialData)
        {
            _lowTable = CyConfigTable.DeserializeStructure<LowerConfigTable>(serialData);
        }
        protected override byte[] GetLowTableByteArray(byte[] byteArray)
        {
            // Only the first 256 bytes are kept. An input shorter than that makes Array.Copy throw
            // ArgumentException.
            byte[] result = new byte[256];

            //Backup original data
            Array.Copy(byteArray, result, 256);

            return result;
        }
        public override void SaveFromDataBase(CyConfigDataBase data)
        {
            _lowTable.Version = data.tableInfo.Version;
            _lowTable.SubType = data.tableInfo.subType;
            // Records the length of _byteTable as it stands when this method runs.
            _lowTable.TableSize = (ushort)_byteTable.Length;

            _lowTable.FlashingVid = data.devParam.flashingVid;
            _lowTable.FlashingMode = data.devParam.flashingMode;

            // Every per-port value below comes from the first port entry only.
            CyPortTableDb port = data.portTable[0];

            // Each offset is fetched just before its array is written and paired with the size
            // returned by that write. The blocks go out in the order Did, Svid, Dmode,
            // manufacturer data and then, if present, ExtSrcCap.
            _lowTable.DidOffset = GetDataPointer(true);
            _lowTable.DidSize = Write1dArrayToUpperTable(port.vdmInfo.didResp);

            _lowTable.SvidOffset = GetDataPointer(true);
            _lowTable.SvidSize = Write1dArrayToUpperTable(port.vdmInfo.svidResp);

            _lowTable.DmodeOffset = GetDataPointer(true);
            _lowTable.DmodeSize = Write1dArrayToUpperTable(port.vdmInfo.modeResp);

            _lowTable.RaTimeOut = port.emcaInfo.raTimeout;

            // PortType and PortRole both receive portRole, and both default fields receive
            // dfltPortRole. ConvertToDataBase reads back only PortRole and DefaultPortRole.
            _lowTable.PortType = port.portInfo.portRole;
            _lowTable.DefaultPortType = port.portInfo.dfltPortRole;
            _lowTable.PortRole = port.portInfo.portRole;
            _lowTable.DefaultPortRole = port.portInfo.dfltPortRole;
            _lowTable.TypeCCurrent = port.portInfo.curLevel;

            _lowTable.SourceConnectedBattery = port.portInfo.isSrcBat;
            _lowTable.SinkConnectedBattery = port.portInfo.isSnkBat;
            _lowTable.GiveBackFlag = port.portInfo.sinkGiveBack;
            _lowTable.MinimumOperatingCurrent = port.portInfo.minOpCurPower;
            _lowTable.USBSuspendSupport = port.portInfo.sinkUsbSuspend;
            _lowTable.USBCommunicationSupport = port.portInfo.sinkUsbComm;

            _lowTable.SwapResponse = port.portInfo.swapResponses;
            _lowTable.DRPToggle = port.portInfo.rpRdToggle;

            _lowTable.EcInitPeriod = port.portInfo.ecInitDone;

            _lowTable.DefaultSourcePDOMask = port.portInfo.defaultSrcPdoMask;
            // A null srcPdo array throws NullReferenceException here, which is caught so the count
            // becomes 0. The byte cast keeps only the low 8 bits of the length.
            try
            {
                _lowTable.SourcePDOsCount = (byte)port.portInfo.srcPdo.Length;
            }
            catch (NullReferenceException)
            {
                _lowTable.SourcePDOsCount = 0;
            }

            _lowTable.DefaultSinkPDOMask = port.portInfo.defaultSinkPdoMask;
            try
            {
                _lowTable.SinkPDOsCount = (byte)port.portInfo.sinkPdo.Length;
            }
            catch (NullReferenceException)
            {
                _lowTable.SinkPDOsCount = 0;
            }

            _lowTable.RpSupported = port.portInfo.rpSupported;
            _lowTable.USBPDOperationSupport = port.portInfo.usbPdSupported;
            _lowTable.VCONNOCPCurrentThreshold = port.portInfo.vconnOcpThresh;
            _lowTable.TrySrcSink = port.portInfo.trySrcEn;

            // Always allocates seven slots, matching the SizeConst of 7. A source array longer
            // than seven makes CopyTo throw ArgumentException, which is not caught. Unused slots
            // stay zero.
            _lowTable.SourcePDOs = new uint[7];
            try
            {
                port.portInfo.srcPdo.CopyTo(_lowTable.SourcePDOs, 0);
            }
            catch(NullReferenceException){}

            _lowTable.SinkPDOs = new uint[7];
            _lowTable.SinkMinMaxCurrent = new ushort[7];
            // Both copies share one catch. If sinkPdo is null, sinkMinMaxCurrent is not copied
            // even when it is non-null; if only sinkMinMaxCurrent is null, SinkPDOs keeps its
            // copied values and SinkMinMaxCurrent stays all zeros.
            try
            {
                port.portInfo.sinkPdo.CopyTo(_lowTable.SinkPDOs, 0);
                port.portInfo.sinkMinMaxCurrent.CopyTo(_lowTable.SinkMinMaxCurrent, 0);
            }
            catch (NullReferenceException) { }

            _lowTable.ProtectionEnable = port.powerProtection.protectionEnV0;
            // Each protection group is copied only when its node exists. Otherwise its fields keep
            // whatever values _lowTable already holds.
            if (port.powerProtection.vbusOvp.nodeExist)
            {
                _lowTable.OVPThresholdPercentage = port.powerProtection.vbusOvp.Threshold;
                _lowTable.OVPDebouncePeriod = port.powerProtection.vbusOvp.DebouncePeriod;
            }
            if (port.powerProtection.vbusOcp.nodeExist)
            {
                _lowTable.OCPSamplePeriod = port.powerProtection.vbusOcp.SamplePeriod;
                _lowTable.OCPSampleCount = port.powerProtection.vbusOcp.SampleCount;
                _lowTable.OCPOffTime = port.powerProtection.vbusOcp.Offtime;
                _lowTable.OCPRetryCount = port.powerProtection.vbusOcp.RetryCount;
            }
            if (port.powerProtection.vbusUvp.nodeExist)
            {
                _lowTable.UVPThresholdPercentage = port.powerProtection.vbusUvp.Threshold;
                _lowTable.UVPDebouncePeriod = port.powerProtection.vbusUvp.DebouncePeriod;
                _lowTable.UVPTimerPeriod = port.powerProtection.vbusUvp.TimerPeriod;
            }
            if (port.powerProtection.otp.nodeExist)
            {
                _lowTable.OTPSamplePeriod = port.powerProtection.otp.SamplePeriod;
                _lowTable.OTPSampleCount = port.powerProtection.otp.SampleCount;
                _lowTable.OTPOffTime = port.powerProtection.otp.Offtime;
                _lowTable.OTPRetryCount = port.powerProtection.otp.RetryCount;
            }
            _lowTable.MuxelGpioMap = port.muxselInfo.gpioList;

            _lowTable.DpModesSupported = port.dpInfo.modeSupported;
            _lowTable.DpMuxControl = port.dpInfo.muxControl;
            _lowTable.DpModeTrigger = port.dpInfo.modeTrigger;
            _lowTable.DpPrefMode = port.dpInfo.prefMode;

            // Billboard fields follow the same rule: when the node is absent, the current struct
            // values stay in place.
            if (port.bbInfo.nodeExist)
            {
                _lowTable.BillBoardEnable = port.bbInfo.bbEnable;
                _lowTable.BillBoardProgrammer = port.bbInfo.bbHidEnable;
                _lowTable.BillBoardTimeOut = port.bbInfo.bbTimeout;
                _lowTable.DpOperation = port.bbInfo.dongleModes;
                _lowTable.ECPresent = port.bbInfo.bbEcPresent;
            }

            // The manufacturer block is always appended, even when empty.
            _lowTable.MfgInfoOffset = GetDataPointer(true);
            _lowTable.MfgInfoSize = Write1dArrayToUpperTable(data.devParam.mfgStrComplete);

            // ExtSrcCap is written only for a non-empty response. When it is skipped,
            // ExtSrcCapOffset and ExtSrcCapSize keep their current values.
            if (port.vdmInfo.scedbResponse.Length != 0)
            {
                _lowTable.ExtSrcCapOffset = GetDataPointer(true);
                _lowTable.ExtSrcCapSize = Write1dArrayToUpperTable(port.vdmInfo.scedbResponse);
            }
            // User parameters are not placed in the struct; they are kept in the base field
            // _userParam.
            _userParam = data.userParameter.parameter;
        }
        public override CyConfigDataBase ConvertToDataBase()
        {
            // The constructor argument is 1, and only portTable[0] is filled in below.
            CyConfigDataBase data = new CyConfigDataBase(1);

            data.tableInfo = new CyTableInfoDb();
            data.tableInfo.Version = _lowTable.Version;
            data.tableInfo.subType = _lowTable.SubType;

            data.devParam = new CyDevParamDb();
            data.devParam.flashingVid = _lowTable.FlashingVid;
            data.devParam.flashingMode = _lowTable.FlashingMode;

            CyPortTableDb port = data.portTable[0];

            port.vdmInfo = new CyVdmInfoDb();
            port.vdmInfo.didResp = ReadByteArray(_lowTable.DidOffset, _lowTable.DidSize);
            port.vdmInfo.svidResp = ReadByteArray(_lowTable.SvidOffset, _lowTable.SvidSize);
            port.vdmInfo.modeResp = ReadByteArray(_lowTable.DmodeOffset, _lowTable.DmodeSize);
            port.emcaInfo.raTimeout = _lowTable.RaTimeOut;

            port.portInfo = new CyPortInfoDb();
            port.portInfo.portRole = _lowTable.PortRole;
            port.portInfo.dfltPortRole = _lowTable.DefaultPortRole;
            port.portInfo.curLevel = _lowTable.TypeCCurrent;
            port.portInfo.isSrcBat = _lowTable.SourceConnectedBattery;
            port.portInfo.isSnkBat = _lowTable.SinkConnectedBattery;
            port.portInfo.sinkGiveBack = _lowTable.GiveBackFlag;
            port.portInfo.minOpCurPower = _lowTable.MinimumOperatingCurrent;
            port.portInfo.sinkUsbSuspend = _lowTable.USBSuspendSupport;
            port.portInfo.sinkUsbComm = _lowTable.USBCommunicationSupport;
            port.portInfo.swapResponses = _lowTable.SwapResponse;
            port.portInfo.rpRdToggle = _lowTable.DRPToggle;

            port.portInfo.defaultSrcPdoMask = _lowTable.DefaultSourcePDOMask;
            port.portInfo.defaultSinkPdoMask = _lowTable.DefaultSinkPDOMask;
            port.portInfo.rpSupported = _lowTable.RpSupported;
            port.portInfo.usbPdSupported = _lowTable.USBPDOperationSupport;
            port.portInfo.vconnOcpThresh = _lowTable.VCONNOCPCurrentThreshold;
            port.portInfo.trySrcEn = _lowTable.TrySrcSink;
            port.portInfo.ecInitDone = _lowTable.EcInitPeriod;

            // Both counts are checked before any resizing, because a count above seven cannot fit
            // the seven-slot arrays read from the table. The check throws an exception whose text
            // comes from the resources.
            if (_lowTable.SourcePDOsCount > 7)
            {
                throw new SyriRelExceptionToBePopedUp(Properties.Resources.ErrorInvalidSrcPdoCount);
            }
            if (_lowTable.SinkPDOsCount > 7)
            {
                throw new SyriRelExceptionToBePopedUp(Properties.Resources.ErrorInvalidSinkPdoCount);
            }
            // Array.Resize trims each array to its recorded count. For example, a SourcePDOsCount
            // of 3 keeps SourcePDOs[0..2] and drops the other four slots. A count of 0 yields an
            // empty array.
            uint[] sourcePdos = _lowTable.SourcePDOs;
            Array.Resize(ref sourcePdos, _lowTable.SourcePDOsCount);
            port.portInfo.srcPdo = sourcePdos;
            uint[] sinkPdos = _lowTable.SinkPDOs;
            Array.Resize(ref sinkPdos, _lowTable.SinkPDOsCount);
            port.portInfo.sinkPdo = sinkPdos;
            ushort[] sinkMinMaxCurrent = _lowTable.SinkMinMaxCurrent;
            // The min/max current list is trimmed to the sink PDO count, so it stays parallel with
            // sinkPdo.
            Array.Resize(ref sinkMinMaxCurrent, _lowTable.SinkPDOsCount);
            port.portInfo.sinkMinMaxCurrent = sinkMinMaxCurrent;

            port.powerProtection = new CyPowerProtectionDb();
            port.powerProtection.protectionEnV0 = _lowTable.ProtectionEnable;

            // All four protection nodes, and the billboard node below, are marked present on the
            // way back. A later SaveFromDataBase will therefore copy their values even if they
            // were absent in the database first saved.
            port.powerProtection.vbusOvp.nodeExist = true;
            port.powerProtection.vbusOvp.Threshold = _lowTable.OVPThresholdPercentage;
            port.powerProtection.vbusOvp.DebouncePeriod = _lowTable.OVPDebouncePeriod;

            port.powerProtection.vbusOcp.nodeExist = true;
            port.powerProtection.vbusOcp.SamplePeriod = _lowTable.OCPSamplePeriod;
            port.powerProtection.vbusOcp.SampleCount = _lowTable.OCPSampleCount;
            port.powerProtection.vbusOcp.Offtime = _lowTable.OCPOffTime;
            port.powerProtection.vbusOcp.RetryCount = _lowTable.OCPRetryCount;

            port.powerProtection.vbusUvp.nodeExist = true;
            port.powerProtection.vbusUvp.Threshold = _lowTable.UVPThresholdPercentage;
            port.powerProtection.vbusUvp.DebouncePeriod = _lowTable.UVPDebouncePeriod;
            port.powerProtection.vbusUvp.TimerPeriod = _lowTable.UVPTimerPeriod;

            port.powerProtection.otp.nodeExist = true;
            port.powerProtection.otp.SamplePeriod = _lowTable.OTPSamplePeriod;
            port.powerProtection.otp.SampleCount = _lowTable.OTPSampleCount;
            port.powerProtection.otp.Offtime = _lowTable.OTPOffTime;
            port.powerProtection.otp.RetryCount = _lowTable.OTPRetryCount;

            port.muxselInfo.gpioList = _lowTable.MuxelGpioMap;
            port.dpInfo = new CyDpInfoDb();

            port.dpInfo.modeSupported = _lowTable.DpModesSupported;
            port.dpInfo.muxControl = _lowTable.DpMuxControl;
            port.dpInfo.modeTrigger = _lowTable.DpModeTrigger;
            port.dpInfo.prefMode = _lowTable.DpPrefMode;


            port.bbInfo = new CyBbInfoDb();
            port.bbInfo.nodeExist = true;
            port.bbInfo.bbEnable = _lowTable.BillBoardEnable;
            port.bbInfo.bbHidEnable = _lowTable.BillBoardProgrammer;
            port.bbInfo.bbTimeout = _lowTable.BillBoardTimeOut;
            port.bbInfo.dongleModes = _lowTable.DpOperation;
            port.bbInfo.bbEcPresent = _lowTable.ECPresent;

            data.devParam.mfgStrComplete
                = ReadByteArray(_lowTable.MfgInfoOffset, _lowTable.MfgInfoSize);
            // This block is read whether or not SaveFromDataBase wrote it, using whatever offset
            // and size the table holds.
            port.vdmInfo.scedbResponse
                = ReadByteArray(_lowTable.ExtSrcCapOffset, _lowTable.ExtSrcCapSize);
            // For example, a 23-byte response becomes 24 bytes, and Array.Resize fills the added
            // last byte with zero.
            if (port.vdmInfo.scedbResponse.Length == 23)//Padding first
            {
                Array.Resize(ref port.vdmInfo.scedbResponse, 24);
            }
            data.userParameter = new CyUserParameterDb();
            data.userParameter.nodeExist = true;
            data.userParameter.parameter = _userParam;
            // Runs after didResp and every other field have been filled in.
            data.ExtractVidPidFromIdResponse();

            return data;
        }
        /// <summary>
        /// Pack = 1 removes all alignment padding, so each field sits directly after the previous
        /// one in the byte image.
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
            /// The reserved arrays only hold space so that later fields keep their byte positions.
            /// Their SizeConst values must not change.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11,
         ArraySubType = UnmanagedType.U1)]
            public byte[] Reserv0;
            public UInt16 FlashingVid;
            public UInt16 FlashingMode;
            /// <summary>
            /// The offset and size pairs are UInt16, so every block written by SaveFromDataBase
            /// must start and end within the first 65535 bytes.
            /// </summary>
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
            /// Seven entries each. SaveFromDataBase always allocates seven, and ConvertToDataBase
            /// rejects counts above seven.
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
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1,
         ArraySubType = UnmanagedType.U1)]
            private byte[] Reserv3;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7,
         ArraySubType = UnmanagedType.U1)]
            public UInt16[] SinkMinMaxCurrent;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 34,
                ArraySubType = UnmanagedType.U1)]
            private byte[] Reserv4;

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
            /// The ExtSrcCap and manufacturer offset and size pairs sit near the end of the struct,
            /// and Reserv7 follows them.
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
