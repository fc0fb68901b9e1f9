// The DressUp scene.
using UnityEngine;

namespace RoyalBall
{
    public static partial class Scenes
    {
        static void DressUp() {
            SceneKit kit = Common(global::Scenes.Dressup);
            kit.Fill();
        }
    }
}
