// The host's part of the start (a stand-in for the Unity player, which is not rebuilt): opens the first scene with the game's MainMono and runs the player loop.
using TerminalLib;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        // Usage: Player [--frames N]; the game's log goes to the console.
        public static int Main(string[] args)
        {
            int frames = 300;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--frames")
                {
                    frames = int.Parse(args[i + 1]);
                }
            }
            // The stand-in reads the game's data from the first folder named Assets above the working
            // directory. InitStateRequest loads no scene: the first state runs in the scene the player opens, as Unity opens the first scene of the build.
            PlayerLoop.OpenScene("initState");
            new GameObject("MainMono").AddComponent<MainMono>().StartGame = true;
            PlayerLoop.Run(frames);
            return 0;
        }
    }
}
