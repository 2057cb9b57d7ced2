using System;
using Common.Licensing.Engine;
using Common.Licensing.Objects;
using Xunit;

namespace Common.Licensing.Tests
{
    public class LicenseControllerTests
    {
        private static readonly Version Version = new Version(1, 0);

        private static LicenseController Controller(LicenseFile file, params Feature[] features)
        {
            return new LicenseController(file.Path, Array.ConvertAll(features, f => new VersionedFeature(f, Version)));
        }

        [Fact]
        public void CheckoutIsRefusedWithTheServerMessage()
        {
            using (var file = new LicenseFile(LicenseFile.Line(Feature.UPV_API)))
            using (var controller = Controller(file, Feature.UPV_API, Feature.UPV_WorkCard))
            {
                controller.TryCheckOut(Feature.UPV_API, out string errMsg);
                controller.TryCheckOut(Feature.UPV_WorkCard, out string absentMsg);

                Assert.StartsWith("Cannot connect to license server system.", errMsg);
                Assert.Equal(LicenseState.Exists | LicenseState.Failed, controller.GetFeatureState(Feature.UPV_API));
                Assert.StartsWith("No such feature exists.", absentMsg);
                Assert.Equal(LicenseState.NotExists | LicenseState.Failed, controller.GetFeatureState(Feature.UPV_WorkCard));
                Assert.False(controller.IsAnyCheckedOut());
                Assert.True(controller.DemoMode);
            }
        }
    }
}
