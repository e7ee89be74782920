/*
 * Fades its GUITexture to gray over one second, starts fading it to clear after 4 seconds, and
 * destroys its GameObject 2 seconds after that.
 */
using UnityEngine;
using System.Collections;

public class Objective : MonoBehaviour {

    private float objAlpha;

    [SerializeField]
    private GUITexture texture;

	// Use this for initialization
	void Start () {
        StartCoroutine(fadeObjective(Color.gray));
        Invoke("EndThisShit", 4);

        // Rescales the inset from a 1024x768 layout; for example, an x of 512 on a 2048-wide
        // screen becomes 1024.
        texture.pixelInset = new Rect(Screen.width * texture.pixelInset.x / 1024, Screen.height * texture.pixelInset.y / 768,
                                      Screen.width * texture.pixelInset.width / 1024, Screen.height * texture.pixelInset.height / 768);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator fadeObjective(Color toColor)
    {
        float t = 0.0f;
        float rate = 1;

        Color startColor = texture.color;

        while (t < 1.0f)
        {
            // A rate of 1 makes each fade last one second; the last step may push t past 1, which
            // Color.Lerp clamps.
            t += Time.deltaTime * rate;
            texture.color = Color.Lerp(startColor, toColor, t);

            yield return 0;
        }
    }

    void EndThisShit()
    {
        StartCoroutine(fadeObjective(Color.clear));
        Invoke("DestroyThisShit", 2);
    }

    void DestroyThisShit()
    {
        Destroy(gameObject);
    }

}
