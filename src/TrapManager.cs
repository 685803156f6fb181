/*
 * Runs one grid-stage hazard per component: timed electric traps, traps tied to a floor button,
 * turret-style range traps that fire bullets, plus the buttons and fences that configure them.
 * SetTrapState builds the per-object TrapState from stage data and must run before Start, which
 * links set traps to the button sharing their _set number. Each later Interchange call advances
 * one step for that object's type. The steps read exact grid positions of the player and zombies
 * to end the game or stun zombies, and they drive particle effects, sounds and tile tint.
 * LoadSaveData overwrites the counters and refreshes visuals from a checkpoint.
 */
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrapManager : MonoBehaviour
{
    /// <summary>
    /// Every trap assigns itself in Start, so this static ends up holding whichever TrapManager
    /// started last, not a particular trap.
    /// </summary>
    public static TrapManager instance;

    /// <summary>
    /// A struct held in a field, so the trapState._x assignments below change this component's own
    /// copy in place.
    /// </summary>
    public TrapState trapState;
    /// <summary>
    /// SetTrapState picks the value from the data's type string, and from _set (-1 gives the
    /// standalone form, 0 or more the button-linked Set form).
    /// </summary>
    public enum EnumType
    {
        Trap, TrapSet, TrapFence, Button, Swamp, Range, RangeSet, RangeButton
    };

    public tk2dSpriteAnimator trapEffectAnimator;
    public GameObject bullet;
    public AudioClip fireSound;
    public AudioClip readySound;
    public AudioClip elecReadyClip;
    public AudioClip elecOnClip;

    public AudioSource elecAudioSource;

    /// <summary>
    /// Scratch references reused by every bullet spawn. Only the most recent bullet is kept.
    /// </summary>
    GameObject bulletClone;
    GameObject bulletChild;
    SpriteRenderer spriteRenderer;

    tk2dSpriteAnimator tkAnimator;
    GameObject player;
    Animator animator;
    /// <summary>
    /// The button this trap listens to, found in Start only for TrapSet and RangeSet. It stays null
    /// for every other type and for a set with no matching button.
    /// </summary>
    TrapManager buttonTrapManager;

    List<ZombieManager> zombieManagers;
    MovableManager[] movableManagers;

    string[] tempStrings;

    GameObject tempGameObject;

    /// <summary>
    /// Computed once in SetTrapState from the range direction and copied onto every bullet's sprite
    /// child.
    /// </summary>
    Vector3 bulletRotate;
    Vector3 bulletScale;

    AudioSource audioSource;

    /// <summary>
    /// Countdown of closed steps before a timed or range trap turns on. It starts at _closeTurn,
    /// and a value of 1 means the next step switches on, which is when the ready cue plays.
    /// </summary>
    public int trapCount;

    public ParticleSystem fxTrapReady;
    public ParticleSystem fxTrapOn;
    public ParticleSystem fxTrapHit;

    /// <summary>
    /// GetPlayer, movableManagers and GetZombieManagers are read here, so the stage and player
    /// managers must already hold their lists when this runs.
    /// </summary>
    void Start()
    {
        instance = this;

        player = StageManager.instance.GetPlayer();
        movableManagers = PlayerManager.instance.movableManagers;
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        zombieManagers = StageManager.instance.GetZombieManagers();
        //check trap work
        if (trapState._type == EnumType.TrapSet)
        {
            // Scans all stage traps and takes the first Button whose _set equals this trap's _set.
            for (int i = 0; i < StageManager.instance.GetTraps().Count; i++)
            {
                if (StageManager.instance.GetTraps()[i].GetComponent<TrapManager>().trapState._type == EnumType.Button
                    && StageManager.instance.GetTraps()[i].GetComponent<TrapManager>().trapState._set == trapState._set)
                {
                    buttonTrapManager = StageManager.instance.GetTraps()[i].GetComponent<TrapManager>();

                    // A zombie already standing exactly on the button at load switches the trap on
                    // immediately, with its on effect and sound.
                    for (int j = 0; j < zombieManagers.Count; j++)
                    {
                        if (buttonTrapManager.transform.position.x == zombieManagers[j].transform.position.x
                            && buttonTrapManager.transform.position.y == zombieManagers[j].transform.position.y)
                        {
                            trapState._isTrapOn = true;
                            fxTrapOn.Play();
                            fxTrapReady.Stop();
                            fxTrapHit.Stop();

                            TrapClipControl(TrapClipType.On);
                            break;
                        }
                    }
                    // Ends the outer search after the first matching button, whether or not a
                    // zombie was found on it.
                    break;
                }
            }
        }
        else if (trapState._type == EnumType.RangeSet)
        {
            // Range sets link to the first RangeButton with the same _set from the separate
            // range-trap list.
            for (int i = 0; i < StageManager.instance.GetRangeTrapManagers().Count; i++)
            {
                if (StageManager.instance.GetRangeTrapManagers()[i].trapState._type == EnumType.RangeButton
                    && StageManager.instance.GetRangeTrapManagers()[i].trapState._set == trapState._set)
                {
                    buttonTrapManager = StageManager.instance.GetRangeTrapManagers()[i];
                    break;
                }
            }
        }
    }

    /// <summary>
    /// One step of this object. Fences and buttons do nothing here, because buttons only change
    /// through their trigger callbacks.
    /// </summary>
    public void Interchange()
    {
        switch (trapState._type)
        {
            case EnumType.Trap:
                StartCoroutine(CoTrapWork());
                break;
            case EnumType.TrapSet:
                TrapButtonCheck();
                break;
            case EnumType.TrapFence:
                break;
            case EnumType.Button:
                break;
            case EnumType.Swamp:
                StartCoroutine(CoTrapSwampCheck());
                break;
            case EnumType.Range:
                FireRange();
                break;
            case EnumType.RangeSet:
                RangeTrapButtonCheck();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Advances a range trap one step. Trace with closeTurn 2 and openTurn 1: in step 1 the count
    /// drops 2→1 and _curTurn becomes 1. In step 2 the count of 1 plays the ready animation and
    /// sound, the count drops to 0, _curTurn reaches 2 and the trap opens. In step 3 the count of 0
    /// plays idle, a bullet fires, _curTurn 1 meets openTurn, so the trap closes and the count is
    /// reset to 2.
    /// </summary>
    void FireRange()
    {
        if (trapCount > 0)
        {
            if (trapCount == 1)
            {
                switch (trapState._direction)
                {
                    case "up":
                        tkAnimator.Play("range_ready_up");
                        break;

                    case "down":
                        tkAnimator.Play("range_ready_down");
                        break;

                    default:
                        tkAnimator.Play("range_ready_right");
                        break;
                }
                StartCoroutine(CoPlayOneShot(readySound, 0));
            }
        }
        else
        {
            switch (trapState._direction)
            {
                case "up":
                    tkAnimator.Play("range_idle_up");
                    break;

                case "down":
                    tkAnimator.Play("range_idle_down");
                    break;

                default:
                    tkAnimator.Play("range_idle_right");
                    break;
            }
        }

        if (trapState._isRangeOn == false)//닫힌상태
        {
            // In the closed state the player's move call is made here, while in the open state it
            // is not.
            trapCount--;
            trapState._curTurn += 1;

            if (trapState._curTurn >= trapState._closeTurn)
            {
                trapState._isRangeOn = true;
                trapState._curTurn = 0;
            }
            PlayerManager.instance.PlayerMoveInRangeTrapStage();
        }
        else if (trapState._isRangeOn)//열린상태
        {
            // The bullet is spawned at the trap and its sprite child gets the direction's rotation
            // and mirror before FireBullet is given the direction.
            bulletClone = Instantiate(bullet, transform.position, transform.rotation) as GameObject;
            bulletChild = bulletClone.GetComponentInChildren<tk2dSprite>().gameObject;
            bulletChild.transform.eulerAngles = bulletRotate;
            bulletChild.transform.localScale = bulletScale;

            bulletChild.GetComponent<BulletState>().FireBullet(trapState._direction, false);
            StartCoroutine(CoPlayOneShot(fireSound, 0));

            trapState._curTurn += 1;
            if (trapState._curTurn >= trapState._openTurn)
            {
                trapState._isRangeOn = false;
                trapState._curTurn = 0;
                // Refilling the countdown restarts the closed phase, so the ready cue fires again
                // when it reaches 1.
                trapCount = trapState._closeTurn;
            }
            else
            {
                // More open steps remain, so the ready pose and sound mark that the next step
                // fires too.
                switch (trapState._direction)
                {
                    case "up":
                        tkAnimator.Play("range_ready_up");
                        break;

                    case "down":
                        tkAnimator.Play("range_ready_down");
                        break;

                    default:
                        tkAnimator.Play("range_ready_right");
                        break;
                }
                StartCoroutine(CoPlayOneShot(readySound, 0));
            }
        }
    }
    /// <summary>
    /// Advances a timed trap one step, with the position checks running one frame after Interchange
    /// starts it. Trace with closeTurn 2 and openTurn 1: in step 1 _curTurn is 1 and the count
    /// drops to 1, which shows the ready cue. In step 2 _curTurn equals 2, so the trap turns on and
    /// kills a player already on the tile. In step 3 a player on the tile dies; otherwise _curTurn
    /// 1 equals openTurn, so the trap turns off and the count goes back to 2.
    /// </summary>
    IEnumerator CoTrapWork()
    {
        yield return null;
        trapState._curTurn += 1;//trap켜지거나 off될때마다++

        //trap작동중 밟으면 gameover
        if (player.transform.position.x == transform.position.x && player.transform.position.y == transform.position.y && trapState._isTrapOn)
        {
            fxTrapOn.Stop();
            fxTrapReady.Stop();
            fxTrapHit.Play();

            TrapClipControl(TrapClipType.On);

            player.GetComponent<PlayerManager>().IsPlayerTurn = false;
            StageManager.instance.GameOver(StageManager.DieType.Elec);
        }
        //작동중 체크
        else if (trapState._isTrapOn)
        {
            // Uses exact equality, so a _curTurn already past _openTurn (for example from loaded
            // data) never switches the trap off.
            if (trapState._curTurn == trapState._openTurn)
            {
                trapState._isTrapOn = false;
                trapState._curTurn = 0;

                fxTrapOn.Stop();
                fxTrapOn.Clear();
                fxTrapReady.Stop();
                fxTrapReady.Clear();
                fxTrapHit.Stop();
                fxTrapHit.Clear();

                TrapClipControl(TrapClipType.Stop);
                trapCount = trapState._closeTurn;
            }
        }

        //설치 준비
        else if (!trapState._isTrapOn)
        {
            // The count only moves while the trap is off, and it is not tied to _curTurn except
            // through their shared start values.
            trapCount--;

            if (trapState._curTurn == trapState._closeTurn)
            {
                trapState._isTrapOn = true;
                trapState._curTurn = 0;

                fxTrapOn.Play();
                fxTrapReady.Stop();
                fxTrapHit.Stop();

                TrapClipControl(TrapClipType.On);
                //trap on될때, 밟고있는지 체크
                if (player.transform.position.x == transform.position.x && player.transform.position.y == transform.position.y)
                {
                    player.GetComponent<PlayerManager>().IsPlayerTurn = false;

                    fxTrapOn.Stop();
                    fxTrapReady.Stop();
                    fxTrapHit.Play();

                    StageManager.instance.GameOver(StageManager.DieType.Elec);
                }
            }
        }

        // Runs after every branch, so the ready cue appears on the step where the count reaches
        // exactly 1.
        if (trapCount > 0)
        {
            if (trapCount == 1)
            {
                fxTrapOn.Stop();
                fxTrapReady.Play();
                fxTrapHit.Stop();

                TrapClipControl(TrapClipType.Ready);
            }
        }
    }
    /// <summary>
    /// Mirrors the linked button each step: the trap is on exactly while the button reports
    /// pressed. Then, while the trap is on, it ends the game if the player shares its tile.
    /// </summary>
    void TrapButtonCheck()
    {
        if (buttonTrapManager.GetTrapState()._isButtonOn)
        {
            trapState._isTrapOn = true;
            fxTrapOn.Play();
            fxTrapReady.Stop();
            fxTrapHit.Stop();

            TrapClipControl(TrapClipType.On);
        }
        else
        {
            trapState._isTrapOn = false;
            fxTrapOn.Stop();
            fxTrapReady.Stop();
            fxTrapHit.Stop();

            TrapClipControl(TrapClipType.Stop);
        }
        if (player.transform.position.x == transform.position.x && player.transform.position.y == transform.position.y && trapState._isTrapOn)
        {
            TrapClipControl(TrapClipType.On);
            fxTrapOn.Stop();
            fxTrapReady.Stop();
            fxTrapHit.Play();

            player.GetComponent<PlayerManager>().IsPlayerTurn = false;

            StageManager.instance.GameOver(StageManager.DieType.Elec);
        }
        // No break here, so every zombie standing on the active tile gets SetSturnByTrap and
        // replays the hit effect.
        for (int i = 0; i < zombieManagers.Count; i++)
        {

            if (zombieManagers[i].transform.position.x == transform.position.x &&
                zombieManagers[i].transform.position.y == transform.position.y && trapState._isTrapOn)
            {
                fxTrapOn.Stop();
                fxTrapReady.Stop();
                fxTrapHit.Play();

                TrapClipControl(TrapClipType.On);

                zombieManagers[i].SetSturnByTrap();
            }
        }
    }
    /// <summary>
    /// Fires one bullet for each step the linked button is pressed, passing false as FireBullet's
    /// second argument. When the button is released, it calls the player's range-trap move instead.
    /// </summary>
    void RangeTrapButtonCheck()
    {
        if (buttonTrapManager.GetTrapState()._isButtonOn)
        {
            trapState._isTrapOn = true;
            bulletClone = Instantiate(bullet, transform.position, transform.rotation) as GameObject;
            bulletChild = bulletClone.GetComponentInChildren<tk2dSprite>().gameObject;
            bulletChild.transform.eulerAngles = bulletRotate;
            bulletChild.transform.localScale = bulletScale;

            bulletChild.GetComponent<BulletState>().FireBullet(trapState._direction, false);
            StartCoroutine(CoPlayOneShot(fireSound, 0));
        }
        else
        {
            trapState._isTrapOn = false;
            PlayerManager.instance.PlayerMoveInRangeTrapStage();
        }
    }
    /// <summary>
    /// Fires only when the button is both pressed and has a zombie on it, passing true to
    /// FireBullet. Otherwise it calls DestroyArrow on the player manager.
    /// </summary>
    public void RangeTrapButtonCheckInZombie()//zombie manager에서 call, 좀비가 이동후 확인
    {
        if (buttonTrapManager.GetTrapState()._isButtonOn && buttonTrapManager.GetTrapState()._isButtonInZombie)
        {
            trapState._isTrapOn = true;
            bulletClone = Instantiate(bullet, transform.position, transform.rotation) as GameObject;
            bulletChild = bulletClone.GetComponentInChildren<tk2dSprite>().gameObject;
            bulletChild.transform.eulerAngles = bulletRotate;
            bulletChild.transform.localScale = bulletScale;

            bulletChild.GetComponent<BulletState>().FireBullet(trapState._direction, true);
            StartCoroutine(CoPlayOneShot(fireSound, 0));
        }
        else
        {
            trapState._isTrapOn = false;
            PlayerManager.instance.DestroyArrow();
        }
    }
    IEnumerator CoTrapSwampCheck()
    {
        yield return null;
        if (player.transform.position == transform.position)
        {
        }
    }

    /// <summary>
    /// Rebuilds the state from scratch, so any earlier counters and flags are dropped. The trap
    /// type gets its turns and returns early. The other types also get their animation library,
    /// clip and turns.
    /// </summary>
    public void SetTrapState(StageManager.TrapData trapData)
    {
        trapState = new TrapState();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        tkAnimator = GetComponentInChildren<tk2dSpriteAnimator>();

        switch (trapData._type)
        {
            case "trap":
                // A _set below -1 matches neither branch, so _type keeps the default of a new
                // struct, which is Trap.
                if (trapData._set == -1)
                {
                    trapState._type = EnumType.Trap;
                }
                else if (trapData._set >= 0)
                {
                    trapState._type = EnumType.TrapSet;
                }

                // _turn is "close,open", so "3,2" gives _closeTurn 3, trapCount 3 and _openTurn 2.
                // A missing second value makes tempStrings[1] throw.
                tempStrings = trapData._turn.Split(',');

                trapState._closeTurn = int.Parse(tempStrings[0]);
                trapCount = trapState._closeTurn;//초기 count세팅
                trapState._openTurn = int.Parse(tempStrings[1]);
                trapState._set = trapData._set;
                // This return skips the library and clip setup below, so timed traps keep whatever
                // animation their prefab already has.
                return;

            case "trapfence":
                trapState._type = EnumType.TrapFence;
                break;

            case "swamp":
                trapState._type = EnumType.Swamp;
                break;

            case "trap_button":
                trapState._type = EnumType.Button;
                break;

            case "range":
                if (trapData._set == -1)
                {
                    trapState._type = EnumType.Range;
                }
                else if (trapData._set >= 0)
                {
                    trapState._type = EnumType.RangeSet;
                }
                trapState._direction = trapData._direction;

                // The sprite art faces left. Right mirrors the trap sprite and the bullet on x,
                // while up and down rotate the bullet by -90 and 90 degrees around z.
                tempGameObject = tkAnimator.gameObject;
                switch (trapState._direction)
                {
                    case "left":
                        bulletRotate = new Vector3(0, 0, 0);
                        bulletScale = new Vector3(1, 1, 1);
                        break;
                    case "right":
                        tempGameObject.transform.localScale = new Vector3(-1, 1, 1);
                        bulletScale = new Vector3(-1, 1, 1);
                        break;
                    case "up":
                        bulletRotate = new Vector3(0, 0, -90);
                        bulletScale = new Vector3(1, 1, 1);
                        break;
                    case "down":
                        bulletRotate = new Vector3(0, 0, 90);
                        bulletScale = new Vector3(1, 1, 1);
                        break;
                }
                break;

            case "range_button":
                trapState._type = EnumType.RangeButton;
                break;

            default:
                break;
        }
        // The library name comes from the episode value, for example _ep 2 gives
        // "animation_2_object".
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("animation_{0}_object", trapData._ep);

        tkAnimator.Library = TkAnimationManager.instance.GetTk2dSpriteAnimation(sb.ToString());

        tkAnimator.Play(trapData._clip);
        // Single wrap mode plays the clip once and holds it, for objects that should not loop.
        if (!trapData._isAnim)
        {
            tkAnimator.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Single;
        }

        tempStrings = trapData._turn.Split(',');

        trapState._closeTurn = int.Parse(tempStrings[0]);
        trapCount = trapState._closeTurn;//초기 count세팅
        trapState._openTurn = int.Parse(tempStrings[1]);
        trapState._set = trapData._set;
    }

    /// <summary>
    /// Button bookkeeping: either tag presses the button and records who is on it.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("Zombie"))
        {
            trapState._isButtonOn = true;
            trapState._isButtonInZombie = true;//버튼밟은 주체가 좀비인지 플레이어인지 체크

        }
        else if (col.gameObject.CompareTag("Player"))
        {
            trapState._isButtonOn = true;
            trapState._isButtonInPlayer = true;

        }
    }
    /// <summary>
    /// Leaving zombies always release the button. A leaving player releases it only when no zombie
    /// is recorded on it, so the zombie's press outlasts the player's exit.
    /// </summary>
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("Zombie"))
        {
            trapState._isButtonOn = false;
            trapState._isButtonInZombie = false;
        }
        else if (col.gameObject.CompareTag("Player") && trapState._isButtonInZombie == false)
        {
            trapState._isButtonOn = false;
            trapState._isButtonInPlayer = false;
        }
    }
    public struct TrapState
    {
        public EnumType _type;
        public int _openTurn;
        public int _closeTurn;
        public int _curTurn;
        public int _set;

        public bool _isTrapOn;

        public bool _isButtonOn;

        public string _direction;
        public bool _isRangeOn;//true == 열림 false== 닫힘
        public bool _isButtonRangeOn;
        public bool _isButtonInPlayer;
        public bool _isButtonInZombie;//버튼밟은 주체가 좀비인지 플레이어인지 체크
    }

    /// <summary>
    /// Returns a copy of the struct, so callers see a snapshot and cannot change this trap's state
    /// through it.
    /// </summary>
    public TrapState GetTrapState()
    {
        return this.trapState;
    }

    /// <summary>
    /// Exits at once when sound effects are off. Otherwise it waits the delay, sets the volume from
    /// the distance to this object at that moment, and plays the clip on top of any playing sound.
    /// </summary>
    IEnumerator CoPlayOneShot(AudioClip clip, float delay)
    {
        if (!UserData.enableSFX)
            yield break;

        yield return new WaitForSeconds(delay);
        audioSource.volume = SoundManager.instance.getVolumeByDistance(this.gameObject);
        audioSource.PlayOneShot(clip);
    }

    public enum TrapClipType { Ready, On, Stop, VolumeDown };
    /// <summary>
    /// Ready and On swap the looping electric source's clip, set its volume from distance and play
    /// it only when sound effects are enabled. Both also tint red the first movable tile whose x
    /// and y exactly match this trap's position.
    /// </summary>
    public void TrapClipControl(TrapClipType type)
    {
        switch (type)
        {
            case TrapClipType.Ready:
                elecAudioSource.Stop();
                elecAudioSource.clip = elecReadyClip;

                elecAudioSource.volume = SoundManager.instance.getVolumeByDistance(this.gameObject);

                if (UserData.enableSFX)
                    elecAudioSource.Play();

                for (int i = 0; i < movableManagers.Length; i++)
                {
                    if (this.transform.position.x == movableManagers[i].transform.position.x)
                    {
                        if (this.transform.position.y == movableManagers[i].transform.position.y)
                        {
                            movableManagers[i].spriteRenderer.color = Color.red;
                            break;
                        }
                    }
                }
                break;
            case TrapClipType.On:
                elecAudioSource.Stop();
                elecAudioSource.clip = elecOnClip;

                elecAudioSource.volume = SoundManager.instance.getVolumeByDistance(this.gameObject);

                if (UserData.enableSFX)
                    elecAudioSource.Play();
                for (int i = 0; i < movableManagers.Length; i++)
                {
                    if (this.transform.position.x == movableManagers[i].transform.position.x)
                    {
                        if (this.transform.position.y == movableManagers[i].transform.position.y)
                        {
                            movableManagers[i].spriteRenderer.color = Color.red;
                            break;
                        }
                    }
                }
                break;
            case TrapClipType.Stop:
                elecAudioSource.Stop();
                break;
            // Fades without stopping. The coroutine lowers volume by 0.1 every 0.2 seconds until
            // it is no longer above 0, so from 1.0 the fade takes about 2 seconds.
            case TrapClipType.VolumeDown:
                StartCoroutine(CoTrapVolumeDown());
                break;
            default:
                break;
        }
    }
    IEnumerator CoTrapVolumeDown()
    {
        while (elecAudioSource.volume > 0)
        {
            elecAudioSource.volume -= 0.1f;
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Restores counters and flags only. _type, _direction and _set come from SetTrapState, which
    /// must have run first.
    /// </summary>
    public void LoadSaveData(CheckPointManager.TrapData data)
    {
        trapState._openTurn = data.openTurn;
        trapState._closeTurn = data.closeTurn;
        trapState._curTurn = data.curTurn;
        trapState._isTrapOn = data.isTrapOn;
        trapState._isButtonOn = data.isButtonOn;
        trapState._isRangeOn = data.isRangeOn;
        trapState._isButtonRangeOn = data.isButtonRangeOn;
        trapState._isButtonInPlayer = data.isButtonInPlayer;
        trapState._isButtonInZombie = data.isButtonInZombie;
        trapCount = data.trapCount;

        // Refreshes visuals from the restored state: a timed trap that is on or one step from on,
        // a set trap that is on, and a range trap at count 0 showing its ready pose.
        switch (trapState._type)
        {
            case EnumType.Trap:
                if (trapState._isTrapOn)
                {
                    fxTrapOn.Play();
                    fxTrapReady.Stop();
                    fxTrapReady.Clear();
                    fxTrapHit.Stop();
                    fxTrapHit.Clear();

                    TrapClipControl(TrapClipType.On);
                }
                else if (trapCount == 1)
                {
                    fxTrapOn.Stop();
                    fxTrapOn.Clear();
                    fxTrapReady.Play();
                    fxTrapHit.Stop();
                    fxTrapHit.Clear();

                    TrapClipControl(TrapClipType.Ready);
                }
                break;
            case EnumType.TrapSet:
                if (trapState._isTrapOn)
                {
                    fxTrapOn.Play();
                    fxTrapReady.Stop();
                    fxTrapReady.Clear();
                    fxTrapHit.Stop();
                    fxTrapHit.Clear();

                    TrapClipControl(TrapClipType.On);
                }
                break;
            case EnumType.Range:
                if (trapCount == 0)
                {
                    switch (trapState._direction)
                    {
                        case "up":
                            tkAnimator.Play("range_ready_up");
                            break;

                        case "down":
                            tkAnimator.Play("range_ready_down");
                            break;

                        default:
                            tkAnimator.Play("range_ready_right");
                            break;
                    }
                }
                break;
            default:
                break;
        }
    }
}
