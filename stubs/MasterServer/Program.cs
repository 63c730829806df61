// MasterServer: replaces the game's master-data server. It answers HTTP GET/HEAD requests on
// 127.0.0.1 only, by the request's path, with the file of that path under master/ (so
// /json/game-master.json is master/json/game-master.json), and 404 for anything else.
// A request sent through a proxy setting (http_proxy=http://127.0.0.1:8765) carries the whole URL
// (GET http://master.example/json/game-master.json HTTP/1.1): it is answered by its path too.
//
// Usage: MasterServer [port [masterDir]]   (port 8765 by default; master/ is found by walking up
// from the current directory, then from the program's own folder). One line is printed per request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Main checks the port and finds the folder, then turns root into a full path with no trailing
/// separator. root is set before the first accept and is only read after that, and Resolve compares
/// each path it builds against root plus a separator. Each accepted connection goes to Serve on a
/// thread-pool task, so the loop keeps accepting while requests run side by side. Serve reads the
/// head, checks the request line and the method, maps the target through Resolve and writes one
/// response through Answer with Connection: close, then disposes the client. A 400, 405 or 404 gets
/// a short text body.
/// </summary>
static class Program
{
    static string root;

    static int Main(string[] args)
    {
        int port = 8765;
        if (args.Length > 0 && (!int.TryParse(args[0], out port) || port <= 0 || port > 65535))
        {
            Console.Error.WriteLine("MasterServer: bad port " + args[0]);
            return 2;
        }
        root = args.Length > 1 ? args[1] : FindMaster();
        if (root == null || !Directory.Exists(root))
        {
            Console.Error.WriteLine("MasterServer: no master/ folder found" + (root != null ? " at " + root : ""));
            return 2;
        }
        root = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar);

        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        try
        {
            listener.Start();
        }
        catch (SocketException e)
        {
            Console.Error.WriteLine("MasterServer: cannot listen on 127.0.0.1:" + port + ": " + e.Message);
            return 1;
        }
        Console.WriteLine("MasterServer: serving " + root + " on http://127.0.0.1:" + port + "/");
        Console.Out.Flush();

        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() => Serve(client));
        }
    }

    static string FindMaster()
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            DirectoryInfo dir = new DirectoryInfo(start);
            while (dir != null)
            {
                string candidate = Path.Combine(dir.FullName, "master");
                if (Directory.Exists(candidate)) return candidate;
                dir = dir.Parent;
            }
        }
        return null;
    }

    static void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                client.ReceiveTimeout = 10000;
                client.SendTimeout = 10000;
                NetworkStream stream = client.GetStream();
                string head = ReadHead(stream);
                if (head == null) return;
                string[] lines = head.Split(new[] { "\r\n" }, StringSplitOptions.None);
                string[] parts = lines[0].Split(' ');
                if (parts.Length != 3 || !parts[2].StartsWith("HTTP/", StringComparison.Ordinal))
                {
                    Answer(stream, lines[0], 400, "Bad Request", null, false);
                    return;
                }
                string method = parts[0];
                string target = parts[1];
                if (method != "GET" && method != "HEAD")
                {
                    Answer(stream, lines[0], 405, "Method Not Allowed", null, false);
                    return;
                }
                string file = Resolve(target);
                if (file == null || !File.Exists(file))
                {
                    Answer(stream, lines[0], 404, "Not Found", null, false);
                    return;
                }
                Answer(stream, lines[0], 200, "OK", File.ReadAllBytes(file), method == "HEAD", file);
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is UnauthorizedAccessException)
            {
                Console.WriteLine("MasterServer: connection error: " + e.Message);
            }
        }
    }

    // Reads up to the blank line ending the request head (a GET has no body).
    static string ReadHead(Stream stream)
    {
        List<byte> bytes = new List<byte>();
        int b;
        while ((b = stream.ReadByte()) >= 0)
        {
            bytes.Add((byte)b);
            int n = bytes.Count;
            if (n >= 4 && bytes[n - 4] == '\r' && bytes[n - 3] == '\n' && bytes[n - 2] == '\r' && bytes[n - 1] == '\n')
            {
                return Encoding.ASCII.GetString(bytes.ToArray(), 0, n - 4);
            }
            if (n > 16384) return null;
        }
        return null;
    }

    // The file for a request target ("/a/b" or "http://host/a/b"), or null when the path would
    // leave master/ or is not a plain path.
    static string Resolve(string target)
    {
        string path = target;
        if (!path.StartsWith("/", StringComparison.Ordinal))
        {
            Uri uri;
            if (!Uri.TryCreate(target, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https")) return null;
            // The raw path, before Uri has folded any "..".
            int start = target.IndexOf('/', target.IndexOf("//", StringComparison.Ordinal) + 2);
            path = start < 0 ? "/" : target.Substring(start);
        }
        int cut = path.IndexOfAny(new[] { '?', '#' });
        if (cut >= 0) path = path.Substring(0, cut);
        try
        {
            path = Uri.UnescapeDataString(path);
        }
        catch (Exception)
        {
            return null;
        }
        List<string> segments = new List<string>();
        foreach (string s in path.Split('/'))
        {
            if (s.Length == 0 || s == ".") continue;
            if (s == ".." || s.Contains('\\') || s.Contains('\0') || s.Contains(':')) return null;
            segments.Add(s);
        }
        if (segments.Count == 0) return null;
        string full = Path.GetFullPath(Path.Combine(root, Path.Combine(segments.ToArray())));
        if (!full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal)) return null;
        return full;
    }

    static void Answer(Stream stream, string requestLine, int status, string reason, byte[] body, bool headOnly, string file = null)
    {
        byte[] content = body ?? Encoding.UTF8.GetBytes(status + " " + reason + "\n");
        string type = body == null ? "text/plain; charset=utf-8" : ContentType(file);
        string head = "HTTP/1.1 " + status + " " + reason + "\r\n"
            + "Content-Type: " + type + "\r\n"
            + "Content-Length: " + content.Length + "\r\n"
            + "Connection: close\r\n\r\n";
        byte[] headBytes = Encoding.ASCII.GetBytes(head);
        stream.Write(headBytes, 0, headBytes.Length);
        if (!headOnly) stream.Write(content, 0, content.Length);
        stream.Flush();
        Console.WriteLine(requestLine + " -> " + status + (body != null ? " (" + body.Length + " bytes)" : ""));
        Console.Out.Flush();
    }

    static string ContentType(string file)
    {
        switch (Path.GetExtension(file).ToLowerInvariant())
        {
            case ".json": return "application/json; charset=utf-8";
            case ".txt": return "text/plain; charset=utf-8";
            case ".html": return "text/html; charset=utf-8";
            default: return "application/octet-stream";
        }
    }
}
