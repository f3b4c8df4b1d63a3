using UnityEngine;

public class Bomb_Behaviour : MonoBehaviour
{

    public GameObject myCannon;
    public GameObject bulletReference;
    public float bulletSpeed = 50;

    // Start is called before the first frame update
    void Start()
    {
        // Layer 11 is set by number, not by name, so it depends on the project's layer order.
        gameObject.layer = 11;
        Invoke("detonate",3);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void detonate () {

        Debug.Log("BOOM");

        Vector3 dir = transform.up;
        dir.z = 0;
        Vector3 pos = transform.position;
        

        pos.x += dir.x;
        pos.y += dir.y;
        pos.z = 0;

        // Destroy only takes effect after this frame, so the loop below still runs; each shot gets
        // the bomb's cannon as its owner, since the bomb is gone before the shots' Start reads it.
        Destroy(gameObject);
        GameObject[] bullets = new GameObject[8]; 

         for (int i = 0; i < 8; i++) {
            
            bullets[i] = Instantiate(bulletReference,pos,Quaternion.identity);
            bullets[i].GetComponent<BulletBehavior>().myCannon = myCannon;
            Rigidbody2D r_body = bullets[i].GetComponent<Rigidbody2D> ();
            // Eight shots 45 degrees apart make a full ring: 0, 45, 90 and so on up to 315.
            Vector3 dir2 = Quaternion.Euler(0,0,45 * i) * dir;
            r_body.AddForce (new Vector2 (dir2.x * bulletSpeed, dir2.y * bulletSpeed));

        }

        
    }
}
