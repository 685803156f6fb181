/*
 * Turns a short tap on this object into opening a tip popup. A touch's start point is stored when
 * it begins. When it ends, the touch is checked against colliders on layer 9. The tip opens only
 * if the finger moved no more than 15 pixels, the hit collider sits at this object's position, and
 * no popup is already showing.
 */
using UnityEngine;

public class TipInput : MonoBehaviour {

    float startX;
    float startY;
    float endX;
    float endY;
    float distance;

    Camera subCamera;
    PopupUI tipPopup;
    RaycastHit2D hit;

    int layerMask = 1 << 9;
    public int titleIndex;
    public int contentIndex;
    
    void Start()
    {
        subCamera = StageManager.instance.subCamera;
        tipPopup = StageManager.instance.tipPopup;
    }
    
    void Update()
    {
        // Once any popup is open, every TipInput stops reading touches until the flag is cleared.
        if (StageManager.instance.isShowPopup)
            return;
        
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                startX = Input.GetTouch(0).position.x;
                startY = Input.GetTouch(0).position.y;
            }
        }

        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // A zero direction turns the raycast into a point test at the touch's world
                // position.
                hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position), Vector2.zero, Mathf.Infinity, layerMask);

                endX = Input.GetTouch(0).position.x;
                endY = Input.GetTouch(0).position.y;

                // Distance is measured in screen pixels. For example, a start at (100, 200) and an
                // end at (109, 212) gives sqrt(81 + 144) = 15, which still counts as a tap.
                distance = Mathf.Sqrt((endX - startX) * (endX - startX) + (endY - startY) * (endY - startY));

                // Every TipInput sees the same touch, so matching the hit collider's position to
                // this transform picks the one object that was tapped.
                if (distance <= 15 && hit.collider != null && hit.collider.transform.position == transform.position && !StageManager.instance.isShowPopup)
                {
                    // The click sound is in a try block so that a missing BGMManager does not stop
                    // the popup from opening.
                    try
                    {
                        BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
                    }
                    catch
                    {
                        Debug.Log("BGMManager null exception");
                    }
                    
                    // Flags are set before the popup opens, so later touches are ignored at the
                    // top of Update.
                    StageManager.instance.isShowPopup = true;
                    StageManager.instance.isShowTip = true;
                    tipPopup.OnEnableTip(titleIndex, contentIndex);
                }
            }
        }
    }
}
