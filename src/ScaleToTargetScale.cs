/*
 * Animates localScale from its current value to a target, one animation at a time, finishing in
 * about 1 / currentScaleSpeed seconds. Requests made while one runs, or while the object is
 * inactive, are dropped. Any target whose magnitude is above maxScale's is replaced by maxScale.
 * DoneScaling is false only while an animation runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScaleToTargetScale : MonoBehaviour
{
    [SerializeField] private float originalScaleSpeed = 2.0f;
    [SerializeField] private Vector2 originalScale = Vector2.one;
    [SerializeField] private Vector2 maxScale = new Vector2(1.5f, 1.5f);

    /// <summary>
    /// Set to originalScaleSpeed in Start; at 0, an animation never finishes until the speed
    /// changes.
    /// </summary>
    private float currentScaleSpeed;

    private Coroutine scaleCo;

    public bool DoneScaling { get; private set; }

    public void ScaleToTarget(float scaleMultiplier)
    {
        if (gameObject.activeInHierarchy)
        {
            if (scaleCo == null)
                scaleCo = StartCoroutine(ScaleToTargetCo(scaleMultiplier));
        }
    }

    public void ScaleToTarget(Vector2 targetScale)
    {
        if (gameObject.activeInHierarchy)
        {
            if (scaleCo == null)
                scaleCo = StartCoroutine(ScaleToTargetCo(targetScale));
        }
    }

    public void RevertToOriginalScale()
    {
        // Goes through the same path as other targets, so it is dropped while another scale runs
        // and is capped by maxScale.
        ScaleToTarget(originalScale);
    }
    public void RevertToOriginalScaleImmediate()
    {
        transform.localScale = originalScale;
    }

    public void SetScaleSpeed(float newSpeed)
    {
        currentScaleSpeed = newSpeed;
    }

    public void SetScaleImmidiate(float scale)
    {
        // Doesn't stop a running animation, which overwrites this on its next frame.
        transform.localScale = new Vector2(scale, scale);
    }

    public void ResetScaleSpeed()
    {
        currentScaleSpeed = originalScaleSpeed;
    }

    private IEnumerator ResetCo(float delay)
    {
        yield return new WaitForSeconds(delay);
        ResetScaleSpeed();
    }

    private void Start()
    {
        ResetScaleSpeed();
    }

    private void OnEnable()
    {
        DoneScaling = true;
        // Cleared on enable and disable, because a coroutine stopped by deactivation would
        // otherwise leave scaleCo set and block every later request.
        scaleCo = null;
    }

    private void OnDisable()
    {
        if(scaleCo != null)
            StopCoroutine(scaleCo);
        DoneScaling = true;
        scaleCo = null;
    }

    private IEnumerator ScaleToTargetCo(float scaleMultiplier)
    {
        DoneScaling = false;

        Vector2 startScale = transform.localScale;
        // For example, scale (1, 1) times 2 gives (2, 2) with magnitude 2.83, which is above (1.5,
        // 1.5)'s 2.12, so (1.5, 1.5) is used.
        Vector2 targetScale = transform.localScale * scaleMultiplier;

        if(targetScale.magnitude > maxScale.magnitude)
        {
            targetScale = maxScale;
        }

        float i = 0;
        while (i < 1)
        {
            i += Time.deltaTime * currentScaleSpeed;
            transform.localScale = Vector2.Lerp(startScale, targetScale, i);
            yield return null;
        }

        DoneScaling = true;
        scaleCo = null;
    }

    private IEnumerator ScaleToTargetCo(Vector2 targetScale)
    {
        DoneScaling = false;

        Vector2 startScale = transform.localScale;

        if (targetScale.magnitude > maxScale.magnitude)
        {
            targetScale = maxScale;
        }

        float i = 0;
        while (i < 1)
        {
            i += Time.deltaTime * currentScaleSpeed;
            transform.localScale = Vector2.Lerp(startScale, targetScale, i);
            yield return null;
        }

        DoneScaling = true;
        scaleCo = null;
    }
}
