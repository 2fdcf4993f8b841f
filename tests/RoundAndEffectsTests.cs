/*
 * Tests a cleaning round, colour fades, scaling, rotation, timed disabling and off-screen
 * reporting, each on objects built inactive so their fields are set before they wake. In the round
 * test, the cleaner reports each destroyed speck to the tracker through a UnityEvent. The round's
 * finish event then asks the tracker for the percentage cleaned. Static round events are
 * subscribed only around one call because they outlive the test. Frames advance time in 0.1 s
 * steps, so every delay is checked by a frame count.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Tilemaps;
using Xunit;

public class RoundAndEffectsTests : Scene
{
    [Fact]
    public void RoundCountsTheDirtDestroyedAfterTheDelay()
    {
        GameObject dirt = Host.Prefab(new GameObject("Dirt"));
        // There are four specks, at x 0, 0.5, 1 and 5, on layer 14, each with a 0.1 radius
        // collider.
        foreach (float x in new[] { 0f, 0.5f, 1f, 5f })
        {
            GameObject speck = new GameObject("Speck") { layer = 14 };
            speck.transform.position = new Vector3(x, 0, 0);
            speck.AddComponent<CircleCollider2D>().radius = 0.1f;
            speck.transform.SetParent(dirt.transform);
            Host.Prefab(speck);
        }
        GameObject trackerObject = Inactive("Tracker");
        TrackObjectsDestroyed tracker = trackerObject.AddComponent<TrackObjectsDestroyed>();
        Host.Set(tracker, "objectsToDestroy", dirt);
        // A maxObjects of 4 matches the number of specks, so each destroyed speck counts as a
        // quarter.
        Host.Set(tracker, "maxObjects", 4f);
        trackerObject.SetActive(true);
        GameObject cleanerObject = Inactive("Cleaner");
        cleanerObject.transform.position = new Vector3(0.5f, 0, 0);
        DestroyObjectsWithinRange cleaner = cleanerObject.AddComponent<DestroyObjectsWithinRange>();
        // Centred at x 0.5 with a radius of 0.7, the cleaner reaches from -0.2 to 1.2. That covers
        // the specks at 0, 0.5 and 1 but not the one at 5.
        Host.Set(cleaner, "detectionRadius", 0.7f);
        Host.Set(cleaner, "layerToDetect", (LayerMask)(1 << 14));
        UnityEvent onDestroy = new UnityEvent();
        onDestroy.AddListener(tracker.AddToNumberDestroyed);
        Host.Set(cleaner, "onDestroy", onDestroy);
        cleanerObject.SetActive(true);
        GameObject roundObject = Inactive("Round");
        RoundManager round = roundObject.AddComponent<RoundManager>();
        Host.Set(round, "onRoundStartUnityEvent", Record("start event"));
        UnityEvent onFinish = Record("finish event");
        onFinish.AddListener(tracker.CalculatePercentageDestroyed);
        Host.Set(round, "onRoundFinishUnityEvent", onFinish);
        roundObject.SetActive(true);
        // InGame is read inside the static start event, which shows it is still false when that
        // event fires.
        RoundManager.Round onStart = () => raised.Add("start " + RoundManager.InGame);
        TrackObjectsDestroyed.Round onPercentage = percentage => raised.Add("cleaned " + percentage);
        RoundManager.OnRoundStart += onStart;
        tracker.OnRoundFinish += onPercentage;

        round.StartRound();
        RoundManager.OnRoundStart -= onStart;
        Assert.True(RoundManager.InGame);
        // Starting the round creates a copy of the dirt with all four specks.
        Assert.Equal(4, GameObject.Find("Dirt(Clone)").GetComponentsInChildren<CircleCollider2D>().Length);
        cleaner.EnableDestroyAfterTime(0.5f);
        // The 0.5 s delay is five frames, so after them nothing is gone. Two frames later only the
        // speck at x 5 remains.
        Frames(5);
        Assert.Equal(4, GameObject.Find("Dirt(Clone)").GetComponentsInChildren<CircleCollider2D>().Length);
        Frames(2);
        Assert.Single(GameObject.Find("Dirt(Clone)").GetComponentsInChildren<CircleCollider2D>());

        // Three of four specks destroyed gives 75. The finish prints it and then passes it to the
        // tracker's percentage event after the finish event.
        Assert.Equal("PERCENTAGE CLEANED: 75", Printed(round.FinishRound));
        Assert.False(RoundManager.InGame);
        Assert.Equal(new[] { "start False", "start event", "finish event", "cleaned 75" }, raised);
        // Disabling the tracker removes the dirt copy within one frame.
        trackerObject.SetActive(false);
        Frames(1);
        Assert.Null(GameObject.Find("Dirt(Clone)"));

        GameObject spawner = Inactive("Spawner");
        spawner.transform.position = new Vector3(2, 3, 0);
        Host.Set(spawner.AddComponent<SpawnObject>(), "objectToSpawn", dirt);
        spawner.SetActive(true);
        // The spawned copy takes the spawner's position of (2, 3).
        spawner.GetComponent<SpawnObject>().Spawn();
        Assert.Equal(new Vector2(2, 3), (Vector2)GameObject.Find("Dirt(Clone)").transform.position);
    }

    [Fact]
    public void SpriteAndTilemapFadeToTheTargetColourOrASharedAlpha()
    {
        GameObject sprite = Inactive("Sprite");
        SpriteRenderer renderer = sprite.AddComponent<SpriteRenderer>();
        LerpToTargetColor spriteFade = sprite.AddComponent<LerpToTargetColor>();
        // The sprite fades its renderer toward red at speed 2, while the tilemap fades toward blue
        // at its default speed.
        Host.Set(spriteFade, "lerpsSpriteRendererColor", true);
        Host.Set(spriteFade, "targetColor", new Color(1, 0, 0, 1));
        Host.Set(spriteFade, "lerpSpeed", 2f);
        sprite.SetActive(true);
        GameObject tiles = Inactive("Tiles");
        Tilemap tilemap = tiles.AddComponent<Tilemap>();
        LerpToTargetColor tileFade = tiles.AddComponent<LerpToTargetColor>();
        Host.Set(tileFade, "tileMap", tilemap);
        Host.Set(tileFade, "targetColor", new Color(0, 0, 1, 1));
        tiles.SetActive(true);
        Frames(1);

        spriteFade.LerpToTarget();
        tileFade.LerpToTarget();
        Frames(3);
        // Green drops from 1 to 0.2 after three frames and reaches 0 after the fourth.
        Assert.Equal(0.2f, renderer.color.g, 3);
        Frames(1);
        Assert.Equal(0, renderer.color.g, 3);
        Frames(6);
        // Within ten frames the tilemap has reached pure blue.
        Assert.Equal(0, tilemap.color.r, 3);
        Assert.Equal(1, tilemap.color.b, 3);

        GameObject group = Inactive("Group");
        LerpTargetsToColor all = group.AddComponent<LerpTargetsToColor>();
        Host.Set(all, "lerpToTargetColors", new[] { spriteFade, tileFade });
        group.SetActive(true);
        // The group pushes one alpha of 0.25 to both faders, and ten frames later both renderers
        // show it.
        all.SetTargetAlpha(0.25f);
        all.LerpAllTargetsToAlpha();
        Frames(10);
        Assert.Equal(0.25f, renderer.color.a, 3);
        Assert.Equal(0.25f, tilemap.color.a, 3);
    }

    [Fact]
    public void ScaleCompoundsUpToTheCapAndShrinksWithDistance()
    {
        ScaleToTargetScale scaler = new GameObject("Scaler").AddComponent<ScaleToTargetScale>();
        Frames(1);
        scaler.ScaleToTarget(1.2f);
        // A second call while the first scale is still running is ignored, so the result is 1.2
        // and not 3.
        scaler.ScaleToTarget(3f);
        Frames(6);
        Assert.Equal(new Vector2(1.2f, 1.2f), (Vector2)scaler.transform.localScale);
        scaler.ScaleToTarget(1.2f);
        Frames(6);
        // Scaling compounds on the current scale: 1.2 × 1.2 = 1.44.
        Assert.Equal(new Vector2(1.44f, 1.44f), (Vector2)scaler.transform.localScale);
        scaler.ScaleToTarget(1.2f);
        Frames(6);
        // A third 1.2 would give 1.728, but the scale stops at 1.5.
        Assert.Equal(new Vector2(1.5f, 1.5f), (Vector2)scaler.transform.localScale);
        scaler.RevertToOriginalScale();
        Frames(2);
        // Reverting is gradual: the scale is still above 1.01 after two frames and back at 1 after
        // four more.
        Assert.True(scaler.transform.localScale.x > 1.01f);
        Frames(4);
        Assert.Equal(Vector2.one, (Vector2)scaler.transform.localScale);

        GameObject shrinking = new GameObject("Shrinking");
        shrinking.transform.localScale = new Vector3(3, 3, 1);
        shrinking.AddComponent<ScaleDownWithDistanceFromStart>();
        shrinking.transform.position = new Vector3(0, 2, 0);
        Frames(1);
        // Moved 2 units from where it started, the object scaled at 3 goes down to 1 in one frame.
        Assert.Equal(Vector2.one, (Vector2)shrinking.transform.localScale);
    }

    [Fact]
    public void RotationStopsAtItsClampAndANodeStaysUprightAndFocuses()
    {
        GameObject spinner = Inactive("Spinner");
        Host.Set(spinner.AddComponent<RotateOverTime>(), "rotateAboutZ", true);
        spinner.SetActive(true);
        GameObject tilted = new GameObject("Tilted");
        tilted.transform.eulerAngles = new Vector3(0, 0, -10);
        Host.Set(tilted.AddComponent<RotateOverTime>(), "rotateAboutZ", true);
        GameObject nodeObject = new GameObject("Node");
        nodeObject.transform.SetParent(spinner.transform);
        TransformNode node = nodeObject.AddComponent<TransformNode>();
        Host.Set(node, "onBecameFocused", Record("focused"));
        Host.Set(node, "onNoLongerFocused", Record("unfocused"));
        Frames(1);
        // One frame turns the spinner to 5 degrees and the tilted one from 350 to 355, so each
        // turns 5 degrees per 0.1 s frame.
        Assert.Equal(5, spinner.transform.eulerAngles.z, 3);
        Assert.Equal(355, tilted.transform.eulerAngles.z, 3);
        Frames(12);
        // Thirteen frames would give 65 degrees, but the spinner stops at 50.
        Assert.Equal(50, spinner.transform.eulerAngles.z, 3);
        // The node is a child of the spinner, yet it stays at 0 degrees in world space.
        Assert.Equal(0, nodeObject.transform.eulerAngles.z, 3);

        node.InvokeOnBecameFocused();
        Assert.True(node.IsFocused);
        node.InvokeOnNoLongerFocused();
        Assert.False(node.IsFocused);
        // Each focus call sets IsFocused and raises its own event once.
        Assert.Equal(new[] { "focused", "unfocused" }, raised);
    }

    [Fact]
    public void ObjectSwitchesOffAfterTheDelayAndLeavingTheViewIsReported()
    {
        GameObject timed = new GameObject("Timed");
        timed.AddComponent<DisableAfterTime>();
        GameObject manual = Inactive("Manual");
        Host.Set(manual.AddComponent<DisableAfterTime>(), "startsCountdownOnEnable", false);
        manual.SetActive(true);
        // With the default delay, the object is still on after nine frames and off after ten.
        Frames(9);
        Assert.True(timed.activeSelf);
        Frames(1);
        Assert.False(timed.activeSelf);
        // The manual one does not count down on enable, so it stays on until Disable is called.
        Assert.True(manual.activeSelf);
        manual.GetComponent<DisableAfterTime>().Disable(0.25f);
        // A 0.25 s delay leaves it on after two frames (0.2 s) and off after the third (0.3 s).
        Frames(2);
        Assert.True(manual.activeSelf);
        Frames(1);
        Assert.False(manual.activeSelf);

        Program.BuildCamera();
        GameObject leaving = Inactive("Leaving");
        leaving.transform.position = new Vector3(5, 5, 0);
        leaving.AddComponent<SpriteRenderer>();
        Host.Set(leaving.AddComponent<OnBecameInvisibleEvent>(), "onBecameInvisible", Record("invisible"));
        leaving.AddComponent<DestroyOnBecameInvisible>().OnDestroy += () => raised.Add("destroy");
        leaving.SetActive(true);
        Frames(1);
        // At (5, 5) the sprite is in view, so nothing is reported.
        Assert.Empty(raised);
        leaving.transform.position = new Vector3(30, 5, 0);
        Frames(1);
        // Moved to (30, 5) it leaves the view, and the invisible event fires before the destroy
        // notice.
        Assert.Equal(new[] { "invisible", "destroy" }, raised);
    }
}
