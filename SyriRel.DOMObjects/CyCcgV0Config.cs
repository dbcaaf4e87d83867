using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SyriRel.Utils;

namespace SyriRel.DOMObjects
{
    /// <summary>
    /// CCG V0 configuration table
    /// Refer to CCG TRM (002-30127) Chapter 7
    /// </summary>
    public class CyCcgV0Config : CyCcgConfiguration
    {
        #region ctors
        /// <summary>
        /// The table image is 512 bytes in all. The first 256 hold LowerConfigTable, the user
        /// parameters start at 256, and the variable-length VDM responses are written from 288
        /// onward.
        /// </summary>
        public CyCcgV0Config()
            : base(512)
        {
            _dataPointer = 288;
            _userParamOffset = 256;
        }
        #endregion

        #region CyConfigTable abstract methods implement
        protected override void CreateLowTable() { _lowTable = new LowerConfigTable(); }
        protected override void SetSignature() { _lowTable.Signature = _signature; }
        protected override ushort GetSignature() { return _lowTable.Signature; }
        protected override byte GetSubType() { return _lowTable.SubType; }
        protected override byte[] SerializeLowTable() { return SerializeStructure(_lowTable); }
        protected override void DeserializeLowTable(byte[] serialData) { _lowTable = DeserializeStructure<LowerConfigTable>(serialData); }
        protected override byte[] GetLowTableByteArray(byte[] byteArray)
        {
            // Only the first 256 bytes go to the structure deserializer; the rest of the image
            // holds user parameters and the VDM responses.
            byte[] res = new byte[256];
            Array.Copy(byteArray, res, 256);
            return res;
        }
        #endregion

        #region CyCcgConfiguration virtual methods implementation
        public override void SaveFromDataBase(CyConfigDataBase data)
        {
			// copy table_info: version, subType and table size
			_lowTable.Version = data.tableInfo.Version;
			_lowTable.SubType = data.tableInfo.subType;
			// TableSize records the whole image length (512), not the size of LowerConfigTable.
			_lowTable.TableSize = (ushort)_byteTable.Length;

			// copy dev_param structure
			_lowTable.FlashingVid = data.devParam.flashingVid;
			_lowTable.FlashingMode = data.devParam.flashingMode;

            // port_table
            CyPortTableDb port = data.portTable[0];

            // did_resp
            _lowTable.DidOffset = GetDataPointer(true);
            _lowTable.DidSize = Write1dArrayToUpperTable(port.vdmInfo.didResp);
			// svid_resp
			_lowTable.SvidOffset = GetDataPointer(true);
			_lowTable.SvidSize = Write1dArrayToUpperTable(port.vdmInfo.svidResp);
			// mode_resp
			_lowTable.DmodeOffset = GetDataPointer(true);
			_lowTable.DmodeSize = Write1dArrayToUpperTable(port.vdmInfo.modeResp);
	
			// RaTimeOut
			_lowTable.RaTimeOut = port.emcaInfo.raTimeout;

            // port_info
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

			// A null srcPdo array is treated as no source PDOs: the count and default mask both
			// become 0. Casting the length to byte keeps only its low 8 bits.
			try
			{
				_lowTable.SourcePDOsCount = (byte)port.portInfo.srcPdo.Length;
				_lowTable.DefaultSourcePDOMask = port.portInfo.defaultSrcPdoMask;
			}
			catch (NullReferenceException) // not exist
			{
				_lowTable.SourcePDOsCount = 0;
				_lowTable.DefaultSourcePDOMask = 0;
			}

			// Same rule for sink PDOs: a null array gives a count and mask of 0.
			try
			{
				_lowTable.SinkPDOsCount = (byte)port.portInfo.sinkPdo.Length;
				_lowTable.DefaultSinkPDOMask = port.portInfo.defaultSinkPdoMask;
			}
			catch (NullReferenceException) // not exist
			{
				_lowTable.SinkPDOsCount = 0;
				_lowTable.DefaultSinkPDOMask = 0;
			}
	        // no range checks here
			_lowTable.RpSupported = port.portInfo.rpSupported;
			_lowTable.USBPDOperationSupport = port.portInfo.usbPdSupported;
			
			// The 0 to 800 range noted in the structure is not checked.
			_lowTable.VCONNOCPCurrentThreshold = port.portInfo.vconnOcpThresh;
			_lowTable.TrySrcSink = port.portInfo.trySrcEn;

			// Array copy
			_lowTable.SourcePDOs = new uint[CCG_V0_MAX_PDOS];
			try
			{
				// A null array is skipped and leaves all seven slots 0. A source array longer than
				// 7 makes CopyTo throw ArgumentException, which this catch does not handle.
				port.portInfo.srcPdo.CopyTo(_lowTable.SourcePDOs, 0);
			}
			catch (NullReferenceException) // not exist
			{
				// skip
			}
			_lowTable.SinkPDOs = new uint[CCG_V0_MAX_PDOS];

			try
			{
				port.portInfo.sinkPdo.CopyTo(_lowTable.SinkPDOs, 0);
			}
			catch (NullReferenceException) // not exist
			{
				// skip
			}
		
			// power protection
			_lowTable.ProtectionEnable = port.powerProtection.protectionEnV0;
			// When a protection node is absent, the existing OVP/OCP fields in _lowTable are left
			// as they are rather than zeroed.
			if (port.powerProtection.vbusOvp.nodeExist)
			{
				_lowTable.OVPThresholdPercentage = port.powerProtection.vbusOvp.Threshold;
				_lowTable.OVPDebouncePeriod = port.powerProtection.vbusOvp.DebouncePeriod;
			}
			if (port.powerProtection.vbusOcp.nodeExist)
			{
				_lowTable.OCPThresholdPercentage = port.powerProtection.vbusOcp.Threshold;
				_lowTable.OCPDebouncePeriod = port.powerProtection.vbusOcp.DebouncePeriod;
				_lowTable.OCPOffTime = port.powerProtection.vbusOcp.Offtime;
				_lowTable.OCPRetryCount = port.powerProtection.vbusOcp.RetryCount;
				_lowTable.OCPSamplePeriod = port.powerProtection.vbusOcp.SamplePeriod;
			}

			// muxel info
			_lowTable.MuxelGpioMap = port.muxselInfo.gpioList;

			// DP info
			_lowTable.DpModesSupported = port.dpInfo.modeSupported;
			_lowTable.DpMuxControl = port.dpInfo.muxControl;
			_lowTable.DpModeTrigger = port.dpInfo.modeTrigger;
			_lowTable.DpPrefMode = port.dpInfo.prefMode;
	
			// Billboard info
			if (port.bbInfo.nodeExist)
			{
				_lowTable.BillBoardEnable = port.bbInfo.bbEnable;
				_lowTable.BillBoardProgrammer = port.bbInfo.bbHidEnable;
				_lowTable.BillBoardTimeOut = port.bbInfo.bbTimeout;
				_lowTable.DpOperation = port.bbInfo.dongleModes;
				_lowTable.ECPresent = port.bbInfo.bbEcPresent;
			}

			// user_param
			_userParam = data.userParameter.parameter;
		}

        public override CyConfigDataBase ConvertToDataBase()
        {
			// create object
            CyConfigDataBase res = new CyConfigDataBase(1);
            // The database is created for one port, and only entry 0 is filled, because this
            // layout holds a single port.
            res.tableInfo = new CyTableInfoDb(); // create object

			// copy table_info: version, subType
			res.tableInfo.Version = _lowTable.Version;
			res.tableInfo.subType = _lowTable.SubType;

            // copy dev_param structure
            res.devParam = new CyDevParamDb(); // create object

            res.devParam.flashingVid = _lowTable.FlashingVid;
            res.devParam.flashingMode = _lowTable.FlashingMode;
            
            CyPortTableDb port = res.portTable[0];

            // vdm_info
            port.vdmInfo = new CyVdmInfoDb(); // create object

            // Each response is read back using the offset and size stored in the table header.
            port.vdmInfo.didResp = ReadByteArray(_lowTable.DidOffset, _lowTable.DidSize);
			port.vdmInfo.svidResp = ReadByteArray(_lowTable.SvidOffset, _lowTable.SvidSize);
			port.vdmInfo.modeResp = ReadByteArray(_lowTable.DmodeOffset, _lowTable.DmodeSize);

			// RaTimeOut
			port.emcaInfo.raTimeout = _lowTable.RaTimeOut;

			// port_info
			port.portInfo = new CyPortInfoDb(); // create object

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

			// The count must be checked before Array.Resize. The table holds only 7 PDO slots, so
			// a larger count would pad with zeros instead of failing.
			if (_lowTable.SourcePDOsCount > CCG_V0_MAX_PDOS)
				throw new SyriRelExceptionToBePopedUp(Properties.Resources.ErrorInvalidSrcPdoCount);
			if (_lowTable.SinkPDOsCount > CCG_V0_MAX_PDOS)
				throw new SyriRelExceptionToBePopedUp(Properties.Resources.ErrorInvalidSinkPdoCount);

			UInt32[] sourcePdos = _lowTable.SourcePDOs;
			// Resize keeps the leading entries. With SourcePDOsCount = 3 the model gets slots 0 to
			// 2, and a count of 0 gives an empty array.
			Array.Resize(ref sourcePdos, _lowTable.SourcePDOsCount);
			port.portInfo.srcPdo = sourcePdos;

			UInt32[] sinkPdos = _lowTable.SinkPDOs;
			Array.Resize(ref sinkPdos, _lowTable.SinkPDOsCount);
			port.portInfo.sinkPdo = sinkPdos;

			// power protection
			port.powerProtection = new CyPowerProtectionDb(); // create object
			port.powerProtection.protectionEnV0 = _lowTable.ProtectionEnable;
			
			// This layout always contains the OVP and OCP fields, so the nodes are always marked
			// present on read.
			port.powerProtection.vbusOvp.nodeExist = true;
			port.powerProtection.vbusOvp.Threshold = _lowTable.OVPThresholdPercentage;
			port.powerProtection.vbusOvp.DebouncePeriod = _lowTable.OVPDebouncePeriod;

			port.powerProtection.vbusOcp.nodeExist = true;
			port.powerProtection.vbusOcp.Threshold = _lowTable.OCPThresholdPercentage;
			port.powerProtection.vbusOcp.DebouncePeriod = _lowTable.OCPDebouncePeriod;
			port.powerProtection.vbusOcp.Offtime = _lowTable.OCPOffTime;
			port.powerProtection.vbusOcp.RetryCount = _lowTable.OCPRetryCount;
			port.powerProtection.vbusOcp.SamplePeriod = _lowTable.OCPSamplePeriod;

			// muxel info
			port.muxselInfo.gpioList = _lowTable.MuxelGpioMap;

			// DPinfo
			port.dpInfo = new CyDpInfoDb(); // create object

			port.dpInfo.modeSupported = _lowTable.DpModesSupported;
			port.dpInfo.muxControl = _lowTable.DpMuxControl;
			port.dpInfo.modeTrigger = _lowTable.DpModeTrigger;
			port.dpInfo.prefMode = _lowTable.DpPrefMode;
			
			// Billboard info
			port.bbInfo = new CyBbInfoDb(); // create object

			// The billboard fields are always present in this layout, so the node is marked
			// present.
			port.bbInfo.nodeExist = true;
			port.bbInfo.bbEnable = _lowTable.BillBoardEnable;
			port.bbInfo.bbHidEnable = _lowTable.BillBoardProgrammer;
			port.bbInfo.bbTimeout = _lowTable.BillBoardTimeOut;
			port.bbInfo.dongleModes = _lowTable.DpOperation;
			port.bbInfo.bbEcPresent = _lowTable.ECPresent;
			
			// user_param
			res.userParameter = new CyUserParameterDb(); // create object
			// The user parameter area is always part of the 512-byte image, so this node is always
			// marked present.
			res.userParameter.nodeExist = true;
			res.userParameter.parameter = _userParam;

            // This must run after vdmInfo.didResp has been filled, since it derives the VID and
            // PID from that response.
            res.ExtractVidPidFromIdResponse();

            return res;
        }
        #endregion

        #region private section
        private LowerConfigTable _lowTable;

        /// <summary>
        /// Sizes the PDO arrays (7 each) and bounds the PDO counts.
        /// </summary>
        const int CCG_V0_MAX_PDOS = 7;

        /// <summary>
        /// Pack = 1 stops the marshaller from inserting padding, so fields sit back to back in
        /// declaration order as the firmware expects. The fields add up to exactly 256 bytes: 9
        /// header, 11 reserved, 12 DID/SVID/mode offsets and sizes, 8 reserved, 2 RaTimeOut, 34
        /// reserved, 72 port info and PDOs, 49 reserved, 8 GPIO map, 4 DP, 4 reserved, 8 billboard
        /// and EC, 8 protection, 16 reserved. Adding, removing or resizing a field changes every
        /// offset after it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
	    struct LowerConfigTable
	    {
		    /// <summary>
		    /// Written as 0x4359 by SetSignature and read back through GetSignature.
		    /// </summary>
		    public UInt16 Signature;                //  CCG_CFG_TABLE_SIGNATURE + CY_PD_DUAL_PORT_SEC
		    public byte Type;                       //  CCG_CFG_TABLE_TYPE + CY_PD_DUAL_PORT_SEC
		    public byte SubType;                    //  Variant of Configuration table. Gang config - 0, Orthogonal config - 1
		    public UInt16 Version;                  //  Configuration Table version
		    public UInt16 TableSize;                //  Complete Table Size
		    /// <summary>
		    /// Nothing in this class computes or checks TableCheckSum. It is carried through as
		    /// read.
		    /// </summary>
		    public byte TableCheckSum;              //  This parameter will be a check-sum value. 
					                                //  The check-sum is calculated over the complete table, including the reserved fields
				
		    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
		    public byte [] Reserv0;                 //  This section is reserved for future additions to the base configuration table
		    public UInt16 FlashingVid;              //  This field is used to store the VID with which Flashing of CCG port will be 
					                                //  advertised. This field can be set to 0xFFFF through Config Table Designer to 
					                                //  disable advertising and peripheral port will enumerate with default VID. 
					                                //  Default : 0x04B4
		    public UInt16 FlashingMode;             //  This parameter determines whether CCG will support enumeration over USB 2.x i.e. 
					                                //  Flashing application or not. If disabled, FX3 port will not enumerate over USB 2.x 
					                                //  as a flashing device. In this case, in flashing mode, peripheral port will switch 
					                                //  to U3 and wait for PD communication.
					                                //  0 : Flashing through FX3
					                                //  1 : Flashing through CCG (default).
		    public UInt16 DidOffset;                //  Discovery Identity response offset from the beginning of config table
		    public UInt16 DidSize;                  //  Discovery Identity response size in bytes
		    public UInt16 SvidOffset;               //  Discovery SVIDs response offset from the beginning of config table
		    public UInt16 SvidSize;                 //  Discovery SVIDs response size: 00 to FF according to VDM specification
		    public UInt16 DmodeOffset;              //  Discovery Mode response offset from the beginning of config table
		    public UInt16 DmodeSize;                //  Discovery Mode response size: 00 to 1A according to VDM specification
		
		    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		    public byte [] Reserv1;                 //  This section is reserved for future additions to the base configuration table
		    /// <summary>
		    /// The 2 to 6 range noted here is not enforced when saving.
		    /// </summary>
		    public UInt16 RaTimeOut;                //  Maximum time required for sending Discover SVID and response in cable active mode.
					                                //  Valid range: 2 ms (0x02) to 6 ms (0x06).
					                                //  EC uses time-out to limit the response time of the CCG.
		    
		    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 34)]
		    public byte [] Reserv2;                 // This section is reserved for future additions to the base configuration table
		    public byte PortType;                   //  This parameter determines whether device will support as DRP, Source only or sink only.
		    public byte DefaultPortType;            //  This parameter determines the power role on startup
		    public byte PortRole;                   //  This parameter determines whether the port is Source ('00') or sink('01')
		    public byte DefaultPortRole;            //  This parameter determines default port role - Source(0) or Sink(1) only
		    public byte TypeCCurrent;               //  This parameter sets pull-up (Rp) value
		    /// <summary>
		    /// ConvertToDataBase rejects counts above 7. Saving writes the array length without a
		    /// range check.
		    /// </summary>
		    public byte SourcePDOsCount;            //  Number of source PDO's used 1 - 7. Applicable for CCGx-SOURCE only.
		    public byte SinkPDOsCount;              //  Number of sink PDO's used 1 - 7. Applicable for CCGx- SINK only.
		    public byte SourceConnectedBattery;     //  This parameter indicates if the submitting device is source or battery 
		    public byte SinkConnectedBattery;       //  This parameter indicates if the submitting device is sink or battery 
		    public byte GiveBackFlag;               //  This parameter indicates if the submitting device (Sink) can support reduced power
					                                //  This parameter is applicable for CCGx-SINK device
		    public UInt16 MinimumOperatingCurrent;  //  This parameter is applicable for CCGx-SINK device only.
					                                //  This parameter indicates the minimum operating current per port, which CCG sinks continuously from
					                                //  VBUS. It is used in PDO negotiation to advertise the minimum power.
		    public byte USBSuspendSupport;          //  This parameter only applies to CCGx-SINK configurations. This parameter indicates whether the Sink 
		                                            //  can support USB suspended modes. It is used in PDO negotiation
		    public byte USBCommunicationSupport;    //  This parameter only applies to CCGx-SINK configurations. This parameter 
					                                //  indicates whether Sink can support USB communication modes like USB 2.0 or USB3.2. 
					                                //  It is used in PDO negotiation.
		    public byte SwapResponse;               //  CCG will auto respond to the PR_Swap, DR_Swap and VCONN_Swap requests by sending a 
		                                            //  reject based on these setting. Otherwise CCG will send 'Wait' for all swap requests.
		    public byte DRPToggle;                  //  Set this bit field to indicate whether CCG should relegate back to its default power role if
		                                            //  a connection loss is encountered
					                                //  0x00 : Will relegate back to its power role after disconnect.
					                                //  0x01 : Will not relegate back to its power role after disconnect.
			
		    [MarshalAs(UnmanagedType.ByValArray, SizeConst = CCG_V0_MAX_PDOS)]
		    public UInt32 [] SourcePDOs;            //  This parameter is used in PDO negotiation form a Source with USB-PD specification.
					                                //  Here 7 Source PDO's can be set primarily to advertise different sort of supported 
					                                //  power capabilities which the Source CCG supports. Each Source PDO may have a details descriptor
					                                //  The 'Source_“n” PDOs' dropdown allows the user to set the number of Source PDO's 
					                                //  that CCG should advertise to its port partner.
			
		     // This parameter is used in power negotiation from a sink with USB-PD specification.
		     // Same as Source PDO's sink PDO's/details parameters are used to set to advertise different sort of supported 
		     // power capabilities which the Sink supports
		    [MarshalAs(UnmanagedType.ByValArray, SizeConst = CCG_V0_MAX_PDOS)]
		    public UInt32 [] SinkPDOs;  
		    public byte DefaultSourcePDOMask;
		    public byte DefaultSinkPDOMask;
		    public byte RpSupported;                // This parameter sets Rp value applicable when override detach 
                                                    // 0x00 : Disable (default)
					                                // 0x01 : USB-A Detection Mode
					                                // 0x02 : USB-C Detection Mode
		    public byte USBPDOperationSupport;      // This shall enable/disable USB-PD App.
					                                // 0x00 : PD enabled (default)
					                                // 0x01 : PD disabled
					                                // CCG will derive PD ability through registry.
		    public UInt16 VCONNOCPCurrentThreshold; // Over Current Protection threshold for VCONN
					                                // Valid Range: 0 - 800
		    public byte TrySrcSink;                 // Enables support for Try.SRC and Try.SNK state
					                                // 0x00 : Disables Try.SRC/Try.SNK state
					                                // 0x01 : Enables Try.SRC/Try.SNK state
			
		    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 49)]
		    public byte [] Reserv3;                 // This section is reserved for future additions to the base configuration table
			
		    /// <summary>
		    /// This field is marked as 8 bytes. The 0xFFFF note above does not fit in a single byte
		    /// entry.
		    /// </summary>
		    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		    public byte [] MuxelGpioMap;            // This table defines the GPIO assigned for muxel control. This is done on the 
					                            // basis of specific muxel solution adopted Pass-through, GPiO based, I2C or UART.
					                            //  Unused GPIO entries shall be set to 0xFFFF
		    public byte DpModesSupported;           // DP mode configuration the dongle support 
					                            //  0x01: 2 DPv1.3 multi - function links
			                                    //  0x02: 4 DPv1.3 multi - function links
					                            //  0x04: 2 DPv1.3 multi - function + 1 USB 2.0
		    public byte DpMuxControl;               //  Select the DP mux configuration  
					                            //  0x01: Pass - through
					                            //  0x02: I2C
					                            //  0x03: UART
					                            //  0x04: GPIO Control
		    public byte DpModeTrigger;              //  Select the trigger to enter DP mode 
					                            //  0x01: Auto - trigger into DisplayPort.This mode will be automatically triggered after sink enumeration. 
					                            //  0x02: Wait for trigger. VDM module will wait for UvdmStart indication from DP App for DP Entry 
					                            //  0x03: Manual trigger via UvdmStart indication immediately after source enumeration 
			                                    //  0x04: VDM module will wait for UvdmStart indication from UVDM App for VDM Entry
		    public byte DpPrefMode;                 //  CCG will give preference to this DP mode. In case of the dongle support multiple DP modes.
					                            //  0x00: No mode preference
					                            //  0x01: 2 DPv1.3 multi - function links
					                            //  0x02: 4 DPv1.3 multi - function links
					                            //  0x04: 2 DPv1.3 multi - function + 1 USB 2.0
			
		    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		    public byte [] Reserv4;                 //  This section is reserved for future additions to the base configuration table
			
		    public byte BillBoardEnable;            //  CCG will determine USB data capability based on this entry.
					                            //  0x00: Enables USB data capability
					                            //  0x01: Disables USB data capability. CCG will declare an USB2.0 billboard
		    public byte BillBoardProgrammer;        //  Enables/Disable flashing interface for DP controller via CCG
					                            //  0x00: Disable flashing CY7501 via CCG
					                            //  0x01: Enable flashing CY7501 of via CCG
		    public UInt16 BillBoardTimeOut;         //  Timeout to cause USB Billboard to appear if no suitable DisplayPort 
					                            //  configuration is found after successful USB enumeration
					                            //  Valid range: 2 ms (0x02) to 6 ms (0x06).
					                            //  EC uses time-out to limit the response time of the CCG.
		    public byte DpOperation;                //  Selects how the dongle will present itself to a PC with no active DisplayPort Alt Mode support. If desired
					                            //  Alternate Mode is not available.
					                            //  0x00 : Billboard (default)
					                            //  0x01 : Monitor
		    public byte ECPresent;                  //  Indicates if the EC is present on the board
		    /// <summary>
		    /// The save path fills this from ecInitDone, and the read path writes it back to
		    /// ecInitDone.
		    /// </summary>
		    public UInt16 EcInitPeriod;              //  Time in milliseconds required by the embedded controller to be up and ready to interact with CCG after CCG asserts MODE_COMPLETE.
		    /// <summary>
		    /// The protection values are stored as single bytes, so each model value must fit in 0
		    /// to 255 to marshal as given.
		    /// </summary>
		    public byte ProtectionEnable;           // Enables power protection system
		    public byte OVPThresholdPercentage;
		    public byte OVPDebouncePeriod;
		    public byte OCPThresholdPercentage;
		    public byte OCPDebouncePeriod;
		    public byte OCPOffTime;
		    public byte OCPRetryCount;
		    public byte OCPSamplePeriod;
		    
		    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		    public byte [] Reserv6;                 // This section is reserved for future additions to the base configuration table
	    }
        #endregion
    }
}
