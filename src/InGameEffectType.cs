/// <summary>
/// Names each in-game effect: character actions, pickups, door, counter, sign press and two death
/// kinds.
/// </summary>
public enum InGameEffectType
{
    CharacterIdle,
    CharacterRun,

    CharacterJump,
    CharacterJump2,
    CharacterSuperJump,

    CharacterDead,

    GetCoin,

    GetItemSpeedS,
    GetItemSpeedM,
    GetItemSpeedB,

    DoorStart,
    Counter,
    SignPress,

    DeathHit,
    DeathFall,
}
