/// <summary>
/// iOS store ids (placeholders).
/// </summary>
public static class AdNetworkID_IOS
{
	public const string PACKAGE_NAME = "com.company.game";
}
