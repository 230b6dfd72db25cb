/// <summary>
/// Integer codes 0, 1 and 2 for alarm repeat modes: none, daily or weekly.
/// </summary>
public class AlarmRepeat
{
	public const int None = 0;

	public const int Day = 1;

	public const int Week = 2;
}
