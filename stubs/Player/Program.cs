// Stand-in for the Unity player: the options, the host map, the frame loop and the stand-in server hosted in-process.
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public const float Step = 1f / 30f;

        private static readonly string[] _hosts =
        {
            "gamedata.example", "test.gamedata.example", "poker.example", "test.poker.example", "test.example", "203.0.113.10:8083"
        };

        private static readonly Stopwatch _clock = Stopwatch.StartNew();
        private static bool _noSleep;
        private static double _gameTime;
        private static double _dropAt = -1;
        private static GameServer.Server _server;

        public static int Main(string[] args)
        {
            string script = null;
            string data = null;
            string persistent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "poker-player");
            bool startServer = false;
            bool fresh = false;
            int sfsPort = 9933;
            int httpPort = 8088;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--script": script = args[++i]; break;
                    case "--server": startServer = true; break;
                    case "--sfs-port": sfsPort = int.Parse(args[++i]); break;
                    case "--http-port": httpPort = int.Parse(args[++i]); break;
                    case "--data": data = args[++i]; break;
                    case "--persistent": persistent = args[++i]; break;
                    case "--fresh": fresh = true; break;
                    case "--no-sleep": _noSleep = true; break;
                    case "--drop-at": _dropAt = double.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture); break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        Console.Error.WriteLine("options: --script FILE --server --sfs-port N --http-port N --data DIR --persistent DIR --fresh --no-sleep --drop-at S");
                        return 2;
                }
            }

            if (fresh && Directory.Exists(persistent))
                Directory.Delete(persistent, true);
            Directory.CreateDirectory(persistent);
            Engine.PersistentDataPath = persistent;
            Engine.ResourcesPath = ResourcesFolder(sfsPort);
            string local = "http://127.0.0.1:" + httpPort;
            Engine.UrlRewriter = url => MapHost(url, local);
            SynchronizationContext.SetSynchronizationContext(new FrameContext());

            if (startServer)
            {
                _server = new GameServer.Server(sfsPort, httpPort, data);
                _server.Start();
            }

            Scenes.Register();
            Prefabs.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Splash");

            TextReader input = script != null ? new StreamReader(script) : Console.In;
            Commands commands = new Commands(input);
            try
            {
                commands.Run();
            }
            finally
            {
                // Unity saves the preferences when the application quits.
                PlayerPrefs.Save();
                if (_server != null)
                    _server.Stop();
            }
            return commands.Failed ? 1 : 0;
        }

        public static double GameTime
        {
            get { return _gameTime; }
        }

        public static double RealTime
        {
            get { return _clock.Elapsed.TotalSeconds; }
        }

        // One frame of game time; unless told not to (--no-sleep), sleeps so that game time keeps pace with real time.
        public static void Frame()
        {
            if (!_noSleep)
            {
                double ahead = _gameTime - RealTime;
                if (ahead > 0)
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
            else
            {
                // About thirty times real time: fast, yet the server's answers (a millisecond or two) still come
                // within a frame or two, as they do in real time.
                Thread.Sleep(1);
                // Game time stands still while an HTTP answer is on its way (two seconds at most), as if the
                // network were as fast as the game clock.
                Stopwatch waited = Stopwatch.StartNew();
                while (Engine.PendingRequests > 0 && waited.Elapsed.TotalSeconds < 2)
                    Thread.Sleep(1);
            }
            Engine.Step(Step);
            _gameTime += Step;
            if (_dropAt >= 0 && _gameTime >= _dropAt && _server != null)
            {
                _dropAt = -1;
                Console.WriteLine("[player] the server drops the connections");
                _server.DropConnections();
            }
        }

        // The client takes the SFS port from the build configuration: another port gets a copy of it.
        private static string ResourcesFolder(int sfsPort)
        {
            string built = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (sfsPort == 9933)
                return built;
            string copy = Path.Combine(Path.GetTempPath(), "poker-player-resources-" + sfsPort);
            foreach (string file in Directory.GetFiles(built, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(copy, Path.GetRelativePath(built, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
            string config = Path.Combine(copy, "BuildConfig.json");
            File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), "\"poker.port\"\\s*:\\s*\"\\d+\"", "\"poker.port\": \"" + sfsPort + "\""));
            return copy;
        }

        // The product's hosts go to the stand-in server, with the same path and query.
        private static string MapHost(string url, string local)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                return url;
            string host = uri.IsDefaultPort ? uri.Host : uri.Host + ":" + uri.Port;
            if (Array.IndexOf(_hosts, host) < 0 && Array.IndexOf(_hosts, uri.Host) < 0)
                return url;
            return local + uri.PathAndQuery;
        }

        // Continuations and Progress<T> callbacks posted from other threads run on the frame loop.
        private sealed class FrameContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                Engine.Post(() => d(state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
