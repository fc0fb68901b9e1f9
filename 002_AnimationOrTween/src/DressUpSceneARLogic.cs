/*
 * Handles AR markers in the dressing room. A found marker is mapped to a dress index. If that
 * dress is not yet available, it is unlocked, a sound plays and the GUI is told. The carriage
 * section is also unlocked if it was still locked. Init loads the empty outfit and hooks the
 * transition events, which Deinit unhooks.
 */
using System;
using UnityEngine;
using BrariLio;

public class DressUpSceneARLogic : SceneLogic
{	
	public const string OPEN_UNLOCK = "OPEN_UNLOCK";
	public const string CLOSE_UNLOCK = "CLOSE_UNLOCK";
	
	public ARManager aRManager;
	public DressUpGUI gui;
	
	public ConfigurableOutfit outfit;

	protected override void Init()
	{
		TransitionController.TransitionBegan += OnTransitionBegan;
        TransitionController.TransitionEnded += OnTransitionEnded;
		
		outfit.LoadConfiguration(OutfitConfiguration.Empty);
	}

	protected override void Deinit()
	{
		TransitionController.TransitionBegan -= OnTransitionBegan;
        TransitionController.TransitionEnded -= OnTransitionEnded;
	}
	
	private void OnTransitionEnded(string id, TransitionController.TransitionState state)
    {
        switch (id)
        {
            case OPEN_UNLOCK:
                if (state == TransitionController.TransitionState.In)
                {
                }
                else if(state == TransitionController.TransitionState.Out)
                {
                }
                break;
            case CLOSE_UNLOCK:
                if (state == TransitionController.TransitionState.In)
                {
                }
                else if (state == TransitionController.TransitionState.Out)
                {
                }
                break;
        }
    }
	
	 private void OnTransitionBegan(string id, TransitionController.TransitionState state)
    {
        switch (id)
        {
            case OPEN_UNLOCK:
                if (state == TransitionController.TransitionState.In)
                {
                }
                else if (state == TransitionController.TransitionState.Out)
                {
                }
                break;
            case CLOSE_UNLOCK:
                if (state == TransitionController.TransitionState.In)
                {
                }
                else if (state == TransitionController.TransitionState.Out)
                {
                }
                break;
        }
    }
	
	/// <summary>
	/// Section and unlockable data are fetched before availableOutfits is read. A marker whose
	/// dress is already available does nothing. doNext tells the GUI whether this unlock also
	/// opened the carriage section. An id outside 0–20 throws from DressIDByMarkerID.
	/// </summary>
	public void OnFoundMarker(int id)
	{
		Debug.Log("Found Marker:" + id);
		GameData.GetSections();
		GameData.GetUnlockables();

		if (!GameData.availableOutfits[DressIDByMarkerID(id)])
		{
			GameData.UnlockContent(OutfitConfiguration.dressNames[DressIDByMarkerID(id)]);
			
			bool doNext = false;
			
			AudioManager.Play("OutfitUnlocked");
			
			if (!GameData.IsSectionUnlocked(1))
			{
				GameData.UnlockSection(Scenes.Carriage);
				doNext = true;
			}
			
			gui.OnUnlockARContent(DressIDByMarkerID(id), doNext);
		}
	}

	public void OnLostMarker(int id)
	{
	}
	
	public void Open()
	{
	}
	
	public void Close()
	{
	}
	
	private void Update()
	{
	}
	
	/// <summary>
	/// Uses the marker's dress index for all four parts; for example, marker 6 gives (3, 3, 3, 3).
	/// </summary>
	public OutfitConfiguration GetConfigByID(int id)
	{
		return new OutfitConfiguration(DressIDByMarkerID(id), DressIDByMarkerID(id), DressIDByMarkerID(id), DressIDByMarkerID(id));
	}
	
	/// <summary>
	/// Maps marker ids 0–20 onto dress indices 2, 3 or 4, with several markers sharing one dress;
	/// markers 0, 3 and 4 all give 2. Any other id throws, so callers must pass a known marker.
	/// </summary>
	public int DressIDByMarkerID(int markerID)
	{
		switch (markerID)
		{
			case 0:
				return 2;
			case 1:
				return 3;
			case 2:
				return 4;
			case 3:
				return 2;
			case 4:
				return 2;
			case 5:
				return 2;
			case 6:
				return 3;
			case 7:
				return 4;
			case 8:
				return 4;
			case 9:
				return 3;
			case 10:
				return 4;
			case 11:
				return 4;
			case 12:
				return 2;
			case 13:
				return 3;
			case 14:
				return 4;
			case 15:
				return 2;
			case 16:
				return 4;
			case 17:
				return 2;
			case 18:
				return 3;
			case 19:
				return 4;
			case 20:
				return 4;
			default:
				throw new Exception("Incorrect ID!");
		}
	}
}
