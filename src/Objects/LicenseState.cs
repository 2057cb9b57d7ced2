/*
 * Reports license check outcomes as bit flags, with each member a distinct power of two so several
 * can be combined, e.g. Exists | SuccessfullyCheckedOut is 5.
 */
namespace Common.Licensing.Objects
{
    using System;
    using System.ComponentModel;

    [Flags]
    public enum LicenseState
    {
        /// <summary>
        /// No member has value 0, so default(LicenseState) names no state.
        /// </summary>
        [Description("Feature exists")] Exists = 1,
        [Description("Feature does not exist")] NotExists = 2,
        [Description("Feature successfully checked out")] SuccessfullyCheckedOut = 4,
        [Description("Feature successfully borrowed")] SuccessfullyBorrowed = 8,
        [Description("Failure occured")] Failed = 16,
        [Description("Domain validation failed")] DomainValidationFailed = 32,
        [Description("Version validation failed")] VersionValidationFailed = 64,
        [Description("Custom validation failed")] CustomValidationFailed = 128
    }
}
