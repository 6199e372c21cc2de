/// <summary>
/// Enums for a character's action phases and how its rotation is applied.
/// </summary>
public enum CharacterActionState
{
    Door,
    Idle,
    Running,

    JumpStarted,
    Jumping,
    Falling,
    SuperJump
}

public enum CharacterRotationType
{
    Immediatly,
    Duration
}
