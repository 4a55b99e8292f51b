using UnityEngine;

/// <summary>
/// The player: hit points shown on the HUD's health bar, a red flash on each hit, and the mission
/// failed when they run out.
/// </summary>
public class FPSPlayer : MonoBehaviour
{
	public WeaponBehavior WeaponBehaviorComponent;
	public float hitPoints = 100f;
	public float maximumHitPoints = 100f;
	public Color PainColor = new Color(0.8f, 0f, 0f, 0.4f);
	public float painFadeTime = 0.5f;

	[HideInInspector]
	public bool crosshairEnabled = true;
	[HideInInspector]
	public bool zoomed;

	private InputControl InputComponent;

	private void Start()
	{
		InputComponent = GetComponent<InputControl>();
	}

	private void Update()
	{
		zoomed = InputComponent.zoomHold;
	}

	public void ApplyDamage(float damage)
	{
		if (hitPoints <= 0f)
		{
			return;
		}
		hitPoints -= damage;
		Transform bar = GetComponent<PlayerGUI>().HealthBar.GetChild(0);
		bar.localScale = new Vector3(Mathf.Clamp01(hitPoints / maximumHitPoints), bar.localScale.y, bar.localScale.z);

		GameObject painFadeObj = new GameObject("PainFade");
		PainFade painFade = painFadeObj.AddComponent<PainFade>();
		painFade.painFadeObj = painFadeObj;
		painFade.FadeIn(PainColor, new Texture2D(1, 1), painFadeTime);

		if (hitPoints <= 0f && !GameConstants.isGameOver)
		{
			// Set first, so the enemies stop firing and the mission fails once.
			GameConstants.isGameOver = true;
			StartCoroutine(GetComponent<GamePlay>().MissionFailed(1f));
		}
	}
}
