// Stand-in for the game's web server: a small HTTP server on 127.0.0.1 that the game reaches as
// its HTTP proxy (http_proxy=http://127.0.0.1:PORT). It serves the current UTC time at
// http://game-site.example/time.php as Y:M:D:h:m:s, the level list at
// http://levels.example/grslvls2.html from the data file beside it, and a 200 for the
// connectivity check at http://api.shephertz.com/css/style.css.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameWebServer : IDisposable
{
    private readonly TcpListener listener;
    private readonly Thread thread;
    private volatile bool running = true;

    public int Port { get; }
    public string ProxyUrl => "http://127.0.0.1:" + Port;

    public GameWebServer(int port = 0)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        thread = new Thread(Serve) { IsBackground = true, Name = "GameWebServer" };
        thread.Start();
    }

    private void Serve()
    {
        while (running)
        {
            TcpClient client;
            try { client = listener.AcceptTcpClient(); }
            catch (SocketException) { return; }
            catch (ObjectDisposedException) { return; }
            ThreadPool.QueueUserWorkItem(_ => Handle(client));
        }
    }

    private static void Handle(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string requestLine = reader.ReadLine() ?? string.Empty;
                string host = string.Empty, line;
                while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                    if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = line.Substring(5).Trim();
                string[] parts = requestLine.Split(' ');
                string target = parts.Length > 1 ? parts[1] : "/";
                Uri uri = target.StartsWith("http://") ? new Uri(target) : new Uri("http://" + host + target);
                string body = Answer(uri.Host + uri.AbsolutePath);
                string status = body == null ? "404 Not Found" : "200 OK";
                byte[] content = Encoding.UTF8.GetBytes(body ?? "Not Found");
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
                    + content.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(content, 0, content.Length);
            }
            catch (IOException) { }
        }
    }

    private static string Answer(string hostAndPath)
    {
        switch (hostAndPath)
        {
            case "game-site.example/time.php":
                DateTime now = DateTime.UtcNow;
                return now.Year + ":" + now.Month + ":" + now.Day + ":" + now.Hour + ":" + now.Minute + ":" + now.Second;
            case "levels.example/grslvls2.html":
                return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "grslvls2.html"));
            case "api.shephertz.com/css/style.css":
                return "body { }";
            default:
                return null;
        }
    }

    public void Dispose()
    {
        running = false;
        listener.Stop();
    }
}
