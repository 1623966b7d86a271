// Stand-in for the game's servers: runs the stand-in server on its own until the process is killed.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int sfsPort = 9933;
            int httpPort = 8088;
            string data = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--sfs-port":
                        sfsPort = int.Parse(args[i + 1]);
                        break;
                    case "--http-port":
                        httpPort = int.Parse(args[i + 1]);
                        break;
                    case "--data":
                        data = args[i + 1];
                        break;
                    case "--competition-period":
                        Server.CompetitionPeriod = TimeSpan.FromSeconds(double.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture));
                        break;
                    default:
                        Console.Error.WriteLine("Usage: GameServer [--sfs-port N] [--http-port N] [--data DIR] [--competition-period SECONDS]");
                        Environment.Exit(2);
                        break;
                }
            }
            new Server(sfsPort, httpPort, data).Start();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
