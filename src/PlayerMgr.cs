/*
 * Runs the player's turn on a grid: a move or attack coroutine finishes, then hands the turn to
 * every zombie through Interchange and asks SoundMgr to pick the music. A move slides the
 * transform one cell and checks for a non-fainted zombie on the landing cell (loss) or the
 * GirlFriend object (win). Otherwise it marks as tracking any zombie whose active sight piece
 * covers the player. Zombies report back through ExitZombieTurn, which counts calls against
 * zombieCount and gives the turn back when the two match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerMgr : MonoBehaviour {

    public GameObject conflictMgr;
    public AudioClip playerWalk;

    /// <summary>
    /// These blocking flags change only through the public IsBlock properties; this class only
    /// stores them.
    /// </summary>
    private bool isBlockLeft = false;
    private bool isBlockRight = false;
    private bool isBlockUp = false;
    private bool isBlockDown = false;

    public float moveSpeed = 7.0f; //이동속도
    public float moveDistance = 1.0f; //한레일의 간격

    private bool isPlayerTurn = true;

    private SpriteRenderer spriteRenderer;
    private int zombieCount;
    private int flagCount = 0;

    private Animator animator;

    private StageMgr stageMgr;
    private SoundMgr soundMgr;
    private AudioSource audioSource;
    private Transform girlFriendTr;

    private List<GameObject> traps;

    /// <summary>
    /// GirlFriend, StageMgr and SoundMgr are found by scene object name, so each must exist when
    /// the player awakes, or the chained GetComponent call throws on the null result.
    /// </summary>
    void Awake()
    {
        girlFriendTr = GameObject.Find("GirlFriend").GetComponent<Transform>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        stageMgr = GameObject.Find("StageMgr").GetComponent<StageMgr>();
        soundMgr = GameObject.Find("SoundMgr").GetComponent<SoundMgr>();
        audioSource = GetComponent<AudioSource>();

        animator = GetComponentInChildren<Animator>();
    }
    void Start()
    {   
        GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");
        // Counted at start and again each time the turn passes to the zombies; ExitZombieTurn
        // compares against this number.
        zombieCount = zombies.Length;
        
        traps = StageManager.instance.GetTraps();
    }

    public void PlayerMove(int dir)
    {
        StartCoroutine(CoPlayerMove(dir));
    }

    public void PlayerAttack()
    {
        StartCoroutine(CoPlayerAttack());
    }

    IEnumerator CoPlayerAttack()
    {
        // Waiting one frame moves the turn handoff to the frame after PlayerAttack is called.
        yield return null;

        isPlayerTurn = false;

        GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");
        flagCount = 0;
        // Resetting flagCount and recounting zombies before any Interchange call makes
        // ExitZombieTurn count against this turn's zombie set.
        zombieCount = zombies.Length;
        
        for (int i = 0; i < zombies.Length; i++)
        {
            zombies[i].GetComponent<ZombieManager>().Interchange();
        }
        soundMgr.ChangeAudio();
    }

    IEnumerator CoPlayerMove(int dir)
    {
        Transform playerTransform = transform;
        float startPos = 0.0f;
        float endPos = 0.0f;
        bool flag = false;

        //한칸씩 이동하면서 계산한다
        if (dir == (int)PlayerCtrl.Direction.Left)
        {
            startPos = playerTransform.position.x;
            endPos = startPos - moveDistance;
        }
        else if (dir == (int)PlayerCtrl.Direction.Right)
        {
            startPos = playerTransform.position.x;
            endPos = startPos + moveDistance;
        }
        else if (dir == (int)PlayerCtrl.Direction.Up)
        {
            startPos = playerTransform.position.y;
            endPos = startPos + moveDistance;
        }
        else if (dir == (int)PlayerCtrl.Direction.Down)
        {
            startPos = playerTransform.position.y;
            endPos = startPos - moveDistance;
        }

        // Rate is moveSpeed divided by the distance, so with the defaults 7 and 1, t reaches 1
        // after about 1/7 of a second. If dir is not 0 to 3 or moveDistance is 0, the distance is
        // 0, rate becomes infinite, and the loop ends after one frame without moving.
        float rate = 1.0f / Mathf.Abs(startPos - endPos) * moveSpeed;

        float t = 0.0f;

        audioSource.PlayOneShot(playerWalk);
        animator.SetBool("IsMove", true);
        
        //한칸씩 이동하면서 계산한다
        while (t < 1.0f)
        {
            // On the last frame t can pass 1, but Mathf.Lerp clamps t to 0..1. The position
            // therefore lands on endPos, which the position comparisons below rely on.
            t += Time.deltaTime * rate;
            Vector3 pos = playerTransform.position;
            if (dir == (int)PlayerCtrl.Direction.Left || dir == (int)PlayerCtrl.Direction.Right)
            {
                pos.x = Mathf.Lerp(startPos, endPos, t);
            }
            else if (dir == (int)PlayerCtrl.Direction.Up || dir == (int)PlayerCtrl.Direction.Down)
            {
                pos.y = Mathf.Lerp(startPos, endPos, t);
            }
            playerTransform.position = pos;
            yield return null;
        }

        animator.SetBool("IsMove", false);
        SetSort(transform.position.y);

        GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");

        for (int i = 0; i < zombies.Length; i++)
        {
            // A fainted zombie on the landing cell is ignored. Each non-fainted one calls
            // GameOver.
            if (zombies[i].transform.position == transform.position)
            {
                //좀비가 기절했으면 게임오버가 되지 않는다.
                if (!zombies[i].GetComponent<ZombieManager>().zombieState.isFaint)
                {
                    flag = true;
                    stageMgr.GameOver();
                }
            }
        }

        //여자친구 위치에 도착하면 게임을 클리어한다.
        if (playerTransform.position == girlFriendTr.position)
        {
            flag = true;
            stageMgr.GameWin();
        }

        // flag keeps the turn from passing to the zombies once the game is lost or won. Both
        // outcomes can set it in the same move.
        if (!flag)
        {
            flagCount = 0;
            zombieCount = zombies.Length;
            for (int i = 0; i < zombies.Length; i++)
            {
                // GetComponentsInChildren also returns the zombie's own transform. Only a child
                // named "Sight(Clone)" at the player's x and y with an enabled BoxCollider2D
                // counts, and the break stops at the first one, so tracking is set at most once
                // per zombie.
                Transform[] childs = zombies[i].GetComponentsInChildren<Transform>();

                for (int j = 0; j < childs.Length; j++)
                {
                    if (childs[j].gameObject.name.Equals("Sight(Clone)"))
                    {
                        if (transform.position.x == childs[j].position.x)
                        {
                            if (transform.position.y == childs[j].position.y && 
                                childs[j].gameObject.GetComponent<BoxCollider2D>().enabled)
                            {
                                zombies[i].GetComponentInParent<ZombieManager>().zombieState.trackX = transform.position.x;
                                zombies[i].GetComponentInParent<ZombieManager>().zombieState.trackY = transform.position.y;

                                zombies[i].GetComponentInParent<ZombieManager>().zombieState.isTracking = true;
                                zombies[i].GetComponentInParent<ZombieManager>().SetExMark(true);
                                break;
                            }
                        }
                    }
                }

                zombies[i].GetComponent<ZombieManager>().Interchange();
            }
            // ChangeAudio runs after every spotted zombie has isTracking set, because it picks the
            // music by reading those flags.
            soundMgr.ChangeAudio();
        }
    }
    
    //플레이어 차례인지 판별한다
    public bool IsPlayerTurn {
        get { return isPlayerTurn; }
        set { isPlayerTurn = value; }
    }

    //마지막 좀비가 턴이 끝나면 플레이어의 턴으로 넘어가도록 설정한다
    public void ExitZombieTurn(GameObject obj)
    {
        // This counts calls, not distinct zombies, so a zombie that reports twice in one turn
        // counts twice. With zombieCount 3, the third call sets flagCount to 3, resets it to 0 and
        // gives the turn back.
        flagCount++;

        //충돌로 인해 추가된 좀비들은 연쇄충돌이 일어나지 않도록 한다
        if (!obj.GetComponent<ZombieManager>().zombieState.isConflict)
        {
            conflictMgr.GetComponent<ConflictMgr>().SetConflict(obj);
        }
        
        if (flagCount == zombieCount)
        {
            flagCount = 0;
            isPlayerTurn = true;
        }
    }

    public bool IsBlockLeft
    {
        set { isBlockLeft = value; }
        get { return isBlockLeft; }
    }
    
    public bool IsBlockRight
    {
        set { isBlockRight = value; }
        get { return isBlockRight; }
    }

    public bool IsBlockUp
    {
        set { isBlockUp = value; }
        get { return isBlockUp; }
    }

    public bool IsBlockDown
    {
        set { isBlockDown = value; }
        get { return isBlockDown; }
    }

    IEnumerator CoLoadNextStage()
    {
        yield return new WaitForSeconds(1);
        
        // A missing "curStage" key reads as 0, so the first load goes to Stage1. Before each load,
        // the current scene name is added to GameManager.loadedSceneList.
        int level = PlayerPrefs.GetInt("curStage");
        level++;

        // The value after stage 4 sends play to Stage2 and stores 2 as the current stage.
        if (level == 5)
        {
            PlayerPrefs.SetInt("curStage", 2);
            GameManager.loadedSceneList.Add(Application.loadedLevelName);
            Application.LoadLevel("Stage2");
        }
        else
        {
            PlayerPrefs.SetInt("curStage", level);
            GameManager.loadedSceneList.Add(Application.loadedLevelName);
            Application.LoadLevel("Stage" + level);
        }
    }

    public void SetSort(float y)
    {
        // The cast truncates toward zero, so y 3.7 picks "Level7" and y -0.5 picks "Level10";
        // lower rows get higher-numbered layer names. A y of 10 or more, or of -1 or less, leaves
        // the layer unchanged.
        switch ((int)y)
        {
            case 0:
                spriteRenderer.sortingLayerName = "Level10";
                break;
            case 1:
                spriteRenderer.sortingLayerName = "Level9";
                break;
            case 2:
                spriteRenderer.sortingLayerName = "Level8";
                break;
            case 3:
                spriteRenderer.sortingLayerName = "Level7";
                break;
            case 4:
                spriteRenderer.sortingLayerName = "Level6";
                break;
            case 5:
                spriteRenderer.sortingLayerName = "Level5";
                break;
            case 6:
                spriteRenderer.sortingLayerName = "Level4";
                break;
            case 7:
                spriteRenderer.sortingLayerName = "Level3";
                break;
            case 8:
                spriteRenderer.sortingLayerName = "Level2";
                break;
            case 9:
                spriteRenderer.sortingLayerName = "Level1";
                break;
        }
    }
}
