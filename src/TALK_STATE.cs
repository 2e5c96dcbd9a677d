/// <summary>
/// Six talk-scene situations: candidacy, adjutant, three kinds of win, and tutorial.
/// </summary>
internal enum TALK_STATE
{
    CANDIDACY,
    ADJUTANT,
    NAPOLEON_WIN,
    LONELY_WIN,
    FORCE_WIN,
    TUTORIAL
}
