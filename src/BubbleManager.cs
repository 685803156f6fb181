/*
 * Shows up to three speech bubbles at once, each a fixed slot with its own profile image,
 * background, text and Animator. BubblePop claims the first free slot, and that slot's ShowBubble
 * method looks up the row for the given art key in the bubble table, picks one of the row's text
 * columns at random and resolves it through the localised text table. It then starts a coroutine
 * that raises the Animator's IsBubbleIn flag a frame later. A slot stays claimed until its
 * IsBubbleIn1False, IsBubbleIn2False or IsBubbleIn3False method is called from outside, which
 * lowers the flag and frees it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class BubbleManager : MonoBehaviour {

    public static BubbleManager instance;

    public RectTransform bubble1;
    public Image profileImage1;
    public Image backgroundImage1;
    public Text bubbleText1;

    public RectTransform bubble2;
    public Image profileImage2;
    public Image backgroundImage2;
    public Text bubbleText2;

    public RectTransform bubble3;
    public Image profileImage3;
    public Image backgroundImage3;
    public Text bubbleText3;

    public Animation anim1;
    public Animator animator1;
    public Animation anim2;
    public Animator animator2;
    public Animation anim3;
    public Animator animator3;
    public AnimationClip bubbleInClip;
    public AnimationClip bubbleOutClip;

    /// <summary>
    /// Slot busy flags, set by BubblePop before a slot is filled and cleared only by the matching
    /// IsBubbleIn1False, IsBubbleIn2False or IsBubbleIn3False.
    /// </summary>
    bool isUse1;
    bool isUse2;
    bool isUse3;

    /// <summary>
    /// Indexed in parallel with the bubble table: a row's profile sprite is the entry at the same
    /// index as that row, so both must keep the same order.
    /// </summary>
    public Sprite[] profileSprites;
    List<Hashtable> bubbleHashTable;
    List<Hashtable> localTextHashTable;
    /// <summary>
    /// Scratch state overwritten by each ShowBubble call, whichever slot it fills; the
    /// StringBuilder is reused to build column keys.
    /// </summary>
    Hashtable tempHashTable;
    int textCount;
    int textNum;
    int localTextId;
    string tempString;
    StringBuilder sb;

    Color bubbleColor1;
    Color bubbleColor2;
    Color bubbleColor3;

    Vector3 savePos1;
    Vector3 savePos2;
    Vector3 savePos3;
    Vector3 tempPos1;
    Vector3 tempPos2;
    Vector3 tempPos3;

	void Start () {
        bubbleColor1 = new Color(1, 1, 1, 1);
        bubbleColor2 = new Color(1, 1, 1, 1);
        bubbleColor3 = new Color(1, 1, 1, 1);
        // instance is assigned in Start rather than Awake, so it is null to any caller that runs
        // before this component's first frame.
        instance = this;
        // Both lists are shared with DataContainer rather than copied, so they must already be
        // loaded when this component starts.
        bubbleHashTable = DataContainer.bubbleDataInfoTableList;
        localTextHashTable = DataContainer.localTextDataInfoTableList;
        sb = new StringBuilder();
    }

    /// <summary>
    /// Slots are tried in the order 1, 2, 3, and a request made while all three are claimed is
    /// dropped without queueing. Example: with slot 1 busy, the bubble goes to slot 2 even if slot
    /// 3 is also free.
    /// </summary>
    public void BubblePop(string artKey)
    {
        if(!isUse1)
        {
            isUse1 = true;
            ShowBubble1(artKey);
        }
        else if(!isUse2)
        {
            isUse2 = true;
            ShowBubble2(artKey);
        }
        else if(!isUse3)
        {
            isUse3 = true;
            ShowBubble3(artKey);
        }
        else
        {
            return;
        }
    }

    void ShowBubble1(string artKey)
    {
        // bubbleColor1 is only ever set to opaque white, so this resets the slot's graphics to
        // full visibility before the new content is shown.
        profileImage1.color = bubbleColor1;
        backgroundImage1.color = bubbleColor1;
        bubbleText1.color = bubbleColor1;

        // Linear search for the first row whose art_key equals artKey; the loop index doubles as
        // the sprite index.
        for(int i = 0; i < bubbleHashTable.Count; i ++)
        {
            if(bubbleHashTable[i]["art_key"].Equals(artKey))
            {
                tempHashTable = bubbleHashTable[i];
                profileImage1.sprite = profileSprites[i];
                break;
            }
        }
        // text1 is always treated as present. The first column from text2 to text8 holding "-1"
        // ends the list, and later columns are not read. Example: text2 and text3 hold ids and
        // text4 holds "-1", so textCount is 3.
        textCount = 0;
        if(tempHashTable["text2"].Equals("-1"))
        {
            textCount = 1;
        }
        else if(tempHashTable["text3"].Equals("-1"))
        {
            textCount = 2;
        }
        else if(tempHashTable["text4"].Equals("-1"))
        {
            textCount = 3;
        }
        else if(tempHashTable["text5"].Equals("-1"))
        {
            textCount = 4;
        }
        else if(tempHashTable["text6"].Equals("-1"))
        {
            textCount = 5;
        }
        else if(tempHashTable["text7"].Equals("-1"))
        {
            textCount = 6;
        }
        else if(tempHashTable["text8"].Equals("-1"))
        {
            textCount = 7;
        }
        else
        {
            textCount = 8;
        }
        // The integer form of Random.Range excludes its upper bound, so with textCount 3 this
        // picks 1, 2 or 3 with equal chance.
        textNum = Random.Range(1, textCount + 1);
        // Empties the shared builder first; without this the key would accumulate across calls,
        // such as "text2text1".
        sb.Remove(0, sb.Length);
        tempString = sb.AppendFormat("text{0}", textNum).ToString();
        // The chosen column holds a number as text and is used directly as a list index into the
        // localised text table, so that table's row order must match these numbers. Non-numeric
        // text makes int.Parse throw.
        localTextId = int.Parse((string)tempHashTable[tempString]);
        tempString = (string)localTextHashTable[localTextId]["bubble"];
        bubbleText1.text = tempString;

        StartCoroutine(CoBubbleIn1());
    }

    /// <summary>
    /// Same lookup and random pick as ShowBubble1, written into slot 2's graphics.
    /// </summary>
    void ShowBubble2(string artKey)
    {
        profileImage2.color = bubbleColor2;
        backgroundImage2.color = bubbleColor2;
        bubbleText2.color = bubbleColor2;

        for (int i = 0; i < bubbleHashTable.Count; i++)
        {
            if (bubbleHashTable[i]["art_key"].Equals(artKey))
            {
                tempHashTable = bubbleHashTable[i];
                profileImage2.sprite = profileSprites[i];
                break;
            }
        }
        textCount = 0;
        if(tempHashTable["text2"].Equals("-1"))
        {
            textCount = 1;
        }
        else if(tempHashTable["text3"].Equals("-1"))
        {
            textCount = 2;
        }
        else if(tempHashTable["text4"].Equals("-1"))
        {
            textCount = 3;
        }
        else if(tempHashTable["text5"].Equals("-1"))
        {
            textCount = 4;
        }
        else if(tempHashTable["text6"].Equals("-1"))
        {
            textCount = 5;
        }
        else if(tempHashTable["text7"].Equals("-1"))
        {
            textCount = 6;
        }
        else if(tempHashTable["text8"].Equals("-1"))
        {
            textCount = 7;
        }
        else
        {
            textCount = 8;
        }
        textNum = Random.Range(1, textCount + 1);
        sb.Remove(0, sb.Length);
        tempString = sb.AppendFormat("text{0}", textNum).ToString();
        localTextId = int.Parse((string)tempHashTable[tempString]);
        tempString = (string)localTextHashTable[localTextId]["bubble"];
        bubbleText2.text = tempString;

        StartCoroutine(CoBubbleIn2());
    }

    /// <summary>
    /// Same lookup and random pick as ShowBubble1, written into slot 3's graphics.
    /// </summary>
    void ShowBubble3(string artKey)
    {
        profileImage3.color = bubbleColor3;
        backgroundImage3.color = bubbleColor3;
        bubbleText3.color = bubbleColor3;

        for(int i = 0; i < bubbleHashTable.Count; i ++)
        {
            if(bubbleHashTable[i]["art_key"].Equals(artKey))
            {
                tempHashTable = bubbleHashTable[i];
                profileImage3.sprite = profileSprites[i];
                break;
            }
        }

        textCount = 0;
        if(tempHashTable["text2"].Equals("-1"))
        {
            textCount = 1;
        }
        else if(tempHashTable["text3"].Equals("-1"))
        {
            textCount = 2;
        }
        else if(tempHashTable["text4"].Equals("-1"))
        {
            textCount = 3;
        }
        else if(tempHashTable["text5"].Equals("-1"))
        {
            textCount = 4;
        }
        else if(tempHashTable["text6"].Equals("-1"))
        {
            textCount = 5;
        }
        else if(tempHashTable["text7"].Equals("-1"))
        {
            textCount = 6;
        }
        else if(tempHashTable["text8"].Equals("-1"))
        {
            textCount = 7;
        }
        else
        {
            textCount = 8;
        }
        textNum = Random.Range(1, textCount + 1);
        sb.Remove(0, sb.Length);
        tempString = sb.AppendFormat("text{0}", textNum).ToString();
        localTextId = int.Parse((string)tempHashTable[tempString]);
        tempString = (string)localTextHashTable[localTextId]["bubble"];
        bubbleText3.text = tempString;

        StartCoroutine(CoBubbleIn3());
    }

    /// <summary>
    /// Raises IsBubbleIn one frame after ShowBubble1 has assigned the sprite and text, and resets
    /// the slot colour to opaque white.
    /// </summary>
    IEnumerator CoBubbleIn1()
    {
        yield return null;
        bubbleColor1 = new Color(1, 1, 1, 1);
        animator1.SetBool("IsBubbleIn", true);
    }

    IEnumerator CoBubbleIn2()
    {
        yield return null;
        bubbleColor2 = new Color(1, 1, 1, 1);
        animator2.SetBool("IsBubbleIn", true);
    }

    IEnumerator CoBubbleIn3()
    {
        yield return null;
        bubbleColor3 = new Color(1, 1, 1, 1);
        animator3.SetBool("IsBubbleIn", true);
    }

    /// <summary>
    /// Releases slot 1 by lowering the Animator flag and clearing isUse1 so BubblePop can claim it
    /// again. The text and sprite are left in place until the next ShowBubble1 overwrites them.
    /// </summary>
    public void IsBubbleIn1False()
    {
        animator1.SetBool("IsBubbleIn", false);
        isUse1 = false;
        bubbleColor1 = new Color(1, 1, 1, 1);
    }

    public void IsBubbleIn2False()
    {
        animator2.SetBool("IsBubbleIn", false);
        isUse2 = false;
        bubbleColor2 = new Color(1, 1, 1, 1);
    }

    public void IsBubbleIn3False()
    {
        animator3.SetBool("IsBubbleIn", false);
        isUse3 = false;
        bubbleColor3 = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// Clears the static handle when this object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
    }
}
