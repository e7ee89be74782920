/*
 * Holds the player's health and kill count behind a static instance set in Awake. TakeDamage
 * resets the combo, clamps health to 0–100 and starts the player's death at 0. RestoreHealth and
 * EnableImbaShot play a tinted flash on the effect renderer, which Update keeps beside the
 * player's body. Both counters reset on every level load.
 */
using UnityEngine;
using System.Collections;

public class PlayerProperties : MonoBehaviour
{
    public static PlayerProperties instance;

    [SerializeField]
    private int health;

    [SerializeField]
    private int enemiesKilled;

    [SerializeField]
    private Renderer playerEffect;

    [SerializeField]
    private Transform effectTrans;

    [SerializeField]
    private Transform playerBody;




	// Use this for initialization
	void Awake ()
    {
        instance = this;
	}

    void Start()
    {
        health = 100;
        enemiesKilled = 0;
        effectTrans = playerEffect.transform;
    }

	
	// Update is called once per frame
	void Update () 
    {
        // Subtracting (0, 0, −1) adds 1 to z, so the effect sits one unit further along +z than
        // the body.
        effectTrans.position = playerBody.position - new Vector3(0, 0, -1);
	}


    public void RestoreHealth()
    {
        health = 100;
        StartCoroutine(HealthFlash(new Color(0.95f, 0.29f, 0.29f, 0.172f), 0));
    }

    public void EnableImbaShot()
    {
        StartCoroutine(HealthFlash(new Color(0, 1f, 1f, 0.172f), 7.5f));
    }

    /// <summary>
    /// Fades in over 0.5s (rate 2), holds for holdTime, then fades out over 0.2s (rate 5).
    /// RestoreHealth holds for 0s and EnableImbaShot for 7.5s.
    /// </summary>
    IEnumerator HealthFlash(Color color, float holdTime)
    {
        float t = 0.0f;
        float rate = 2;

        Color startColor = playerEffect.material.GetColor("_TintColor");

        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            playerEffect.material.SetColor("_TintColor", Color.Lerp(Color.clear,color, t));

            yield return null;
        }

        yield return new WaitForSeconds(holdTime);

        t = 0;
        rate = 5;
        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            playerEffect.material.SetColor("_TintColor", Color.Lerp(color,Color.clear, t));

            yield return null;
        }

        // Ends on the tint read before the fade-in, not on clear.
        playerEffect.material.SetColor("_TintColor", startColor);
    }

    public void TakeDamage(int damage)
    {
        StatsManager.Instance.ResetCombo();

        health -= damage;
        // Health 5 hit for 7 becomes −2, clamps to 0 and triggers StartDying.
        health = Mathf.Clamp(health, 0, 100);
        if (health <= 0)
        {
            // Later hits at 0 call StartDying again, and its dead check keeps it from running
            // twice.
            Player.instance.StartDying();

        }
    }

    public int GetHealth()
    {
        return health;
    }

    public void AddKill()
    {
        enemiesKilled++;
    }

    public int GetKills()
    {
        return enemiesKilled;
    }

    void OnLevelWasLoaded(int level)
    {
        health = 100;
        enemiesKilled = 0;
    }
}
