/*
 * Moves a shot along a path that turns 45 degrees left every second. On touching anything but the
 * cannon that fired it, the shot breaks that object off its group, damages it and removes itself.
 * Start takes the first heading from the object's up direction, and rotate repeats from then on.
 */
using UnityEngine;

public class Boomerang_Behavior : MonoBehaviour
{
    public GameObject myCannon; 
    public float BulletDamage = 10;
    Vector3 rangHeading;

    // Start is called before the first frame update
    void Start()
    {
        rangHeading = transform.up;
        rangHeading.z = 0;
        InvokeRepeating ("rotate", 1, 1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void rotate () {
        // Eight turns bring the heading back to where it started, so the path closes once every
        // eight seconds.
        rangHeading = Quaternion.Euler(0,0,45) * rangHeading;
        float bulletSpeed = 50;

        Rigidbody2D r_body = gameObject.GetComponent<Rigidbody2D>();
        // Velocity is zeroed first so each push sets a fresh speed instead of adding to the old
        // one.
        r_body.velocity = new Vector3(0,0,0);
        r_body.AddForce(new Vector2(rangHeading.x * bulletSpeed, rangHeading.y * bulletSpeed));

    }

        void OnTriggerEnter2D(Collider2D collision){
        // Unlike BulletBehavior, no layer check is made here, so any object except the firing
        // cannon counts as a hit.
        if(myCannon != collision.gameObject) {

                StickyObject z = collision.gameObject.GetComponent<StickyObject>();
                PlayerDamage damage = collision.gameObject.GetComponent<PlayerDamage>();
                if(z != null) {
                    z.Detach(GetComponent<Collider2D>());
                }

                if (damage != null) {
                    damage.Damage(BulletDamage);
                }

                Destroy(gameObject);

    }

        }


}
