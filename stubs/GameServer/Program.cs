// Stands in for the game's own HTTP server (the /user/ and /tournament/ addresses and the asset bundle host), on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string seed = Environment.GetEnvironmentVariable("SLOTS_SEED");
            Game game = new Game(Setting("SLOTS_NEW_COINS", 100000), Setting("SLOTS_NEW_LEVEL", 1),
                seed == null ? new Random() : new Random(int.Parse(seed)),
                Setting("SLOTS_ADS", 3), Setting("SLOTS_MACHINE_ADS", 0), Setting("SLOTS_SHOP", 1));
            int port = args.Length > 0 ? int.Parse(args[0]) : Setting("SLOTS_PORT", 8000);
            Listen(game, port);
            Console.WriteLine("listening http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        static int Setting(string name, int unset)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? unset : int.Parse(value);
        }

        /// <summary>
        /// Starts answering on http://127.0.0.1:port/ from one background thread, one request at a
        /// time, so a seeded run draws its numbers in the order the requests arrive. Stop the
        /// returned listener to end it.
        /// </summary>
        public static HttpListener Listen(Game game, int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    Serve(game, context);
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        static void Serve(Game game, HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string route = path.Trim('/');
            int status = 200;
            byte[] body = new byte[0];
            if (path.StartsWith("/AssetBundles/"))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "AssetBundles", Path.GetFileName(path));
                if (File.Exists(file))
                    body = File.ReadAllBytes(file);
                else
                    status = 404;
            }
            else if (route == "user" || route == "tournament")
            {
                try
                {
                    body = Encoding.ASCII.GetBytes(game.Reply(route, context.Request.QueryString));
                }
                catch (Exception e)
                {
                    status = 400;
                    body = Encoding.ASCII.GetBytes(e.Message);
                }
            }
            else
                status = 404;
            Console.Error.WriteLine(status + " " + context.Request.Url.PathAndQuery);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
