// Stand-in for the game's server (a plain stand-in, not a rebuilt server): see README.md.
// Runs the server on 127.0.0.1 until Enter is pressed (or the input ends).
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Server server = new Server();
            server.Start(args.Length > 0 ? int.Parse(args[0]) : Server.DefaultPort);
            Console.WriteLine("Game server on http://127.0.0.1:" + (args.Length > 0 ? args[0] : Server.DefaultPort.ToString()) + "/");
            if (Console.ReadLine() == null)
            {
                Thread.Sleep(Timeout.Infinite);
            }
            server.Stop();
            return 0;
        }
    }
}
