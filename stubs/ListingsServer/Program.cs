// Stand-in for the listings server that the program talks to: console entry point.
using System;
using System.IO;
using System.Threading;

namespace ListingsServer
{
    /// <summary>
    /// Runs the server as "mono ListingsServer.exe &lt;port&gt;", reading its data from the exe's folder.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port) || port <= 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: ListingsServer.exe <port>");
                return 2;
            }

            string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            Server server = new Server(folder);
            server.Start(port);
            Console.WriteLine("Listings server on http://127.0.0.1:" + port + "/ (data in " + folder + ")");

            // No stdin when run in the background, so block on a handle instead of ReadLine.
            new ManualResetEvent(false).WaitOne();
            return 0;
        }
    }
}
