/*
 * Builds small map and menu scenes by hand, drives them with simulated touches and 0.1 s frames,
 * and checks positions, raised events and saved data. Map points log their reached and left events
 * into the shared list. The marker is wired to a LerpToPoint while inactive, so its fields are set
 * before it wakes. A level switcher and a link opener are covered by their own tests.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapSwitcherAndLinkTests : Scene
{
    private LinkedGridPoint MapPoint(string name, Vector3 position)
    {
        GameObject pointObject = new GameObject(name);
        pointObject.transform.position = position;
        LinkedGridPoint point = pointObject.AddComponent<LinkedGridPoint>();
        point.isAvailable = true;
        // Each point logs its own name with "reached" or "left", so a test can check both which
        // point fired and in what order.
        point.OnPointReachedUnityEvent.AddListener(() => raised.Add(name + " reached"));
        point.OnPointLeftUnityEvent.AddListener(() => raised.Add(name + " left"));
        return point;
    }

    /// <summary>Park at (2, 2), East at (6, 2), North at (2, 6) not yet available; the marker moves 4 units a second.</summary>
    private Transform BuildMap()
    {
        Program.BuildCamera();
        new GameObject("Input").AddComponent<InputManager>();
        LinkedGridPoint park = MapPoint("MapPointButton_Park", new Vector3(2, 2, 0));
        park.rightPoint = MapPoint("East", new Vector3(6, 2, 0));
        park.topPoint = MapPoint("North", new Vector3(2, 6, 0));
        // North stays a neighbour of Park but is unavailable, so a swipe toward it must leave the
        // marker where it is.
        park.topPoint.isAvailable = false;
        park.rightPoint.leftPoint = park;
        GameObject marker = Inactive("Marker");
        LerpToPoint lerp = marker.AddComponent<LerpToPoint>();
        Host.Set(lerp, "transformToMove", marker.transform);
        Host.Set(lerp, "moveSpeed", 4f);
        Host.Set(marker.AddComponent<MoveToGridPoint>(), "lerpToPoint", lerp);
        marker.SetActive(true);
        Frames(1);
        // The events from the build frame are cleared, so each test counts only those from its own
        // swipes.
        raised.Clear();
        return marker.transform;
    }

    private static void Swipe(Vector2 from, Vector2 to)
    {
        // Press, move and release each get their own frame, so one swipe spans three frames.
        Host.Touch(from, true);
        Frames(1);
        Host.Touch(to, true);
        Frames(1);
        Host.Touch(to, false);
        Frames(1);
    }

    [Fact]
    public void SwipeMovesTheMarkerToAnAvailableNeighbourAndTheReachedPointIsRestored()
    {
        Transform marker = BuildMap();
        // Up leads to the unavailable North and left to no neighbour at all, so five frames later
        // the marker is still on Park and no event has fired.
        Swipe(new Vector2(5, 5), new Vector2(5, 9));
        Swipe(new Vector2(5, 5), new Vector2(1, 5));
        Frames(5);
        Assert.Equal(new Vector2(2, 2), (Vector2)marker.position);
        Assert.Empty(raised);

        Swipe(new Vector2(5, 5), new Vector2(9, 5));
        // A swipe back while the marker is still moving is ignored.
        Swipe(new Vector2(5, 5), new Vector2(1, 5));
        Frames(1);
        // An x of 4 means 2 of the 4 units to East are covered, which at 4 units a second is five
        // 0.1 s frames, so the left swipe has not turned the marker around.
        Assert.Equal(4, marker.position.x, 3);
        Frames(6);
        Assert.Equal(new Vector2(6, 2), (Vector2)marker.position);
        Assert.Equal(new[] { "MapPointButton_Park left", "East reached" }, raised);
        // Reaching East stores its name under this key.
        Assert.Equal("East", PlayerPrefs.GetString("LevelMapPoint"));

        // The scene is emptied but PlayerPrefs are kept, so the rebuilt marker starts on the saved
        // East point instead of Park.
        Host.Clear();
        marker = BuildMap();
        Assert.Equal(new Vector2(6, 2), (Vector2)marker.position);
    }

    [Fact]
    public void SwitcherActivatesOnlyTheChosenTarget()
    {
        GameObject[] objects = { new GameObject("A"), new GameObject("B"), new GameObject("C") };
        ObjectTarget[] targets = System.Array.ConvertAll(objects, o =>
        {
            ObjectTarget target = new GameObject("Button " + o.name).AddComponent<ObjectTarget>();
            target.Object = o;
            target.Sprite = new Sprite { name = o.name };
            return target;
        });
        Image image = new GameObject("Image").AddComponent<Image>();
        GameObject switcherObject = Inactive("Switcher");
        EnableObjectFromList switcher = switcherObject.AddComponent<EnableObjectFromList>();
        Host.Set(switcher, "gameObjects", new List<GameObject>(objects));
        Host.Set(switcher, "defaultObject", targets[0]);
        Host.Set(switcher, "currentActiveImage", image);
        Host.Set(switcher, "onNewActiveUnityEvent", Record("switched"));
        switcherObject.SetActive(true);
        Frames(1);
        // Once the switcher wakes, only A, the default target's object, is active.
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(objects, o => o.activeSelf));

        EnableObjectFromList.Switch beforeSwitch = () => raised.Add("before switch");
        EnableObjectFromList.OnBeforeSwitch += beforeSwitch;
        targets[2].SetListTarget();
        switcher.ActivateTarget();
        EnableObjectFromList.OnBeforeSwitch -= beforeSwitch;
        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(objects, o => o.activeSelf));
        Assert.Equal("C", image.sprite.name);
        // The static before-switch event fires ahead of the inspector event, and the image now
        // shows C's sprite.
        Assert.Equal(new[] { "before switch", "switched" }, raised);

        // With the target cleared, activating changes no object and raises neither event, so the
        // count stays at the two from the switch.
        switcher.NullTarget();
        switcher.ActivateTarget();
        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(objects, o => o.activeSelf));
        Assert.Equal(2, raised.Count);
    }

    [Fact]
    public void LinkGoesToOpenUrl()
    {
        LinkOpener link = new GameObject("Link").AddComponent<LinkOpener>();
        // The link is checked through the line printed for the URL call.
        Assert.Equal("OpenURL: https://example.org/game", Printed(() => link.OpenLink("https://example.org/game")));
    }
}
