using System.Net;
using System.Text;

namespace Prism.FenbenoClient.Handlers
{
    /// <summary>
    /// Sends tracking events to the tracking server.
    /// </summary>
    public static class TrackingHandler
    {
        /// <summary>
        /// Posts the JSON body to the URL; a failed post throws.
        /// </summary>
        public static void PushTracking(string url, string json)
        {
            using (var client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.UploadString(url, json);
            }
        }
    }
}
