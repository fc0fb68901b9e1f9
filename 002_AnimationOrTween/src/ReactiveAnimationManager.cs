/*
 * Caches the required Animation component in Awake before calling the overridable Init, so
 * subclasses can call Play and Stop from Init.
 */
using UnityEngine;

[RequireComponent(typeof(UnityEngine.Animation))]
public class ReactiveAnimationManager : MonoBehaviour
{
    private UnityEngine.Animation _anim;

    private void Awake() {
        _anim = animation;
        Init();
	}

    protected virtual void Init() {

    }

    public void Play(string animName) {
        _anim.Play(animName);
    }

    public void Stop() {
        _anim.Stop();
    }
}
