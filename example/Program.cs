// Starts the game: loads GameScene and plays it from typed commands, one a line, until quit or the end of input.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        string prefsFile = args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WordSearch", "playerprefs.txt");
        Host host = new Host(prefsFile);
        Console.Write(host.Draw());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine("> " + line);
            Console.Write(host.Do(line));
        }
    }
}
