/*
 * Runs the game as a console program: prepares the save folder, builds and loads the menu scene,
 * prints its state, then executes one command per input line until input ends.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
        Directory.CreateDirectory(Application.persistentDataPath);
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frames(3);
        Console.WriteLine(Commands.Execute("show"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Echoing piped input keeps transcripts readable.
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            var result = Commands.Execute(line);
            if (result != "")
            {
                Console.WriteLine(result);
            }
        }
    }
}
