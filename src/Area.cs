using UnityEngine;

/// <summary>
/// A patrol area: its soldiers and the spots they walk, hide, fire and run out to. Soldiers stand
/// still while the area is stopped, which it is until started and after stopping.
/// </summary>
public class Area : MonoBehaviour
{
	public Transform[] enemyWalkingSpots;
	public Transform[] enemyHidingSpots;
	public Transform[] enemyFiringSpots;
	public Transform[] enemyRunoutSpots;
	public EnemySoldier[] enemySoldiers;

	[HideInInspector]
	public int firingSoldiersCount;

	private bool isStarted;

	private void Awake()
	{
		foreach (EnemySoldier soldier in enemySoldiers)
		{
			soldier.SetArea(this);
		}
	}

	public bool isStopped()
	{
		return !isStarted;
	}

	public void StartArea()
	{
		isStarted = true;
		foreach (EnemySoldier soldier in enemySoldiers)
		{
			if (soldier && !soldier.isDestroyed)
			{
				soldier.Walk();
			}
		}
	}

	public void StopArea()
	{
		isStarted = false;
		foreach (EnemySoldier soldier in enemySoldiers)
		{
			if (soldier)
			{
				soldier.Stop();
			}
		}
	}

	/// <summary>
	/// Called by a soldier that reached a run-out spot: the mission counts the escape, the soldier
	/// leaves the scene, and then the mission checks how many soldiers are left.
	/// </summary>
	public void EnemyEscapeCallback()
	{
		GamePlay gamePlay = GameObject.FindGameObjectWithTag("Player").GetComponent<GamePlay>();
		gamePlay.PlayerEscapeCallback();
		foreach (EnemySoldier soldier in enemySoldiers)
		{
			if (soldier && soldier.isDestroyEmmediately)
			{
				soldier.gameObject.SetActive(false);
				Destroy(soldier.gameObject);
			}
		}
		gamePlay.EnemyOnDestroyCallback();
	}
}
