// Stand-in for the Vuforia (QCAR) AR SDK: the QCAR behaviour, trackables that report status changes to
// their registered handlers while enabled, virtual buttons and QCARManager.bypass. No camera is tracked:
// the host's tracker reports markers through TrackableBehaviour.OnTrackerUpdate.
using System.Collections.Generic;
using UnityEngine;

public class QCARBehaviour : MonoBehaviour { }

public class QCARManager
{
    /// <summary>When set, tracking is paused (the photo view sets it).</summary>
    public static bool bypass { get; set; }
}

public class TrackableBehaviour : MonoBehaviour
{
    public enum Status { UNKNOWN, NOT_FOUND, DETECTED, TRACKED }

    // Handlers implement the game's ITrackableEventHandler, which this assembly cannot name.
    readonly List<object> handlers = new List<object>();
    public Status CurrentStatus { get; private set; } = Status.UNKNOWN;

    public void RegisterTrackableEventHandler(object handler) { if (!handlers.Contains(handler)) handlers.Add(handler); }
    public bool UnregisterTrackableEventHandler(object handler) { return handlers.Remove(handler); }

    /// <summary>A disabled trackable is not tracked: the next report after it is enabled again is a change.</summary>
    void OnDisable() { CurrentStatus = Status.NOT_FOUND; }

    /// <summary>Host side: the tracker's new status for this trackable, reported while enabled and not bypassed.</summary>
    public void OnTrackerUpdate(Status newStatus) {
        if (!enabled || !gameObject.activeInHierarchy || QCARManager.bypass) return;
        Status previous = CurrentStatus;
        CurrentStatus = newStatus;
        if (previous == newStatus) return;
        foreach (object h in handlers.ToArray())
            h.GetType().GetMethod("OnTrackableStateChanged").Invoke(h, new object[] { previous, newStatus });
    }
}

public class VirtualButtonBehaviour : MonoBehaviour { }
