using UnityEngine;
using System;
using BrariLio;

/// <summary>
/// Switches the carriage scene between the AR camera and the scene camera and shows the
/// augmentations that match each mode and marker state.
/// </summary>
public class CarriageSceneARLogic : SceneLogic 
{
    /// <summary>
    /// Ids passed to environment.ShowSpecific; each mode shows its own set, so a new augmentation
    /// needs an id here and a call in EnableAR/DisableAR or MarkerFound.
    /// </summary>
    public const int AR_ENVIRONMENT = 0;                    //Scene Aug Ids
    public const int AR_BIRD = 1;
    public const int NON_AR_ENVIRONMENT = 2;
    public const int NON_AR_BIRD = 3;
    public const int NON_AR_BACKDROP = 4;
    
    public CarriageSceneLogic sceneLogic;                   //main logic for the scene

    public BARAugmentation environment;                     //Augmentation Holder
    public Camera ARCamera;                                 //Ar Camera
    public Camera NonARCamera;                              //Non Ar Camera - Camera rendering the actual scene

        
    private Camera activeCam;                               //Active camera
    public Camera activeCamera { get { return activeCam; } }//Accessor       
    
    public System.Action<bool> OnARMarkerFound;

    public GameObject windowSheensHolder;
    /// <summary>
    /// AR camera mask captured in Init so ARCameraRestoreCullingMask can undo ARCameraCullNone.
    /// </summary>
    private int cullingMask;    

    public void ARCameraCullNone()
    {
        // -1 sets every layer bit, so the AR camera renders all layers until the mask is restored.
        ARCamera.cullingMask = -1;
    }

    public void ARCameraRestoreCullingMask()
    {
        ARCamera.cullingMask = cullingMask;
    }

    protected override void Init()
    {
        // Must run before any ARCameraCullNone call, otherwise the "restored" mask would be the
        // all-layers one.
        cullingMask = ARCamera.cullingMask;
        //non ar camera is the active one by default
        activeCam = NonARCamera;        
        sceneLogic.invitationLogic.sceneCamera = activeCam;
    }

    protected override void Deinit()
    {
    }

    public void EnableAR()
    {
        //Hide all augmentations and the carriage
        environment.Hide();                             
        // The current configuration is cached before hiding, so MarkerFound can bring the same
        // carriage back once a marker is seen.
        sceneLogic.CacheAndHideCarriage();

        ARCamera.enabled = true;                                //Enable AR Camera
        NonARCamera.enabled = false;                            //Disable Non-AR one
        activeCam = ARCamera;                                   //Update Active Camera Reference
        // The invitation renders through whichever camera is active, so it is kept in step on
        // every switch.
        sceneLogic.invitationLogic.sceneCamera = activeCam;

        //Disable window sheens / everything else window related
        windowSheensHolder.SetActiveRecursively(false);
    }

    public void DisableAR()
    {
        Debug.Log("!AR");
        //hide all augmentations and show only non-AR elements    
        sceneLogic.ShowCachedCarriage();
        
        // Hide first so none of the AR-only augmentations stay visible alongside the non-AR set.
        environment.Hide();
        environment.ShowSpecific(NON_AR_ENVIRONMENT);
        environment.ShowSpecific(NON_AR_BIRD);
        environment.ShowSpecific(NON_AR_BACKDROP);
        
        ARCamera.enabled = false;                               //Disable AR Camera
        NonARCamera.enabled = true;                             //Non ar camera render
        activeCam = NonARCamera;                                //Update reference 
        
        sceneLogic.invitationLogic.sceneCamera = activeCam;

        //Re-Enable window sheens / everything else window related
        windowSheensHolder.SetActiveRecursively(true);
    }

    public void MarkerFound(int id)
    {
        environment.ShowSpecific(AR_ENVIRONMENT);
        environment.ShowSpecific(AR_BIRD);
        // Carriage reappears with the configuration cached when AR was enabled.
        sceneLogic.ShowCachedCarriage();        
            
        if (OnARMarkerFound != null)
            OnARMarkerFound(true);
    }

    public void MarkerLost(int id)
    {
        environment.Hide();
        // HideCarriage does not re-cache, so the cached configuration survives repeated lost/found
        // cycles.
        sceneLogic.HideCarriage();
        
        if (OnARMarkerFound != null)
            OnARMarkerFound(false);
    }

    public void InvitationOpened()
    {
        // Disables whichever camera is active now, so opening and closing must happen in the same
        // mode.
        activeCam.enabled = false;
    }

    public void InvitationClosed()
    {
        activeCam.enabled = true;
    }
}
