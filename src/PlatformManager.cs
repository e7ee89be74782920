/*
 * Keeps a row of totalPlatforms platforms. RefillPlatforms moves the existing platforms into slots
 * by list index, then instantiates new ones for the empty slots. RemovePlatform drops one, so the
 * next refill, on Start or the R key, closes the gap.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlatformManager : MonoBehaviour
{
    public static PlatformManager instance;

    public List<GameObject> Platforms;

	[SerializeField]
    private GameObject PlatformPrefab;

    public int totalPlatforms;

    public int currentPlatforms;
    
	// Use this for initialization
	void Awake () 
    {
        instance = this;
	}

	void Start()
	{
		RefillPlatforms();
	}
	
	public void RefillPlatforms () 
    {
        if (Platforms.Count > 0)
        {
            for (int i = 0; i < Platforms.Count; i++)
            {
                // Slot i sits at x = 4.3i − 13, so slot 0 is at −13 and slot 3 at −0.1.
                Platforms[i].transform.position = new Vector3(i * 4.3f - 13, -4.5f, 39.3f);
            }
        }

        for (int i = Platforms.Count; i < totalPlatforms; i++)
        {
            GameObject platform = Instantiate(PlatformPrefab, new Vector3(i * 4.3f - 13, -4.5f, 39.3f), Quaternion.identity) as GameObject;
            Platforms.Add(platform);
        }
	}

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.R))
        {
            RefillPlatforms();
        }
    }

    public void RemovePlatform(GameObject toDestroy)
    {
        Platforms.Remove(toDestroy);
        Destroy(toDestroy);
    }


}
