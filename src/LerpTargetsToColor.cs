/*
 * Starts a colour fade on each listed LerpToTargetColor, either to its own target colour or with a
 * shared alpha that starts at 0.75 and is changed by SetTargetAlpha.
 */
using UnityEngine;

public class LerpTargetsToColor : MonoBehaviour
{
    [SerializeField] private LerpToTargetColor[] lerpToTargetColors;
    private float targetAlpha = .75f;
    
    public void LerpAllTargets()
    {
        foreach(LerpToTargetColor lerpTarg in lerpToTargetColors)
        {
            lerpTarg.LerpToTarget();
        }
    }

    public void SetTargetAlpha(float value)
    {
        targetAlpha = value;
    }

    public void LerpAllTargetsToAlpha()
    {
        foreach (LerpToTargetColor lerpTarg in lerpToTargetColors)
        {
            lerpTarg.LerpToTargetWithAlpha(targetAlpha);
        }
    }
}
