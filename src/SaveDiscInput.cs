/*
 * Opens the save-disc popup when a single touch starts and ends on this object with little
 * movement. ShowSaveDisc makes the object hittable and starts its show animation.
 */
using UnityEngine;

public class SaveDiscInput : MonoBehaviour {


    private float startX;
    private float startY;

    /// <summary>
    /// These are the layer bits passed to the raycast, so only colliders on those layers can be
    /// hit.
    /// </summary>
    private int layerMask = 0x0400;
    private float endX;
    private float endY;
    private float distance;

    public BoxCollider2D box;
    private Camera subCamera;
    private PopupUI saveDiscPopup;

    public Animator discAnimator;

    private RaycastHit2D hit;

    public int titleIndex;
    public int contentIndex;
    void Start()
    {
        subCamera = StageManager.instance.subCamera;
        saveDiscPopup = StageManager.instance.saveDiscPopup;
    }

    void Update() {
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
                hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position), Vector2.zero, Mathf.Infinity, layerMask);

                endX = Input.GetTouch(0).position.x;
                endY = Input.GetTouch(0).position.y;

                // This is the screen-pixel distance between touch start and end. A touch from
                // (100,100) to (109,112) measures exactly 15 and still opens the popup; anything
                // farther counts as a drag.
                distance = Mathf.Sqrt((endX - startX) * (endX - startX) + (endY - startY) * (endY - startY));
                if (distance <= 15.0f && hit.collider != null && hit.collider.transform.position == transform.position)
                {
                    saveDiscPopup.gameObject.SetActive(true);
                }
            }
        }
   }

    public void ShowSaveDisc()
    {
        // Physics2D raycasts do not hit disabled colliders, so enabling the box is what lets the
        // tap check in Update succeed.
        box.enabled = true;
        discAnimator.SetBool("IsShowDisc", true);
    }
}
