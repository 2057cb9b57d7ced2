/*
 * Checks three extension methods: ChangeIndex on lists, OpenRegistryKey on registry paths and
 * Measure on a Stopwatch. Registry test keys are created under the current user and removed in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Common.Licensing.Extensions;
using Microsoft.Win32;
using Xunit;

namespace Common.Licensing.Tests
{
    public class ExtensionsTests
    {
        [Fact]
        public void ChangeIndexSwapsTwoItemsOrRefuses()
        {
            var list = new List<string> { "a", "b", "c" };

            Assert.True(list.ChangeIndex(0, 2));
            Assert.Equal(new[] { "c", "b", "a" }, list);
            // Equal indexes, indexes out of range, an empty list and a null list are all refused
            // with false, and the list is left as it was.
            Assert.False(list.ChangeIndex(1, 1));
            Assert.False(list.ChangeIndex(-1, 1));
            Assert.False(list.ChangeIndex(0, 3));
            Assert.False(new List<string>().ChangeIndex(0, 1));
            Assert.False(((IList<string>)null).ChangeIndex(0, 1));
            Assert.Equal(new[] { "c", "b", "a" }, list);
        }

        [Fact]
        public void OpenRegistryKeyStripsOnlyTheLeadingHive()
        {
            // The hive name also appears inside this subkey name, which shows that only the
            // leading hive is removed.
            const string subKey = @"Software\HKEY_CURRENT_USER Tools";
            Registry.CurrentUser.CreateSubKey(subKey).Dispose();
            try
            {
                // A leading backslash is accepted, and the second path shows that the hive name is
                // matched case-insensitively.
                using (RegistryKey key = RegistryKeyExtensions.OpenRegistryKey(@"\HKEY_CURRENT_USER\" + subKey))
                using (RegistryKey anyCase = RegistryKeyExtensions.OpenRegistryKey(@"hkey_current_user\Software"))
                {
                    Assert.Equal(Registry.CurrentUser.Name + @"\" + subKey, key.Name, ignoreCase: true);
                    Assert.NotNull(anyCase);
                }

                // A key that does not exist gives null rather than an exception.
                Assert.Null(RegistryKeyExtensions.OpenRegistryKey(@"HKEY_CURRENT_USER\Software\Missing Tools"));
                // The short hive name and a path without any hive throw
                // ArgumentOutOfRangeException.
                Assert.Throws<ArgumentOutOfRangeException>(() => RegistryKeyExtensions.OpenRegistryKey(@"HKCU\Software"));
                Assert.Throws<ArgumentOutOfRangeException>(() => RegistryKeyExtensions.OpenRegistryKey(@"\"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKey(subKey);
            }
        }

        [Fact]
        public void MeasureAddsTheActionsTimeToTheWatch()
        {
            var watch = new Stopwatch();

            TimeSpan first = watch.Measure(() => Thread.Sleep(20));
            TimeSpan total = watch.Measure(() => Thread.Sleep(20));

            Assert.True(first >= TimeSpan.FromMilliseconds(20));
            // Measure returns the watch's total elapsed time, so the second result includes the
            // first 20 ms.
            Assert.True(total >= first + TimeSpan.FromMilliseconds(20));
            // The watch is stopped again after each measured action.
            Assert.False(watch.IsRunning);
        }
    }
}
