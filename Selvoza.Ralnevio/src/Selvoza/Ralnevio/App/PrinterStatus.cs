/*
 * Printer states as numbered values. Other is set to 1 and each later member counts up by one, so
 * Offline is 8.
 */
using System.Drawing.Printing;
using System.Management;
using Microsoft.Win32; // for Registry access
using Microsoft.Win32.SafeHandles;

namespace Selvoza.Ralnevio.App
{
    /// <summary>
    /// 打印机状态
    /// </summary>
    internal enum PrinterStatus 
    {
        Other=1,
        Unknown,
        Idle,
        Printing,
        Warmup,
        Stopped,
        /// <summary>
        /// C# names are case-sensitive, so printing (7) and Printing (4) are separate members.
        /// </summary>
        printing,
        Offline
    }
}
