/*
 * Lets the player browse, delete and pick saved outfit configurations. Open enables the wardrobe
 * camera, loads the saved list from GameData and shows the first entry. Button ids that arrive
 * through gui.ExtraEvent then step through, remove or select entries, with the index wrapping at
 * both ends. Handlers for transition events are added in Init and removed in Deinit.
 */
using UnityEngine;
using BrariLio;

public class WardrobeLogic : SceneLogic {

	public const string OPEN_WARDROBE = "OPEN_WARDROBE";
	public const string CLOSE_WARDROBE = "CLOSE_WARDROBE";

	public Camera cam;
	public ConfigurableOutfit outfit;
	OutfitConfiguration[] configs;
	int _currentConfig;
	public DressUpGUI gui;
	public event System.Action DressSelected;

	protected override void Init ()
	{
		gui.ExtraEvent += OnExtraEvent;
		TransitionController.TransitionBegan += OnTransitionBegan;
		TransitionController.TransitionEnded += OnTransitionEnded;
	}

	protected override void Deinit ()
	{
		TransitionController.TransitionBegan -= OnTransitionBegan;
		TransitionController.TransitionEnded -= OnTransitionEnded;
	}

	void OnTransitionBegan(string id, TransitionController.TransitionState state)
	{
		switch(id)
		{
		case OPEN_WARDROBE:
			switch(state)
			{
			case TransitionController.TransitionState.In:
				break;
			case TransitionController.TransitionState.Out:
				break;
			}
			break;
		case CLOSE_WARDROBE:
			switch(state)
			{
			case TransitionController.TransitionState.In:
				break;
			case TransitionController.TransitionState.Out:
				break;
			}
			break;
		}
	}

	void OnTransitionEnded(string id, TransitionController.TransitionState state)
	{
		switch(id)
		{
		case OPEN_WARDROBE:
			switch(state)
			{
			case TransitionController.TransitionState.In:
				break;
			case TransitionController.TransitionState.Out:
				break;
			}
			break;
		case CLOSE_WARDROBE:
			switch(state)
			{
			case TransitionController.TransitionState.In:
				break;
			case TransitionController.TransitionState.Out:
				break;
			}
			break;
		}
	}

	void OnExtraEvent(string id)
	{
		// configs is assigned only in Open, so Open has to run before any of these ids arrive.
		switch(id)
		{
		case "Next Dress":
			if(configs.Length == 0)
				break;
			// Mathf.Repeat wraps the index: with 3 outfits, Next from 2 gives 0 and Prev from 0
			// gives 2.
			_currentConfig = (int) Mathf.Repeat(_currentConfig + 1, configs.Length);
			outfit.LoadConfiguration(configs[_currentConfig]);
			break;
		case "Prev Dress":
			if(configs.Length == 0)
				break;
			_currentConfig = (int) Mathf.Repeat(_currentConfig - 1, configs.Length);
			outfit.LoadConfiguration(configs[_currentConfig]);
			break;
		case "Remove Dress":
			if(configs.Length == 0)
				break;
			Debug.Log("Removing Configuration: " + configs[_currentConfig].Report());
			// The removed slot is nulled, the array is passed through OutfitConfiguration.Clean,
			// and the result is saved at once.
			configs[_currentConfig] = null;
			configs = OutfitConfiguration.Clean(configs);
			GameData.SaveOutfitConfigurations(configs);
			if(configs.Length == 0)
			{
				Debug.Log("EMPTY!!!!");
				outfit.LoadConfiguration(OutfitConfiguration.Empty);
			}
			else
			{
				// The index steps back one with wrap: removing entry 0 of 3 leaves 2 entries and
				// shows index 1.
				_currentConfig = (int) Mathf.Repeat(_currentConfig - 1, configs.Length);
				outfit.LoadConfiguration(configs[_currentConfig]);
			}
			GameData.ReportSavedOutfits();
			break;
		case "Select Dress":
			// DressSelected is raised with no null check.
			if(configs.Length == 0)
				break;
			// The chosen outfit is stored in GameData.dressConfig and cached before listeners are
			// notified.
			GameData.dressConfig = configs[_currentConfig];
			GameData.CacheOutfit();
			DressSelected();
			break;
		}
	}

	public void Open()
	{
		GameData.ReportSavedOutfits();
		cam.enabled = true;
		// Each Open reloads from saved data and shows the first outfit.
		configs = GameData.LoadDressConfigurations();
		_currentConfig = 0;
		if(configs.Length == 0)
		{
			outfit.LoadConfiguration(OutfitConfiguration.Empty);
		}
		else
		{
			outfit.LoadConfiguration(configs[0]);
		}
	}

	public void Close()
	{
		cam.enabled = false;
	}

	public void RemoveConfiguration()
	{
		
	}
}
