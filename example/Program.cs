// The start: it does the engine's part for the game's code. It reads commands, one a line, from
// standard input; the first argument, if any, is the random seed.
using System;

namespace H.Games.Slings.Example
{
    /// <summary>
    /// Loads the startup scene and plays the typed commands.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var session = new Session(args.Length > 0 ? int.Parse(args[0]) : 8);
            Console.WriteLine("startup scene loaded");
            Console.WriteLine(session.Report());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                Console.WriteLine(session.Run(line));
            }
        }
    }
}
