/*
 * Shows a stuck marker at a given spot and direction. ShowStuckStart moves parentTr to the
 * position, marks the marker in use and fades the sprite in over about 0.3 seconds. ShowStuckEnd
 * fades it out over about 2 seconds. When the fade-out ends, it clears the StuckManager show flag
 * for the stored direction and sends the marker back to its anchor. Both fades set alpha in fixed
 * steps on each frame, not by smooth interpolation.
 */
using UnityEngine;
using System.Collections;

public class StuckCheck : MonoBehaviour {

    public bool isUse;
    public Animator animator;
    public SpriteRenderer sprite;
    public Transform parentTr;
    StuckManager.EnumDir stuckDir;
    Color tempColor;

    public void ShowStuckStart(Vector3 pos, StuckManager.EnumDir dir)
    {
        // Alpha starts at zero so the marker does not flash fully visible in the frame before
        // CoFadeIn first runs.
        sprite.color = new Color(1, 1, 1, 0);
        stuckDir = dir;
        isUse = true;
        parentTr.position = pos;
        StartCoroutine(CoFadeIn());
        animator.SetBool("IsShowStuck", true);
    }

    public void ShowStuckEnd()
    {
        StartCoroutine(CoFadeOut());
    }

    IEnumerator CoFadeOut()
    {
        tempColor = new Color(1, 1, 1, 1);
           
        float time = 0;
        while (time < 2.0f)
        {
            // Time.deltaTime is already scaled by timeScale, so dividing by it counts real
            // seconds; at timeScale 0.5 the fade still takes about 2 real seconds. At timeScale 0
            // the sum becomes NaN, every band test fails, alpha goes to 0, and the loop ends after
            // one frame.
            time += Time.deltaTime / Time.timeScale;
                
            // Alpha drops by 0.1 for each 0.2-second band, from 0.9 down to 0.1; for example, at
            // time 0.5 the alpha is 0.7. From 1.8 seconds on, the else branch holds it at 0.
            if (time >= 0 && time < 0.2f)
            {
                tempColor.a = 0.9f;
                sprite.color = tempColor;
            }
            else if (time >= 0.2f && time < 0.4f)
            {
                tempColor.a = 0.8f;
                sprite.color = tempColor;
            }
            else if (time >= 0.4f && time < 0.6f)
            {
                tempColor.a = 0.7f;
                sprite.color = tempColor;
            }
            else if (time >= 0.6f && time < 0.8f)
            {
                tempColor.a = 0.6f;
                sprite.color = tempColor;
            }
            else if (time >= 0.8f && time < 1.0f)
            {
                tempColor.a = 0.5f;
                sprite.color = tempColor;
            }
            else if (time >= 1.0f && time < 1.2f)
            {
                tempColor.a = 0.4f;
                sprite.color = tempColor;
            }
            else if (time >= 1.2f && time < 1.4f)
            {
                tempColor.a = 0.3f;
                sprite.color = tempColor;
            }
            else if (time >= 1.4f && time < 1.6f)
            {
                tempColor.a = 0.2f;
                sprite.color = tempColor;
            }
            else if (time >= 1.6f && time < 1.8f)
            {
                tempColor.a = 0.1f;
                sprite.color = tempColor;
            }
            else
            {
                tempColor.a = 0.0f;
                sprite.color = tempColor;
            }

            yield return null;
        }
            
        // The loop can end on a frame whose band was not the last, so alpha is forced to zero
        // here.
        sprite.color = new Color(1, 1, 1, 0);
           
        // The flag StuckManager keeps for this direction is cleared only once the marker has fully
        // faded.
        switch (stuckDir)
        {
            case StuckManager.EnumDir.LEFT:
                StuckManager.instance.isShowLeft = false;
                break;
            case StuckManager.EnumDir.RIGHT:
                StuckManager.instance.isShowRight = false;
                break;
            case StuckManager.EnumDir.UP:
                StuckManager.instance.isShowUp = false;
                break;
            case StuckManager.EnumDir.DOWN:
                StuckManager.instance.isShowDown = false;
                break;
        }

        // isUse stays true for the whole visible span, including the fade-out.
        isUse = false;
        animator.SetBool("IsShowStuck", false);
        // Sends the moved parent back onto its own parent's position, the marker's resting spot.
        parentTr.position = parentTr.parent.position;
    }

    IEnumerator CoFadeIn()
    {
        tempColor = new Color(1, 1, 1, 0);
           
        float time = 0;
        while (time < 0.3f)
        {
            time += Time.deltaTime / Time.timeScale;
                
            // Alpha rises 0.15 for each 0.05-second band and reaches 1.0 from 0.25 seconds on; the
            // assignment after the loop makes sure it ends fully opaque.
            if (time >= 0 && time < 0.05f)
            {
                tempColor.a = 0.15f;
                sprite.color = tempColor;
            }
            else if (time >= 0.05f && time < 0.1f)
            {
                tempColor.a = 0.3f;
                sprite.color = tempColor;
            }
            else if (time >= 0.1f && time < 0.15f)
            {
                tempColor.a = 0.45f;
                sprite.color = tempColor;
            }
            else if (time >= 0.15f && time < 0.2f)
            {
                tempColor.a = 0.6f;
                sprite.color = tempColor;
            }
            else if (time >= 0.2f && time < 0.25f)
            {
                tempColor.a = 0.75f;
                sprite.color = tempColor;
            }
            else
            {
                tempColor.a = 1.0f;
                sprite.color = tempColor;
            }

            yield return null;
        }
        sprite.color = new Color(1, 1, 1, 1);
    }

}
