/*
 * Builds one License per requested feature and one shared FlexNetJob, then points the job at the
 * given licence file or at the default path saved in the registry. Checkout, borrow and return
 * calls go through FlexNetWrapper on that job and write the outcome into each License's State and
 * ErrorMessage. Later calls read that State to choose what to check in or return. Queries about
 * features read configs through a FlexNetConfigHelper that uses the same job. Dispose checks in
 * normal checkouts before freeing the job, so no call may follow it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Common.Licensing.Objects;
using Common.Licensing.Objects.Repositories;

namespace Common.Licensing.Engine
{
    /// <summary>
    /// Holds one licence manager job and one License per feature, and keeps each licence's state
    /// in step with what the licence manager answers.
    /// </summary>
    internal class FlexNetRepository : IDisposable
    {
        #region Fields

        /// <summary>
        /// The one checkout return code treated as "feature not in the licence"; every other
        /// non-zero code is recorded as Failed with Exists.
        /// </summary>
        private const int NoSuchFeatureCode = -5;

        private const string DomainHostIdPrefix = "DOMAIN=";

        /// <summary>
        /// Single-digit days parse too; text such as "permanent" does not match, so AddDate then
        /// adds no entry.
        /// </summary>
        private const string FlexNetDateFormat = "d-MMM-yyyy";

        /// <summary>
        /// Two-digit day, three-letter month and four-digit year, then a colon and 24-hour hours
        /// and minutes; it is formatted with the invariant culture, so the month name does not
        /// depend on the user's culture.
        /// </summary>
        private const string BorrowExpireFormat = "dd-MMM-yyyy:HH:mm";

        private readonly FlexNetJob _flexNetJob;

        private readonly FlexNetConfigHelper _flexNetConfigHelper;

        /// <summary>
        /// Stores the default licence path that the constructor falls back on and that
        /// SetNewDefaultPath replaces.
        /// </summary>
        private readonly ILicenseRepository _licenseRepository = new LicenseRepository();

        #endregion

        #region Properties

        /// <summary>
        /// The Licenses in the order the features were given; GetLicense searches this list, and
        /// every State change is made on these objects.
        /// </summary>
        internal List<License> Features { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// Without a licence location, the saved default path is used.
        /// </summary>
        internal FlexNetRepository(string licenseLocation, IEnumerable<VersionedFeature> features)
        {
            // When licenseLocation is null, the path saved in the registry is used; if that is
            // also null or empty, SetLicenseFile sets no attribute.
            Features = features.Select(f => new License(f)).ToList();
            _flexNetJob = new FlexNetJob();
            _flexNetConfigHelper = new FlexNetConfigHelper(_flexNetJob);

            SetLicenseFile(licenseLocation ?? _licenseRepository.Read());
        }

        #endregion

        #region Methods

        internal void SetNewDefaultPath(string path)
        {
            // The path is saved before it is applied, so a repository created later without a
            // location reads it back; it is applied whether or not the save succeeded.
            _licenseRepository.Save(path);
            SetLicenseFile(path);
        }

        /// <summary>
        /// A test checkout of every feature; the states are left as they are.
        /// </summary>
        internal bool TestFeatures(out Dictionary<Feature, string> errDictionary)
        {
            errDictionary = new Dictionary<Feature, string>();

            foreach (License license in Features)
            {
                // LocalTest only tries the checkout; the License objects are not touched, and only
                // failures add an entry with the job's error text.
                if (Checkout(license, CheckoutBehavior.LocalTest) != 0)
                {
                    errDictionary.Add(license.Feature, GetErrorString());
                }
            }

            return errDictionary.Count == 0;
        }

        /// <summary>
        /// A licence that is already checked out or borrowed is left alone; errMsg is null on
        /// success.
        /// </summary>
        internal bool TryCheckout(Feature feature, out string errMsg)
        {
            License license = GetLicense(feature);
            errMsg = null;

            // Returns true at once, without another native checkout, for a licence that already
            // counts as checked out.
            if (license.CheckedOut)
            {
                return true;
            }

            if (!TryCheckout(license, LicenseState.SuccessfullyCheckedOut))
            {
                errMsg = license.ErrorMessage;
                return false;
            }

            return true;
        }

        internal bool TryCheckout(out Dictionary<Feature, string> errDictionary)
        {
            errDictionary = new Dictionary<Feature, string>();

            // Every feature is tried even after a failure, so the dictionary holds one error per
            // failed feature and the result is true only when it is empty.
            foreach (License license in Features)
            {
                if (!TryCheckout(license.Feature, out string errMsg))
                {
                    errDictionary.Add(license.Feature, errMsg);
                }
            }

            return errDictionary.Count == 0;
        }

        internal void Checkin(Feature feature)
        {
            Checkin(GetLicense(feature));
        }

        internal void Checkin()
        {
            // Only licences in SuccessfullyCheckedOut are released (see the private Checkin);
            // borrowed licences stay borrowed.
            Features.ForEach(Checkin);
        }

        internal bool CanAnyBeBorrowed()
        {
            // Failed and merely existing licences also count as borrowable here.
            return Features.Any(l => l.State != LicenseState.SuccessfullyBorrowed);
        }

        internal bool CanAnyBeBorrowReturned()
        {
            return Features.Any(l => l.State == LicenseState.SuccessfullyBorrowed);
        }

        /// <summary>
        /// Borrows every licence not yet borrowed until the given time; a normal checkout is checked
        /// in first.
        /// </summary>
        internal bool TryBorrow(DateTime expirationDateTime, out Dictionary<Feature, string> errorDictionary)
        {
            errorDictionary = new Dictionary<Feature, string>();
            // The expiry is set once on the job and applies to every checkout below.
            FlexNetWrapper.SetAttribute(_flexNetJob.HandlePtr, (int)JobAttribute.BorrowExpire,
                expirationDateTime.ToString(BorrowExpireFormat, CultureInfo.InvariantCulture));

            foreach (License license in Features.Where(l => l.State != LicenseState.SuccessfullyBorrowed))
            {
                // Checking in first turns a normal checkout into Exists, so it is checked out
                // again as a borrow; other states are unaffected.
                Checkin(license);

                // On failure the licence ends Failed, so a licence that was checked out before is
                // no longer held afterwards.
                if (!TryCheckout(license, LicenseState.SuccessfullyBorrowed))
                {
                    errorDictionary.Add(license.Feature, license.ErrorMessage);
                }
            }

            return errorDictionary.Count == 0;
        }

        internal void BorrowReturn()
        {
            foreach (License license in Features.Where(l => l.State == LicenseState.SuccessfullyBorrowed))
            {
                // The first failed return throws; licences already returned stay Exists and the
                // rest stay SuccessfullyBorrowed.
                if (FlexNetWrapper.BorrowReturn(_flexNetJob.HandlePtr, license.Feature.ToString(), null) != 0)
                {
                    throw new InvalidOperationException(GetErrorString());
                }

                license.State = LicenseState.Exists;
            }
        }

        internal bool AnyCheckedOut()
        {
            return Features.Any(l => l.CheckedOut);
        }

        internal bool AllCheckedOut()
        {
            return Features.All(l => l.CheckedOut);
        }

        internal bool IsCheckedOut(Feature feature)
        {
            return GetLicense(feature).CheckedOut;
        }

        internal bool AnyExists()
        {
            // Each call to Exists lists all configs again, so the configs are read once per
            // feature.
            return Features.Any(l => Exists(l.Feature));
        }

        internal bool Exists(Feature feature)
        {
            string name = GetLicense(feature).Feature.ToString();

            // Only the feature name is compared, not the version, and nothing is checked out.
            return _flexNetConfigHelper.GetAllFeatureConfigs().Any(c => c.Feature == name);
        }

        internal Dictionary<Feature, List<KeyValuePair<string, string>>> GetFeatureInfos()
        {
            return Features.ToDictionary(l => l.Feature, l => GetFeatureInfos(l.Feature));
        }

        /// <summary>
        /// The state, then what the licence says of the feature, its seats and its borrow period,
        /// as far as the licence manager knows them.
        /// </summary>
        internal List<KeyValuePair<string, string>> GetFeatureInfos(Feature feature)
        {
            License license = GetLicense(feature);
            var infos = new List<KeyValuePair<string, string>>();
            // The state always comes first, even when the licence manager reports nothing else.
            infos.Add(new KeyValuePair<string, string>(FeatureInfoConstants.State, license.State.ToString()));

            Config? config = _flexNetConfigHelper.GetConfig(license);
            if (config != null)
            {
                Config c = config.Value;
                // The prefix is matched case-insensitively; for example, a host id "domain=lab"
                // gives a domain licence with Domain "lab", and any other host id gives a server
                // licence.
                if (c.HostId.StartsWith(DomainHostIdPrefix, StringComparison.OrdinalIgnoreCase))
                {
                    infos.Add(new KeyValuePair<string, string>(FeatureInfoConstants.LicenseType, FeatureInfoConstants.LicenseTypeDomain));
                    infos.Add(new KeyValuePair<string, string>(FeatureInfoConstants.Domain, c.HostId.Substring(DomainHostIdPrefix.Length)));
                }
                else
                {
                    infos.Add(new KeyValuePair<string, string>(FeatureInfoConstants.LicenseType, FeatureInfoConstants.LicenseTypeServer));
                }

                // A date that does not match FlexNetDateFormat, such as "permanent", adds no
                // entry.
                AddDate(infos, FeatureInfoConstants.ExpirationDate, c.Date);
                AddDate(infos, FeatureInfoConstants.CreationDate, c.Issued);

                if (!string.IsNullOrEmpty(c.VendorInfo))
                {
                    infos.Add(new KeyValuePair<string, string>(FeatureInfoConstants.VendorInfo, c.VendorInfo));
                }

                // The pairs that Helper.DecodeNotice yields for the notice follow the licence
                // details.
                infos.AddRange(Helper.DecodeNotice(c.Notice));
            }

            FeatureInfo? featureInfo = _flexNetConfigHelper.GetFeatureInfo(license);
            if (featureInfo != null)
            {
                infos.Add(new KeyValuePair<string, string>(FeatureInfoConstants.TotalSeatsCount, featureInfo.Value.TotalSeats.ToString()));
                infos.Add(new KeyValuePair<string, string>(FeatureInfoConstants.UsedSeatsCount, featureInfo.Value.UsedSeats.ToString()));
            }

            BorrowInfo? borrowInfo = _flexNetConfigHelper.GetBorrowInfo(license);
            if (borrowInfo != null)
            {
                // Start and End are seconds after Constants.MinDateTimeFlexNet; for example, Start
                // 3600 is one hour after that base and is printed in the current culture.
                infos.Add(new KeyValuePair<string, string>(FeatureInfoConstants.BorrowStartDate, Constants.MinDateTimeFlexNet.AddSeconds(borrowInfo.Value.Start).ToString()));
                infos.Add(new KeyValuePair<string, string>(FeatureInfoConstants.BorrowEndDate, Constants.MinDateTimeFlexNet.AddSeconds(borrowInfo.Value.End).ToString()));
            }

            return infos;
        }

        /// <summary>
        /// The notice's text before the additional validation block, trimmed; null without a
        /// notice.
        /// </summary>
        internal string GetCompanyInfo(Feature feature)
        {
            Config? config = _flexNetConfigHelper.GetConfig(GetLicense(feature));
            // Returns null both when there is no config and when the notice is empty.
            if (string.IsNullOrEmpty(config?.Notice))
            {
                return null;
            }

            // The notice is Base64 decoded with the system default encoding; text that is not
            // valid Base64 makes FromBase64String throw FormatException.
            string notice = Encoding.Default.GetString(Convert.FromBase64String(config.Value.Notice));
            int separatorIndex = notice.IndexOf(AdditionalInfoConstants.BlockSeparator, StringComparison.Ordinal);

            // Without a separator the whole notice is used; for example, "  Name  " followed by
            // the separator and more text gives "Name".
            return (separatorIndex < 0 ? notice : notice.Substring(0, separatorIndex)).Trim();
        }

        internal Dictionary<Feature, string> GetCompanyInfos()
        {
            return Features.ToDictionary(l => l.Feature, l => GetCompanyInfo(l.Feature));
        }

        internal LicenseState GetFeatureState(Feature feature)
        {
            return GetLicense(feature).State;
        }

        internal Dictionary<Feature, LicenseState> GetFeatureStates()
        {
            return Features.ToDictionary(l => l.Feature, l => l.State);
        }

        public void Dispose()
        {
            // Normal checkouts are released before the job is freed; borrowed licences are not
            // returned here.
            Checkin();
            _flexNetJob.Dispose();
        }

        private License GetLicense(Feature feature)
        {
            // Takes the first matching licence; an unknown feature throws instead of giving null,
            // so callers never check for null.
            License license = Features.FirstOrDefault(l => l.Feature == feature);
            if (license == null)
            {
                throw new ArgumentException($@"The feature '{feature}' is not handled by this repository.", nameof(feature));
            }

            return license;
        }

        private void SetLicenseFile(string path)
        {
            // A null or empty path leaves the job's licence file attribute unset.
            if (!string.IsNullOrEmpty(path))
            {
                FlexNetWrapper.SetAttribute(_flexNetJob.HandlePtr, (int)JobAttribute.LicenseFile, path);
            }
        }

        private int Checkout(License license, CheckoutBehavior behavior)
        {
            // Always asks for one licence of the requested version with no duplicate grouping; the
            // native code is returned as is, with 0 meaning success.
            return FlexNetWrapper.Checkout(_flexNetJob.HandlePtr, license.Feature.ToString(), license.Version.ToFlexNetVersion(), 1,
                (int)behavior, _flexNetJob.VendorCodePtr, (int)DuplicateOptions.DupNone);
        }

        /// <summary>
        /// On failure the state is Failed with NotExists when the licence lacks the feature, else
        /// with Exists, and the error text is kept.
        /// </summary>
        private bool TryCheckout(License license, LicenseState successState)
        {
            int code = Checkout(license, CheckoutBehavior.NoWait);
            if (code == 0)
            {
                license.State = successState;
                license.ErrorMessage = null;
                return true;
            }

            // Both flags are stored together; for example, code -5 gives Failed | NotExists, and
            // any other non-zero code gives Failed | Exists.
            license.State = LicenseState.Failed | (code == NoSuchFeatureCode ? LicenseState.NotExists : LicenseState.Exists);
            // The job's error text is read right after the failing call, before another call on
            // the same job can replace it.
            license.ErrorMessage = GetErrorString();
            return false;
        }

        private void Checkin(License license)
        {
            // Borrowed, failed and existing licences are skipped, so only normal checkouts are
            // released.
            if (license.State != LicenseState.SuccessfullyCheckedOut)
            {
                return;
            }

            FlexNetWrapper.Checkin(_flexNetJob.HandlePtr, license.Feature.ToString(), 0);
            license.State = LicenseState.Exists;
        }

        private string GetErrorString()
        {
            // Copies the job's native error text into a managed string; the native buffer is not
            // freed here.
            return Marshal.PtrToStringAnsi(FlexNetWrapper.GetErrorString(_flexNetJob.HandlePtr));
        }

        private static void AddDate(List<KeyValuePair<string, string>> infos, string key, string flexNetDate)
        {
            // Parsing uses the invariant culture, and the date is added in the current culture's
            // long date pattern ("D").
            if (DateTime.TryParseExact(flexNetDate, FlexNetDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
            {
                infos.Add(new KeyValuePair<string, string>(key, date.ToString("D")));
            }
        }

        #endregion
    }
}
