using System;

namespace SyriRel.Utils
{
    public class CyDropDownDataList
    {
        private string nameField;

        private uint idField;

        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public uint Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        public override string ToString()
        {
            return nameField;
        }

        /// <summary>
        /// Equal to another list item with the same Id, or to a boxed uint with that Id. A null or
        /// other object type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
                return Id == (obj as CyDropDownDataList).Id;
            }
            catch (NullReferenceException)
            {
                try
                {
                    return Id == (UInt32)obj;
                }
                catch(Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Hashes the Id, so items that Equals calls equal land in the same hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }

    public struct CyDeviceInfo
    {
        public String partNum;
        public String family;
        public CyCcgAppType appType;
        public String runFirmware;
        public CyFirmwareMode runFwMode;
        public String bootBaseVersion;
        public String bootAppVersion;
        public String fw1BaseVersion;
        public String fw1AppVersion;
        public String fw2BaseVersion;
        public String fw2AppVersion;
        public bool programmable;                   //Indicates whether device supports programming or not
        public bool bootLoadable;                   //Indicates device operating mode
        public bool dualImg;                        //Indicates whether both the firmware images are present or not
        public bool asymDualImg;                    //Indicates whether both the firmware build for different ICs or not
        public bool configWithFirmware;             //Indicates whether the app supports configuration storage with firmware hex or not(cyacd2)
        public String altImg;                       //Shows current firmware mode and its version if dual img b'coz of asym
        public bool altOlder;                       //Indicates alternate image is old or not

        /// <summary>
        /// Only the two strings are reset; every other field keeps its value.
        /// </summary>
        public void Initialize()
        {
            partNum = "";
            family = "";
        }
    }

    public enum CyCcgAppType
    {
        UNKNOWN = 0,
        CABLE,
        POWERADAPTER,
        NOTEBOOK,
        DONGLE,
        MONITOR,
        CTD_UPSTREAM,
        POWERBANK,
        MOBILE,
        BILLBOARD,
        CAR_INFOTAINMENT_PORT,
        CAR_CHARGING_PORT,
        /// <summary>
        /// Values count up from UNKNOWN = 0, so adding an entry in the middle shifts every value
        /// after it.
        /// </summary>
        MTK,
        EN_CCG_APP_TYPE_UNDEFINED = UNKNOWN
    }

    public enum CyCcgDeviceType
    {
        FlahUtil = 0,
        I2C,
        SopPrime,
        SopDoublePrime,
        Sop,
        BILLBOARD,
        HID,
        NonProgrammable,

        // Names the HAL gives the nodes of the device tree.
        EN_CCG_DEVICE_PSOC = FlahUtil,
        EN_CCG_DEVICE_CCG = I2C,
        EN_CCG_DEVICE_SOPP = SopPrime,
        EN_CCG_DEVICE_SOPPP = SopDoublePrime,
        EN_CCG_DEVICE_SOP = Sop,
        EN_CCG_DEVICE_CYPD3177 = BILLBOARD,
        EN_CCG_DEVICE_BRIDGE = HID,
        EN_CCG_DEVICE_NA = NonProgrammable,

        // Names the interface layer reads them under.
        CCG_1 = I2C,
        EMCA_SOP1 = Sop,
        EMCA_SOP2 = SopPrime,
        EMCA_SOP3 = SopDoublePrime,
        BB = BILLBOARD,

        // Names the read dialog reads them under.
        PPM = FlahUtil,
        CCG1 = I2C,
        CCG3 = SopPrime,
        CY4500 = SopDoublePrime,
        PD = Sop,
        RESERVED = HID,
        UNKNOWN = NonProgrammable
    }

    public enum CyLogMessageType
    {
        Error,
        Warning,
        Information,
        Null,
        Verbose,

        CY_MSG_ERROR = Error,
        CY_MSG_WARNING = Warning,
        CY_MSG_INFO = Information,
        CY_MSG_WITHOUT_LOG = Null,
        // Text starting with "@" is logged as Verbose and shown without a prefix.
        CY_MSG_WITHOUT_PROMPT = Verbose,
        EN_MsgError = Error,
        EN_MsgWarning = Warning,
        ERR = Error,
        ERROR_MSG = Error,
        MESSAGE_TYPE_ERROR = Error,
        WARNING = Warning,
        INFO_MSG = Information,
        MESSAGE_TYPE_INFORMATIONAL = Information
    }

    public enum CyPopupMessageType
    {
        Ok,
        Ok_Cancel,
        Yes_No,
        Yes_No_Cancel,

        MT_OK = Ok,
        MT_OKCANCEL = Ok_Cancel,
        MT_YESNO = Yes_No,
        MT_YESNOCANCEL = Yes_No_Cancel,
        ERROR = Ok,
        EN_MsgError = Ok,
        TYPE_ERROR = Ok,
        // A confirmation is answered Yes (2) or No (3); No stops the action.
        CONFIRM = Yes_No
    }

    public enum CyFirmwareMode
    {
        Bootloader,
        FW,
        MainFW,
        FailSafeFw,
        FW_1,
        FW_2,

        EN_CCG_IMAGE_UNDEFINED = Bootloader,
        EN_CCG_IMAGE_FW1 = FW_1,
        EN_CCG_IMAGE_FW2 = FW_2
    }
}
