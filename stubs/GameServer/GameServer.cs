// The stand-in for the game's server: an HttpListener on 127.0.0.1 that answers the POST forms of
// ServerController by computing from one player's state (seeded from seed.json beside it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

/// <summary>
/// The game server's stand-in. Every request is a form with "action", "device_id", "user_id" and
/// the action's fields; every answer is computed from the state it keeps.
/// </summary>
public class GameServer : IDisposable
{
    private readonly GameServerState state;
    private readonly GameServerActions actions;
    private HttpListener listener;
    private Thread thread;

    /// <summary>
    /// Loads StaticData.json, locale_*.json and seed.json from dataFolder; by default the
    /// GameServerData folder beside this assembly, where the build copies them.
    /// </summary>
    public GameServer(string dataFolder = null)
    {
        if (dataFolder == null)
        {
            string home = Path.GetDirectoryName(typeof(GameServer).Assembly.Location);
            dataFolder = Path.Combine(string.IsNullOrEmpty(home) ? AppContext.BaseDirectory : home, "GameServerData");
        }
        state = new GameServerState(dataFolder);
        actions = new GameServerActions(state);
    }

    /// <summary>
    /// The address to send requests to, e.g. http://127.0.0.1:5123/; null until started.
    /// </summary>
    public string Url { get; private set; }

    /// <summary>
    /// The server's clock: real Unix seconds plus what AdvanceTime added.
    /// </summary>
    public int Now
    {
        get { return state.Now; }
    }

    /// <summary>
    /// The current account's state: "user" (UserData fields), "cities", "tasks", "adv_tutorial",
    /// "tutorials", "league", "clan", "stock", "quest_points", "reputation" (per quest group), "rush",
    /// "raids", "heroes", "items", "trainings". Tests may change it between requests.
    /// </summary>
    public JsonObject Player
    {
        get { return state.Current; }
    }

    /// <summary>
    /// Starts listening on http://127.0.0.1:{port}/; port 0 picks a free loopback port.
    /// </summary>
    public void Start(int port = 0)
    {
        int chosen = port != 0 ? port : FreePort();
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + chosen + "/");
        listener.Start();
        Url = "http://127.0.0.1:" + chosen + "/";
        thread = new Thread(Listen) { IsBackground = true, Name = "GameServer" };
        thread.Start(listener);
    }

    public void Stop()
    {
        if (listener == null)
            return;
        listener.Close();
        listener = null;
        thread = null;
        Url = null;
    }

    public void Dispose()
    {
        Stop();
    }

    /// <summary>
    /// Moves the server's clock forward.
    /// </summary>
    public void AdvanceTime(int seconds)
    {
        lock (state)
        {
            state.Offset += seconds;
        }
    }

    private static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    private void Listen(object owner)
    {
        HttpListener http = (HttpListener)owner;
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = http.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            ThreadPool.QueueUserWorkItem(_ => Answer(context));
        }
    }

    private void Answer(HttpListenerContext context)
    {
        try
        {
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            Dictionary<string, string> form = ParseForm(body);
            string contentType;
            byte[] answer;
            lock (state)
            {
                answer = actions.Handle(form, out contentType);
            }
            context.Response.StatusCode = 200;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = answer.Length;
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }
        catch (Exception)
        {
            try
            {
                context.Response.Abort();
            }
            catch (Exception)
            {
            }
        }
    }

    private static Dictionary<string, string> ParseForm(string body)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            form[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
        }
        return form;
    }
}
