/*
 * Tests the player's death and respawn cycle, the components that react to it, ground detection
 * and sprite orientation. Each player is built inactive with a body, a collider on itself and one
 * on a child. Extra parts are added before PlayerDeath, so they exist when it wakes. The static
 * OnDeath and OnReset events outlive each test, so handlers are subscribed only around their use.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Scene
{
    /// <summary>A player with a body and colliders on itself and a child; other parts go on before it wakes.</summary>
    private PlayerDeath BuildPlayer(params System.Type[] parts)
    {
        GameObject player = Inactive("Player");
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CircleCollider2D>();
        new GameObject("Feet").AddComponent<CircleCollider2D>().transform.SetParent(player.transform);
        foreach (System.Type part in parts)
        {
            // AddComponent is found by reflection and made generic for each type, so callers can
            // pass component types as plain arguments.
            typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(part).Invoke(player, null);
        }
        PlayerDeath death = player.AddComponent<PlayerDeath>();
        Host.Set(death, "OnDieUnityEvent", Record("die event"));
        Host.Set(death, "OnRespawnUnityEvent", Record("respawn event"));
        player.SetActive(true);
        return death;
    }

    [Fact]
    public void DeathAfterTheDelayThenResetRestoresTheListeners()
    {
        Host.Layer(12, "Player");
        PlayerDeath death = BuildPlayer();
        Rigidbody2D body = death.GetComponent<Rigidbody2D>();
        GameObject hat = new GameObject("Hat");
        hat.AddComponent<OnPlayerDeathDisable>();
        GameObject tilted = new GameObject("Tilted");
        tilted.transform.eulerAngles = new Vector3(0, 0, 40);
        GameObject unrotate = Inactive("Unrotate");
        Host.Set(unrotate.AddComponent<OnPlayerDeathRemoveRotation>(), "transforms", new[] { tilted.transform });
        unrotate.SetActive(true);
        GameObject crate = new GameObject("Crate");
        crate.transform.position = new Vector3(1, 2, 0);
        crate.AddComponent<OnPlayerDeathRevertToPosition>();
        // One frame lets the crate note its start position of (1, 2) before it is moved to (5, 5).
        Frames(1);
        crate.transform.position = new Vector3(5, 5, 0);
        PlayerDeath.Death onDeath = () => raised.Add("death");
        PlayerDeath.Death onReset = () => raised.Add("reset");
        PlayerDeath.OnDeath += onDeath;
        PlayerDeath.OnReset += onReset;

        body.velocity = new Vector2(3, 0);
        // A 0.5 s delay is five 0.1 s frames. Nothing is raised after four frames. On the fifth,
        // the static death event fires before the inspector one and the body's velocity is
        // cleared.
        death.Die(0.5f);
        Frames(4);
        Assert.Empty(raised);
        Frames(1);
        Assert.Equal(new[] { "death", "die event" }, raised);
        Assert.Equal(Vector2.zero, body.velocity);

        raised.Clear();
        death.InvokeReset();
        PlayerDeath.OnDeath -= onDeath;
        PlayerDeath.OnReset -= onReset;
        Assert.Equal(new[] { "reset", "respawn event" }, raised);
        // After reset the hat is still off, the tilted object is back to zero rotation and the
        // crate is back at (1, 2).
        Assert.False(hat.activeSelf);
        Assert.Equal(0, tilted.transform.eulerAngles.z, 3);
        Assert.Equal(new Vector2(1, 2), (Vector2)crate.transform.position);

        PlayerDeath.ResetColliders();
        // Every collider, the child's included, ends up on the layer registered as 12 for
        // "Player".
        Assert.All(death.GetComponentsInChildren<Collider2D>(), collider => Assert.Equal(12, collider.gameObject.layer));
    }

    [Fact]
    public void HeldDragMovesThePlayerUntilDeathAndAgainAfterReset()
    {
        Program.BuildCamera();
        new GameObject("Input").AddComponent<InputManager>();
        PlayerDeath death = BuildPlayer(typeof(Movement), typeof(OnPlayerDeathDisableMovement));
        Transform player = death.transform;
        Host.Touch(new Vector2(5, 5), true);
        Frames(1);
        Host.Touch(new Vector2(8, 5), true);
        // Dragging right from (5, 5) to (8, 5) while still pressed moves the player to a positive
        // x.
        Frames(3);
        Assert.True(player.position.x > 0);

        death.Die(0);
        // After death the position is read once and must not change over the next three frames,
        // though the touch is still held.
        Frames(2);
        float stoppedAt = player.position.x;
        Frames(3);
        Assert.Equal(stoppedAt, player.position.x);

        death.InvokeReset();
        Frames(3);
        Host.Touch(new Vector2(8, 5), false);
        Frames(1);
        // After reset, the same held touch moves the player past where it stopped.
        Assert.True(player.position.x > stoppedAt);
    }

    [Fact]
    public void FollowerFollowsInRangeDropsBeyondAndGoesHomeOnDeath()
    {
        PlayerDeath death = BuildPlayer();
        Transform player = death.transform;
        // At (3, 0) the player is inside the 5 unit detection range, so the follower starts
        // following.
        player.position = new Vector3(3, 0, 0);
        GameObject follower = Inactive("Follower");
        follower.AddComponent<Rigidbody2D>();
        FollowTagWithinRange follow = follower.AddComponent<FollowTagWithinRange>();
        follower.AddComponent<OnPlayerDeathStopFollowing>();
        Host.Set(follow, "tagsToFollow", new[] { "Player" });
        Host.Set(follow, "detectionRange", 5f);
        Host.Set(follow, "loseTargetRange", 6f);
        Host.Set(follow, "cooldown", 1f);
        Host.Set(follow, "onFollowStartUnityEvent", Record("follow"));
        Host.Set(follow, "onReturnToPositionStartUnityEvent", Record("return"));
        Host.Set(follow, "onReturnToPositionEndUnityEvent", Record("home"));
        follower.SetActive(true);

        Frames(5);
        Assert.Equal(new[] { "follow" }, raised);
        Assert.True(follower.transform.position.x > 0);
        // At 20 units the player is beyond the 6 unit lose range, so the follower starts back
        // home.
        player.position = new Vector3(20, 0, 0);
        Frames(2);
        Assert.Equal(new[] { "follow", "return" }, raised);

        player.position = new Vector3(3, 0, 0);
        Frames(1);
        raised.Clear();
        death.Die(0);
        Frames(7);
        // Dying sends the follower back near the origin, and the return, die and home events fire
        // in that order within seven frames.
        Assert.Equal(new[] { "return", "die event", "home" }, raised);
        Assert.True(follower.transform.position.magnitude < 0.1f);
        raised.Clear();
        death.InvokeReset();
        Frames(1);
        // Right after reset only the respawn event has fired. The follow comes back within the
        // next ten frames, which at 0.1 s each span the one second cooldown.
        Assert.Equal(new[] { "respawn event" }, raised);
        Frames(10);
        Assert.Equal(new[] { "respawn event", "follow" }, raised);
    }

    [Fact]
    public void GroundIsDetectedAndTheSpriteFlipsLeansAndTurns()
    {
        GameObject ground = new GameObject("Slope") { layer = 13 };
        // The slope runs from (-5, -1) to (5, 1), so it passes through y 0 under the detector at x
        // 0.
        ground.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-5, -1), new Vector2(5, 1) };
        GameObject detectorObject = Inactive("Detector");
        detectorObject.transform.position = new Vector3(0, 3, 0);
        GroundDetector detector = detectorObject.AddComponent<GroundDetector>();
        detector.groundDetectPoint = detectorObject.transform;
        detector.groundLayerMask = 1 << 13;
        Host.Set(detector, "onGroundDetected", Record("grounded"));
        Host.Set(detector, "onGroundLost", Record("lost"));
        detectorObject.SetActive(true);
        Frames(1);
        Assert.False(GroundDetector.IsGrounded);
        detectorObject.transform.position = new Vector3(0, 0.1f, 0);
        // From y 3 the slope is out of reach. At y 0.1 it is detected, and at y 1 it is lost
        // again.
        Frames(2);
        Assert.True(GroundDetector.IsGrounded);
        detectorObject.transform.position = new Vector3(0, 1, 0);
        Frames(1);
        Assert.Equal(new[] { "grounded", "lost" }, raised);
        // The slope's direction (10, 2), turned a quarter turn, gives (-2, 10), which normalises
        // to the same vector as (-1, 5).
        Vector2 slopeNormal = new Vector2(-1, 5).normalized;
        Assert.Equal(slopeNormal, GroundDetector.GroundHit.normal);

        GameObject sprite = new GameObject("Sprite");
        sprite.transform.localScale = new Vector3(2, 2, 1);
        Rigidbody2D body = sprite.AddComponent<Rigidbody2D>();
        FlipScaleWithVelocity flip = sprite.AddComponent<FlipScaleWithVelocity>();
        body.velocity = new Vector2(-1, 0);
        Frames(1);
        Assert.Equal(-2, sprite.transform.localScale.x);
        body.velocity = new Vector2(0.2f, 0);
        Frames(1);
        // A leftward speed of 1 flips the scale to -2. A rightward 0.2 leaves it flipped, and a
        // rightward 1 flips it back to 2.
        Assert.Equal(-2, sprite.transform.localScale.x);
        body.velocity = new Vector2(1, 0);
        Frames(1);
        Assert.Equal(2, sprite.transform.localScale.x);
        Host.Set(flip, "rotatesToMatchSurface", true);
        Frames(20);
        // With surface matching on, twenty frames turn the sprite's up axis onto the slope normal.
        Assert.Equal(slopeNormal, (Vector2)(sprite.transform.rotation * new Vector3(0, 1, 0)));

        GameObject piece = new GameObject("Piece");
        piece.transform.SetParent(sprite.transform);
        Host.Set(piece.AddComponent<FaceDirectionOfVelocity>(), "transformToTurn", piece.transform);
        body.velocity = new Vector2(0, 3);
        Frames(15);
        // An upward velocity of (0, 3) turns the piece to 90 degrees about z.
        Assert.Equal(90, piece.transform.eulerAngles.z, 0);
    }
}
