/*
 * Builds, checks and reads a 2560-byte binary configuration image made of two packed sections: a
 * 512-byte default block at offset 0 and a 2048-byte billboard block at offset 512.
 * CreateFromTable checks the image, unmarshals each section into its struct, and keeps the
 * billboard string area as the base class's byte table. SaveFromDataBase fills both structs from a
 * CyConfigDataBase and appends each string descriptor to that byte table, recording its offset. It
 * then recomputes both checksums last. GetAsByteArray marshals the structs back into one image,
 * and ConvertToDataBase maps the fields and stored strings back into a database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SyriRel.Utils;
using SyriRel.FileManager;

namespace SyriRel.DOMObjects
{
    public class CyBbConfiguration : CyConfigTable
    {
        /// <summary>
        /// Neither constant is decoded anywhere; ValidateBbTable compares _signature1 with the
        /// UInt32 at byte 0 and _signature2 with the UInt32 at byte 512, and SaveFromDataBase
        /// writes both back.
        /// </summary>
        protected const uint _signature1 = 0x53555943;
        protected const uint _signature2 = 0x42425943;

        #region Buildingblocks
               /// <summary>
               /// Sequential layout with Pack = 1 makes the marshalled bytes follow field order
               /// with no padding: 16 + 36 + 1 + 95 + 4 + 8 + 8 + 70 + 198 + 12 + 54 + 10 = 512
               /// bytes, exactly the first section of the image. The checksum covers bytes 12..511,
               /// which starts at CustomGpioEnabled and excludes Signature, Version and
               /// TableCheckSum.
               /// </summary>
               [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        struct CyDefaultConfig
        {
            public UInt32 Signature;
            public UInt32 Version;
            public UInt32 TableCheckSum;
            public UInt32 CustomGpioEnabled;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 36, ArraySubType = UnmanagedType.U1)]
            public byte[] Reserv0;
            public byte Scb1Mode;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 95, ArraySubType = UnmanagedType.U1)]
            public byte[] Reserv1;

            public UInt16 FlashingVid;
            public UInt16 FlashingPid;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U1)]
            public byte[] Reserv2;

            public UInt32 ManufactureStringOption;
            public UInt32 ProductStringOption;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 70, ArraySubType = UnmanagedType.U1)]
            public byte[] Reserv3;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 66, ArraySubType = UnmanagedType.U1)]
            public byte[] ManufacturerString;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 66, ArraySubType = UnmanagedType.U1)]
            public byte[] ProductString;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 66, ArraySubType = UnmanagedType.U1)]
            public byte[] Reserv4;

            public UInt32 Drive0BitMap;
            public UInt32 Drive1BitMap;
            public UInt32 DriveInputBitMap;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 54, ArraySubType = UnmanagedType.U1)]
            public byte[] Reserv5;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10, ArraySubType = UnmanagedType.U1)]
            public byte[] GpioConfig;

        }

        /// <summary>
        /// Marshalled with the same packed sequential layout as the second section. Its checksum
        /// starts after Signature and TableCheckSum, at byte 8 of the section.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        struct CyBillBoardConfig
        {
            public UInt32 Signature;
            public UInt32 TableCheckSum;
            public UInt16 BillBoardVid;
            public UInt16 BillBoardPid;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public byte[] Reserv0;
            public byte CCGI2cSlaveAddress;
            public byte CCGI2cInterruptGpio;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
            public byte[] ContainerID;

            public Byte NoAltModes;
            public Byte PrefAltMode;
            public UInt16 VconnPower;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U1)]
            public UInt16[] Svids;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U1)]
            public Byte[] AlternateModes;
            public Byte HIDInterfaceDisabled;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1, ArraySubType = UnmanagedType.U1)]
            public Byte[] Reserv1;
            public Byte HoldEcGpio;
            public Byte HoldBbGpio;

            public UInt16 LangStrOffset;
            public UInt16 MfgStrOffset;
            public UInt16 ProdStrOffset;
            public UInt16 SerialStrOffset;
            public UInt16 AddInfoStrOffset;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U1)]
            public UInt16[] AltStrOffsets;

            public UInt16 ConfigStrOffset;
            public UInt16 BbInfOffset;
            public UInt16 HidInfOffset;
            public UInt32 CcgBootTime;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 28, ArraySubType = UnmanagedType.U1)]
            public Byte[] Reserv4;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1856, ArraySubType = UnmanagedType.U1)]
            public Byte[] StringDescriptors;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
            public Byte[] Reserv5;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U1)]
            public UInt32[] AltModeVdo;

        }
        #endregion

        /// <summary>
        /// Both sections live in these struct fields between load and save; GetAsByteArray and the
        /// checksum helpers serialize them each time they are called.
        /// </summary>
        private CyDefaultConfig _defConfig;
        private CyBillBoardConfig _bbConfig;

        /// <summary>
        /// Constructor
        /// </summary>
        public CyBbConfiguration() : base(1920)
        {
            // The string-area write position starts at zero, so the first descriptor written by
            // SaveFromDataBase gets the lowest offset.
            _dataPointer = 0;
        }

        /// <summary>
        /// Creates the object from the byte array
        /// </summary>
        /// <param name="byteArray"></param>
        /// <returns></returns>
        public static CyBbConfiguration CreateFromTable(byte[] byteArray)
        {
            // Validation runs before any copying, so a wrong-size array never reaches the fixed
            // 512 and 2048-byte copies below.
            if (!ValidateBbTable(byteArray))
            {
                throw new SyriRelExceptionToBePopedUp(Properties.Resources.InvalidConfigurationMsg);
            }
            CyBbConfiguration bbConfig = new CyBbConfiguration();
            byte[] section = new byte[512];
            Array.Copy(byteArray, section, 512);
            // Bytes 0..511 become the default section.
            bbConfig._defConfig = DeserializeStructure<CyDefaultConfig>(section);

            section = new byte[2048];
            Array.Copy(byteArray, 512, section, 0, 2048);
            // Bytes 512..2559 become the billboard section.
            bbConfig._bbConfig = DeserializeStructure<CyBillBoardConfig>(section);
            // The string offsets stored in the billboard struct are relative to this area, which
            // is why ConvertToDataBase reads them through the base byte table.
            bbConfig._byteTable = bbConfig._bbConfig.StringDescriptors;//Saving the table in universal form
            return bbConfig;
        }

        /// <summary>
        /// Store the data into the Bb structues
        /// </summary>
        /// <param name="dataBase"></param>
        public override void SaveFromDataBase(CyConfigDataBase dataBase)
        {
            // Signatures are written on every save, so a freshly constructed object also produces
            // an image that ValidateBbTable accepts.
            _defConfig.Signature = _signature1;
            _defConfig.Version = dataBase.tableInfo.Version;
            // When GPIO customisation is off, only the flag is cleared; the bitmaps and GpioConfig
            // keep whatever values the struct already held.
            if (dataBase.bbGpioConfig.enable != 0)
            {
                _defConfig.CustomGpioEnabled = UInt32.MaxValue; 
                dataBase.bbGpioConfig.GetBitMaps(
                    out _defConfig.Drive0BitMap,
                    out _defConfig.Drive1BitMap,
                    out _defConfig.DriveInputBitMap
                    );
                _defConfig.GpioConfig = dataBase.bbGpioConfig.GetGpioConfigAsByteArray();

            }
            else
            {
                _defConfig.CustomGpioEnabled = 0;
            }
            _defConfig.Scb1Mode = dataBase.bbExtInfo.scb1Config;
            _defConfig.FlashingVid = dataBase.bbFlashingInfo.Vid;
            _defConfig.FlashingPid = dataBase.bbFlashingInfo.Pid;
            _defConfig.ManufactureStringOption = UInt32.MaxValue; //Always customised content
            _defConfig.ProductStringOption = UInt32.MaxValue; //Always customised content
            byte[] descriptor = new byte[0];
            CyBbInfoDb.AppendStringDescriptors(ref descriptor, dataBase.bbFlashingInfo.mnfctStr);
            // Array.Resize zero-fills a shorter descriptor up to 66 bytes to match the field's
            // SizeConst, and cuts a longer one to its first 66 bytes.
            Array.Resize(ref descriptor, 66); //Footer are left as it is
            _defConfig.ManufacturerString = descriptor;
            descriptor = new byte[0];
            CyBbInfoDb.AppendStringDescriptors(ref descriptor, dataBase.bbFlashingInfo.prodStr);
            Array.Resize(ref descriptor, 66); //Footer are left as it is
            _defConfig.ProductString = descriptor;
            
            _bbConfig.Signature = _signature2;
            _bbConfig.BillBoardVid = dataBase.bbExtInfo.Vid;
            _bbConfig.BillBoardPid = dataBase.bbExtInfo.Pid;
            _bbConfig.CCGI2cSlaveAddress = dataBase.bbExtInfo.i2cAddr;
            _bbConfig.CCGI2cInterruptGpio = dataBase.bbExtInfo.intrGpio;
            // A stored value of 255 is written as 0x8000, and ConvertToDataBase maps 0x8000 back
            // to 0xFF. Any other value, such as 10, is stored unchanged.
            _bbConfig.VconnPower = (dataBase.bbExtInfo.vconnPower == 255) ?  (UInt16)0x8000 : dataBase.bbExtInfo.vconnPower;
            _bbConfig.ContainerID = dataBase.bbExtInfo.containerId;
            // The mode count comes from modeVid alone. modeValue and modeIndex are assumed to be
            // the same length when read back, because all three are trimmed to this count.
            _bbConfig.NoAltModes = (byte)dataBase.bbExtInfo.modeVid.Length;
            _bbConfig.PrefAltMode = dataBase.bbExtInfo.prefMode;
            
            // The three mode arrays are sized to the 8 marshalled slots, so unused slots stay
            // zero. CopyTo throws ArgumentException if the database holds more than 8 entries.
            _bbConfig.Svids = new UInt16[8] ;
            _bbConfig.AltModeVdo = new UInt32[8] ;
            _bbConfig.AlternateModes = new byte[8];
            dataBase.bbExtInfo.modeVid.CopyTo(_bbConfig.Svids, 0);
            dataBase.bbExtInfo.modeValue.CopyTo(_bbConfig.AltModeVdo, 0);
            dataBase.bbExtInfo.modeIndex.CopyTo(_bbConfig.AlternateModes, 0);
            // The value is copied unchanged here and in ConvertToDataBase, so the round trip keeps
            // it as is.
            _bbConfig.HIDInterfaceDisabled = dataBase.bbExtInfo.hidEnable;
            _bbConfig.HoldEcGpio = dataBase.bbExtInfo.holdEcGpio;
            _bbConfig.HoldBbGpio = dataBase.bbExtInfo.holdBbGpio;
            _bbConfig.CcgBootTime = dataBase.bbExtInfo.bootWaitTimeout;
            

            // USB language-ID string descriptor: length 4, descriptor type 3, then language ID
            // 0x0409 stored low byte first.
            descriptor = new byte[4] { 0x04, 0x03, 0x09, 0x04 };
            // The offset is taken before the write, so it marks where this descriptor starts. Each
            // following pair appends after it, so this sequence fixes the order of the string
            // area.
            _bbConfig.LangStrOffset = GetDataPointer(true);
            Write1dArrayToUpperTable(descriptor);            

            descriptor = new byte[0];
            CyBbInfoDb.AppendStringDescriptors(ref descriptor, dataBase.bbExtInfo.manufacturer);
            _bbConfig.MfgStrOffset = GetDataPointer(true);
            Write1dArrayToUpperTable(descriptor);
            
            descriptor = new byte[0];
            CyBbInfoDb.AppendStringDescriptors(ref descriptor, dataBase.bbExtInfo.product);
            _bbConfig.ProdStrOffset = GetDataPointer(true);
            Write1dArrayToUpperTable(descriptor);

            descriptor = new byte[0];
            CyBbInfoDb.AppendStringDescriptors(ref descriptor, dataBase.bbExtInfo.ser_num);
            _bbConfig.SerialStrOffset = GetDataPointer(true);
            Write1dArrayToUpperTable(descriptor);

            descriptor = new byte[0];
            CyBbInfoDb.AppendStringDescriptors(ref descriptor, dataBase.bbExtInfo.additional_info_url);
            _bbConfig.AddInfoStrOffset = GetDataPointer(true);
            Write1dArrayToUpperTable(descriptor);
            
            _bbConfig.AltStrOffsets = new UInt16[8];
            int i = 0;
            // Each alternate-mode string is appended in array order. More than 8 strings would
            // overrun AltStrOffsets and throw IndexOutOfRangeException.
            foreach (String alt in dataBase.bbExtInfo.altStringArray)
            {
                descriptor = new byte[0];
                CyBbInfoDb.AppendStringDescriptors(ref descriptor, alt);
                _bbConfig.AltStrOffsets[i++] = GetDataPointer(true);
                Write1dArrayToUpperTable(descriptor);                
            }
            // ConvertToDataBase only reads the first NoAltModes offsets, so these filler slots are
            // never followed.
            for (; i < _bbConfig.AltStrOffsets.Length; i++)  //filling the unused string index with FFFF
            {
                _bbConfig.AltStrOffsets[i] = 0xFFFF;
            }

            descriptor = new byte[0];
            CyBbInfoDb.AppendStringDescriptors(ref descriptor, dataBase.bbExtInfo.config_name);
            _bbConfig.ConfigStrOffset = GetDataPointer(true);
            Write1dArrayToUpperTable(descriptor);

            descriptor = new byte[0];
            CyBbInfoDb.AppendStringDescriptors(ref descriptor, dataBase.bbExtInfo.billboard_name);
            _bbConfig.BbInfOffset = GetDataPointer(true);
            Write1dArrayToUpperTable(descriptor);

            descriptor = new byte[0];
            CyBbInfoDb.AppendStringDescriptors(ref descriptor, dataBase.bbExtInfo.hid_name);
            _bbConfig.HidInfOffset = GetDataPointer(true);
            Write1dArrayToUpperTable(descriptor);

            _bbConfig.StringDescriptors = _byteTable;//so that we can use serializer once again for the checksum

            // Both checksums must come last, because each one serializes the whole struct and
            // every field above, including StringDescriptors, is part of the summed range.
            _defConfig.TableCheckSum = GetDefConfigCheckSum();
            _bbConfig.TableCheckSum = GetBbConfigCheckSum();
        }

        /// <summary>
        /// Generate a database object from the binary structure
        /// </summary>
        /// <returns></returns>
        public override CyConfigDataBase ConvertToDataBase()
        {
            // Both info nodes are marked present so the returned database is treated as carrying
            // billboard and flashing data.
            CyConfigDataBase data = new CyConfigDataBase(CyXmlListDataBase.DataStoreType.dsBb);
            data.bbFlashingInfo.nodeExist = true;
            data.bbExtInfo.nodeExist = true;
            data.bbExtInfo.scb1Config = _defConfig.Scb1Mode;
            data.bbFlashingInfo.Vid = _defConfig.FlashingVid;
            data.bbFlashingInfo.Pid = _defConfig.FlashingPid;
            // Any nonzero flag counts as enabled, not only the UInt32.MaxValue that
            // SaveFromDataBase writes.
            if (_defConfig.CustomGpioEnabled != 0)
            {
                data.bbGpioConfig.enable = 0x01;
                data.bbGpioConfig.SetBitMaps(
                    _defConfig.Drive0BitMap,
                    _defConfig.Drive1BitMap,
                    _defConfig.DriveInputBitMap
                    );
                data.bbGpioConfig.SetGpioConfig(_defConfig.GpioConfig);
            }
            else
            {
                data.bbGpioConfig.enable = 0x00;
            }
            
            // Byte 0 of a USB string descriptor is its total length, for example 0x0A for a
            // 4-character string. A copy cut to that length is decoded, so the stored 66-byte
            // field stays whole.
            int length = _defConfig.ManufacturerString[0];
            byte[] descriptor = (byte[])_defConfig.ManufacturerString.Clone();
            Array.Resize(ref descriptor, length);
            data.bbFlashingInfo.mnfctStr = CyBbInfoDb.GetStringDescriptor(descriptor);

            // Same length-prefix trim as the manufacturer string; a leading byte of 0 yields an
            // empty array.
            length = _defConfig.ProductString[0];
            descriptor = (byte[])_defConfig.ProductString.Clone();
            Array.Resize(ref descriptor, length);
            data.bbFlashingInfo.prodStr = CyBbInfoDb.GetStringDescriptor(descriptor);

            
            data.bbExtInfo.Vid = _bbConfig.BillBoardVid;
            data.bbExtInfo.Pid = _bbConfig.BillBoardPid;  
            data.bbExtInfo.i2cAddr = _bbConfig.CCGI2cSlaveAddress;
            data.bbExtInfo.intrGpio = _bbConfig.CCGI2cInterruptGpio;
            // Reverse of the 255 to 0x8000 mapping in SaveFromDataBase. Other values keep only
            // their low byte, so 0x0105 becomes 0x05.
            if (_bbConfig.VconnPower == 0x8000)
            {
                data.bbExtInfo.vconnPower = 0xFF;
            }
            else
            {
                data.bbExtInfo.vconnPower = (byte)_bbConfig.VconnPower;
            }
            data.bbExtInfo.containerId = _bbConfig.ContainerID;
            data.bbExtInfo.modeVid = new UInt16[8];
            data.bbExtInfo.modeValue = new UInt32[8];
            data.bbExtInfo.modeIndex = new byte[8];
            data.bbExtInfo.altStringArray = new String[_bbConfig.NoAltModes];
            data.bbExtInfo.prefMode = _bbConfig.PrefAltMode;

            // All 8 slots are copied, then each array is trimmed to NoAltModes. For example, a
            // count of 2 keeps only slots 0 and 1.
            _bbConfig.Svids.CopyTo(data.bbExtInfo.modeVid, 0);
            Array.Resize(ref data.bbExtInfo.modeVid, _bbConfig.NoAltModes);
            _bbConfig.AltModeVdo.CopyTo(data.bbExtInfo.modeValue, 0);
            Array.Resize(ref data.bbExtInfo.modeValue, _bbConfig.NoAltModes);
            _bbConfig.AlternateModes.CopyTo(data.bbExtInfo.modeIndex, 0);
            Array.Resize(ref data.bbExtInfo.modeIndex, _bbConfig.NoAltModes);

            data.bbExtInfo.manufacturer = CyBbInfoDb.GetStringDescriptor(ReadByteArray(_bbConfig.MfgStrOffset, false, 0));
            data.bbExtInfo.product = CyBbInfoDb.GetStringDescriptor(ReadByteArray(_bbConfig.ProdStrOffset, false, 0));
            // Only the serial string treats 0xFFFF as absent and yields an empty string; the other
            // offsets are always read.
            if(_bbConfig.SerialStrOffset != 0xFFFF)
                data.bbExtInfo.ser_num = CyBbInfoDb.GetStringDescriptor(ReadByteArray(_bbConfig.SerialStrOffset, false, 0));
            else
                data.bbExtInfo.ser_num = ""; 
            data.bbExtInfo.additional_info_url = CyBbInfoDb.GetStringDescriptor(ReadByteArray(_bbConfig.AddInfoStrOffset, false, 0));
            // Reads only as many alternate-mode strings as NoAltModes, matching the altStringArray
            // length set above.
            for (int j = 0; j < _bbConfig.NoAltModes; j++)
            {
                data.bbExtInfo.altStringArray[j] = CyBbInfoDb.GetStringDescriptor(ReadByteArray(_bbConfig.AltStrOffsets[j], false, 0));
            }
            data.bbExtInfo.config_name = CyBbInfoDb.GetStringDescriptor(ReadByteArray(_bbConfig.ConfigStrOffset, false, 0));
            data.bbExtInfo.billboard_name = CyBbInfoDb.GetStringDescriptor(ReadByteArray(_bbConfig.BbInfOffset, false, 0));
            data.bbExtInfo.hid_name = CyBbInfoDb.GetStringDescriptor(ReadByteArray(_bbConfig.HidInfOffset, false, 0));

            data.bbExtInfo.hidEnable = _bbConfig.HIDInterfaceDisabled;
            data.bbExtInfo.holdEcGpio = _bbConfig.HoldEcGpio;
            data.bbExtInfo.holdBbGpio = _bbConfig.HoldBbGpio;
            data.bbExtInfo.bootWaitTimeout = _bbConfig.CcgBootTime;

            return data;
        }

        /// <summary>
        /// Outputs as binary structure
        /// </summary>
        /// <returns></returns>
        public override byte[] GetAsByteArray()
        {
            // 2560 = 512 + 2048. The checksums are not recomputed here, so the output is only
            // consistent after CreateFromTable or SaveFromDataBase has set them.
            byte[] byteTable = new byte [2560];
            byte[] section = SerializeStructure<CyDefaultConfig>(_defConfig);
            Array.Copy(section, byteTable, section.Length);
            section = SerializeStructure <CyBillBoardConfig>(_bbConfig);
            Array.Copy(section, 0, byteTable, 512, section.Length);
            return byteTable;
        }

        /// <summary>
        /// Generates the check sum
        /// </summary>
        /// <returns></returns>
        uint GetDefConfigCheckSum()
        {
            byte[] byteArray = SerializeStructure<CyDefaultConfig>(_defConfig);
            // Sums UInt32 words at offsets 12, 16, ... 508 (125 words) of the serialized default
            // section.
            return GetCheckSum(byteArray, 12, 511);
        }

        /// <summary>
        /// Generates the check sum
        /// </summary>
        /// <returns></returns>
        uint GetBbConfigCheckSum()
        {
            byte[] byteArray = SerializeStructure<CyBillBoardConfig>(_bbConfig);
            // Sums UInt32 words at offsets 8, 12, ... 2044 (510 words) of the serialized billboard
            // section.
            return GetCheckSum(byteArray, 8, 2047);
        }

        /// <summary>
        /// Generate the check sum
        /// </summary>
        /// <param name="array"></param>
        /// <param name="start"></param>
        /// <param name="stop"></param>
        /// <returns></returns>
        static uint GetCheckSum(Byte[] array, int start, int stop)
        {
            // Adds the UInt32 at start, start + 4, and so on while the index is at most stop. With
            // stop = 511, the last word read spans bytes 508..511. The index must leave 4 readable
            // bytes, and in the default unchecked context the sum wraps modulo 2^32.
            uint checkSum = 0;
            for (int i = start; i <= stop; i +=4)
            {
                checkSum += BitConverter.ToUInt32(array, i);
            }
            return checkSum;
        }

        /// <summary>
        /// Validate the byte array string
        /// </summary>
        /// <param name="byteArray"></param>
        /// <returns></returns>
        static bool ValidateBbTable(byte[] byteArray)
        {
            //1. Size
            if (byteArray.Length != 2560)
                    return false;
            //2. Signature
            if (BitConverter.ToUInt32(byteArray, 0) != _signature1)
                return false;
            // The second signature sits at the start of the billboard section, 512 bytes in.
            if (BitConverter.ToUInt32(byteArray, 512) != _signature2)
                return false;
            
            //3. CheckSum   
            if (GetCheckSum(byteArray, 12, 511) != BitConverter.ToUInt32(byteArray, 8))
                return false;
            // Same range as GetBbConfigCheckSum shifted by 512: bytes 520..2559 are checked
            // against the UInt32 at 516, which is byte 4 of the second section.
            if (GetCheckSum(byteArray, 520, 2559) != BitConverter.ToUInt32(byteArray, 516))
                return false;

            return true;
        }
    }
}
