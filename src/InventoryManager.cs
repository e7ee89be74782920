using UnityEngine;

/// <summary>
/// Counts the powerups picked up, by id: 1 white, 2 green, 3 blue, 4 red.
/// </summary>
public class InventoryManager : MonoBehaviour {

    public static InventoryManager instance;

    [SerializeField]
    private int[] powerupCounts = new int[5];

    void Awake()
    {
        instance = this;
    }

    public void AddToInventory(int id)
    {
        powerupCounts[id]++;
    }
}
