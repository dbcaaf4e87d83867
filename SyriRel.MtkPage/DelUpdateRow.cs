/*
 * Declares a void callback signature taking a CyMtkState, a cable id string and a device index.
 */
using SyriRel.HAL;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SyriRel.MtkPage
{
    internal delegate void DelUpdateRow(CyMtkState curState, string cableId, int devIndex);
}
