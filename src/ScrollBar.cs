/*
 * Keeps a scrollbar handle and a target object in step. Dragging the handle sets its local y,
 * clamped to 0..MAX_HIGHT, and copies that onto the target's y, scaled by
 * MapScroll.MAX_HIGHT/MAX_HIGHT, offset by 360 and negated. ForceUpdate goes the other way,
 * turning a y value into a goal for the handle. Update then moves the handle toward that goal each
 * frame, while ForceUpdate and Update share targetY, scrollY and bScroll.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Entity;

public class ScrollBar : MonoBehaviour{
    public static float MAX_HIGHT = 313;
    public GameObject scroll;
    public GameObject target;
    float targetY;
    float scrollY;
    float AUTO_SCORLL = 2;
    float SCOLL_SPEED = 0.005f;
    float ACC_SPEED = 0.001f;
    float ACC_SCROLL;
    bool bAccScroll = false;
    public bool bScroll = false;

    void OnMouseDown()
    {
        UpdateScrollPos();
        UpdateTargetPos();
    }
    void OnMouseDrag()
    {
        UpdateScrollPos();
        UpdateTargetPos();
    }
    void Start()
    {
    }
    void Update()
    {
        if (bScroll)
        {
            // A goal less than AUTO_SCORLL above the handle is snapped to and ends the animation;
            // for example, scrollY 10 and targetY 11 snaps.
            if (targetY >= scrollY && targetY < scrollY + AUTO_SCORLL)
            {
                scrollY = targetY;
                bScroll = false;
            }
            else if (targetY >= scrollY)
            {
                if (bAccScroll)
                {
                    // In accelerating mode the step grows by SCOLL_SPEED each frame, and
                    // SCOLL_SPEED itself grows by ACC_SPEED.
                    scrollY += ACC_SCROLL;
                    ACC_SCROLL += SCOLL_SPEED;
                    SCOLL_SPEED += ACC_SPEED;
                }
                else
                    scrollY += AUTO_SCORLL;
            }

            // This mirrors the upward case for a goal below the handle.
            if (targetY < scrollY && targetY > scrollY - AUTO_SCORLL)
            {
                scrollY = targetY;
                bScroll = false;
            }
            else if (targetY < scrollY)
            {
                if (bAccScroll)
                {
                    scrollY -= ACC_SCROLL;
                    ACC_SCROLL += SCOLL_SPEED;
                    SCOLL_SPEED += ACC_SPEED;
                }
                else
                    scrollY -= AUTO_SCORLL;
            }
            scroll.transform.localPosition = new Vector3(scroll.transform.localPosition.x, scrollY, scroll.transform.localPosition.z);
            // Only the handle position is clamped, so scrollY can still run past 0 or MAX_HIGHT.
            if (scroll.transform.localPosition.y < 0)
                scroll.transform.localPosition = new Vector3(scroll.transform.localPosition.x, 0, scroll.transform.localPosition.z);
            if (scroll.transform.localPosition.y > MAX_HIGHT)
                scroll.transform.localPosition = new Vector3(scroll.transform.localPosition.x, MAX_HIGHT, scroll.transform.localPosition.z);
            UpdateTargetPos();
        }
    }

    public void ForceUpdate(float y, bool acc = false)
    {
        // For example, y 360 maps to 0; negative results clamp to 0, but there is no upper clamp.
        targetY = (y-360) * MAX_HIGHT/MapScroll.MAX_HIGHT;
        if (targetY < 0)
            targetY = 0;
        // The animation starts from wherever the handle currently sits.
        scrollY = scroll.transform.localPosition.y;
        bScroll = true;
        if (acc)
        {
            ACC_SCROLL = 0;
            bAccScroll = true;
        }
        else
            bAccScroll = false;
    }

    void UpdateScrollPos()
    {
        Vector3 p = Input.mousePosition;
        // Screen y minus 45 is used directly as the local y.
        scroll.transform.localPosition = new Vector3(scroll.transform.localPosition.x, p.y - 45, scroll.transform.localPosition.z);
        if (scroll.transform.localPosition.y < 0)
            scroll.transform.localPosition = new Vector3(scroll.transform.localPosition.x, 0, scroll.transform.localPosition.z);
        if (scroll.transform.localPosition.y > MAX_HIGHT)
            scroll.transform.localPosition = new Vector3(scroll.transform.localPosition.x, MAX_HIGHT, scroll.transform.localPosition.z);
    }

    void UpdateTargetPos()
    {
        // For example, handle y 0 puts the target at -360.
        float y =  -(scroll.transform.localPosition.y*MapScroll.MAX_HIGHT/MAX_HIGHT + 360);
        target.transform.localPosition = new Vector3(target.transform.localPosition.x, y, target.transform.localPosition.z);
    }
}
