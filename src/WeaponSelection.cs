using UnityEngine;

/// <summary>
/// The weapon selection screen; it lists the weapons of the chosen category.
/// </summary>
public class WeaponSelection : MonoBehaviour
{
	public WeaponBehavior.WeaponTypeEnum SelectedCategory;
}
