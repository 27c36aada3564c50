/*
 * Thin wrappers over RuntimeInformation.IsOSPlatform that report whether the process runs on
 * Windows, macOS or Linux.
 */
using System.Runtime.InteropServices;

namespace Zenriria.Lib.Helpers
{
    public static class OperatingSystem
    {
        public static bool IsWindows() => RuntimeInformation.IsOSPlatform(OSPlatform.Windows);

        public static bool IsMacOS() => RuntimeInformation.IsOSPlatform(OSPlatform.OSX);

        public static bool IsLinux() => RuntimeInformation.IsOSPlatform(OSPlatform.Linux);
    }
}
