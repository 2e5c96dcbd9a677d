/// <summary>
/// Sound effect identifiers: eleven values, DECISION at 0 through LOSE at 10.
/// </summary>
internal enum SE_NAME
{
    DECISION,      // 0
    CANCEL,        // 1
    GAMEPART_CHOICE, // 2
    CUTIN,
    ONCARD,
    PLAYCARD,
    GETCARD,
    PLAYTRUMP,
    RESULT,
    CUTIN2,
    LOSE
}
