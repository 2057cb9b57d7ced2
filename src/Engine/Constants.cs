/*
 * Shared sizes and a base date for the licensing engine. MinDateTimeFlexNet is a static readonly
 * field rather than a const because C# does not allow DateTime constants.
 */
using System;

namespace Common.Licensing.Engine
{
    internal static class Constants
    {
        internal const int MaxLongNameSize = 1024;
        internal const int MaxFeatureLen = 30;
        internal const int ExtraInternalFeatureNameLen = 500;
        internal const int MaxVerLen = 10;
        internal const int MaxDaemonName = 10;
        internal const int MaxVendorName = 10;
        internal const int DateLen = 11;
        internal const int MaxCryptLen = 20;
        internal const int PhpNextConfSize = 17;
        internal const int MaxHostIdLen = 1033;
        internal const int EtherLen = 6;
        internal const int HostIdInternetLen = 4;
        internal static readonly DateTime MinDateTimeFlexNet = new DateTime(1970, 1, 1);
    }
}
