/// <summary>
/// Android store and analytics ids (placeholders).
/// </summary>
public static class AdNetworkID_Android
{
	public const string FLURRY_ID = "FLURRY_API_KEY";
	public const string PACKAGE_NAME = "com.company.game";
}
