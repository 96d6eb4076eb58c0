// Stand-in for the game's web server, on a loopback port of this machine: it serves the level files of a folder
// (the level tester's download) and the user detail of the players it holds (users.json), with a 404 for a
// missing file and an error reply for a token it does not know.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public sealed class GameServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string levels;
    readonly Dictionary<string, JsonElement> users = new Dictionary<string, JsonElement>();
    public string Url { get; private set; }

    /// <summary>Starts on a free loopback port, serving the levels of a folder and the users of a JSON file.</summary>
    public GameServer(string levelsFolder, string usersFile)
    {
        levels = levelsFolder;
        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(usersFile)))
            foreach (JsonElement user in doc.RootElement.EnumerateArray())
                users[user.GetProperty("token").GetString()] = user.Clone();
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); } catch { return; }
            int status;
            string body = Answer(ctx.Request, out status);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }

    string Answer(HttpListenerRequest request, out int status)
    {
        status = 200;
        string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
        if (path.EndsWith(".txt"))
        {
            string file = Path.Combine(levels, Path.GetFileName(path));
            if (File.Exists(file)) return File.ReadAllText(file);
            status = 404;
            return "not found";
        }
        if (path.EndsWith("/userdetail.aspx"))
        {
            // the token is the last lxt that is not empty
            string token = (request.QueryString.GetValues("lxt") ?? new string[0]).LastOrDefault(t => !string.IsNullOrEmpty(t));
            JsonElement user;
            if (token == null || !users.TryGetValue(token, out user))
                return "{\"result\":1,\"msg\":\"invalid token\"}";
            string detail = string.Join(",", user.EnumerateObject().Where(p => p.Name != "token").Select(p => JsonSerializer.Serialize(p.Name) + ":" + p.Value.GetRawText()));
            return "{\"result\":0,\"msg\":" + JsonSerializer.Serialize("hello " + user.GetProperty("nick").GetString()) + ",\"userdetail\":{" + detail + "}}";
        }
        status = 404;
        return "not found";
    }

    public void Dispose() { listener.Close(); }
}
