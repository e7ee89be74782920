/*
 * Tracks the shrine's health and shows damage by playing an animation clip named for the hits
 * taken. It ends the run through Player.StartDying once health falls below 1. EnableProtection
 * makes it invulnerable for 20 seconds, with a blinking warning from 15 seconds, and MajorHeal
 * flashes green and sets health to 9. Any collider that touches the shrine is sent DelayedDeath.
 */
using UnityEngine;
using System.Collections;

public class Shrine : MonoBehaviour {

	public static Shrine instance;

	[SerializeField]
	private int health = 8;

	private bool destroyStarted;

	private bool invincibility;

	[SerializeField]
	private Renderer shield, flashRenderer;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
        // Clip "1" is played frozen as the intact pose; the first hit sets its speed back to 1.
        animation["1"].speed = 0;
        animation.Play();
	}
	
	// Update is called once per frame
	void Update () {

        // destroyStarted makes the destroy path run once.
        if (health < 1 && !destroyStarted)
        {
            StartDestroy();
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            MajorHeal();
        }
	}

	public void GetDamage(int damage)
	{
        if (!invincibility)
        {
            CameraFunctions.Instance.Shake();
            animation["1"].speed = 1;
            health -= damage;
            // The clip name is 9 − health, so from 8 one hit leaves 7 and plays "2".
            animation.Play((9 - health).ToString());
            SoundManager.Instance.PlayShrineHit();
        }
	}

    public void EnableProtection()
    {

        // Cancelling the pending invokes makes a repeat pickup restart the full 20-second window
        // instead of ending at the earlier one's time.
        CancelInvoke("DisableProtection");
        CancelInvoke("BlinkShield");
        SoundManager.Instance.PlayShrineShield();
		shield.enabled = true;
        invincibility = true;
        InvokeRepeating("BlinkShield", 15, 0.2f);
        Invoke("DisableProtection",20);
		flashRenderer.material.color = new Color(1, 1, 1, 0.308f);
    }

    void BlinkShield()
    {
        shield.enabled = !shield.enabled;
    }

    void DisableProtection()
    {
        invincibility = false;
        CancelInvoke("BlinkShield");
		shield.enabled = false;
		flashRenderer.enabled = false;

    }

    public void MinorHeal()
    {
    }

    public int GetHealth()
    {
        return health;
    }
    public void MajorHeal()
    {
		flashRenderer.enabled =  true;
        StartCoroutine(GreenFlash());
        SoundManager.Instance.PlayShrineHeal();
    }

    IEnumerator GreenFlash()
    {
        float t = 0.0f;
        float rate = 2;
        
        Color startColor = flashRenderer.material.color;

        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            flashRenderer.material.color = Color.Lerp(startColor, Color.green, t);

            yield return null;
        }

        // Health is set to 9, one above the starting 8, with the intact pose restored; the next
        // hit leaves 8 and plays "1".
        health = 9;
        animation["1"].speed = 0;
        animation.Play();
        
        t = 0;
        rate = 5;
        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            flashRenderer.material.color = Color.Lerp(Color.green, startColor, t);

            yield return null;
        }

        flashRenderer.material.color = startColor;

        // The flash renderer stays on while the shield is active, until DisableProtection.
        if (!invincibility)
        {
            flashRenderer.enabled = false;
        }
    }


    public void OnCollisionEnter(Collision collided)
    {
        if (collided.collider.tag == "Enemy")
        {
            GetDamage(1);
        }

		if (collided.collider.tag == "Projectile")
		{
			GetDamage(1);
		}

        // This is sent to every collider, tagged or not, and receivers are optional.
        collided.collider.SendMessage("DelayedDeath", SendMessageOptions.DontRequireReceiver);
    }

    void StartDestroy()
    {
        Player.instance.StartDying();
        destroyStarted = true;
    }

    void GameOver()
    {
        Application.LoadLevel("MainMenu");
    }
}
