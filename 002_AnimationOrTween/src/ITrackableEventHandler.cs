/*
 * Callback contract that receives a trackable's previous and new TrackableBehaviour.Status on a
 * change.
 */
using UnityEngine;

public interface ITrackableEventHandler
    {
    #region PUBLIC_METHODS
    void OnTrackableStateChanged(
                                 TrackableBehaviour.Status previousStatus,
                                 TrackableBehaviour.Status newStatus);
    #endregion // PUBLIC_METHODS
}
