using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Prism.Setup.UX.Resources.Localized;
using Xunit;

// The tests share WixUx's static state and the tracking port: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Prism.Setup.UX.Tests
{
    internal static class Helpers
    {
        /// <summary>The port of TrackingServerUrl in the Burn stand-in's .config.</summary>
        public const string BurnTrackingUrl = "http://localhost:8765/";

        public static readonly string VersionFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Brand.brand_company) + "\\version.fenbeno";

        /// <summary>Runs the action with a listener on the URL; returns the bodies posted to it.</summary>
        public static List<string> PostsDuring(string url, Action action)
        {
            var bodies = new List<string>();
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Task.Run(() =>
            {
                try
                {
                    while (true)
                    {
                        var context = listener.GetContext();
                        using (var reader = new StreamReader(context.Request.InputStream))
                        {
                            lock (bodies) bodies.Add(reader.ReadToEnd());
                        }
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // The listener was stopped.
                }
            });
            try
            {
                action();
            }
            finally
            {
                listener.Close();
            }
            lock (bodies) return new List<string>(bodies);
        }

        /// <summary>Runs the Burn stand-in with the arguments; returns its exit code and output.</summary>
        public static int RunBurn(string arguments, out string output)
        {
            var start = new ProcessStartInfo("mono", "Burn.exe " + arguments)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (var burn = System.Diagnostics.Process.Start(start))
            {
                output = burn.StandardOutput.ReadToEnd();
                Assert.True(burn.WaitForExit(60000));
                return burn.ExitCode;
            }
        }
    }
}
