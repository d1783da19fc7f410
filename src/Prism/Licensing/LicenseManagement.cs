using System;

namespace Prism.Licensing
{
    /// <summary>
    /// Who uses the product on which computer, as reported with the tracking events.
    /// </summary>
    public class LicenseManagement
    {
        private static readonly LicenseManagement _instance = new LicenseManagement();

        public static LicenseManagement Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The signed-in user's email; null until someone signs in.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Identifies this computer, the same on every run.
        /// </summary>
        public string MachineID
        {
            get { return Environment.MachineName; }
        }
    }
}
