/*
 * Builds a machine identifier by hashing the application name with three hardware values read
 * through WMI: the first SATA disk serial, the first qualifying adapter MAC address, and the CPU0
 * processor ID. The 16-byte MD5 digest is split into four 32-bit values, each Base36-encoded and
 * joined with dashes. GetUIDInBytes splits such a string back into four tokens and decodes them
 * into the same byte offsets. ValidateUIDFormat only counts the tokens.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Management;
using System.Text;
using Common.Util;

namespace Common.Windows
{
    /// <example>
    /// string appName = "YourAppName";
    /// string UID = HardwareInfo.GenerateUID(appName);
    /// MessageBox.Show(appName + " " + UID);
    /// 
    /// if (HardwareInfo.ValidateUIDFormat(UID))
    /// {
    ///     byte[] bytes = HardwareInfo.GetUIDInBytes(UID);
    /// }
    /// </example>
    public class HardwareInfo
    {
        #region Private Methods
        /// <summary>
        /// Any WMI failure, including a missing CPU0 or a null ProcessorId, yields an empty string
        /// instead of an exception.
        /// </summary>
        private static string ReadWmiSingleProperty()
        {
            try
            {
                ManagementObject cpu = new ManagementObject("Win32_Processor.DeviceID='CPU0'");
                cpu.Get();

                return cpu["ProcessorId"].ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        private static string QueryFirstSearchValue()
        {
            try
            {
                {
                    ManagementObjectCollection mc;

                    // Only drives whose caption contains "SATA" are considered, and only the first
                    // one returned supplies a serial. No match gives an empty string.
                    ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive WHERE Caption LIKE '%SATA%'");
                    mc = mos.Get();

                    string result = string.Empty;
                    foreach (ManagementObject mo in mc)
                    {
                        result = mo.Properties["SerialNumber"].Value.ToString();
                        break;
                    }
                    return result;
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        private static string QueryFirstSearchAltValue()
        {
            try
            {
                {
                    ManagementObjectCollection mc;

                    // Adapters that have a MAC and whose description does not start with the
                    // excluded prefix qualify, and whichever WMI returns first is used.
                    ManagementObjectSearcher mos = new ManagementObjectSearcher("Select MacAddress From Win32_NetworkAdapterConfiguration Where (Description not like 'VMware%' and MacAddress is not null)");
                    mc = mos.Get();

                    string result = string.Empty;
                    foreach (ManagementObject mo in mc)
                    {
                        result = mo.Properties["MacAddress"].Value.ToString();
                        break;
                    }
                    return result;
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        private static IEnumerable<string> SplitIntoChunks(string str, int chunkSize)
        {
            if (str == null) { throw new ArgumentNullException("str"); }
            if (chunkSize <= 0) { throw new ArgumentException("Must be greater than zero.", "chunkSize"); }

            // Splits the string into pieces of chunkSize characters with a shorter last piece, so
            // "abcdefg" with 3 gives "abc", "def", "g". Because this is an iterator, the argument
            // checks run only on first enumeration.
            for (int i = 0; i < str.Length; i += chunkSize)
            {
                yield return str.Substring(i, Math.Min(chunkSize, str.Length - i));
            }
        }
        #endregion

        #region Public Methods      
        public static string GenerateUID(string appName)
        {
            // Empty strings from failed queries simply drop out of the concatenation. The UID
            // still builds, but it depends on which values could be read.
            string hwInfo = appName + QueryFirstSearchValue() + QueryFirstSearchAltValue() + ReadWmiSingleProperty();
            byte[] data = Encoding.UTF8.GetBytes(hwInfo);
            MD5CryptoServiceProvider hash = new MD5CryptoServiceProvider();
            byte[] hashed = hash.ComputeHash(data);
            // BitConverter reads each 4-byte slice in the machine's byte order.
            string p1 = Base36.Encode(BitConverter.ToUInt32(hashed, 0));
            string p2 = Base36.Encode(BitConverter.ToUInt32(hashed, 4));
            string p3 = Base36.Encode(BitConverter.ToUInt32(hashed, 8));
            string p4 = Base36.Encode(BitConverter.ToUInt32(hashed, 12));
            return string.Format("{0}-{1}-{2}-{3}", p1, p2, p3, p4);
        }

        public static byte[] GetUIDInBytes(string UID)
        {
            string[] tokens = UID.Split('-');
            if (tokens.Length != 4) throw new ArgumentException("Wrong UID string to convert");

            byte[] vs = new byte[16];
            // The first four bytes of each decoded value are written at offsets 0, 4, 8 and 12,
            // matching the slices GenerateUID encoded.
            Buffer.BlockCopy(BitConverter.GetBytes(Base36.Decode(tokens[0])), 0, vs, 0, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(Base36.Decode(tokens[1])), 0, vs, 4, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(Base36.Decode(tokens[2])), 0, vs, 8, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(Base36.Decode(tokens[3])), 0, vs, 12, 4);
            return vs;
        }

        public static bool ValidateUIDFormat(string UID)
        {
            // Checks only for a non-blank string with exactly four dash-separated parts, so
            // "a-b-c-d" passes without its tokens being checked.
            if ((UID is null) || (UID.Trim() == string.Empty))
                return false;
            string[] tokens = UID.Split('-');
            return tokens.Length == 4;
        }
        #endregion
    }
}
