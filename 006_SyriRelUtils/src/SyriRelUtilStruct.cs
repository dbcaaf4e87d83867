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
        /// The hash stays per instance, so two items that Equals calls equal can still land in
        /// different hash buckets.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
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
        public void Initiallize()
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
        MTK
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
    }

    public enum CyLogMessageType
    {
        Error,
        Warning,
        Information,
        Null,
        Verbose
    }

    public enum CyPopupMessageType
    {
        Ok,
        Ok_Cancel,
        Yes_No,
        Yes_No_Cancel
    }

    public enum CyFirmwareMode
    {
        Bootloader,
        FW,
        MainFW,
        FailSafeFw,
        FW_1,
        FW_2
    }
}
