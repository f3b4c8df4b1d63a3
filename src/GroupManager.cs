using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Description:
// This Manager Holds up to two master lists that keep track of all ship ojbects
// that have attached together. This manager is statically safe for export across
// other objects, and should be used only with static calls

public class GroupManager
{
    // First Player's list of objects
    static ArrayList player1;
    // 2nd Player's list of objects
    static ArrayList player2;

    // Main Reference to the ship of Player 1
    static Ship_Propulsion P1Ship;
    // Main Reference to the ship of Player 2
    static Ship_Propulsion P2Ship;

    // Rigidbody of Player 1. Used to update mass of overall ship
    static Rigidbody2D P1RigBod;
    // Rigidbody of Player 2. Used to update mass of overall ship
    static Rigidbody2D P2RigBod;

    // base thrust of Player 1. Used to reset engine power (incase of detaching)
    static float P1Thrust;
    // base thrust of Player 2. Used to reset engine power (incase of detaching)
    static float P2Thrust;

    // base spin of Player 1. Used to reset directional thrusters (incase of detaching)
    static float P1Spin;
    // base spin of Player 2. Used to reset directional thrusters (incase of detaching)
    static float P2Spin;

    /// <summary>
    /// The lists are built on first use by any public call, so callers need no setup order.
    /// </summary>
    public static int GetPlayer1NumParts() {
        if (player1 == null || player2 == null) {
            initialize();
        }
        if(player1 != null) {
            return player1.Count;
        }

        return 0;
    }

    public static int GetPlayer2NumParts() {
        if (player1 == null || player2 == null) {
            initialize();
        }
        if(player2 != null) {
            return player2.Count;
        }

        return 0;
    }

    //
    // Scope:   set the main reference to player 1
    // Purpose: establish rigidbody reference
    //          establish basic player 1 values
    //
    public static void setPlayer1(Ship_Propulsion ship) {
        if (player1 == null || player2 == null) {
            initialize();
            
        }
        // The base thrust and spin read here are what resetPlayer restores, so this must run
        // before any parts add to them. A new ship starts with an empty fleet; the last round's
        // parts are gone with the reloaded level.
        player1.Clear();
        P1Ship = ship;
        P1RigBod = P1Ship.GetComponent<Rigidbody2D>();
        P1Thrust = P1Ship.thrust_force;

        P1Spin = P1Ship.spin_torque;
    }

    //
    // Scope:   set the main reference to player 2
    // Purpose: establish rigidbody reference
    //          establish basic player 2 values
    //
    public static void setPlayer2(Ship_Propulsion ship) {
        if (player1 == null || player2 == null) {
            initialize();
        }
        player2.Clear();
        P2Ship = ship;
        P2RigBod = P2Ship.GetComponent<Rigidbody2D>();
        P2Thrust = P2Ship.thrust_force;

        P2Spin = P2Ship.spin_torque;
    }


    //
    // Scope:   attach two objects together and internally track them
    // Purpose: This object tracks all items attached to the group. This allows for 
    //          fast access to all attributes to certain objects. Also, the first collided
    //          object will determine the group of neutral objects and the next object to 
    //          collide with will become an associate of this group.
    // Note:    works with or without objects having prior affinity settings
    //          when touching objects with an affinity, will establish ownership to the
    //          colliding object
    //
    public static void attach(StickyObject obj1, StickyObject obj2) {
        if (player1 == null || player2 == null) {
            initialize();
        }
        // Pairs already linked are skipped, so a repeat contact never adds mass, thrust or spin
        // twice.
        if (!obj1.isAttached(obj2.gameObject)) {
            
        // Only a neutral part joins a player; two owned parts, or two neutral ones, leave both
        // unchanged.
        if (obj1.affinity == StickyObject.Affinity.Player1 && 
        obj2.affinity == StickyObject.Affinity.Neutral) {
            // check if object is moveable
            if (obj2.rigBod != null) {
                // The part's mass is added to the ship's body, so heavier fleets accelerate more
                // slowly.
                addP1Mass(obj2.rigBod.mass);
            }
            // Parenting to the ship, the stored offsets and the new layer together keep the part
            // locked to the ship and out of reach of its own shots.
            player1.Add(obj2);
            // group object together
            obj2.gameObject.transform.parent = P1Ship.gameObject.transform;
                
            // The offset is the world distance from the ship, with the ship's rotation at attach
            // time kept so StickyObject can turn it later.
            obj2.attachToPlayer(-P1Ship.gameObject.transform.position + obj2.transform.position,
                            Quaternion.Inverse(P1Ship.gameObject.transform.rotation) * obj2.transform.rotation,
                            P1Ship.gameObject.transform.rotation);
            // update the objects affinity
            obj2.affinity = StickyObject.Affinity.Player1;
            obj2.gameObject.layer = LayerMask.NameToLayer("player1");
            // check if object has an engine
            Engine obj2_engine = obj2.gameObject.GetComponent<Engine>();
            if (obj2_engine != null) {
                addP1Engine(obj2_engine.force);
            }
                
            // check if object has directional thrust
            RotateGenerator obj2_rotator = obj2.gameObject.GetComponent<RotateGenerator>();
            if (obj2_rotator != null) {
                addP1Spin(obj2_rotator.force);
            }

        } else if ( obj1.affinity == StickyObject.Affinity.Player2 && 
        obj2.affinity == StickyObject.Affinity.Neutral) {
            
                // check if object is moveable
            if (obj2.rigBod != null) {
                // Same steps as for player 1, using player 2's ship, list and layer.
                addP2Mass(obj2.rigBod.mass);
            }
            player2.Add(obj2);
            // group object together
            obj2.gameObject.transform.parent = P2Ship.gameObject.transform;
                
            obj2.attachToPlayer(-P2Ship.gameObject.transform.position + obj2.transform.position,
                            Quaternion.Inverse(P2Ship.gameObject.transform.rotation) * obj2.transform.rotation,
                            P2Ship.gameObject.transform.rotation);
            // update the objects affinity
            obj2.affinity = StickyObject.Affinity.Player2;
            obj2.gameObject.layer = LayerMask.NameToLayer("player2");
            // check if object has an engine
            Engine obj2_engine = obj2.gameObject.GetComponent<Engine>();
            if (obj2_engine != null) {
                addP2Engine(obj2_engine.force);
            }
                
            // check if object has directional thrust
            RotateGenerator obj2_rotator = obj2.gameObject.GetComponent<RotateGenerator>();
            if (obj2_rotator != null) {
                addP2Spin(obj2_rotator.force);
            }

        } else if (obj2.affinity == StickyObject.Affinity.Player1 && 
        obj1.affinity == StickyObject.Affinity.Neutral) {

                
                // check if object is moveable
            if (obj1.rigBod != null) {
                // The mirror case: obj1 is the neutral part and obj2 belongs to player 1.
                addP1Mass(obj1.rigBod.mass);
            }
            player1.Add(obj1);
            // group object together
            obj1.gameObject.transform.parent = P1Ship.gameObject.transform;

            obj1.attachToPlayer(-P1Ship.gameObject.transform.position + obj1.transform.position,
                            Quaternion.Inverse(P1Ship.gameObject.transform.rotation) * obj1.transform.rotation,
                            P1Ship.gameObject.transform.rotation);
            // update the objects affinity
            obj1.affinity = StickyObject.Affinity.Player1;
            obj1.gameObject.layer = LayerMask.NameToLayer("player1");
            // check if object has an engine
            Engine obj1_engine = obj1.gameObject.GetComponent<Engine>();
            if (obj1_engine != null) {
                addP1Engine(obj1_engine.force);
            }
                
            // check if object has directional thrust
            RotateGenerator obj1_rotator = obj1.gameObject.GetComponent<RotateGenerator>();
            if (obj1_rotator != null) {
                addP1Spin(obj1_rotator.force);
            }

        } else if (obj2.affinity == StickyObject.Affinity.Player2 && 
        obj1.affinity == StickyObject.Affinity.Neutral) {
                
                // check if object is moveable
            if (obj1.rigBod != null) {
                // The mirror case for player 2.
                addP2Mass(obj1.rigBod.mass);
            }
            player2.Add(obj1);
            // group object together
            obj1.gameObject.transform.parent = P2Ship.gameObject.transform;

            obj1.attachToPlayer(-P2Ship.gameObject.transform.position + obj1.transform.position,
                            Quaternion.Inverse(P2Ship.gameObject.transform.rotation) * obj1.transform.rotation,
                            P2Ship.gameObject.transform.rotation);
            // update the objects affinity
            obj1.affinity = StickyObject.Affinity.Player2;
            obj1.gameObject.layer = LayerMask.NameToLayer("player2");
              // check if object has an engine
    
            Engine obj1_engine = obj1.gameObject.GetComponent<Engine>();
            if (obj1_engine != null) {
                addP2Engine(obj1_engine.force);
            }
                
            // check if object has directional thrust
            RotateGenerator obj1_rotator = obj1.gameObject.GetComponent<RotateGenerator>();
            if (obj1_rotator != null) {
                addP2Spin(obj1_rotator.force);
            }
        }
        }
        
    }

    //
    // Scope:   called from the StickyObject when an object decides to leave the group
    // Purpose: This object will determine what list stickyObject is in. it will appropriately reset the attributes 
    //          of the ship and remove the associate from ownership
    // Note:    Using the detach all method will call this method for each object. This object determines
    //          if the object can exist on its own.
    //
    public static void detach(StickyObject obj) {
        
        if (player1 == null || player2 == null) {
            initialize();
        }
        
        // Any detach from an owned part rebuilds that player's whole fleet, not just the one part.
        if (obj.affinity == StickyObject.Affinity.Player1) {
            resetPlayer(player1);
        } else if (obj.affinity == StickyObject.Affinity.Player2) {
            resetPlayer(player2);
        }
    }

    //
    // Scope:   Check if obj1 and obj2 can join
    // Purpose: THIS METHOD CURRENTLY SERVES NO PURPOSE...THIS METHOD WILL SAY FALSE AT ALL TIMES
    //          This can serve as a method to check various attributes to determine if two objects can join
    //          possible attributes that can/could determine if they can join: shape, color, sides
    //
    public static bool canStick(StickyObject obj1, StickyObject obj2) {
        // Always false; nothing calls it.
        return false;
    }

    //
    // Scope:   initialize the player one and two lists
    // Purpose: make sure that this object has memory allocated for it
    // Note:    This method is called from the public methods whenever a list is missing
    //
    private static void initialize() {
        player1 = new ArrayList();
        player2 = new ArrayList();
    }

    //
    // Scope:   resets the player by referencing the correct list
    // Purpose: return the attributes of the player to their base defaults
    // Note:    needs clear implementation fleshing out... This only works
    //          given that there are not cycles. I'm crossing my fingers
    //          that the stickyObject will take care of this for me.
    //
    private static void resetPlayer(ArrayList list) {
        // reset all to neutral state
        foreach(StickyObject z in list) {
            // Everything in the list is first set neutral so the walk from the ship below can
            // claim again only parts still linked to it.
            z.affinity = StickyObject.Affinity.Neutral;
            z.gameObject.layer = LayerMask.NameToLayer("neutral");
        }

        // restart parent system
        if(list == player1) {
            StickyObject P1Obj = P1Ship.gameObject.GetComponent<StickyObject>();
            if (P1Obj != null) {
                // Thrust, spin and mass go back to their base values before the walk adds back
                // each reachable part; the mass base here is .5.
                P1Ship.thrust_force = P1Thrust;
                P1Ship.spin_torque = P1Spin;
                P1RigBod.mass = .5f;
                // The ship is set neutral so PropogateAffinity, which skips objects already owned,
                // will start from it.
                P1Obj.affinity = StickyObject.Affinity.Neutral;
                P1Obj.PropogateAffinity(StickyObject.Affinity.Player1,P1RigBod);
            }

        } else if(list == player2) {
            StickyObject P2Obj = P2Ship.gameObject.GetComponent<StickyObject>();
            if (P2Obj != null) {
                P2Ship.spin_torque = P2Spin;
                P2Ship.thrust_force = P2Thrust;
                P2RigBod.mass = .5f;
                P2Obj.affinity = StickyObject.Affinity.Neutral;
                P2Obj.PropogateAffinity(StickyObject.Affinity.Player2,P2RigBod);
            }
        }

        // remove all neutral objects
        ArrayList removeList = new ArrayList();
        // Parts the walk never reached stay neutral; they are cut loose and taken off the list
        // afterwards, since the list cannot change while being looped over. Being neutral already,
        // they get their cooldown here rather than from DetachAll.
        foreach(StickyObject z in list) {
            if(z.affinity == StickyObject.Affinity.Neutral) {
                removeList.Add(z);
                z.currentCooldown = z.maxCooldown;
                z.DetachAll();
            }
        }
        foreach(StickyObject z in removeList) {
            list.Remove(z);
        }

        // restart parent based affinity
        StickyObject p1_child = P1Ship.gameObject.GetComponent<StickyObject>();
        // Both ships have their affinity and layer put back whichever list was reset, and both
        // must have a StickyObject.
        p1_child.affinity = StickyObject.Affinity.Player1;
        P1Ship.gameObject.layer = LayerMask.NameToLayer("player1");

        // restart parent based affinity
        StickyObject p2_child = P2Ship.gameObject.GetComponent<StickyObject>();
        p2_child.affinity = StickyObject.Affinity.Player2;
        P2Ship.gameObject.layer = LayerMask.NameToLayer("player2");
    }

    public static void addP1Mass(float amount) {
            // Skipped when no ship body is set yet.
            if (P1RigBod != null) {
                P1RigBod.mass += amount;
            }
    }

    public static void addP2Mass(float amount) {
            if (P2RigBod != null) {
                P2RigBod.mass += amount;
            }
    }

    public static void addP1Engine(float amount) {
        // Unlike the mass helpers these have no null check, so the ship must be registered first.
        P1Ship.thrust_force += amount;
    }
    public static void addP2Engine(float amount) {
        P2Ship.thrust_force += amount;
    }

    public static void addP1Spin(float amount) {
        P1Ship.spin_torque += amount;
    }

    public static void addP2Spin(float amount) {
        P2Ship.spin_torque += amount;
    }
}
