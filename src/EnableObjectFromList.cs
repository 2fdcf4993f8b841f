/*
 * Shows one object from a list at a time: ObjectTarget components set a pending target, and
 * ActivateTarget turns it on, turns the other listed objects off, raises OnBeforeSwitch, records
 * it as active, updates the preview image and fires a UnityEvent. At Start the default becomes the
 * target and the other listed objects are disabled, without activating the default. The first
 * instance to wake becomes Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EnableObjectFromList : MonoBehaviour
{
    public delegate void Switch();
    public static event Switch OnBeforeSwitch;


    public static EnableObjectFromList Instance;

    [SerializeField] private Image currentActiveImage;
    [SerializeField] private ObjectTarget currentActive;
    [SerializeField] private ObjectTarget currentTarget;
    [SerializeField] private List<GameObject> gameObjects;
    [SerializeField] private UnityEvent onNewActiveUnityEvent; 
    [SerializeField] private ObjectTarget defaultObject;

     public ObjectTarget CurrentActive
    {
        get
        {
            return currentActive;
        }
        set
        {
            currentActive = value;
        }
    }
    public ObjectTarget CurrentTarget
    {
        get
        {
            return currentTarget;
        }
        set
        {
            currentTarget = value;
        }
    }
    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        CurrentTarget = defaultObject;
        // DisableAllExcept compares against CurrentTarget.Object rather than its argument, so the
        // target must be set first.
        DisableAllExcept(CurrentTarget.Object);
    }

    public void SetTarget(ObjectTarget newTarget)
    {
        CurrentTarget = newTarget;
    }

    public void NullTarget()
    {
        CurrentTarget = null;
    }


    public void ActivateTarget()
    {
        if(CurrentTarget == null)
        {
            return;
        }

        CurrentTarget.Object.SetActive(true);
        DisableAllExcept(CurrentTarget.Object);

        // Raised after the swap but before CurrentActive changes, so handlers still see the
        // previous active entry.
        if(OnBeforeSwitch != null)
        {
            OnBeforeSwitch();
        }
        CurrentActive = CurrentTarget;
        currentActiveImage.sprite = CurrentActive.Sprite;

        onNewActiveUnityEvent.Invoke();
    }

    private void DisableAllExcept(GameObject o)
    {
        foreach(GameObject obj in gameObjects)
        {
            if(obj != CurrentTarget.Object)
            {
                obj.SetActive(false);
            }
        }
    }

}
