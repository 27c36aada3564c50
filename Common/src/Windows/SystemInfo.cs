/*
 * Finds the installed .NET Framework 4.x version by reading the Release value under the v4 Full
 * setup key in HKLM and mapping it to the newest enum member whose threshold it meets. The enum
 * serves as the threshold table: each member's value is cast to int and compared with the registry
 * number, and its Description attribute holds display text. VersionNotFound and VersionPrevious45
 * are not thresholds but results for a missing key or value and for a number below every
 * threshold. The check is one stateless static call.
 */
using System;
using Microsoft.Win32;

namespace Common.Windows
{
    /// <summary>
    /// Values are the minimum registry Release numbers for each framework version.
    /// </summary>
    public enum CheckNetFrameworkVersionResult
    {
        /// <summary>
        /// The negative value keeps this result apart from every threshold, since all of them are
        /// positive Release numbers.
        /// </summary>
        [System.ComponentModel.Description("Not found")]
        VersionNotFound = -1,
        [System.ComponentModel.Description("Previous 4.5")]
        VersionPrevious45 = 0,
        [System.ComponentModel.Description("4.5")]
        Version45 = 378389,
        /// <summary>
        /// Net45_Full and NET_4_5 share Version45's value, so == treats all three as equal, and
        /// name lookups such as ToString are not guaranteed to return the name Version45.
        /// </summary>
        [System.ComponentModel.Description("4.5")]
        Net45_Full = Version45,
        [System.ComponentModel.Description("4.5")]
        NET_4_5 = Version45,
        [System.ComponentModel.Description("4.5.1")]
        Version451 = 378675,
        [System.ComponentModel.Description("4.5.2")]
        Version452 = 379893,
        [System.ComponentModel.Description("4.6")]
        Version46 = 393295,
        [System.ComponentModel.Description("4.6.1")]
        Version461 = 394254,
        [System.ComponentModel.Description("4.6.2")]
        Version462 = 394802,
        [System.ComponentModel.Description("4.7")]
        Version47 = 460798,
        [System.ComponentModel.Description("4.7.1")]
        Version471 = 461308,
        [System.ComponentModel.Description("4.7.2")]
        Version472 = 461808,
        /// <summary>
        /// This is the top threshold, so any larger Release, e.g. 600000, also maps here.
        /// </summary>
        [System.ComponentModel.Description("4.8 or later")]
        Version48OrLater = 528040,
    };

    public static class SystemInfo
    {
        /// <summary>
        /// Returns VersionNotFound when the key or its Release value is missing. Otherwise it walks
        /// the thresholds from newest to oldest: a Release of 461310 fails the 528040 and 461808
        /// checks, passes 461308 and returns Version471.
        /// </summary>
        public static CheckNetFrameworkVersionResult CheckNetFrameworkVersion()
        {
            // On 64-bit Windows this reads the WOW6432Node path through the 32-bit view.
            string baseKey = Environment.Is64BitOperatingSystem ? @"SOFTWARE\WOW6432Node\Microsoft\NET Framework Setup\NDP\v4\Full" : @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";
            // The using statement takes the if as its only body and disposes ndpKey only when it
            // is not null, so a missing key falls through to VersionNotFound.
            using (var ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(baseKey))
                if (ndpKey != null && ndpKey.GetValue("Release") != null)
                {
                    // Assumes Release is stored as a DWORD; another type would throw here.
                    int releaseKey = (int)ndpKey.GetValue("Release");
                    // Checks run from highest to lowest, so each returns the newest version
                    // reached.
                    if (releaseKey >= (int)CheckNetFrameworkVersionResult.Version48OrLater)
                    {
                        return CheckNetFrameworkVersionResult.Version48OrLater;
                    }
                    if (releaseKey >= (int)CheckNetFrameworkVersionResult.Version472)
                    {
                        return CheckNetFrameworkVersionResult.Version472;
                    }
                    if (releaseKey >= (int)CheckNetFrameworkVersionResult.Version471)
                    {
                        return CheckNetFrameworkVersionResult.Version471;
                    }
                    if (releaseKey >= (int)CheckNetFrameworkVersionResult.Version47)
                    {
                        return CheckNetFrameworkVersionResult.Version47;
                    }
                    if (releaseKey >= (int)CheckNetFrameworkVersionResult.Version462)
                    {
                        return CheckNetFrameworkVersionResult.Version462;
                    }
                    if (releaseKey >= (int)CheckNetFrameworkVersionResult.Version461)
                    {
                        return CheckNetFrameworkVersionResult.Version461;
                    }
                    if (releaseKey >= (int)CheckNetFrameworkVersionResult.Version46)
                    {
                        return CheckNetFrameworkVersionResult.Version46;
                    }
                    if (releaseKey >= (int)CheckNetFrameworkVersionResult.Version452)
                    {
                        return CheckNetFrameworkVersionResult.Version452;
                    }
                    if (releaseKey >= (int)CheckNetFrameworkVersionResult.Version451)
                    {
                        return CheckNetFrameworkVersionResult.Version451;
                    }
                    // A Release below 378389, e.g. 378000, fails this last check and reaches
                    // VersionPrevious45.
                    if (releaseKey >= (int)CheckNetFrameworkVersionResult.Version45)
                    {
                        return CheckNetFrameworkVersionResult.Version45;
                    }
                    // This line should never execute. A non-null release key should mean
                    // that 4.5 or later is installed.
                    return CheckNetFrameworkVersionResult.VersionPrevious45;
                }

            // Key or Release value missing means no 4.5+ framework found.
            return CheckNetFrameworkVersionResult.VersionNotFound;
        }
    }
}
