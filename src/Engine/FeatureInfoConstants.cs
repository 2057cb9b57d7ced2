/*
 * Keys and values naming entries in the enhanced checkout information; LicenseController looks up
 * the two date keys below to read dates.
 */
namespace Common.Licensing.Engine
{
    public static class FeatureInfoConstants
    {
        // enhanced checkout information constants
        public const string State = "State";
        public const string LicenseType = "LicenseType";
        public const string LicenseTypeServer = "Server License";
        public const string LicenseTypeDomain = "Domain License";
        /// <summary>
        /// Values under the expiration and creation keys are parsed by LicenseController with the
        /// current culture's long date pattern "D".
        /// </summary>
        public const string ExpirationDate = "Expiration date";
        public const string CreationDate = "Creation date";
        public const string Domain = "Domain";
        public const string VendorInfo = "VendorInfo";
        public const string BorrowStartDate = "Borrow Starts";
        public const string BorrowEndDate = "Borrow Ends";
        public const string TotalSeatsCount = "Total seats count";
        public const string UsedSeatsCount = "Used seats count";
    }
}
