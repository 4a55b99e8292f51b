using UnityEngine;

/// <summary>
/// The player's weapon: once started, a press of the fire input shoots along the centre of the main
/// camera's view, and what it hits goes to GamePlay.
/// </summary>
public class WeaponBehavior : MonoBehaviour
{
	public enum WeaponTypeEnum
	{
		Sniper,
		AssaultRifle
	}

	public GameObject playerObj;
	public GameObject bulletPrefab;
	public GameObject scopeSprite;
	public GameObject ScopeZoomHandlerObject;
	// The HUD has its own camera and layer, and is left out of the shot.
	public int hudLayer = 14;

	[HideInInspector]
	public float damage;

	private bool isStarted;
	private bool isIdleSwayEnabled = true;
	private GamePlay GamePlayComponent;
	private FPSPlayer FPSPlayerComponent;
	private InputControl InputComponent;
	private WeaponEffects WeaponEffectsComponent;

	private void Start()
	{
		GamePlayComponent = playerObj.GetComponent<GamePlay>();
		FPSPlayerComponent = playerObj.GetComponent<FPSPlayer>();
		InputComponent = playerObj.GetComponent<InputControl>();
		WeaponEffectsComponent = GetComponent<WeaponEffects>();
	}

	public void StartWeapon()
	{
		damage = GameConstants.SelectedWeaponKillPower;
		isStarted = true;
	}

	private void Update()
	{
		if (!isStarted || !GameConstants.isFireEnabled || !InputComponent.firePress)
		{
			return;
		}
		Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, ~(1 << hudLayer)))
		{
			GamePlayComponent.ObjectHit(this, hit, bulletPrefab, scopeSprite);
		}
	}

	public InputControl GetInputComponent()
	{
		return InputComponent;
	}

	public FPSPlayer GetFPSPlayerComponent()
	{
		return FPSPlayerComponent;
	}

	public WeaponEffects GetWeaponEffectsComponent()
	{
		return WeaponEffectsComponent;
	}

	public void SetRendererActive(bool isActive)
	{
		foreach (Renderer weaponRenderer in GetComponentsInChildren<Renderer>())
		{
			weaponRenderer.enabled = isActive;
		}
	}

	public void DisableWeaponIdleSway()
	{
		isIdleSwayEnabled = false;
	}

	// The weapon is hidden while the kill shot's bullet flies, and shown again when it is gone.
	public void OnBulletAnimationCompleteEvent()
	{
		SetRendererActive(false);
	}

	public void OnBulletDestroy_Event()
	{
		SetRendererActive(true);
	}
}
