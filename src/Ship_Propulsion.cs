using UnityEngine;

// Description:
// This Ship propulsion class holds the main controls to allow a player object
// to look like an airship from an aerial two dimensional view.  All objects
// that hold the isPlayer script are indicated as player objects. All other 
// objects that can and do attach to the player are indicated by the sticky class
// as well as an individual tag associated with said player.

public class Ship_Propulsion : MonoBehaviour
{
    private Rigidbody2D r_body;
    public float thrust_force;
    public float spin_torque;
    public bool isPlayer1;

    public float drag_factor = 1.2f;
    public float angular_drag = 1.15f;
    // Start is called before the first frame update
    void Start()
    {
        r_body = GetComponent<Rigidbody2D>();
        // Registering here hands GroupManager the base thrust and spin, so these must be set in
        // the Inspector before Start.
        if(isPlayer1) {
            GroupManager.setPlayer1(this);
        } else {
            GroupManager.setPlayer2(this);
        }
        r_body = GetComponent<Rigidbody2D>();
    }
    // Update is called once per frame
    //
    // Scope:   Update the physics attribute of the ship
    // Purpose: This allows the ship to be controled by its main focus giving
    //          all other traits in the motion of the ship.
    // Notes:   This is the most important object of the character, its main
    //          function that allows the entire script to work- in all likeliness
    //          this is moving the ship forward or rotating the ship...
    // See:     RotateGenerator.cs or Engine.cs
    void Update()
    {
        float vertical = 0;
        float horizontal = 0;
        
        // Input axes are picked by the object's tag, not by isPlayer1; an object with neither tag
        // gets no input.
        if (gameObject.tag == "player1") {
            vertical = Input.GetAxis("Vertical1");
            horizontal = Input.GetAxis("Horizontal1"); 
        } else if (gameObject.tag == "player2") {
            vertical = Input.GetAxis("Vertical2");
            horizontal = Input.GetAxis("Horizontal2"); 
        }
        float speed;
        Vector2 velo = r_body.velocity;
        // solid drag
        speed = Mathf.Sqrt(Mathf.Pow(velo.x,2) + Mathf.Pow(velo.y,2));
        r_body.drag = speed * drag_factor;

        // Main Thrust system
        if(vertical > 0) {
            // Only the sign of the input is used, so thrust is always full force forwards or
            // backwards.
            r_body.AddForce(transform.up * thrust_force);
        }
        if(vertical < 0) {
            r_body.AddForce(transform.up * thrust_force * -1);
        }
        // slower rotation
        r_body.angularDrag = Mathf.Abs(r_body.angularVelocity * angular_drag);
        // Main Turning System
        if(horizontal > 0) {
            // Turn torque scales with input and is negated so pushing right turns clockwise.
            r_body.AddTorque(horizontal * spin_torque * -1);
        }
        if(horizontal < 0) {
            r_body.AddTorque(horizontal * spin_torque * -1);
        }
    }
    
}
