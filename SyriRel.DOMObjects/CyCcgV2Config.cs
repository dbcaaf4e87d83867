/*
 * Maps a CCG type 1, version 2 configuration table between its binary form and a CyConfigDataBase.
 * The first 512 bytes of the table hold LowerConfigTable, marshalled with Pack=1 and carrying two
 * PortConfiguration entries. Variable-length blocks live in the upper area from byte 512 on, each
 * at a four-byte-aligned offset that the low table records. SaveFromDataBase fills _lowTable and
 * appends blocks to _byteTable through the shared data pointer, while ConvertToDataBase walks the
 * deserialized _lowTable and follows its offsets back into _byteTable. In both directions an
 * offset of zero marks an absent block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SyriRel.Utils;

namespace SyriRel.DOMObjects
{
    /// <summary>
    /// This class holds the CCG type 1, version 2 application specific configuration table.
    /// </summary>
    class CyCcgV2Config : CyCcgConfiguration
    {
        #region Fields
        /// <summary>
        /// The structure of the low table for ccg version 2.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        struct LowerConfigTable
        {
            /// <summary>
            /// With Pack=1 and sequential layout, the header fields from here through Reserv2 take
            /// exactly 32 bytes with no padding, so each field sits at the byte position its
            /// declaration order implies.
            /// </summary>
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 Signature;
            [MarshalAs(UnmanagedType.U1)]
            public byte Type;
            [MarshalAs(UnmanagedType.U1)]
            public byte SubType;
            /// <summary>
            /// Copied to and from tableInfo.Version; this class neither checks nor changes it.
            /// </summary>
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 Version;
            /// <summary>
            /// Set on save to the length of the whole byte table, not just the low part; for a
            /// 1024-byte table this holds 1024.
            /// </summary>
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 TableSize;
            [MarshalAs(UnmanagedType.U1)]
            public Byte TableCheckSum;
            [MarshalAs(UnmanagedType.U1)]
            public Byte FlashCheckSum;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 FlashingVid;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 FlashingMode;
            /// <summary>
            /// Number of ports actually in use. ConvertToDataBase sizes the database and bounds its
            /// port loop by this value, while the port array below always has two slots.
            /// </summary>
            [MarshalAs(UnmanagedType.U1)]
            public Byte PdPortCount;
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 1)]
            public byte[] Reserv0;
            /// <summary>
            /// Absolute offset into the whole byte table, not relative to the upper area. It is the
            /// first block written by SaveFromDataBase, so it is normally 512.
            /// </summary>
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 MfgInfoOffset;
            /// <summary>
            /// One byte, so the manufacturer block's recorded length wraps above 255: a 300-byte
            /// string is recorded as 44 while all 300 bytes are still written.
            /// </summary>
            [MarshalAs(UnmanagedType.U1)]
            public Byte MfgInfoSize;
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 1)]
            public byte[] Reserv1;
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 12)]
            public byte[] Reserv2;
            /// <summary>
            /// Always two entries in the binary layout. Entries beyond PdPortCount keep whatever
            /// bytes they were deserialized from and are ignored on read.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 2)]
            public PortConfiguration[] port;
        };
        /// <summary>
        /// The structure that holds the port specific configuration of low table.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        struct PortConfiguration
        {
            /// <summary>
            /// The Did, Svid and Dmode pairs each give an absolute offset and a byte count into the
            /// upper area. A count of zero makes ReadByteArray return an empty array whatever the
            /// offset holds.
            /// </summary>
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 DidOffset;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 DidSize;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 SvidOffset;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 SvidSize;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 DmodeOffset;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 DmodeSize;
            /// <summary>
            /// Stays zero when the database has no extended source capability response. Zero offset
            /// and size then read back as an empty array.
            /// </summary>
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 ExtSrcCapOffset;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 ExtSrcCapSize;
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 8)]
            public byte[] Reserv3;
            /// <summary>
            /// Copied straight from emcaInfo.raTimeout with no scaling.
            /// </summary>
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 RaTimeOut;
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 6)]
            public byte[] Reserv4;
            [MarshalAs(UnmanagedType.U1)]
            public Byte PortRole;
            [MarshalAs(UnmanagedType.U1)]
            public Byte DefaultPortRole;
            [MarshalAs(UnmanagedType.U1)]
            public Byte TypeCCurrent;
            [MarshalAs(UnmanagedType.U1)]
            public Byte SourceConnectedBattery;
            [MarshalAs(UnmanagedType.U1)]
            public Byte SinkConnectedBattery;
            [MarshalAs(UnmanagedType.U1)]
            public Byte USBSuspendSupport;
            [MarshalAs(UnmanagedType.U1)]
            public Byte USBCommunicationSupport;
            [MarshalAs(UnmanagedType.U1)]
            public Byte SwapResponse;
            [MarshalAs(UnmanagedType.U1)]
            public Byte DRPToggle;
            /// <summary>
            /// Number of valid entries in SourcePDOs. On read any value above 7 raises a pop-up
            /// exception, because only seven slots exist.
            /// </summary>
            [MarshalAs(UnmanagedType.U1)]
            public Byte SourcePDOsCount;
            [MarshalAs(UnmanagedType.U1)]
            public Byte DefaultSourcePDOMask;
            [MarshalAs(UnmanagedType.U1)]
            public Byte SinkPDOsCount;
            [MarshalAs(UnmanagedType.U1)]
            public Byte DefaultSinkPDOMask;
            [MarshalAs(UnmanagedType.U1)]
            public Byte RpSupported;
            [MarshalAs(UnmanagedType.U1)]
            public Byte USBPDOperationSupport;
            [MarshalAs(UnmanagedType.U1)]
            public Byte TrySrcEnable;
            [MarshalAs(UnmanagedType.U1)]
            public Byte CableDiscoveryEnable;
            [MarshalAs(UnmanagedType.U1)]
            public Byte DeadBatterySupport;
            [MarshalAs(UnmanagedType.U1)]
            public Byte PdErrorRecoverySupport;
            [MarshalAs(UnmanagedType.U1)]
            public Byte PdPortDisable;
            [MarshalAs(UnmanagedType.U1)]
            public Byte FrsEnable;

            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 1)]
            public byte[] Reserv5;

            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 10)]
            public byte[] Reserv6;

            /// <summary>
            /// Seven slots filled from the front; only the first SourcePDOsCount are kept when
            /// reading back.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 7)]
            public UInt32[] SourcePDOs;

            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 7)]
            public UInt32[] SinkPDOs;

            /// <summary>
            /// Paired index for index with SinkPDOs and trimmed on read to SinkPDOsCount, not to a
            /// count of its own.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 7)]
            public UInt16[] SinkMinMaxCurrent;

            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 2)]
            public byte[] Reserv7;

            [MarshalAs(UnmanagedType.U1)]
            public Byte ProtectionEnable;
            [MarshalAs(UnmanagedType.U1)]
            public Byte Reserv8;
            /// <summary>
            /// The protection, power, charging and Type-A offsets below carry no size field. A
            /// nonzero offset points to a block whose first byte holds that block's total length,
            /// which the one-argument ReadByteArray uses; zero means the block is absent.
            /// </summary>
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 OvpOffset;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 OcpOffset;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 UvpOffset;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 ScpOffset;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 VconnOcpOffset;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 OtpOffset;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 PowerConfigOffset;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 LegacyChrgOffset;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 BatChrgOffset;
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 4)]
            public byte[] Reserv9;

            [MarshalAs(UnmanagedType.U1)]
            public Byte DpModesSupported;
            [MarshalAs(UnmanagedType.U1)]
            public Byte DpMuxControl;
            [MarshalAs(UnmanagedType.U1)]
            public Byte DpModeTrigger;
            [MarshalAs(UnmanagedType.U1)]
            public Byte DpOperation;
            [MarshalAs(UnmanagedType.U1)]
            public Byte DpPrefMode;
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 3)]
            public byte[] Reserv10;

            /// <summary>
            /// Offset of the billboard block; it follows the same zero-means-absent and
            /// length-in-first-byte rule as the offsets above.
            /// </summary>
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 BbTableOffset;
            [MarshalAs(UnmanagedType.U1)]
            public Byte TypeAEnable;
            [MarshalAs(UnmanagedType.U1)]
            public Byte Reserved11;
            [MarshalAs(UnmanagedType.U2)]
            public ushort TypeAPowerConfigOffset;
            [MarshalAs(UnmanagedType.U2)]
            public ushort TypeALegacyChrgOffset;
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 64)]
            public byte[] Reserv12;
        };

        /// <summary>
        /// The single low-table instance shared by every override here. CreateLowTable replaces it,
        /// SaveFromDataBase fills it, SerializeLowTable and DeserializeLowTable convert it, and
        /// ConvertToDataBase reads it.
        /// </summary>
        LowerConfigTable _lowTable;
        #endregion

        #region Constructors
        /// <summary>
        /// The constructor of the class.
        /// </summary>
        /// <param name="tableSize">Size of the table.</param>
        public CyCcgV2Config(int tableSize)
            : base(tableSize)
        {
            // The upper area starts right after the 512-byte low part that GetLowTableByteArray
            // cuts out, so every block offset is at least 512 and zero can safely mean absent.
            _dataPointer = 512;
            // The user parameter area starts 32 bytes before the end of the table; a 1024-byte
            // table gives offset 992.
            _userParamOffset = (UInt16)(tableSize - 32);
        }
        #endregion

        #region 'Override' functions
        /// <summary>
        /// Create the low table.
        /// </summary>
        protected override void CreateLowTable()
        {
            // Every field starts at zero and every array field is null until SaveFromDataBase or
            // DeserializeLowTable fills it.
            _lowTable = new LowerConfigTable();
        }
        /// <summary>
        /// Sets a version specific signature.
        /// </summary>
        protected override void SetSignature()
        {
            // Copies the base class's _signature into the header, so that value must already be
            // set when this runs.
            _lowTable.Signature = _signature;
        }
        /// <summary>
        /// Returns a version specific signature.
        /// </summary>
        /// <returns>the signature of low configuration table structure.</returns>
        protected override UInt16 GetSignature()
        {
            return _lowTable.Signature;
        }
        /// <summary>
        /// Returns the low table sub-type (this one is specific to ccg type 1 version 2 application).
        /// </summary>
        /// <returns>the sub-type.</returns>
        protected override byte GetSubType()
        {
            return _lowTable.SubType;
        }
        /// <summary>
        /// Serializes the low table.
        /// </summary>
        /// <returns>the serialized structure as a byte array.</returns>
        protected override byte[] SerializeLowTable()
        {
            // Marshals the whole struct, both port entries included, into a new byte array of
            // Marshal.SizeOf bytes.
            return CyConfigTable.SerializeStructure<LowerConfigTable>(_lowTable);
        }
        /// <summary>
        /// Deserializes the low table.
        /// </summary>
        /// <param name="serialData">the serialized data to be de-serialized.</param>
        protected override void DeserializeLowTable(byte[] serialData)
        {
            // Replaces the entire low table, so any values set earlier through SaveFromDataBase
            // are discarded.
            _lowTable = CyConfigTable.DeserializeStructure<LowerConfigTable>(serialData);
        }

        /// <summary>
        /// The version specific implementation to copy the input byte array into the low table.
        /// </summary>
        /// <param name="byteArray">the byte array representation of the configuration table.</param>
        /// <returns>the low table part of the byte array.</returns>
        protected override byte[] GetLowTableByteArray(byte[] byteArray)
        {
            // The low part is a fixed 512 bytes whatever the table size. Array.Copy throws if the
            // input is shorter than that.
            byte[] lowTable = new byte[512];
            System.Array.Copy(byteArray, lowTable, 512);
            return lowTable;
        }

        /// <summary>
        /// Save all the configuration data from the configuration data base to the byte array.
        /// </summary>
        /// <param name="data">The configuration data base.</param>
        public override void SaveFromDataBase(CyConfigDataBase data)
        {
            // Header fields are taken from the database first; the signature is not set here.
            _lowTable.Version = data.tableInfo.Version;
            _lowTable.SubType = data.tableInfo.subType;
            // Records the full byte table length, which was fixed when the instance was
            // constructed.
            _lowTable.TableSize = (ushort)_byteTable.Length;

            // Device parameters
            _lowTable.FlashingVid = data.devParam.flashingVid;
            _lowTable.FlashingMode = data.devParam.flashingMode;
            // Cast to byte; the port array built below has two slots, so a database with a third
            // port would index past it in the loop.
            _lowTable.PdPortCount = (byte)data.portTable.Length;
            // GetDataPointer aligns first, so the offset recorded here is exactly where the
            // following write begins. _dataPointer is not reset in this method, so each call
            // appends after wherever the pointer already stands.
            _lowTable.MfgInfoOffset = GetDataPointer(); //this will always be valid
            // Writing advances _dataPointer by the array length; the next GetDataPointer call
            // rounds it up, e.g. from 517 to 520.
            _lowTable.MfgInfoSize = (byte)Write1dArrayToUpperTable(data.devParam.mfgStrComplete);

            // Port configurations
            _lowTable.port = new PortConfiguration[2];
            // Counts the slot in _lowTable.port matching each database port in iteration order.
            int portIndex = 0;
            foreach (CyPortTableDb portTable in data.portTable)
            {
                // VDM Info
                _lowTable.port[portIndex].DidOffset = GetDataPointer(); //this will always be valid
                // Each offset must be taken before its write, because Write1dArrayToUpperTable
                // moves the pointer past the data it stores.
                _lowTable.port[portIndex].DidSize = Write1dArrayToUpperTable(portTable.vdmInfo.didResp);
                _lowTable.port[portIndex].SvidOffset = GetDataPointer(); //this will always be valid
                _lowTable.port[portIndex].SvidSize = Write1dArrayToUpperTable(portTable.vdmInfo.svidResp);
                _lowTable.port[portIndex].DmodeOffset = GetDataPointer(); //this will always be valid
                _lowTable.port[portIndex].DmodeSize = Write1dArrayToUpperTable(portTable.vdmInfo.modeResp);
                // When the response is empty no block is written and offset and size stay zero
                // from the new array, so nothing consumes upper-area space.
                if (portTable.vdmInfo.scedbResponse.Length != 0)
                {
                    _lowTable.port[portIndex].ExtSrcCapOffset = GetDataPointer();
                    _lowTable.port[portIndex].ExtSrcCapSize = 
                        Write1dArrayToUpperTable(portTable.vdmInfo.scedbResponse);
                }
                // EMCA Info
                _lowTable.port[portIndex].RaTimeOut = portTable.emcaInfo.raTimeout;
                // Port Info
                _lowTable.port[portIndex].PortRole = portTable.portInfo.portRole;
                _lowTable.port[portIndex].DefaultPortRole = portTable.portInfo.dfltPortRole;
                _lowTable.port[portIndex].TypeCCurrent = portTable.portInfo.curLevel;
                _lowTable.port[portIndex].SourceConnectedBattery = portTable.portInfo.isSrcBat;
                _lowTable.port[portIndex].SinkConnectedBattery = portTable.portInfo.isSnkBat;
                _lowTable.port[portIndex].USBSuspendSupport = portTable.portInfo.sinkUsbSuspend;
                _lowTable.port[portIndex].USBCommunicationSupport = portTable.portInfo.sinkUsbComm;
                _lowTable.port[portIndex].DRPToggle = portTable.portInfo.rpRdToggle;
                // A null srcPdo throws on reading Length; the catch then writes zero for both
                // count and mask, even if the mask itself was set.
                try
                {
                    _lowTable.port[portIndex].SourcePDOsCount = (byte)portTable.portInfo.srcPdo.Length;
                    _lowTable.port[portIndex].DefaultSourcePDOMask = portTable.portInfo.defaultSrcPdoMask;
                }
                catch (System.NullReferenceException)
                {
                    _lowTable.port[portIndex].SourcePDOsCount = 0;
                    _lowTable.port[portIndex].DefaultSourcePDOMask = 0;
                }
                // Same null handling for the sink PDOs: count and mask both become zero.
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
                // Always seven fresh slots, so unused entries serialize as zero.
                _lowTable.port[portIndex].SourcePDOs = new UInt32[7];
                try
                {
                    // A null srcPdo leaves all seven slots zero. More than seven entries makes
                    // CopyTo throw an ArgumentException, which this catch does not handle.
                    portTable.portInfo.srcPdo.CopyTo(_lowTable.port[portIndex].SourcePDOs, 0);
                }
                catch (System.NullReferenceException) { }
                _lowTable.port[portIndex].SinkPDOs = new UInt32[7];
                _lowTable.port[portIndex].SinkMinMaxCurrent = new UInt16[7];
                // A null sinkPdo skips the min/max current copy too, because both copies share one
                // try block.
                try
                {
                    portTable.portInfo.sinkPdo.CopyTo(_lowTable.port[portIndex].SinkPDOs, 0);
                    portTable.portInfo.sinkMinMaxCurrent.CopyTo(_lowTable.port[portIndex].SinkMinMaxCurrent, 0);
                }
                catch (System.NullReferenceException) { }
                // Power Protection
                _lowTable.port[portIndex].ProtectionEnable = portTable.powerProtection.protectionEn;
                // Only the offset is recorded; the size is not stored, so the block must begin
                // with its own length byte for ConvertToDataBase to read it back whole.
                if (portTable.powerProtection.vbusOvp.nodeExist)
                {
                    _lowTable.port[portIndex].OvpOffset = GetDataPointer();
                    Write1dArrayToUpperTable(portTable.powerProtection.vbusOvp.byteArray);
                }
                else
                    _lowTable.port[portIndex].OvpOffset = 0;

                if (portTable.powerProtection.vbusOcp.nodeExist)
                {
                    _lowTable.port[portIndex].OcpOffset = GetDataPointer();
                    Write1dArrayToUpperTable(portTable.powerProtection.vbusOcp.byteArray);
                }
                else
                    _lowTable.port[portIndex].OcpOffset = 0;

                if (portTable.powerProtection.vbusUvp.nodeExist)
                {
                    _lowTable.port[portIndex].UvpOffset = GetDataPointer();
                    Write1dArrayToUpperTable(portTable.powerProtection.vbusUvp.byteArray);
                }
                else
                    _lowTable.port[portIndex].UvpOffset = 0;

                if (portTable.powerProtection.vbusScp.nodeExist)
                {
                    _lowTable.port[portIndex].ScpOffset = GetDataPointer();
                    Write1dArrayToUpperTable(portTable.powerProtection.vbusScp.byteArray);
                }
                else
                    _lowTable.port[portIndex].ScpOffset = 0;

                if (portTable.powerProtection.vconnOcp.nodeExist)
                {
                    _lowTable.port[portIndex].VconnOcpOffset = GetDataPointer();
                    Write1dArrayToUpperTable(portTable.powerProtection.vconnOcp.byteArray);
                }
                else
                    _lowTable.port[portIndex].VconnOcpOffset = 0;

                if (portTable.powerProtection.otp.nodeExist)
                {
                    _lowTable.port[portIndex].OtpOffset = GetDataPointer();
                    Write1dArrayToUpperTable(portTable.powerProtection.otp.byteArray);
                }
                else
                    _lowTable.port[portIndex].OtpOffset = 0;

                // The power, legacy charging and battery charging blocks follow the same pattern:
                // an aligned offset when the node exists, zero otherwise.
                if (portTable.powerCfg.nodeExist)
                {
                    _lowTable.port[portIndex].PowerConfigOffset = GetDataPointer();
                    Write1dArrayToUpperTable(portTable.powerCfg.byteArray);
                }
                else
                    _lowTable.port[portIndex].PowerConfigOffset = 0;

                if (portTable.legChgCfg.nodeExist)
                {
                    _lowTable.port[portIndex].LegacyChrgOffset = GetDataPointer();
                    Write1dArrayToUpperTable(portTable.legChgCfg.byteArray);
                }
                else
                    _lowTable.port[portIndex].LegacyChrgOffset = 0;

                if (portTable.batChgCfg.nodeExist)
                {
                    _lowTable.port[portIndex].BatChrgOffset = GetDataPointer();
                    Write1dArrayToUpperTable(portTable.batChgCfg.byteArray);
                }
                else
                    _lowTable.port[portIndex].BatChrgOffset = 0;

                _lowTable.port[portIndex].DpModesSupported = portTable.dpInfo.modeSupported;
                _lowTable.port[portIndex].DpMuxControl = portTable.dpInfo.muxControl;
                _lowTable.port[portIndex].DpModeTrigger = portTable.dpInfo.modeTrigger;
                _lowTable.port[portIndex].DpOperation = portTable.dpInfo.Oper;
                _lowTable.port[portIndex].DpPrefMode = portTable.dpInfo.prefMode;

                //the billboard node
                if (portTable.bbInfo.nodeExist)
                {
                    // The offset is taken first and passed to GetByteArray, so the billboard bytes
                    // are built knowing where they will sit in the table.
                    _lowTable.port[portIndex].BbTableOffset = GetDataPointer();
                    
                    Write1dArrayToUpperTable(portTable.bbInfo.GetByteArray(_lowTable.port[portIndex].BbTableOffset));
                }
                else
                    _lowTable.port[portIndex].BbTableOffset = 0;

                // The Type-A enable byte is stored regardless of whether its two blocks below
                // exist.
                _lowTable.port[portIndex].TypeAEnable = portTable.typeAport.enable;
                //Type A port power configuration
                if (portTable.typeAport.powerCfg.nodeExist)
                {
                    _lowTable.port[portIndex].TypeAPowerConfigOffset = GetDataPointer();
                    
                    Write1dArrayToUpperTable(portTable.typeAport.powerCfg.byteArray);
                }
                else
                    _lowTable.port[portIndex].TypeAPowerConfigOffset = 0;

                //Type A port BC configuration
                if (portTable.typeAport.legChgCfg.nodeExist)
                {
                    _lowTable.port[portIndex].TypeALegacyChrgOffset = GetDataPointer();
                    
                    Write1dArrayToUpperTable(portTable.typeAport.legChgCfg.byteArray);
                }
                else
                    _lowTable.port[portIndex].TypeALegacyChrgOffset = 0;

                // Incremented only at the end, so every field written above lands in the same
                // slot.
                portIndex++;
            }

            // Only keeps the parameter in the base field; nothing here writes it into _byteTable.
            _userParam = data.userParameter.parameter;
        }
        /// <summary>
        /// Returns all the configuration data from the byte array to the configuration data base.
        /// </summary>
        /// <returns>the configuration data base.</returns>
        public override CyConfigDataBase ConvertToDataBase()
        {
            // Allocate a new configuration database based on port count defined in the header.
            CyConfigDataBase dataBase = new CyConfigDataBase(_lowTable.PdPortCount);
            // Copy data from low table part of the configuration table.
            dataBase.tableInfo = new CyTableInfoDb();
            // Relies on _lowTable having been filled by DeserializeLowTable or SaveFromDataBase
            // first; after only CreateLowTable the port array is null and any nonzero port count
            // would fail.
            dataBase.tableInfo.Version = _lowTable.Version;
            dataBase.tableInfo.subType = _lowTable.SubType;
            dataBase.devParam = new CyDevParamDb();
            dataBase.devParam.flashingVid = _lowTable.FlashingVid;
            dataBase.devParam.flashingMode = _lowTable.FlashingMode;
            // Reads MfgInfoSize bytes at MfgInfoOffset; a size of zero yields an empty array.
            dataBase.devParam.mfgStrComplete = ReadByteArray(_lowTable.MfgInfoOffset, _lowTable.MfgInfoSize);
            // The loop is bounded by the stored port count, so a value above two would run past
            // the two-entry port array.
            for (int port = 0; port < _lowTable.PdPortCount; port++)
            {
                CyPortTableDb portTable = dataBase.portTable[port];
                // PortConfiguration is a struct, so this is a copy of the entry; its array fields
                // still refer to the same arrays as _lowTable.
                PortConfiguration portData = _lowTable.port[port];
                portTable.vdmInfo = new CyVdmInfoDb();
                portTable.vdmInfo.didResp = ReadByteArray(portData.DidOffset, portData.DidSize);
                portTable.vdmInfo.svidResp = ReadByteArray(portData.SvidOffset, portData.SvidSize);
                portTable.vdmInfo.modeResp = ReadByteArray(portData.DmodeOffset, portData.DmodeSize);
                portTable.vdmInfo.scedbResponse = ReadByteArray(portData.ExtSrcCapOffset, portData.ExtSrcCapSize);
                // A 23-byte response is padded with one trailing zero byte to 24 bytes; any other
                // length is kept as read.
                if (portTable.vdmInfo.scedbResponse.Length == 23)
                    System.Array.Resize(ref portTable.vdmInfo.scedbResponse, 24);
                // Reads through _lowTable.port[port] rather than portData; both hold the same
                // value.
                portTable.emcaInfo.raTimeout = _lowTable.port[port].RaTimeOut;
                portTable.portInfo = new CyPortInfoDb();
                portTable.portInfo.portRole = portData.PortRole;
                portTable.portInfo.dfltPortRole = portData.DefaultPortRole;
                portTable.portInfo.curLevel = portData.TypeCCurrent;
                portTable.portInfo.isSrcBat = portData.SourceConnectedBattery;
                portTable.portInfo.isSnkBat = portData.SinkConnectedBattery;
                portTable.portInfo.sinkUsbSuspend = portData.USBSuspendSupport;
                portTable.portInfo.sinkUsbComm = portData.USBCommunicationSupport;
                portTable.portInfo.rpRdToggle = portData.DRPToggle;
                portTable.portInfo.defaultSrcPdoMask = portData.DefaultSourcePDOMask;
                portTable.portInfo.defaultSinkPdoMask = portData.DefaultSinkPDOMask;
                portTable.portInfo.rpSupported = portData.RpSupported;
                portTable.portInfo.usbPdSupported = portData.USBPDOperationSupport;
                portTable.portInfo.trySrcEn = portData.TrySrcEnable;
                portTable.portInfo.cableDiscEn = portData.CableDiscoveryEnable;
                portTable.portInfo.deadBatEn = portData.DeadBatterySupport;
                portTable.portInfo.errRecovEn = portData.PdErrorRecoverySupport;
                portTable.portInfo.portDisable = portData.PdPortDisable;
                portTable.portInfo.frsEnable = portData.FrsEnable;
                portTable.portInfo.swapResponses = portData.SwapResponse;
                // Checked before the resizes below, because the source and sink arrays hold only
                // seven slots.
                if(_lowTable.port[port].SourcePDOsCount > 7)
                {
                    throw new SyriRelExceptionToBePopedUp(SyriRel.DOMObjects.Properties.Resources.ErrorInvalidSrcPdoCount);
                }
                if (_lowTable.port[port].SinkPDOsCount > 7)
                {
                    throw new SyriRelExceptionToBePopedUp(SyriRel.DOMObjects.Properties.Resources.ErrorInvalidSinkPdoCount);
                }
                UInt32[] src = _lowTable.port[port].SourcePDOs;
                // Array.Resize allocates a new array holding the first count entries, e.g. count 3
                // keeps slots 0 to 2, and leaves the low table's own array untouched.
                System.Array.Resize<UInt32>(ref src, _lowTable.port[port].SourcePDOsCount);
                portTable.portInfo.srcPdo = src;
                UInt32[] snk = _lowTable.port[port].SinkPDOs;
                System.Array.Resize<UInt32>(ref snk, _lowTable.port[port].SinkPDOsCount);
                portTable.portInfo.sinkPdo = snk;
                UInt16[] snkMinMax = _lowTable.port[port].SinkMinMaxCurrent;
                // Trimmed to the sink PDO count, keeping the min/max current list the same length
                // as sinkPdo.
                System.Array.Resize<UInt16>(ref snkMinMax, _lowTable.port[port].SinkPDOsCount);
                portTable.portInfo.sinkMinMaxCurrent = snkMinMax;
                portTable.powerProtection = new CyPowerProtectionDb();
                portTable.powerProtection.protectionEn = portData.ProtectionEnable;

                // Zero means the block was absent on save. Otherwise the one-argument
                // ReadByteArray takes the block length from the first byte at the offset.
                if (portData.OvpOffset == 0)
                    portTable.powerProtection.vbusOvp.nodeExist = false;
                else
                {
                    portTable.powerProtection.vbusOvp.nodeExist = true;
                    // The length byte counts the whole block: if the byte at the offset is 8,
                    // eight bytes starting at that offset are returned.
                    portTable.powerProtection.vbusOvp.byteArray = this.ReadByteArray(portData.OvpOffset);
                }

                if (portData.OcpOffset == 0)
                    portTable.powerProtection.vbusOcp.nodeExist = false;
                else
                {
                    portTable.powerProtection.vbusOcp.nodeExist = true;
                    portTable.powerProtection.vbusOcp.byteArray = this.ReadByteArray(portData.OcpOffset);
                }

                if (portData.UvpOffset == 0)
                    portTable.powerProtection.vbusUvp.nodeExist = false;
                else
                {
                    portTable.powerProtection.vbusUvp.nodeExist = true;
                    portTable.powerProtection.vbusUvp.byteArray = this.ReadByteArray(portData.UvpOffset);
                }

                if (portData.ScpOffset == 0)
                    portTable.powerProtection.vbusScp.nodeExist = false;
                else
                {
                    portTable.powerProtection.vbusScp.nodeExist = true;
                    portTable.powerProtection.vbusScp.byteArray = this.ReadByteArray(portData.ScpOffset);
                }

                if (portData.VconnOcpOffset == 0)
                    portTable.powerProtection.vconnOcp.nodeExist = false;
                else
                {
                    portTable.powerProtection.vconnOcp.nodeExist = true;
                    portTable.powerProtection.vconnOcp.byteArray = this.ReadByteArray(portData.VconnOcpOffset);
                }

                if (portData.OtpOffset == 0)
                    portTable.powerProtection.otp.nodeExist = false;
                else
                {
                    portTable.powerProtection.otp.nodeExist = true;
                    portTable.powerProtection.otp.byteArray = this.ReadByteArray(portData.OtpOffset);
                }

                // Power, legacy charging and battery charging blocks are restored exactly like the
                // protection blocks above.
                if (portData.PowerConfigOffset == 0)
                    portTable.powerCfg.nodeExist = false;
                else
                {
                    portTable.powerCfg.nodeExist = true;
                    portTable.powerCfg.byteArray = this.ReadByteArray(portData.PowerConfigOffset);
                }

                if (portData.LegacyChrgOffset == 0)
                    portTable.legChgCfg.nodeExist = false;
                else
                {
                    portTable.legChgCfg.nodeExist = true;
                    portTable.legChgCfg.byteArray = this.ReadByteArray(portData.LegacyChrgOffset);
                }

                if (portData.BatChrgOffset == 0)
                    portTable.batChgCfg.nodeExist = false;
                else
                {
                    portTable.batChgCfg.nodeExist = true;
                    portTable.batChgCfg.byteArray = this.ReadByteArray(portData.BatChrgOffset);
                }

                portTable.dpInfo = new CyDpInfoDb();
                portTable.dpInfo.modeSupported = portData.DpModesSupported;
                portTable.dpInfo.muxControl = portData.DpMuxControl;
                portTable.dpInfo.modeTrigger = portData.DpModeTrigger;
                portTable.dpInfo.Oper = portData.DpOperation;
                portTable.dpInfo.prefMode = portData.DpPrefMode;

                portTable.bbInfo = new CyBbInfoDb();
                if (portData.BbTableOffset == 0)
                    portTable.bbInfo.nodeExist = false;
                else
                {
                    portTable.bbInfo.nodeExist = true;
                    // The billboard object receives this table along with the bytes, so it can
                    // read further data from the table by offset.
                    portTable.bbInfo.SetByteArray(this.ReadByteArray(portData.BbTableOffset), this);
                }

                portTable.typeAport.enable = portData.TypeAEnable;
                // Marked present unconditionally, unlike the other nodes, since the enable byte
                // always exists in the layout.
                portTable.typeAport.nodeExist = true;

                if (portData.TypeAPowerConfigOffset == 0)
                    portTable.typeAport.powerCfg.nodeExist = false;
                else
                {
                    portTable.typeAport.powerCfg.nodeExist = true;
                    portTable.typeAport.powerCfg.byteArray = this.ReadByteArray(portData.TypeAPowerConfigOffset);
                }

                if (portData.TypeALegacyChrgOffset == 0)
                    portTable.typeAport.legChgCfg.nodeExist = false;
                else
                {
                    portTable.typeAport.legChgCfg.nodeExist = true;
                    portTable.typeAport.legChgCfg.byteArray = this.ReadByteArray(portData.TypeALegacyChrgOffset);
                }
            }
            // The user parameter node is always reported as present, with whatever _userParam
            // currently holds.
            dataBase.userParameter = new CyUserParameterDb();
            dataBase.userParameter.nodeExist = true;
            dataBase.userParameter.parameter = _userParam;
            // Called last, once every port's VDM responses have been filled in.
            dataBase.ExtractVidPidFromIdResponse();

            return dataBase;
        }
        #endregion
    }
}
