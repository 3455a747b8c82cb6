// Stand-in for the game's server: the console program; `--main N --scene N --http N` override the ports (0 picks a free one),
// `--host A` the loopback address it listens on.
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int mainPort = 2222, scenePort = 2223, httpPort = 3000;
            string host = "127.0.0.1";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--host") { host = args[i + 1]; continue; }
                int port = int.Parse(args[i + 1]);
                if (args[i] == "--main") mainPort = port;
                else if (args[i] == "--scene") scenePort = port;
                else if (args[i] == "--http") httpPort = port;
            }
            var server = new Server();
            server.Start(mainPort, scenePort, httpPort, host);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
