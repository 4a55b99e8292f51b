using UnityEngine;

/// <summary>
/// The states an alerted soldier goes through, in order, each with how long it lasts; after the
/// last one the sequence starts again.
/// </summary>
public class StatePreset : MonoBehaviour
{
	public EnemySoldier.EnemyState[] states;
	public float[] stateTimes;

	private int current = -1;

	public EnemySoldier.EnemyState GetNextState()
	{
		current = (current + 1) % states.Length;
		return states[current];
	}

	public float GetStateTime()
	{
		return stateTimes[current];
	}
}
