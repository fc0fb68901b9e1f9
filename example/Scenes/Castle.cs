// The CastleCutscene scene: the carriage ride to the castle, then on to the ball.
using UnityEngine;

namespace RoyalBall
{
    public static partial class Scenes
    {
        static void CastleCutscene() {
            SceneKit kit = Common(global::Scenes.Castle_Cutscene);
            CastleCutsceneLogic logic = kit.Add<CastleCutsceneLogic>("Castle Cutscene Logic");
            logic.sceneCam = kit.Add<Camera>("Cutscene Camera");
            logic.gui = kit.Add<FakeGUI>("Fake GUI");
            // The clip that ends with the SequenceComplete event.
            logic.anim = Animated(kit, "CastleCutscene", "CastleCutscene");
            logic.invitationLogic = Invitation(kit, logic.sceneCam);
            kit.Fill();
        }
    }
}
