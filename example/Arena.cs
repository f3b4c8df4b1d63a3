/*
 * Builds the two-ship arena when the level loads. Each ship is a body with a sticky affinity,
 * propulsion and damage scripts. The camera and HUD are handed both ships, and the four walls plus
 * item prefabs go to a spawner. Body gives every object a Rigidbody2D and a CircleCollider2D, and
 * Part, Cannon and Shot build on top of it. Templates are passed through Host.Prefab so that they
 * leave the running scene and only their clones take part in frames.
 */
using UnityEngine;
using UnityEngine.UI;

// Does what the editor's scene would: builds the arena from the game's scripts, with blank
// placeholders for the art.
public static class Arena {

    public static void Build() {
        GameObject ship1 = Ship(true, new Vector3(-5, 0, 0));
        GameObject ship2 = Ship(false, new Vector3(5, 0, 0));
        GameObject camera = MainCamera(ship1, ship2);
        Hud(ship1, ship2);
        // The walls sit at y = 25, y = -25, x = 35 and x = -35 and go to wall1 through wall4 in
        // that order. They have a collider but no Rigidbody2D, so a physics step never moves them.
        GameObject[] walls = { Wall(0, 25), Wall(0, -25), Wall(35, 0), Wall(-35, 0) };
        // Reuses Wall for a bare collider placed beyond the left wall. Scaling by 10 turns the
        // default 0.5 radius into a reach of 5, so the zone covers x from -50 to -40.
        GameObject killZone = Wall(-45, 0);
        killZone.name = "Kill zone";
        killZone.GetComponent<CircleCollider2D>().isTrigger = true;
        killZone.transform.localScale = new Vector3(10, 10, 1);
        killZone.AddComponent<killScript>();
        Spawner spawner = new GameObject("Spawner").AddComponent<Spawner>();
        spawner.cameraObject = camera;
        spawner.wall1 = walls[0];
        spawner.wall2 = walls[1];
        spawner.wall3 = walls[2];
        spawner.wall4 = walls[3];
        // The template is built at the origin and pulled out of the scene first. The Engine added
        // afterwards still lands on the template, so every spawned clone carries it.
        spawner.engineObject = Host.Prefab(Part("Engine", new Vector3()));
        spawner.engineObject.AddComponent<Engine>();
        spawner.meteorObject = Host.Prefab(Part("Meteor", new Vector3()));
        // Heavier than a plain part, which Part gives a mass of 0.2.
        spawner.meteorObject.GetComponent<Rigidbody2D>().mass = 1;
        // The shot handed to each gun is itself a prefab, built by Shot.
        spawner.bombGunObject = Host.Prefab(Cannon("Bomb gun", new Vector3(), Bomb()));
        spawner.cannonObject = Host.Prefab(Cannon("Cannon", new Vector3(), Bullet()));
        spawner.splitCannonObject = Host.Prefab(Cannon("Split cannon", new Vector3(), SplitShot()));
        spawner.extragun = Host.Prefab(Cannon("Extra gun", new Vector3(), Boomerang()));
        // No spawned item turns a ship, so each starts with one loose rotator within reach.
        Part("Rotator", new Vector3(-5, 1.2f, 0)).AddComponent<RotateGenerator>();
        Part("Rotator", new Vector3(5, 1.2f, 0)).AddComponent<RotateGenerator>();
    }

    public static GameObject Ship(bool player1, Vector3 position) {
        GameObject ship = Body(player1 ? "Player 1" : "Player 2", position, .5f);
        ship.tag = player1 ? "player1" : "player2";
        // The layer is looked up by the same name as the tag, so the project needs layers called
        // player1 and player2, or the layer comes back as -1.
        ship.layer = LayerMask.NameToLayer(ship.tag);
        ship.AddComponent<StickyObject>().affinity = player1 ? StickyObject.Affinity.Player1 : StickyObject.Affinity.Player2;
        Ship_Propulsion propulsion = ship.AddComponent<Ship_Propulsion>();
        propulsion.isPlayer1 = player1;
        propulsion.thrust_force = 10;
        propulsion.spin_torque = 100;
        ship.AddComponent<PlayerDamage>();
        return ship;
    }

    // A loose part that sticks to a fleet.
    public static GameObject Part(string name, Vector3 position) {
        // Each part that joins a fleet adds this 0.2 to the ship's 0.5, as the tests check with
        // 0.5 + 0.2.
        GameObject part = Body(name, position, .2f);
        part.layer = LayerMask.NameToLayer("neutral");
        part.AddComponent<StickyObject>().affinity = StickyObject.Affinity.Neutral;
        return part;
    }

    public static GameObject Cannon(string name, Vector3 position, GameObject shot) {
        GameObject cannon = Part(name, position);
        cannon.AddComponent<Cannon_Fire>().bulletReference = shot;
        return cannon;
    }

    public static GameObject MainCamera(GameObject ship1, GameObject ship2) {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        // Placed at z = -10 so that it sits in front of the z = 0 plane, where every body moves.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        CameraControl control = camera.AddComponent<CameraControl>();
        control.ship1 = ship1;
        control.ship2 = ship2;
        return camera;
    }

    public static UI Hud(GameObject ship1, GameObject ship2) {
        UI hud = new GameObject("HUD").AddComponent<UI>();
        hud.player1 = ship1;
        hud.player2 = ship2;
        hud.p1HealthSlider = Slider("Player 1 health");
        hud.p2HealthSlider = Slider("Player 2 health");
        // The banners are templates kept out of the scene, so nothing shows until a clone of one
        // is made.
        hud.p1Win = Host.Prefab(new GameObject("Player 1 wins")).transform;
        hud.p2Win = Host.Prefab(new GameObject("Player 2 wins")).transform;
        return hud;
    }

    static Slider Slider(string name) {
        Slider slider = new GameObject(name).AddComponent<Slider>();
        // The fill is its own GameObject in the scene, carrying only a RectTransform.
        slider.fillRect = new GameObject(name + " fill").AddComponent<RectTransform>();
        return slider;
    }

    static GameObject Wall(float x, float y) {
        GameObject wall = new GameObject("Wall");
        wall.transform.position = new Vector3(x, y, 0);
        wall.AddComponent<CircleCollider2D>();
        return wall;
    }

    // Shot prefabs pass through what they do not hit.
    public static GameObject Bullet() {
        GameObject bullet = Shot("Bullet");
        bullet.AddComponent<BulletBehavior>();
        return bullet;
    }

    public static GameObject SplitShot() {
        GameObject shot = Shot("Split shot");
        // Every call builds a fresh Bullet template, so the split shot and the bomb each own a
        // separate one.
        shot.AddComponent<splitShot_Behavior>().bulletReference = Bullet();
        return shot;
    }

    public static GameObject Bomb() {
        GameObject bomb = Shot("Bomb");
        bomb.AddComponent<Bomb_Behaviour>().bulletReference = Bullet();
        return bomb;
    }

    public static GameObject Boomerang() {
        GameObject boomerang = Shot("Boomerang");
        boomerang.AddComponent<Boomerang_Behavior>();
        return boomerang;
    }

    static GameObject Shot(string name) {
        // Shots weigh 0.1 and get a trigger collider of radius 0.1. Because it is a trigger,
        // contacts report OnTriggerEnter2D rather than a collision.
        GameObject shot = Body(name, new Vector3(), .1f);
        shot.GetComponent<CircleCollider2D>().isTrigger = true;
        shot.GetComponent<CircleCollider2D>().radius = .1f;
        return Host.Prefab(shot);
    }

    static GameObject Body(string name, Vector3 position, float mass) {
        GameObject body = new GameObject(name);
        body.transform.position = position;
        body.AddComponent<Rigidbody2D>().mass = mass;
        body.AddComponent<CircleCollider2D>();
        return body;
    }
}
