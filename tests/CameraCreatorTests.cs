/*
 * Checks the camera and the creator in the built scene: a right-drag orbits the camera about the
 * origin at a fixed distance and keeps it aimed there, a drag begun outside the view does nothing,
 * the wheel and home move it, and over ten seconds the creator fills its range with thirty copies.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CameraCreatorTests
{
    static Transform Camera => GameObject.Find("Main Camera").transform;

    static void AssertLooksAtTarget()
    {
        Vector3 view = Camera.rotation * Vector3.forward;
        // The view direction must match the unit vector from the camera toward the origin, where
        // Target sits, to within 0.001.
        Assert.True((view - (new Vector3(0, 0, 0) - Camera.position).normalized).magnitude < 1e-3f);
    }

    [Fact]
    public void DragTurnsAroundTheTargetAndTheWheelAndHomeMoveTheCamera()
    {
        Scene.Start();
        Vector3 start = Camera.position;
        Scene.Do("drag 2 1");
        Assert.True((start - Camera.position).magnitude > 10);
        // Orbiting keeps the distance from the origin, to two decimals.
        Assert.Equal(start.magnitude, Camera.position.magnitude, 2);
        AssertLooksAtTarget();
        Scene.Do("wait 0.02");   // the labels face the camera
        Assert.True((Camera.rotation * Vector3.forward - GameObject.Find("hardware 1").transform.Find("ID_text").rotation * Vector3.forward).magnitude < 1e-3f);

        Vector3 turned = Camera.position;
        // Driven by hand rather than through Do so the mouse can sit at x 100; the camera must not
        // move.
        Input.mousePosition = new Vector3(100, 500, 0);   // outside the view
        Input.held[1] = true;
        Input.axes["Mouse X"] = 2;
        Engine.Frame(Example.FrameTime);
        Input.held[1] = false;
        Assert.Equal(turned, Camera.position);

        Scene.Do("scroll 0.5");
        // A wheel value of 0.5 brings the camera 20 units nearer.
        Assert.Equal(turned.magnitude - 20, Camera.position.magnitude, 2);
        Scene.Do("home");
        Assert.Equal(new Vector3(0, 1.28f, -43.77f), Camera.position);
        AssertLooksAtTarget();
        Scene.Do("drag x");   // no numbers: no turn
        Assert.Equal(new Vector3(0, 1.28f, -43.77f), Camera.position);
    }

    [Fact]
    public void CreatorMakesThirtyCopiesWithinItsRange()
    {
        Scene.Start();
        Scene.Do("wait 3");
        GameObject creator = GameObject.Find("Creator");
        // One is subtracted for the Creator's own transform; after three seconds 9 or 10 copies
        // exist.
        Assert.InRange(creator.GetComponentsInChildren<Transform>().Length - 1, 9, 10);
        Scene.Do("wait 7");
        Transform[] copies = creator.GetComponentsInChildren<Transform>().Skip(1).ToArray();
        Assert.Equal(30, copies.Length);
        Vector3 range = GameObject.Find("Range").transform.position;
        // Each copy sits 0.5 above the range box and within 9 of its centre on x and 4 on z,
        // inside its 20 by 10 extent.
        Assert.All(copies, c => Assert.True(c.position.y == range.y + 0.5f && System.Math.Abs(c.position.x - range.x) <= 9 && System.Math.Abs(c.position.z - range.z) <= 4));
    }
}
