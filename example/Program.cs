using System;

// The start: dotnet run --project example [-- SCENE [LEVEL_STRING]], then typed commands, one a line.
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Boot(args.Length > 0 ? args[0] : "Hads", args.Length > 1 ? args[1] : null);
        string line;
        while ((line = Console.ReadLine()) != null && Host.Execute(line)) { }
    }
}
