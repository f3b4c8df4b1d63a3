using UnityEngine;

/// <summary>
/// Destroys any object whose 2D trigger enters this collider, players included.
/// </summary>
public class killScript : MonoBehaviour {

	// Use this for initialization

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnTriggerEnter2D(Collider2D other)
    {
        // Removes the whole GameObject, not just the collider that touched.
        Destroy (other.gameObject);
    }

}
