/*
 * Stops this object's FollowTagWithinRange on player death and restarts it at reset, fetching the
 * component on each enable.
 */
using UnityEngine;

public class OnPlayerDeathStopFollowing : MonoBehaviour
{
    private FollowTagWithinRange follow;
    private void OnEnable()
    {
        follow = GetComponent<FollowTagWithinRange>();
        PlayerDeath.OnDeath += follow.StopFollowing;
        PlayerDeath.OnReset += follow.EnableFollowing;
    }

    private void OnDisable()
    {
        PlayerDeath.OnDeath -= follow.StopFollowing;
        PlayerDeath.OnReset -= follow.EnableFollowing;
    }
}
