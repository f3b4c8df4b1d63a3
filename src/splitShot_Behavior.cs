using UnityEngine;

public class splitShot_Behavior : MonoBehaviour {

    //SET IN EDITOR
    public GameObject myCannon;
    public GameObject bulletReference;

    public float BulletDamage = 20;
    public float bulletSpeed = 50;
	// Use this for initialization
	void Start () {
        //ignore player colliders
        gameObject.layer = 11;

        //cannot split instantaneously, need a little time for sustained splitting of midshot
        Invoke("split", 0.5f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void split()
    {
        //get direction
        Vector3 shootDir = GetComponent<Rigidbody2D>().velocity.normalized;
        // Keeps the direction in the 2D plane so the rotations below stay in XY.
        shootDir.z = 0;
        //Find the position a little away from the original, for the new shots
        Vector3 bPos = transform.position;
        // Offsets the spawn point one unit along the flight path, so the new shots start ahead of
        // this one.
        bPos.x += shootDir.x;
        bPos.y += shootDir.y;
        bPos.z = 0;

        //delete self
        Destroy(gameObject);
        GameObject b1 = Instantiate(bulletReference, bPos,Quaternion.identity);
        // This shot is gone before the new bullets' Start reads their owner, so they get its cannon.
        b1.GetComponent<BulletBehavior>().myCannon = myCannon;
        GameObject b2 = Instantiate(bulletReference, bPos, Quaternion.identity);
        b2.GetComponent<BulletBehavior>().myCannon = myCannon;

        Rigidbody2D r1 = b1.GetComponent<Rigidbody2D>();
        Rigidbody2D r2 = b2.GetComponent<Rigidbody2D>();


        //multiply the shot slope by a rotation matrix
        Vector3 dir1 =  Quaternion.Euler(0, 0, 45f) * shootDir;
        Vector3 dir2 = Quaternion.Euler(0, 0, -45f)* shootDir;

        // Force scales with bulletSpeed times 10, giving 500 along each direction by default.
        r1.AddForce(new Vector2(dir1.x*bulletSpeed, dir1.y*bulletSpeed)*10);
        r2.AddForce(new Vector2(dir2.x*bulletSpeed, dir2.y*bulletSpeed)*10);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        //explode on everything but myCannon, and the other split shots
        if ((myCannon != collision.gameObject && collision.gameObject.layer != gameObject.layer)
            || gameObject.layer == LayerMask.NameToLayer("neutral"))
        {
            //deal damage and detach
            StickyObject s = collision.gameObject.GetComponent<StickyObject>();
            PlayerDamage d = collision.gameObject.GetComponent<PlayerDamage>();

            //deal damage and detach
            if (s != null) s.Detach(GetComponent<Collider2D>());
            if (d != null) d.Damage(BulletDamage);

            //delete self
            Destroy(gameObject);
        }
    }

}
