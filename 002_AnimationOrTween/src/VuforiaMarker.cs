/*
 * Reports found and lost changes for one tracked target under its id. Enabling or disabling the
 * component registers or unregisters it with the TrackableBehaviour and turns that behaviour on or
 * off.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(TrackableBehaviour))]
public class VuforiaMarker : MonoBehaviour, 
                                ITrackableEventHandler
{
	public int id;
	
	public event Action<int> OnMarkerLost;
	public event Action<int> OnMarkerFound;
	
	private TrackableBehaviour mTrackableBehaviour;

	void OnDisable()
	{
		Debug.Log("disabled");
		
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
			mTrackableBehaviour.UnregisterTrackableEventHandler(this);
			mTrackableBehaviour.enabled = false;
        }
	}
	
	void OnEnable()
	{
		Debug.Log("enabled");
		
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
			mTrackableBehaviour.enabled = true;
        }
	}
	
	void Start()
	{
		// Start raises OnMarkerLost once, so listeners that subscribed in Awake begin with the
		// marker treated as lost.
		if (OnMarkerLost != null)
		{
			OnMarkerLost(id);
		}
	}
	
	public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        // Only DETECTED and TRACKED count as found; every other status raises OnMarkerLost.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED)
        {
			if (OnMarkerFound != null)
			{
				OnMarkerFound(id);
			}else
			{
				Debug.Log("[Vuforia Marker] OnMarkerFound Null Action", this);
			}
        }else
        {
			if (OnMarkerLost != null)
			{
				OnMarkerLost(id);
			}else
			{
				Debug.Log("[Vuforia Marker] OnMarkerLost Null Action", this);
			}
        }


    }
}
