// Stand-in for the game's server: the console program (settings: ROBIN_SERVER_PORT, ROBIN_LIVE_PORT).
using System;
using System.Threading;

namespace RobinGameServer
{
    public static class Program
    {
        public static int Port(string variable, int defaultPort)
        {
            string value = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(value) ? defaultPort : int.Parse(value);
        }

        public static void Main()
        {
            GameServer server = new GameServer();
            server.Start(Port("ROBIN_SERVER_PORT", GameServer.DEFAULT_WEB_PORT), Port("ROBIN_LIVE_PORT", GameServer.DEFAULT_LIVE_PORT));
            Console.WriteLine("game server on 127.0.0.1; stop with Ctrl+C");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
