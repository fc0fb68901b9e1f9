/*
 * Scene-level singleton that records which Scenes value the current scene is and sends every scene
 * change through the loading scene. LoadScene stores the target in a static field and loads the
 * scene named for Scenes.Loading, and toBeLoaded returns the stored target's name. Stringify maps
 * Scenes values to scene names. On Start it asks TransitionController to run the fade-out, except
 * on the first launch reported by GameData or in a scene marked NONE.
 */
using UnityEngine;
using System;

public class LevelManager : MonoBehaviour
{
    private static LevelManager _instance;

    private const string CARRIAGE = "CarriageCustomization";
    private const string DRESSUP = "DressUp";
    private const string INTRO = "Intro";
    private const string LOADING = "Loading";
    private const string DANCE = "Dance";
    private const string CASTLE = "CastleCutscene";

    public Scenes scene = Scenes.NONE;
    public const string LOADER_FADE_IN = "LOADER_FADE_IN";
    public const string LOADER_FADE_OUT = "LOADER_FADE_OUT";
    public static bool firstLaunch = true;

    /// <summary>
    /// Static, so the target survives the level load that destroys the instance.
    /// </summary>
    private static Scenes _sceneToLoad = Scenes.NONE;

    public static Scenes currentScene {
        get {
            // Needs a LevelManager in the loaded scene; with none, _instance is null and this
            // throws.
            return _instance.scene;
        }
    }

    public static string toBeLoaded {
        get {
            Debug.Log(Stringify(_sceneToLoad));
            return Stringify(_sceneToLoad);
        }
    }

    public static void LoadScene(Scenes s) {
        _sceneToLoad = s;
        Debug.Log("will load " + Stringify(s));
        Application.LoadLevel(Stringify(Scenes.Loading));
    }

    public static string Stringify(Scenes s) {
        switch (s) {
            case Scenes.Carriage: return CARRIAGE;
            case Scenes.Dance: return DANCE;
            case Scenes.Dressup: return DRESSUP;
            case Scenes.Loading: return LOADING;
            case Scenes.Intro_Invitation: return INTRO;
            case Scenes.Castle_Cutscene: return CASTLE;
            // Values without a case, such as NONE, map to an empty string.
            default: return string.Empty;
        }
    }

    private void Awake() {
        if(_instance) {
            throw new Exception("Singleton error.");
        }
        _instance = this;
    }

	private void Start () {
        Debug.Log("Launching scene: " + LevelManager.currentScene);
        // The first Start after launch only clears the flag, so no fade runs when the app starts.
        if (GameData.justLaunched) {
            Debug.Log("this is initial launch!");
            GameData.justLaunched = false;
            return;
        }
        if (LevelManager.currentScene == Scenes.NONE) {
            return;
        }
        Debug.Log("texture fade!");
        TransitionController.OnLoad();
        TransitionController.FadeOut(LOADER_FADE_OUT, 1f);
        // Cleared only after a fade has actually been triggered, not on the initial launch.
        firstLaunch = false;
	}

    private void OnDestroy() {
        _instance = null;
    }
}
