// The tests' host: a clean data folder and player for each test, the example's scenes and commands.
using System;
using System.IO;
using System.Linq;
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
            ResetGameStatics();
            SystemInfo.device = new DeviceProfile();
            Scenes.RegisterAll();
            Console.SetOut(output);
        }

        /// <summary>What the game logged so far.</summary>
        protected string Log { get { return output.ToString(); } }

        /// <summary>Forgets what was logged, to look at what comes next.</summary>
        protected void ClearLog() { output.GetStringBuilder().Clear(); }

        /// <summary>A saved game past the dress-up walkthrough, with the carriage section unlocked and revealed.</summary>
        protected static void ReturningPlayer() {
            foreach (string key in new[] { "DressUp_First_Playthrough", "Section_1_Unlocked", "Section_2_Unlocked", "DressUp_Reveal_Seen", "Carriage_Reveal_Seen" })
                PlayerPrefs.SetString(key, "True");
        }

        /// <summary>Opens a scene as the start does.</summary>
        protected void Start(string scene) { Engine.LoadScene(scene); }

        /// <summary>A new launch on the same data folder: the player forgets everything but the saved file.</summary>
        protected void Restart(string scene) { Engine.Reset(); ResetGameStatics(); Start(scene); }

        /// <summary>The game's static fields back to their initial values, as in a new process (the static constructor runs again).</summary>
        static unsafe void ResetGameStatics() {
            foreach (Type t in typeof(GameData).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters && !t.Name.StartsWith("<"))) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (t.TypeInitializer != null) ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())();
            }
        }

        protected void Run(params string[] lines) { foreach (string line in lines) Assert.True(commands.Run(line), line); }

        protected static T Find<T>() where T : Component { return SceneKit.Find<T>(); }

        /// <summary>Whether the animation plays that clip, as the host's look lists it.</summary>
        protected static bool Plays(Animation animation, string clip) { return Commands.Playing(animation).Contains(clip); }

        public void Dispose() {
            Engine.Reset();
            Console.SetOut(console);
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        }
    }
}
