/*
 * Checks that the Custom strings load from the embedded resources under the invariant culture,
 * through one known label and the scheme of one URL.
 */
using System.Globalization;
using Prism.Setup.UX.Resources.Localized;
using Xunit;

namespace Prism.Setup.UX.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void CustomStringsComeFromTheEmbeddedResources()
        {
            Custom.Culture = CultureInfo.InvariantCulture;
            Assert.Equal("Back", Custom.btn_back);
            Assert.StartsWith("https://", Custom.url_LongIndex);
        }
    }
}
