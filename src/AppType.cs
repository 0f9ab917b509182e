/// <summary>
/// Two app type values, pinned to the integers zero and one.
/// </summary>
public enum AppType
{
	GooglePlay_iOsFree = 0,
	Amazon_iOsFull = 1,
}
