using System;
using System.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Prism.Setup.UX.Model;
using Prism.Setup.UX.Process;
using Prism.Setup.UX.ViewModel;

[assembly: BootstrapperApplication(typeof(Prism.Setup.UX.WixUx))]

namespace Prism.Setup.UX
{
    /// <summary>
    /// The bootstrapper application that Burn loads; holds the setup-wide state shared by the
    /// other classes.
    /// </summary>
    public class WixUx : BootstrapperApplication
    {
        public static Model.Model Model { get; set; }

        /// <summary>
        /// True when the setup was started with the /license switch; no tracking is sent then.
        /// </summary>
        public static bool LicenseModeCommandLine { get; set; }

        /// <summary>
        /// Detects, plans and applies the command's action through the engine, tracks the start
        /// and the end of the setup, and quits with the resulting status.
        /// </summary>
        protected override void Run()
        {
            Model = new Model.Model(this);
            LicenseModeCommandLine = (" " + Command.CommandLine + " ").IndexOf(" /license ", StringComparison.OrdinalIgnoreCase) >= 0;
            InstallationReportModel.SendTrack(InstallationReportModel.TrackingTypeInfo, InstallationReportModel.CategoryStpLnch, InstallationReportModel.ActionSetupStarted);

            var viewModel = new InstallationViewModel();
            var status = 0;
            var ended = new ManualResetEvent(false);
            DetectComplete += (sender, e) =>
            {
                status = e.Status;
                if (status < 0) ended.Set(); else Engine.Plan(Command.Action);
            };
            PlanMsiFeature += (sender, e) =>
            {
                if (e.State == FeatureState.Local) viewModel.FeatureTreeInstallation.SelectFeature(e.FeatureId);
            };
            PlanComplete += (sender, e) =>
            {
                status = e.Status;
                if (status < 0) { ended.Set(); return; }
                foreach (var process in new PrismProcesses(true))
                {
                    Engine.Log(LogLevel.Standard, "Close before setup goes on: " + process.FriendlyName);
                }
                Engine.Apply(IntPtr.Zero);
            };
            ApplyComplete += (sender, e) =>
            {
                status = e.Status;
                ended.Set();
            };
            Engine.Detect();
            ended.WaitOne();

            var uninstall = Command.Action == LaunchAction.Uninstall;
            if (status >= 0)
            {
                if (uninstall) FenbenoVersion.DelVersion(); else FenbenoVersion.SetVersion();
            }
            InstallationReportModel.SendTrack(status < 0 ? InstallationReportModel.TrackingTypeError : InstallationReportModel.TrackingTypeInfo,
                InstallationReportModel.CategorySetupEnds,
                status < 0 ? InstallationReportModel.ActionSetupFailed : uninstall ? InstallationReportModel.ActionSetupUninstall : InstallationReportModel.ActionSetupSuccess,
                InstallationReportModel.CommonStpEndTrackingAtr(viewModel));
            Engine.Quit(status);
        }
    }
}
