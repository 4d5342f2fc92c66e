/*
 * Drives the stick test scene through the test player: a W key press and later a vertical swipe
 * must each throw the stick, and R must put it back at its starting place, upright and kinematic,
 * where it then stays still.
 */
using UnityEngine;
using Xunit;

/// <summary>The stick test rig through its scene as the player builds it.</summary>
public class StickTestTests
{
    static void AssertThrown(Transform stick, Vector3 start)
    {
        // A throw counts when the stick has risen and moved forward by more than 0.3 each and has
        // tipped away from upright.
        Assert.True(stick.position.y > start.y + 0.3f && stick.position.z > start.z + 0.3f);
        Assert.True(stick.up.y < 0.95f);
    }

    [Fact]
    public void WOrASwipeThrowsTheStickAndRPutsItBack()
    {
        var p = TestKit.Start("sticktest");
        Transform stick = GameObject.Find("Stick").transform;
        Vector3 start = stick.position;
        p.Execute("key W");
        p.Execute("wait 0.3");
        AssertThrown(stick, start);
        p.Execute("key R");
        Assert.Equal(start, stick.position);
        Assert.Equal(Vector3.up, stick.up);
        Assert.True(stick.GetComponent<Rigidbody>().isKinematic);
        p.Execute("wait 0.5");
        // Half a second after R the stick has not moved, so being kinematic holds it in place.
        Assert.Equal(start, stick.position);
        p.Execute("swipe 0 400");
        p.Execute("wait 0.3");
        AssertThrown(stick, start);
    }
}
