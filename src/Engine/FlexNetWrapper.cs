using System;
using System.Runtime.InteropServices;
using Common.Licensing.Objects;

namespace Common.Licensing.Engine
{
    /// <summary>
    /// Declarations of the FlexNet client library's functions; strings are passed as ANSI.
    /// </summary>
    internal static unsafe class FlexNetWrapper
    {
        private const string LibraryName = "lmgr11.dll";

        [DllImport(LibraryName, EntryPoint = "lc_new_job", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int NewJob(IntPtr oldJob, IntPtr keyGenerator, IntPtr vendorCode, out IntPtr newJob);

        [DllImport(LibraryName, EntryPoint = "lc_free_job", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void FreeJob(IntPtr job);

        [DllImport(LibraryName, EntryPoint = "lc_set_attr", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int SetAttribute(IntPtr job, int attribute, string value);

        [DllImport(LibraryName, EntryPoint = "lc_get_config", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GetConfig(IntPtr job, string feature);

        /// <summary>
        /// The config of the licence that is checked out for the feature, or zero.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "lc_auth_data", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GetAuthConfig(IntPtr job, string feature);

        /// <summary>
        /// A null-terminated array of the feature names in the licence; the job owns it.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "lc_feat_list", CallingConvention = CallingConvention.Cdecl)]
        internal static extern char** GetFeatureList(IntPtr job, int flags = 0, IntPtr duplicateAction = default(IntPtr));

        /// <summary>
        /// The next config of the feature after *position, which it moves on; null at the end.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "lc_next_conf", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void* GetNextFeature(IntPtr job, char* feature, void** position);

        [DllImport(LibraryName, EntryPoint = "lc_checkout", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int Checkout(IntPtr job, string feature, string version, int licenseCount, int flag, IntPtr vendorCode, int duplicateGroup);

        [DllImport(LibraryName, EntryPoint = "lc_checkin", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void Checkin(IntPtr job, string feature, int keepConnection);

        [DllImport(LibraryName, EntryPoint = "lc_errstring", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GetErrorString(IntPtr job);

        [DllImport(LibraryName, EntryPoint = "lc_get_attr", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GetJobAttributes(IntPtr job, int attribute, ref FeatureInfo value);

        [DllImport(LibraryName, EntryPoint = "lc_get_attr", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GetJobAttributes(IntPtr job, int attribute, ref IntPtr value);

        [DllImport(LibraryName, EntryPoint = "lc_borrow_return", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int BorrowReturn(IntPtr job, string feature, string display);
    }
}
