using UnityEngine;

public class FlurryManager : MonoBehaviour 
{
	string iosID = "YOUR_FLURRY_IOS_API_KEY";
    string androidID = "YOUR_FLURRY_ANDROID_API_KEY";

    public static bool firstRun = true;
	
	void Awake()
	{
		if(!firstRun)
			return;
		#if UNITY_IOS
		FlurryAndroid.onStartSession (iosID);
		#elif UNITY_ANDROID
		FlurryAndroid.onStartSession (androidID);
		#endif
		firstRun = false;
	}
	
	public static void DressupSceneUnlocked()
	{
		LogEvent ("Scene Unlocked: Dressup");
	} 
	
	public static void CarriageSceneUnlocked()
	{
		LogEvent ("Scene Unlocked: Carriage");
	}

    public static void DanceSceneUnlocked()
    {
        LogEvent("Scene Unlocked: Dance");
    }
	
	public static void ContentUnlocked(string unlockedContent)
	{
		LogEvent ("Content Unlocked: " + unlockedContent);
	}
	
	public static void GameWasPlayed()
	{
		LogEvent("Game Played");
	}
	
	public static void DressupSceneLaunched()
	{
		LogEvent ("Launch dress up");
	}
	
	public static void CarriageSceneLaunched()
	{
		LogEvent ("Launch carriage");
	}

    public static void DanceSceneLaunched()
    {
        LogEvent("Launch dance");
    }
	
	static void LogEvent(string eventName) // Using platform dependent compilation as the FlurryAndroid methods are overloaded in Android
	{
		#if UNITY_IOS
		FlurryBinding.logEvent (eventName); 
		#elif UNITY_ANDROID
		FlurryAndroid.logEvent (eventName, false);
		#endif
	}
}
