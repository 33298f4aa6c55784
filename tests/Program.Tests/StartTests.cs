using System;
using System.IO;
using TerminalLib;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class StartTests
    {
        /// <summary>
        /// As the player starts the game: the first scene holds MainMono with StartGame set, and the
        /// player loop's first frame calls its Start, which creates the StateMachine and its data.
        /// The data's first need is the prefab MainSpriteReferenceGameObject; prefabs are engine
        /// content and are not written, so the start ends there with the code's own messages naming
        /// it, the exception is logged and the loop goes on.
        /// </summary>
        [Fact]
        public void StartEndsOnTheFirstPrefabNamedByTheCode()
        {
            TestPaths.FreshPersistentData();
            MainMono._stateMachine = null;
            TextWriter console = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                PlayerLoop.OpenScene("initState");
                new GameObject("MainMono").AddComponent<MainMono>().StartGame = true;
                Assert.True(PlayerLoop.RunFrames(1));
                PlayerLoop.End();
            }
            finally
            {
                Console.SetError(console);
            }

            string text = log.ToString();
            int unable = text.IndexOf("Error: Unable to load gameObject 'MainSpriteReferenceGameObject'");
            int instantiate = text.IndexOf("Error: Try to instantiate prefab: MainSpriteReferenceGameObject");
            int exception = text.IndexOf("Exception: ");
            Assert.True(unable >= 0 && unable < instantiate && instantiate < exception, text);
            string startException = text.Substring(exception, text.IndexOf("Error: ", exception) - exception);
            Assert.Contains("ArgumentException", startException);
            Assert.Contains("StateMachineData..ctor", startException);
            Assert.Contains("MainMono.Start", startException);
            Assert.Null(MainMono._stateMachine);
        }
    }
}
