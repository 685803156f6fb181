/*
 * Acts as a one-shot hidden-content trigger: the first time the player enters its collider, it
 * spawns the stage's hidden entries that carry this trigger's set number. Entries typed
 * "hidden_brokenObject" change an existing obstacle at that spot or spawn a new broken object.
 * Every other entry spawns and registers a zombie.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class TriggerManager : MonoBehaviour
{
    public GameObject zombie;
    public GameObject brokenObject;

    /// <summary>
    /// Assigned through SetTrigger. If it is never called, it stays 0 and matches hidden entries of
    /// set 0.
    /// </summary>
    int setNum;
    /// <summary>
    /// Latches after the first player entry, so later entries of the player spawn nothing.
    /// </summary>
    bool isTriggered;

    string[] tempStrings;
    GameObject tempGameObject;
    tk2dSpriteAnimator tempTkAnimator;
    tk2dSprite[] tempTkSprites;
    BoxCollider2D[] tempCollider;

    StringBuilder sb;
    List<GameObject> obstacleList;

    void Start()
    {
        sb = new StringBuilder();
    }
    /// <summary>
    /// Scans every hidden entry, so all entries sharing setNum spawn on that single entry.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (!isTriggered && col.gameObject.CompareTag("Player"))
        {
            isTriggered = true;
            List<StageManager.ZombieData> zombiedata = StageManager.instance.stageData._hiddens;

            for (int i = 0; i < zombiedata.Count; i++)
            {
                if (setNum == zombiedata[i]._set)
                {
                    if (zombiedata[i]._type.Equals("hidden_brokenObject"))
                    {
                        SetBrokenObject(zombiedata[i]);
                    }
                    else
                    {
                        SetZombie(zombiedata[i]);
                    }
                }
            }
        }
    }

    public void SetTrigger(int num)
    {
        setNum = num;
    }

    /// <summary>
    /// 이미 해당좌표가 깨진 오브젝트인지 판단해서 깨진 오브젝트가없으면 생성해주고
    /// 있으면 끈다
    /// 실행시 한번만 불러옴(깨져야할 오브젝트는 잠복 오브젝트가 하나기때문)
    /// </summary>
    /// <param name="zombieData"></param>
    void SetBrokenObject(StageManager.ZombieData zombieData)
    {
        tempStrings = zombieData._position.Split(',');

        float x = float.Parse(tempStrings[0]);
        float y = float.Parse(tempStrings[1]);


        obstacleList = StageManager.instance.GetObstacles();

        // Obstacles must match the parsed x and y exactly. The first match gets the
        // "animation_{ep}_bg" library on its parent's animator, and the first BoxCollider2D below
        // it is disabled so the spot no longer blocks.
        for (int j = 0; j < obstacleList.Count; j++)
        {
            if(obstacleList[j].transform.position.x == x &&
                obstacleList[j].transform.position.y == y)
            {
                tempTkAnimator = obstacleList[j].transform.parent.gameObject.GetComponentInChildren<tk2dSpriteAnimator>();

                sb.Remove(0, sb.Length);
                sb.AppendFormat("animation_{0}_bg", zombieData._ep);

                tempTkAnimator.Library = TkAnimationManager.instance.GetTk2dSpriteAnimation(sb.ToString());
                tempTkAnimator.Play(zombieData._clip);

                if (!zombieData._isAnim)
                {
                    tempTkAnimator.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Single;
                }

                if (zombieData._direction.Equals("right"))
                {
                    tempTkAnimator.gameObject.transform.localScale = new Vector3(-1, 1, 1);
                }

                obstacleList[j].GetComponentInChildren<BoxCollider2D>().enabled = false;
                return;
            }
        }

        // When no obstacle sits at the position, a new broken object is created there with the
        // same animation setup, a depth order, and all of its colliders disabled.
        tempGameObject = Instantiate(brokenObject, new Vector3(x, y), transform.rotation) as GameObject;
        tempTkAnimator = tempGameObject.GetComponentInChildren<tk2dSpriteAnimator>();

        sb.Remove(0, sb.Length);
        sb.AppendFormat("animation_{0}_bg", zombieData._ep);

        tempTkAnimator.Library = TkAnimationManager.instance.GetTk2dSpriteAnimation(sb.ToString());        
        tempTkAnimator.Play(zombieData._clip);

        if (!zombieData._isAnim)
        {
            tempTkAnimator.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Single;
        }

        if (zombieData._direction.Equals("right"))
        {
            tempTkAnimator.gameObject.transform.localScale = new Vector3(-1, 1, 1);
        }

        SetSortingLayer(tempGameObject);

        tempCollider = tempGameObject.GetComponentsInChildren<BoxCollider2D>();

        for(int i = 0; i < tempCollider.Length; i++)
        {
            tempCollider[i].enabled = false;
        }
    }
    /// <summary>
    /// Position strings are "x,y". The zombie is added to the stage's zombie list and the player's
    /// zombie count before SetZombieState configures it from the entry.
    /// </summary>
    void SetZombie(StageManager.ZombieData zombieData)
    {
        tempStrings = zombieData._position.Split(',');

        float x = float.Parse(tempStrings[0]);
        float y = float.Parse(tempStrings[1]);

        tempGameObject = Instantiate(zombie, new Vector3(x, y), transform.rotation) as GameObject;
        StageManager.instance.AddZombies(tempGameObject);

        PlayerManager.instance.zombieCount++;

        tempGameObject.GetComponent<ZombieManager>().SetZombieState(zombieData);
    }

    /// <summary>
    /// Orders each sprite by height: the truncated y is subtracted from 20, so y 3 gives 17, y 2.7
    /// gives 18 and y -2 gives 22. Lower objects get higher orders and draw over higher ones.
    /// </summary>
    public void SetSortingLayer(GameObject obj)
    {
        tempTkSprites = obj.GetComponentsInChildren<tk2dSprite>();
        for(int i = 0; i < tempTkSprites.Length; i++)
        {
            tempTkSprites[i].SortingOrder = 20 - (int)obj.transform.position.y;
        }
    }
}
