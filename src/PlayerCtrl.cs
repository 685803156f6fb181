/*
 * Sets one of four blocking flags on the PlayerManager found in a parent while a collider tagged
 * "Object" or "Fence" overlaps this trigger, and clears it when one leaves. The GameObject's own
 * name picks the flag.
 */
using UnityEngine;

public class PlayerCtrl : MonoBehaviour {
    
    /// <summary>
    /// PlayerMgr.CoPlayerMove compares its dir argument against the int values Left=0, Right=1,
    /// Up=2 and Down=3, so reordering these members changes which way a move goes.
    /// </summary>
    public enum Direction
    {
        Left,
        Right,
        Up,
        Down
    };

    public Direction direction;
    private PlayerManager playerMgr;

    // Use this for initialization
    void Start () {
	    playerMgr = GetComponentInParent<PlayerManager>();
	}

    /// <summary>
    /// Stay rather than Enter sets the flag again on every physics step while a blocker overlaps.
    /// If one of two overlapping blockers leaves and clears the flag, the one still inside sets it
    /// back. A name other than the four area names leaves every flag untouched.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        if (name.Equals("LeftArea"))
        {
            if (col.gameObject.tag.Equals("Object") || col.gameObject.tag.Equals("Fence"))
            {
                playerMgr.IsBlockLeft = true;
            }
        }
        if (name.Equals("RightArea"))
        {
            if (col.gameObject.tag.Equals("Object") || col.gameObject.tag.Equals("Fence"))
            {
                playerMgr.IsBlockRight = true;
            }
        }
        if (name.Equals("UpArea"))
        {
            if (col.gameObject.tag.Equals("Object") || col.gameObject.tag.Equals("Fence"))
            {
                playerMgr.IsBlockUp = true;
            }
        }
        if (name.Equals("DownArea"))
        {
            if (col.gameObject.tag.Equals("Object") || col.gameObject.tag.Equals("Fence"))
            {
                playerMgr.IsBlockDown = true;
            }
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (name.Equals("LeftArea"))
        {
            if (col.gameObject.tag.Equals("Object") || col.gameObject.tag.Equals("Fence"))
            {
                playerMgr.IsBlockLeft = false;
            }
        }
        if (name.Equals("RightArea"))
        {
            if (col.gameObject.tag.Equals("Object") || col.gameObject.tag.Equals("Fence"))
            {
                playerMgr.IsBlockRight = false;
            }
        }
        if (name.Equals("UpArea"))
        {
            if (col.gameObject.tag.Equals("Object") || col.gameObject.tag.Equals("Fence"))
            {
                playerMgr.IsBlockUp = false;
            }
        }
        if (name.Equals("DownArea"))
        {
            if (col.gameObject.tag.Equals("Object") || col.gameObject.tag.Equals("Fence"))
            {
                playerMgr.IsBlockDown = false;
            }
        }
    }
}
