/*
 * When either watched controller cues "Cue Bird", plays the RBYB_intro1 clip on otherController.
 */
using UnityEngine;

public class IntroBird_ACEventHandler : AnimationControllerEventHandler
{
    protected override void Init() {
        
    }

    protected override void Deinit() {
        
    }

    protected override void OnEvent(string evt) {
        switch (evt) {
            case "Cue Bird":
                otherController.Play("RBYB_intro1");
            break;
        }
    }
}
