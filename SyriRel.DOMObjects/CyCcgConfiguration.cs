using System;
using System.Collections.Generic;
using System.Linq;
using SyriRel.Utils;


namespace SyriRel.DOMObjects
{
    /// <summary>
    /// Base class for controller tables. Derived classes supply a fixed-layout lower table that
    /// overlays the start of _byteTable.
    /// </summary>
    public class CyCcgConfiguration : CyConfigTable
    {
        #region Building blocks
        //sigature to the lower table
        protected const UInt16 _signature = 0x4359;

        #endregion
        public UInt32[] _userParam;
        protected UInt16 _userParamOffset;
        /// <summary>
        /// Constructor to create or read the configuration table into array
        /// </summary>
        /// <param name="tableSize"></param>
        public CyCcgConfiguration(int tableSize)
            : base(tableSize)
        {
            // Virtual calls made from the base constructor run before the derived constructor
            // body, so the overrides must not depend on derived-constructor state.
            CreateLowTable();
            SetSignature();
            _userParam = new UInt32[8];
        }

        /// <summary>
        /// Creates the low level structure
        /// </summary>
        protected virtual void CreateLowTable()
        {
            return;
        }

        /// <summary>
        /// Need to be updated in the derived classed
        /// </summary>
        protected virtual void SetSignature()
        {
        }
        
        /// <summary>
        /// Gets the signature of the derived class
        /// </summary>
        /// <returns></returns>
        protected virtual UInt16 GetSignature()
        {
            return 0;
        }
        /// <summary>
        /// Returns the subtype of teh low table
        /// </summary>
        /// <returns></returns>
        protected virtual byte GetSubType()
        {
            return 0x15;
        }


        

        #region Serialization

        /// <summary>
        /// Converts the structure contents to byte array for streaming
        /// </summary>
        /// <returns></returns>
        protected virtual byte[] SerializeLowTable()
        {
            return null;
        }

        /// <summary>
        /// To deserlize the data from buffer
        /// </summary>
        /// <param name="serialData"></param>
        protected virtual void DeserializeLowTable(byte[] serialData)
        {
        }
        #endregion

        /// <summary>
        /// Extracts teh lower table from a given configration table
        /// </summary>
        /// <param name="byteArray"></param>
        /// <returns></returns>
        protected virtual byte[] GetLowTableByteArray(byte[] byteArray)
        {
            return null;
        }


        /// <summary>
        /// appType being null surfaces as NullReferenceException inside the try block and is
        /// reported as an invalid subtype.
        /// </summary>
        bool CheckTableSize(string familyKey,Byte subType)
        {
            CyAppType appType = CyAppListGuiXml.GetApp(familyKey, subType);
            try
            {
                return (appType.GetTableSize() == _byteTable.Length);
            }
            catch (NullReferenceException)
            {
                throw new SyriRelExceptionToBePopedUp(Properties.Resources.InvalidSubtypeMsg);
            }
        }
        /// <summary>
        /// Creates the object from a bye array
        /// </summary>
        /// <param name="byteArray"></param>
        /// <returns></returns>
        public static CyCcgConfiguration CreateFromTable(byte[] byteArray, string familyKey)
        {
            if (!ValidateCcgTable(byteArray))
            {
                throw new SyriRelExceptionToBePopedUp(Properties.Resources.InvalidConfigurationMsg);
            }
            CyCcgConfiguration config;
            // The 16-bit version is at offset 4. Only its major part selects the derived class and
            // the allowed family.
            byte majorVersion = new CyTableInfoDb() { Version = BitConverter.ToUInt16(byteArray, 4) }.majorVersion;
            switch (majorVersion)
            {
                case 0:
                    if ((familyKey != "ccg_1") && (familyKey != "ccg_2"))
                    {
                        throw new SyriRelExceptionToBePopedUp(Properties.Resources.InvalidVersionmsg);
                    }
                    else
                    {
                        config = new CyCcgV0Config();
                    }
                    break;
                case 1:
                    if ((familyKey == "ccg_1") || (familyKey == "ccg_2"))
                    {
                        throw new SyriRelExceptionToBePopedUp(Properties.Resources.InvalidVersionmsg);
                    }
                    else
                    {
                        config = new CyCcgV1Config(byteArray.Length);
                    }
                    break;
                case 2:
                    if ((familyKey == "ccg_1") || (familyKey == "ccg_2"))
                    {
                        throw new SyriRelExceptionToBePopedUp(Properties.Resources.InvalidVersionmsg);
                    }
                    else
                    {
                        config = new CyCcgV2Config(byteArray.Length);
                    }
                    break;
                case 3:
                    if (familyKey != "ccg_2")
                    {
                        throw new SyriRelExceptionToBePopedUp(Properties.Resources.InvalidVersionmsg);
                    }
                    else
                    {
                        config = new CyCcgV3Config();
                    }
                    break;
                case 4:
                    if (familyKey != "cmg_1")
                    {
                        throw new SyriRelExceptionToBePopedUp(Properties.Resources.InvalidVersionmsg);
                    }
                    else
                    {
                        config = new CyCmg1Config();
                    }
                    break;
                default:
                    throw new SyriRelExceptionToBePopedUp(Properties.Resources.InvalidVersionmsg);
            }
            // Byte 3 holds the subtype, which together with the family decides the expected table
            // size.
            if (!config.CheckTableSize(familyKey, byteArray[3]))
            {
                throw new SyriRelExceptionToBePopedUp(Properties.Resources.SubtypeAndSizeMismatchMsg);
            }
            config.DeserializeLowTable(config.GetLowTableByteArray(byteArray));
            // The whole input array is kept, so bytes outside the lower table are written back
            // unchanged.
            config._byteTable = byteArray;
            // Eight 32-bit user parameters, 32 bytes in total, are read from _userParamOffset.
            // With offset 0 this reads the first 32 table bytes.
            System.Buffer.BlockCopy(config._byteTable, config._userParamOffset, config._userParam, 0, 32);
            return config;
        }

        /// <summary>
        /// Method to create new objects from xml file
        /// </summary>
        /// <param name="majorVersion"></param>
        /// <returns></returns>
        public static CyCcgConfiguration CreateNewCcg(byte majorVersion, CyAppType application)
        {
            switch (majorVersion)
            {
                case 0:
                    return new CyCcgV0Config();
                case 1:
                    return new CyCcgV1Config(application.GetTableSize());
                case 2:
                    return new CyCcgV2Config(application.GetTableSize());
                case 3:
                    return new CyCcgV3Config();
                case 4:
                    return new CyCmg1Config();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Stores the check sum to the class variable
        /// </summary>
        void StoreCheckSum()
        {
            byte checkSum = 0;
            for (int i = 10; i < _byteTable.Length; i++)
            {
                checkSum += _byteTable[i];
            }
            // The stored byte makes bytes 8 and 10 onward sum to zero mod 256. For example, if the
            // sum is 0x37, byte 8 is 0xC9. Byte 9 is excluded so it can hold the header checksum.
            _byteTable[8] = (byte)(0x100 - checkSum);
            if (!(this is CyCcgV0Config))
            {
                checkSum = 0;
                // Header checksum over bytes 0 to 7, skipped for V0 tables.
                for (int i = 0; i < 8; i++)
                {
                    checkSum += _byteTable[i];
                }
                _byteTable[9] = (byte)(0x100 - checkSum);
            }
        }
        #region Loads Writes
        /// <summary>
        /// Saves the configuation table as a C file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="app"></param>
        public void SaveToCFile(string fileName, CyAppType app)
        {
            SyriRel.FileManager.CyFileReadWrite.WriteToCFile(fileName, app.GetTableSize(), GetAsCFormat());
        }

        /// <summary>
        /// Oussrs the configuration objecs as a binary data
        /// </summary>
        /// <returns></returns>
        public override byte[] GetAsByteArray()
        {
            byte[] lowTable = SerializeLowTable();
            // The lower table overwrites only its own leading bytes of _byteTable.
            Array.Copy(lowTable, _byteTable, lowTable.Length);
            if (_userParamOffset != 0)
            {
                System.Buffer.BlockCopy(_userParam, 0, _byteTable, _userParamOffset, 32);
            }
            // Must come last so the checksum covers the lower table and the user parameters.
            StoreCheckSum();
            return _byteTable;
        }

        /// <summary>
        /// Returns the table as C format - Array of strings
        /// </summary>
        /// <returns></returns>
        string[] GetAsCFormat()
        {
            byte[] array = GetAsByteArray();
            List<string> lines = new List<string>();
            string line = "{";
            lines.Add(line);
            for (int j = 0; j < array.Length;)
            {
                line = "\t";
                // Assumes the table length is a multiple of 16. Otherwise array[j + i] throws.
                for (int i = 0; i < 16; i++)
                {
                    line += "0x" + (array[j + i]).ToString("X2") + ",";
                }
                j = j + 16;
                lines.Add(line);
            }
            // Drops the trailing comma on the last data line only.
            lines[lines.Count - 1] = lines[lines.Count - 1].TrimEnd(new char[] { ',' });
            lines.Add("};");
            return lines.ToArray();
        }
        #endregion
        /// <summary>
        /// returns true  if the signature , Custom code sum and size matches
        /// </summary>
        /// <param name="byteArray"></param>
        /// <returns></returns>
        static bool ValidateCcgTable(byte[] byteArray)
        {
            //Signtaure check
            if (byteArray[0] != 'Y') //low byte - Y
                return false;
            if (byteArray[0 + 1] != 'C') //high byte - C
                return false;

            
            //3. CheckSum
            byte checkSum = 0;
            // Must match StoreCheckSum: byte 8 balances bytes 10 onward. The header byte 9 is not
            // checked here.
            for (int i = 10; i < byteArray.Length; i++)
            {
                checkSum += byteArray[i];
            }
            try
            {
                // An array shorter than 9 bytes throws here, but a shorter one fails the signature
                // read above first.
                return (byteArray[8] == (byte)(0x100 - checkSum));
            }
            catch (IndexOutOfRangeException)
            {
                throw new SyriRelExceptionToBePopedUp(Properties.Resources.ErrorConfigSizeLess);
            }


        }

        
 
    }
}
