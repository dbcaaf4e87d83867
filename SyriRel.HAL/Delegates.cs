using SyriRel.Utils;
using System;

namespace SyriRel.HAL
{
    /// <summary> The return status </summary>
    /// <param name="response">The status of operation.</param>
    public delegate void StatusUpdateCb(string response);

    /// <summary> The read configuration callback </summary>
    /// <param name="response">The read response.</param>
    public delegate void ReadConfigCb(string response);

    /// <summary> The log message callback </summary>
    /// <param name="response">The log message.</param>
    public delegate void LogMessageCb(string response);

    /// <summary> The device discover callback </summary>
    /// <param name="response">The device discover response</param>
    public delegate void DeviceDiscoverCb(string response);

    /// <summary> The device info callback </summary>
    /// <param name="response">The device info response</param>
    public delegate void DeviceInfoCb(string response);

    public delegate void delStartDeviceDiscovery();

    public delegate void delPopulateDeviceTree();

    public delegate void delSetConnectedDevice(uint num);

    public delegate void delPrintDevInfo();

    public delegate void delFinishBatchProgram();

    public delegate void delCreateConfiguration(UInt32 siId, String confTable);

    /// <summary> The progress bar update callback. </summary>
    /// <param name="percentage">The progress bar percentage.</param>
    public delegate void ProgBarUpdateCb(byte percentage);

    /// <summary> The log message report </summary>
    /// <param name="devIndex"> The MTK Device index</param>
    /// <param name="message"> The log message</param>
    public delegate void ReportLogDelegate(int devIndex, String message);

    /// <summary> The progress status report </summary>
    /// <param name="state"> The MTK State</param>
    public delegate void ReportStateDelegate(CyMtkState state);

    /// <summary> Report cable Id</summary>
    /// <param name="cableId"> The cable Id </param>
    public delegate void ReportCableIdDelegate(String cableId);
}
