/// <summary>
/// Enum that defines the names w/ ints for all scenes in the game
/// Note the integer values MUST correspond w/ the index of each Scene in the build index
/// If scenes are added, removed, or re-ordered in the project, the Enum must be updated accordingly
/// </summary>
public enum Scenes
    {
    /// <summary>
    /// -1 lies outside the build index, so NONE cannot match a real scene.
    /// </summary>
    NONE = -1,

    Loading = 0,
    Intro_Invitation = 1,
    Dressup = 2,
    Carriage = 3,
    Castle_Cutscene = 4,
    Dance = 5
    }
