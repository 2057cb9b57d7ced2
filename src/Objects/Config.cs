namespace Common.Licensing.Objects
{
    using System.Runtime.InteropServices;
    using Common.Licensing.Engine;

    /// <summary>
    /// One feature line of the licence as the licence manager returns it; the layout must match
    /// the native structure field for field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct Config
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.MaxFeatureLen + 1)] public string Feature;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.MaxVerLen + 1)] public string Version;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.MaxDaemonName + 1)] public string Daemon;
        /// <summary>
        /// The expiry date as written in the licence, such as "31-dec-2027" or "permanent".
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.DateLen + 1)] public string Date;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.DateLen + 1)] public string Issued;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.MaxHostIdLen + 1)] public string HostId;
        [MarshalAs(UnmanagedType.LPStr)] public string VendorInfo;
        /// <summary>
        /// Base64 text, read by Helper.DecodeNotice.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)] public string Notice;
    }
}
