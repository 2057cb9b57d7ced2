/*
 * Facade over one FlexNetRepository holding the requested features. Checkout, checkin, borrow,
 * state and info calls pass straight to that repository. The controller adds argument checks, plus
 * project and evaluation validation and date parsing built on the key/value feature infos. Dispose
 * releases the repository once, and repeated calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Common.Licensing.Objects;


namespace Common.Licensing.Engine
{
    internal class LicenseController : IDisposable
    {
        #region Fields

        /// <summary>
        /// Created once in the constructor, shared by every method and disposed in Dispose.
        /// </summary>
        private readonly FlexNetRepository _flexNetRepository;

        private bool _isDisposed;

        #endregion

        #region Properties

        public bool DemoMode
        {
            get
            {
                // Demo mode means no feature is currently checked out; one checked-out feature is
                // enough to leave it.
                return !_flexNetRepository.AnyCheckedOut();
            }
        }

        /// <summary>
        /// The licences of the features this controller was made for, in their given order.
        /// </summary>
        public IEnumerable<License> Features
        {
            get
            {
                return _flexNetRepository.Features;
            }
        }

        #endregion

        #region Constructor

        public LicenseController(params VersionedFeature[] features)
             : this(null, features)
        {
        }

        public LicenseController(string licenseLocation, params VersionedFeature[] features)
        {
            Guard(features);

            // Guard runs first, so the repository is only built for a non-empty list of distinct
            // features that all have versions.
            _flexNetRepository = new FlexNetRepository(licenseLocation, features);
        }

        #endregion

        #region Methods

        private static void Guard(params VersionedFeature[] features)
        {
            if (features == null || features.Length == 0)
            {
                throw new ArgumentNullException(nameof(features), "Features params must not be null or empty.");
            }

            // Distinct compares Feature values, so two entries of the same feature with different
            // versions also fail here.
            var differentFeatureCount = features.Select(f => f.Feature).Distinct().Count();
            if (differentFeatureCount != features.Count())
            {
                throw new ArgumentNullException(nameof(features), "At least one feature is defined more than once.");
            }

            if (features.Any(f => f.Version == null))
            {
                throw new ArgumentNullException(nameof(features), "At least one version instance of a feature is null.");
            }
        }

        public void SetDefaultPath(string path)
        {
            _flexNetRepository.SetNewDefaultPath(path);
        }

        public bool TestFeatures(out Dictionary<Feature, string> errDictionary)
        {
            return _flexNetRepository.TestFeatures(out errDictionary);
        }

        public void TryCheckOut()
        {
            // The per-feature error messages are discarded.
            _flexNetRepository.TryCheckout(out _);
        }

        public void TryCheckOut(out Dictionary<Feature, string> errDictionary)
        {
            _flexNetRepository.TryCheckout(out errDictionary);
        }

        public void TryCheckOut(Feature feature, out string errMsg)
        {
            _flexNetRepository.TryCheckout(feature, out errMsg);
        }

        public void CheckIn()
        {
            _flexNetRepository.Checkin();
        }

        public void CheckIn(Feature feature)
        {
            _flexNetRepository.Checkin(feature);
        }

        public bool CanBorrow()
        {
            return _flexNetRepository.CanAnyBeBorrowed();
        }

        public bool CanBorrowReturn()
        {
            return _flexNetRepository.CanAnyBeBorrowReturned();
        }

        public bool TryBorrow(DateTime expirationDateTime, out Dictionary<Feature, string> errorDictionary)
        {
            return _flexNetRepository.TryBorrow(expirationDateTime, out errorDictionary);
        }

        public void BorrowReturn()
        {
            _flexNetRepository.BorrowReturn();
        }

        public bool IsAnyCheckedOut()
        {
            return _flexNetRepository.AnyCheckedOut();
        }

        public bool IsCheckedOut()
        {
            return _flexNetRepository.AllCheckedOut();
        }

        public bool IsCheckedOut(Feature feature)
        {
            return _flexNetRepository.IsCheckedOut(feature);
        }

        public bool ExistsAny()
        {
            return _flexNetRepository.AnyExists();
        }

        public bool Exists(Feature feature)
        {
            return _flexNetRepository.Exists(feature);
        }

        public Dictionary<Feature, List<KeyValuePair<string, string>>> GetFeatureInfos()
        {
            return _flexNetRepository.GetFeatureInfos();
        }

        public List<KeyValuePair<string, string>> GetFeatureInfos(Feature feature)
        {
            return _flexNetRepository.GetFeatureInfos(feature);
        }

        public Dictionary<Feature, List<string>> GetFeatureProjects()
        {
            return _flexNetRepository.Features.ToDictionary(f => f.Feature, f => GetFeatureProjects(f.Feature));
        }

        public List<string> GetFeatureProjects(Feature feature)
        {
            // Collects every ProjectName value, matching the key ignoring case, so one feature can
            // allow several projects; a feature without such pairs gives an empty list.
            return GetFeatureInfos(feature)
               .Where(p => string.Equals(p.Key, AdditionalInfoConstants.ProjectKey, StringComparison.OrdinalIgnoreCase))
               .Select(p => p.Value)
               .ToList();
        }

        public void ValidateProject(string projectName)
        {
            // Passes when at least one feature allows any project or lists the name ignoring case;
            // the exception is thrown only when every feature fails. Example: projects {"A"} and
            // {"B"} with name "b" pass through the second feature.
            if (!GetFeatureProjects().Any(f => IsAnyProject(f.Key) || f.Value.Any(p => string.Equals(p, projectName, StringComparison.OrdinalIgnoreCase))))
            {
                throw new ProjectValidationException(projectName);
            }
        }

        public void ValidateProject(Feature feature, string projectName)
        {
            // A feature with AnyProject=true accepts every project name without consulting its
            // ProjectName entries.
            if (IsAnyProject(feature))
            {
                return;
            }

            if (!GetFeatureProjects(feature).Any(p => string.Equals(p, projectName, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ProjectValidationException(projectName, feature);
            }
        }

        /// <summary>
        /// A missing or unparsable AnyProject value counts as false, since TryParse leaves isAnyProject false.
        /// </summary>
        private bool IsAnyProject(Feature feature)
        {
            // Unlike the ProjectName lookup, the AnyProject key is matched case-sensitively; a
            // missing key yields a default pair whose null Value makes TryParse fail.
            var anyProject = GetFeatureInfos(feature).FirstOrDefault(f => f.Key == AdditionalInfoConstants.AnyProjectKey);
            bool.TryParse(anyProject.Value, out var isAnyProject);

            return isAnyProject;
        }

        public bool IsEvaluation()
        {
            // True when any feature in the infos is both checked out and marked IsEvaluation=true.
            return GetFeatureInfos().Any(f => IsEvaluation(f.Key));
        }

        public bool IsEvaluation(Feature feature)
        {
            // A feature that is not checked out returns false before its infos are read, so the
            // evaluation flag is only consulted for a held license.
            if (!IsCheckedOut(feature))
            {
                return false;
            }

            var evaluation = GetFeatureInfos(feature).FirstOrDefault(f => f.Key == AdditionalInfoConstants.EvaluationKey);
            bool.TryParse(evaluation.Value, out var isEvaluation);

            return isEvaluation;
        }

        public DateTime? GetExpirationDate(Feature feature)
        {
            return GetDateFromInfo(feature, FeatureInfoConstants.ExpirationDate);
        }

        public DateTime? GetCreationDate(Feature feature)
        {
            return GetDateFromInfo(feature, FeatureInfoConstants.CreationDate);
        }

        public LicenseState GetFeatureState(Feature feature)
        {
            return _flexNetRepository.GetFeatureState(feature);
        }

        public Dictionary<Feature, LicenseState> GetFeatureStates()
        {
            return _flexNetRepository.GetFeatureStates();
        }

        public string GetCompanyInfo(Feature feature)
        {
            return _flexNetRepository.GetCompanyInfo(feature);
        }

        public Dictionary<Feature, string> GetCompanyInfos()
        {
            return _flexNetRepository.GetCompanyInfos();
        }

        public void Dispose()
        {
            // Prevents disposing the repository a second time.
            if (_isDisposed)
            {
                return;
            }

            _flexNetRepository.Dispose();

            _isDisposed = true;
        }

        private DateTime? GetDateFromInfo(Feature feature, string name)
        {
            var info = GetFeatureInfos(feature);

            // The key match is exact and case-sensitive, and the first matching pair wins; a
            // missing key gives a null value.
            var dateValue = info.FirstOrDefault(pair => pair.Key == name).Value;
            if (string.IsNullOrWhiteSpace(dateValue))
            {
                return null;
            }

            // Only the current culture's long date pattern is accepted; a short date or a value
            // with a time part fails and yields null.
            if (!DateTime.TryParseExact(dateValue, "D", DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out var result))
            {
                return null;
            }

            // Dates earlier than Constants.MinDateTimeFlexNet are treated as absent and return
            // null.
            if (result < Constants.MinDateTimeFlexNet)
            {
                return null;
            }

            return result;
        }

        #endregion
    }
}
