using UnityEngine;
using System.Collections;

public class PainFade : MonoBehaviour
{
    [HideInInspector]
    public GameObject painFadeObj;

    public void FadeIn(Color color, Texture2D fadeTexture, float fadeLength)
    {
        fadeTexture.SetPixel(0, 0, color);
        fadeTexture.Apply();

        painFadeObj.layer = 14;
        painFadeObj.AddComponent<GUITexture>();

        painFadeObj.transform.position = new Vector3(0.5f, 0.5f, 1000f);
        painFadeObj.guiTexture.texture = fadeTexture;
        StartCoroutine(DoFade(fadeLength, true, color.a));
    }

    IEnumerator DoFade(float fadeLength, bool destroyTexture, float alpha)
    {
        Color tempColor = guiTexture.color;
        tempColor.a = 0.0f;

        guiTexture.color = tempColor;

        alpha = Mathf.Clamp01(alpha);

        float time = 0.0f;

        while (time < fadeLength)
        {
            time = time + Time.deltaTime;

            // InverseLerp gives 1 at time 0 and 0 at fadeLength. With fadeLength 2, time 1 and
            // alpha 0.8, this sets alpha to 0.4.
            tempColor.a = Mathf.InverseLerp(fadeLength, 0.0f, time) * alpha;
            guiTexture.color = tempColor;

            yield return 0;
        }

        Destroy(gameObject);
    }
}
