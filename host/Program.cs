// The start: does the engine's part for the game scripts. Builds the scene, then reads one command a
// line from standard input and runs frames between them.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        EngineHost.LogToStderr = Environment.GetEnvironmentVariable("HOST_LOG") != null;
        SceneBuilder.Register();
        EngineHost.LoadScene(0);
        EngineHost.Run(0.2f);
        Console.WriteLine("ready: show, tap <object>, call <object> <Component>.<Method> [arg], drag x1 y1 x2 y2, key escape, wait <seconds>, quit");
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit")
            {
                Application.Quit();
                break;
            }
            Console.WriteLine("> " + line);
            string output = HostCommands.Run(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
    }
}
