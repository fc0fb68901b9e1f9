/*
 * Base class that subscribes OnEvent to cues from its own AnimationController and from
 * otherController in Awake, and unsubscribes in OnDestroy. Subclasses override Init, Deinit and
 * OnEvent to react to cue strings.
 */
using UnityEngine;

[RequireComponent(typeof(AnimationController))]
public class AnimationControllerEventHandler : MonoBehaviour
{
    public AnimationController otherController;

    public AnimationController animationController {
        get {
            // Looks the component up on every access; RequireComponent guarantees it exists.
            return GetComponent<AnimationController>();
        }
    }

	private void Awake() {
        animationController.OnEvent += OnEvent;
        // otherController must be assigned, or this line throws before Init runs.
        otherController.OnEvent += OnEvent;
        Init();
	}

    private void OnDestroy() {
        animationController.OnEvent -= OnEvent;
        otherController.OnEvent -= OnEvent;
        Deinit();
    }

    protected virtual void Init() {

    }

    protected virtual void Deinit() {

    }

    protected virtual void OnEvent(string evt) {

    }
}
