/// <summary>
/// Zone hit sounds passed to AudioController; CharAddBuff always passes SoundNone.
/// </summary>
public enum enZoneHitSound
{
    SoundNone,
    SoundTollUp,
    SoundTollDown,
    SoundTollInit,
    SoundDefUp,
    SoundDefDown,
    SoundAttUp,
    SoundAttDown,
    SoundOccupy,
    SoundLevUp,
    SoundWithdraw,
    SoundBattleOccupy,
    SoundBattleThrough,
    SoundRandomEff
}
