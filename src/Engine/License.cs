/*
 * Tracks one versioned feature and its checkout state; a new instance starts in Exists and counts
 * as checked out only while its state is SuccessfullyCheckedOut or SuccessfullyBorrowed.
 */
using System;
using Common.Licensing.Objects;

namespace Common.Licensing.Engine
{
    internal class License
    {
        internal VersionedFeature VersionedFeature { get; }

        internal LicenseState State { get; set; }

        internal string ErrorMessage { get; set; }

        internal bool CheckedOut => State.IsIn(LicenseState.SuccessfullyCheckedOut, LicenseState.SuccessfullyBorrowed);

        internal Feature Feature => VersionedFeature.Feature;

        internal Version Version => VersionedFeature.Version;

        internal License(VersionedFeature versionedFeature)
        {
            // A null version is rejected up front, so Version is never null after construction.
            if (versionedFeature.Version == null)
            {
                throw new ArgumentNullException(nameof(versionedFeature), "Version must not be null.");
            }

            VersionedFeature = versionedFeature;
            State = LicenseState.Exists;
        }
    }
}
