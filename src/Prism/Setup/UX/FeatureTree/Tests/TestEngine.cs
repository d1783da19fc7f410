/*
 * Checks, as a setup test, whether a local HTTP service answers on a port read from the registry.
 * Execute makes up to three attempts, with a two-second pause before each, and stops at the first
 * success. Each attempt reads the port and sends a GET to localhost. If that request fails, it
 * sends one more GET to the machine's first IPv4 address. An attempt counts as a success when a
 * response arrives with a non-null stream, and every outcome is logged through Engine.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Prism.Setup.UX.Helper;
using WixUx.Model;

namespace Prism.Setup.UX.FeatureTree.Tests
{
    public class TestEngine : TestBase
    {
        private const string TestName = "TestEngine";
        /// <summary>
        /// Milliseconds applied to each request, so one attempt that falls back to the IP address
        /// can wait up to about sixty seconds.
        /// </summary>
        private static readonly int WsTimeout = 30000; //ws timeout 30 sec

        private const string UrlLocalFormat = "http://localhost:{0}/engine/test";
        private const string UrlIPFormat = "http://{0}:{1}/engine/test";

        /// <summary>
        /// Number of attempts Execute makes; with its two-second sleeps, a run in which every
        /// attempt fails pauses at least six seconds in total.
        /// </summary>
        private const int TestTryAcount = 3;

        public override bool Execute()
        {
            Engine.Log(LogLevel.Verbose, string.Format("Starting {0} test", TestName));
            var result = false;
            // Both messages are set before any attempt, so they already hold the failure text if
            // no attempt succeeds.
            TrackingErrorMessage = ErrorMessage = "Failed to connect to engine";
            try
            {
                var currentIteration = 0;
                while (!result && currentIteration < TestTryAcount)
                {
                    try
                    {
                        //hopefully service will start during these pauses
                        Thread.Sleep(2000);
                        // The counter rises before the check runs, so an attempt that throws still
                        // uses up one of the three tries.
                        currentIteration = currentIteration + 1;
                        result = CheckEngineConectivity();
                    }
                    catch (Exception ex)
                    {
                        Engine.Log(
                            LogLevel.Verbose, string.Format("{0}: {1}", ErrorMessage, ex.Message));
                    }
                }
            }
            catch (Exception)
            {
                //at least safety of setup logic
                result = false;
            }

            // Only the log line differs here; the caller receives the same boolean.
            if (result)
            {
                Engine.Log(LogLevel.Verbose, string.Format("Successfully completed {0} test", TestName));
            }
            else
            {
                Engine.Log(LogLevel.Verbose, string.Format("{0} test failed", TestName));
            }

            return result;
        }
        /// <summary>
        /// Returns false without sending any request when the registry holds no port. Any exception
        /// is logged with the message of the step it reached and leaves the result false.
        /// </summary>
        private static bool CheckEngineConectivity()
        {
            var result = false;
            var localExceptionMessageString = "Exception in CheckEngineConectivity";
            try
            {
                var sysmanPort = -1;
                if (!RegistryHelper.TryGetPort(out sysmanPort))
                    return false;
                
                var url = string.Format(UrlLocalFormat, sysmanPort.ToString(CultureInfo.InvariantCulture));
                // This message is rewritten at each stage, so the log shows which URL or step was
                // in progress when an exception occurred.
                localExceptionMessageString = string.Format("Exception in CheckEngineConectivity with URL \"{0}\"", url);

                var call = (HttpWebRequest)WebRequest.Create(new Uri(url));
                call.Method = "GET";
                call.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/33.0.1750.146 Safari/537.36";
                call.Timeout = WsTimeout;//it helps Ws to start 

                WebResponse response;
                try
                {
                    response = call.GetResponse();
                }
                catch (Exception exp)
                {
                    // We decided that even if first try fails we are going to try to use IP instead of "localhost"
                    Engine.Log(LogLevel.Verbose, string.Format("Error during first request, test: CheckEngineConectivity\n{0}\n", exp.Message));

                    url = string.Format(UrlIPFormat, GetIP4Address(), sysmanPort.ToString(CultureInfo.InvariantCulture));
                    localExceptionMessageString = string.Format("Exception in CheckEngineConectivity with URL \"{0}\"", url);

                    call = (HttpWebRequest)HttpWebRequest.Create(new Uri(url));
                    call.Method = "GET";
                    call.Timeout = WsTimeout; // it should help service to start
                    call.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/33.0.1750.146 Safari/537.36";
                    response = call.GetResponse();
                }
                
                var responseDataString = string.Empty;
                localExceptionMessageString = "Exception in CheckEngineConectivity during reading response stream";
                // Success needs only a non-null response stream; the body is opened with a UTF-8
                // reader but never read.
                using (var dataStream = response.GetResponseStream ())
                {
                    if (dataStream != null)
                    {
                        using (var reader = new StreamReader(dataStream, Encoding.UTF8))
                        {
                            //for now nothing specific for the response data
                            //we want to see that our service can response
                            result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Engine.Log(LogLevel.Verbose, string.Format("{0}: {1}", localExceptionMessageString, ex.Message));
            }
            return result;
        }

        /// <summary>
        /// Takes the first InterNetwork address in the order Dns returns them for this host's name
        /// and ignores IPv6 entries.
        /// </summary>
        private static string GetIP4Address()
        {
            var  IP4Address = String.Empty;

            foreach (IPAddress IPA in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (IPA.AddressFamily == AddressFamily.InterNetwork)
                {
                    IP4Address = IPA.ToString();
                    break;
                }
            }

            return IP4Address;
        }
    }
}
