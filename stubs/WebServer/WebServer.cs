// Stand-in: the web sites that the apps read and that can't be had here (the faculty's RSS feeds,
// the canteen menu site). A tiny HTTP proxy on 127.0.0.1: the apps reach it through http_proxy, so
// the addresses in their code stay as written, and it answers each address that data/routes.txt
// lists with the file of sample data named there (any other address: 404).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace PhoneStandIn
{
    public class WebServer : IDisposable
    {
        static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");

        readonly Dictionary<string, string> routes = new Dictionary<string, string>();
        readonly TcpListener listener;

        /// <summary>The port it listens on, on 127.0.0.1.</summary>
        public int Port { get; }

        /// <summary>The value for http_proxy.</summary>
        public string Proxy => "http://127.0.0.1:" + Port;

        WebServer(int port)
        {
            // a line: the address as the app asks for it, then the file
            foreach (string line in File.ReadAllLines(Path.Combine(Data, "routes.txt")))
            {
                string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2)
                    routes[parts[0]] = parts[1];
            }
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        /// <summary>Starts serving on the port given (0: a free one).</summary>
        public static WebServer Start(int port = 0)
        {
            WebServer server = new WebServer(port);
            Task.Run(server.Accept);
            return server;
        }

        async Task Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = await listener.AcceptTcpClientAsync();
                    _ = Task.Run(() => Answer(client));
                }
            }
            catch (Exception)
            {
                // Stop closed the listener.
            }
        }

        void Answer(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                string host = "";
                for (string line; !string.IsNullOrEmpty(line = reader.ReadLine());)
                    if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
                        host = line.Substring(5).Trim();

                // Through a proxy the request names the whole address; asked directly, only the path.
                string url = request.Length < 2 ? "" : request[1].StartsWith("http://") ? request[1] : "http://" + host + request[1];
                string status = "404 Not Found", type = "text/plain";
                byte[] body = Encoding.ASCII.GetBytes("Not found");
                if (routes.TryGetValue(url, out string file))
                {
                    status = "200 OK";
                    type = file.EndsWith(".html") ? "text/html" : "text/xml";
                    body = File.ReadAllBytes(Path.Combine(Data, file));
                }
                stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "; charset=utf-8\r\nContent-Length: "
                    + body.Length + "\r\nConnection: close\r\n\r\n"));
                stream.Write(body);
            }
        }

        public void Stop() => listener.Stop();

        public void Dispose() => Stop();

        /// <summary>Serves on the port given (default 8099) until standard input closes.</summary>
        public static void Main(string[] args)
        {
            using (WebServer server = Start(args.Length > 0 ? int.Parse(args[0]) : 8099))
            {
                Console.WriteLine("http_proxy=" + server.Proxy);
                Console.In.ReadToEnd();
            }
        }
    }
}
