using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Common.Licensing.Extensions
{
    public static class RegistryKeyExtensions
    {
        private static readonly IEnumerable<RegistryKey> BaseKeys = new[]
        {
            Registry.LocalMachine,
            Registry.ClassesRoot,
            Registry.CurrentConfig,
            Registry.CurrentUser,
            Registry.PerformanceData,
            Registry.Users
        };

        /// <summary>
        /// Opens new Registry RegistryKey base on absolute path. If directory does not exist, OpenRegistryKey will return null.
        /// </summary>
        /// <param name="path">Representing absolute path to directory.  See: http://support.microsoft.com/kb/256986 for more details.
        /// <para>Example: HKEY_USERS\.DEFAULT</para>
        /// </param>
        /// <param name="writable">True to retrieve writable Registry key.</param>
        /// <returns>Returns RegistryKey represented by path. If does not exist, OpenRegistryKey will return null.</returns>
        public static RegistryKey OpenRegistryKey(string path, bool writable = false)
        {
            // The first non-empty segment names the hive; a leading backslash is ignored, so
            // "\HKEY_USERS\.DEFAULT" yields "HKEY_USERS".
            string name = path.Split(new[] {'\\'}, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();

            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentOutOfRangeException("path", "Directory name is empty");
            }

            // The hive name is matched against RegistryKey.Name ignoring case, so "hkey_users" is
            // accepted; short forms such as "HKU" are not in the list and throw.
            RegistryKey baseKey =
                BaseKeys.FirstOrDefault(k => string.Equals(k.Name, name, StringComparison.OrdinalIgnoreCase));

            if (baseKey == null)
            {
                throw new ArgumentOutOfRangeException("path",  "Base key is invalid");
            }

            // Only the leading hive name is removed, so a subkey path may repeat the hive name.
            string sub = path.Substring(path.IndexOf(name, StringComparison.Ordinal) + name.Length);

            // Leading and trailing separators are trimmed; an empty remainder opens the hive
            // itself.
            return baseKey.OpenSubKey(sub.Trim('\\'), writable);
        }
    }
}
