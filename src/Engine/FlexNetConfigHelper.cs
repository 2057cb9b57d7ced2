/*
 * Reads license configuration from an open FlexNetJob through FlexNetWrapper native calls and
 * marshals the returned pointers with Helper.ToStruct. Each lookup first rejects a disposed job
 * and then passes the job's HandlePtr. Failed lookups return null or an empty list rather than
 * throwing.
 */
using System;
using System.Collections.Generic;
using Common.Licensing.Objects;

namespace Common.Licensing.Engine
{
    internal class FlexNetConfigHelper
    {
        internal const string VendorName = "alvelia";
        private const int FeatureInfoAttribute = (int)JobAttribute.FeatureInfo;
        private const int BorrowStatAttribute = (int)JobAttribute.BorrowStat;
        private readonly FlexNetJob _flexNetJob;

        internal FlexNetConfigHelper(FlexNetJob flexNetJob)
        {
            if (flexNetJob == null)
            {
                throw new ArgumentNullException("flexNetJob", "FlexNet job must not be null.");
            }

            _flexNetJob = flexNetJob;
        }

        /// <summary>
        /// The checkedOut flag selects GetAuthConfig over GetConfig, and the feature is passed by
        /// its ToString name. A null result from the first call triggers exactly one identical
        /// retry, and the second result is returned as is.
        /// </summary>
        internal Config? GetConfig(Feature feature, bool checkedOut)
        {
            if (_flexNetJob.IsDisposed)
            {
                throw new InvalidOperationException("FlexNet job has been disposed.");
            }

            Func<FlexNetJob, string, IntPtr> getLicenseConfig =
                (job, s) => checkedOut ? FlexNetWrapper.GetAuthConfig(job.HandlePtr, s) : FlexNetWrapper.GetConfig(job.HandlePtr, s);

            Config? config = Helper.ToStruct<Config>(getLicenseConfig(_flexNetJob, feature.ToString()));

            if (config != null)
            {
                return config;
            }
            
            return Helper.ToStruct<Config>(getLicenseConfig(_flexNetJob, feature.ToString()));
        }
      
        internal Config? GetConfig(License license)
        {
            return GetConfig(license.Feature, license.CheckedOut);
        }

        internal unsafe IList<Config> GetAllFeatureConfigs()
        {
            if (_flexNetJob.IsDisposed)
            {
                throw new InvalidOperationException("FlexNet job has been disposed.");
            }

            List<Config> list = new List<Config>();

            void* nullPtr = IntPtr.Zero.ToPointer();

            // GetFeatureList returns a null-terminated array of feature name strings. It is
            // requested a second time if the first call yields null, and a second null gives an
            // empty list.
            char** ret = FlexNetWrapper.GetFeatureList(_flexNetJob.HandlePtr);

            if (ret == nullPtr)
            {
                ret = FlexNetWrapper.GetFeatureList(_flexNetJob.HandlePtr);
            }

            if (ret == nullPtr)
            {
                return list;
            }

            while (*ret != nullPtr)
            {
                void* ptr = nullPtr;

                // ptr is a per-name cursor that GetNextFeature advances through its address, so
                // one name can yield several configurations until the call returns null.
                void* nextPtr = FlexNetWrapper.GetNextFeature(_flexNetJob.HandlePtr, *ret, &ptr);

                while (nextPtr != nullPtr)
                {
                    Config? next = Helper.ToStruct<Config>(new IntPtr(nextPtr));

                    // Only configurations whose Daemon equals VendorName are kept; entries that
                    // fail to marshal are skipped.
                    if (next != null && VendorName.Equals(next.Value.Daemon))
                    {
                        list.Add(next.Value);
                    }

                    nextPtr = FlexNetWrapper.GetNextFeature(_flexNetJob.HandlePtr, *ret, &ptr);
                }

                ret++;
            }

            return list;
        }

        internal FeatureInfo? GetFeatureInfo(License license)
        {
            if (_flexNetJob.IsDisposed)
            {
                throw new InvalidOperationException("FlexNet job has been disposed.");
            }

            // ConfigPtr is set before the attribute call, which fills the rest of info for that
            // configuration; any nonzero status means no info.
            FeatureInfo info = new FeatureInfo
            {
                ConfigPtr = FlexNetWrapper.GetConfig(_flexNetJob.HandlePtr, license.Feature.ToString())
            };

            if (FlexNetWrapper.GetJobAttributes(_flexNetJob.HandlePtr, FeatureInfoAttribute, ref info) != 0)
            {
                return null;
            }

            return info;
        }

        internal BorrowInfo? GetBorrowInfo(License license)
        {
            if (_flexNetJob.IsDisposed)
            {
                throw new InvalidOperationException("FlexNet job has been disposed.");
            }

            IntPtr ptr = IntPtr.Zero;

            // BorrowStat yields the head of a linked list of borrow records. The loop follows Next
            // until a record's Feature matches the license's feature name, the list ends, or a
            // record cannot be marshaled.
            if (FlexNetWrapper.GetJobAttributes(_flexNetJob.HandlePtr, BorrowStatAttribute, ref ptr) != 0)
            {
                return null;
            }

            while (ptr != IntPtr.Zero)
            {
                BorrowInfo? borrowInfo = Helper.ToStruct<BorrowInfo>(ptr);

                if (borrowInfo == null)
                {
                    break;
                }

                if (borrowInfo.Value.Feature.Equals(license.Feature.ToString()))
                {
                    return borrowInfo;
                }

                ptr = borrowInfo.Value.Next;
            }

            return null;
        }
    }
}
