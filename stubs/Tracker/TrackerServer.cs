// Stand-in for the tracker server (not the server itself): a minimal HTTP/1.1 server on a loopback
// port. It takes GET .../api/android/register/channel/{c}/area/{a}/game/{g}/terminal/{t}/ver/{v}/
// condition/{n}, also as a proxy request (absolute URI in the request line), prints each report it
// accepts and answers {"status":"1"}; anything else gets {"status":"0"}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Tracker
{
    public class TrackerServer
    {
        private static readonly Regex report = new Regex(
            "^/api/android/register/channel/([^/]+)/area/([^/]+)/game/([^/]+)/terminal/([^/]+)/ver/([^/]+)/condition/([0-9]+)$");

        private readonly TcpListener listener;

        /// <summary>The paths of the accepted reports, in the order they came.</summary>
        public readonly List<string> Reports = new List<string>();

        /// <summary>Listens on 127.0.0.1:port; port 0 takes a free one.</summary>
        public TrackerServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(Accept);
        }

        public int Port { get; private set; }

        public void Stop()
        {
            listener.Stop();
        }

        private async Task Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string line = reader.ReadLine() ?? string.Empty;
                    for (string h = reader.ReadLine(); !string.IsNullOrEmpty(h); h = reader.ReadLine()) { }
                    string body = "{\"status\":\"" + (Accepts(line) ? "1" : "0") + "\"}";
                    byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: "
                        + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                    stream.Write(reply, 0, reply.Length);
                }
                catch (IOException) { }
            }
        }

        /// <summary>True for a GET of a well-formed report path, which is then recorded and printed.</summary>
        private bool Accepts(string requestLine)
        {
            string[] parts = requestLine.Split(' ');
            if (parts.Length != 3 || parts[0] != "GET") return false;
            Uri uri;
            string target = parts[1].StartsWith("/") ? "http://tracker" + parts[1] : parts[1];
            if (!Uri.TryCreate(target, UriKind.Absolute, out uri)) return false;
            Match m = report.Match(uri.AbsolutePath);
            if (!m.Success) return false;
            lock (Reports) Reports.Add(uri.AbsolutePath);
            Console.WriteLine("report channel=" + m.Groups[1] + " area=" + m.Groups[2] + " game=" + m.Groups[3]
                + " terminal=" + WebUtility.UrlDecode(m.Groups[4].Value) + " ver=" + m.Groups[5] + " condition=" + m.Groups[6]);
            return true;
        }
    }
}
