using UnityEngine;

/// <summary>
/// Stopwatch cloned from the scene object tagged "Timer": counts scaled time from StartTimer, and
/// Toggle reports once each time a period of the set duration has passed.
/// </summary>
public class Timer : MonoBehaviour
{
	private float duration;
	private float elapsed;
	private float periodStart;
	private bool isRunning;
	private bool isPaused;

	public void SetTimeDuration(float duration_)
	{
		duration = duration_;
	}

	public void StartTimer()
	{
		elapsed = 0f;
		periodStart = 0f;
		isRunning = true;
		isPaused = false;
	}

	public void Stop()
	{
		isRunning = false;
	}

	public void ResetTimer()
	{
		elapsed = 0f;
		periodStart = 0f;
	}

	public void pause()
	{
		isPaused = true;
	}

	public void resume()
	{
		isPaused = false;
	}

	public bool Toggle()
	{
		if (isRunning && elapsed - periodStart >= duration)
		{
			// The next period counts from now.
			periodStart = elapsed;
			return true;
		}
		return false;
	}

	public int GetElapsedTime()
	{
		return (int)elapsed;
	}

	protected virtual float FrameTime()
	{
		return Time.deltaTime;
	}

	private void Update()
	{
		float step = FrameTime();
		if (isRunning && !isPaused)
		{
			elapsed += step;
		}
	}
}
