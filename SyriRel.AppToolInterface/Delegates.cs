/*
 * Declares callback types: tree refresh and selection taking string lists, a parameterless save
 * callback, and w-prefixed hooks for device info, device tree, progress, connected device,
 * discovery, batch programming, status text and config creation.
 */
using System;
using System.Collections.Generic;

using SyriRel.HAL;
using SyriRel.DOMObjects;
using SyriRel.Utils;
using SyriRel.FileManager;

namespace SyriRel.AppToolInterface
{
    public delegate void delRefreshNodeTree(List<string> refreshList);
    public delegate void delSelectTreeNode(List<string> selectList);
    /// <summary>
    /// CySvidNode assigns SaveSvid to a parameter's _saveCb through this type.
    /// </summary>
    public delegate void delSaveCb();

    public delegate void wDelPrintDevInfo();
    public delegate void wDelPopulateDeviceTree();
    public delegate void wDelSetProgressBar(Byte val);
    public delegate void wDelSetConnectedDevice(UInt32 num);
    public delegate void wDelStartDeviceDiscovery();
    public delegate void wDelFinishBatchProgram();
    public delegate void wStatusUpdateCb(string status);
    public delegate void wDelCreateConfig(UInt32 siId, string confTable);

}
