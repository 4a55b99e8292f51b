using UnityEngine;

public class WeaponSpecs : MonoBehaviour {
    public float DefaultDamage, DefaultAccuracy, DefaultZoom, DefaultClipSize, DefaultThermal;
    /// <summary>
    /// Upgrade arrays hold one value per upgrade level, set in the Inspector next to the Default
    /// starting stats.
    /// </summary>
    public float [] DamageUpgrade, AccuracyUpgrade, ZoomUpgrade, ClipSizeUpgrade, ThermalUpgrade;
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}
}
