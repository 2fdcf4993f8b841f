/*
 * Fades a SpriteRenderer or a Tilemap from its current colour to a target colour in a coroutine,
 * taking about 1/lerpSpeed seconds. LerpToTargetWithAlpha first replaces the target's alpha, and
 * that alpha stays for later fades. With sprite fading on and no renderer assigned, one is fetched
 * from this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class LerpToTargetColor : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteRen;
    [SerializeField] private Tilemap tileMap;
    [SerializeField] private bool lerpsTileMapColor;
    [SerializeField] private bool lerpsSpriteRendererColor;
    [SerializeField] private Color targetColor = Color.white;
    [SerializeField] private float lerpSpeed = 1;
    
    public void LerpToTarget()
    {
        if (lerpsSpriteRendererColor && !spriteRen)
        {
            spriteRen = GetComponent<SpriteRenderer>();
        }
        StartCoroutine(LerpCo());
    }

    public void LerpToTargetWithAlpha(float value)
    {
        SetTargetAlpha(value);
        if (lerpsSpriteRendererColor && !spriteRen)
        {
            spriteRen = GetComponent<SpriteRenderer>();
        }
        StartCoroutine(LerpCo());
    }

    public void SetTargetAlpha(float value)
    {
        targetColor = new Color(targetColor.r, targetColor.g, targetColor.b, value);
    }

    private IEnumerator LerpCo()
    {
        // With sprite fading off the tilemap is used, whatever lerpsTileMapColor says.
        if (lerpsSpriteRendererColor)
        {
            Color startColor = spriteRen.color;

            float i = 0;
            while (i < 1)
            {
                // Example: lerpSpeed 2 at 60 frames a second adds about 0.033 per frame, reaching
                // 1 after about 30 frames; Color.Lerp clamps any overshoot.
                i += Time.deltaTime * lerpSpeed;
                spriteRen.color = Color.Lerp(startColor, targetColor, i);
                yield return null;
            }
        }
        else
        {
            Color startColor = tileMap.color;

            float i = 0;
            while (i < 1)
            {
                i += Time.deltaTime * lerpSpeed;
                tileMap.color = Color.Lerp(startColor, targetColor, i);
                yield return null;
            }
        }
            
    }
}
