// The console host: `dotnet run --project stubs/PhoneHost -- <part folder>` starts the part,
// prints its screen, then runs one command a line from standard input and prints the screen after each.
using System;
using PhoneStandIn;

namespace PhoneHostConsole
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: PhoneHost <part folder> (001_Emoji … 006_ProcessViewerWP8)");
                return 2;
            }
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            var host = PhoneHost.Start(args[0]);
            Console.Write(host.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                Console.WriteLine("> " + line);
                try { Console.Write(host.Send(line)); }
                catch (ArgumentException ex) { Console.WriteLine("? " + ex.Message); }
            }
            return 0;
        }
    }
}
