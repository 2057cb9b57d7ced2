/*
 * Runs LicenseController against temporary licence files. Each test writes FEATURE lines and
 * builds a controller for a feature set at version 1.0. It then checks existence, dates, notice
 * data and projects, followed by the checkout, test, check-in and dispose paths. A feature that is
 * registered but absent from the file reads as not existing, while an unregistered feature throws.
 * The last test changes a stored default path and cleans it up in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Licensing.Engine;
using Common.Licensing.Objects;
using Common.Licensing.Objects.Repositories;
using Xunit;

namespace Common.Licensing.Tests
{
    public class LicenseControllerTests
    {
        private const Feature Api = Feature.UPV_API;

        private const Feature WorkCard = Feature.UPV_WorkCard;

        private static readonly Version Version = new Version(1, 0);

        /// <summary>
        /// This notice holds a company line, the separator, two project entries and the evaluation
        /// flag, and several tests pair it with different feature sets.
        /// </summary>
        private static readonly string ProjectNotice = LicenseFile.Notice("Acme Ltd.\r\n" + AdditionalInfoConstants.BlockSeparator
            + "\r\n" + AdditionalInfoConstants.ProjectKey + "=Plant A\r\n" + AdditionalInfoConstants.ProjectKey + "=Plant B\r\n"
            + AdditionalInfoConstants.EvaluationKey + "=True");

        private static LicenseController Controller(string path, params Feature[] features)
        {
            return new LicenseController(path, features.Select(f => new VersionedFeature(f, Version)).ToArray());
        }

        private static KeyValuePair<string, string> Pair(string key, string value)
        {
            return new KeyValuePair<string, string>(key, value);
        }

        [Fact]
        public void GuardRejectsEmptyDuplicateAndNullVersionLists()
        {
            // No features, a repeated feature and a null version all raise ArgumentNullException,
            // including the duplicate case.
            Assert.Throws<ArgumentNullException>(() => new LicenseController("x"));
            Assert.Throws<ArgumentNullException>(() => Controller("x", Api, Api));
            Assert.Throws<ArgumentNullException>(() => new LicenseController("x", new VersionedFeature(Api, null)));
        }

        [Fact]
        public void ExistsAnswersFromTheLicenceFile()
        {
            // The comment line is ignored, and WorkCard is registered with the controller but
            // absent from the file.
            using (var file = new LicenseFile("# comment", LicenseFile.Line(Api)))
            using (var controller = Controller(file.Path, Api, WorkCard))
            using (var withoutFile = Controller(file.Path + ".missing", Api))
            {
                Assert.True(controller.Exists(Api));
                Assert.False(controller.Exists(WorkCard));
                Assert.True(controller.ExistsAny());
                // A missing file means nothing exists, rather than an exception.
                Assert.False(withoutFile.Exists(Api));
                Assert.False(withoutFile.ExistsAny());
                // A feature the controller was not built with throws, unlike one that is
                // registered but unlicensed.
                Assert.Throws<ArgumentException>(() => controller.Exists(Feature.UPV_VRExport));
            }
        }

        [Fact]
        public void FeatureInfosCarryTheLicenceLine()
        {
            // The second line has a permanent expiry and a domain HOSTID, which gives a null
            // expiration and a domain licence type; the first has no HOSTID and is typed as
            // server.
            using (var file = new LicenseFile(
                LicenseFile.Line(Api, "31-dec-2027", "VENDOR_STRING=\"Acme site\" ISSUED=1-mar-2026 " + ProjectNotice),
                LicenseFile.Line(WorkCard, "permanent", "HOSTID=DOMAIN=acme")))
            using (var controller = Controller(file.Path, Api, WorkCard))
            {
                List<KeyValuePair<string, string>> infos = controller.GetFeatureInfos(Api);

                Assert.Equal(new DateTime(2027, 12, 31), controller.GetExpirationDate(Api));
                Assert.Equal(new DateTime(2026, 3, 1), controller.GetCreationDate(Api));
                Assert.Null(controller.GetExpirationDate(WorkCard));
                Assert.Contains(Pair(FeatureInfoConstants.State, LicenseState.Exists.ToString()), infos);
                Assert.Contains(Pair(FeatureInfoConstants.LicenseType, FeatureInfoConstants.LicenseTypeServer), infos);
                Assert.Contains(Pair(FeatureInfoConstants.VendorInfo, "Acme site"), infos);
                // Project entries from the encoded notice land in the same info list as the line's
                // own fields, and the quoted VENDOR_STRING appears without its quotes.
                Assert.Contains(Pair(AdditionalInfoConstants.ProjectKey, "Plant B"), infos);
                // The parameterless overload returns infos for every registered feature, keyed by
                // feature.
                Assert.Contains(Pair(FeatureInfoConstants.LicenseType, FeatureInfoConstants.LicenseTypeDomain), controller.GetFeatureInfos()[WorkCard]);
                Assert.Contains(Pair(FeatureInfoConstants.Domain, "acme"), controller.GetFeatureInfos(WorkCard));
            }
        }

        [Fact]
        public void CompanyInfoIsTheNoticeTextBeforeTheSeparator()
        {
            using (var file = new LicenseFile(LicenseFile.Line(Api, keys: ProjectNotice), LicenseFile.Line(WorkCard)))
            using (var controller = Controller(file.Path, Api, WorkCard))
            {
                // Company info is the notice text before the separator with the line break
                // removed; a feature without a notice gives null.
                Assert.Equal("Acme Ltd.", controller.GetCompanyInfo(Api));
                Assert.Null(controller.GetCompanyInfos()[WorkCard]);
            }
        }

        [Fact]
        public void ValidateProjectChecksTheNoticeProjects()
        {
            // The any-project key makes validation accept any project name.
            string anyProjectNotice = LicenseFile.Notice(AdditionalInfoConstants.AnyProjectKey + "=True");
            using (var file = new LicenseFile(LicenseFile.Line(Api, keys: ProjectNotice), LicenseFile.Line(WorkCard)))
            using (var anyFile = new LicenseFile(LicenseFile.Line(WorkCard, keys: anyProjectNotice)))
            using (var controller = Controller(file.Path, Api, WorkCard))
            using (var anyController = Controller(anyFile.Path, WorkCard))
            {
                // Names match case-insensitively, and the overload without a feature passes here
                // even though WorkCard lists no projects.
                controller.ValidateProject("plant a");
                controller.ValidateProject(Api, "PLANT B");
                anyController.ValidateProject("Elsewhere");
                anyController.ValidateProject(WorkCard, "Elsewhere");

                var all = Assert.Throws<ProjectValidationException>(() => controller.ValidateProject("Plant C"));
                // WorkCard has no notice and so no projects, so every name fails for it, and the
                // exception carries that feature.
                var one = Assert.Throws<ProjectValidationException>(() => controller.ValidateProject(WorkCard, "Plant A"));

                Assert.Equal("No license found for the project 'Plant C'", all.Message);
                Assert.Equal($"No license found for the feature '{WorkCard}' for the project 'Plant A'", one.Message);
                Assert.Equal(WorkCard, one.Feature);
                // Projects keep the order in which they appear in the notice.
                Assert.Equal(new[] { "Plant A", "Plant B" }, controller.GetFeatureProjects()[Api]);
            }
        }

        [Fact]
        public void CheckoutIsRefusedWithTheServerMessage()
        {
            using (var file = new LicenseFile(LicenseFile.Line(Api, keys: ProjectNotice)))
            using (var controller = Controller(file.Path, Api, WorkCard))
            {
                // Checkout cannot reach a licence server here, while a feature missing from the
                // file reports instead that no such feature exists, one error per registered
                // feature.
                controller.TryCheckOut(Api, out string errMsg);
                controller.TryCheckOut(out Dictionary<Feature, string> errors);

                Assert.StartsWith("Cannot connect to license server system.", errMsg);
                Assert.StartsWith("No such feature exists.", errors[WorkCard]);
                Assert.Equal(2, errors.Count);
                // A failed checkout adds Failed to the existence flag rather than replacing it.
                Assert.Equal(LicenseState.Exists | LicenseState.Failed, controller.GetFeatureStates()[Api]);
                Assert.Equal(LicenseState.NotExists | LicenseState.Failed, controller.GetFeatureState(WorkCard));
                Assert.False(controller.IsAnyCheckedOut());
                Assert.False(controller.IsCheckedOut(Api));
                // After the failed checkout the controller is in demo mode, and evaluation stays
                // false although the notice sets the evaluation key.
                Assert.True(controller.DemoMode);
                Assert.False(controller.IsEvaluation());
            }
        }

        [Fact]
        public void TestFeaturesReportsEachFeatureAndKeepsStates()
        {
            using (var file = new LicenseFile(LicenseFile.Line(Api)))
            using (var controller = Controller(file.Path, Api, WorkCard))
            {
                // TestFeatures returns false when a feature fails, and the error for a listed
                // feature mentions the licence file path.
                Assert.False(controller.TestFeatures(out Dictionary<Feature, string> errors));

                Assert.Contains(file.Path, errors[Api]);
                Assert.StartsWith("No such feature exists.", errors[WorkCard]);
                // Unlike checkout, testing leaves each state at plain Exists, without the Failed
                // flag.
                Assert.All(controller.GetFeatureStates().Values, s => Assert.Equal(LicenseState.Exists, s));
            }
        }

        [Fact]
        public void CheckInAndDisposeReleaseTheJob()
        {
            using (var file = new LicenseFile(LicenseFile.Line(Api)))
            {
                var controller = Controller(file.Path, Api);
                // Checkout, both CheckIn overloads and a repeated Dispose all run without
                // throwing.
                controller.TryCheckOut();
                controller.CheckIn(Api);
                controller.CheckIn();
                controller.Dispose();
                controller.Dispose();

                // Once disposed, the controller refuses queries with InvalidOperationException.
                Assert.Throws<InvalidOperationException>(() => controller.Exists(Api));
            }
        }

        [Fact]
        public void ControllerWithoutLocationReadsTheDefaultPath()
        {
            using (var file = new LicenseFile(LicenseFile.Line(Api)))
            {
                try
                {
                    using (var controller = Controller(file.Path + ".missing", Api))
                    {
                        // SetDefaultPath makes the controller read that file even though its own
                        // location is missing.
                        controller.SetDefaultPath(file.Path);
                        Assert.True(controller.Exists(Api));
                    }

                    // A controller built with no location picks up the default set through the
                    // earlier controller, so the setting outlives that instance.
                    using (var controller = new LicenseController(new VersionedFeature(Api, Version)))
                    {
                        Assert.True(controller.Exists(Api));
                    }
                }
                finally
                {
                    // Clean runs even when an assertion fails, so the default path stored above is
                    // not left for other tests.
                    new LicenseRepository().Clean();
                }
            }
        }
    }
}
