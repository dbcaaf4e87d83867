/*
 * Reads the app list XML into a static list of device families, each with its app types, and looks
 * up a family by key or silicon ID and an app configuration by family and subtype. LoadAppList
 * fills the shared list. SetParentProperties must run after it so each app type can reach its
 * family for the name, key, port and row-size getters and for GetDataTableSize. The other classes
 * hold billboard and GPIO settings; their string properties parse into numeric fields and wrap
 * parse failures in CyDecodingFailedException with the property name. The GPIO class also packs
 * initial states into bit masks and drive modes into nibbles.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using SyriRel.Utils;
using SyriRel.FileManager;


namespace SyriRel.DOMObjects
{
    /// <summary>
    /// to process applist.xml
    /// </summary>
    static public class CyAppListGuiXml
    {
        /// <summary>
        /// Shared by every lookup below. It stays null until LoadAppList runs, and each load
        /// replaces the list instead of adding to it. Only GetApp loads it on demand; the other
        /// lookups iterate it directly and throw NullReferenceException while it is null.
        /// </summary>
        static public List<CyDeviceFamily> deviceFamiliesField;

        // called when load applist doc
        static public void SetParentProperties()
        {
            // Gives every app type of every family a back reference. LoadAppList does not do this
            // itself, so without this call GetFamily returns null on each app type.
            foreach (CyDeviceFamily family in deviceFamiliesField)
            {
                family.SetParent();
            }
        }

        /// <summary>
        /// Reads the document forward only; each DeviceFamily start tag produces one
        /// CyDeviceFamily. ReadDeviceFamily consumes the reader up to the matching end tag, so this
        /// loop resumes after that family. Parent links are not set here.
        /// </summary>
        static public void LoadAppList()
        {
            // clear first
            deviceFamiliesField = new List<CyDeviceFamily>();

            // The using block disposes the reader even if parsing throws midway;
            // deviceFamiliesField then keeps only the families added before the failure.
            using (XmlReader reader = CyFileReadWrite.GetAppListXmlReader())
            {
                while (reader.Read())
                {
                    // The name test does not check the node type; DeviceFamily end tags never
                    // reach it because ReadDeviceFamily returns after consuming them.
                    if(reader.Name == "DeviceFamily")
                    {
                        CyDeviceFamily family = new CyDeviceFamily();
                        // Attributes are kept as raw strings and parsed later by the
                        // CyDeviceFamily getters, so a malformed value only fails when its getter
                        // is called.
                        family.name = reader.GetAttribute("Name");
                        family.key = reader.GetAttribute("Key");
                        family.flashSize = reader.GetAttribute("FlashSize");
                        family.rowSize = reader.GetAttribute("RowSize");
                        family.maxNoPort = reader.GetAttribute("MaxNoPort");
                        // Parsed as hexadecimal, so "0x0102" and "102" both give 258; a missing
                        // attribute makes GetAttribute return null, which Convert turns into 0.
                        family.tableVersion = Convert.ToUInt16(reader.GetAttribute("tableVesrion"), 16);
                        family.appTypeField = new List<CyAppType>();

                        // read children of DeviceFamily
                        ReadDeviceFamily(reader, ref family);

                        deviceFamiliesField.Add(family);
                    }
                }
                reader.Close();
            }
        }

        /// <summary>
        /// Reads the children of one DeviceFamily element, adding one CyAppType per AppType start
        /// tag, and returns at the DeviceFamily end tag. Any other child element aborts the whole
        /// load. AppType end tags and other non-start nodes fall through to the next Read.
        /// </summary>
        static private void ReadDeviceFamily(XmlReader reader, ref CyDeviceFamily dev)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Whitespace) continue; // nothing

                // check end of DeviceFamily tag
                if (reader.Name == "DeviceFamily" && reader.NodeType == XmlNodeType.EndElement) return;

                if (reader.IsStartElement())
                {
                    if (reader.Name == "AppType")
                    {
                        CyAppType appType = new CyAppType();
                        appType.name = reader.GetAttribute("Name");
                        appType.key = reader.GetAttribute("Key");
                        appType.specName = reader.GetAttribute("SpecName");
                        appType.configOffset = reader.GetAttribute("ConfigOffset");
                        appType.tableSize = reader.GetAttribute("TableSize");
                        appType.dataOffset = reader.GetAttribute("DataOffset");
                        appType.guiXmlPath = reader.GetAttribute("GuiXmlPath");
                        appType.dataXmlPath = reader.GetAttribute("DataXmlPath");
                        // SubType is parsed as decimal, unlike the hex offsets, so "16" gives 16;
                        // a missing attribute gives 0.
                        appType.subType = Convert.ToByte(reader.GetAttribute("SubType"));
                        dev.appTypeField.Add(appType);
                    }
                    else
                    {
                        // The exception leaves the using block in LoadAppList, which disposes the
                        // reader and passes the error on to its caller.
                        throw new Exception(Properties.Resources.ExcInvalidDescriptorXml);
                    }
                }
            }
        }

        /// <summary>
        /// Linear search that returns the first family whose key matches exactly, case included, or
        /// null when none matches.
        /// </summary>
        static private CyDeviceFamily GetFamilyByKey(string key)
        {
            CyDeviceFamily theFamily = null;
            foreach (CyDeviceFamily family in deviceFamiliesField)
            {
                if (family.key == key)
                {
                    theFamily = family;
                    break;
                }
            }
            return theFamily;
        }

        /// <summary>
        /// Chooses the family from the top byte of the silicon ID; for example 0x21xxxxxx has top
        /// byte 0x21 and selects "ccg_5". An unlisted byte returns null, and a listed key that is
        /// absent from the loaded list also gives null through GetFamilyByKey.
        /// </summary>
        static public CyDeviceFamily GetFamilyFromSiliconId(uint sid)
        {
            CyDeviceFamily theFamily = null;
            switch ((sid & Convert.ToUInt32("FF000000", 16)) >> 24)
            {
                case 0x04:
                    theFamily = GetFamilyByKey("ccg_1");
                    break;
                case 0x14:
                    theFamily = GetFamilyByKey("ccg_2");
                    break;
                case 0x1D:
                    theFamily = GetFamilyByKey("ccg_3");
                    break;
                case 0x18:
                    theFamily = GetFamilyByKey("ccg_4");
                    break;
                case 0x1F:
                    // For top byte 0x1F the next four bits decide: 504 is 0x1F8, so an ID of
                    // 0x1F8xxxxx selects "hx3pd", while 0x1F0xxxxx or any other nibble selects
                    // "ccg_4".
                    bool isHx3Pd = ((sid & Convert.ToUInt32("FFF00000", 16)) >> 20) == 504; // if silicon id >> 20 = 504, It's Hx3PD.
                    theFamily = isHx3Pd ? GetFamilyByKey("hx3pd"): GetFamilyByKey("ccg_4");
                    break;
                case 0x20:
                    theFamily = GetFamilyByKey("ccg_3pa");
                    break;
                case 0x21:
                    theFamily = GetFamilyByKey("ccg_5");
                    break;
                case 0x24:
                    theFamily = GetFamilyByKey("ccg_3pa_2");
                    break;
                case 0x26:
                    theFamily = GetFamilyByKey("cmg_1");
                    break;
                case 0x08:
                    theFamily = GetFamilyByKey("usb_serial");
                    break;
                default:
                    theFamily = null;
                    break;
            }
            return theFamily;
        }

        /// <summary>
        /// Finds the family by its Name attribute rather than its key, then the app type with the
        /// given subtype. It does not load the list on demand, unlike GetApp.
        /// </summary>
        static public CyAppType GetAppUsingFamilyName(string familyName, byte appType)
        {
            CyDeviceFamily theFamily = null;
            foreach (CyDeviceFamily family in deviceFamiliesField)
            {
                if (family.name == familyName)
                {
                    theFamily = family;
                    break;
                }
            }

            if (theFamily != null)
            {
                // The "usb_serial" family ignores appType and returns its first app type, which
                // requires the family to list at least one.
                if (theFamily.key == "usb_serial")
                {
                    return theFamily.appTypeField[0];
                }

                // An exact subtype match returns the listed entry at once. Otherwise the entry
                // keyed "generic" goes through CyUtility.Clone and the result gets appType as its
                // subType. Example: appType 7 with entries of subtypes 1 and 2 plus a generic
                // entry returns the generic result with subType 7. If several entries are keyed
                // "generic", the last one is used.
                CyAppType generic = null;
                foreach (CyAppType app in theFamily.appTypeField)
                {
                    if (app.subType == appType) return app;
                    if (app.key == "generic")
                    {
                        generic = CyUtility.Clone(app);
                    }
                }

                // A family without a generic entry gives null, as an unknown family does.
                if (generic != null)
                    generic.subType = appType;
                return generic;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the app configuration properties of a family by its key and app type
        /// </summary>
        /// <param name="familyKey">key of family</param>
        /// <param name="appType">app type</param>
        /// <returns>app configuration properties</returns>
        static public CyAppType GetApp(string familyKey, byte appType)
        {
            // first check whether app list has been loaded.
            if (deviceFamiliesField == null) LoadAppList();

            // search for family
            CyDeviceFamily theFamily = GetFamilyByKey(familyKey);
            
            // search for app type in the family
            if (theFamily != null)
            {
                // If family is Usb serial, there's no subtype. just return the first element
                if (familyKey == "usb_serial")
                {
                    return theFamily.appTypeField[0];
                }
                // For ZendaBex family
                foreach (CyAppType app in theFamily.appTypeField)
                {
                    // Lookup is by key with no generic fallback, so an unmatched subtype returns
                    // null. A list loaded on demand above has no parent links until
                    // SetParentProperties runs.
                    if (app.subType == appType) return app;
                }
            }
            return null;
        }
    }


    #region CyCCGx xml & dat
    /// <summary>
    /// One family read from a DeviceFamily element; numeric attributes stay as strings and the
    /// getters parse them on each call.
    /// </summary>
    [Serializable]
    public class CyDeviceFamily
    {
        public string name;
        public string key;
        public string flashSize;
        public string rowSize; // in bytes
        public string maxNoPort;
        public ushort tableVersion;
        public List<CyAppType> appTypeField; // 1..unbounded

        /// <summary>
        /// Must run after appTypeField is filled; it points each app type back to this family.
        /// </summary>
        public void SetParent()
        {
            foreach (CyAppType type in appTypeField)
            {
                type.SetParent(this);
            }
        }

        /// <summary>
        /// Hex parse: "0x8000" or "8000" gives 32768, and a null string gives 0.
        /// </summary>
        public uint GetFlashSize() { return Convert.ToUInt32(flashSize, 16); }

        /// <summary>
        /// Also hex: "0x80" gives 128. The value passes through a 16-bit conversion before widening
        /// to uint.
        /// </summary>
        public uint GetRowSize() { return Convert.ToUInt16(rowSize, 16); }

        /// <summary>
        /// Decimal, so "2" gives 2; int.Parse throws on null or non-numeric text, unlike the
        /// Convert-based getters.
        /// </summary>
        public int GetMaxNoPort() { return int.Parse(maxNoPort); }
    }

    /// <summary>
    /// One app entry of a family. The string fields are raw attribute text, and the getters parse
    /// offsets and sizes as hex on each call.
    /// </summary>
    [Serializable]
    public class CyAppType
    {
        // optional
        public string name;
        public string key;
        public string specName;

        // required
        public string configOffset;
        public string tableSize;
        public string dataOffset;
        public string guiXmlPath;
        public string dataXmlPath;
        public byte subType;

        /// <summary>
        /// Back reference set through SetParent. It is null until CyDeviceFamily.SetParent or
        /// SetParentProperties runs, and every family-based getter below dereferences it.
        /// </summary>
        private CyDeviceFamily family;

        public CyDeviceFamily GetFamily() { return family; }

        // getters

        /// <summary>
        /// Gets Byte offset of configration table
        /// </summary>
        /// <returns>Byte offset of configration table</returns>
        public int GetConfigOffset() { return Convert.ToInt16(configOffset, 16); }

        /// <summary>
        /// Gets actual table size (Row size * No. of rows)
        /// </summary>
        /// <returns>actual ccg config table size</returns>
        public int GetTableSize() { return Convert.ToInt16(tableSize, 16); }

        /// <summary>
        /// Gets the table offset of data part (after identity,version rows)
        /// </summary>
        /// <returns>data table offset</returns>
        public int GetDataOffset() { return Convert.ToInt16(dataOffset, 16); }

        /// <summary>
        /// Gets data table size
        /// </summary>
        /// <returns>data table size</returns>
        public int GetDataTableSize()
        {
            // Example: tableSize "0x400" and dataOffset "0x40" give 1024 - 64 = 960, or 992 for
            // "ccg_1" and "ccg_2", which add 32. The parent must be set, or GetFamily() returns
            // null and this throws.
            if (GetFamily().key == "ccg_1" || GetFamily().key == "ccg_2")
            {
                return GetTableSize() - GetDataOffset() + 32;
            }
            else
            {
                return GetTableSize() - GetDataOffset();
            }
        }

        /// <summary>
        /// Overwrites any earlier parent.
        /// </summary>
        public void SetParent(CyDeviceFamily parent) { family = parent; }

        public string GetFamilyName() { return family.name; }

        public string GetFamilyKey() { return family.key; }

        /// <summary>
        /// Forwards to the family, so the family string is parsed again on each call.
        /// </summary>
        public int GetMaxNoPort() { return family.GetMaxNoPort(); }

        public uint GetRowSize() { return family.GetRowSize(); }
    }

    /// <summary>
    /// billboard flash info table database
    /// </summary>
    public class CyBbFlashingInfoDb
    {
        public bool nodeExist;      // this is to determine that node exist in xml
        public UInt16 Vid, Pid;
        public string mnfctStr, prodStr;

        /// <summary>
        /// Text form of Vid. The getter writes upper-case hex with a 0x prefix and no padding (0xAB
        /// gives "0xAB"), and the setter parses hex with or without the prefix. A null string gives
        /// 0; any parse failure, including values above 0xFFFF, becomes CyDecodingFailedException
        /// naming the property.
        /// </summary>
        public string vid
        {
            get { return "0x" + Vid.ToString("X"); }
            set { try { Vid = Convert.ToUInt16(value, 16); } catch (Exception ex) { throw new CyDecodingFailedException("vid", ex); } }
        }
        public string pid
        {
            get { return "0x" + Pid.ToString("X"); }
            set { try { Pid = Convert.ToUInt16(value, 16); } catch (Exception ex) { throw new CyDecodingFailedException("pid", ex); } }
        }
    }

    /// <summary>
    /// billboard extended info table database
    /// </summary>
    public class CyBbExtInfoDb
    {
        public bool nodeExist;                  // this is to determine that node exist in xml
        public UInt16 Vid, Pid;
        public byte i2cAddr, intrGpio;
        public string manufacturer, product, ser_num, additional_info_url, config_name, billboard_name;
        public string hid_name;                 // added in lib v 3.0.0.3, not yet reflected in API doc.
        public byte[] containerId;              // containerId table
        public byte vconnPower;
        public UInt16[] modeVid;                // alt mode vid table
        public UInt32[] modeValue;              // alt mode value table
        public byte[] modeIndex;                // alt string index table
        public string[] altStringArray;         // alt mode string table
        public byte prefMode;
        public byte hidEnable;                  // component [ 7 : 1 ] reserverd, [ 0 : 0 ] 0 - enable 1 - disable
        public byte holdEcGpio, holdBbGpio;     // added in lib v 4.0.0. It is used to determine whether the extra GPIOs are intended for EC and/or Billboard controller
                                                // bit0 : hold EC - 1:ec needs to be held by gpio (2 pins), bit1 : hold BB - 1:bb needs to be held by gpio(2 pins)
        public byte scb1Config;                 // 0 - will configure the SCB1 as per the billboard requirement
                                                // 1 - will not configure SCB1, user application will take care of serving EC master
                                                // Application can read the current value by invoking the vendor command with CMD_SCB1_CONFIG code.
        public uint  bootWaitTimeout;           // 4ms
        /// <summary>
        /// Same hex text form as in CyBbFlashingInfoDb.
        /// </summary>
        public string vid
        {
            get { return "0x" + Vid.ToString("X"); }
            set { try { Vid = Convert.ToUInt16(value, 16); } catch (Exception ex) { throw new CyDecodingFailedException("vid", ex); } }
        }
        public string pid
        {
            get { return "0x" + Pid.ToString("X"); }
            set { try { Pid = Convert.ToUInt16(value, 16); } catch (Exception ex) { throw new CyDecodingFailedException("pid", ex); } }
        }

        // added in lib v 2.8.6.0 adding 'ccg_' prefix for ccgxSlaveAddr and ccgxIntrGpio
        public string ccg_i2c_slave_address
        {
            get { return "0x" + i2cAddr.ToString("X"); }
            // Parsed into a byte, so values above 0xFF fail and are wrapped with the property
            // name.
            set { try { i2cAddr = Convert.ToByte(value, 16); } catch (Exception ex) { throw new CyDecodingFailedException("ccg_i2c_slave_address", ex); } }
        }
        public string ccg_interrupt_gpio
        {
            get { return "0x" + intrGpio.ToString("X"); }
            set { try { intrGpio = Convert.ToByte(value, 16); } catch (Exception ex) { throw new CyDecodingFailedException("ccg_interrupt_gpio", ex); } }
        }

        // added in lib v 2.8.6.0 adding '0x' prefix
        public string cont_uuid
        {
            // Gives "0x" plus two digits per container ID byte, 34 characters for 16 bytes.
            get { return "0x" + bbContIdTextBoxStr; }
            set
            {
                try
                {
                    // Removes every "0X" and "0x" in the text, not only a leading one. A null
                    // value throws inside the try and is wrapped, as are errors from filling the
                    // ID.
                    value = value.Replace("0X", "");
                    bbContIdTextBoxStr = value.Replace("0x", "");
                }
                catch (Exception ex) { throw new CyDecodingFailedException("cont_uuid", ex); }
            }
        }

        public string bbContIdTextBoxStr
        {
            get
            {
                // A null containerId makes ContainerIdText throw.
                return ContainerIdText(containerId);
            }
            set
            {
                // Each set starts from 16 zero bytes, so positions not supplied by the string
                // become 0 instead of keeping earlier values. Errors here are not wrapped when
                // this property is set directly, unlike through cont_uuid.
                containerId = new byte[16];     // clear first
                FillContainerId(containerId, value);
            }
        }

        // Two upper-case hex digits for each byte of the container ID.
        public static string ContainerIdText(byte[] containerId)
        {
            // Example: {0x01, 0xAB} gives "01AB". A null array throws at the foreach.
            string text = "";
            foreach (byte val in containerId)
            {
                text  += val.ToString("X2");
            }
            return text;
        }

        /// <summary>
        /// Fills from the right end: the last two characters go to containerId[15], the two before
        /// to [14], so a short string is right-aligned. Example: "1ABC" sets [14]=0x1A and
        /// [15]=0xBC; "ABC" sets [15]=0xBC and [14]=0x0A, as an odd leading digit becomes its own
        /// byte. More than 32 characters drives j below zero and the write throws
        /// IndexOutOfRangeException; a non-hex pair makes Convert.ToByte throw.
        /// </summary>
        public static void FillContainerId(byte[] containerId, string value)
        {
            // divide them by 2 characters and save it into array[] in reverse order.
            string remaining = value;
            int strLen = value.Length;
            int j = 15;
            while (strLen > 0)
            {
                string digits;
                if (strLen > 1)
                {
                    digits = remaining.Substring(strLen - 2);
                    remaining = remaining.Remove(strLen - 2);
                }
                else
                {
                    digits = remaining;
                    remaining = "";
                }
                containerId[j--] = Convert.ToByte(digits, 16);
                strLen = remaining.Length;
            }
        }
        public string vconn_power
        {
            get { return vconnPower.ToString(); }
            // Decimal, so only 0 to 255 parse.
            set { try { vconnPower = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("vconn_power", ex); } }
        }
        /// <summary>
        /// Must be set before mode_value, mode_index, mode_name and preferred_mode. Their setters
        /// compare against modeVid.Length and throw NullReferenceException while modeVid is null.
        /// </summary>
        public string mode_vid
        {
            get { return CyUtility.ConvertToString(modeVid); }
            set { try { modeVid = CyUtility.ConvertToShortArray(value); } catch (Exception ex) { throw new CyDecodingFailedException("mode_vid", ex); } }
        }
        public string mode_value
        {
            get { return CyUtility.ConvertToString(modeValue); }
            set
            {
                try { modeValue = CyUtility.ConvertTo1dDoubleArray(value); } catch (Exception ex) { throw new CyDecodingFailedException("mode_value", ex); }
                // The length check runs after a successful parse and outside the try, so a count
                // mismatch raises SyriRelExceptionToBePopedUp, not CyDecodingFailedException.
                // Three VIDs with two values is rejected, yet modeValue already holds the two
                // parsed values.
                if (modeValue.Length != modeVid.Length)
                {
                    throw new SyriRelExceptionToBePopedUp(Properties.Resources.ErrorDiffSizeForModeValueAndIndex);
                }
            }
        }
        public string mode_index
        {
            get { return CyUtility.ConvertToString(modeIndex, false); }
            set {
                try { modeIndex = CyUtility.ConvertToByteArray(value, false); } catch (Exception ex) { throw new CyDecodingFailedException("mode_index", ex); }
                // As with mode_value, modeIndex keeps the parsed array even when its count does
                // not match modeVid.
                if (modeIndex.Length != modeVid.Length)
                {
                    throw new SyriRelExceptionToBePopedUp(Properties.Resources.ErrorDiffSizeForModeVidAndIndex);
                }
            }
        }
        public string mode_name
        {
            get { return CyUtility.ConvertToString(altStringArray); }
            set {
                try { altStringArray = CyUtility.ConvertToStringArray(value); } catch (Exception ex) { throw new CyDecodingFailedException("mode_name", ex); }
                // Same count rule: one name per mode VID.
                if (altStringArray.Length != modeVid.Length)
                {
                    throw new SyriRelExceptionToBePopedUp(Properties.Resources.ErrorDiffSizeForModeVidAndName);
                }
            }
        }
        public string preferred_mode
        {
            get { return prefMode.ToString(); }
            set
            {
                try { prefMode = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("preferred_mode", ex); }
                // Accepts 0 up to the number of modes inclusive; with three mode VIDs, 0 to 3 pass
                // and 4 throws, while prefMode keeps the rejected value.
                if (prefMode > modeVid.Length)
                {
                    throw new SyriRelExceptionToBePopedUp(Properties.Resources.ErrorPrefModeGreatThanNumModes);
                }
            }
        }
        public string hid_interface_disabled
        {
            get { return hidEnable.ToString(); }
            // Decimal text, like the other byte properties below.
            set { try { hidEnable = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("hid_interface_disabled", ex); } }
        }
        public string hold_ec_gpio
        {
            get { return holdEcGpio.ToString(); }
            set { try { holdEcGpio = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("hold_ec_gpio", ex); } }
        }
        public string hold_bb_gpio
        {
            get { return holdBbGpio.ToString(); }
            set { try { holdBbGpio = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("hold_bb_gpio", ex); } }
        }
        public string scb1_configuration
        {
            get { return scb1Config.ToString(); }
            set { try { scb1Config = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("scb1_configuration", ex); } }
        }
        public string ccgx_boot_wait_time_out
        {
            get { return bootWaitTimeout.ToString(); }
            // Decimal, so "250" gives 250; negative or non-numeric text fails and is wrapped.
            set { try { bootWaitTimeout = Convert.ToUInt32(value); } catch (Exception ex) { throw new CyDecodingFailedException("ccgx_boot_wait_time_out", ex); } }
        }
    }

    /// <summary>
    /// Holds the GPIO list and converts it to and from three initial-state bit masks and a packed
    /// array of 4-bit drive modes.
    /// </summary>
    public class CyGpioConfigurationsDb
    {
        public byte enable;         // component [ 7 : 3 ] reserved, [ 2 : 2 ] VCONN_OCP_OUT, [ 1 : 1 ] CC2_RA_DETACH, [ 0 : 0 ] CC1_RA_DETACH.
        public CyGpioDb[] gpios;

        public string _enable
        {
            get { return enable.ToString(); }
            set
            {
                try { enable = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("enable", ex); }
            }
        }

        // easy to use in gpio configuration tab
        public void GetBitMaps(out uint drive0, out uint drive1, out uint driveInput)
        {
            drive0 = 0;
            drive1 = 0;
            driveInput = 0;
            // Each GPIO sets bit index in one mask: INITIAL_STATE_LOW in driveInput,
            // INITIAL_STATE_HIGH in drive0, INITIAL_STATE_DONT_CARE in drive1; any other
            // initialState sets no bit. Example: GPIO 0 LOW and GPIO 3 HIGH give driveInput 0x1,
            // drive0 0x8, drive1 0. A null gpios array throws.
            foreach (CyGpioDb gpio in gpios)
            {
                if (gpio.initialState == (byte)enCyInitialState.INITIAL_STATE_LOW)
                    driveInput = driveInput | ((uint)1 << gpio.index);
                else if (gpio.initialState == (byte)enCyInitialState.INITIAL_STATE_HIGH)
                    drive0 = drive0 | ((uint)1 << gpio.index);
                else if (gpio.initialState == (byte)enCyInitialState.INITIAL_STATE_DONT_CARE)
                    drive1 = drive1 | ((uint)1 << gpio.index);
            }
        }
        /// <summary>
        /// Rebuilds gpios from the masks: bit n yields a GPIO with index n. All three masks shift
        /// right together and the loop ends once all are zero. A bit set in several masks uses
        /// driveInput first, then drive0, then drive1. Example: drive0 0x5 and driveInput 0x2 give
        /// GPIO 0 HIGH, GPIO 1 LOW, GPIO 2 HIGH.
        /// </summary>
        public void SetBitMaps(uint drive0, uint drive1, uint driveInput)
        {
            List<CyGpioDb> gpioList = new List<CyGpioDb>();
            byte i = 0;
            for ( ; drive0 != 0 || drive1 != 0 || driveInput != 0; drive0 = drive0 >> 1, drive1 = drive1 >> 1, driveInput = driveInput >> 1)
            {
                if ((driveInput & (uint)1) != 0)
                {
                    CyGpioDb singleGpio = new CyGpioDb();
                    singleGpio.index = i;
                    singleGpio.initialState = (byte)enCyInitialState.INITIAL_STATE_LOW;
                    gpioList.Add(singleGpio);
                }
                else if ((drive0 & (uint)1) != 0)
                {
                    CyGpioDb singleGpio = new CyGpioDb();
                    singleGpio.index = i;
                    singleGpio.initialState = (byte)enCyInitialState.INITIAL_STATE_HIGH;
                    gpioList.Add(singleGpio);
                }
                else if ((drive1 & (uint)1) != 0)
                {
                    CyGpioDb singleGpio = new CyGpioDb();
                    singleGpio.index = i;
                    singleGpio.initialState = (byte)enCyInitialState.INITIAL_STATE_DONT_CARE;
                    gpioList.Add(singleGpio);
                }
                ++i;
            }
            // The new objects have driveMode 0, so drive modes of the replaced array are gone;
            // SetGpioConfig can fill them from a byte array afterwards.
            gpios = gpioList.ToArray();
        }

        /// <summary>
        /// Packs two 4-bit drive modes per byte: an even index in the low nibble of byte index/2,
        /// an odd index in the high nibble of byte (index-1)/2. Example: GPIO 4 mode 3 and GPIO 5
        /// mode 6 give byte[2] = 0x63. Values are ORed into a zeroed array; indexes 20 and up fall
        /// outside the 10 bytes and throw.
        /// </summary>
        public byte[] GetGpioConfigAsByteArray()
        {
            byte[] configByteArray = new byte[10];   // 10 bytes are used.
            foreach (CyGpioDb gpio in gpios)
            {
                if (gpio.index % 2 == 0)
                {
                    configByteArray[gpio.index / 2] |= gpio.driveMode;
                }
                else
                {
                    configByteArray[(gpio.index - 1) / 2] |= (byte)(gpio.driveMode << 4);
                }
            }
            return configByteArray;
        }
        /// <summary>
        /// Reverse of GetGpioConfigAsByteArray, updating only GPIOs already in the array, so the
        /// list must be populated first. index &gt;&gt; 1 equals (index - 1) / 2 for odd indexes,
        /// so both methods use the same byte. byteArray needs at least index/2 + 1 bytes for the
        /// highest GPIO.
        /// </summary>
        public void SetGpioConfig(byte[] byteArray)
        {
            foreach (CyGpioDb gpio in gpios)
            {
                if (gpio.index % 2 == 0)
                {
                    gpio.driveMode = (byte)(byteArray[gpio.index / 2] & 0xF);
                }
                else
                {
                    gpio.driveMode = (byte)((byteArray[gpio.index >> 1] & 0xF0) >> 4);
                }
            }
        }
    }
    /// <summary>
    /// Initial state of a billboard GPIO, as selected in the GPIO configuration.
    /// </summary>
    public enum enCyInitialState
    {
        /// <summary>
        /// Implicit values 0, 1 and 2; GetBitMaps and SetBitMaps compare them with
        /// CyGpioDb.initialState through byte casts, so reordering the members changes how stored
        /// states are read.
        /// </summary>
        INITIAL_STATE_LOW,
        INITIAL_STATE_HIGH,
        INITIAL_STATE_DONT_CARE
    }
    /// <summary>
    /// One GPIO. The string properties read and write decimal text, for example "12" sets index 12,
    /// and wrap failures in CyDecodingFailedException.
    /// </summary>
    public class CyGpioDb
    {
        public byte index, initialState, driveMode;     

        public string _index
        {
            get { return index.ToString(); }
            set { try { index = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("index", ex); } }
        }
        public string initial_state
        {
            get { return initialState.ToString(); }
            set { try { initialState = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("initial_state", ex); } }
        }
        public string drive_mode
        {
            get { return driveMode.ToString(); }
            set { try { driveMode = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("drive_mode", ex); } }
        }
    }
    #endregion
}
