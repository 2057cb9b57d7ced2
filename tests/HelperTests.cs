/*
 * Checks the helper extensions: Base64 notice text is decoded into key/value pairs, versions are
 * formatted, and structs are marshalled to unmanaged memory and back, each also on empty or null
 * input.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Common.Licensing.Engine;
using Common.Licensing.Objects;
using Xunit;

namespace Common.Licensing.Tests
{
    public class HelperTests
    {
        private static string Base64(string text)
        {
            return Convert.ToBase64String(Encoding.Default.GetBytes(text));
        }

        [Fact]
        public void DecodeNoticeKeepsWellFormedPairsAfterTheSeparator()
        {
            // Only text after the separator counts: entries are trimmed, and lines with no '=', an
            // empty key or two '=' add nothing, nor does the P/Q text joined by a bare LF.
            string notice = Base64("Acme Ltd. K=ignored\r\n" + AdditionalInfoConstants.BlockSeparator
                + "\r\n A = 1 \r\nno pair\r\n=empty\r\nB=1=2\r\nP=x\r\nP=y\nQ=z");

            Assert.Equal(new[]
            {
                new KeyValuePair<string, string>("A", "1"),
                new KeyValuePair<string, string>("P", "x"),
            }, Helper.DecodeNotice(notice));
            // With no separator, the whole text is parsed as pairs.
            Assert.Equal(new[] { new KeyValuePair<string, string>("K", "V") }, Helper.DecodeNotice(Base64("K=V")));
            Assert.Empty(Helper.DecodeNotice(string.Empty));
            Assert.Empty(Helper.DecodeNotice(Base64(AdditionalInfoConstants.BlockSeparator + " ")));
        }

        [Fact]
        public void ToFlexNetVersionPadsTheMinor()
        {
            // The minor part is padded to two digits, so 3.5 gives "3.05".
            Assert.Equal("3.05", new Version(3, 5).ToFlexNetVersion());
            Assert.Null(((Version)null).ToFlexNetVersion());
        }

        [Fact]
        public void ToPtrAndToStructRoundTrip()
        {
            IntPtr ptr = new LmHandle { Type = 7 }.ToPtr();
            try
            {
                Assert.Equal(7, ptr.ToStruct<LmHandle>().Value.Type);
            }
            finally
            {
                // The memory from ToPtr is released here by the test, even if the assertion fails.
                Marshal.FreeHGlobal(ptr);
            }

            Assert.Null(IntPtr.Zero.ToStruct<LmHandle>());
        }
    }
}
