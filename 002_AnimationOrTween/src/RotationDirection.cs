/// <summary>
/// Four rotation directions; implicit values run from Up 0 through Right 3.
/// </summary>
public enum RotationDirection
    {
    Up,
    Down,
    Left,
    Right
    }
