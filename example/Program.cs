// The start: registers the scenes, opens Intro and turns standard input into the player's input.
using System;
using UnityEngine;

namespace RoyalBall
{
    public static class Program
    {
        public static void Main() {
            Scenes.RegisterAll();
            Engine.LoadScene("Intro");
            var commands = new Commands();
            string line;
            while (!commands.quit && (line = Console.ReadLine()) != null) commands.Run(line);
        }
    }
}
