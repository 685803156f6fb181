/*
 * Places a warning marker at a given x and y and plays its "warning" clip. It can also make the
 * sprite pulse. The pulse is a chain of coroutines, each changing alpha by 0.1 and then starting
 * the next after 0.05 seconds. The chain stops when isUse or isFlashing turns false, leaving the
 * sprite opaque.
 */
using UnityEngine;
using System.Collections;

public class TrackingSight : MonoBehaviour {

    public bool isUse;
    public Animation trackingAnim;
    public SpriteRenderer spriteRenderer;
    public Transform playerTr;

    Vector3 tempPos;
    public bool isFlashing = false;
    bool upAndDown;
    Color color;

    public void SetTracking(float trackX, float trackY, bool isFlash)
    {
        // The alpha kept in this field is what the running pulse chain changes, so a repeat call
        // sets the pulse back to fully opaque.
        color = new Color(1, 1, 1, 1);
        tempPos = playerTr.position;
        tempPos.x = trackX;
        tempPos.y = trackY;
        // Depth follows y; for example, y = 2 gives z = 27.
        tempPos.z = tempPos.y * 10f + 7f;
        transform.position = tempPos;
        trackingAnim.Play("warning");

        // Starting the flash while one is running would start a second chain, so a repeat call
        // with isFlash leaves the running one alone.
        if (isFlash && !isFlashing)
        {
            isFlashing = true;
            StartCoroutine(CoAlphaEffect());
        }
        else if (!isFlash)
            isFlashing = false;
    }

    IEnumerator CoAlphaEffect()
    {
        // This check is how the pulse ends: clearing isFlashing or isUse stops the chain on its
        // next step.
        if (!isUse || !isFlashing)
        {
            spriteRenderer.color = new Color(1, 1, 1, 1);
            upAndDown = false;
            yield break;
        }

        // Alpha falls until it drops below 0.1, then rises until it passes 0.9. A full cycle takes
        // roughly twenty steps, or about one second.
        if (!upAndDown)
        {
            color.a -= 0.1f;

            if (color.a < 0.1f)
            {
                upAndDown = true;
            }
        }
        else
        {
            color.a += 0.1f;

            if (color.a > 0.9f)
            {
                upAndDown = false;
            }
        }
        spriteRenderer.color = color;

        yield return new WaitForSeconds(0.05f);
        // Each step starts a fresh coroutine instead of looping, so the pulse goes on only while
        // this call chain keeps going.
        StartCoroutine(CoAlphaEffect());
    }

}
