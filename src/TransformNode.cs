/*
 * A focusable node linked to left and right neighbours and a scaler, which tracks its focus and
 * raises events when focus changes. It can also keep its x axis pointing right every frame.
 */
using UnityEngine;
using UnityEngine.Events;

public class TransformNode : MonoBehaviour
{
    public TransformNode LeftTransform;
    public TransformNode RightTransorm;
    public ScaleToTargetScale Scaler;

    [SerializeField] private UnityEvent onBecameFocused;
    [SerializeField] private UnityEvent onNoLongerFocused;
    [SerializeField] private bool staysUpright = true;

    public bool IsFocused { get; private set; }

    /// <summary>
    /// Neither method checks the current state, so calling one twice raises its event twice.
    /// </summary>
    public void InvokeOnBecameFocused()
    {
        IsFocused = true;
        onBecameFocused.Invoke();
    }

    public void InvokeOnNoLongerFocused()
    {
        IsFocused = false;
        onNoLongerFocused.Invoke();
    }

    private void Update()
    {
        if (staysUpright)
        {
            transform.right = Vector3.right;
        }
    }
}
