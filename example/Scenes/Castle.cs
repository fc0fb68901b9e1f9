// The CastleCutscene scene.
using UnityEngine;

namespace RoyalBall
{
    public static partial class Scenes
    {
        static void CastleCutscene() {
            SceneKit kit = Common(global::Scenes.Castle_Cutscene);
            kit.Fill();
        }
    }
}
