namespace Common.Licensing.Objects
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Seat counts of a feature; ConfigPtr must point at the feature's config before the call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct FeatureInfo
    {
        public IntPtr ConfigPtr;
        public int TotalSeats;
        public int UsedSeats;
    }
}
