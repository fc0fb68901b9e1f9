using UnityEngine;

/// <summary>
/// defines gradations to be achieved by Degradable representations
/// </summary>
public enum Gradation
{
    /// <summary>
    /// NONE is -1, so Low, Medium and High keep the values 0 to 2.
    /// </summary>
    NONE = -1,
    Low = 0,
    Medium = 1,
    High = 2
}
