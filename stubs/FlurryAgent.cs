// Stand-in for the Flurry analytics agent: only what this game uses, written from its callers. It only logs.
using UnityEngine;

public class FlurryAgent
{
	public static readonly FlurryAgent Instance = new FlurryAgent();

	public void onStartSession(string apiKey)
	{
		Debug.Log("Flurry: session started with key " + apiKey);
	}

	public void onEndSession()
	{
		Debug.Log("Flurry: session ended");
	}

	public void logEvent(string eventId)
	{
		Debug.Log("Flurry: event " + eventId);
	}
}
