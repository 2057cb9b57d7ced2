/*
 * Extension helpers for native interop plus a decoder for notice strings. ToStruct and ToPtr move
 * a struct between managed code and unmanaged memory, ToFlexNetVersion formats a version as major
 * and two-digit minor, and DecodeNotice turns a Base64 notice into trimmed key/value pairs using
 * the separators in AdditionalInfoConstants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Common.Licensing.Engine
{
    public static class Helper
    {
        public static T? ToStruct<T>(this IntPtr ptr) where T : struct
        {
            // Stays null for a zero pointer, so callers can tell a missing struct from a default
            // one.
            var result = new T?();

            if (!ptr.Equals(IntPtr.Zero))
            {
                result = (T)Marshal.PtrToStructure(ptr, typeof(T));
            }

            return result;
        }

        public static string ToFlexNetVersion(this Version version)
        {
            if (version == null)
            {
                return null;
            }

            // Minor is padded to two digits: version 2.5 gives "2.05" and 10.12 gives "10.12";
            // build and revision are dropped.
            return version.Major + "." + version.Minor.ToString("00");
        }

        public static IntPtr ToPtr<T>(this T t) where T : struct
        {
            // Memory from AllocHGlobal is not released here; the caller owns the returned pointer
            // and must free it with Marshal.FreeHGlobal.
            var ptr = Marshal.AllocHGlobal(Marshal.SizeOf(t));
            Marshal.StructureToPtr(t, ptr, false);

            return ptr;
        }

        /// <summary>
        /// True when the value equals one of the given values.
        /// </summary>
        public static bool IsIn<T>(this T value, params T[] values)
        {
            return values.Contains(value);
        }

        public static List<KeyValuePair<string, string>> DecodeNotice(string notice)
        {
            var features = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrEmpty(notice))
            {
                return features;
            }

            var valBytes = Convert.FromBase64String(notice);
            // Bytes are read with the platform default encoding, not UTF-8.
            var val = Encoding.Default.GetString(valBytes);

            //search for indicator and remove everything till indicator occurence
            var indicatorStart = val.IndexOf(AdditionalInfoConstants.BlockSeparator, StringComparison.Ordinal);
            // Everything up to and including the separator is dropped; with no separator the whole
            // decoded text is parsed as pairs.
            if (indicatorStart > -1)
            {
                indicatorStart = indicatorStart + AdditionalInfoConstants.BlockSeparator.Length;
                var length = val.Count() - indicatorStart;
                val = val.Substring(indicatorStart, length).Trim();
            }

            if (string.IsNullOrWhiteSpace(val))
            {
                return features;
            }

            var parts = val.Split(new[] { AdditionalInfoConstants.PairSeparator }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var part in parts)
            {
                // Since empty entries are removed and exactly two pieces are required, lines such
                // as "a=b=c", "a=" or "=b" are skipped.
                var split = part.Split(new[] { AdditionalInfoConstants.KeyValueSeparator }, StringSplitOptions.RemoveEmptyEntries);
                if (split.Count() == 2)
                {
                    features.Add(new KeyValuePair<string, string>(split[0].Trim(), split[1].Trim()));
                }
            }

            return features;
        }
    }
}
