// The tests' host: a clean data folder and player for each test, the example's scenes and commands.
using System;
using System.IO;
using RoyalBall;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RoyalBall.Tests
{
    public abstract class GameTest : IDisposable
    {
        readonly TextWriter console = Console.Out;
        readonly StringWriter output = new StringWriter();
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "royalball-" + Guid.NewGuid().ToString("N"));
        protected readonly Commands commands = new Commands();

        protected GameTest() {
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", dataPath);
            Engine.Reset();
            ResetGameStatics();
            Scenes.RegisterAll();
            Console.SetOut(output);
        }

        /// <summary>What the game logged so far.</summary>
        protected string Log { get { return output.ToString(); } }

        /// <summary>Forgets what was logged, to look at what comes next.</summary>
        protected void ClearLog() { output.GetStringBuilder().Clear(); }

        /// <summary>Opens a scene as the start does.</summary>
        protected void Start(string scene) { Engine.LoadScene(scene); }

        /// <summary>A new launch on the same data folder: the player forgets everything but the saved file.</summary>
        protected void Restart(string scene) { Engine.Reset(); ResetGameStatics(); Start(scene); }

        /// <summary>The game's static fields start over, as in a new process (e.g. FlurryManager.firstRun, GameData.justLaunched).</summary>
        static void ResetGameStatics() {
            foreach (Type t in typeof(GameData).Assembly.GetTypes())
                if (!t.ContainsGenericParameters) t.TypeInitializer?.Invoke(null, null);
        }

        protected void Run(params string[] lines) { foreach (string line in lines) Assert.True(commands.Run(line), line); }

        protected static T Find<T>() where T : Component { return SceneKit.Find<T>(); }

        public void Dispose() {
            Engine.Reset();
            Console.SetOut(console);
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        }
    }
}
