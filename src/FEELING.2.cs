/// <summary>
/// Four facial expressions, from NEUTRAL at 0 to SMILE at 3.
/// </summary>
internal enum FEELING
{
    NEUTRAL,
    SURPRISE,
    SAD,
    SMILE
}
