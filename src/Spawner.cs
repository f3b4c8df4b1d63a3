using UnityEngine;

// Description:
// This is an autonomous spawning game object. Attaching this object to a point (so far) will
// allow for the spawning of items from a given location. This feature has some artifacts that
// giving an impression of needing adjustment or fancification

public class Spawner : MonoBehaviour
{
    // The Camera location is used in determining the valid spawn radius of the object around the 
    // ship
    public GameObject cameraObject;
    
    // Spawnable items
    public GameObject engineObject;
    public GameObject meteorObject;
    public GameObject bombGunObject;
    public GameObject cannonObject;
    public GameObject splitCannonObject;
    public GameObject extragun;
    // Invalid spawn location, basically keeps the initial item spawning within the bounds of the game.
    public GameObject wall1;
    public GameObject wall2;
    public GameObject wall3;
    public GameObject wall4;
    
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    //
    // Scope:   Spawns items for player interaction
    // Notes:   This only uses a few forms at the moment. With the later implementation
    //          This will probably need a drastic change
    void Update()
    {
        GameObject[] items = {engineObject ,meteorObject ,
                                bombGunObject,cannonObject,
                                splitCannonObject,extragun};
        Vector3 screenPos = new Vector3(0,0,1);
        Vector2 forceApplied = new Vector2(0,0);
        float cameraSize = CameraControl.GetCameraSize();
        float rng = Random.value;
        // About 5 percent of frames spawn an item, so the spawn rate follows the frame rate.
        if(rng > .95f) {
            int n;
            // One sign is used for both axes, so items appear only at the top-right or
            // bottom-left.
            if(Random.value >= .5) {
                n = -1;
            } else {
                n = 1;
            }
            int which = Random.Range(0,items.Length);
            // Spawn distance follows the camera size, placing items past the visible edges however
            // far the view is zoomed out.
            screenPos.x = Random.Range(cameraSize * 2.5f, cameraSize * 3f) * n;
            screenPos.y = Random.Range(cameraSize * 1.75f, cameraSize * 2.25f) * n;
            forceApplied.x = Random.Range(-30f,30f);
            forceApplied.y = Random.Range(-30f,30f);
            // Scale only multiplies the launch push, from .25 to 10 times.
            float scale = Random.Range(.25f,10f);
            GameObject newObject = Instantiate(items[which],screenPos,Quaternion.identity);
            
            

            // New items pass through the walls so those spawned outside can drift into the arena;
            // each prefab needs a Collider2D and a Rigidbody2D.
            Physics2D.IgnoreCollision(newObject.GetComponent<Collider2D>(), wall1.GetComponent<Collider2D>());
			Physics2D.IgnoreCollision(newObject.GetComponent<Collider2D>(), wall2.GetComponent<Collider2D>());
			Physics2D.IgnoreCollision(newObject.GetComponent<Collider2D>(), wall3.GetComponent<Collider2D>());
			Physics2D.IgnoreCollision(newObject.GetComponent<Collider2D>(), wall4.GetComponent<Collider2D>());

            Rigidbody2D r_body = newObject.GetComponent<Rigidbody2D>();
            r_body.AddForce (new Vector2 (forceApplied.x * scale, 
                forceApplied.y * scale));
        }
    }
}
