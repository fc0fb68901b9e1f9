// The Dance scene.
using UnityEngine;

namespace RoyalBall
{
    public static partial class Scenes
    {
        static void Dance() {
            SceneKit kit = Common(global::Scenes.Dance);
            kit.Fill();
        }
    }
}
