// Stand-in for the Flurry analytics Android plugin: prints the session start and each event.
using System;

public static class FlurryAndroid
{
    public static void onStartSession(string apiKey) { Console.WriteLine("[Flurry] session started: " + apiKey); }
    public static void logEvent(string eventName, bool isTimed) { Console.WriteLine("[Flurry] event: " + eventName + (isTimed ? " (timed)" : "")); }
}
