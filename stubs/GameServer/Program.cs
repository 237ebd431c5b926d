// Stands in for the game's server process: runs ServerHost on 127.0.0.1 until it is stopped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
namespace GameServer;

public static class Program
{
    /// <summary>
    /// Settings: GAME_SERVER_PORT (default 8700) and GAME_DATA_PATH, the client's data folder, whose
    /// sibling ResControl folder is served (without it, ./ResControl).
    /// </summary>
    public static void Main(string[] args)
    {
        int port = int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out int set) ? set : 8700;
        string dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
        string resControl = string.IsNullOrEmpty(dataPath) ? "ResControl" : Path.Combine(dataPath, "..", "ResControl");
        ServerHost host = ServerHost.Start(port, resControl);
        Console.WriteLine("GameServer: listening on http://127.0.0.1:" + host.Port + "/, serving " + Path.GetFullPath(resControl));
        host.WaitForShutdown();
        host.Dispose();
    }
}
