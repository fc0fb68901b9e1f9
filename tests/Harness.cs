// The tests' host: a clean data folder and player for each test, the example's scenes and commands.
using System;
using System.IO;
using System.Reflection;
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
            Scenes.RegisterAll();
            Console.SetOut(output);
        }

        /// <summary>What the game logged so far.</summary>
        protected string Log { get { return output.ToString(); } }

        /// <summary>Forgets what was logged, to look at what comes next.</summary>
        protected void ClearLog() { output.GetStringBuilder().Clear(); }

        /// <summary>Opens a scene as the start does, as the first scene of a new launch.</summary>
        protected void Start(string scene) {
            // The game keeps per-launch flags in statics; a new launch starts them afresh.
            SetStatic(typeof(GameData), "_justLaunched", true);
            SetStatic(typeof(GameData), "_jLSet", false);
            FlurryManager.firstRun = true;
            LevelManager.firstLaunch = true;
            Engine.LoadScene(scene);
        }

        static void SetStatic(Type type, string field, object value) {
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }

        /// <summary>A new launch on the same data folder: the player forgets everything but the saved file.</summary>
        protected void Restart(string scene) { Engine.Reset(); Start(scene); }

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
