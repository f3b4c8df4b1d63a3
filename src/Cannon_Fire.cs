/*
 * Fires a shot from the object's front every fireRate seconds, starting at once. Each shot gets
 * this cannon as its owner on whichever of the four projectile scripts it carries. That assignment
 * comes right after Instantiate, before the shot's Start, so BulletBehavior can copy the cannon's
 * layer.
 */
using UnityEngine;

public class Cannon_Fire : MonoBehaviour
{
    public GameObject bulletReference;
    public float fireRate = 1;
    public float bulletSpeed = 50;

    // Start is called before the first frame update
    void Start()
    {
        // fireRate is read only here, so later changes do not alter the interval.
        InvokeRepeating("fireBullet", 0, fireRate);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void fireBullet() {
        Vector3 localScale = transform.localScale;
        
        Vector3 dir = transform.up;
        dir.z = 0;
        Vector3 pos = transform.position;
        

        // The shot appears one scaled unit ahead. With up along y and a y scale of 2, it spawns 2
        // units above the centre.
        pos.x += dir.x * localScale.x;
        pos.y += dir.y * localScale.y;
        pos.z = 0;


        GameObject bullet = Instantiate(bulletReference,pos,Quaternion.identity);
        if (bullet.GetComponent<BulletBehavior>() != null) {
            bullet.GetComponent<BulletBehavior>().myCannon = gameObject;
        }

        if(bullet.GetComponent<splitShot_Behavior>() != null) {
            bullet.GetComponent<splitShot_Behavior>().myCannon = gameObject;
        }

        if(bullet.GetComponent<Boomerang_Behavior>() != null) {
            bullet.GetComponent<Boomerang_Behavior>().myCannon = gameObject;
        }

        if(bullet.GetComponent<Bomb_Behaviour>() != null) {
            bullet.GetComponent<Bomb_Behaviour>().myCannon = gameObject;
        }
        
        Rigidbody2D r_body = bullet.GetComponent<Rigidbody2D> ();
        // The push is applied once, so bulletSpeed and the shot's mass set its launch speed.
        r_body.AddForce (new Vector2 (dir.x * bulletSpeed, dir.y * bulletSpeed));
    }
}
