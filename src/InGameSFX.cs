/// <summary>
/// Plays the sound mapped to each in-game effect event; any event whose name starts with Character,
/// other than running, first stops the running sound at once if it is playing, and events missing
/// from the table are ignored.
/// </summary>
public sealed class InGameSFX : AudioToolkitPlayEvent<InGameEffectType> {

    public InGameSFX() {}

    protected override void OnEvent(InGameEffectType e) {
        if (e != InGameEffectType.CharacterRun && e.ToString().StartsWith("Character") && AudioToolkitUtil.IsPlaying(table[InGameEffectType.CharacterRun])) {
            Stop(InGameEffectType.CharacterRun, 0f);
        }

        if (!table.Has(e)) {
            return;
        }

        base.OnEvent(e);
    }
}
