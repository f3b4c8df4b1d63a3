/*
 * Loads small scenes, runs whole frames and checks the fleet rules. The axes move only the ship
 * whose number they carry. A neutral part that touches a ship, or a part it already holds, joins
 * that fleet in layer, parent and mass. Owned parts, loose parts on cooldown and two neutral parts
 * stay as they are. A hit knocks a part loose together with what hangs from it. Fleet builds a
 * shared four-piece fleet and checks its totals before each hit test.
 */
using UnityEngine;
using Xunit;
using static Game;

// Flying, collecting parts and losing them.
public class FleetTests {

    static readonly int player1 = LayerMask.NameToLayer("player1");
    static readonly int player2 = LayerMask.NameToLayer("player2");
    static readonly int neutral = LayerMask.NameToLayer("neutral");

    [Fact]
    public void AxesFlyAndTurnTheShipWithThatTag() {
        GameObject ship1 = null, ship2 = null;
        Load(() => (ship1, ship2) = Ships());
        Input.axes["Vertical1"] = 1;
        Input.axes["Horizontal2"] = 1;
        Frames(30);

        Assert.True(ship1.transform.position.y > .5f);
        // Ship 1 starts facing up, so thrust moves it along y only and x stays at -5.
        Assert.Equal(-5, ship1.transform.position.x, 3);
        // Right turns clockwise, so the nose swings to +x; the ship does not move.
        Assert.True(ship2.transform.up.x > .01f);
        Near(new Vector3(5, 0, 0), ship2.transform.position);
    }

    [Fact]
    public void PartDriftingIntoShipJoinsThatFleetAndFollowsIt() {
        GameObject ship1 = null, part = null;
        Load(() => {
            (ship1, _) = Ships();
            // The part starts 3 above the ship and falls at 3 a second. The two default 0.5 radii
            // touch once the gap drops below 1, which takes about 40 frames, well inside the 60
            // run.
            part = Arena.Part("Part", new Vector3(-5, 3, 0));
            part.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -3);
        });
        Frames(60);

        Assert.Equal(1, GroupManager.GetPlayer1NumParts());
        Assert.Equal(player1, part.layer);
        Assert.Same(ship1.transform, part.transform.parent);
        Assert.Equal(.5f + .2f, Mass(ship1), 4);

        // The offset is taken before any turn, so it is the part's local offset. Ship rotation
        // times offset must then give where the part sits after the ship turns.
        Vector3 offset = part.transform.position - ship1.transform.position;
        Input.axes["Vertical1"] = 1;
        Input.axes["Horizontal1"] = -1;
        Frames(60);
        Assert.True(ship1.transform.up.x < -.1f);
        Near(ship1.transform.position + ship1.transform.rotation * offset, part.transform.position);
    }

    [Fact]
    public void OnlyANeutralPartJoinsAndNotOnCooldown() {
        GameObject ship1 = null, ship2 = null, a = null, b = null, c = null, d = null, late = null;
        Load(() => {
            (ship1, ship2) = Ships(0, 20);
            ship2.transform.position = new Vector3(0, 2.8f, 0);
            // A is 0.9 above ship 1, so it is inside the 1.0 reach of two 0.5 radii and joins
            // player 1.
            a = Arena.Part("A", new Vector3(0, .9f, 0));
            // D moves left at 3 and comes within 1 of C after about 10 frames, yet two neutral
            // parts never join each other.
            c = Arena.Part("C", new Vector3(10, 0, 0));
            d = Arena.Part("D", new Vector3(11.5f, 0, 0));
            d.GetComponent<Rigidbody2D>().velocity = new Vector2(-3, 0);
            late = Arena.Part("Late", new Vector3(-2, 0, 0));
            late.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 0);
            Sticky(late).currentCooldown = 60;
        });
        Frames(1);
        // B is 0.89 below ship 2 but 1.01 above A, so it joins ship 2 without touching A. Pushing
        // ship 2 down then closes that last 0.01.
        b = Arena.Part("B", new Vector3(0, 1.91f, 0));
        Frames(1);
        int p1 = GroupManager.GetPlayer1NumParts(), p2 = GroupManager.GetPlayer2NumParts();
        Assert.Equal(player2, b.layer);
        // Player 2's ship is pushed until its part B touches player 1's part A.
        ship2.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -1);
        Frames(30);

        Assert.Equal((p1, p2), (GroupManager.GetPlayer1NumParts(), GroupManager.GetPlayer2NumParts()));
        Assert.Equal((player1, player2), (a.layer, b.layer));
        Assert.Equal((ship1.transform, ship2.transform), (a.transform.parent, b.transform.parent));
        // Each ship weighs 0.5 plus one 0.2 part.
        Assert.Equal((.7f, .7f), (Mass(ship1), Mass(ship2)));
        // Two neutral parts, and a part on cooldown touching a ship, stay loose.
        Assert.Equal((neutral, neutral, neutral), (c.layer, d.layer, late.layer));
        Assert.Null(c.transform.parent);
        Assert.Null(late.transform.parent);
    }

    [Fact]
    public void EngineAndRotatorAddToTheirOwnersThrustAndSpin() {
        GameObject ship1 = null, ship2 = null;
        Load(() => {
            (ship1, ship2) = Ships();
            Arena.Part("Rotator", new Vector3(-5, .9f, 0)).AddComponent<RotateGenerator>();
            Arena.Part("Engine", new Vector3(5, .9f, 0)).AddComponent<Engine>();
        });
        Frames(2);

        // The rotator touches ship 1 and adds 300 spin. The engine touches ship 2 and adds 30
        // thrust on top of the base 10 thrust and 100 spin.
        Assert.Equal((10f, 100f + 300f), (Thrust(ship1), Spin(ship1)));
        Assert.Equal((10f + 30f, 100f), (Thrust(ship2), Spin(ship2)));
    }

    // Ship 1 holds a rotator R below and a part A above, and through A an engine E.
    static (GameObject, GameObject, GameObject, GameObject) Fleet() {
        GameObject ship1 = null, r = null, a = null;
        Load(() => {
            (ship1, _) = Ships();
            r = Arena.Part("R", new Vector3(-5, -.9f, 0));
            r.AddComponent<RotateGenerator>();
            a = Arena.Part("A", new Vector3(-5, .9f, 0));
        });
        Frames(1);
        // E is 0.9 from A but 1.8 from the ship, so it joins only through A. That gives 10 + 30
        // thrust, 100 + 300 spin and 0.5 + 3 × 0.2 mass.
        GameObject e = Arena.Part("E", new Vector3(-5, 1.8f, 0));
        e.AddComponent<Engine>();
        Frames(1);
        Assert.Equal((40f, 400f, 1.1f), (Thrust(ship1), Spin(ship1), Mass(ship1)));
        return (ship1, r, a, e);
    }

    [Fact]
    public void HitPartIsKnockedLooseWithWhatItLinksAndTheShipRebuilt() {
        (GameObject ship1, GameObject r, GameObject a, GameObject e) = Fleet();
        // A neutral cannon to the left fires at A.
        Cannon(-8, .9f, -90, Arena.Bullet());
        Frames(20);

        Assert.Equal(1, GroupManager.GetPlayer1NumParts());
        // Losing A also drops E, which hangs from it, so only R's spin and mass stay with the
        // ship.
        Assert.Equal((10f, 100f + 300f, .5f + .2f), (Thrust(ship1), Spin(ship1), Mass(ship1)));
        Assert.Equal((player1, neutral, neutral), (r.layer, a.layer, e.layer));
        Assert.Null(a.transform.parent);
        Assert.Null(e.transform.parent);
        Assert.True(Sticky(a).currentCooldown > 0 && Sticky(e).currentCooldown > 0);
        Assert.True(a.GetComponent<Rigidbody2D>().velocity.x > 0);
    }

    [Fact]
    public void HitOnTheShipFreesItsWholeFleet() {
        (GameObject ship1, GameObject r, GameObject a, GameObject e) = Fleet();
        // At y = 0 the shot hits the ship itself rather than a part.
        Cannon(-8, 0, -90, Arena.Bullet());
        Frames(20);

        Assert.Equal(0, GroupManager.GetPlayer1NumParts());
        Assert.Equal((10f, 100f, .5f), (Thrust(ship1), Spin(ship1), Mass(ship1)));
        Assert.Equal((neutral, neutral, neutral), (r.layer, a.layer, e.layer));
        Assert.Equal(90, ship1.GetComponent<PlayerDamage>().getHealth());
    }
}
