// Stand-in for launching the Android head: starts the app against PELBELIX_API and takes one command a line
// from standard input (tap N, type N text, pick N index, back, show, quit), printing the screen after each.
using System;
using System.Text;

namespace Pelbelix.Host
{
    public static class Program
    {
        public static void Main()
        {
            Console.OutputEncoding = Encoding.UTF8;
            HostSetup.Start(Environment.GetEnvironmentVariable("PELBELIX_API") ?? "http://127.0.0.1:5080/Api/");
            Console.WriteLine(HostSetup.Prompt ?? HostSetup.Screen());
            string line;
            while (!HostSetup.Closed && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length > 0)
                    Console.WriteLine(HostSetup.Execute(line));
            }
        }
    }
}
