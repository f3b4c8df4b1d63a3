using UnityEngine;
using Xunit;
using static Game;

public class FleetTests {

    [Fact]
    public void PartDriftingIntoShipJoinsThatFleet() {
        GameObject ship1 = null;
        GameObject part = null;
        Load(() => {
            (ship1, _) = Ships();
            part = Arena.Part("Part", new Vector3(-5, 3, 0));
            part.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -3);
        });
        int before = GroupManager.GetPlayer1NumParts();
        Frames(60);

        Assert.Equal(before + 1, GroupManager.GetPlayer1NumParts());
        Assert.Equal(LayerMask.NameToLayer("player1"), part.layer);
        Assert.Equal(.5f + .2f, ship1.GetComponent<Rigidbody2D>().mass, 4);
    }
}
