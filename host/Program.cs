/*
 * Starts the host with the --data and --seed options, prints the first screen, then runs each
 * non-blank input line as a command until the game quits or input ends.
 */
using System;
using System.IO;

/// <summary>
/// The start: reads commands from standard input, one a line, and prints the screen after each.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".endless-runner");
        int? seed = null;
        // Options come in pairs; an unknown one skips its value, and a last option without a value
        // is ignored.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data")
            {
                data = args[i + 1];
            }
            else if (args[i] == "--seed")
            {
                seed = int.Parse(args[i + 1]);
            }
        }

        GameHost.Start(data, seed);
        Console.WriteLine(GameHost.Screen());

        string line;
        while (!GameHost.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            Console.WriteLine(GameHost.Command(line));
        }
        return 0;
    }
}
