using System;

namespace Example
{
    /// <summary>
    /// The start of the game: does the engine's part. Sets the product as the build would
    /// (--product Core|Zen|Booby|Poker|Jugo|Puz, Zen by default), registers the scenes, loads the
    /// first one, runs frames, then reads commands from standard input, one per line, until quit
    /// or the end of the input. The game's flags (--settings-folder DIR, --debug ...) reach it
    /// unchanged through Environment.GetCommandLineArgs.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            int productFlag = Array.IndexOf(args, "--product");
            if (productFlag >= 0 && productFlag + 1 < args.Length)
            {
                BRIREVAN.Products.Product.ProductCode = (BRIREVAN.ProductCode)Enum.Parse(typeof(BRIREVAN.ProductCode), args[productFlag + 1], true);
            }
            Scenes.Register();
            Commands.Start();
            string line;
            while (!UnityEngine.Host.IsQuitting && (line = Console.ReadLine()) != null && Commands.Run(line))
            {
            }
        }
    }
}
