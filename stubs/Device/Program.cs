// Stand-in for the phone: reads one command a line from stdin and prints the screen after each.
using System;

namespace Device
{
    public static class Program
    {
        public static void Main()
        {
            var phone = new Phone();
            // A blank line ends each screen.
            Console.WriteLine(phone.Start() + Environment.NewLine);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length > 0)
                {
                    Console.WriteLine("> " + line.Trim());
                    Console.WriteLine(phone.Run(line) + Environment.NewLine);
                }
            }
            // The app's worker threads would keep the process alive.
            Environment.Exit(0);
        }
    }
}
