// The start: `dotnet run --project host -- [--data DIR]`; one command a line from stdin
// (see GameHost.Run), the screen's state printed after each.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Gravityball");
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--data")
                data = args[i + 1];

        var host = new GameHost(data);
        Console.WriteLine(host.State());
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            if (line == "quit")
                break;
            Console.WriteLine("> " + line);
            Console.WriteLine(host.Run(line));
        }
        return 0;
    }
}
