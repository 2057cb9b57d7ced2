/*
 * Writes licence files to unique temp paths and builds their FEATURE and NOTICE text; each
 * instance owns one file and deletes it on dispose.
 */
using System;
using System.IO;
using System.Text;
using Common.Licensing.Engine;
using Common.Licensing.Objects;

namespace Common.Licensing.Tests
{
    /// <summary>
    /// A licence file in the temp folder, in the form the FlexNet stand-in reads.
    /// </summary>
    internal sealed class LicenseFile : IDisposable
    {
        public string Path { get; } = System.IO.Path.GetTempFileName();

        public LicenseFile(params string[] lines)
        {
            File.WriteAllLines(Path, lines);
        }

        public static string Line(Feature feature, string expiry = "31-dec-2027", string keys = "")
        {
            // The fields are the feature name, the vendor, version 1.0, the expiry, a licence
            // count of 1, then any extra keys.
            return $"FEATURE {feature} {FlexNetConfigHelper.VendorName} 1.0 {expiry} 1 {keys}";
        }

        public static string Notice(string text)
        {
            // Encoded with Encoding.Default, the same encoding the helper tests use.
            return "NOTICE=" + Convert.ToBase64String(Encoding.Default.GetBytes(text));
        }

        public void Dispose()
        {
            File.Delete(Path);
        }
    }
}
