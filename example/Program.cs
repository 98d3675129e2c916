using System;

namespace Example
{
    /// <summary>
    /// Starts the game: builds the scene, then reads commands from standard input, one a line.
    /// "dotnet run --project example -- parts" runs the parts that the scene does not hold.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "parts")
            {
                Parts.Run();
                return;
            }
            Scene.Build();
            Console.WriteLine("commands: click Type.Method [value], press x y, release, wait seconds, show");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                try
                {
                    Host.Execute(line, Console.Out);
                }
                catch (Exception e)
                {
                    Console.WriteLine("cannot do \"" + line + "\": " + (e.InnerException ?? e).Message);
                }
            }
        }
    }
}
