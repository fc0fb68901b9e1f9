// The BrariLio library's example scene.
using UnityEngine;

namespace RoyalBall
{
    public static partial class Scenes
    {
        static void BrariLio() {
        }
    }
}
