// The tests' host: a clean data folder and player for each test, the example's scenes and commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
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

        /// <summary>The game's static fields as a new process starts with them, taken before any test runs the game.</summary>
        static readonly (FieldInfo field, object value)[] launchStatics = typeof(GameData).Assembly.GetTypes()
            .Where(t => !t.ContainsGenericParameters)
            .Select(t => { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t; })
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .Select(f => (f, Copy(f.GetValue(null)))).ToArray();

        /// <summary>The game's static fields start over, as in a new process (e.g. FlurryManager.firstRun, GameData.justLaunched).</summary>
        static void ResetGameStatics() { foreach (var (field, value) in launchStatics) field.SetValue(null, Copy(value)); }

        /// <summary>A copy of arrays and the game's own data objects; engine objects, delegates and values as they are.</summary>
        static object Copy(object value) {
            if (value is Array array) {
                array = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++) array.SetValue(Copy(array.GetValue(i)), i);
                return array;
            }
            if (value == null || value.GetType().Assembly != typeof(GameData).Assembly || value is Delegate || value is UnityEngine.Object || value.GetType().IsValueType) return value;
            object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            for (Type t = copy.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, Copy(f.GetValue(copy)));
            return copy;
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
