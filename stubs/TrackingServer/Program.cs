// Stand-in for the maker's tracking server, which can't be had here: listens on localhost at the
// port given as its argument, answers 200 to each POST and prints the body it got, a line each.
using System;
using System.IO;
using System.Net;

namespace TrackingServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://localhost:{0}/", args[0]));
            listener.Start();
            while (true)
            {
                var context = listener.GetContext();
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    Console.WriteLine(reader.ReadToEnd());
                }
                context.Response.StatusCode = context.Request.HttpMethod == "POST" ? 200 : 405;
                context.Response.Close();
            }
        }
    }
}
