using UnityEngine;

/// <summary>
/// Defines Degradation modes to be used when registering events
/// </summary>
public enum DegradationMode
{
    /// <summary>
    /// UseGlobal is zero, so it is the default for unset fields.
    /// </summary>
    UseGlobal = 0,
    AssumeLowest,
    AssumeMedium,
    AssumeHighest,
    BasedOnCriteria
}
