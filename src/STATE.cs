/// <summary>
/// Three phases in order: START 0, MAIN 1, FINISH 2.
/// </summary>
internal enum STATE
{
	START,
	MAIN,
	FINISH
}
