using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    // Starts the game as the engine would: registers the scenes, loads the first, then runs the loop on
    // typed commands (or a file piped in) and quits when they end.
    public static class Program
    {
        public static void Main(string[] args)
        {
            Scenes.Register();
            SceneManager.LoadScene(args.Length > 0 ? args[0] : "menu");
            Engine.Frame();
            if (!Console.IsInputRedirected)
                Console.WriteLine(Host.Help);
            string line;
            while ((line = Console.ReadLine()) != null)
                Host.Execute(line);
            Engine.Quit();
            Debug.Flush();
        }
    }
}
