// Console start of the module-service stand-in (see ModuleServiceHost):
//   mono ModuleService.exe [port] [data folder]
// The port defaults to 5080, the data folder to the one copied beside the program.
using System;
using System.IO;
using System.Threading;

namespace ModuleService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            var dataFolder = args.Length > 1
                ? args[1]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ModuleServiceData");
            using (var host = new ModuleServiceHost(port, dataFolder))
            {
                host.OnReceived += r => Console.WriteLine($"{r.Method} {r.Path} {r.Body}");
                Console.WriteLine($"Module service stand-in on {host.BaseAddress}, data {Path.GetFullPath(dataFolder)}");
                new ManualResetEvent(false).WaitOne();
            }
        }
    }
}
