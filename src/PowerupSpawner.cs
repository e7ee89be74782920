using UnityEngine;

public class PowerupSpawner : MonoBehaviour
{
    public static PowerupSpawner instance;

    private float timeSinceLastSpawn;
    private float currentTime;

    public float spawnTimeCooldown = 5f;

    [SerializeField]
    private float spawnPercentage;

    [SerializeField]
    private GameObject Dragon;

    [SerializeField]
    private Transform dragonSpawnPoint;

    public float spawnPercentIncreaser;

    public float additionalIncreaser;
    private int lastSpawnedPowerup;

    private int side = -1;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }
	
	// Update is called once per frame
	void Update ()
     {
        
        // A dragon spawns only when the cooldown has passed and the percentage is above 100.
        // Flipping side mirrors the spawn position and facing, so sides alternate.
        if(timeSinceLastSpawn + spawnTimeCooldown < Time.time && spawnPercentage > 100)
        {
            Instantiate(this.Dragon, new Vector3(dragonSpawnPoint.position.x * side, dragonSpawnPoint.position.y, dragonSpawnPoint.position.z), Quaternion.Euler(0, 90 * side, 0));
            timeSinceLastSpawn = Time.time;
            spawnPercentage = 0;
            spawnPercentIncreaser = 0;
            side = side * -1;
        }

        // Grows every frame and faster at low player health. At 40 health the increaser gains 0.06
        // per frame on top of what it already holds.
        spawnPercentIncreaser += (100 - PlayerProperties.instance.GetHealth()) / 1000.0f;
        spawnPercentage += Random.Range(0, 100) / 1000f + additionalIncreaser + spawnPercentIncreaser;
	}
}
