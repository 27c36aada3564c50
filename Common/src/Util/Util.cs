/*
 * Turns dotted version strings into numbers for comparison and computes milliseconds since the
 * Unix epoch.
 */
using System;

namespace Common.Util
{
    public static class Util
    {
        public static long VersionNumeric(string version)
        {
            if (string.IsNullOrEmpty(version)) return 0L;

            // Dots are dropped, so "1.2.10" becomes 1210. Text that still fails to parse, such as
            // "1.2b", gives 0.
            _ = long.TryParse(version.Replace(".", string.Empty), out long versionNum);
            return versionNum;
        }

        public static void VersionSameFormat(string version1, string version2, out long version1Numeric, out long version2Numeric)
        {
            version1Numeric = 0;
            version2Numeric = 0;

            if (string.IsNullOrEmpty(version1) || string.IsNullOrEmpty(version2)) return;

            version1 = version1.Replace(".", string.Empty);
            version2 = version2.Replace(".", string.Empty);

            int length = 0;
            if (version1.Length < version2.Length)
                length = version1.Length;
            else
                length = version2.Length;

            // Both digit strings are cut to the shorter length so they compare digit by digit, for
            // example "1.2.3" and "1.2.10" become "123" and "121".
            version1 = version1.Substring(0, length);
            version2 = version2.Substring(0, length);

            _ = long.TryParse(version1, out version1Numeric);
            _ = long.TryParse(version2, out version2Numeric);
        }

        public static long GetMillisecondsSince1970()
        {
            return GetMillisecondsSince1970(DateTime.UtcNow);
        }

		public static long GetMillisecondsSince1970(this DateTime datetime)
		{
			// Subtract works on ticks and ignores Kind, so the result counts from the epoch in
			// whatever clock the value uses. The cast drops fractional milliseconds.
			return (long)datetime.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds;
		}
    }
}
