/*
 * Holds one setup run's state as bindable properties: three click flags that raise PropertyChanged
 * through the base class only when their value actually changes, and the feature selection, which
 * the constructor creates and nothing outside the class can replace.
 */
using Prism.Setup.UX.FeatureTree;
using Prism.Setup.UX.ViewModel.Mvvm;

namespace Prism.Setup.UX.ViewModel
{
    /// <summary>
    /// State of one setup run: what the user clicked and which features are selected.
    /// </summary>
    public class InstallationViewModel : PropertyNotifyBase
    {
        private bool _isAdvanceClicked;
        private bool _isEluaClicked;
        private bool _isSupportClicked;

        public InstallationViewModel()
        {
            FeatureTreeInstallation = new FeatureTreeInstallation();
        }

        public bool IsAdvanceClicked
        {
            get { return _isAdvanceClicked; }
            // Setting true twice raises PropertyChanged once, because the second set equals the
            // stored field and returns early.
            set { this.UpdateOnChangeAndRaise(ref _isAdvanceClicked, value, nameof(IsAdvanceClicked)); }
        }

        public bool IsEluaClicked
        {
            get { return _isEluaClicked; }
            set { this.UpdateOnChangeAndRaise(ref _isEluaClicked, value, nameof(IsEluaClicked)); }
        }

        public bool IsSupportClicked
        {
            get { return _isSupportClicked; }
            set { this.UpdateOnChangeAndRaise(ref _isSupportClicked, value, nameof(IsSupportClicked)); }
        }

        /// <summary>
        /// The private setter means callers select features on this one instance, so code holding
        /// it keeps seeing the same selection.
        /// </summary>
        public FeatureTreeInstallation FeatureTreeInstallation { get; private set; }
    }
}
