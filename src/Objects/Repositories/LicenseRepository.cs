/*
 * Reads, writes and deletes one string value under the current user's FLEXlm License Manager
 * registry key. The value is named after the vendor in upper case with "_LICENSE_FILE" appended.
 * FlexNetRepository reads it when no licence location is given and saves to it when a new default
 * path is set.
 */
using System;
using Common.Licensing.Engine;
using Common.Licensing.Extensions;
using Microsoft.Win32;

namespace Common.Licensing.Objects.Repositories
{
    /// <summary>
    /// Keeps the default licence path in the registry value where the licence manager looks for
    /// the vendor's licence file.
    /// </summary>
    internal class LicenseRepository : ILicenseRepository
    {
        private const string SubKeyPath = @"Software\FLEXlm License Manager";

        private const string KeyPath = @"HKEY_CURRENT_USER\" + SubKeyPath;

        /// <summary>
        /// For example, a vendor name "abc" gives the value name "ABC_LICENSE_FILE".
        /// </summary>
        private static readonly string ValueName = FlexNetConfigHelper.VendorName.ToUpperInvariant() + "_LICENSE_FILE";

        public string Read()
        {
            using (RegistryKey key = RegistryKeyExtensions.OpenRegistryKey(KeyPath))
            {
                // A missing key, a missing value or a value that is not a string all give null.
                return key?.GetValue(ValueName) as string;
            }
        }

        public bool Save(string location)
        {
            try
            {
                // The key is opened for writing, or created when it does not exist; any exception,
                // such as denied access, is turned into false.
                using (RegistryKey key = RegistryKeyExtensions.OpenRegistryKey(KeyPath, true) ?? Registry.CurrentUser.CreateSubKey(SubKeyPath))
                {
                    key.SetValue(ValueName, location);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Clean()
        {
            try
            {
                using (RegistryKey key = RegistryKeyExtensions.OpenRegistryKey(KeyPath, true))
                {
                    // A missing key or a missing value is not an error, so Clean still returns
                    // true.
                    key?.DeleteValue(ValueName, false);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
