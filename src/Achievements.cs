/// <summary>
/// Counts of the current mission's kills.
/// </summary>
public static class Achievements
{
	public static int headshots;
	public static int normalKills;

	public static void Reset()
	{
		headshots = 0;
		normalKills = 0;
	}

	public static void SetHeadshots()
	{
		headshots++;
	}

	public static void SetNormalKills()
	{
		normalKills++;
	}
}
