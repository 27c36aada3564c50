/*
 * Wraps several Win32 calls: volume serial lookup, a beep, INI file reads and writes, and internet
 * connection state and autodial. The public helpers call the native functions directly with fixed
 * buffer sizes, and none of them checks the success flag of its native call. ConnectionInfo may
 * trigger an unattended dial and then defers to InternetGetConnectedStateString, which turns the
 * connection flags into a label and appends the host's first IPv4 address. No state is kept
 * between calls.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Common.Util
{
    public static class InteropHelper
    {
        #region Enum
        #endregion

        #region Const
        public const UInt32 BCM_SETSHIELD = 0x0000160C;
        #endregion

        #region Extern
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetVolumeInformation(string Volume, StringBuilder VolumeName, uint VolumeNameLength, out uint SerialNumber, out uint SerialNumberLength, out uint Flags, StringBuilder FileSystemName, uint FileSystemNameLength);

        [DllImport("Kernel32.dll")]
        public static extern bool Beep(uint frequency, uint duration);

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern Boolean DestroyIcon(IntPtr handle);

        [DllImport("user32")]
        public static extern uint SendMessage(IntPtr hWnd, UInt32 msg, UInt32 wParam, UInt32 lParam);

        [DllImport("wininet")]
        public static extern int InternetGetConnectedState(ref int lpdwFlags, int dwReserved);

        [DllImport("wininet")]
        public static extern int InternetAutodial(int dwFlags, int hwndParent);
        #endregion

        #region Public Methods
        #region SerialNumber
        /// <summary>
        /// volume is passed as-is to GetVolumeInformation, whose Windows contract expects a root
        /// path such as "C:\".
        /// </summary>
        public static string GetVolumeSerial(string volume)
        {
            StringBuilder VolName = new StringBuilder(256);
            StringBuilder FileSystemName = new StringBuilder(256);

            // Both buffer lengths are passed as one below the StringBuilder capacity of 256.
            GetVolumeInformation(volume, VolName, (uint)(VolName.Capacity - 1), out uint serialNumber, out uint SerialNumberLength, out uint Flags, FileSystemName, (uint)(FileSystemName.Capacity - 1));
            // The serial is printed as uppercase hexadecimal without zero padding, so 0x00AB12CD
            // becomes "AB12CD".
            return serialNumber.ToString("X").ToUpper();
        }
        #endregion

        #region Beep
        public static bool BeepDefault()
        {
            // Uses a fixed 500 for frequency and 100 for duration, and passes the native result
            // straight back.
            return Beep(500, 100);
        }
        #endregion

        #region INI
        public static void IniWriteValue(string Section, string Key, string Value, string Path)
        {
            // The native return value is not passed back to the caller.
            WritePrivateProfileString(Section, Key, Value, Path);
        }

        public static string IniReadValue(string Section, string Key, string Path)
        {
            StringBuilder temp = new StringBuilder(255);
            // An absent key or section falls back to the empty default, so a missing key reads the
            // same as an empty value. The 255-character buffer caps the length of what is read.
            GetPrivateProfileString(Section, Key, string.Empty, temp, 255, Path);
            return temp.ToString();
        }
        #endregion

        #region InternetGetConnectedState
        public static string InternetGetConnectedStateString()
        {
            string result = string.Empty;
            // If an exception escapes the inner steps, the method returns whatever result holds so
            // far, which is empty if no label was set.
            try
            {
                int lpdwFlags = 0;
                // A zero return from the native call means no connection and short-circuits with
                // "No_Connection".
                if (InternetGetConnectedState(ref lpdwFlags, 0) == 0)
                {
                    return "No_Connection";
                }

                // The lowest set bit, tested from 1 up to 64, picks a single label, so flags 2|16
                // give "LAN". Bits 32 and 64 return their label alone, while the others fall
                // through to get the address suffix.
                if ((lpdwFlags & 1) == 1)
                {
                    result = "Modem";
                }
                else if ((lpdwFlags & 2) == 2)
                {
                    result = "LAN";
                }
                else if ((lpdwFlags & 4) == 4)
                {
                    result = "Proxy";
                }
                else if ((lpdwFlags & 8) == 8)
                {
                    result = "Modem_Busy";
                }
                else if ((lpdwFlags & 16) == 16)
                {
                    result = "RAS_Installed";
                }
                else if ((lpdwFlags & 32) == 32)
                {
                    // Offline and configured states return at once without the IP suffix.
                    return $"Connection_Offline";
                }
                else if ((lpdwFlags & 64) == 64)
                {
                    return $"Connection_Configured";
                }

                try
                {
                    // If the host has no IPv4 address, FirstOrDefault gives null and the label
                    // ends in a bare "[IP]". If no flag bit matched, result was empty and the
                    // string starts with "[IP]". A DNS failure is swallowed and leaves the label
                    // without the suffix.
                    result = result + "[IP]" + System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList.Where(v => v.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).Select(v => v.ToString()).FirstOrDefault();
                }
                catch (Exception) { }
            }
            catch (Exception) { }
            return result;
        }
        #endregion

        #region ConnectionInfo
        /// <summary>
        /// Dials only when the first state check reports no connection, passing 0 as the parent
        /// window. Exceptions from either native call are swallowed, so the final status read still
        /// runs.
        /// </summary>
        public static string ConnectionInfo()
        {
            try
            {
                int lpdwFlags = 0;
                int tryCount = 0;
                if (InternetGetConnectedState(ref lpdwFlags, 0) == 0)
                {
                    //2. if not connected start to dial
                    if (tryCount++ == 0)
                    {
                        const int INTERNET_AUTODIAL_FORCE_UNATTENDED = 1;
                        //https://msdn.microsoft.com/en-us/library/aa384238.aspx
                        if (InternetAutodial(INTERNET_AUTODIAL_FORCE_UNATTENDED, 0) != 0)
                        {
                            //3. Good now there's a connection, check status
                            InternetGetConnectedState(ref lpdwFlags, 0);
                        }
                    }
                }

                if ((lpdwFlags & 2) == 2 || (lpdwFlags & 4) == 4)
                {
                    //Connected
                    tryCount = 0;
                }
            }
            catch (Exception) { }
            // The returned text comes from a fresh state query, so it reflects the connection
            // after any dial attempt.
            return InternetGetConnectedStateString();
        }
        #endregion
        #endregion

        #region Private Methods

        #endregion
    }
}
