using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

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

        protected override void Run()
        {
            this.Engine.Quit(0);
        }
    }
}
