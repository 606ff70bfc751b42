using System;

namespace Example
{
    /// <summary>
    /// The start of the game: does the engine's part. Registers the scenes, loads the first one,
    /// runs frames, then reads commands from standard input, one per line, until quit or the end
    /// of the input. The game's flags (--settings-folder DIR, --debug ...) reach it unchanged
    /// through Environment.GetCommandLineArgs.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Scenes.Register();
            Commands.Start();
            string line;
            while (!UnityEngine.Host.IsQuitting && (line = Console.ReadLine()) != null && Commands.Run(line))
            {
            }
        }
    }
}
