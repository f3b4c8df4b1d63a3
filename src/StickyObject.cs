using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Description:
// This is a multi-tiered script. Most game objects that are attachable to the playerShip
// will have this script assigned to it. This will have all attachable logic sorted as
// well as ordering in other scripts to act collectively. Furthermore, This script
// Will have to know how to move with the objects parent and be able to detach appropriately

public class StickyObject : MonoBehaviour
{
    public enum Affinity {
        Player1,
        Player2,
        Neutral,

    }

    // only used on objects and not players, will work as a color indicator
    public Affinity affinity;

    // Any object with this script will store the objects that it is directly attached to.
    // This directly allows for a very simple manipulation of the intended owner of the object.
    // by identifying which objects are attached to the current game object. all other object that are
    // attached to those objects can be identified and passed through an iteration of attachment
    // possibilities
    private ArrayList connections;

    // Becomes true when attached to a ship and false when not attached.
    private bool isOwned;
    /// <summary>
    /// Offset from the ship and the ship's rotation at attach time, used each frame to place the
    /// part.
    /// </summary>
    private Vector3 offset;
    private Quaternion rotationOffset;
    private Quaternion originalOffset;
    
    // Allows for the default cooldown between connection and disconnections.
    // This acts as an anti-immediate attachment/detachment/attachment/etc.
    public int currentCooldown = 0;
    public Rigidbody2D rigBod;

    // Using to create a spinning effect as well as a random collision effect
    public float knockbackFactor = 1;
    public int maxCooldown = 60;

    // Start is called before the first frame update
    void Start()
    {
        connections = new ArrayList();
        rigBod = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    // Scope:   To control the cooldown bewteen affinity changes
    // Purpose: to allow sufficient movement to overcome collider issues.
    // Change:  I recently changed the velocity of the scripted objects. I need a lot
    //          more testing to determine if this works or not.
    void Update()
    {
        // While above zero, new attaches are refused; counts down one per frame, so 60 is about
        // one second.
        if(currentCooldown > 0) {
            currentCooldown--;
        }
        // This section is also giving me a lot of trouble. When ownership is taken, the 
        // object has to know whats close to its center. This means that any rotational
        // displacement or positional displacement are exactly the same on the new object.
        // This feels a little shakey and lacking a lot of fundamentally needed information.
        if (isOwned) {
            // The stored offset is first undone by the attach-time rotation, then turned by the
            // ship's current rotation, so the part circles with the ship.
            transform.position = transform.parent.position + Quaternion.Inverse(originalOffset) * 
                                transform.parent.rotation * offset;
            transform.rotation = transform.parent.rotation * rotationOffset;
        }
    }

    //
    // Scope:   This attaches the object to its new parent
    // Notes:   This is the most troubling object tacthfully speaking, The ship has a design issue of
    //          not placing it self in the center of the ship, I have implemented some methods but
    //          they have small irregularities which cause some sudden and erratic adjustments in the 
    //          attachements of objects. I am still trying to make sense of it. 
    // Purpose: To begin the initial offset of the ship to match the shape of the new attachment,
    //          Offset: tells the object how far it is from the parents position (Rough centriod)
    //          Rotation Offset: tells the object how far it is from the parrent's rotation
    //          Original Offset: tells the Child where parents rotation was, when the child attached
    //
    public void attachToPlayer(Vector3 offsetIn, Quaternion rotationOff, Quaternion original) {
        isOwned = true;
        offset = offsetIn;
        rotationOffset = rotationOff;
        originalOffset = original;
    }
    void OnCollisionEnter2D(Collision2D coll) {


        if (coll.gameObject != null) {
            // Ignore if already connected to the colliding game object
            if(! connections.Contains(coll.gameObject))  {
                StickyObject other = coll.gameObject.GetComponent<StickyObject>();
                if(other != null && currentCooldown == 0 && other.currentCooldown == 0) {
                    GroupManager.attach(this, other); // decide how to attach them
                    connections.Add(coll.gameObject);
                }
                
            }
        }          
    }
    
    // Removes the given object from this object's connections
    private void UnStick(GameObject other) {
        connections.Remove(other);
    }
    // Return true if the sticky object is attached to another object
    // Return false if not attached
    public bool isAttached(GameObject other) {
        return connections.Contains(other);
    }
    // detaching is rather taxing, the overall groupManager deals with where it goes
    // but this method is a bit off. I'm going to clean it up some now that we mimic
    // elastic collisions. 
    public void Detach(Collider2D coll) {
        DetachAll();
        // formula plays out on both sides of the ship
        Rigidbody2D r_body = GetComponent<Rigidbody2D>();

        if (r_body != null) {
            // The push uses the hitting object's velocity, so a harder hit knocks the part
            // further.
            r_body.AddForce(coll.attachedRigidbody.velocity * knockbackFactor);
        }
    }

    // This method detachs all objects from the current. this serves two main purposes:
    // prevents special cases (objects being disconnected twice), and to add cooldown.
    // I'm not sure I still need the current cooldown, but it sure does help with the colliders being stuck.
    public void DetachAll() {
        // Only owned parts get the cooldown, so a freed part cannot be grabbed again straight
        // away.
        if (affinity != Affinity.Neutral) {
            currentCooldown = maxCooldown;
        }
        // Removes the objects from connecting to each other
        foreach(GameObject z in connections) {
            // Each neighbour drops its link to this object too, so links stay two-way.
            z.GetComponent<StickyObject> ().UnStick (this.gameObject);
        }
        connections.Clear ();
        // detaching from the group manager allows the group manager to decide if the object
        // is still part of the game object... i dont expect the call back to this scripts detatch all method.
        GroupManager.detach(this);

        // Fix for lingering affinity and parent
        if (GetComponent<Ship_Propulsion>() == null) {
            affinity = Affinity.Neutral;
            gameObject.layer = LayerMask.NameToLayer("neutral");
        }
        isOwned = false;
        transform.parent = null;

        
    }
    //
    // Scope:   This object will recursively call this method until no new nodes are requested
    // Purpose: This exists to propogate changes bewteen nodes local in the group where both objects
    //          have not been assigned a affinity prior to collision.
    public void PropogateAffinity(Affinity af, Rigidbody2D playerRigBod) {
        // Objects already holding this owner stop the walk, so loops in the links end; a neutral
        // target does nothing.
        if (af != Affinity.Neutral && affinity != af) {
            affinity = af;
            if (af == Affinity.Player1) {
                gameObject.layer = LayerMask.NameToLayer("player1");
            } else if (af == Affinity.Player2) {
                gameObject.layer = LayerMask.NameToLayer("player2");
            }
            // check if parent has movable mass
            if (rigBod != null && rigBod != playerRigBod) {
                // Mass, thrust and spin are added back for each part the walk claims; the ship's
                // own body already holds the base.
                playerRigBod.mass += rigBod.mass;
            }
            // check if parent has an engine
            Engine oldEngine = gameObject.GetComponent<Engine>();
            if (oldEngine != null) {
                if (affinity == Affinity.Player1) {
                    GroupManager.addP1Engine(oldEngine.force);
                } else if ( affinity == Affinity.Player2) {
                    GroupManager.addP2Engine(oldEngine.force);
                }
            }
            // check if parent hasdirectional thrust
            RotateGenerator oldRotator = gameObject.GetComponent<RotateGenerator>();
            if (oldRotator != null) {
                if (affinity == Affinity.Player1) {
                    GroupManager.addP1Spin(oldRotator.force);
                } else if (affinity == Affinity.Player2) {
                    GroupManager.addP2Spin(oldRotator.force);
                }
            }

            // continue the propogation through the group
            foreach (GameObject z in connections) {
                StickyObject parent = z.GetComponent<StickyObject>();
                // Only neutral neighbours are walked into, so each part is counted once per
                // rebuild.
                if (parent.affinity == Affinity.Neutral) {
                    parent.PropogateAffinity(af,playerRigBod);                 
                }
            }
        }
    }
}
