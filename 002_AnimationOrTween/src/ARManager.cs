/*
 * Connects AR tracking callbacks from the base app manager to scene-specific logic through public
 * Action delegates. Init uses LevelManager.currentScene to decide what to wire. The dress-up scene
 * gets the marker found and lost callbacks, and the carriage scene also gets the AR enable and
 * disable callbacks. Each overridden hook updates _hasMarker and raises its delegate only when
 * something is subscribed. The AR property reads its state from solutionLayer and switches through
 * EnableAR or DisableAR, and Start turns AR off.
 */
using UnityEngine;
using System.Collections;
using System;

using BrariLio;

public class ARManager : BARAppManager
{
    public Action<int> DidFindMarker;
    public Action<int> DidLoseMarker;
    public Action ARDidEnable;
    public Action ARDidDisable;

    public SceneLogic sceneLogic;

    private bool _hasMarker;

    public bool hasMarker {
        get {
            return _hasMarker;
        }
    }
    
    /// <summary>
    /// The getter expects solutionLayer to be a VuforiaAdapter; for any other type the `as` cast
    /// yields null.
    /// </summary>
    public bool AR {
        get {
            return (solutionLayer as VuforiaAdapter).AR;
        }
        set {
            if(value) {
                solutionLayer.EnableAR();
            } else {
                solutionLayer.DisableAR();
            }
        }
    }
    
    /// <summary>
    /// Scenes other than Dressup and Carriage wire nothing, so the delegates stay empty and the
    /// hooks below raise nothing.
    /// </summary>
    public override void Init() {
        switch (LevelManager.currentScene) {
            case Scenes.Dressup:
                InitDressup();
            break;

            case Scenes.Carriage:
                InitCarriage();
            break;
        }
    }

    private void Start() {
        AR = false;
    }

    private IEnumerator ARDisabler() {
        yield return new WaitForSeconds(1);
        AR = false;
    }

    private void OnDestroy() {
        
    }

    private void InitDressup() {
        // The cast throws InvalidCastException unless sceneLogic is a DressUpSceneARLogic, so the
        // assigned logic must match the scene.
        DressUpSceneARLogic manager = (DressUpSceneARLogic)sceneLogic;

        DidFindMarker += manager.OnFoundMarker;
        DidLoseMarker += manager.OnLostMarker;
    }

    private void DeinitDressup() {
        
    }

    private void InitCarriage() {
        CarriageSceneARLogic manager = (CarriageSceneARLogic)sceneLogic;

        ARDidEnable += manager.EnableAR;
        ARDidDisable += manager.DisableAR;
        DidFindMarker += manager.MarkerFound;
        DidLoseMarker += manager.MarkerLost;
    }

    private void DeinitCarriage() {
        
    }

    protected override void ARDisabled(object data) {
        // Turning AR off also clears the marker flag, so hasMarker is false until the next
        // FoundMarker.
        _hasMarker = false;
        Debug.Log("AR Disabled.");
        if (ARDidDisable != null) {
            ARDidDisable();
        }
    }

    protected override void AREnabled(object data) {
        Debug.Log("AR Enabled.");
        if (ARDidEnable != null) {
            ARDidEnable();
        }
    }

    protected override void FoundMarker(int id) {
        // A single flag covers every marker id, so losing any marker clears it even if another was
        // found later.
        _hasMarker = true;
        if (DidFindMarker != null) {
            DidFindMarker(id);
        }
    }

    protected override void LostMarker(int id) {
        _hasMarker = false;
        if (DidLoseMarker != null) {
            DidLoseMarker(id);
        }
    }
}
