using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// Runs the built player (stubs/Player) in its own process with the stand-in server, feeding it a
/// script of commands; the scripts keep state in statics, so each run is a new process.
/// </summary>
public static class PlayerRun
{
    public class Result
    {
        public int ExitCode;
        public string Output;
    }

    /// <summary>
    /// A port nobody listens on, so that runs do not depend on the default ports being free.
    /// </summary>
    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>The repository's folder, the one holding Game.sln.</summary>
    public static string Root()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Game.sln")))
            root = Path.GetDirectoryName(root);
        return root;
    }

    /// <summary>
    /// A first run in a fresh persistent-data folder unless one is given (a folder of an earlier run
    /// keeps its saved login); the player hosts the stand-in server unless the test hosts it.
    /// </summary>
    public static Result Run(string script, string persistent = null, bool server = true, params string[] options)
    {
        string player = Path.Combine(Root(), "stubs", "Player", "bin", "Debug", "net10.0", "Player.dll");
        string scriptFile = Path.GetTempFileName();
        File.WriteAllText(scriptFile, script);

        var start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        foreach (string arg in new[] { player, "--no-sleep", "--persistent", persistent ?? NewFolder(), "--script", scriptFile })
            start.ArgumentList.Add(arg);
        if (server)
            start.ArgumentList.Add("--server");
        foreach (string option in options)
            start.ArgumentList.Add(option);
        if (Array.IndexOf(options, "--sfs-port") < 0)
        {
            foreach (string arg in new[] { "--sfs-port", FreePort().ToString(), "--http-port", FreePort().ToString() })
                start.ArgumentList.Add(arg);
        }

        using (var process = Process.Start(start))
        {
            var output = process.StandardOutput.ReadToEndAsync();
            var error = process.StandardError.ReadToEndAsync();
            if (!process.WaitForExit(180000))
                process.Kill(true);
            process.WaitForExit();
            File.Delete(scriptFile);
            return new Result { ExitCode = process.ExitCode, Output = output.Result + error.Result };
        }
    }
}
