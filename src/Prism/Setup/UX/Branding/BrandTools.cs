using System.Configuration;

namespace Prism.Setup.UX.Branding
{
    public static class BrandTools
    {
        /// <summary>
        /// Whether this build is rebranded, from the appSetting IsRebranded of the host's .config;
        /// false when unset.
        /// </summary>
        public static bool IsRebranded { get; set; } = "true".Equals(ConfigurationManager.AppSettings["IsRebranded"], System.StringComparison.OrdinalIgnoreCase);
    }
}
