// Stand-in for the online score service's host: starts ScoreService on 127.0.0.1 and runs until killed.
using System;
using System.Threading;

namespace ScoreoidServer
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            int port = 5080;
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
            }
            ScoreService service = new ScoreService();
            service.Start(port);
            Console.WriteLine("Score service stand-in listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
