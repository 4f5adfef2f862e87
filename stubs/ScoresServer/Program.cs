// Stand-in for Death Pipe's online scores server (adduserstats.php, showuserstats.php, getimage.php),
// which cannot be had; bound to 127.0.0.1; the game reaches it through http_proxy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ScoresServer
{
    public class Server
    {
        class Entry { public string Game; public string Name; public int Score; public DateTime Time; public long Seq; }

        readonly List<Entry> entries = new List<Entry>();
        readonly object gate = new object();
        readonly int requestedPort;
        TcpListener listener;
        long nextSeq;

        public Dictionary<string, string> Images = new Dictionary<string, string>();
        public int Port { get; private set; }

        public Server(int port) { requestedPort = port; }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, requestedPort);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        public void Stop() { listener?.Stop(); }

        async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; } // listener stopped
                _ = Task.Run(() => Handle(client));
            }
        }

        void Handle(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    string head = ReadHead(stream);
                    string[] parts = head.Split('\n')[0].Trim().Split(' ');
                    int status = 200;
                    string body = parts.Length >= 2 ? Answer(parts[1], ref status) : Fail(ref status, 400);
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : "Bad Request";
                    string header = "HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: text/plain; charset=utf-8\r\n" +
                                    "Content-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n";
                    stream.Write(Encoding.ASCII.GetBytes(header));
                    stream.Write(bytes);
                }
                catch (Exception) { } // client went away
            }
        }

        static string Fail(ref int status, int code) { status = code; return "false00"; }

        static string ReadHead(NetworkStream stream)
        {
            var sb = new StringBuilder();
            int b;
            while (sb.Length < 65536 && (b = stream.ReadByte()) >= 0)
            {
                sb.Append((char)b);
                if (sb.Length >= 2 && sb[sb.Length - 1] == '\n' && (sb[sb.Length - 2] == '\n' || (sb.Length >= 4 && sb.ToString(sb.Length - 4, 4) == "\r\n\r\n")))
                    break;
            }
            return sb.ToString();
        }

        string Answer(string target, ref int status)
        {
            int scheme = target.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0) // proxy form: drop scheme and host
            {
                int slash = target.IndexOf('/', scheme + 3);
                target = slash >= 0 ? target.Substring(slash) : "/";
            }
            int q = target.IndexOf('?');
            string path = q >= 0 ? target.Substring(0, q) : target;
            var query = new Dictionary<string, string>();
            if (q >= 0)
                foreach (string pair in target.Substring(q + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    string key = WebUtility.UrlDecode(eq >= 0 ? pair.Substring(0, eq) : pair);
                    query[key] = WebUtility.UrlDecode(eq >= 0 ? pair.Substring(eq + 1) : "");
                }
            string Get(string key) => query.TryGetValue(key, out string v) ? v : "";

            switch (path.Substring(path.LastIndexOf('/') + 1))
            {
                case "adduserstats.php":
                    if (new[] { "game", "name", "score", "ver", "hash" }.Any(k => Get(k) == "") ||
                        !int.TryParse(Get("score"), System.Globalization.NumberStyles.None, null, out int score))
                        return "false00";
                    lock (gate)
                        entries.Add(new Entry { Game = Get("game"), Name = Get("name"), Score = score, Time = DateTime.UtcNow, Seq = nextSeq++ });
                    return "true01";
                case "showuserstats.php":
                    string show = Get("show");
                    if (Get("game") == "" || !show.StartsWith("game") || !new[] { "today", "month", "alltime" }.Contains(show.Substring(4)))
                        return "false00";
                    var best = Best(Get("game"), show.Substring(4));
                    return "true01" + string.Join("\n", best.Select((p, i) => (i + 1) + ".#" + p.Key + "\t" + p.Value));
                case "getimage.php":
                    lock (gate)
                        return Images.TryGetValue(Get("game"), out string url) ? url : "";
                default:
                    return Fail(ref status, 404);
            }
        }

        public List<KeyValuePair<string, int>> Best(string game, string period)
        {
            DateTime now = DateTime.UtcNow;
            Func<DateTime, bool> inPeriod =
                period == "today" ? t => t.Date == now.Date :
                period == "month" ? t => t.Year == now.Year && t.Month == now.Month :
                (Func<DateTime, bool>)(t => true);
            lock (gate)
                return entries.Where(e => e.Game == game && inPeriod(e.Time))
                    .GroupBy(e => e.Name)
                    .Select(g => g.OrderByDescending(e => e.Score).ThenBy(e => e.Seq).First())
                    .OrderByDescending(e => e.Score).ThenBy(e => e.Seq)
                    .Take(100)
                    .Select(e => new KeyValuePair<string, int>(e.Name, e.Score))
                    .ToList();
        }

        static void Main(string[] args)
        {
            int port = 8080;
            var images = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--image")
                {
                    string[] kv = args[++i].Split('=', 2);
                    if (kv.Length == 2) images[kv[0]] = kv[1];
                }
            }
            var server = new Server(port);
            foreach (var kv in images) server.Images[kv.Key] = kv.Value;
            server.Start();
            Console.WriteLine("Scores server listening on 127.0.0.1:" + server.Port);
            Console.Out.Flush();
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite); // until the process is stopped
        }
    }
}
