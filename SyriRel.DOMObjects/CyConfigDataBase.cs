using System;
using System.Text;
using SyriRel.Utils;

namespace SyriRel.DOMObjects
{
    /// <summary>
    /// Holds the kinds of data store a configuration database can be made for.
    /// </summary>
    public class CyXmlListDataBase
    {
        /// <summary>
        /// dsBb: the USB serial billboard store, without PD ports. dsNgcp: the cable store, one port.
        /// </summary>
        public enum DataStoreType
        {
            dsBb,
            dsNgcp
        }
    }

    /// <summary>
    /// The configuration data base: everything a data XML or a configuration table holds. The XML
    /// classes and the table classes fill it and write it out; the GUI nodes read and write it.
    /// </summary>
    public class CyConfigDataBase
    {
        public CyDeviceInfoDb deviceInfo;
        public CyTableInfoDb tableInfo;
        public CyDevParamDb devParam;
        /// <summary>
        /// A field, since the GUI grows it with Array.Resize while it saves port by port.
        /// </summary>
        public CyPortTableDb[] portTable;
        public CyUserParameterDb userParameter;
        public CyBbFlashingInfoDb bbFlashingInfo;
        public CyBbExtInfoDb bbExtInfo;
        public CyGpioConfigurationsDb bbGpioConfig;
        /// <summary>
        /// Index into portTable of the port the GUI nodes are reading or writing.
        /// </summary>
        public int activePortId;

        /// <summary>
        /// Creates an empty data base with the given number of ports. Every member is created, as
        /// the readers write into them at once.
        /// </summary>
        /// <param name="numPorts">number of ports, 0 for none.</param>
        public CyConfigDataBase(int numPorts)
        {
            deviceInfo = new CyDeviceInfoDb();
            tableInfo = new CyTableInfoDb();
            devParam = new CyDevParamDb();
            portTable = new CyPortTableDb[numPorts];
            for (int i = 0; i < numPorts; i++)
            {
                portTable[i] = new CyPortTableDb();
            }
            userParameter = new CyUserParameterDb();
            bbFlashingInfo = new CyBbFlashingInfoDb();
            bbExtInfo = new CyBbExtInfoDb();
            bbGpioConfig = new CyGpioConfigurationsDb();
        }

        /// <summary>
        /// Creates an empty data base for the given store: no port for the billboard store, one
        /// for the cable store.
        /// </summary>
        public CyConfigDataBase(CyXmlListDataBase.DataStoreType storeType)
            : this(storeType == CyXmlListDataBase.DataStoreType.dsNgcp ? 1 : 0)
        {
        }

        /// <summary>
        /// Reads a data XML file into a new data base.
        /// </summary>
        /// <param name="path">file path, relative to the definition folder when createNew is true</param>
        /// <param name="createNew">true for a template of a new configuration</param>
        /// <param name="billboard">true for the billboard format</param>
        public static CyConfigDataBase ReadFromFile(string path, bool createNew, bool billboard)
        {
            CyConfigDataBase dataBase = CyDataXml.ReadFromFile(path, createNew, billboard);
            // The data XML keeps VID and PID only in the discover identity responses, the GUI
            // reads them from devParam and portInfo, as after reading a table.
            dataBase.ExtractVidPidFromIdResponse();
            return dataBase;
        }

        /// <summary>
        /// Saves the data base as a data XML file.
        /// </summary>
        /// <param name="path">file path without extension</param>
        public void SaveToXml(string path)
        {
            CyDataXml.SaveToXml(this, path);
        }

        /// <summary>
        /// Returns the port selected by activePortId.
        /// </summary>
        public CyPortTableDb ActivePort()
        {
            return portTable[activePortId];
        }

        /// <summary>
        /// Copies the VID and PID of the discover identity responses to the device parameters
        /// (from the first port) and to each port's PID. A port without a response gives 0.
        /// </summary>
        public void ExtractVidPidFromIdResponse()
        {
            foreach (CyPortTableDb port in portTable)
            {
                port.portInfo.pid = port.vdmInfo.Pid;
            }
            if (portTable.Length != 0)
            {
                devParam.vid = portTable[0].vdmInfo.Vid;
                devParam.pid = portTable[0].vdmInfo.Pid;
            }
        }
    }

    /// <summary>
    /// The settings of one PD port.
    /// </summary>
    public class CyPortTableDb
    {
        public CyVdmInfoDb vdmInfo;
        public CyEmcaInfoDb emcaInfo;
        public CyPortInfoDb portInfo;
        public CyMuxselInfoDb muxselInfo;
        public CyDpInfoDb dpInfo;
        public CyPowerProtectionDb powerProtection;
        public CyBbInfoDb bbInfo;
        public CyPowerConfigDb powerCfg;
        public CyBatteryChrgTableDb legChgCfg;
        public CyBatteryTableDb batChgCfg;
        public CyTypeAPortDb typeAport;

        public CyPortTableDb()
        {
            vdmInfo = new CyVdmInfoDb();
            emcaInfo = new CyEmcaInfoDb();
            portInfo = new CyPortInfoDb();
            muxselInfo = new CyMuxselInfoDb();
            dpInfo = new CyDpInfoDb();
            powerProtection = new CyPowerProtectionDb();
            bbInfo = new CyBbInfoDb();
            powerCfg = new CyPowerConfigDb();
            legChgCfg = new CyBatteryChrgTableDb();
            batChgCfg = new CyBatteryTableDb();
            typeAport = new CyTypeAPortDb();
        }

        /// <summary>
        /// Returns the product ID the port holds.
        /// </summary>
        public UInt16 GetPid()
        {
            return portInfo.pid;
        }
    }

    /// <summary>
    /// Device identification: family, part and device type names and the silicon ID.
    /// </summary>
    public class CyDeviceInfoDb
    {
        public string family;
        public string partNumber;
        public string deviceType;
        /// <summary>
        /// Upper 16 bits of the silicon ID.
        /// </summary>
        public UInt16 siliconId;
    }

    /// <summary>
    /// Table type and version. The version word of a table is the major version in its high byte
    /// and the minor version in its low byte, e.g. 0x0103 is version 1.3.
    /// </summary>
    public class CyTableInfoDb
    {
        public byte appType;
        public byte subType;
        public byte majorVersion;
        public byte minorVersion;
        public byte patchVersion;
        public bool setDefMajVersion;

        public UInt16 Version
        {
            get { return (UInt16)(majorVersion << 8 | minorVersion); }
            set
            {
                majorVersion = (byte)(value >> 8);
                minorVersion = (byte)(value & 0xFF);
            }
        }

        public string type
        {
            get { return appType.ToString(); }
            set { try { appType = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("type", ex); } }
        }
        public string sub_type
        {
            get { return subType.ToString(); }
            set { try { subType = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("sub_type", ex); } }
        }
        public string major_version
        {
            get { return majorVersion.ToString(); }
            set { try { majorVersion = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("major_version", ex); } }
        }
        public string minor_version
        {
            get { return minorVersion.ToString(); }
            set { try { minorVersion = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("minor_version", ex); } }
        }
        public string patch_version
        {
            get { return patchVersion.ToString(); }
            set { try { patchVersion = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("patch_version", ex); } }
        }
    }

    /// <summary>
    /// Device parameters: flashing interface, USB VID/PID, manufacturer information and the
    /// cable programming flags.
    /// </summary>
    public class CyDevParamDb
    {
        /// <summary>
        /// Longest manufacturer string of a Manufacturer Info response.
        /// </summary>
        const int MaxMfgInfoLength = 22;

        public UInt16 flashingVid;
        public UInt16 flashingMode;
        public UInt16 vid;
        public UInt16 pid;
        /// <summary>
        /// Cable programming flags: bit 0 locks the configuration, bit 1 enables PD 3.0, bit 3
        /// tells that an SVID is available. Bit 2 is the mode flag the manufacturing test refuses.
        /// </summary>
        public byte ProgramPd;
        /// <summary>
        /// The manufacturer string as stored in the table.
        /// </summary>
        public byte[] mfgStrComplete;

        public CyDevParamDb()
        {
            mfgStrComplete = new byte[0];
        }

        public byte lockConfigure
        {
            get { return (byte)(ProgramPd & 0x01); }
            set { ProgramPd = (byte)((ProgramPd & ~0x01) | (value & 0x01)); }
        }
        public byte pd3Enable
        {
            get { return (byte)((ProgramPd >> 1) & 0x01); }
            set { ProgramPd = (byte)((ProgramPd & ~0x02) | ((value & 0x01) << 1)); }
        }
        public byte svidAvailable
        {
            get { return (byte)((ProgramPd >> 3) & 0x01); }
            set { ProgramPd = (byte)((ProgramPd & ~0x08) | ((value & 0x01) << 3)); }
        }

        /// <summary>
        /// The manufacturer string as text.
        /// </summary>
        public string manufacturerStr
        {
            get { return Encoding.ASCII.GetString(mfgStrComplete); }
            set { mfgStrComplete = Encoding.ASCII.GetBytes(value ?? ""); }
        }

        public string flashing_vid
        {
            get { return "0x" + flashingVid.ToString("X4"); }
            set { try { flashingVid = Convert.ToUInt16(value, 16); } catch (Exception ex) { throw new CyDecodingFailedException("flashing_vid", ex); } }
        }
        public string flashing_mode
        {
            get { return flashingMode.ToString(); }
            set { try { flashingMode = Convert.ToUInt16(value); } catch (Exception ex) { throw new CyDecodingFailedException("flashing_mode", ex); } }
        }
        /// <summary>
        /// The manufacturer string as a list of hex bytes, e.g. [0x41, 0x42].
        /// </summary>
        public string manufacturer_info
        {
            get { return CyUtility.ConvertToString(mfgStrComplete, true); }
            set
            {
                mfgStrComplete = CyUtility.ConvertToByteArray(value, true);
                if (mfgStrComplete.Length > MaxMfgInfoLength)
                {
                    throw new SyriRelExceptionToBePopedUp(Properties.Resources.ErrorMfgInfoInvalid);
                }
            }
        }
        public string pd_3_enable
        {
            get { return pd3Enable.ToString(); }
            set { try { pd3Enable = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("pd_3_enable", ex); } }
        }
        public string svid_available
        {
            get { return svidAvailable.ToString(); }
            set { try { svidAvailable = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("svid_available", ex); } }
        }
        public string lock_config
        {
            get { return lockConfigure.ToString(); }
            set { try { lockConfigure = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("lock_config", ex); } }
        }
    }

    /// <summary>
    /// Cable (EMCA) settings of a port.
    /// </summary>
    public class CyEmcaInfoDb
    {
        public UInt16 raTimeout;

        public string ra_timeout
        {
            get { return raTimeout.ToString(); }
            set { try { raTimeout = Convert.ToUInt16(value); } catch (Exception ex) { throw new CyDecodingFailedException("ra_timeout", ex); } }
        }
    }

    /// <summary>
    /// GPIOs of the mux control, one byte each (8 entries in a table).
    /// </summary>
    public class CyMuxselInfoDb
    {
        public byte[] gpioList;
    }
}
