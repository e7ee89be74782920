/*
 * A pickup that, on touching the Player, adds an inventory item chosen by its name prefix (White
 * 1, Green 2, Blue 3, Red 4) and then destroys itself even if no prefix matched.
 */
using UnityEngine;

public class Powerup : MonoBehaviour {

    private Transform _transform;
    private Rigidbody _rigidbody;

	// Use this for initialization
	void Start () {
        _transform = transform;
        _rigidbody = rigidbody;
	}
	
	// Update is called once per frame
	void Update () {
        // Waking the resting rigidbody every frame keeps it simulated, so its collision callback
        // can still fire.
        if (_rigidbody.IsSleeping())
            _rigidbody.WakeUp();
	}

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Player")
        {

            if (_transform.name.StartsWith("White"))
                InventoryManager.instance.AddToInventory(1);
            if (_transform.name.StartsWith("Blue"))
                InventoryManager.instance.AddToInventory(3);
            if (_transform.name.StartsWith("Green"))
                InventoryManager.instance.AddToInventory(2);
            if (_transform.name.StartsWith("Red"))
                InventoryManager.instance.AddToInventory(4);

            Destroy(gameObject);
        }

    }


}
