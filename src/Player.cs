/*
 * Moves the player character while Fire1 is held: the leftmost 12.2% of the screen walks left, the
 * next 12.2% walks right, and anywhere else plays an idle pose. A roll coroutine dashes 9 units
 * with the collider off. While StartArrowDrag is in effect, walking stops and LateUpdate scrubs a
 * turn animation to match the aiming cursor. Hits from enemies or projectiles damage
 * PlayerProperties, and StartDying ends the run a single time and loads the game-over flow after 5
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{
    public static Player instance;

    private PlayerProperties properties;

    private float xMovement;


    public float PlayerSpeed = 5;

    [SerializeField]
    private Transform Shoulder, HelperCursor;

    private GameManager.GameModes currentMode;

    private int facingDirection;

    private Animation arjunaAnimation;

    [SerializeField]
    private Renderer playerRenderer;

    [SerializeField]
    private Texture redTex, oldTex;

    private int count;

    private bool draggingArrow = false;

    public bool isMoving;

    public bool movingLeft;

    public bool movingRight;

    public bool dead;

    private Transform arjunaTransform;

    public bool isRolling;

    private float vectorAngle;

    private bool facingLeft, onTransitionArjunaAnimation;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        arjunaAnimation = GetComponentInChildren<Animation>();

        // Speed 0 freezes this clip so LateUpdate can pose it by setting its time from the aim
        // angle.
        arjunaAnimation["180 turnaction 3"].speed = 0f;
        arjunaAnimation["dive"].speed = 1.5f;

        //initial setup
        properties = PlayerProperties.instance;
        currentMode = GameManager.GameMode;
        arjunaTransform = transform;
        oldTex = playerRenderer.material.mainTexture;
    }

    // Update is called once per frame
    void Update()
    {
        // Walking needs the button held, no arrow drag, a non-Meditation mode and a living player.
        if (Input.GetButton("Fire1")  && !draggingArrow && currentMode != GameManager.GameModes.Meditation && !dead)
        {
            // On a 1280-wide screen the left zone is x < 156.16 and the right zone runs up to
            // 312.32; world x = ±21 bounds the walk.
            if (Input.mousePosition.x < Screen.width * 0.122f && arjunaTransform.position.x > -21 && !isRolling)//0.122
            {
                arjunaTransform.eulerAngles = new Vector3(0, -90, 0);
                arjunaAnimation.CrossFade("run");
                xMovement = -1;
                facingDirection = 1;
                // After the −90 yaw, local forward points along world −x, so a forward translate
                // of PlayerSpeed units per second moves the character left.
                arjunaTransform.Translate(new Vector3(0, 0, Mathf.Abs(xMovement) * Time.deltaTime * PlayerSpeed));
                isMoving = true;
                movingLeft = true;
                movingRight = false;
            }

            else if (Input.mousePosition.x > Screen.width * 0.122f && Input.mousePosition.x < Screen.width * 0.244f && arjunaTransform.position.x < 21 && !isRolling) //0.122 0.244
            {
                arjunaTransform.eulerAngles = new Vector3(0, 90, 0);
                arjunaAnimation.CrossFade("run");
                xMovement = 1;
                facingDirection = -1;
                isMoving = true;
                movingLeft = false;
                movingRight = true;
                arjunaTransform.Translate(new Vector3(0, 0, Mathf.Abs(xMovement) * Time.deltaTime * PlayerSpeed));
            }
            else
            {
                if (!draggingArrow && !isRolling)
                {
                    arjunaTransform.eulerAngles = new Vector3(0, 180, 0);

                    isMoving = false;
                    // facingDirection is −1 after walking right or after aiming with a mapped
                    // angle at or below 1, which picks "ideal"; otherwise "left ideal" plays.
                    if (facingDirection == -1)
                        arjunaAnimation.CrossFade("ideal");
                    else
                        arjunaAnimation.CrossFade("left ideal");
                    movingLeft = false;
                    movingRight = false;

                }

            }
        }
        else if(!draggingArrow && !isRolling && !dead)
        {
            arjunaTransform.eulerAngles = new Vector3(0, 180, 0);
            
            isMoving = false;
            if (facingDirection == -1)
                arjunaAnimation.CrossFade("ideal");
            else
                arjunaAnimation.CrossFade("left ideal");
            movingLeft = false;
            movingRight = false;
        }
        else
        {
            movingLeft = false;
            movingRight = false;
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            // Stops any running roll before starting a new one; both calls use the string overload
            // because StopCoroutine by name only stops coroutines that were started by name.
            StopCoroutine("RollTo");
            // Rolls toward the last walk direction; before any walk xMovement is 0, so the roll
            // stays in place.
            StartCoroutine("RollTo", xMovement);
        }

        
        if (Input.touchCount > 0)
        {
            if (Input.mousePosition.x < Screen.width * 0.244f)
            {
                // A double tap that begins within the left 24.4% of the screen rolls, unless a
                // roll is already running.
                if (Input.GetTouch(0).phase == TouchPhase.Began && Input.GetTouch(0).tapCount > 1 && !isRolling)
                {
                    StartCoroutine("RollTo", xMovement);
                }
            }
        } 

    }

    IEnumerator RollTo(float direction)
    {
        float t = 0.0f;
        // A rate of 1/0.75 makes the roll last 0.75 seconds.
        float rate = 1.0f / 0.75f;

        isRolling = true;
        // The collider stays off for the whole roll, so enemies and projectiles pass through until
        // it ends.
        GetComponent<Collider>().enabled = false;

        arjunaTransform.eulerAngles = new Vector3(0, direction * 90, 0);

        Vector3 startPos = arjunaTransform.position;
        float endPosx = arjunaTransform.position.x + direction * 9;
        // Keeps the roll inside ±20; rolling right from x = 15 gives 24, which clamps to 20.
        endPosx = Mathf.Clamp(endPosx, -20, 20);
        arjunaAnimation.CrossFade("dive");

        Vector3 endPos = new Vector3(endPosx, arjunaTransform.position.y, arjunaTransform.position.z);

        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            arjunaTransform.position = Vector3.Lerp(startPos, endPos, t);

            yield return null;
        }
        isRolling = false;
        GetComponent<Collider>().enabled = true;
    }

    public void StartArrowDrag(float vectorValue)
    {
        vectorAngle = vectorValue;
        // Blocks walking and idle switching in Update and hands control of the pose to LateUpdate.
        draggingArrow = true;
    }

    public void StopArrowDrag()
    {
        draggingArrow = false;
    }

    public void StartDying()
    {
        // This guard makes further hits after health reaches 0 do nothing more.
        if (!dead)
        {
            StatsManager.Instance.SaveHighScoresGlobally();

            draggingArrow = false;

            GameManager.Instance.gameEnded();
            dead = true;

            if (Random.Range(0, 2) == 0)
            {
                arjunaTransform.eulerAngles = new Vector3(0, -90, 0);
            }
            else
            {
               arjunaTransform.eulerAngles = new Vector3(0, 90, 0);
            }

           arjunaAnimation.Play("dead");

            SoundManager.Instance.PlayArjunaDeath();

            Invoke("DeathScreen", 5);
        }
    }

    void DeathScreen()
    {
        LevelToLoad.levelName = "GameOverScene";
        Application.LoadLevel("MemoryClearingScene");
    }

    IEnumerator RedFlash()
    {
        playerRenderer.material.mainTexture = redTex;
        yield return new WaitForSeconds(0.1f);
        playerRenderer.material.mainTexture = oldTex;
    }

    void LateUpdate()
    {
        if (draggingArrow && !dead)
        {
            {
                // Maps the cursor's pitch to a clip time: a pitch of 300 becomes 30, and when the
                // cursor's z angle is under 180 that becomes 3 − 30 = −27.
                float arrowAngle = HelperCursor.eulerAngles.x;
                if (HelperCursor.eulerAngles.x > 180)
                {
                    arrowAngle = HelperCursor.eulerAngles.x - 270;
                }
                if (HelperCursor.eulerAngles.z < 180)
                {
                    arrowAngle = 3 - arrowAngle;

                }

                if (arrowAngle < 1)
                {
                    // Below 1, −27 gives (−0.3 + 1) / 1.35 ≈ 0.519; above 1, 30 gives (0.333 + 1)
                    // / 1.55 + 0.5 ≈ 1.360; a value of exactly 1 is left unchanged.
                    arrowAngle = ((arrowAngle / 90) + 1) / 1.35f;
                }
                else if (arrowAngle > 1)
                {
                    arrowAngle = ((arrowAngle / 90) + 1) / 1.55f + 0.5f;
                }

                if (arrowAngle > 1)
                    facingDirection = 1;
                else
                    facingDirection = -1;

                if (HelperCursor.eulerAngles.x > 180)
                {

                    if (!onTransitionArjunaAnimation)
                    {
                        // While onTransitionArjunaAnimation is set, the clip time is left alone.
                        arjunaAnimation["180 turnaction 3"].time = arrowAngle;
                    }

                    // StopAll with a 0.01 s fade leaves only the scrubbed turn clip playing.
                    arjunaAnimation.CrossFade("180 turnaction 3", 0.01f, PlayMode.StopAll);
                }

            }


        }
        else if (!draggingArrow)
        {

        }
    }

    void ResetarjunaAnimationParameters()
    {
        print("I guess this is the problem");
        arjunaAnimation["180 turnaction 3"].speed = 0;
        onTransitionArjunaAnimation = false;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Enemy" || collision.collider.tag == "Projectile")
        {
            properties.TakeDamage(7);
            StartCoroutine("RedFlash");
            SoundManager.Instance.PlayArjunaHurt();
            if (collision.collider.tag == "Enemy")
                collision.collider.SendMessage("InitiateDeath", Vector3.zero, SendMessageOptions.RequireReceiver);
            else
                Destroy(collision.collider.gameObject);
        }
    }
}
