/*
 * Starts or finishes a round: each call raises the static C# event, then the inspector UnityEvent,
 * and only then updates the static InGame flag, so listeners still see its old value.
 */
using UnityEngine;
using UnityEngine.Events;

public class RoundManager : MonoBehaviour
{
    public delegate void Round();
    public static event Round OnRoundStart;
    public static event Round OnRoundFinish;

    public static bool InGame;

    [SerializeField] private UnityEvent onRoundStartUnityEvent;
    [SerializeField] private UnityEvent onRoundFinishUnityEvent;
    
    public void StartRound()
    {
        if(OnRoundStart != null)
        {
            OnRoundStart();
        }
        onRoundStartUnityEvent.Invoke();
        InGame = true;
    }

    public void FinishRound()
    {
        if(OnRoundFinish != null)
        {
            OnRoundFinish();
        }
        onRoundFinishUnityEvent.Invoke();
        InGame = false;
    }
}
