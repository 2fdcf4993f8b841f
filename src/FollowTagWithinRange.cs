using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Chases a tagged collider found within detectionRange by steering its rigidbody's velocity, and
/// glides back to its start point when told to stop. It has three states: searching while
/// objectToFollow is null, following while it is set, and returning while returnCo is set. The
/// returning state also blocks Update until the cooldown after arrival ends. canFollow gates
/// searching and following, and it is switched by StopFollowing, EnableFollowing and
/// DisableFollowing.
/// </summary>
public class FollowTagWithinRange : MonoBehaviour
{
    [Tooltip("This object will begin following if the tagged object is within this detectionRange")]
    [SerializeField] private float detectionRange = 10;
    [SerializeField] private float loseTargetRange = 10;
    [SerializeField] private float followSpeed = 0.5f;
    [SerializeField] private float returnSpeed = 2f;
    [SerializeField] private string[] tagsToFollow;
    [Tooltip("The higher the value, the slower this object will change directions")]
    [SerializeField] private float damping = 0.2f;
    [SerializeField] private float cooldown = 2.0f;

    [SerializeField] private UnityEvent onFollowStartUnityEvent;
    [SerializeField] private UnityEvent onFollowEnabledUnityEvent;
    [SerializeField] private UnityEvent onReturnToPositionStartUnityEvent;
    [SerializeField] private UnityEvent onReturnToPositionEndUnityEvent;

    private Rigidbody2D rigidB;
    private Vector2 currentDirection;
    private Transform objectToFollow;
    private Vector2 originalPosition;
    /// <summary>
    /// Non-null from the start of a return until its cooldown ends; Update does nothing during that
    /// time.
    /// </summary>
    private Coroutine returnCo;

    private bool canFollow = true;


    #region Public Functions

    public void StopFollowing()
    {
        objectToFollow = null;
        // canFollow stays false after the return, so EnableFollowing must be called before it
        // searches again; the coroutine is only started on an active object.
        canFollow = false;
        if(gameObject && gameObject.activeInHierarchy)
            returnCo = StartCoroutine(MoveBackToPosition());
    }

    public void EnableFollowing()
    {
        onFollowEnabledUnityEvent.Invoke();
        canFollow = true;
    }

    public void DisableFollowing()
    {
        canFollow = false;
        rigidB.velocity = Vector2.zero;
    }

    #endregion

    private void Awake()
    {
        rigidB = GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        // Taken once in Start, so home is where the object sat on its first frame.
        originalPosition = transform.position;
        canFollow = true;
    }

    private void OnDisable()
    {
        // A return cut short by disabling would otherwise leave returnCo set and keep Update
        // blocked after re-enabling.
        if(returnCo != null)
        {
            StopCoroutine(returnCo);
            returnCo = null;
        }
    }

    private void Update()
    {
        if (returnCo != null || !canFollow)
            return;
        if (objectToFollow == null)
        {
            // No layer mask is used, so colliders on all layers are checked; the target becomes
            // the root of the tagged collider's hierarchy.
            Collider2D[] objects = Physics2D.OverlapCircleAll(transform.position, detectionRange);
            foreach (Collider2D col in objects)
            {
                foreach(var tag in tagsToFollow)
                {
                    if (col.gameObject.CompareTag(tag))
                    {
                        objectToFollow = col.transform.root;
                        onFollowStartUnityEvent.Invoke();
                        break;
                    }
                }
            }
        }
        else
        {
            Vector2 directionToTarget = (objectToFollow.position - transform.position).normalized;
            // Direction eases toward the target by deltaTime / damping per frame, while speed
            // stays at followSpeed whatever the distance.
            currentDirection = Vector2.Lerp(currentDirection, directionToTarget, Time.deltaTime / damping);

            rigidB.velocity = currentDirection.normalized * followSpeed;

            // Past loseTargetRange the target is dropped, and the next frame searches again from
            // the current spot without a return trip.
            if ((objectToFollow.position - transform.position).magnitude > loseTargetRange)
            {
                objectToFollow = null;
                onReturnToPositionStartUnityEvent.Invoke();
            }
        }
    }

    private IEnumerator MoveBackToPosition()
    {
        objectToFollow = null;

        Vector2 startPosition = transform.position;

        onReturnToPositionStartUnityEvent.Invoke();

        float i = 0;
        while (i <= 1)
        {
            // i grows by returnSpeed per second, so returnSpeed 2 takes about half a second; Lerp
            // clamps any overshoot past 1.
            i += Time.deltaTime * returnSpeed;
            transform.position = Vector2.Lerp(startPosition, originalPosition, i);
            yield return null;
        }

        rigidB.velocity = Vector2.zero;

        onReturnToPositionEndUnityEvent.Invoke();

        yield return new WaitForSeconds(cooldown);

        returnCo = null;
    }

    public void MoveBackImmediate()
    {
        transform.position = originalPosition;
    }
}
