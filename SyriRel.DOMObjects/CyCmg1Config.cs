/*
 * Handles a 64-byte configuration table whose whole content is one packed struct: signature,
 * subtype, version, silicon ID, a flags byte, and one port's identity fields with a single SVID
 * and mode pair. The base constructor calls CreateLowTable and SetSignature, which here create the
 * struct and stamp the signature. The base CreateFromTable then uses GetLowTableByteArray and
 * DeserializeLowTable to load it. SaveFromDataBase copies device parameters and port 0 data into
 * the struct, and ConvertToDataBase maps them back. The base GetAsByteArray writes the serialized
 * struct over the table before storing the checksum.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace SyriRel.DOMObjects
{
    public class CyCmg1Config : CyCcgConfiguration
    {
        #region Building blocks
        /// <summary>
        /// Packed sizes add up to 2+1+1+2+2+2+2+11+1+2+1+1+4+2+2+4+2+4+1+17 = 64 bytes, the full
        /// table length passed to the base constructor.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        struct LowerConfigTable
        {
            public UInt16 Signature;
            byte Reserv0;

            public byte SubType;
            public UInt16 Version;

            public UInt16 TableSize;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            byte[] Reserv1;

            public UInt16 SiliconId;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11, ArraySubType = UnmanagedType.U1)]
            byte[] Reserv2;

            public byte ProgPd;
            public UInt16 Vid;
            public byte IdHeader2;
            public byte IdHeader3;
            public UInt32 CertVdo;

            public UInt16 BcdDev;
            public UInt16 Pid;
            public UInt32 CableVdo;

            public UInt16 Svid0;
            public UInt32 Mode0;

            public byte MfgLen;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17, ArraySubType = UnmanagedType.U1)]
            public byte[] MfgInfo;
        }
        #endregion


        /// <summary>
        /// Because the base constructor calls CreateLowTable and SetSignature, this field already
        /// holds a signed struct before this class's constructor body runs.
        /// </summary>
        LowerConfigTable _lowTable; //this will refer to the lower config table - all properties will be based on this.
        
        #region Constructors
        /// <summary>
        /// With _userParamOffset at 0, the base GetAsByteArray skips copying the 32-byte
        /// user-parameter block.
        /// </summary>
        public CyCmg1Config() : base(64) 
        {
            //overridden variables
            _dataPointer = 0;

            //moved variables
            _userParamOffset = 0;
        }
        #endregion

        #region Overridden methods
        protected override void CreateLowTable()
        {
            _lowTable = new LowerConfigTable();
        }

        /// <summary>
        /// Set the sig to the lower table
        /// </summary>
        protected override void SetSignature()
        {
            _lowTable.Signature = _signature;
        }
        /// <summary>
        /// Return the sig to the lower table
        /// </summary>
        /// <returns></returns>
        protected override UInt16 GetSignature()
        {
            return _lowTable.Signature;
        }

        /// <summary>
        /// Returns the subtype
        /// </summary>
        /// <returns></returns>
        protected override byte GetSubType()
        {
            return _lowTable.SubType;
        }

        /// <summary>
        /// Converts the structure contents to byte array for streaming
        /// </summary>
        /// <returns></returns>
        protected override byte[] SerializeLowTable()
        {
            // The result covers all 64 bytes, so it replaces the entire base byte table before the
            // checksum is stored.
            return SerializeStructure(_lowTable);
        }

        /// <summary>
        /// To deserlize the data from buffer
        /// </summary>
        /// <param name="serialData"></param>
        protected override void DeserializeLowTable(byte[] serialData)
        {
            _lowTable = DeserializeStructure<LowerConfigTable>(serialData);
        }

        /// <summary>
        /// Extracts the lower table from the given full table
        /// Defined by thetable specifications
        /// </summary>
        /// <param name="byteArray"></param>
        /// <returns></returns>
        protected override byte[] GetLowTableByteArray(byte[] byteArray)
        {
            byte[] lowTable = new byte[64];
            // The first 64 bytes are the whole table for this type, so the lower table is the full
            // image.
            Array.Copy(byteArray, lowTable, 64);
            return lowTable;
        }
        #endregion

        #region Overridden ITable methods
        public override void SaveFromDataBase(CyConfigDataBase data)
        {
            // MfgLen, MfgInfo and Signature are not written here and keep their loaded or
            // constructed values.
            _lowTable.SubType = data.tableInfo.subType;
            _lowTable.Version = data.tableInfo.Version;
            _lowTable.SiliconId = data.deviceInfo.siliconId;
            _lowTable.ProgPd = data.devParam.ProgramPd;
            _lowTable.Vid = data.devParam.vid;
            _lowTable.IdHeader2 = data.portTable[0].vdmInfo.idHeader2;
            _lowTable.IdHeader3 = data.portTable[0].vdmInfo.idHeader3;
            _lowTable.CertVdo = data.portTable[0].vdmInfo.certVdo;
            _lowTable.BcdDev = data.portTable[0].vdmInfo.bcdDev;
            _lowTable.Pid = data.devParam.pid;
            _lowTable.CableVdo = data.portTable[0].vdmInfo.cableVdo;
            UInt16 svid;
            UInt32 mode;
            // Only one SVID and mode pair fits in this table, taken from port 0.
            data.portTable[0].vdmInfo.GetSingleSvidMode(out svid, out mode);
            _lowTable.Svid0 = svid;
            _lowTable.Mode0 = mode;
        }

        public Boolean GetConfigLockFlag()
        {
            // Bit 0 of ProgPd; GetAppleFlag tests bit 2, so a value of 0x05 makes both return
            // true.
            return (_lowTable.ProgPd & 0x01) == 0x01;
        }
        public Boolean GetAppleFlag()
        {
            return (_lowTable.ProgPd & 0x04) != 0;
        }

        public override CyConfigDataBase  ConvertToDataBase()
        {
            // tableInfo, devParam and portTable[0] are replaced with new objects before filling.
            // ExtractVidPidFromIdResponse runs only after every port 0 field is set.
            CyConfigDataBase configDb = new CyConfigDataBase(CyXmlListDataBase.DataStoreType.dsNgcp);
            configDb.tableInfo = new CyTableInfoDb();
            configDb.tableInfo.Version = _lowTable.Version;
            configDb.tableInfo.subType = _lowTable.SubType;
            configDb.devParam = new CyDevParamDb();
            configDb.devParam.ProgramPd = _lowTable.ProgPd;
            configDb.portTable[0] = new CyPortTableDb();
            configDb.portTable[0].vdmInfo.Vid = _lowTable.Vid;
            configDb.portTable[0].vdmInfo.idHeader2 = _lowTable.IdHeader2;
            configDb.portTable[0].vdmInfo.idHeader3 = _lowTable.IdHeader3;
            configDb.portTable[0].vdmInfo.certVdo = _lowTable.CertVdo;
            configDb.portTable[0].vdmInfo.bcdDev = _lowTable.BcdDev;
            configDb.portTable[0].vdmInfo.Pid = _lowTable.Pid;
            configDb.portTable[0].vdmInfo.cableVdo = _lowTable.CableVdo;
            configDb.portTable[0].vdmInfo.SetSingleSvidMode(_lowTable.Svid0, _lowTable.Mode0);
            configDb.ExtractVidPidFromIdResponse();

            return configDb;
        }

        #endregion
    }
}
