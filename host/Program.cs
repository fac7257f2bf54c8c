using System;

/// <summary>
/// The start: plays the engine's part. Reads the commands of a player from standard input, one a
/// line, and answers on standard output.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Runner runner = new Runner();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            runner.Execute(line);
        }
    }
}
