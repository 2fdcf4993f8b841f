/*
 * Tests touch input, grid creation, the path puzzle and touch following. Simulated touches at
 * screen points read back as equal world points, so positions and directions can be checked by
 * hand. Input statics are subscribed only for the span of one test. The path tests drag over the
 * scene from Program.BuildScene. They read each end point's LineRenderer for the drawn path and
 * its UnlockableObject for whether it is joined.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TouchAndPuzzleTests : Scene
{
    [Fact]
    public void TouchGivesPositionEventsAndDirections()
    {
        Program.BuildCamera();
        new GameObject("Input").AddComponent<InputManager>();
        InputManager.Hit initialHit = () => raised.Add("hit");
        InputManager.Hit dragRelease = () => raised.Add("drag");
        InputManager.Hit lastRelease = () => raised.Add("release");
        InputManager.OnInitialHit += initialHit;
        InputManager.OnDragRelease += dragRelease;
        InputManager.OnLastHitRelease += lastRelease;

        Host.Touch(new Vector2(3, 4), true);
        Frames(1);
        Assert.Equal(new Vector2(3, 4), InputManager.CurrentTouchPositionWorldSpace);
        Host.Touch(new Vector2(6, 8), true);
        Frames(1);
        Assert.Equal(new Vector2(6, 8), InputManager.CurrentTouchPositionWorldSpace);
        // From (3, 4) to (6, 8) the move is (3, 4), which normalises to (0.6, 0.8).
        Assert.Equal(new Vector2(0.6f, 0.8f), InputManager.CurrentMoveDirection);
        Host.Touch(new Vector2(6, 8), false);
        Frames(1);
        InputManager.OnInitialHit -= initialHit;
        InputManager.OnDragRelease -= dragRelease;
        InputManager.OnLastHitRelease -= lastRelease;

        Assert.Equal(new[] { "hit", "drag", "release" }, raised);
        // On release, the drag direction is the unnormalised (3, 4) from first hit to release, and
        // the move direction goes back to zero.
        Assert.Equal(new Vector2(3, 4), InputManager.CurrentDragDirection);
        Assert.Equal(Vector2.zero, InputManager.CurrentMoveDirection);
    }

    [Fact]
    public void GridPlacesPointsAndSnapsSpecialPoints()
    {
        GameObject prefab = Host.Prefab(new GameObject("Point"));
        GameObject marker = new GameObject("Marker");
        GridPoint special = new GridPoint { ColNum = 1, RowNum = 2, ObjectToSnapToThisPosition = marker, OnPointCreate = Record("created") };
        GameObject grid = Inactive("Grid");
        grid.transform.position = new Vector3(1, 1, 0);
        GridCreator creator = grid.AddComponent<GridCreator>();
        Host.Set(creator, "objectoSpawn", prefab);
        Host.Set(creator, "rows", 3);
        Host.Set(creator, "columns", 2);
        Host.Set(creator, "rowSpacing", 1f);
        Host.Set(creator, "specialPoints", new[] { special });
        grid.SetActive(true);

        // The first transform returned is the grid's own, so it is skipped to keep only the
        // spawned points.
        Transform[] points = grid.GetComponentsInChildren<Transform>()[1..];
        // Points are laid out column by column from the grid's position at (1, 1). Rows go down by
        // the spacing of 1, and the second column sits 2 units to the right.
        Vector2[] expected = { new Vector2(1, 1), new Vector2(1, 0), new Vector2(1, -1), new Vector2(3, 1), new Vector2(3, 0), new Vector2(3, -1) };
        Assert.Equal(expected, System.Array.ConvertAll(points, point => (Vector2)point.position));
        Assert.Equal(new[] { "created" }, raised);
        // The special point at column 1, row 2 is (3, -1), where the marker is snapped, and its
        // create event fires once.
        Assert.Equal(new Vector2(3, -1), (Vector2)marker.transform.position);
    }

    private static Vector2[] Path(LineRenderer line)
    {
        Vector2[] path = new Vector2[line.positionCount];
        for (int i = 0; i < path.Length; i++)
        {
            path[i] = line.GetPosition(i);
        }
        return path;
    }

    private static bool IsUnlocked(LineRenderer endPoint)
    {
        return endPoint.GetComponent<UnlockableObject>().IsUnlocked;
    }

    [Fact]
    public void PathJoinsSameTagAndACrossingPathClearsIt()
    {
        List<LineRenderer> ends = Program.BuildScene();
        // Reaching the end point from a point that is no neighbour of it joins nothing.
        Drag(new Vector2(0, 4), new Vector2(0, 2), new Vector2(4, 4));
        Assert.False(IsUnlocked(ends[0]) || IsUnlocked(ends[1]));

        Drag(new Vector2(0, 4), new Vector2(2, 4), new Vector2(4, 4));
        // Going through the neighbour (2, 4) joins the two end points, and both are unlocked with
        // a three point path.
        Assert.True(IsUnlocked(ends[0]) && IsUnlocked(ends[1]));
        Assert.Equal(new[] { new Vector2(0, 4), new Vector2(2, 4), new Vector2(4, 4) }, Path(ends[0]));

        Drag(new Vector2(2, 8), new Vector2(2, 6), new Vector2(2, 4));
        // A drag from (2, 8) that crosses (2, 4) cuts the earlier path back to its start and
        // relocks both ends. The new path is left on the third end.
        Assert.False(IsUnlocked(ends[0]) || IsUnlocked(ends[1]));
        Assert.Equal(new[] { new Vector2(0, 4) }, Path(ends[0]));
        Assert.Equal(new[] { new Vector2(2, 8), new Vector2(2, 6), new Vector2(2, 4) }, Path(ends[2]));
    }

    [Fact]
    public void OtherTagEndsTheDragAndOwnEndPointWipesThePath()
    {
        List<LineRenderer> ends = Program.BuildScene();
        Drag(new Vector2(0, 4), new Vector2(0, 6), new Vector2(0, 8), new Vector2(2, 8), new Vector2(4, 8));
        // The path stops at (0, 8) once the drag reaches the other tag at (2, 8), and no end is
        // unlocked.
        Assert.Equal(new[] { new Vector2(0, 4), new Vector2(0, 6), new Vector2(0, 8) }, Path(ends[0]));
        Assert.DoesNotContain(ends, IsUnlocked);

        Drag(new Vector2(4, 4), new Vector2(4, 2), new Vector2(4, 4));
        // Coming back to its own end point cuts the path back to that point alone.
        Assert.Equal(new[] { new Vector2(4, 4) }, Path(ends[1]));
    }

    [Fact]
    public void FirstTouchActivatesTheObjectThatThenFollowsTheTouch()
    {
        Program.BuildCamera();
        new GameObject("Input").AddComponent<InputManager>();
        GameObject follower = new GameObject("Follower");
        follower.SetActive(false);
        GameObject host = Inactive("FollowTouch");
        FollowTouchPoint followTouch = host.AddComponent<FollowTouchPoint>();
        Host.Set(followTouch, "objectToMove", follower);
        host.SetActive(true);
        Host.Set(followTouch, "onFirstTouch", Record("first touch"));

        Host.Touch(new Vector2(5, 5), true);
        Frames(2);
        // Two frames after the first press, the hidden follower is active and the event has fired
        // once.
        Assert.True(follower.activeSelf);
        Assert.Equal(new[] { "first touch" }, raised);
        Host.Touch(new Vector2(7, 3), true);
        Frames(2);
        // The follower then moves to each new touch point.
        Assert.Equal(new Vector2(7, 3), (Vector2)follower.transform.position);
    }
}
