/*
 * Allocates a vendor code block in unmanaged memory and creates one licence manager job with it,
 * keeping both pointers for later calls; Dispose frees the job and then the block.
 */
using System;
using System.Runtime.InteropServices;
using Common.Licensing.Objects;

namespace Common.Licensing.Engine
{
    /// <summary>
    /// One licence manager job with its vendor code block; Dispose frees both.
    /// </summary>
    internal class FlexNetJob : IDisposable
    {
        internal IntPtr HandlePtr { get; }

        internal IntPtr VendorCodePtr { get; }

        internal bool IsDisposed { get; private set; }

        internal FlexNetJob()
        {
            VendorCodePtr = new Vendorcode().ToPtr();
            FlexNetWrapper.NewJob(IntPtr.Zero, IntPtr.Zero, VendorCodePtr, out IntPtr handlePtr);
            HandlePtr = handlePtr;
        }

        public void Dispose()
        {
            // A second Dispose returns here, so the job and the block are not freed twice.
            if (IsDisposed)
            {
                return;
            }

            FlexNetWrapper.FreeJob(HandlePtr);
            Marshal.FreeHGlobal(VendorCodePtr);
            IsDisposed = true;
        }
    }
}
