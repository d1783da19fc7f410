/*
 * Keeps the set of selected feature ids, compared without regard to case: SelectFeature adds an id
 * and IsFeatureSelected checks for it, and nothing removes one once added.
 */
using System;
using System.Collections.Generic;

namespace Prism.Setup.UX.FeatureTree
{
    /// <summary>
    /// The features chosen for installation, by feature id.
    /// </summary>
    public class FeatureTreeInstallation
    {
        /// <summary>
        /// OrdinalIgnoreCase makes "iisfeature" and "IIsFeature" one entry, so selecting the same
        /// id twice leaves one entry.
        /// </summary>
        private readonly HashSet<string> _selectedFeatures = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public void SelectFeature(string featureId)
        {
            _selectedFeatures.Add(featureId);
        }

        public bool IsFeatureSelected(string featureId)
        {
            return _selectedFeatures.Contains(featureId);
        }
    }
}
