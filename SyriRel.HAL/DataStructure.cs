using System;
using System.Runtime.InteropServices;

namespace SyriRel.HAL
{               
    /// <summary>
    /// Pack = 1 and field order must match the native layout byte for byte, or every later entry
    /// and count read wrong.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CyMtkInfo
    {
        /// <summary>
        /// Opaque native pointer; it is only marshalled through and never read here.
        /// </summary>
        private IntPtr mtkHandle;       // please ignore this value, it is pointing to the actual hardware
        public UInt16 testerID;         // Port Id
        public UInt16 devNum;           // PD Device Number
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CyMtkDevices
    {        
        // declaring array of 10 user defined struct members
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = CyHalMtk.MAX_MTK_DEVICES, ArraySubType = UnmanagedType.Struct)]
        public CyMtkInfo[] mtks;
        /// <summary>
        /// Number of valid entries in mtks, from 0 to MAX_MTK_DEVICES.
        /// </summary>
        public byte count;
    }
}
