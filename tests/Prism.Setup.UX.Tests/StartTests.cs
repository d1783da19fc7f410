using System.Diagnostics;
using System.IO;
using Xunit;

namespace Prism.Setup.UX.Tests
{
    /// <summary>The setup as Burn starts it, through the Burn stand-in.</summary>
    public class StartTests
    {
        [Fact]
        public void QuietInstallWritesTheVersionAndTracksLaunchAndEnd()
        {
            // C# does not count an assignment inside a lambda as definite, so the value is set
            // here; 1 fails the check below if the run never overwrites it.
            var exitCode = 1;
            string output;
            var posts = Helpers.PostsDuring(Helpers.BurnTrackingUrl, () => exitCode = Helpers.RunBurn("/install /quiet ADDLOCAL=IIsFeature,PrismServerFeature", out output));

            Assert.Equal(0, exitCode);
            Assert.Equal(typeof(WixUx).Assembly.GetName().Version.ToString(), File.ReadAllText(Helpers.VersionFile));
            // Bodies are stored in the order they arrive, so posts[0] is the launch event and
            // posts[1] the end event.
            Assert.Equal(2, posts.Count);
            Assert.Contains("\"action\":\"stp_lnch\",\"cat\":\"stp_lnch\",\"type\":\"info\"", posts[0]);
            Assert.Contains("\"action\":\"stp_success\",\"cat\":\"stp_end\",\"type\":\"info\"", posts[1]);
            Assert.Contains("\"prismweb\":true,\"ecs\":true,\"bigdata\":false", posts[1]);
        }

        [Fact]
        public void UninstallRemovesTheVersionAndTracksIt()
        {
            // Seeds an older version, so the check below proves that uninstall deletes the file
            // and does not merely fail to create it.
            File.WriteAllText(Helpers.VersionFile, "1.0.0.0");
            var exitCode = 1;
            string output;
            var posts = Helpers.PostsDuring(Helpers.BurnTrackingUrl, () => exitCode = Helpers.RunBurn("/uninstall /quiet", out output));

            Assert.Equal(0, exitCode);
            Assert.False(File.Exists(Helpers.VersionFile));
            // The uninstall is reported in the second post, after the launch one.
            Assert.Contains("\"action\":\"stp_uninstall\"", posts[1]);
        }

        [Fact]
        public void LicenseSwitchTracksNothing()
        {
            var exitCode = 1;
            string output;
            var posts = Helpers.PostsDuring(Helpers.BurnTrackingUrl, () => exitCode = Helpers.RunBurn("/install /quiet /license", out output));

            Assert.Equal(0, exitCode);
            Assert.Empty(posts);
        }

        [Fact]
        public void SilentProcessIsKilledAndOneTheUserMustCloseIsKept()
        {
            // A random temp folder keeps the copied executables apart from other runs; it is
            // deleted in finally.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            // Copies of sleep make processes named PrismPsm and PrismStudio exist while the setup
            // runs; each sleeps 60 seconds, longer than the test needs.
            File.Copy("/bin/sleep", Path.Combine(folder, "PrismPsm"));
            File.Copy("/bin/sleep", Path.Combine(folder, "PrismStudio"));
            using (var psm = System.Diagnostics.Process.Start(Path.Combine(folder, "PrismPsm"), "60"))
            using (var studio = System.Diagnostics.Process.Start(Path.Combine(folder, "PrismStudio"), "60"))
            {
                try
                {
                    string output = null;
                    Helpers.PostsDuring(Helpers.BurnTrackingUrl, () => Helpers.RunBurn("/install /quiet", out output));

                    // PrismPsm must end within 5 seconds of the setup returning, while PrismStudio
                    // must still be running and be named in the output as one to close.
                    Assert.True(psm.WaitForExit(5000));
                    Assert.False(studio.HasExited);
                    Assert.Contains("Close before setup goes on: Prism Studio", output);
                }
                finally
                {
                    // Kills whatever is left, so a failed assertion leaves no 60-second sleeps
                    // behind before the folder is deleted.
                    if (!studio.HasExited) studio.Kill();
                    if (!psm.HasExited) psm.Kill();
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
