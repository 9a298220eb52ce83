// Console start of the open-banking API stand-in (see OpenBankingApiHost):
//   mono OpenBankingApi.exe [port] [JSON file]
// The port defaults to 5090, the JSON file to the example copied beside the program.
using System;
using System.IO;
using System.Threading;

namespace OpenBankingApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 5090;
            var dataFile = args.Length > 1
                ? args[1]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OpenBankingApiData.json");
            using (var host = new OpenBankingApiHost(port, dataFile))
            {
                host.OnReceived += r => Console.WriteLine(r);
                Console.WriteLine($"Open-banking API stand-in on {host.BaseAddress}, data {Path.GetFullPath(dataFile)}");
                new ManualResetEvent(false).WaitOne();
            }
        }
    }
}
