using UnityEngine;

/// <summary>
/// Timer on real time, so it keeps its pace while the game runs in slow motion.
/// </summary>
public class UnscaledTimer : Timer
{
	private float lastRealTime = -1f;

	protected override float FrameTime()
	{
		float now = Time.realtimeSinceStartup;
		float step = lastRealTime < 0f ? 0f : now - lastRealTime;
		lastRealTime = now;
		return step;
	}
}
