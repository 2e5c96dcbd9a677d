/// <summary>
/// Three player roles, NEUTRAL, NAPOLEON and ADJUTANT, numbered 0 to 2.
/// </summary>
internal enum NAPOLEON_STATE
{
    NEUTRAL,
    NAPOLEON,
    ADJUTANT
}
