// The game server stand-in (a plain stand-in, not the real server): listens on 127.0.0.1 at 8081
// (API and media under /passenger/v1/api), 3344 (chat WebSocket /connect) and 80 (the current UTC
// time for any GET), and prints a line per request or event.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using WebSocketSharp.Server;
using HttpListenerRequest = WebSocketSharp.Net.HttpListenerRequest;

namespace Server
{
    public static class Program
    {
        const string Prefix = "/passenger/v1/api/";
        static readonly string Home = AppDomain.CurrentDomain.BaseDirectory;
        static readonly object logLock = new object();

        public static void Log(string line)
        {
            lock (logLock) { Console.WriteLine("[server] " + line); Console.Out.Flush(); }
        }

        public static int Main()
        {
            Store.Load(Path.Combine(Home, "data.json"));
            var api = new HttpServer(IPAddress.Loopback, 8081);
            api.OnGet += (s, e) => Api(e);
            api.OnPost += (s, e) => Api(e);
            var time = new HttpServer(IPAddress.Loopback, 80);
            time.OnGet += (s, e) => Time(e);
            var chat = new WebSocketServer(IPAddress.Loopback, 3344);
            chat.AddWebSocketService<ChatSession>("/connect");
            foreach (var (port, start) in new (int, Action)[] { (8081, api.Start), (3344, chat.Start), (80, time.Start) })
                try { start(); }
                catch (Exception ex) { Log($"cannot listen on 127.0.0.1:{port} (in use? port 80 needs root): {ex.Message}"); return 1; }
            Log("listening on 127.0.0.1: 8081 (api, media), 3344 (ws /connect), 80 (time)");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        static void Time(HttpRequestEventArgs e)
        {
            var now = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
            Log("GET " + e.Request.Url + " -> time " + now);
            Reply(e, 200, "text/plain", Encoding.UTF8.GetBytes(now));
        }

        static void Api(HttpRequestEventArgs e)
        {
            var req = e.Request;
            var path = req.Url.AbsolutePath;
            var what = req.HttpMethod + " " + (path.StartsWith(Prefix) ? path.Substring(Prefix.Length) : path);
            try
            {
                if (!path.StartsWith(Prefix)) { NotFound(e, what); return; }
                var name = path.Substring(Prefix.Length).Trim('/');
                if (name.StartsWith("media/")) { Media(e, what, name.Substring(6)); return; }
                var form = Form(req);
                lock (Store.Gate)
                {
                    if (name == "authenticate") { Authenticate(e, what, form); return; }
                    var p = Store.ByToken(req.Headers["x-access-token"]);
                    if (p == null)
                    {
                        Log(what + " -> unknown token");
                        Json(e, new { success = false, message = "unknown token" }, 401);
                        return;
                    }
                    var data = Store.Data;
                    if (name == "app_labels")
                    {
                        Log($"{what} -> {data.labels.Count} labels (user {p.Id})");
                        Json(e, new { success = true, message = "ok", data = data.labels });
                    }
                    else if (name == "stories")
                    {
                        Log($"{what} -> {data.stories.Count} stories (user {p.Id})");
                        Json(e, new { success = true, data = data.stories.Select(s => new { _id = "story-" + s.id, s.id, s.title, s.description, s.icon }) });
                    }
                    else if (name.StartsWith("game_tables/") && data.tables.TryGetValue(name.Substring(12), out var items))
                    {
                        var table = name.Substring(12);
                        Log($"{what} -> {items.Count} items (user {p.Id})");
                        Json(e, new { success = true, data = items.Select(i => new { _id = table + "-" + i.id, i.id, i.description, i.long_description }) });
                    }
                    else if (name == "chat_history")
                    {
                        // Indexed by story id; index 0 is an empty placeholder (story ids start at 1).
                        int max = data.stories.Count == 0 ? 0 : data.stories.Max(s => s.id);
                        var history = Enumerable.Range(0, max + 1)
                            .Select(i => p.Stories.TryGetValue(i, out var st) ? st.History : new List<Network.Request.Node>()).ToList();
                        Log($"{what} -> user {p.Id}: " + string.Join(", ", data.stories.Select(s => $"story {s.id} {history[s.id].Count} nodes")));
                        Json(e, new { success = true, data = history });
                    }
                    else if (name == "link_facebook")
                    {
                        p.FacebookId = Get(form, "FacebookId");
                        p.FacebookToken = Get(form, "Token");
                        Log($"{what} user {p.Id} FacebookId={p.FacebookId} Token={p.FacebookToken}");
                        Json(e, new { success = true, message = "linked" });
                    }
                    else if (name == "set_device")
                    {
                        p.RegistrationId = Get(form, "RegistrationId");
                        p.HardwareId = Get(form, "HardwareId");
                        p.Device = Get(form, "Device");
                        Log($"{what} user {p.Id} RegistrationId={p.RegistrationId} HardwareId={p.HardwareId} Device={p.Device}");
                        Json(e, new { success = true, message = "device set" });
                    }
                    else NotFound(e, what);
                }
            }
            catch (Exception ex)
            {
                Log(what + " -> error " + ex);
                try { Json(e, new { success = false, message = ex.Message }, 500); } catch { }
            }
        }

        static void Authenticate(HttpRequestEventArgs e, string what, Dictionary<string, string> form)
        {
            var type = Get(form, "Type");
            Player p = null;
            bool found = false;
            if (type == "Temp")
            {
                var id = Get(form, "UserId");
                p = Store.ById(id);
                found = p != null;
                if (!found) p = Store.Create(id);
            }
            else if (type == "Facebook")
            {
                var fbId = Get(form, "FacebookId");
                p = Store.ByFacebook(fbId);
                found = p != null;
                if (!found) { p = Store.Create(); p.FacebookId = fbId; }
                p.FacebookToken = Get(form, "Token");
            }
            if (p == null)
            {
                Log($"{what} Type={type} -> refused");
                Json(e, new { success = false, message = "unknown Type" });
                return;
            }
            Log($"{what} Type={type}" + (type == "Facebook" ? " FacebookId=" + p.FacebookId : "") +
                $" -> user {p.Id} ({(found ? "returning" : "new")})");
            Json(e, new
            {
                success = true,
                access_token = p.Token,
                data = new
                {
                    _id = p.Id,
                    p.FirstName,
                    createdAt = p.Created.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
                    AvalonTransmission = p.Dashboard("avalon_transmission"),
                    InvestigationTool = p.Dashboard("investigation_tool"),
                    TaskLog = p.Dashboard("task_log"),
                    Media = p.Dashboard("media"),
                }
            });
        }

        static void Media(HttpRequestEventArgs e, string what, string key)
        {
            var file = Path.Combine(Home, "media", Path.GetFileName(Uri.UnescapeDataString(key)));
            if (!File.Exists(file)) { NotFound(e, what); return; }
            var bytes = File.ReadAllBytes(file);
            Log($"{what} -> {bytes.Length} bytes");
            Reply(e, 200, "image/png", bytes);
        }

        static void NotFound(HttpRequestEventArgs e, string what)
        {
            Log(what + " -> 404");
            Json(e, new { success = false, message = "not found" }, 404);
        }

        static string Get(Dictionary<string, string> form, string key) => form.TryGetValue(key, out var v) ? v : null;

        // The body as a url-encoded form (the game's WWWForm); anything else gives an empty form.
        static Dictionary<string, string> Form(HttpListenerRequest req)
        {
            var form = new Dictionary<string, string>();
            if (!req.HasEntityBody) return form;
            string body;
            using (var reader = new StreamReader(req.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            foreach (var pair in body.Split('&'))
            {
                int i = pair.IndexOf('=');
                if (i > 0) form[Decode(pair.Substring(0, i))] = Decode(pair.Substring(i + 1));
            }
            return form;
        }

        static string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

        static void Json(HttpRequestEventArgs e, object value, int status = 200) =>
            Reply(e, status, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)));

        static void Reply(HttpRequestEventArgs e, int status, string type, byte[] body)
        {
            var res = e.Response;
            res.StatusCode = status;
            res.ContentType = type;
            res.ContentLength64 = body.Length;
            res.OutputStream.Write(body, 0, body.Length);
            res.Close();
        }
    }
}
