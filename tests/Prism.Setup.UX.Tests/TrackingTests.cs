/*
 * Calls the tracking model in the test process against a listener on a port of its own, and checks
 * the JSON it posts: the common attributes, uid only while an email is set, nothing when
 * rebranded, and the end attributes built from a view model. The constructor gives each test a
 * fresh static WixUx.Model and points PrismSetupEnvironment.ServerUrl at the listener.
 */
using System.Collections.Generic;
using Prism.Licensing;
using Prism.Setup.UX.Branding;
using Prism.Setup.UX.Enviorments;
using Prism.Setup.UX.Model;
using Prism.Setup.UX.ViewModel;
using Xunit;

namespace Prism.Setup.UX.Tests
{
    public class TrackingTests
    {
        private const string Url = "http://localhost:8766/";

        public TrackingTests()
        {
            // xUnit builds a new instance for each test, so every test gets a fresh Model with its
            // own installation GUID.
            WixUx.Model = new Model.Model(new WixUx());
            PrismSetupEnvironment.ServerUrl = Url;
        }

        [Fact]
        public void SendTrackPostsTheCommonAttributesAndTheExtrasWithUidOnlyOnceSignedIn()
        {
            var extras = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("eula", "false") };
            var posts = Helpers.PostsDuring(Url, () =>
            {
                InstallationReportModel.SendTrack(InstallationReportModel.TrackingTypeError, InstallationReportModel.CategorySetupEnds, InstallationReportModel.ActionSetupFailed, extras);
                // Email is set between the two calls so that only the second post carries uid;
                // finally resets the shared singleton for the other tests.
                LicenseManagement.Instance.Email = "user@example.com";
                try
                {
                    InstallationReportModel.SendTrack(InstallationReportModel.TrackingTypeInfo, InstallationReportModel.CategoryStpLnch, InstallationReportModel.ActionSetupStarted);
                }
                finally
                {
                    LicenseManagement.Instance.Email = null;
                }
            });

            Assert.Equal(2, posts.Count);
            // The first post, sent while Email is null, has no uid key at all, and its body is a
            // one-element JSON array.
            Assert.StartsWith("[{\"mid\":\"" + LicenseManagement.Instance.MachineID + "\",\"prod\":\"setup\",", posts[0]);
            Assert.Contains(",\"ver\":\"1.0.0.0\",\"instid\":\"" + WixUx.Model.InstallationGuid + "\",", posts[0]);
            // The extra pair ("eula", "false") is written as the JSON boolean false, not as the
            // string "false", and comes after type.
            Assert.EndsWith(",\"action\":\"stp_fail\",\"cat\":\"stp_end\",\"type\":\"err\",\"eula\":false}]", posts[0]);
            Assert.StartsWith("[{\"uid\":\"user@example.com\",\"mid\":", posts[1]);
        }

        [Fact]
        public void RebrandedSetupPostsNothing()
        {
            // IsRebranded is a settable static, so the test turns it on here and restores it in
            // finally.
            BrandTools.IsRebranded = true;
            try
            {
                var posts = Helpers.PostsDuring(Url, () => InstallationReportModel.SendTrack(InstallationReportModel.TrackingTypeInfo, InstallationReportModel.CategoryStpLnch, InstallationReportModel.ActionSetupStarted));
                Assert.Empty(posts);
            }
            finally
            {
                BrandTools.IsRebranded = false;
            }
        }

        [Fact]
        public void EndAttributesReportTheClicksAndTheSelectedFeatures()
        {
            // IsAdvanceClicked is left false; the three flags come out as advanced, eula and
            // support, in that order.
            var viewModel = new InstallationViewModel { IsEluaClicked = true, IsSupportClicked = true };
            viewModel.FeatureTreeInstallation.SelectFeature("IIsExpressFeature");
            viewModel.FeatureTreeInstallation.SelectFeature("PrismServerBDFeature");

            var attributes = InstallationReportModel.CommonStpEndTrackingAtr(viewModel);

            // Assert.Equal compares the sequences element by element, so the order of the pairs
            // matters as well as their values.
            Assert.Equal(new[]
            {
                new KeyValuePair<string, string>("advanced", "false"),
                new KeyValuePair<string, string>("eula", "true"),
                new KeyValuePair<string, string>("support", "true"),
                new KeyValuePair<string, string>("prismweb", "true"),
                new KeyValuePair<string, string>("ecs", "false"),
                new KeyValuePair<string, string>("bigdata", "true"),
            }, attributes);
        }

        [Fact]
        public void EachModelHasItsOwnInstallationGuid()
        {
            var model = new Model.Model(new WixUx());
            // Reading the property twice gives the same value, so the GUID is fixed for each
            // Model, and a second Model gets a different one.
            Assert.Equal(model.InstallationGuid, model.InstallationGuid);
            Assert.NotEqual(model.InstallationGuid, WixUx.Model.InstallationGuid);
        }
    }
}
