/// <summary>
/// Identifies the two background music tracks: game part and talk part.
/// </summary>
internal enum BGM_NAME
{
    GAMEPART,
    TALKPART

}
