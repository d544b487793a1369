// Stand-in of the online piano music service that the game reads its piece lists from. It serves
// the pieces in Pieces/ (a folder per group): POST /v1/piano/pianomusic lists them, and a GET of
// each listed url answers the piece. Start: dotnet run --project stubs/PianoService -- http://127.0.0.1:5080/
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace PianoService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            Start(address);
            Console.WriteLine("piano service listening on " + address);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Listens on the address (http://127.0.0.1:port/) until the listener is closed.</summary>
        public static HttpListener Start(string address)
        {
            if (!address.EndsWith('/')) address += "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            string root = Path.Combine(AppContext.BaseDirectory, "Pieces");
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException) { break; }
                    Answer(context, address, root);
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Answer(HttpListenerContext context, string address, string root)
        {
            string path = context.Request.Url.AbsolutePath;
            string body = null;
            if (context.Request.HttpMethod == "POST" && path == "/v1/piano/pianomusic")
            {
                body = List(address, root);
            }
            else if (context.Request.HttpMethod == "GET" && path.StartsWith("/pieces/"))
            {
                string file = Path.Combine(root, Uri.UnescapeDataString(path.Substring("/pieces/".Length)));
                if (File.Exists(file)) body = File.ReadAllText(file);
            }
            context.Response.StatusCode = body == null ? 404 : 200;
            context.Response.ContentType = "application/json; charset=utf-8";
            byte[] bytes = Encoding.UTF8.GetBytes(body ?? "{\"code\":404,\"message\":\"not found\"}");
            context.Response.OutputStream.Write(bytes);
            context.Response.Close();
        }

        /// <summary>{code, data: [{name, list: [{id, name, duration, url}]}], message}, a group a
        /// folder; duration = steps × 60 / BeatRate seconds.</summary>
        static string List(string address, string root)
        {
            var data = Directory.GetDirectories(root).OrderBy(d => d, StringComparer.Ordinal).Select(dir => new
            {
                name = Path.GetFileName(dir),
                list = Directory.GetFiles(dir, "*.json").OrderBy(f => f, StringComparer.Ordinal).Select(file =>
                {
                    using JsonDocument piece = JsonDocument.Parse(File.ReadAllText(file));
                    JsonElement p = piece.RootElement;
                    int seconds = p.GetProperty("AllPlayList").GetArrayLength() * 60 / p.GetProperty("BeatRate").GetInt32();
                    return new
                    {
                        id = int.Parse(p.GetProperty("SoundId").GetString()),
                        name = p.GetProperty("Name").GetString(),
                        duration = string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60),
                        url = address + "pieces/" + Uri.EscapeDataString(Path.GetFileName(dir)) + "/" + Uri.EscapeDataString(Path.GetFileName(file)),
                    };
                }).ToList(),
            });
            return JsonSerializer.Serialize(new { code = 0, data, message = "success" }, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
        }
    }
}
