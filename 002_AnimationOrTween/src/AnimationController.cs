/*
 * Passes string cues given to CueEvent on to any OnEvent subscribers, and plays named clips on the
 * required Animation component or sounds through AudioManager.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Animation))]
public class AnimationController : MonoBehaviour
{
    public Action<string> OnEvent;
    
    public void CueEvent(string s) {
        if(OnEvent != null) {
            OnEvent(s);
        }
    }

    public void Play(string animName) {
        // Assigning the clip also makes the named state the component's default clip, not only the
        // one being played.
        animation.clip = animation[animName].clip;
        animation.Play(animName);
    }

    public void PlayAudio(string clip) {
        AudioManager.Play(clip);
    }
}
