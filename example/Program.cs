using System;

/// <summary>
/// The start: loads MainScene, then reads the player's commands from standard input, one a line,
/// and prints the log and the texts that changed on screen after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Start();
        Print();
        string line;
        while (!Host.Quitting && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            var error = Host.Execute(line);
            if (error != null) Console.WriteLine("! " + error);
            Print();
        }
    }

    private static void Print()
    {
        Host.TakeLog().ForEach(l => Console.WriteLine("log: " + l));
        Host.TakeScreenChanges().ForEach(Console.WriteLine);
    }
}
