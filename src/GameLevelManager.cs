using UnityEngine;

/// <summary>
/// Holds the mission's areas and starts and stops them together.
/// </summary>
public class GameLevelManager : MonoBehaviour
{
	public Area[] areas;

	private void Awake()
	{
		// Per-level flags start clean in every mission.
		GameConstants.Reset();
	}

	public void StartGameLevels()
	{
		foreach (Area area in areas)
		{
			// Support missions give every soldier the support health, which grows with wins.
			if (GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.SUPPORT_ZONE)
			{
				foreach (EnemySoldier soldier in area.enemySoldiers)
				{
					soldier.SetHealth(RegionSelectionScript.Support_enemyHealth);
				}
			}
			area.StartArea();
		}
	}

	public void StopAreas()
	{
		foreach (Area area in areas)
		{
			area.StopArea();
		}
	}
}
