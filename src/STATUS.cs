/// <summary>
/// TABLE and SELECT statuses; TRUMP numbers the suits SPADE 0, CLUB 1, DIA 2, HEART 3.
/// </summary>
internal enum STATUS
{
    TABLE,
    SELECT
};

// カードのスート
public enum TRUMP
{
    SPADE = 0,
    CLUB,
    DIA,
    HEART
}
