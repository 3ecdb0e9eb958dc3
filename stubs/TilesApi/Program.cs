// Stand-in for the Tiles API: serves it on the prefix given (default http://127.0.0.1:5000/) and
// writes the mailed pins to the console.
using System;
using System.Threading;

namespace TilesApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5000/";
            using (var server = new TilesApiServer(prefix, Console.Out))
            {
                Console.WriteLine("Tiles API stand-in listening on {0}", prefix);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
