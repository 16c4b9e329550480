// Stand-in for the tracker server (not the server itself): `dotnet run --project stubs/Tracker -- PORT`
// serves the reports on 127.0.0.1:PORT until the process is stopped.
using System;
using System.Threading;

namespace Tracker
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            TrackerServer server = new TrackerServer(int.Parse(args[0]));
            Console.WriteLine("tracker stand-in on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
