/*
 * Damages and breaks off whatever a fired shot touches, then removes the shot. Start copies the
 * cannon's layer, so myCannon must be set before the shot's first frame.
 */
using UnityEngine;

public class BulletBehavior : MonoBehaviour
{
    public GameObject myCannon; 
    public float BulletDamage = 10;

    // Start is called before the first frame update
    void Start()
    {
        gameObject.layer = myCannon.layer;
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision){
        // A hit counts when the target is neither the firing cannon nor on the shot's layer, or
        // whenever the shot itself is on the neutral layer.
        if((myCannon != collision.gameObject && 
        collision.gameObject.layer != gameObject.layer)
         || gameObject.layer == LayerMask.NameToLayer("neutral")) {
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
