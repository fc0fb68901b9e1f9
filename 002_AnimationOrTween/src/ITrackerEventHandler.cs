/// <summary>
/// Callback contract with one parameterless hook for when trackables are updated.
/// </summary>
public interface ITrackerEventHandler
{
    #region PUBLIC_METHODS
    void OnTrackablesUpdated();
    #endregion // PUBLIC_METHODS
}
