/*
 * Begins loading LevelManager.toBeLoaded asynchronously as soon as this loading scene's object
 * awakes.
 */
using UnityEngine;

public class SceneLoader : SceneLogic
{
    protected override void Init()
    {
        Debug.Log("Loading Screen initialized.");
        Application.LoadLevelAsync(LevelManager.toBeLoaded);
    }
}
