// The start: does what Unity does for the game (scenes, prefabs, frames, the device's input) and runs it from
// build index 0. Input commands come from standard input, one a line; what the game logs is printed.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string dataPath = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "save");
        GameStart.Boot(dataPath);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (line == "quit") break;
            try { Device.Run(line); }
            catch (FormatException e) { Console.WriteLine("? " + e.Message); }
        }
        return 0;
    }
}
