using UnityEngine;

public class FadeOutDecals : MonoBehaviour
{
    float startTime;
    public int markDuration = 10;
    [HideInInspector]
    public MeshRenderer hitMesh;

    void Start()
    {
        startTime = Time.time;
    }

    void Update()
    {
        // After markDuration seconds, alpha drops by 1 per second; a mark at alpha 1 is clear one
        // second later.
        if (startTime + markDuration < Time.time)
        {
            Color color = renderer.material.color;
            color.a -= 1f * Time.deltaTime;
            renderer.material.color = color;
        }

        // The parent object goes once the hit mesh is hidden.
        if (hitMesh)
        {
            if (!hitMesh.enabled)
            {
                Destroy(transform.parent.transform.gameObject);
            }
        }
    }
}
