// The CarriageCustomization scene.
using UnityEngine;

namespace RoyalBall
{
    public static partial class Scenes
    {
        static void CarriageCustomization() {
            SceneKit kit = Common(global::Scenes.Carriage);
            kit.Fill();
        }
    }
}
