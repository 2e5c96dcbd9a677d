/// <summary>
/// Lists seven characters by name, numbered 0 through 6 in order.
/// </summary>
internal enum CHARACTER
{
    ITIRO,
    MISA,
    SANTA,
    MUTUGI,
    YUZURU,
    SONEKO,
    THOMAS
}
