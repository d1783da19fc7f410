// Stand-in for Burn, the WiX engine that hosts the setup UX (Windows-only, not rebuilt here).
// It does the host's part: reads a Burn-like command line, loads the application named in its
// .config with BootstrapperCore's own factory, and answers Detect, Plan and Apply by calling the
// application back on its own thread, as Burn does, all with success. Nothing is installed.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Burn
{
    public class BurnEngine : IBootstrapperEngine
    {
        private readonly BlockingCollection<Action> _calls = new BlockingCollection<Action>();
        private readonly List<string> _features;
        private IBootstrapperApplication _application;

        /// <param name="features">The features requested Local, as by ADDLOCAL.</param>
        public BurnEngine(IEnumerable<string> features)
        {
            _features = features.ToList();
        }

        public int ExitCode { get; private set; }

        /// <summary>
        /// Loads the application, starts it and runs the engine's calls until it quits; returns
        /// the exit code it quit with.
        /// </summary>
        public int Run(LaunchAction action, Display display, string commandLine)
        {
            object command = new Command();
            SetField(command, "action", action);
            SetField(command, "display", display);
            SetField(command, "wzCommandLine", commandLine);
            var unboxed = (Command)command;
            _application = new BootstrapperApplicationFactory().Create(this, ref unboxed);
            _application.OnStartup();
            foreach (var call in _calls.GetConsumingEnumerable())
            {
                call();
            }
            _application.OnShutdown();
            return ExitCode;
        }

        private static void SetField(object command, string name, object value)
        {
            typeof(Command).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(command, value);
        }

        public void Log(LogLevel level, string wzMessage)
        {
            // Writes to the console, where Burn writes to its own log file; the tests read this
            // process output.
            Console.WriteLine("{0}: {1}", level, wzMessage);
        }

        public void Detect(IntPtr hwndParent)
        {
            _calls.Add(() =>
            {
                // Reports a fixed count of one package and calls no per-package detect callbacks,
                // unlike Burn, which reports each package of its bundle and its state.
                _application.OnDetectBegin(false, 1);
                _application.OnDetectComplete(0);
            });
        }

        public void Plan(LaunchAction action)
        {
            _calls.Add(() =>
            {
                _application.OnPlanBegin(1);
                if (action != LaunchAction.Uninstall)
                {
                    foreach (var feature in _features)
                    {
                        var state = FeatureState.Local;
                        // The package id is fixed and the features come from ADDLOCAL, where Burn
                        // plans the features of each MSI package in its bundle.
                        _application.OnPlanMsiFeature("PrismSetup", feature, ref state);
                    }
                }
                _application.OnPlanComplete(0);
            });
        }

        public void Apply(IntPtr hwndParent)
        {
            _calls.Add(() =>
            {
                _application.OnApplyBegin();
                _application.OnApplyComplete(0, ApplyRestart.None);
            });
        }

        public void Quit(int dwExitCode)
        {
            _calls.Add(() =>
            {
                ExitCode = dwExitCode;
                _calls.CompleteAdding();
            });
        }

        /// <summary>
        /// Each of these throws here, where Burn's engine answers them (variables, formatting,
        /// conditions, elevation and the rest), so an application calling one fails under this
        /// stub.
        /// </summary>
        public void GetPackageCount(out int pcPackages) { throw new NotImplementedException(); }
        public int GetVariableNumeric(string wzVariable, out long pllValue) { throw new NotImplementedException(); }
        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue) { throw new NotImplementedException(); }
        public int GetVariableVersion(string wzVariable, out long pqwValue) { throw new NotImplementedException(); }
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotImplementedException(); }
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotImplementedException(); }
        public void EvaluateCondition(string wzCondition, out bool pf) { throw new NotImplementedException(); }
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { throw new NotImplementedException(); }
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) { throw new NotImplementedException(); }
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { throw new NotImplementedException(); }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { throw new NotImplementedException(); }
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { throw new NotImplementedException(); }
        public void SetVariableNumeric(string wzVariable, long llValue) { throw new NotImplementedException(); }
        public void SetVariableString(string wzVariable, IntPtr wzValue) { throw new NotImplementedException(); }
        public void SetVariableVersion(string wzVariable, long qwValue) { throw new NotImplementedException(); }
        public void CloseSplashScreen() { throw new NotImplementedException(); }
        public int Elevate(IntPtr hwndParent) { throw new NotImplementedException(); }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { throw new NotImplementedException(); }
    }

    public static class Program
    {
        /// <summary>
        /// Burn's command line: /install (the default), /uninstall, /repair or /modify; /quiet or
        /// /passive; ADDLOCAL=A,B names the features planned Local. Other arguments are the
        /// application's command line.
        /// </summary>
        public static int Main(string[] args)
        {
            var action = LaunchAction.Install;
            var display = Display.Full;
            var features = new List<string>();
            var rest = new List<string>();
            foreach (var arg in args)
            {
                switch (arg.ToLowerInvariant())
                {
                    case "/install": action = LaunchAction.Install; break;
                    case "/uninstall": action = LaunchAction.Uninstall; break;
                    case "/repair": action = LaunchAction.Repair; break;
                    case "/modify": action = LaunchAction.Modify; break;
                    case "/quiet": display = Display.None; break;
                    case "/passive": display = Display.Passive; break;
                    default:
                        if (arg.StartsWith("ADDLOCAL=", StringComparison.OrdinalIgnoreCase))
                        {
                            features.AddRange(arg.Substring("ADDLOCAL=".Length).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                        }
                        rest.Add(arg);
                        break;
                }
            }
            return new BurnEngine(features).Run(action, display, string.Join(" ", rest));
        }
    }
}
