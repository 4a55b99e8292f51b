using UnityEngine;

/// <summary>
/// Leaves a bullet mark where a shot hits; the mark fades out and goes with the object it is on.
/// </summary>
public class WeaponEffects : MonoBehaviour
{
	public void ImpactEffects(RaycastHit hit)
	{
		// The holder follows the hit object, so the mark moves with it.
		GameObject holder = new GameObject("BulletMarkHolder");
		holder.transform.position = hit.point;
		holder.transform.parent = hit.collider.transform;

		GameObject mark = new GameObject("BulletMark");
		mark.AddComponent<MeshRenderer>();
		mark.transform.position = hit.point + hit.normal * 0.01f;
		mark.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
		mark.transform.parent = holder.transform;
		mark.AddComponent<FadeOutDecals>().hitMesh = hit.collider.GetComponent<MeshRenderer>();
	}
}
