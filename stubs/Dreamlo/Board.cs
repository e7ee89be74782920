// Stand-in for the online leaderboard server that the game's scripts call (http://dreamlo.com/lb/CODE/...),
// which cannot be had here: a small HTTP server on 127.0.0.1 that keeps one board in memory, whatever
// the code. It answers requests made to it directly and through a proxy (an absolute URL on the
// request line), so the game reaches it with http_proxy=http://127.0.0.1:PORT.
//   /lb/CODE/add/NAME/SCORE       stores a score; a name keeps its best
//   /lb/CODE/add-pipe/NAME/SCORE  stores it and answers the list
//   /lb/CODE/pipe                 one line an entry, best first: name|score|seconds|text|date|index
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Dreamlo
{
    public class Board
    {
        private readonly Dictionary<string, (int score, DateTime date)> best = new Dictionary<string, (int, DateTime)>();
        private readonly TcpListener listener;

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        /// <summary>Listens on 127.0.0.1 at the port (0: a free one).</summary>
        public Board(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Task.Run(Serve);
        }

        public static void Main(string[] args)
        {
            Board board = new Board(int.Parse(args[0]));
            Console.WriteLine("leaderboard on 127.0.0.1:" + board.Port + "; start the game with http_proxy=http://127.0.0.1:" + board.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Stop() { listener.Stop(); }

        private async Task Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception e) when (e is ObjectDisposedException || e is SocketException)
                {
                    return;
                }
                _ = Task.Run(() => Answer(client));
            }
        }

        private void Answer(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                string path = request.Length > 1 ? request[1] : "/";
                if (path.StartsWith("http://"))
                    path = "/" + path.Split('/', 4).ElementAtOrDefault(3);
                string body = Handle(path);
                byte[] content = Encoding.UTF8.GetBytes(body ?? "not found");
                string head = (body == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") + "\r\nContent-Type: text/plain; charset=utf-8\r\n"
                            + "Content-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
                stream.Write(Encoding.ASCII.GetBytes(head));
                stream.Write(content);
            }
        }

        /// <summary>The answer to a path, or null when there is no such call.</summary>
        public string Handle(string path)
        {
            string[] parts = path.Split('?')[0].Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 3 || parts[0] != "lb")
                return null;
            lock (best)
            {
                if (parts[2] == "pipe")
                    return Pipe();
                if ((parts[2] == "add" || parts[2] == "add-pipe") && parts.Length >= 5 && int.TryParse(parts[4], out int score))
                {
                    string name = WebUtility.UrlDecode(parts[3]);
                    if (!best.TryGetValue(name, out var old) || score > old.score)
                        best[name] = (score, DateTime.Now);
                    return parts[2] == "add" ? "OK" : Pipe();
                }
            }
            return null;
        }

        private string Pipe()
        {
            return string.Concat(best.OrderByDescending(e => e.Value.score).Select((e, i) =>
                e.Key + "|" + e.Value.score + "|0||" + e.Value.date.ToString("M/d/yyyy h:mm:ss tt", CultureInfo.InvariantCulture) + "|" + i + "\n"));
        }
    }
}
