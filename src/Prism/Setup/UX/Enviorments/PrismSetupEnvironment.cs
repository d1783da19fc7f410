using System.Configuration;

namespace Prism.Setup.UX.Enviorments
{
    public static class PrismSetupEnvironment
    {
        /// <summary>
        /// The tracking server's URL, from the appSetting TrackingServerUrl of the host's .config.
        /// </summary>
        public static string ServerUrl { get; set; } = ConfigurationManager.AppSettings["TrackingServerUrl"];
    }
}
