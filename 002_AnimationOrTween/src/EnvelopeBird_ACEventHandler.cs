/*
 * Plays animName on its own AnimationController when either watched controller cues "Cue Birds";
 * other cues are ignored.
 */
using UnityEngine;

public class EnvelopeBird_ACEventHandler : AnimationControllerEventHandler
{
    public string animName;
    
    protected override void Init() {
        
    }

    protected override void Deinit() {
        
    }

    protected override void OnEvent(string evt) {
        switch (evt) {
            case "Cue Birds":
                animationController.Play(animName);
            break;
        }
    }
}
