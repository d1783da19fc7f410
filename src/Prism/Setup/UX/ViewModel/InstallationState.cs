namespace Prism.Setup.UX.ViewModel
{
    /// <summary>
    /// Steps of the install and uninstall flow; the type puts no order on them, so moving between
    /// states is left to the code that sets them.
    /// </summary>
    public enum InstallationState
    {
        None,
        Initializing,
        PreWelcomeScreen,
        Registration,
        /// <summary>
        /// Uninstall was clicked.
        /// </summary>
        Uninstall,
        /// <summary>
        /// Waits for the uninstall to finish.
        /// </summary>
        Uninstalling,
        /// <summary>
        /// Reached once an uninstall has finished.
        /// </summary>
        Uninstaled,
        Cancel,
        /// <summary>
        /// Detection State is Absent
        /// </summary>
        DetectedAbsent,
        /// <summary>
        /// Detection State is Present
        /// </summary>
        DetectedPresent,
        AdvanceInstallation,
        ProceedInstallation,
        DetectedNewer,
        /// <summary>
        /// Install is clicked - Ready to apply.
        /// </summary>
        Applying,
        Applied,
        Checking,
        Failed,
        Closed
    };
}
