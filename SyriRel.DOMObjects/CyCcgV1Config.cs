using System.Runtime.InteropServices;

namespace SyriRel.DOMObjects
{
    /// <summary>Class housing configuration table information.</summary>
    /// Configuration table is primary place to hold configuration of the application. Typical
    /// applications of configuration tables are USB Type-C, USB Type-C PD stuff. User will be
    /// interacting with configuration table via properties. Properties will not care for actual
    /// offsets in the table; instead, will use functions defined in this class.
    /// This design keeps configuration table very transparent, as strings and descriptors are
    /// stored in the table in their natural form, as required by the protocol.
    /// The present class creates necessary block in configuration table to house ports
    /// information. Each port block is different by virtue if it's num and hence container port
    /// specific data is in a structure. It is easy to write port structures because the port
    /// structures have data which is fixed in size. This leaves strings, descriptors and other
    /// assisting layer below.
    public class CyCcgV1Config : CyCcgConfiguration
    {
        /// <summary>Template structure to access the data in the configuration table.</summary>
        /// It will be wrong to access data as binary; instead always use the structure. The
        /// structure layout will represent exact layout on actual device.
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LowerConfigTable
        {
            /// <summary>Table signature.</summary>
            public ushort Signature; //[V0]
            /// <summary>type: [6:0]layout type, [7]: reserved</summary>
            public byte Type; //[V0]
            /// <summary>subtype: This type is used to differentiate devices.
            /// Value 0xFF: CCGx
            /// Value 0: Invalid (reserved to catch errors)            
            /// </summary>
            public byte SubType;
            /// <summary>layout version: hex. Eg: 0x0100 is version 1.0</summary>
            public ushort Version; //[V0]
            /// <summary>size of the complete layout table</summary>
            public ushort TableSize; //[V0]
            /// <summary>checksum on layout table data excluding checksum and flash checksum</summary>
            public byte TableCheckSum; //[V0]
            /// <summary>checksum on first 64 byte of layout</summary>
            public byte FlashCheckSum; //[V0]
            /// <summary>
            /// vid for programming got via FW download request. Set to 0 if not required. Eg: 0x4B4
            /// </summary>
            public ushort FlashingVid; //[V0]
            /// <summary>
            /// 15:8 - Flashing SID.
            /// 7:4 - Reserved.
            /// 3:0:
            ///     0x0 - HPI
            ///     0x4 - CDC_BOOTLOADER
            ///     0x5 - HID_BOOTLOADER
            ///     0x6- CDC_FLASHING
            ///     0x7 - HID_FLASHING
            ///    </summary>
            public ushort FlashingMode; //[V0]
            /// <summary>number of PD ports present on the device</summary>
            public byte PdPortCount; //[V0]
            /// <summary>reserv</summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 1)]
            public byte[] Reserv0; //[V0]
            /// <summary>firmware manufacture strings info offset</summary>
            public ushort MfgInfoOffset; //[V0]
            /// <summary>firmware manufacture strings info size</summary>
            public ushort MfgInfoSize; //[V0]
            /// <summary>reserv</summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 12)]
            public byte[] Reserv1; //[V0]
            /// <summary>
            /// The device layout has exactly two port blocks. The table cannot describe more than
            /// two ports, even though PdPortCount is a byte.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 2)]
            public PortConfiguration[] port; //[V0]
        }

        /// <summary>Template structure to access the data in the configuration table.</summary>
        /// It will be wrong to access data as binary; instead always use the structure. The
        /// structure layout will represent exact layout on actual device.
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct PortConfiguration
        {
            /// <summary>DID response offset</summary>
            public ushort DidOffset;//[V0]
            /// <summary>DID response size</summary>
            public ushort DidSize;//[V0]
            /// <summary>SVID list offset</summary>
            public ushort SvidOffset;//[V0]
            /// <summary>SVID list size</summary>
            public ushort SvidSize;//[V0]
            /// <summary>DisplayPort Mode list offset</summary>
            public ushort DmodeOffset;//[V0]
            /// <summary>DisplayPort Mode list size</summary>
            public ushort DmodeSize;//[V0]
            /// <summary>SCEDB response offset</summary>
            public ushort ExtSrcCapOffset;//[V0]
            /// <summary>SCEDB response size</summary>
            public ushort ExtSrcCapSize;//[V0]
            /// <summary>reserved</summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 8)]
            public byte[] Reserv0; //[V0]
            /// <summary>RA Timeout</summary>
            public ushort RaTimeOut; //[V0]
            /// <summary>reserved</summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 6)]
            public byte[] Reserv1; //[V0]

            /// <summary>
            /// 1 byte save port role.
            /// Bits 0-2: Port Role - 0 - Reserved, 1 - Sink, 2 - Source, 3 - DRP, 4 - Reserved.
            /// </summary>
            public byte PortRole;//[V0]
            /// <summary>
            /// 1 byte to store Port Default Port Role.
            /// Bits 0-2: Port Role - 0 - Reserved, 1 - Sink, 2 - Source, 3 - Reserved.
            /// </summary>
            public byte DefaultPortRole;//[V0]
            /// <summary>1 byte save type C current.</summary>
            public byte TypeCCurrent;//[V0]
            /// <summary>1 byte save source connected battery.</summary>
            public byte SourceConnectedBattery;//[V0]
            /// <summary>1 byte save sink connected battery.</summary>
            public byte SinkConnectedBattery;//[V0]
            /// <summary>1 byte save USB suspend supported.</summary>
            public byte USBSuspendSupport;//[V0]
            /// <summary>1 byte save USB communication supported.</summary>
            public byte USBCommunicationSupport;//[V0]
            /// <summary>1 byte save swap response.</summary>
            public byte SwapResponse;//[V0]
            /// <summary>1 byte save DRP toggle.</summary>
            public byte DRPToggle;//[V0]
            /// <summary>1 byte save source capabilities count.</summary>
            public byte SourcePDOsCount;//[V0]
            /// <summary>1 byte save default source capability mask value.</summary>
            public byte DefaultSourcePDOMask;//[V0]
            /// <summary>1 byte save sink capabilities count.</summary>
            public byte SinkPDOsCount;//[V0]
            /// <summary>1 byte save default sink capability mask value.</summary>
            public byte DefaultSinkPDOMask;//[V0]
            /// <summary>1 byte save Sink Type C current RP value supported.</summary>
            public byte RpSupported;//[V0]
            /// <summary>1 byte save USB PD operation supported.</summary>
            public byte USBPDOperationSupport;//[V0]
            /// <summary>1 byte save try.SRC enable.</summary>
            public byte TrySrcEnable;//[V0]
            /// <summary>1 byte save cable discovery enable.</summary>
            public byte CableDiscoveryEnable; //[V0]
            /// <summary>1 byte save dead battery support.</summary>
            public byte DeadBatterySupport;//[V0]
            /// <summary>1 byte save PD error recovery support.</summary>
            public byte PdErrorRecoverySupport;//[V0]
            /// <summary>1 byte save support disable or enable.</summary>
            /// A port can be disabled by this field
            public byte PdPortDisable;//[V0]
            /// <summary>FRS support control</summary>
            /// FRS support is selectable from device tuner. 1 to enable, 0 to disable.
            public byte FrsEnable;//[V0]
            /// <summary>reserved</summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 11)]
            public byte[] Reserv2; //[V0]
            /// <summary>Source capability list.</summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 7)]
            public uint[] SourcePDOs;//[V0]
            /// <summary>Sink capability list.</summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 7)]
            public uint[] SinkPDOs;//[V0]
            /// <summary>
            /// Holds one entry per sink PDO, in the same order as SinkPDOs. On read it is trimmed
            /// with SinkPDOsCount, so the two arrays must stay the same length.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 7)]
            public ushort[] SinkMinMaxCurrent;//[V0]
            /// <summary>reserved</summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 2)]
            public byte[] Reserv3; //[V0]
            /// <summary>V(BUS) fault protection.</summary>
            public byte ProtectionEnable;//[V0]
            // Overvoltage protection parameters start.
            /// <summary>OVP threshold percentage</summary>
            public byte OVPThresholdPercentage; //[V0]
            /// <summary>OVP debounce period</summary>
            public byte OVPDebouncePeriod; //[V0]
            // OCP parameters
            /// <summary>OCP threshold percentage</summary>
            public byte OCPThresholdPercentage; //[V0]
            /// <summary>OCP debounce period</summary>
            public byte OCPDebouncePeriod; //[V0]
            /// <summary>OCP offtime</summary>
            public byte OCPOffTime; //[V0]
            /// <summary>OCP retry count</summary>
            public byte OCPRetryCount; //[V0]
            /// <summary>OCP sample period</summary>
            public byte OCPSamplePeriod; //[V0]
            /// <summary>
            /// Eight fixed bytes. On save, the model's gpioList array is assigned here directly
            /// rather than copied element by element.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 8)]
            public byte[] MuxelGpioMap; //[V0]
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 8)]
            public byte[] Reserv4; //[V0]
            /// <summary>1 byte save DP modes supported.</summary>
            public byte DpModesSupported;//[V0]
            /// <summary>1 byte save DP connector type(source/sink/BOTH).</summary>
            public byte DpMuxControl;//[V0]
            /// <summary>1 byte save DP mode trigger.</summary>
            public byte DpModeTrigger;//[V0]
            /// <summary>1 byte save DP operation for source/sink/BOTH.</summary>
            public byte DpOperation;//[V0]
            /// <summary>1 byte save DP preferanced mode.</summary>
            public byte DpPrefMode;//[V0]


            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 7)]
            public byte[] Reserv5;//[V0]
            /// <summary>BB_PD enable.</summary>
            public byte BillBoardEnable;//[V0]
            /// <summary>BB_PD always on.</summary>
            public byte BillboardAlwaysOn;//[V0]
            /// <summary>BB_PD HID enable.</summary>
            public byte BillBoardProgrammer;//[V0]
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 1)]
            public byte[] Reserv6;//[V0]
            public ushort BillBoardTimeOut;//[V0]
            public byte ECPresent;//[V0]
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 5)]
            public byte[] Reserv7;//[V0]
            /// <summary>BB_PD power.</summary>
            public byte BillboardBusPower;//[V0]
            /// <summary>BB_PD unique ID generation.</summary>
            public byte BillboardUniqueIDGeneration;//[V0]
            /// <summary>BB_PD BOS descriptor offset.</summary>
            public ushort BOSdescriptorOffset;//[V0]
            /// <summary>BB_PD MFG info offset.</summary>
            public ushort MfgStrOffset;//[V0]
            /// <summary>BB_PD product offset.</summary>
            public ushort ProductStrOffset;//[V0]
            /// <summary>BB_PD serial offset.</summary>
            public ushort SerialStrOffset;//[V0]
            /// <summary>BB_PD configuration offset.</summary>
            public ushort ConfigStrOffset;//[V0]
            /// <summary>BB_PD specific interface offset.</summary>
            public ushort InterfaceStrOffset;//[V0]
            /// <summary>BB_PD HID interface offset.</summary>
            public ushort HIDinterfaceStrOffset;//[V0]
            /// <summary>BB_PD additional URL offset.</summary>
            public ushort InfoStrOffset;//[V0]
            /// <summary>
            /// Eight offset slots for mode strings. On read, the first zero slot ends the list, so
            /// unused slots must stay zero.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 8)]
            public ushort[] ModeStrOffset;//[V0]
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 22)]
            public byte[] Reserv8;//[V0]
        }

        /// <summary>
        /// Holds the header and both port blocks, which together fill the first 512 bytes of the
        /// table.
        /// </summary>
        private LowerConfigTable _lowTable;

        /// <summary>
        /// Variable data (strings, descriptors, responses) starts right after the 512-byte lower
        /// table. The last 32 bytes are kept for user parameters. For example, with tableSize 1024
        /// the user parameters start at 992.
        /// </summary>
        public CyCcgV1Config(int tableSize) : base(tableSize)
        {
            _dataPointer = 512;
            _userParamOffset = (ushort)(tableSize - 32);
        }

        protected override void CreateLowTable()
        {
            _lowTable = new LowerConfigTable();
        }

        protected override void SetSignature()
        {
            // A fixed marker written into every table so a read can tell that the layout belongs
            // to this class.
            _lowTable.Signature = _signature;
        }

        protected override ushort GetSignature()
        {
            return _lowTable.Signature;
        }
        protected override byte GetSubType() { return _lowTable.SubType; }

        protected override byte[] SerializeLowTable()
        {
            return SerializeStructure(_lowTable);
        }

        protected override void DeserializeLowTable(byte[] serialData)
        {
            _lowTable = DeserializeStructure<LowerConfigTable>(serialData);
        }

        protected override byte[] GetLowTableByteArray(byte[] byteArray)
        {
            // Only the first 512 bytes hold the fixed-layout structure, so only these are passed
            // to the deserializer. The input must be at least 512 bytes long.
            byte[] lowTable = new byte[512];
            System.Array.Copy(byteArray, lowTable, 512);
            return lowTable;
        }

        /// <summary>
        /// Save data in data base to configuration table.
        /// </summary>
        /// <param name="data">Data base structure.</param>
        public override void SaveFromDataBase(CyConfigDataBase data)
        {
            _lowTable.Version = data.tableInfo.Version;
            _lowTable.SubType = data.tableInfo.subType;
            // The stored size is the whole byte table, not just the lower table.
            _lowTable.TableSize = (ushort)_byteTable.Length;
            _lowTable.FlashingVid = data.devParam.flashingVid;
            _lowTable.FlashingMode = data.devParam.flashingMode;
            _lowTable.PdPortCount = (byte)data.portTable.Length;
            // Each offset is taken before its block is written, so it points at the start of that
            // block. The matching Write call must follow immediately, or the offsets shift.
            _lowTable.MfgInfoOffset = GetDataPointer(true);
            _lowTable.MfgInfoSize = Write1dArrayToUpperTable(data.devParam.mfgStrComplete);
            // Always allocated as two entries so the marshaller finds an array of the declared
            // size. A model with more than two ports makes portIndex run past the end of this
            // array.
            _lowTable.port = new PortConfiguration[2];
            int portIndex = 0;
            foreach (CyPortTableDb portTable in data.portTable)
            {
                _lowTable.port[portIndex].DidOffset = GetDataPointer(true);
                _lowTable.port[portIndex].DidSize = Write1dArrayToUpperTable(portTable.vdmInfo.didResp);

                _lowTable.port[portIndex].SvidOffset = GetDataPointer(true);
                _lowTable.port[portIndex].SvidSize = Write1dArrayToUpperTable(portTable.vdmInfo.svidResp);

                _lowTable.port[portIndex].DmodeOffset = GetDataPointer(true);
                _lowTable.port[portIndex].DmodeSize = Write1dArrayToUpperTable(portTable.vdmInfo.modeResp);

                // An empty SCEDB response writes nothing, so its offset and size stay 0 and
                // reading back gives an empty array.
                if (portTable.vdmInfo.scedbResponse.Length != 0)
                {
                    _lowTable.port[portIndex].ExtSrcCapOffset = GetDataPointer(true);
                    _lowTable.port[portIndex].ExtSrcCapSize = Write1dArrayToUpperTable(portTable.vdmInfo.scedbResponse);
                }

                _lowTable.port[portIndex].RaTimeOut = portTable.emcaInfo.raTimeout;
                _lowTable.port[portIndex].PortRole = portTable.portInfo.portRole;
                _lowTable.port[portIndex].DefaultPortRole = portTable.portInfo.dfltPortRole;
                _lowTable.port[portIndex].TypeCCurrent = portTable.portInfo.curLevel;
                _lowTable.port[portIndex].SourceConnectedBattery = portTable.portInfo.isSrcBat;
                _lowTable.port[portIndex].SinkConnectedBattery = portTable.portInfo.isSnkBat;
                _lowTable.port[portIndex].USBSuspendSupport = portTable.portInfo.sinkUsbSuspend;
                _lowTable.port[portIndex].USBCommunicationSupport = portTable.portInfo.sinkUsbComm;
                _lowTable.port[portIndex].DRPToggle = portTable.portInfo.rpRdToggle;
                // Add source PDO array.
                try
                {
                    // A null PDO array is saved as count 0 and mask 0 instead of failing the save.
                    _lowTable.port[portIndex].SourcePDOsCount = (byte)portTable.portInfo.srcPdo.Length;
                    _lowTable.port[portIndex].DefaultSourcePDOMask = portTable.portInfo.defaultSrcPdoMask;
                }
                catch (System.NullReferenceException)
                {
                    _lowTable.port[portIndex].SourcePDOsCount = 0;
                    _lowTable.port[portIndex].DefaultSourcePDOMask = 0;
                }

                // Add sink PDO array.
                try
                {
                    _lowTable.port[portIndex].SinkPDOsCount = (byte)portTable.portInfo.sinkPdo.Length;
                    _lowTable.port[portIndex].DefaultSinkPDOMask = portTable.portInfo.defaultSinkPdoMask;
                }
                catch (System.NullReferenceException)
                {
                    _lowTable.port[portIndex].SinkPDOsCount = 0;
                    _lowTable.port[portIndex].DefaultSinkPDOMask = 0;
                }

                _lowTable.port[portIndex].RpSupported = portTable.portInfo.rpSupported;
                _lowTable.port[portIndex].USBPDOperationSupport = portTable.portInfo.usbPdSupported;
                _lowTable.port[portIndex].TrySrcEnable = portTable.portInfo.trySrcEn;
                _lowTable.port[portIndex].CableDiscoveryEnable = portTable.portInfo.cableDiscEn;
                _lowTable.port[portIndex].DeadBatterySupport = portTable.portInfo.deadBatEn;
                _lowTable.port[portIndex].PdErrorRecoverySupport = portTable.portInfo.errRecovEn;
                _lowTable.port[portIndex].PdPortDisable = portTable.portInfo.portDisable;
                _lowTable.port[portIndex].FrsEnable = portTable.portInfo.frsEnable;
                _lowTable.port[portIndex].SwapResponse = portTable.portInfo.swapResponses;
                // The array is sized to the fixed seven slots. The model's PDOs fill it from index
                // 0 and the remaining slots stay zero. If there are more than seven entries,
                // CopyTo throws, and that exception is not caught here.
                _lowTable.port[portIndex].SourcePDOs = new uint[7];
                try { portTable.portInfo.srcPdo.CopyTo(_lowTable.port[portIndex].SourcePDOs, 0); }
                catch (System.NullReferenceException) { }
                _lowTable.port[portIndex].SinkPDOs = new uint[7];
                // If sinkPdo is null, the copy stops before sinkMinMaxCurrent, and both arrays are
                // left all zero.
                _lowTable.port[portIndex].SinkMinMaxCurrent = new ushort[7];
                try
                {
                    portTable.portInfo.sinkPdo.CopyTo(_lowTable.port[portIndex].SinkPDOs, 0);
                    portTable.portInfo.sinkMinMaxCurrent.CopyTo(_lowTable.port[portIndex].SinkMinMaxCurrent, 0);
                }
                catch (System.NullReferenceException) { }

                _lowTable.port[portIndex].ProtectionEnable = portTable.powerProtection.protectionEnV0;
                _lowTable.port[portIndex].OVPThresholdPercentage = portTable.powerProtection.vbusOvp.Threshold;
                _lowTable.port[portIndex].OVPDebouncePeriod = portTable.powerProtection.vbusOvp.DebouncePeriod;
                _lowTable.port[portIndex].OCPThresholdPercentage = portTable.powerProtection.vbusOcp.Threshold;
                _lowTable.port[portIndex].OCPDebouncePeriod = portTable.powerProtection.vbusOcp.DebouncePeriod;
                _lowTable.port[portIndex].OCPOffTime = portTable.powerProtection.vbusOcp.Offtime;
                _lowTable.port[portIndex].OCPRetryCount = portTable.powerProtection.vbusOcp.RetryCount;
                _lowTable.port[portIndex].OCPSamplePeriod = portTable.powerProtection.vbusOcp.SamplePeriod;

                _lowTable.port[portIndex].MuxelGpioMap = portTable.muxselInfo.gpioList;

                _lowTable.port[portIndex].DpModesSupported = portTable.dpInfo.modeSupported;
                _lowTable.port[portIndex].DpMuxControl = portTable.dpInfo.muxControl;
                _lowTable.port[portIndex].DpModeTrigger = portTable.dpInfo.modeTrigger;
                _lowTable.port[portIndex].DpOperation = portTable.dpInfo.Oper;
                _lowTable.port[portIndex].DpPrefMode = portTable.dpInfo.prefMode;

                _lowTable.port[portIndex].BillBoardEnable = portTable.bbInfo.bbEnable;
                // Any nonzero billboard mode stores the basic billboard settings. Only mode 2 also
                // writes the descriptor and string blocks below.
                if (portTable.bbInfo.bbEnable != 0)
                {
                    _lowTable.port[portIndex].BillboardAlwaysOn = portTable.bbInfo.bbAlwaysOn;
                    _lowTable.port[portIndex].BillBoardProgrammer = portTable.bbInfo.bbHidEnable;
                    _lowTable.port[portIndex].BillBoardTimeOut = portTable.bbInfo.bbTimeout;
                    _lowTable.port[portIndex].ECPresent = portTable.bbInfo.bbEcPresent;
                }
                if (portTable.bbInfo.bbEnable == 2)
                {
                    _lowTable.port[portIndex].BillboardBusPower = portTable.bbInfo.bbBusPower;
                    // When a container ID is supplied, 0 is stored. An empty container ID stores
                    // 1. The read path maps these two values back.
                    _lowTable.port[portIndex].BillboardUniqueIDGeneration = (byte)((portTable.bbInfo.bbContainerId.Length != 0) ? 0 : 1);
                    _lowTable.port[portIndex].BOSdescriptorOffset = GetDataPointer(true);
                    byte[] partTable = new byte[0];
                    portTable.bbInfo.AppendBosDescriptor(ref partTable, false);
                    Write1dArrayToUpperTable(partTable);
                    _lowTable.port[portIndex].MfgStrOffset = GetDataPointer(true);
                    partTable = new byte[0];
                    CyBbInfoDb.AppendStringDescriptors(ref partTable, portTable.bbInfo.bbMfgString);
                    Write1dArrayToUpperTable(partTable);
                    _lowTable.port[portIndex].ProductStrOffset = GetDataPointer(true);
                    partTable = new byte[0];
                    CyBbInfoDb.AppendStringDescriptors(ref partTable, portTable.bbInfo.bbProdString);
                    Write1dArrayToUpperTable(partTable);
                    // The serial offset field also carries two sentinel values. 0xFFFF means a
                    // unique serial is used, and 0 means there is no serial string. Any other
                    // value is a real offset.
                    if (portTable.bbInfo.bbUniqueSerial != 0)
                    {
                        _lowTable.port[portIndex].SerialStrOffset = 0xFFFF;
                    }
                    else
                    {
                        if (portTable.bbInfo.bbSerialString == "")
                        {
                            _lowTable.port[portIndex].SerialStrOffset = 0x0;
                        }
                        else
                        {
                            _lowTable.port[portIndex].SerialStrOffset = GetDataPointer(true);
                            partTable = new byte[0];
                            CyBbInfoDb.AppendStringDescriptors(ref partTable, portTable.bbInfo.bbSerialString);
                            Write1dArrayToUpperTable(partTable);
                        }
                    }
                    _lowTable.port[portIndex].ConfigStrOffset = GetDataPointer(true);
                    partTable = new byte[0];
                    CyBbInfoDb.AppendStringDescriptors(ref partTable, portTable.bbInfo.bbConfigString);
                    Write1dArrayToUpperTable(partTable);
                    _lowTable.port[portIndex].InterfaceStrOffset = GetDataPointer(true);
                    partTable = new byte[0];
                    CyBbInfoDb.AppendStringDescriptors(ref partTable, portTable.bbInfo.bbBillboardInfString);
                    Write1dArrayToUpperTable(partTable);
                    _lowTable.port[portIndex].HIDinterfaceStrOffset = GetDataPointer(true);
                    partTable = new byte[0];
                    CyBbInfoDb.AppendStringDescriptors(ref partTable, portTable.bbInfo.bbHidInfString);
                    Write1dArrayToUpperTable(partTable);
                    _lowTable.port[portIndex].InfoStrOffset = GetDataPointer(true);
                    partTable = new byte[0];
                    CyBbInfoDb.AppendStringDescriptors(ref partTable, portTable.bbInfo.bbAdditionalUrlString);
                    Write1dArrayToUpperTable(partTable);
                    // Slots for modes that are not present stay 0, which the reader treats as the
                    // end of the list. More than eight alternate strings would overrun this array.
                    _lowTable.port[portIndex].ModeStrOffset = new ushort[8];
                    int index = 0;
                    foreach (string str in portTable.bbInfo.altStringArray)
                    {
                        _lowTable.port[portIndex].ModeStrOffset[index] = GetDataPointer(true);
                        partTable = new byte[0];
                        CyBbInfoDb.AppendStringDescriptors(ref partTable, portTable.bbInfo.altStringArray[index]);
                        Write1dArrayToUpperTable(partTable);
                        ++index;
                    }
                }
                ++portIndex;
            }
            _userParam = data.userParameter.parameter;
        }

        /// <summary>
        /// Create datatable from configuration table.
        /// </summary>
        /// <returns></returns>
        public override CyConfigDataBase ConvertToDataBase()
        {
            CyConfigDataBase dataPacket = new CyConfigDataBase(_lowTable.PdPortCount);
            dataPacket.tableInfo = new CyTableInfoDb();
            dataPacket.tableInfo.Version = _lowTable.Version;
            dataPacket.tableInfo.subType = _lowTable.SubType;
            dataPacket.devParam = new CyDevParamDb();
            dataPacket.devParam.flashingVid = _lowTable.FlashingVid;
            dataPacket.devParam.flashingMode = _lowTable.FlashingMode;
            dataPacket.devParam.mfgStrComplete = ReadByteArray(_lowTable.MfgInfoOffset, _lowTable.MfgInfoSize);
            for (int index = 0; index < (int)_lowTable.PdPortCount; ++index)
            {
                CyPortTableDb portData = dataPacket.portTable[index];
                PortConfiguration portConfig = _lowTable.port[index];
                portData.vdmInfo = new CyVdmInfoDb();
                portData.vdmInfo.didResp = ReadByteArray(portConfig.DidOffset, portConfig.DidSize);
                portData.vdmInfo.svidResp = ReadByteArray(portConfig.SvidOffset, portConfig.SvidSize);
                portData.vdmInfo.modeResp = ReadByteArray(portConfig.DmodeOffset, portConfig.DmodeSize);
                portData.vdmInfo.scedbResponse = ReadByteArray(portConfig.ExtSrcCapOffset, portConfig.ExtSrcCapSize);
                // A stored SCEDB response of 23 bytes is widened to 24, and the added byte is
                // zero. Other lengths are kept as read.
                if (portData.vdmInfo.scedbResponse.Length == 23)
                {
                    System.Array.Resize(ref portData.vdmInfo.scedbResponse, 24);
                }
                portData.emcaInfo.raTimeout = _lowTable.port[index].RaTimeOut;
                portData.portInfo = new CyPortInfoDb();
                portData.portInfo.portRole = portConfig.PortRole;
                portData.portInfo.dfltPortRole = portConfig.DefaultPortRole;
                portData.portInfo.curLevel = portConfig.TypeCCurrent;
                portData.portInfo.isSrcBat = portConfig.SourceConnectedBattery;
                portData.portInfo.isSnkBat = portConfig.SinkConnectedBattery;
                portData.portInfo.sinkUsbSuspend = portConfig.USBSuspendSupport;
                portData.portInfo.sinkUsbComm = portConfig.USBCommunicationSupport;
                portData.portInfo.rpRdToggle = portConfig.DRPToggle;
                portData.portInfo.defaultSrcPdoMask = portConfig.DefaultSourcePDOMask;
                portData.portInfo.defaultSinkPdoMask = portConfig.DefaultSinkPDOMask;
                portData.portInfo.rpSupported = portConfig.RpSupported;
                portData.portInfo.usbPdSupported = portConfig.USBPDOperationSupport;
                portData.portInfo.trySrcEn = portConfig.TrySrcEnable;
                portData.portInfo.cableDiscEn = portConfig.CableDiscoveryEnable;
                portData.portInfo.deadBatEn = portConfig.DeadBatterySupport;
                portData.portInfo.errRecovEn = portConfig.PdErrorRecoverySupport;
                portData.portInfo.portDisable = portConfig.PdPortDisable;
                portData.portInfo.frsEnable = portConfig.FrsEnable;
                portData.portInfo.swapResponses = portConfig.SwapResponse;
                uint[] sourcePdos = portConfig.SourcePDOs;
                // Only the first SourcePDOsCount entries are meaningful. Resize drops the
                // zero-filled tail of the fixed seven slots.
                System.Array.Resize(ref sourcePdos, (int)portConfig.SourcePDOsCount);
                portData.portInfo.srcPdo = sourcePdos;
                uint[] sinkPdos = portConfig.SinkPDOs;
                System.Array.Resize(ref sinkPdos, (int)portConfig.SinkPDOsCount);
                portData.portInfo.sinkPdo = sinkPdos;
                ushort[] sinkMinMaxCurrent = portConfig.SinkMinMaxCurrent;
                // This is trimmed by the sink PDO count because the current limits pair one-to-one
                // with the sink PDOs.
                System.Array.Resize(ref sinkMinMaxCurrent, (int)portConfig.SinkPDOsCount);
                portData.portInfo.sinkMinMaxCurrent = sinkMinMaxCurrent;
                portData.powerProtection = new CyPowerProtectionDb();
                portData.powerProtection.nodeExist = true;
                portData.powerProtection.vbusOvp.nodeExist = true;
                portData.powerProtection.vbusOcp.nodeExist = true;
                portData.powerProtection.protectionEnV0 = _lowTable.port[index].ProtectionEnable;
                portData.powerProtection.vbusOvp.Threshold = _lowTable.port[index].OVPThresholdPercentage;
                portData.powerProtection.vbusOvp.DebouncePeriod = _lowTable.port[index].OVPDebouncePeriod;
                portData.powerProtection.vbusOcp.Threshold = _lowTable.port[index].OCPThresholdPercentage;
                portData.powerProtection.vbusOcp.DebouncePeriod = _lowTable.port[index].OCPDebouncePeriod;
                portData.powerProtection.vbusOcp.Offtime = _lowTable.port[index].OCPOffTime;
                portData.powerProtection.vbusOcp.RetryCount = _lowTable.port[index].OCPRetryCount;
                portData.powerProtection.vbusOcp.SamplePeriod = _lowTable.port[index].OCPSamplePeriod;
                portData.muxselInfo = new CyMuxselInfoDb();
                portData.muxselInfo.gpioList = _lowTable.port[index].MuxelGpioMap;
                portData.dpInfo = new CyDpInfoDb();
                portData.dpInfo.modeSupported = _lowTable.port[index].DpModesSupported;
                portData.dpInfo.muxControl = _lowTable.port[index].DpMuxControl;
                portData.dpInfo.modeTrigger = _lowTable.port[index].DpModeTrigger;
                portData.dpInfo.Oper = _lowTable.port[index].DpOperation;
                portData.dpInfo.prefMode = _lowTable.port[index].DpPrefMode;
                portData.bbInfo = new CyBbInfoDb();
                portData.bbInfo.bbEnable = _lowTable.port[index].BillBoardEnable;
                // This mirrors the save path. Nonzero modes carry the basic fields, and only mode
                // 2 carries the descriptors and strings.
                if (_lowTable.port[index].BillBoardEnable != 0)
                {
                    portData.bbInfo.nodeExist = true;
                    portData.bbInfo.bbAlwaysOn = _lowTable.port[index].BillboardAlwaysOn;
                    portData.bbInfo.bbHidEnable = _lowTable.port[index].BillBoardProgrammer;
                    portData.bbInfo.bbTimeout = _lowTable.port[index].BillBoardTimeOut;
                    portData.bbInfo.bbEcPresent = _lowTable.port[index].ECPresent;
                }
                if (_lowTable.port[index].BillBoardEnable == 2)
                {
                    portData.bbInfo.bbBusPower = _lowTable.port[index].BillboardBusPower;
                    // Stored value 0 means a container ID is used, so a 16-byte zero placeholder
                    // is created. Any other value gives an empty container ID.
                    portData.bbInfo.bbContainerId = (_lowTable.port[index].BillboardUniqueIDGeneration == 0) ? new byte[16] : new byte[0];
                    portData.bbInfo.DecodeBosDescriptor(ReadByteArray(_lowTable.port[index].BOSdescriptorOffset, true, 2));
                    portData.bbInfo.bbMfgString = CyBbInfoDb.GetStringDescriptor(ReadByteArray(_lowTable.port[index].MfgStrOffset, false, 0));
                    portData.bbInfo.bbProdString = CyBbInfoDb.GetStringDescriptor(ReadByteArray(_lowTable.port[index].ProductStrOffset, false, 0));
                    // These are the same sentinels the save path writes. 0xFFFF means unique
                    // serial, 0 means no string, and anything else is an offset to a string
                    // descriptor.
                    if (_lowTable.port[index].SerialStrOffset == 0xFFFF)
                    {
                        portData.bbInfo.bbUniqueSerial = 1;
                        portData.bbInfo.bbSerialString = "";
                    }
                    else if (_lowTable.port[index].SerialStrOffset == 0)
                    {
                        portData.bbInfo.bbUniqueSerial = 0;
                        portData.bbInfo.bbSerialString = "";
                    }
                    else
                    {
                        portData.bbInfo.bbUniqueSerial = 0;
                        portData.bbInfo.bbSerialString = CyBbInfoDb.GetStringDescriptor(ReadByteArray(_lowTable.port[index].SerialStrOffset, false, 0));
                    }
                    portData.bbInfo.bbConfigString = CyBbInfoDb.GetStringDescriptor(ReadByteArray(_lowTable.port[index].ConfigStrOffset, false, 0));
                    portData.bbInfo.bbBillboardInfString = CyBbInfoDb.GetStringDescriptor(ReadByteArray(_lowTable.port[index].InterfaceStrOffset, false, 0));
                    portData.bbInfo.bbHidInfString = CyBbInfoDb.GetStringDescriptor(ReadByteArray(_lowTable.port[index].HIDinterfaceStrOffset, false, 0));
                    portData.bbInfo.bbAdditionalUrlString = CyBbInfoDb.GetStringDescriptor(ReadByteArray(_lowTable.port[index].InfoStrOffset, false, 0));
                    var i = 0;
                    var stringList = new System.Collections.Generic.List<string>();
                    // Reading stops at the first zero offset or after all eight slots, whichever
                    // comes first.
                    while (i < _lowTable.port[index].ModeStrOffset.Length && _lowTable.port[index].ModeStrOffset[i] != 0)
                    {
                        stringList.Add(CyBbInfoDb.GetStringDescriptor(ReadByteArray(_lowTable.port[index].ModeStrOffset[i], false, 0)));
                        ++i;
                    }
                    portData.bbInfo.altStringArray = stringList.ToArray();
                }
            }
            dataPacket.userParameter = new CyUserParameterDb();
            dataPacket.userParameter.nodeExist = true;
            dataPacket.userParameter.parameter = _userParam;
            // This runs last because it reads the DID responses filled into the ports above.
            dataPacket.ExtractVidPidFromIdResponse();
            return dataPacket;
        }
    }
}
