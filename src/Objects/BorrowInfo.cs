namespace Common.Licensing.Objects
{
    using System;
    using System.Runtime.InteropServices;
    using Common.Licensing.Engine;

    /// <summary>
    /// One entry of the licence manager's list of borrowed features; Start and End are seconds
    /// after Constants.MinDateTimeFlexNet, and Next is zero at the end of the list.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct BorrowInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.MaxFeatureLen + 1)] public string Feature;
        public int Start;
        public int End;
        public IntPtr Next;
    }
}
