/// <summary>
/// Nothing in the signature keeps Gradation.NONE from being passed.
/// </summary>
public interface IDegradable
{
    /// <summary>
    /// Degrades the component to the indicated gradation.
    /// </summary>
    /// <param name="gradation">representation of the current gradation.</param>
    void Degrade(Gradation gradation);
}
