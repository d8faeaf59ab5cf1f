// Stand-in for the phone's device facts (Microsoft.Phone.Info.DeviceStatus), answered from this
// machine where it has a counterpart (name, memory), plain values where it has none (maker,
// hardware and firmware versions).
using System;

namespace Microsoft.Phone.Info
{
    public static class DeviceStatus
    {
        public static string DeviceManufacturer { get { return "StandIn"; } }
        public static string DeviceName { get { return Environment.MachineName; } }
        public static string DeviceHardwareVersion { get { return "1.0"; } }
        public static string DeviceFirmwareVersion { get { return "1.0"; } }
        /// <summary>A phone app may use 150 MB on a phone of 512 MB; the stand-in gives that limit.</summary>
        public static long ApplicationMemoryUsageLimit { get { return 150L * 1024 * 1024; } }
    }
}

// Namespaces that the parts only name in a using directive.
namespace System.Windows.Ink { internal static class Placeholder { } }
namespace Windows.Networking.Sockets { internal static class Placeholder { } }
namespace Windows.Storage.Streams { internal static class Placeholder { } }
namespace Microsoft.Phone.Net.NetworkInformation { internal static class Placeholder { } }
