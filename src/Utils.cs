using UnityEngine;

/// <summary>
/// Scales values laid out for a 960 x 640 screen to the screen in use.
/// </summary>
public static class Utils
{
	public static float getX(float x)
	{
		return x * Screen.width / 960f;
	}

	public static float getY(float y)
	{
		return y * Screen.height / 640f;
	}

	// DialogButton's rule for image widths.
	public static float getMultiObjectValueX(float x)
	{
		return x * 640f / 960f * Screen.width / Screen.height;
	}
}
