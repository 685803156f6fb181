/*
 * Runs one zombie's turn on a grid stage. Interchange picks a behaviour from zombieState (trap
 * hit, stun or conflict countdown, tracking, or the idle routine of its type) and starts a
 * coroutine for it. That coroutine turns the zombie, slides it one cell with Mathf.Lerp over
 * several frames, rebuilds the sight cells, hides those that ShadowMgr reports at level 2, and
 * looks for the player on the rest. The coroutines hand control back through
 * playerMgr.ExitZombieTurn, directly or through a follow-up search, unless a GameOver ends the
 * stage first. Turning stores the old facing in tempDirection before _lookDir changes, because
 * ChangeZombieSight reads both to re-lay the sights.
 */
using ShadowMgr;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class ZombieManager : MonoBehaviour
{

    #region 빠져나오기

    /// <summary>
    /// Decides what this zombie does this turn. The checks run in a fixed order: an active trap
    /// under the zombie, then the stun countdown, then the conflict countdown, then tracking, then
    /// the idle routine of its type. Only the first match runs, so a stunned zombie does not reach
    /// the tracking code until its stun ends. Each branch ends the turn here with
    /// playerMgr.ExitZombieTurn, starts a coroutine that moves or looks and then ends it, or ends
    /// the stage with GameOver.
    /// </summary>
    public void Interchange()
    {

        /// 트랩 체크
        for (int i = 0; i < traps.Count; i++)
        {
            // Positions are compared with == because zombies, traps and the player share grid
            // coordinates. A trap only counts while trapState._isTrapOn is set, so an inactive
            // trap under the zombie is ignored.
            if ((transform.position.x == traps[i].transform.position.x) 
                && (transform.position.y == traps[i].transform.position.y)
                && (traps[i].GetComponent<TrapManager>().trapState._isTrapOn))
            {

                // Plays the trap's hit effect, stops its on and ready effects, then stuns the
                // zombie. SetSturnByTrap resets the counters, so a zombie that is already stunned
                // and still stands on an active trap starts a fresh stun every turn.
                traps[i].GetComponent<TrapManager>().fxTrapHit.Play();
                traps[i].GetComponent<TrapManager>().fxTrapOn.Stop();
                traps[i].GetComponent<TrapManager>().fxTrapReady.Stop();

                SetSturnByTrap();
                // The turn ends at once, so the zombie neither moves nor looks on the turn the
                // trap catches it.
                playerMgr.ExitZombieTurn(gameObject);

                return;
            }

        }

        // Stun countdown. With SetSturnByTrap's values (maxSturn 3, curSturn 0, sturnCount 4) the
        // zombie is held for three turns, with curSturn/sturnCount going 1/3, 2/2 and 3/1. On the
        // fourth turn curSturn equals maxSturn and the else branch wakes it. SetSelfSturn's values
        // (2, 0, 3) give 1/2 and 2/1, and the zombie wakes on the third turn.
        if (zombieState.isSturn)
        {

            if (curSturn < maxSturn)
            {
                // Both counters move on each held turn. curSturn measures progress toward
                // maxSturn, and sturnCount drives the preview that is shown one turn before
                // waking.
                curSturn++;
                sturnCount--;

                // sturnCount reaches 1 on the last held turn, so the tracking sight is shown one
                // turn before the zombie wakes. A boss shows nothing here.
                if (sturnCount == 1)
                {
                    if (zombieState._type == EnumType.Boss)
                    {

                    }
                    else
                    {
                        if (zombieState.returnX == -5f)
                        {
                            // When returnX is -5, the value CoZombieConflict also treats as having
                            // nowhere to walk back to, the preview sits on the zombie's own cell.
                            // Otherwise it marks the return cell that CoZombieConflict walks
                            // toward when the stun ends.
                            TrackingManager.instance.SetTrackingSight(this, true, true,transform.position.x, transform.position.y);
                        }
                        else
                        {
                            TrackingManager.instance.SetTrackingSight(this, true, true, zombieState.returnX, zombieState.returnY);
                        }
                    }
                }

                // While a tracking boss sits out a stun, the player's current cell is appended to
                // moveTargetList each turn, so the path it follows on waking includes where the
                // player went. Nothing is added while the player is safe or while CoBossSearch has
                // set bossWait.
                if (zombieState._type == EnumType.Boss 
                    && !playerMgr.isSafe 
                    && !zombieState.bossWait
                    && zombieState.isTracking)
                {
                    BossSpot tempSpot = new BossSpot();
                    tempSpot.x = playerTr.position.x;
                    tempSpot.y = playerTr.position.y;
                    zombieState.moveTargetList.Add(tempSpot);
                }

                // Held turns end here without moving or refreshing sight; the stun setters hid the
                // sights when the stun began.
                playerMgr.ExitZombieTurn(gameObject);
                return;
            }
            else
            {
                // A zombie that wakes on the player's cell ends the stage at once, and the turn is
                // not handed back.
                if (gameObject.transform.position.x == playerTr.position.x && gameObject.transform.position.y == playerTr.position.y)
                {
                    stageMgr.GameOver(gameObject);
                    return;
                }
                // ResetConflictPos returns zombieRoot to its rest position, undoing any offset a
                // conflict set. The flag and counter are cleared before a coroutine starts, so the
                // next Interchange does not fall back into this branch.
                ResetConflictPos();
                zombieState.isSturn = false;
                curSturn = 0;
                // A tracking boss aims its sight at the player and resumes its path in
                // CoZombieBossTrack, while a boss that was not tracking goes back to its patrol
                // spots. Other types start CoZombieConflict, which walks back toward
                // returnX/returnY.
                if (zombieState._type == EnumType.Boss)
                {
                    if (zombieState.isTracking)
                    {
                        TrackingManager.instance.SetTrackingSight(this, true, playerMgr.transform.position.x, playerMgr.transform.position.y);
                        StartCoroutine(CoZombieBossTrack());
                        // The eye mark is turned on and plays "ExclaMark" again because every stun
                        // setter hides it.
                        eyeGameObject.SetActive(true);
                        eyeAnimator.Play("ExclaMark");
                    }
                    else if (!zombieState.isTracking)
                    {
                        StartCoroutine(CoZombieBossPatrol());
                    }
                }
                else
                {
                    StartCoroutine(CoZombieConflict());
                }
            }
        }
        else if (zombieState.isConflict)
        {
            // Conflict countdown, run like the stun one but with SetConflict's values. maxConflict
            // 2 and sturnCount 3 give curConflict/sturnCount 1/2, then 2/1 with the preview shown,
            // and the zombie recovers on the third turn.
            if (curConflict < maxConflict)
            {
                curConflict++;
                sturnCount--;

                if (sturnCount == 1)
                {
                    if (zombieState._type == EnumType.Boss)
                    {
                        // A patrolling boss previews its next patrol step. If it already stands on
                        // bossSpot[curSpot], the index moves on, wrapping to 0 at SpotCount. The
                        // sight is then placed one cell toward that spot, testing x before y.
                        // Example: a boss at (3,2) with the spot at (5,2) gets a sight at (4,2);
                        // with the spot at (3,5) it gets (3,3).
                        if (!zombieState.isTracking)
                        {
                            if (zombieState.bossSpot[zombieState.curSpot].x == transform.position.x)
                            {
                                if (zombieState.bossSpot[zombieState.curSpot].y == transform.position.y)
                                {
                                    // Patrol spots loop: with SpotCount 3 the index runs 0, 1, 2,
                                    // 0.
                                    zombieState.curSpot++;
                                    if (zombieState.curSpot == zombieState.SpotCount)
                                    {
                                        zombieState.curSpot = 0;
                                    }
                                }
                            }
                            // Only one axis is previewed, x before y, which is the same order
                            // CoZombieBossPatrol uses to pick its step.
                            if (zombieState.bossSpot[zombieState.curSpot].x < transform.position.x)
                            {
                                TrackingManager.instance.SetTrackingSight(this, true, transform.position.x - 1, transform.position.y);
                            }
                            else if (zombieState.bossSpot[zombieState.curSpot].x > transform.position.x)
                            {
                                TrackingManager.instance.SetTrackingSight(this, true, transform.position.x + 1, transform.position.y);
                            }
                            else if (zombieState.bossSpot[zombieState.curSpot].y > transform.position.y)
                            {
                                TrackingManager.instance.SetTrackingSight(this, true, transform.position.x, transform.position.y + 1);
                            }
                            else if (zombieState.bossSpot[zombieState.curSpot].y < transform.position.y)
                            {
                                TrackingManager.instance.SetTrackingSight(this, true, transform.position.x, transform.position.y - 1);
                            }
                        }
                    }
                    else
                    {
                        // Non-boss zombies preview their return cell exactly as in the stun
                        // branch.
                        if (zombieState.returnX == -5f)
                        {
                            TrackingManager.instance.SetTrackingSight(this, true, true, transform.position.x, transform.position.y);
                        }
                        else
                        {
                            TrackingManager.instance.SetTrackingSight(this, true, true, zombieState.returnX, zombieState.returnY);
                        }
                    }
                }

                // This is the same path growth as in the stun branch: a tracking boss adds the
                // player's cell on each turn it is held by a conflict.
                if (zombieState._type == EnumType.Boss
                    && !playerMgr.isSafe
                    && !zombieState.bossWait
                    && zombieState.isTracking)
                {
                    BossSpot tempSpot = new BossSpot();
                    tempSpot.x = playerTr.position.x;
                    tempSpot.y = playerTr.position.y;
                    zombieState.moveTargetList.Add(tempSpot);
                }

                playerMgr.ExitZombieTurn(gameObject);
                return;
            }
            else
            {
                // As with the stun, waking on the player's cell ends the stage.
                if (gameObject.transform.position.x == playerTr.position.x && gameObject.transform.position.y == playerTr.position.y)
                {
                    stageMgr.GameOver(gameObject);
                    return;
                }
                // This is the same recovery as the stun exit: the model offset is undone, and the
                // flag and counter are cleared before the next behaviour starts.
                ResetConflictPos();
                zombieState.isConflict = false;
                curConflict = 0;
                if (zombieState._type == EnumType.Boss)
                {
                    if (zombieState.isTracking)
                    {
                        TrackingManager.instance.SetTrackingSight(this, true, playerMgr.transform.position.x, playerMgr.transform.position.y);
                        StartCoroutine(CoZombieBossTrack());
                        eyeGameObject.SetActive(true);
                        eyeAnimator.Play("ExclaMark");
                    }
                    else if (!zombieState.isTracking)
                    {
                        // Unlike the stun exit, a boss that was not tracking also clears its
                        // tracking sight here before it returns to patrol.
                        TrackingManager.instance.SetTrackingSight(this, false);
                        StartCoroutine(CoZombieBossPatrol());
                    }
                }
                else
                {
                    StartCoroutine(CoZombieConflict());
                }
            }
        }
        else if (zombieState.isTracking)
        {
            // Tracking: the tracking sight is aimed first, then the move for this turn is chosen
            // below. A boss skips the sight update while playerMgr.isSafe is set.
            if (zombieState._type == EnumType.Boss)
            {
                if (zombieState._type == EnumType.Boss && playerMgr.isSafe)
                {

                }
                else
                {
                    // A tracking boss aims at the player's live position rather than at
                    // trackX/trackY.
                    TrackingManager.instance.SetTrackingSight(this, true, playerMgr.transform.position.x, playerMgr.transform.position.y);
                }
            }
            else
            {
                if (zombieState._type == EnumType.Run)
                {
                    // Runners use a box of three cells around the track point, and other types a
                    // box of one cell, to choose between the two SetTrackingSight overloads; the
                    // overload with the extra true argument is used inside the box. Example: a
                    // runner at (5,2) with the track at (7,3) is inside its box (dx 2, dy 1), but
                    // a guard at the same place is outside its own.
                    if (transform.position.x >= zombieState.trackX - 3 && transform.position.x <= zombieState.trackX + 3
                       && transform.position.y >= zombieState.trackY - 3 && transform.position.y <= zombieState.trackY + 3)
                    {
                        TrackingManager.instance.SetTrackingSight(this, true, true, zombieState.trackX, zombieState.trackY);
                    }
                    else
                    {
                        TrackingManager.instance.SetTrackingSight(this, true, zombieState.trackX, zombieState.trackY);
                    }
                }
                if (zombieState._type != EnumType.Run)
                {
                    if (transform.position.x >= zombieState.trackX - 1 && transform.position.x <= zombieState.trackX + 1
                       && transform.position.y >= zombieState.trackY - 1 && transform.position.y <= zombieState.trackY + 1)
                    {
                        TrackingManager.instance.SetTrackingSight(this, true, true, zombieState.trackX, zombieState.trackY);
                    }
                    else
                    {
                        TrackingManager.instance.SetTrackingSight(this, true, zombieState.trackX, zombieState.trackY);
                    }
                }
            }
            // A boss always follows its path in CoZombieBossTrack. Other types search in place
            // when they stand on the track point, or when CheckSwampRotation finds the point off
            // their facing axis. Otherwise runners run and the rest step forward.
            if (zombieState._type == EnumType.Boss)
            {
                StartCoroutine(CoZombieBossTrack());
            }
            else
            {
                if (zombieState.trackX == transform.position.x && zombieState.trackY == transform.position.y)
                {
                    // Standing on the track point leads to a look-around. CoZombieSearch(true)
                    // also drops the return cell, so a later conflict has nothing to walk back to.
                    StartCoroutine(CoZombieSearch(true));
                }
                else if(CheckSwampRotation())
                {
                    // The track point is off the facing axis, so the zombie turns through a search
                    // instead of walking straight past it.
                    StartCoroutine(CoZombieSearch(true));
                }
                else if (zombieState._type == EnumType.Run)
                {
                    // A runner whose track point lies on its facing axis runs up to two cells this
                    // turn.
                    StartCoroutine(CoZombieRun());
                }
                else
                {
                    StartCoroutine(CoZombieMove());
                }
            }
        }
        else
        {
            // Not tracking: the idle routine depends on the type. Patrol zombies step, Hold
            // zombies only refresh their sight, and Rotation zombies turn. Runners with no
            // rotation act like Hold zombies, and runners with a rotation act like Rotation
            // zombies.
            switch (zombieState._type)
            {
                case EnumType.Patrol:
                    StartCoroutine(CoZombieMove());
                    break;
                case EnumType.Hold:
                    StartCoroutine(CoRenewSight());
                    break;
                case EnumType.Rotation:
                    StartCoroutine(CoZombieRotation());
                    break;
                case EnumType.Run:
                    if (zombieState._rotDir == EnumRotDirection.None)
                    {
                        StartCoroutine(CoRenewSight());
                    }
                    else
                    {
                        StartCoroutine(CoZombieRotation());
                    }
                    break;
                // A boss that is not tracking patrols its bossSpot loop.
                case EnumType.Boss:
                    StartCoroutine(CoZombieBossPatrol());
                    break;
            }
        }

    }


    #endregion


    #region 기절

    /// <summary>
    /// Turns the zombie to face the other way and slides it one cell, marks it as tracking, then
    /// searches. The opposite facing is tried first; if CheckFront reports that cell blocked, the
    /// facing is restored and the zombie slides one cell forward instead, without re-laying its
    /// sights. A boss leaves after the first frame without moving.
    /// </summary>
    private IEnumerator CoZombieSturn()
    {

        yield return null;

        float startPos = 0f;
        float endPos = 0f;
        float rate = 0f;
        float time = 0f;

        float tempReturnX = transform.position.x;
        float tempReturnY = transform.position.y;

        if (zombieState._type == EnumType.Boss)
        {
            yield break;
        }

        zombieState.isTracking = true;
        
        switch (zombieState._lookDir)
        {
            case EnumLookDirection.Down:

                // Example: a zombie facing Down at (4,3) with moveDistance 1 turns to look Up. If
                // (4,4) is free, it re-lays its sights and moves to (4,4); otherwise it faces Down
                // again and moves to (4,2).
                tempDirection = zombieState._lookDir;
                zombieState._lookDir = EnumLookDirection.Up;

                // CheckFront runs with the reversed facing already set, so it tests the cell
                // behind the zombie.
                if (CheckFront())
                {
                    zombieState._lookDir = EnumLookDirection.Down;
                    startPos = transform.position.y;
                    endPos = startPos - zombieState.moveDistance;
                }
                else
                {
                    ChangeZombieSight();
                    startPos = transform.position.y;
                    endPos = startPos + zombieState.moveDistance;
                }

                break;

            case EnumLookDirection.Up:

                tempDirection = zombieState._lookDir;
                zombieState._lookDir = EnumLookDirection.Down;

                if (CheckFront())
                {
                    zombieState._lookDir = EnumLookDirection.Up;
                    startPos = transform.position.y;
                    endPos = startPos + zombieState.moveDistance;
                }
                else
                {
                    ChangeZombieSight();
                    startPos = transform.position.y;
                    endPos = startPos - zombieState.moveDistance;
                }

                break;

            case EnumLookDirection.Left:

                tempDirection = zombieState._lookDir;
                zombieState._lookDir = EnumLookDirection.Right;

                if (CheckFront())
                {
                    zombieState._lookDir = EnumLookDirection.Left;
                    startPos = transform.position.x;
                    endPos = startPos - zombieState.moveDistance;
                }
                else
                {
                    ChangeZombieSight();
                    startPos = transform.position.x;
                    endPos = startPos + zombieState.moveDistance;
                }
                break;

            case EnumLookDirection.Right:

                tempDirection = zombieState._lookDir;
                zombieState._lookDir = EnumLookDirection.Left;

                if (CheckFront())
                {
                    zombieState._lookDir = EnumLookDirection.Right;
                    startPos = transform.position.x;
                    endPos = startPos + zombieState.moveDistance;
                }
                else
                {
                    ChangeZombieSight();
                    startPos = transform.position.x;
                    endPos = startPos - zombieState.moveDistance;
                }

                break;

        }
        SetDirectionMark();

        SetAnim("move");

        // rate makes time reach 1 after |startPos - endPos| / moveSpeed seconds, so a one-unit
        // step at moveSpeed 1.6 takes about 0.625 s. Mathf.Lerp clamps time above 1, so the last
        // frame puts the coordinate exactly on endPos, and the == position checks elsewhere depend
        // on that.
        rate = 1.0f / Mathf.Abs(startPos - endPos) * moveSpeed;
        time = 0;

        while (time < 1.0f)
        {
            time += Time.deltaTime * rate;
            Vector3 pos = transform.position;

            // Only the coordinate along the facing axis is animated; the other one keeps its
            // value.
            if (zombieState._lookDir == EnumLookDirection.Left || zombieState._lookDir == EnumLookDirection.Right)
            {
                pos.x = Mathf.Lerp(startPos, endPos, time);
            }
            else
            {
                pos.y = Mathf.Lerp(startPos, endPos, time);
            }
            transform.position = pos;
            yield return null;
        }

        SetAnim("idle1");


        // The search starts on the next frame through the parameterless CoZombieSearch, which
        // keeps the return cell.
        StartCoroutine(CoZombieSearch());
    }


    #endregion


    #region 충돌

    /// <summary>
    /// After a conflict ends, walks the zombie back toward the return cell that CoZombieMove or
    /// CoZombieRun saved, one unit per step and along x before y, then looks around with
    /// CoZombieSearch. Runners take up to two steps and other types one. A door on the edge ahead
    /// stops the walk and starts a search instead. When the walk ends, returnX/returnY are set to
    /// the cell the walk started from.
    /// </summary>
    private IEnumerator CoZombieConflict()
    {

        yield return null;

        float startPos = 0f;
        float endPos = 0f;
        float rate = 0f;
        float time = 0f;

        // The starting cell is kept so it can become the new return cell at the end, and every
        // direction test below compares against it rather than the current cell.
        float tempReturnX = transform.position.x;
        float tempReturnY = transform.position.y;

        #region 시야 복귀 (충돌X)

        // returnX is -5 when no return cell is stored; CoZombieRotation, CoRenewSight, door stops
        // and CoZombieSearch(true) all set that value. In that case the zombie only refreshes its
        // mark and searches.
        if (zombieState.returnX == -5f)
        {
            SetDirectionMark();
            SetAnim("idle1");

            StartCoroutine(CoZombieSearch());
            yield break;

        }
        #endregion



        #region 무브 - 타겟지점

        /// 질주 형태는 무브 2회

        if (zombieState._type == EnumType.Run)
        {
            // Runners walk back up to two cells, choosing the direction again on each pass against
            // the starting cell. Example: starting at (5,2) with the return cell at (3,2), the
            // first pass steps to (4,2) and continues, and the second reaches (3,2).
            // returnX/returnY then become (5,2) and the runner searches.
            for (int moveNum = 0; moveNum < 2; moveNum++)
            {
                // x is tested before y, so only a return cell that shares the zombie's column gets
                // a vertical step.
                if (zombieState.returnX < tempReturnX)
                {
                    startPos = transform.position.x;
                    endPos = startPos - zombieState.moveDistance;

                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Left;

                    // Sights are re-laid only when the facing actually changes, because
                    // ChangeZombieSight converts from tempDirection to _lookDir.
                    if (tempDirection != zombieState._lookDir)
                    {
                        ChangeZombieSight();
                    }

                    // A door on the edge ahead ends the walk before any movement. The zombie stays
                    // where it is, searches, and keeps the old return cell.
                    if (CheckFrontDoor())
                    {
                        SetDirectionMark();
                        SetAnim("idle1");
                        StartCoroutine(CoZombieSearch());
                        yield break;
                    }
                    // The step here is always one unit, whatever moveDistance holds.
                    startPos = transform.position.x;
                    endPos = startPos - 1f;
                }
                else if (zombieState.returnX > tempReturnX)
                {
                    startPos = transform.position.x;
                    endPos = startPos + zombieState.moveDistance;

                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Right;

                    if (tempDirection != zombieState._lookDir)
                    {
                        ChangeZombieSight();
                    }

                    if (CheckFrontDoor())
                    {
                        SetDirectionMark();
                        SetAnim("idle1");
                        StartCoroutine(CoZombieSearch());
                        yield break;
                    }
                    startPos = transform.position.x;
                    endPos = startPos + 1f;
                }
                else if (zombieState.returnY > tempReturnY)
                {
                    startPos = transform.position.y;
                    endPos = startPos + zombieState.moveDistance;

                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Up;

                    if (tempDirection != zombieState._lookDir)
                    {
                        ChangeZombieSight();
                    }

                    if (CheckFrontDoor())
                    {
                        SetDirectionMark();
                        SetAnim("idle1");
                        StartCoroutine(CoZombieSearch());
                        yield break;
                    }
                    startPos = transform.position.y;
                    endPos = startPos + 1f;
                }
                else if (zombieState.returnY < tempReturnY)
                {
                    startPos = transform.position.y;
                    endPos = startPos - zombieState.moveDistance;

                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Down;

                    if (tempDirection != zombieState._lookDir)
                    {
                        ChangeZombieSight();
                    }

                    if (CheckFrontDoor())
                    {
                        SetDirectionMark();
                        SetAnim("idle1");
                        StartCoroutine(CoZombieSearch());
                        yield break;
                    }
                    startPos = transform.position.y;
                    endPos = startPos - 1f;

                    // Only downward steps update the draw order before moving; every step updates
                    // it again with SetOrder after landing.
                    orderManager.SetOrderToDown(gameObject, gameObject.transform.position, OrderManager.OrderType.Zombie);
                }


                // The direction mark and the move animation are set after the facing is final, so
                // SetAnim picks the prefix and mirroring for the new facing.
                SetDirectionMark();
                SetAnim("move");

                if (zombieState._type == EnumType.Run)
                {
                    // moveSpeed is a field, so setting it to 4.0 (1.6 × 2.5) here also affects
                    // this runner's later moves that read moveSpeed. A one-unit step then takes
                    // 0.25 s.
                    moveSpeed = 1.6f * 2.5f;

                }

                rate = 1.0f / Mathf.Abs(startPos - endPos) * moveSpeed;
                time = 0f;

                // This is the same frame loop as CoZombieSturn: only the facing axis changes, and
                // Lerp lands the coordinate on endPos.
                while (time < 1.0f)
                {
                    time += Time.deltaTime * rate;
                    Vector3 pos = transform.position;

                    if (zombieState._lookDir == EnumLookDirection.Left || zombieState._lookDir == EnumLookDirection.Right)
                    {
                        pos.x = Mathf.Lerp(startPos, endPos, time);
                    }
                    else
                    {
                        pos.y = Mathf.Lerp(startPos, endPos, time);
                    }
                    transform.position = pos;
                    yield return null;
                }
                SetAnim("idle1");

                // The draw order is updated for the landing cell after each step.
                orderManager.SetOrder(gameObject, gameObject.transform.position, OrderManager.OrderType.Zombie);

                // Landing on the player's cell ends the stage, with no search and no turn
                // handover.
                if (gameObject.transform.position.x == playerTr.position.x && gameObject.transform.position.y == playerTr.position.y)
                {
                    stageMgr.GameOver(gameObject);
                    yield break;
                }
                // Reaching the return cell ends the walk early. The cell the walk started from
                // becomes the new return cell, and the zombie searches.
                if (zombieState.returnX == transform.position.x && zombieState.returnY == transform.position.y)
                {
                    zombieState.returnX = tempReturnX;
                    zombieState.returnY = tempReturnY;
                    SetDirectionMark();
                    SetAnim("idle1");
                    StartCoroutine(CoZombieSearch());
                    yield break;
                }

                // After the first of two steps, a door ahead stops the walk. Otherwise the loop
                // goes on to the second step without searching yet.
                if (moveNum == 0 && CheckFrontDoor() == true)
                {
                    SetDirectionMark();
                    SetAnim("idle1");
                    StartCoroutine(CoZombieSearch());
                    yield break;
                }
                else if (moveNum == 0)
                {
                    continue;
                }

                // After the second step, the starting cell replaces the return cell and the search
                // begins; the loop then ends because moveNum is 1.
                zombieState.returnX = tempReturnX;
                zombieState.returnY = tempReturnY;
                StartCoroutine(CoZombieSearch());
            }
        }
        else
        {
            // Other types take a single step. Example: at (4,2) with the return cell at (3,2), the
            // zombie steps left to (3,2), returnX/returnY become (4,2), and it searches, so a
            // later conflict would walk it back again.
            if (zombieState.returnX < tempReturnX)
            {

                startPos = transform.position.x;
                endPos = startPos - zombieState.moveDistance;

                tempDirection = zombieState._lookDir;
                zombieState._lookDir = EnumLookDirection.Left;

                if (tempDirection != zombieState._lookDir)
                {
                    ChangeZombieSight();
                }

                // As for runners, a door ahead cancels the step and the old return cell is kept.
                if (CheckFrontDoor())
                {
                    SetDirectionMark();
                    SetAnim("idle1");
                    StartCoroutine(CoZombieSearch());
                    yield break;
                }
                startPos = transform.position.x;
                endPos = startPos - 1f;
            }
            else if (zombieState.returnX > tempReturnX)
            {
                startPos = transform.position.x;
                endPos = startPos + zombieState.moveDistance;

                tempDirection = zombieState._lookDir;
                zombieState._lookDir = EnumLookDirection.Right;

                if (tempDirection != zombieState._lookDir)
                {
                    ChangeZombieSight();
                }
                if (CheckFrontDoor())
                {
                    SetDirectionMark();
                    SetAnim("idle1");
                    StartCoroutine(CoZombieSearch());
                    yield break;
                }
                startPos = transform.position.x;
                endPos = startPos + 1f;
            }
            else if (zombieState.returnY > tempReturnY)
            {
                startPos = transform.position.y;
                endPos = startPos + zombieState.moveDistance;

                tempDirection = zombieState._lookDir;
                zombieState._lookDir = EnumLookDirection.Up;

                if (tempDirection != zombieState._lookDir)
                {
                    ChangeZombieSight();
                }

                if (CheckFrontDoor())
                {
                    SetDirectionMark();
                    SetAnim("idle1");
                    StartCoroutine(CoZombieSearch());
                    yield break;
                }
                startPos = transform.position.y;
                endPos = startPos + 1f;
            }
            else if (zombieState.returnY < tempReturnY)
            {
                startPos = transform.position.y;
                endPos = startPos - zombieState.moveDistance;

                tempDirection = zombieState._lookDir;
                zombieState._lookDir = EnumLookDirection.Down;

                if (tempDirection != zombieState._lookDir)
                {
                    ChangeZombieSight();
                }

                if (CheckFrontDoor())
                {
                    SetDirectionMark();
                    SetAnim("idle1");
                    StartCoroutine(CoZombieSearch());
                    yield break;
                }
                startPos = transform.position.y;
                endPos = startPos - 1f;

                // Only downward steps update the draw order before moving.
                orderManager.SetOrderToDown(gameObject, gameObject.transform.position, OrderManager.OrderType.Zombie);
            }

            SetDirectionMark();
            SetAnim("move");

            // A one-unit step takes about 0.625 s at the default moveSpeed of 1.6.
            rate = 1.0f / Mathf.Abs(startPos - endPos) * moveSpeed;
            time = 0f;

            while (time < 1.0f)
            {
                time += Time.deltaTime * rate;
                Vector3 pos = transform.position;

                if (zombieState._lookDir == EnumLookDirection.Left || zombieState._lookDir == EnumLookDirection.Right)
                {
                    pos.x = Mathf.Lerp(startPos, endPos, time);
                }
                else
                {
                    pos.y = Mathf.Lerp(startPos, endPos, time);
                }
                transform.position = pos;
                yield return null;
            }
            SetAnim("idle1");

            orderManager.SetOrder(gameObject, gameObject.transform.position, OrderManager.OrderType.Zombie);

            if (gameObject.transform.position.x == playerTr.position.x && gameObject.transform.position.y == playerTr.position.y)
            {
                stageMgr.GameOver(gameObject);
                yield break;
            }
            // The starting cell becomes the new return cell before the search, so a later conflict
            // walks the zombie back here.
            zombieState.returnX = tempReturnX;
            zombieState.returnY = tempReturnY;
            StartCoroutine(CoZombieSearch());

        }

        #endregion



    }


    #endregion


    #region 추격

    /// <summary>
    /// Moves a tracking boss up to two cells along zombieState.moveTargetList, taking entries in
    /// order from curSpot. When the boss stands on the current entry, it moves on to the next one.
    /// When the list is used up (curSpot equals Count, which includes an empty list), it starts
    /// CoBossSearch instead of moving. After each step it refreshes its sight and restarts the path
    /// at the player's cell if it sees them; otherwise it appends the player's cell at most once
    /// per turn.
    /// </summary>
    private IEnumerator CoZombieBossTrack()
    {
        float startPos = 0f;
        float endPos = 0f;
        float rate = 0f;
        float time = 0f;
        bool isLookingPlayer = false;
        // isAddMoveTargetCheck limits the path to one new entry per call, across both steps.
        isAddMoveTargetCheck = false;
        bool isAttackTurn = true;
        if (isAttackTurn == true)
        {
            isAttackTurn = false;
        }
        else if (isAttackTurn == false)
        {
            isAttackTurn = true;
        }
        // Sights and the target marker are hidden while the boss moves and are rebuilt after each
        // step.
        for (int i = 0; i < sightManagers.Length; i++)
        {
            sightManagers[i].SetSightState(false, false);
        }
        moveTargetMarkControl(false, false);


        // A used-up path sends the boss to CoBossSearch. While curSpot stays equal to Count, each
        // later tracking turn comes straight back here, until a search or a new entry changes the
        // path.
        if (zombieState.curSpot == zombieState.moveTargetList.Count)
        {
            isAttackTurn = true;
            StartCoroutine(CoBossSearch());
            yield break;
        }

        // Arriving on the current entry advances curSpot, and if that was the last entry the boss
        // searches this turn. Example: with the list [(5,2),(5,3)], curSpot 0 and the boss at
        // (5,2), curSpot becomes 1 and the boss heads Up toward (5,3).
        if (zombieState.moveTargetList[zombieState.curSpot].x == transform.position.x)
        {
            if (zombieState.moveTargetList[zombieState.curSpot].y == transform.position.y)
            {
                zombieState.curSpot += 1;
                if (zombieState.curSpot == zombieState.moveTargetList.Count)
                {
                    isAttackTurn = true;
                    StartCoroutine(CoBossSearch());
                    yield break;
                }
            }
        }
        if (isAttackTurn == false)
        {
            // There are two steps per turn. The second step repeats the arrival test because the
            // first step may have ended on the current entry.
            for (int bossTurn = 0; bossTurn < 2; bossTurn++)
            {

                bool isBlock = false;
                startPos = 0f;
                endPos = 0f;

                /// bossTurn - 1  -  ///

                if (bossTurn == 1)
                {
                    // The target marker is hidden again before the second step.
                    moveTargetMarkControl(false, false);

                    if (zombieState.moveTargetList[zombieState.curSpot].x == transform.position.x)
                    {
                        if (zombieState.moveTargetList[zombieState.curSpot].y == transform.position.y)
                        {
                            zombieState.curSpot += 1;

                            if (zombieState.curSpot == zombieState.moveTargetList.Count)
                            {
                                isAttackTurn = true;
                                StartCoroutine(CoBossSearch());
                                yield break;
                            }
                        }
                    }
                }

                // The direction toward the current entry is tested x before y. CheckFrontDoor(int)
                // tests the direction the boss would take before it turns, so a boss blocked by a
                // door keeps its old facing.
                if (zombieState.moveTargetList[zombieState.curSpot].x < transform.position.x)
                {
                    if (!CheckFrontDoor((int)EnumLookDirection.Left))
                    {
                        startPos = transform.position.x;
                        endPos = startPos - zombieState.moveDistance;

                        tempDirection = zombieState._lookDir;
                        zombieState._lookDir = EnumLookDirection.Left;

                        if (tempDirection != zombieState._lookDir)
                        {
                            ChangeZombieSight();
                        }
                    }
                    else
                    {
                        // A door in that direction sets isBlock. The boss neither turns nor moves,
                        // and the loop ends after this step's sight refresh.
                        isBlock = true;
                    }
                }
                else if (zombieState.moveTargetList[zombieState.curSpot].x > transform.position.x)
                {
                    if (!CheckFrontDoor((int)EnumLookDirection.Right))
                    {
                        startPos = transform.position.x;
                        endPos = startPos + zombieState.moveDistance;

                        tempDirection = zombieState._lookDir;
                        zombieState._lookDir = EnumLookDirection.Right;

                        if (tempDirection != zombieState._lookDir)
                        {
                            ChangeZombieSight();
                        }
                    }
                    else
                    {
                        isBlock = true;
                    }
                }
                else if (zombieState.moveTargetList[zombieState.curSpot].y > transform.position.y)
                {
                    if (!CheckFrontDoor((int)EnumLookDirection.Up))
                    {
                        startPos = transform.position.y;
                        endPos = startPos + zombieState.moveDistance;

                        tempDirection = zombieState._lookDir;
                        zombieState._lookDir = EnumLookDirection.Up;

                        if (tempDirection != zombieState._lookDir)
                        {
                            ChangeZombieSight();
                        }
                    }
                    else
                    {
                        isBlock = true;
                    }
                }
                else if (zombieState.moveTargetList[zombieState.curSpot].y < transform.position.y)
                {
                    if (!CheckFrontDoor((int)EnumLookDirection.Down))
                    {
                        startPos = transform.position.y;
                        endPos = startPos - zombieState.moveDistance;

                        tempDirection = zombieState._lookDir;
                        zombieState._lookDir = EnumLookDirection.Down;

                        if (tempDirection != zombieState._lookDir)
                        {
                            ChangeZombieSight();
                        }

                        // Only downward steps update the draw order before moving; SetOrder below
                        // runs after every step.
                        orderManager.SetOrderToDown(gameObject, gameObject.transform.position, OrderManager.OrderType.Zombie);
                    }
                    else
                    {
                        isBlock = true;
                    }
                }

                // When blocked, or when no direction was chosen, the boss does not move but still
                // rechecks sight from its current cell.
                if (!isBlock && startPos != endPos)
                {
                    // At moveSpeed 1.6 each one-unit step takes about 0.625 s, so a boss can spend
                    // about 1.25 s moving in one turn.
                    SetAnim("move");

                    rate = 1.0f / Mathf.Abs(startPos - endPos) * moveSpeed;
                    time = 0;

                    while (time < 1.0f)
                    {
                        time += Time.deltaTime * rate;
                        Vector3 pos = transform.position;

                        if (zombieState._lookDir == EnumLookDirection.Left || zombieState._lookDir == EnumLookDirection.Right)
                        {
                            pos.x = Mathf.Lerp(startPos, endPos, time);
                        }
                        else
                        {
                            pos.y = Mathf.Lerp(startPos, endPos, time);
                        }
                        transform.position = pos;
                        yield return null;
                    }

                    SetAnim("idle1");
                }

                SetDirectionMark();
                // The draw order and the GameOver test also run when the boss did not move.
                orderManager.SetOrder(gameObject, gameObject.transform.position, OrderManager.OrderType.Zombie);

                if (gameObject.transform.position.x == playerTr.position.x && gameObject.transform.position.y == playerTr.position.y)
                {
                    stageMgr.GameOver(gameObject);
                    yield break;
                }

                /// 시야 - 복안 갱신 

                for (int i = 0; i < sightManagers.Length; i++)
                {
                    // Sight refresh: each sight gets SetSightState(false, true) and CheckObstacle
                    // with the stage's obstacle boxes, then ShadowMgr.GetShadowList computes
                    // shadows for this layout. A sight whose local position, written as truncated
                    // integers such as "2,-1", equals a shadow's GetShadowPos with GetShadowLevel
                    // 2 is set back with SetSightState(false, false). Example: a sight at local
                    // (1.5, -1) gets the key "1,-1", because the int cast drops the fraction
                    // toward zero.
                    sightManagers[i].SetSightState(false, true);
                    sightManagers[i].CheckObstacle(obstacleBoxs);
                }

                sList = shadowMgr.GetShadowList(sightManagers, transform, zombieState);

                for (int s = 0; s < sightManagers.Length; s++)
                {
                    for (int i = 0; i < sList.Count; i++)
                    {
                        // The key is rebuilt for each shadow entry, and the inner loop stops at
                        // the first level-2 match.
                        tempString = ((int)(sightManagers[s].transform.localPosition.x)).ToString() + "," + ((int)(sightManagers[s].transform.localPosition.y)).ToString();

                        if (tempString.Equals(sList[i].GetShadowPos()) && sList[i].GetShadowLevel() == 2)
                        {
                            sightManagers[s].SetSightState(false, false);
                            break;
                        }
                    }
                }

                /// 플레이어 발견

                for (int i = 0; i < sightManagers.Length; i++)
                {
                    // Player detection: the player is seen when a sight's world position equals
                    // the player's and that sight's box is enabled. A boss that sees the player
                    // drops its whole path for a single entry at the player's cell, restarts at
                    // curSpot 0, clears bossWait and marks the player as not safe.
                    if (playerTr.position.x == sightManagers[i].transform.position.x)
                    {
                        if (playerTr.position.y == sightManagers[i].transform.position.y)
                        {
                            if (sightManagers[i].box.enabled)
                            {
                                BossSpot spot = new BossSpot();
                                spot.x = playerTr.position.x;
                                spot.y = playerTr.position.y;

                                // A new list replaces the path instead of the old one being
                                // cleared, so the boss heads for the player's cell on its next
                                // step.
                                zombieState.moveTargetList = new List<BossSpot>();
                                zombieState.moveTargetList.Add(spot);

                                playerMgr.isSafe = false;
                                ShowTrackingShadows();
                                zombieState.curSpot = 0;
                                isLookingPlayer = true;
                                zombieState.bossWait = false;

                                break;
                            }
                        }
                    }
                }
                // If the player was not seen, the boss is not waiting, and the player is neither
                // safe nor in a swamp, the player's cell is appended when it differs from both the
                // current entry and the last one, once per turn. Example: with the path [(5,2)],
                // curSpot 0 and the player moving to (6,3), (6,3) is appended; on the second step
                // the flag stops a second entry.
                if (!isLookingPlayer && !zombieState.bossWait && !playerMgr.isSafe && !playerMgr.isSwamp)
                {
                    if (zombieState.moveTargetList[zombieState.curSpot].x != playerTr.position.x || zombieState.moveTargetList[zombieState.curSpot].y != playerTr.position.y)
                    {
                        if (zombieState.moveTargetList[zombieState.moveTargetList.Count - 1].x != playerTr.position.x
                             || zombieState.moveTargetList[zombieState.moveTargetList.Count - 1].y != playerTr.position.y)
                        {
                            if (!isAddMoveTargetCheck)
                            {
                                BossSpot spot = new BossSpot();
                                spot.x = playerTr.position.x;
                                spot.y = playerTr.position.y;

                                zombieState.moveTargetList.Add(spot);
                                isAddMoveTargetCheck = true;
                            }
                        }
                    }
                }

                // A blocked step ends the loop after this refresh, so the second step is not
                // tried.
                if (isBlock)
                    break;
            }

            playerMgr.ExitZombieTurn(gameObject);
        }
        else if (isAttackTurn == true)
        {
            // Attack branch: a player within one cell on both axes, diagonals included, ends the
            // stage. Otherwise the player's cell is added to the path when it differs from the
            // current entry, and the tracking sight is refreshed.
            if (playerTr.position.x >= transform.position.x - 1 && playerTr.position.x <= transform.position.x + 1
                && playerTr.position.y >= transform.position.y - 1 && playerTr.position.y <= transform.position.y + 1)
            {
                stageMgr.GameOver(gameObject);
                yield break;
            }
            else
            {
                
                if (zombieState.moveTargetList[zombieState.curSpot].x != playerTr.position.x || zombieState.moveTargetList[zombieState.curSpot].y != playerTr.position.y)
                {
                    BossSpot spot = new BossSpot();
                    spot.x = playerTr.position.x;
                    spot.y = playerTr.position.y;
                    zombieState.moveTargetList.Add(spot);
                }
            }

            if (zombieState.isTracking)
            {
                TrackingManager.instance.SetTrackingSight(this, true, zombieState.trackX, zombieState.trackY);
            }
            playerMgr.ExitZombieTurn(gameObject);
        }


    }

    /// <summary>
    /// Moves a boss that is not tracking one step toward bossSpot[curSpot], the patrol spots parsed
    /// in SetState. Standing on the current spot first advances curSpot, wrapping to 0 at
    /// SpotCount, so the spots are visited in a loop. Example with the spots (3,4) and (7,4): on
    /// (3,4) the boss turns toward (7,4) and steps right to (4,4); on (7,4) curSpot wraps to 0 and
    /// it heads back left.
    /// </summary>
    private IEnumerator CoZombieBossPatrol()
    {
        float startPos = 0f;
        float endPos = 0f;
        float rate = 0f;
        float time = 0f;
        for (int i = 0; i < sightManagers.Length; i++)
        {
            sightManagers[i].SetSightState(false, false);
        }
        moveTargetMarkControl(false, false);

        if (zombieState.bossSpot[zombieState.curSpot].x == transform.position.x)
        {
            if (zombieState.bossSpot[zombieState.curSpot].y == transform.position.y)
            {
                zombieState.curSpot++;
                if (zombieState.curSpot == zombieState.SpotCount)
                {
                    zombieState.curSpot = 0;
                }
            }
        }

        // x is tested before y, so a spot off both axes is reached along x first.
        if (zombieState.bossSpot[zombieState.curSpot].x < transform.position.x)
        {
            startPos = transform.position.x;
            endPos = startPos - zombieState.moveDistance;

            tempDirection = zombieState._lookDir;
            zombieState._lookDir = EnumLookDirection.Left;

            if (tempDirection != zombieState._lookDir)
            {
                ChangeZombieSight();
            }
        }
        else if (zombieState.bossSpot[zombieState.curSpot].x > transform.position.x)
        {
            startPos = transform.position.x;
            endPos = startPos + zombieState.moveDistance;

            tempDirection = zombieState._lookDir;
            zombieState._lookDir = EnumLookDirection.Right;

            if (tempDirection != zombieState._lookDir)
            {
                ChangeZombieSight();
            }
        }
        else if (zombieState.bossSpot[zombieState.curSpot].y > transform.position.y)
        {
            startPos = transform.position.y;
            endPos = startPos + zombieState.moveDistance;

            tempDirection = zombieState._lookDir;
            zombieState._lookDir = EnumLookDirection.Up;

            if (tempDirection != zombieState._lookDir)
            {
                ChangeZombieSight();
            }
        }
        else if (zombieState.bossSpot[zombieState.curSpot].y < transform.position.y)
        {
            startPos = transform.position.y;
            endPos = startPos - zombieState.moveDistance;

            tempDirection = zombieState._lookDir;
            zombieState._lookDir = EnumLookDirection.Down;

            if (tempDirection != zombieState._lookDir)
            {
                ChangeZombieSight();
            }

            // Downward steps update the draw order before the slide, as in the other movers.
            orderManager.SetOrderToDown(gameObject, gameObject.transform.position, OrderManager.OrderType.Zombie);
        }

        SetAnim("move");

        // A one-unit step takes about 0.625 s at moveSpeed 1.6.
        rate = 1.0f / Mathf.Abs(startPos - endPos) * moveSpeed;
        time = 0;

        while (time < 1.0f)
        {
            time += Time.deltaTime * rate;
            Vector3 pos = transform.position;

            if (zombieState._lookDir == EnumLookDirection.Left || zombieState._lookDir == EnumLookDirection.Right)
            {
                pos.x = Mathf.Lerp(startPos, endPos, time);
            }
            else
            {
                pos.y = Mathf.Lerp(startPos, endPos, time);
            }
            transform.position = pos;
            yield return null;
        }

        SetAnim("idle1");
        SetDirectionMark();

        orderManager.SetOrder(gameObject, gameObject.transform.position, OrderManager.OrderType.Zombie);

        // Ending on the player's cell ends the stage before the sight refresh.
        if (gameObject.transform.position.x == playerTr.position.x && gameObject.transform.position.y == playerTr.position.y)
        {
            stageMgr.GameOver(gameObject);
            yield break;
        }

        /// 시야 - 복안 갱신 

        for (int i = 0; i < sightManagers.Length; i++)
        {
            // This is the same sight refresh as in CoZombieBossTrack: obstacle check, shadow list,
            // then level-2 sights set back.
            sightManagers[i].SetSightState(false, true);
            sightManagers[i].CheckObstacle(obstacleBoxs);
        }

        sList = shadowMgr.GetShadowList(sightManagers, transform, zombieState);

        for (int s = 0; s < sightManagers.Length; s++)
        {
            for (int i = 0; i < sList.Count; i++)
            {
                tempString = ((int)(sightManagers[s].transform.localPosition.x)).ToString() + "," + ((int)(sightManagers[s].transform.localPosition.y)).ToString();

                if (tempString.Equals(sList[i].GetShadowPos()) && sList[i].GetShadowLevel() == 2)
                {
                    sightManagers[s].SetSightState(false, false);
                    break;
                }
            }
        }

        /// 플레이어 발견

        for (int i = 0; i < sightManagers.Length; i++)
        {
            if (playerTr.position.x == sightManagers[i].transform.position.x)
            {
                if (playerTr.position.y == sightManagers[i].transform.position.y)
                {
                    if (sightManagers[i].box.enabled)
                    {
                        // Seeing the player appends their cell to moveTargetList and resets
                        // curSpot to 0, so CoZombieBossTrack starts from the first entry of that
                        // list. The sound and the first tracking sight come only with the switch
                        // from patrolling to tracking.
                        BossSpot spot = new BossSpot();
                        spot.x = playerTr.position.x;
                        spot.y = playerTr.position.y;
                        zombieState.moveTargetList.Add(spot);

                        if (!zombieState.isTracking)
                        {
                            StartCoroutine(CoPlayOneShot(lookAroundSound, 0.5f));
                            TrackingManager.instance.SetTrackingSight(this, true, spot.x, spot.y);
                        }
                        zombieState.isTracking = true;
                        eyeGameObject.SetActive(true);
                        eyeAnimator.Play("ExclaMark");
                        ShowTrackingShadows();
                        zombieState.curSpot = 0;
                        break;
                    }
                }
            }

        }

        playerMgr.ExitZombieTurn(gameObject);
    }


    /// <summary>
    /// Moves a runner up to two cells in one turn by starting itself a second time. The first call
    /// (isRun false) sets isRun and also stores the start cell as the return cell; the second call
    /// (isRun true) clears isRun and ends the turn. Each cell takes 0.25 s, because rate uses a
    /// fixed 4.0 instead of moveSpeed.
    /// </summary>
    private IEnumerator CoZombieRun()
    {
        float startPos = 0f;
        float endPos = 0f;
        float rate = 0f;
        float time = 0f;

        if (!zombieState.isRun)
        {
            /// 달리기 처음인 경우 - 복귀 지점 설정
            zombieState.returnX = transform.position.x;
            zombieState.returnY = transform.position.y;
        }

        // Sights and the marker are hidden for the slide and rebuilt after landing.
        for (int i = 0; i < sightManagers.Length; i++)
        {
            sightManagers[i].SetSightState(false, false);
        }
        moveTargetMarkControl(false, false);

        switch (zombieState._lookDir)
        {
            case EnumLookDirection.Left:
                // When CheckFront reports the front blocked and CheckFrontDoor finds a door on
                // that edge, the runner does not move in this call. On the first call it searches
                // if it already stands on the track point and otherwise starts the second call; on
                // the second call it ends the turn. A blocked front with no door turns the runner
                // around.
                if (CheckFront())
                {
                    if (CheckFrontDoor())
                    {
                        // Setting the return cell to -5 means a later conflict only searches
                        // instead of walking the runner back.
                        zombieState.returnX = -5;
                        zombieState.returnY = -5;
                        if (!zombieState.isRun)
                        {
                            zombieState.isRun = true;
                            if (zombieState.trackX == transform.position.x
                                && zombieState.trackY == transform.position.y)
                            {
                                StartCoroutine(CoZombieSearch());
                                zombieState.isRun = false;
                                yield break;
                            }
                            else
                            {
                                // The second call meets the same blocked front and door, because
                                // the runner has not moved, so it ends the turn.
                                StartCoroutine(CoZombieRun());
                                yield break;
                            }

                        }
                        else
                        {
                            zombieState.isRun = false;
                            playerMgr.ExitZombieTurn(gameObject);
                            yield break;
                        }
                    }
                    // A blocked front without a door turns the runner around, and the step below
                    // runs the other way.
                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Right;
                    ChangeZombieSight();
                }
                break;
            case EnumLookDirection.Right:
                if (CheckFront())
                {
                    if (CheckFrontDoor())
                    {
                        zombieState.returnX = -5;
                        zombieState.returnY = -5;
                        if (!zombieState.isRun)
                        {
                            zombieState.isRun = true;
                            if (zombieState.trackX == transform.position.x
                                && zombieState.trackY == transform.position.y)
                            {
                                StartCoroutine(CoZombieSearch());
                                zombieState.isRun = false;
                                yield break;
                            }
                            else
                            {
                                StartCoroutine(CoZombieRun());
                                yield break;
                            }

                        }
                        else
                        {
                            zombieState.isRun = false;
                            playerMgr.ExitZombieTurn(gameObject);
                            yield break;
                        }
                    }
                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Left;
                    ChangeZombieSight();
                }
                break;
            case EnumLookDirection.Up:
                if (CheckFront())
                {
                    if (CheckFrontDoor())
                    {
                        zombieState.returnX = -5;
                        zombieState.returnY = -5;
                        if (!zombieState.isRun)
                        {
                            zombieState.isRun = true;
                            if (zombieState.trackX == transform.position.x
                                && zombieState.trackY == transform.position.y)
                            {
                                StartCoroutine(CoZombieSearch());
                                zombieState.isRun = false;
                                yield break;
                            }
                            else
                            {
                                StartCoroutine(CoZombieRun());
                                yield break;
                            }

                        }
                        else
                        {
                            zombieState.isRun = false;
                            playerMgr.ExitZombieTurn(gameObject);
                            yield break;
                        }
                    }
                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Down;
                    ChangeZombieSight();
                    SetAnim("idle1");
                }
                break;
            case EnumLookDirection.Down:
                if (CheckFront())
                {
                    if (CheckFrontDoor())
                    {
                        zombieState.returnX = -5;
                        zombieState.returnY = -5;
                        if (!zombieState.isRun)
                        {
                            zombieState.isRun = true;
                            if (zombieState.trackX == transform.position.x
                                && zombieState.trackY == transform.position.y)
                            {
                                StartCoroutine(CoZombieSearch());
                                zombieState.isRun = false;
                                yield break;
                            }
                            else
                            {
                                StartCoroutine(CoZombieRun());
                                yield break;
                            }

                        }
                        else
                        {
                            zombieState.isRun = false;
                            playerMgr.ExitZombieTurn(gameObject);
                            yield break;
                        }
                    }
                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Up;
                    ChangeZombieSight();
                    SetAnim("idle1");
                }
                break;
        }
        // The step is moveDistance along the facing, which may have been reversed above.
        switch (zombieState._lookDir)
        {
            case EnumLookDirection.Left:
                startPos = transform.position.x;
                endPos = startPos - zombieState.moveDistance;
                break;
            case EnumLookDirection.Right:
                startPos = transform.position.x;
                endPos = startPos + zombieState.moveDistance;
                break;
            case EnumLookDirection.Up:
                startPos = transform.position.y;
                endPos = startPos + zombieState.moveDistance;
                break;
            case EnumLookDirection.Down:
                startPos = transform.position.y;
                endPos = startPos - zombieState.moveDistance;
                
                orderManager.SetOrderToDown(gameObject, gameObject.transform.position, OrderManager.OrderType.Zombie);

                break;
        }

        SetDirectionMark();
        SetAnim("move");

        // Fixed speed 4.0: rate is 4 for a one-unit step, so time reaches 1 after 0.25 s.
        rate = 1.0f / Mathf.Abs(startPos - endPos) * 4.0f;
        time = 0;

        while (time < 1.0f)
        {
            time += Time.deltaTime * rate;
            Vector3 pos = transform.position;

            if (zombieState._lookDir == EnumLookDirection.Left || zombieState._lookDir == EnumLookDirection.Right)
            {
                pos.x = Mathf.Lerp(startPos, endPos, time);
            }
            else
            {
                pos.y = Mathf.Lerp(startPos, endPos, time);
            }
            transform.position = pos;
            yield return null;
        }

        SetAnim("idle1");

        orderManager.SetOrder(gameObject, gameObject.transform.position, OrderManager.OrderType.Zombie);

        if (gameObject.transform.position.x == playerTr.position.x && gameObject.transform.position.y == playerTr.position.y)
        {
            stageMgr.GameOver(gameObject);
            yield break;
        }

        /// 시야 - 복안 갱신 

        for (int i = 0; i < sightManagers.Length; i++)
        {
            // The sight refresh and detection below run after each of the runner's cells, so it
            // can spot the player between its two steps.
            sightManagers[i].SetSightState(false, true);
            sightManagers[i].CheckObstacle(obstacleBoxs);
        }

        sList = shadowMgr.GetShadowList(sightManagers, transform, zombieState);

        for (int s = 0; s < sightManagers.Length; s++)
        {
            for (int i = 0; i < sList.Count; i++)
            {
                tempString = ((int)(sightManagers[s].transform.localPosition.x)).ToString() + "," + ((int)(sightManagers[s].transform.localPosition.y)).ToString();

                if (tempString.Equals(sList[i].GetShadowPos()) && sList[i].GetShadowLevel() == 2)
                {
                    sightManagers[s].SetSightState(false, false);
                    break;
                }
            }
        }

        /// 플레이어 발견 

        for (int i = 0; i < sightManagers.Length; i++)
        {
            if (playerTr.position.x == sightManagers[i].transform.position.x)
            {
                if (playerTr.position.y == sightManagers[i].transform.position.y)
                {
                    if (sightManagers[i].box.enabled)
                    {
                        // Each sighting moves the track point, but only the first sighting while
                        // not tracking aims the tracking sight.
                        zombieState.trackX = playerTr.position.x;
                        zombieState.trackY = playerTr.position.y;

                        if (!zombieState.isTracking)
                        {
                            TrackingManager.instance.SetTrackingSight(this, true, zombieState.trackX, zombieState.trackY);
                        }
                        zombieState.isTracking = true;
                        eyeGameObject.SetActive(true);
                        eyeAnimator.Play("ExclaMark");
                        ShowTrackingShadows();
                        break;
                    }
                }
            }
        }

        // On the first call, a runner that reached the track point after one cell searches there
        // and skips the second cell; otherwise the second call starts. On the second call the turn
        // ends. Example: with the track at (6,2) and the runner at (4,2) facing Right and not
        // seeing the player, it runs to (5,2), then to (6,2), and on the next turn Interchange
        // finds it on the track point and searches.
        if (!zombieState.isRun)
        {
            zombieState.isRun = true;

            if (zombieState.trackX == transform.position.x
                && zombieState.trackY == transform.position.y)
            {
                StartCoroutine(CoZombieSearch());
                zombieState.isRun = false;
                yield break;
            }
            else
            {
                StartCoroutine(CoZombieRun());
            }

        }
        else if (zombieState.isRun)
        {
            zombieState.isRun = false;
            playerMgr.ExitZombieTurn(gameObject);
        }
    }

    #endregion


    #region 로테이션

    /// <summary>
    /// Turns the zombie in place by one rule of _rotDir, then looks again. Left turns
    /// counterclockwise (Up→Left→Down→Right), Right turns clockwise (Up→Right→Down→Left), and
    /// Opposite turns around. The return cell is set to -5, so a later conflict does not walk it
    /// anywhere. Example: a zombie facing Left with Right rotation ends up facing Up.
    /// </summary>
    private IEnumerator CoZombieRotation()
    {
        yield return null;
        zombieState.returnX = -5;
        zombieState.returnY = -5;
        for (int i = 0; i < sightManagers.Length; i++)
        {
            sightManagers[i].SetSightState(false, false);
        }
        moveTargetMarkControl(false, false);

        // The old facing is stored before the switch so that ChangeZombieSight can convert the
        // sights from it.
        tempDirection = zombieState._lookDir;
        switch (zombieState._lookDir)
        {
            case EnumLookDirection.Left:
                switch (zombieState._rotDir)
                {
                    case EnumRotDirection.Left:
                        zombieState._lookDir = EnumLookDirection.Down;
                        SetAnim("idle1");
                        break;
                    case EnumRotDirection.Right:
                        zombieState._lookDir = EnumLookDirection.Up;
                        SetAnim("idle1");
                        break;
                    case EnumRotDirection.Opposite:
                        zombieState._lookDir = EnumLookDirection.Right;
                        SetAnim("idle1");
                        break;
                }
                break;
            case EnumLookDirection.Right:
                switch (zombieState._rotDir)
                {
                    case EnumRotDirection.Left:
                        zombieState._lookDir = EnumLookDirection.Up;
                        SetAnim("idle1");
                        break;
                    case EnumRotDirection.Right:
                        zombieState._lookDir = EnumLookDirection.Down;
                        SetAnim("idle1");
                        break;
                    case EnumRotDirection.Opposite:
                        zombieState._lookDir = EnumLookDirection.Left;
                        SetAnim("idle1");
                        break;
                }
                break;
            case EnumLookDirection.Up:
                switch (zombieState._rotDir)
                {
                    case EnumRotDirection.Left:
                        zombieState._lookDir = EnumLookDirection.Left;
                        SetAnim("idle1");
                        break;
                    case EnumRotDirection.Right:
                        zombieState._lookDir = EnumLookDirection.Right;
                        SetAnim("idle1");
                        break;
                    case EnumRotDirection.Opposite:
                        zombieState._lookDir = EnumLookDirection.Down;
                        SetAnim("idle1");
                        break;
                }
                break;
            case EnumLookDirection.Down:
                switch (zombieState._rotDir)
                {
                    case EnumRotDirection.Left:
                        zombieState._lookDir = EnumLookDirection.Right;
                        SetAnim("idle1");
                        break;
                    case EnumRotDirection.Right:
                        zombieState._lookDir = EnumLookDirection.Left;
                        SetAnim("idle1");
                        break;
                    case EnumRotDirection.Opposite:
                        zombieState._lookDir = EnumLookDirection.Up;
                        SetAnim("idle1");
                        break;
                }
                break;
        }

        // The sights are re-laid from tempDirection to the new facing and the direction mark is
        // refreshed before the usual sight rebuild.
        ChangeZombieSight();
        SetDirectionMark();

        for (int i = 0; i < sightManagers.Length; i++)
        {
            sightManagers[i].SetSightState(false, true);
            sightManagers[i].CheckObstacle(obstacleBoxs);
        }

        sList = shadowMgr.GetShadowList(sightManagers, transform, zombieState);

        for (int s = 0; s < sightManagers.Length; s++)
        {
            for (int i = 0; i < sList.Count; i++)
            {
                tempString = ((int)(sightManagers[s].transform.localPosition.x)).ToString() + "," + ((int)(sightManagers[s].transform.localPosition.y)).ToString();

                if (tempString.Equals(sList[i].GetShadowPos()) && sList[i].GetShadowLevel() == 2)
                {
                    sightManagers[s].SetSightState(false, false);
                    break;
                }
            }
        }

        /// 플레이어 발견

        for (int i = 0; i < sightManagers.Length; i++)
        {
            if (playerTr.position.x == sightManagers[i].transform.position.x)
            {
                if (playerTr.position.y == sightManagers[i].transform.position.y)
                {
                    if (sightManagers[i].box.enabled)
                    {
                        zombieState.trackX = playerTr.position.x;
                        zombieState.trackY = playerTr.position.y;
                        // The look-around sound and the first tracking sight play only when
                        // tracking starts; a zombie that is already tracking only moves its track
                        // point.
                        if (!zombieState.isTracking)
                        {
                            StartCoroutine(CoPlayOneShot(lookAroundSound, 0.5f));
                            TrackingManager.instance.SetTrackingSight(this, true, zombieState.trackX, zombieState.trackY);
                        }
                        zombieState.isTracking = true;
                        eyeGameObject.SetActive(true);
                        eyeAnimator.Play("ExclaMark");
                        ShowTrackingShadows();
                        break;
                    }
                }
            }
        }
        playerMgr.ExitZombieTurn(gameObject);
    }


    #endregion


    #region 수색 - 소환

    /// <summary>
    /// Looks around in place with up to four quarter turns (Down→Left, Left→Up, Up→Right,
    /// Right→Down), checking for the player after each turn and waiting 0.1 s between misses.
    /// Because the turn comes before the check, a zombie facing Left checks Up, Right, Down and
    /// finally Left. A sighting stops the loop with the zombie facing that way; four misses leave
    /// it on its original facing.
    /// </summary>
    private IEnumerator CoZombieSearch(bool returnClear)
    {
        bool check = false;

        // returnClear drops the return cell, so a conflict after this search does not walk the
        // zombie back.
        if (returnClear)
        {
            zombieState.returnX = -5f;
            zombieState.returnY = -5f;
        }

        moveTargetMarkControl(false, false);

        /////// 4 방향 체크 /////////

        for (int cusor = 0; cusor < 4; cusor++)
        {

            #region 시야 갱신

            // Sights are set back before each turn and rebuilt after it, once per facing.
            for (int i = 0; i < sightManagers.Length; i++)
            {
                sightManagers[i].SetSightState(false, false);
            }

            switch (zombieState._lookDir)
            {
                case EnumLookDirection.Down:
                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Left;
                    ChangeZombieSight();
                    break;
                case EnumLookDirection.Up:
                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Right;
                    ChangeZombieSight();
                    break;
                case EnumLookDirection.Left:
                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Up;
                    ChangeZombieSight();
                    break;
                case EnumLookDirection.Right:
                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Down;
                    ChangeZombieSight();
                    break;
            }

            // The idle animation is replayed for the new facing after each quarter turn.
            SetAnim("idle1");

            for (int i = 0; i < sightManagers.Length; i++)
            {
                // Unlike the refresh after a move, sights are set with SetSightState(true, true)
                // here.
                sightManagers[i].SetSightState(true, true);
                sightManagers[i].CheckObstacle(obstacleBoxs);
            }

            sList = shadowMgr.GetShadowList(sightManagers, transform, zombieState);

            for (int s = 0; s < sightManagers.Length; s++)
            {
                for (int i = 0; i < sList.Count; i++)
                {
                    tempString = ((int)(sightManagers[s].transform.localPosition.x)).ToString() + "," + ((int)(sightManagers[s].transform.localPosition.y)).ToString();

                    if (tempString.Equals(sList[i].GetShadowPos()) && sList[i].GetShadowLevel() == 2)
                    {
                        sightManagers[s].SetSightState(false, false);
                        break;
                    }
                }
            }

            // While the player is in a swamp, InSwampSightCheck may find them and set
            // trackX/trackY itself. check then stays true even if the normal detection below
            // misses.
            if (playerMgr.isSwamp)
            {
                for (int i = 0; i < sightManagers.Length; i++)
                {
                    check = InSwampSightCheck(sightManagers[i]);
                    if (check)
                        break;
                }
            }

            /// 플레이어 발견

            for (int i = 0; i < sightManagers.Length; i++)
            {
                if (playerTr.position.x == sightManagers[i].transform.position.x)
                {
                    if (playerTr.position.y == sightManagers[i].transform.position.y)
                    {
                        if (sightManagers[i].box.enabled)
                        {
                            // A boss that sees the player during this search resets its path to
                            // the player's cell, as in CoZombieBossTrack.
                            if (zombieState._type == EnumType.Boss)
                            {
                                BossSpot spot = new BossSpot();
                                spot.x = playerTr.position.x;
                                spot.y = playerTr.position.y;

                                zombieState.moveTargetList = new List<BossSpot>();
                                zombieState.moveTargetList.Add(spot);

                                playerMgr.isSafe = false;
                                ShowTrackingShadows();
                                zombieState.curSpot = 0;
                            }

                            // All types, bosses included, take the player's cell as the track
                            // point and start tracking.
                            zombieState.trackX = playerTr.position.x;
                            zombieState.trackY = playerTr.position.y;
                            zombieState.isTracking = true;
                            eyeGameObject.SetActive(true);
                            eyeAnimator.Play("ExclaMark");

                            ShowTrackingShadows();

                            check = true;

                            break;
                        }
                    }
                }
            }
            #endregion

            if (check)
            {
                // isShowGlobalSight is cleared on both outcomes of the search.
                isShowGlobalSight = false;
                
                // A runner within one cell of the track point uses the SetTrackingSight overload
                // with the extra true argument; every other case uses the plain one.
                if (zombieState._type == EnumType.Run)
                {
                    if (transform.position.x >= zombieState.trackX - 1 && transform.position.x <= zombieState.trackX + 1
                       && transform.position.y >= zombieState.trackY - 1 && transform.position.y <= zombieState.trackY + 1)
                    {
                        TrackingManager.instance.SetTrackingSight(this, true, true, zombieState.trackX, zombieState.trackY);
                    }
                    else
                    {
                        TrackingManager.instance.SetTrackingSight(this, true, zombieState.trackX, zombieState.trackY);
                    }
                }
                else
                {
                    TrackingManager.instance.SetTrackingSight(this, true, zombieState.trackX, zombieState.trackY);
                }
                
                break;
            }
            else
            {
                // A miss waits 0.1 s before the next quarter turn, so four misses take about 0.4
                // s.
                yield return new WaitForSeconds(0.1f);
            }
        }
        // After four misses an idle sound plays, the tracking sight is cleared, non-boss zombies
        // stop tracking, and each sight gets SetRelease. A boss keeps isTracking here.
        if (!check)
        {
            StartCoroutine(CoPlayOneShot(SFXZombieIdle2));

            TrackingManager.instance.SetTrackingSight(this, false);
            isShowGlobalSight = false;
            if (zombieState._type != EnumType.Boss)
            {
                zombieState.isTracking = false;
            }
            SetDirectionMark();

            for (int i = 0; i < sightManagers.Length; i++)
            {
                sightManagers[i].SetRelease();
            }
        }

        playerMgr.ExitZombieTurn(gameObject);

    }

    /// <summary>
    /// The boss version of the look-around, started when its path is used up. It sets bossWait
    /// first, which stops the path from growing in Interchange and CoZombieBossTrack while the boss
    /// waits. The quarter turns and timing match CoZombieSearch. Seeing the player replaces the
    /// path with their cell, resets curSpot and clears bossWait; four misses clear the tracking
    /// sight and restore normal sights.
    /// </summary>
    private IEnumerator CoBossSearch()
    {

        zombieState.bossWait = true;

        bool check = false;

        /////// 4 방향 체크 /////////
        moveTargetMarkControl(false, false);

        for (int cusor = 0; cusor < 4; cusor++)
        {

            #region 시야 갱신

            for (int i = 0; i < sightManagers.Length; i++)
            {
                sightManagers[i].SetSightState(false, false);
            }

            switch (zombieState._lookDir)
            {
                case EnumLookDirection.Down:
                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Left;
                    ChangeZombieSight();
                    break;
                case EnumLookDirection.Up:
                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Right;
                    ChangeZombieSight();
                    break;
                case EnumLookDirection.Left:
                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Up;
                    ChangeZombieSight();
                    break;
                case EnumLookDirection.Right:
                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Down;
                    ChangeZombieSight();
                    break;
            }

            for (int i = 0; i < sightManagers.Length; i++)
            {
                sightManagers[i].SetSightState(false, true);
                sightManagers[i].CheckObstacle(obstacleBoxs);
            }

            sList = shadowMgr.GetShadowList(sightManagers, transform, zombieState);

            for (int s = 0; s < sightManagers.Length; s++)
            {
                for (int i = 0; i < sList.Count; i++)
                {
                    tempString = ((int)(sightManagers[s].transform.localPosition.x)).ToString() + "," + ((int)(sightManagers[s].transform.localPosition.y)).ToString();

                    if (tempString.Equals(sList[i].GetShadowPos()) && sList[i].GetShadowLevel() == 2)
                    {
                        sightManagers[s].SetSightState(false, false);
                        break;
                    }
                }
            }

            if (playerMgr.isSwamp)
            {
                // The swamp check here starts at index 1, so sightManagers[0] is not passed to
                // InSwampSightCheck during a boss search.
                for (int i = 1; i < sightManagers.Length; i++)
                {
                    check = InSwampSightCheck(sightManagers[i]);
                    if (check)
                        break;
                }
            }

            /// 플레이어 발견

            for (int i = 0; i < sightManagers.Length; i++)
            {
                if (playerTr.position.x == sightManagers[i].transform.position.x)
                {
                    if (playerTr.position.y == sightManagers[i].transform.position.y)
                    {
                        if (sightManagers[i].box.enabled)
                        {
                            // The idle animation is replayed only when the boss finds the player.
                            SetAnim("idle1");
                            BossSpot spot = new BossSpot();
                            spot.x = playerTr.position.x;
                            spot.y = playerTr.position.y;

                            zombieState.moveTargetList = new List<BossSpot>();
                            zombieState.moveTargetList.Add(spot);

                            playerMgr.isSafe = false;
                            ShowTrackingShadows();
                            zombieState.curSpot = 0;

                            zombieState.trackX = playerTr.position.x;
                            zombieState.trackY = playerTr.position.y;
                            zombieState.isTracking = true;
                            eyeGameObject.SetActive(true);
                            eyeAnimator.Play("ExclaMark");

                            check = true;
                            zombieState.bossWait = false;
                            break;
                        }
                    }
                }
            }
            #endregion

            // A swamp-only sighting also ends the loop and aims the tracking sight at the track
            // point InSwampSightCheck set, but bossWait stays set in that case.
            if (check)
            {
                TrackingManager.instance.SetTrackingSight(this, true, zombieState.trackX, zombieState.trackY);
                
                break;

            }
            else
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        // With nothing found, the boss keeps isTracking and bossWait. If the path has not grown,
        // its next tracking turn runs CoZombieBossTrack, finds the path still used up, and
        // searches again.
        if (!check)
        {
            TrackingManager.instance.SetTrackingSight(this, false);
            SetDirectionMark();
            for (int i = 0; i < sightManagers.Length; i++)
            {
                sightManagers[i].SetNormalSight();
            }
        }

        playerMgr.ExitZombieTurn(gameObject);

    }

    #endregion


    #region 무브

    /// <summary>
    /// Steps one cell forward; Patrol zombies use it, and so do tracking zombies that are not
    /// runners. A blocked front turns the zombie around, except that a tracking zombie facing a
    /// door on that edge clears its return cell and ends its turn without moving. After landing it
    /// may kill a citizen on the same cell, then it rebuilds its sight and looks for the player.
    /// </summary>
    private IEnumerator CoZombieMove()
    {
        float startPos = 0f;
        float endPos = 0f;
        float rate = 0f;
        float time = 0f;

        // The cell before the step becomes the return cell, so a conflict after this move can walk
        // the zombie back one cell.
        zombieState.returnX = transform.position.x;
        zombieState.returnY = transform.position.y;

        for (int i = 0; i < sightManagers.Length; i++)
        {
            sightManagers[i].SetSightState(false, false);
        }
        moveTargetMarkControl(false, false);

        switch (zombieState._lookDir)
        {
            case EnumLookDirection.Left:
                // Example: a patrolling zombie at (0,3) facing Left is blocked by the map border
                // at x 0, so it turns to Right and walks to (1,3).
                if (CheckFront())
                {
                    // Only tracking zombies stop at doors; a zombie that is not tracking turns
                    // around at a blocked front even when a door is there.
                    if (zombieState.isTracking)
                    {
                        if (CheckFrontDoor())
                        {
                            zombieState.returnX = -5;
                            zombieState.returnY = -5;
                            playerMgr.ExitZombieTurn(gameObject);
                            yield break;
                        }
                    }
                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Right;
                    ChangeZombieSight();
                }
                break;
            case EnumLookDirection.Right:
                if (CheckFront())
                {
                    if (zombieState.isTracking)
                    {
                        if (CheckFrontDoor())
                        {
                            zombieState.returnX = -5;
                            zombieState.returnY = -5;
                            playerMgr.ExitZombieTurn(gameObject);
                            yield break;
                        }
                    }
                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Left;
                    ChangeZombieSight();
                }
                break;
            case EnumLookDirection.Up:
                if (CheckFront())
                {
                    if (zombieState.isTracking)
                    {
                        if (CheckFrontDoor())
                        {
                            zombieState.returnX = -5;
                            zombieState.returnY = -5;
                            playerMgr.ExitZombieTurn(gameObject);
                            yield break;
                        }
                    }
                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Down;
                    ChangeZombieSight();
                }
                break;
            case EnumLookDirection.Down:
                if (CheckFront())
                {
                    if (zombieState.isTracking)
                    {
                        if (CheckFrontDoor())
                        {
                            zombieState.returnX = -5;
                            zombieState.returnY = -5;
                            playerMgr.ExitZombieTurn(gameObject);
                            yield break;
                        }
                    }
                    tempDirection = zombieState._lookDir;
                    zombieState._lookDir = EnumLookDirection.Up;
                    ChangeZombieSight();
                }
                break;
        }

        // The step length is moveDistance along the facing, which may have been reversed above.
        switch (zombieState._lookDir)
        {
            case EnumLookDirection.Left:
                startPos = transform.position.x;
                endPos = startPos - zombieState.moveDistance;
                break;
            case EnumLookDirection.Right:
                startPos = transform.position.x;
                endPos = startPos + zombieState.moveDistance;
                break;
            case EnumLookDirection.Up:
                startPos = transform.position.y;
                endPos = startPos + zombieState.moveDistance;
                break;
            case EnumLookDirection.Down:
                startPos = transform.position.y;
                endPos = startPos - zombieState.moveDistance;

                orderManager.SetOrderToDown(gameObject, gameObject.transform.position, OrderManager.OrderType.Zombie);
                break;
        }

        SetDirectionMark();
        SetAnim("move");

        // With moveDistance 1 and moveSpeed 1.6 the slide takes about 0.625 s.
        rate = 1.0f / Mathf.Abs(startPos - endPos) * moveSpeed;
        time = 0;

        while (time < 1.0f)
        {
            time += Time.deltaTime * rate;
            Vector3 pos = transform.position;

            if (zombieState._lookDir == EnumLookDirection.Left || zombieState._lookDir == EnumLookDirection.Right)
            {
                pos.x = Mathf.Lerp(startPos, endPos, time);
            }
            else
            {
                pos.y = Mathf.Lerp(startPos, endPos, time);
            }
            transform.position = pos;
            yield return null;
        }

        SetAnim("idle1");
        SetDirectionMark();

        orderManager.SetOrder(gameObject, gameObject.transform.position, OrderManager.OrderType.Zombie);


        #region 위치 판정
        // Stepping onto the player's cell ends the stage before citizens or sight are checked.
        if (gameObject.transform.position.x == playerTr.position.x && gameObject.transform.position.y == playerTr.position.y)
        {
            stageMgr.GameOver(gameObject);
            yield break;
        }
        // Citizens are matched by cell, and null entries are skipped. On a match, the citizen's
        // death coroutine gets the zombie's mirroring scale, the zombie holds its kill pose for 3
        // seconds, and the entry is removed. The sight refresh and the turn handover wait for
        // those 3 seconds.
        for (int i = 0; i < citizenItemManagers.Count; i++)
        {
            if (citizenItemManagers[i] == null)
            {
                continue;
            }
            if (gameObject.transform.position.x == citizenItemManagers[i].transform.position.x)
            {
                if (gameObject.transform.position.y == citizenItemManagers[i].transform.position.y)
                {
                    StartCoroutine(citizenItemManagers[i].CoCitizenDie(zombieRoot.transform.localScale.x));
                    KillCitizen(true);

                    yield return new WaitForSeconds(3f);
                    KillCitizen(false);
                    
                    // The loop breaks right after the removal, so the shifted indexes are never
                    // read.
                    citizenItemManagers.Remove(citizenItemManagers[i]);
                    break;
                }

            }
        }
        #endregion

        /// 시야 - 복안 갱신 
        
        for (int i = 0; i < sightManagers.Length; i++)
        {
            // This is the sight refresh after landing, as in the other movers.
            sightManagers[i].SetSightState(false, true);
            sightManagers[i].CheckObstacle(obstacleBoxs);
        }

        sList = shadowMgr.GetShadowList(sightManagers, transform, zombieState);

        for (int s = 0; s < sightManagers.Length; s++)
        {
            for (int i = 0; i < sList.Count; i++)
            {
                tempString = ((int)(sightManagers[s].transform.localPosition.x)).ToString() + "," + ((int)(sightManagers[s].transform.localPosition.y)).ToString();

                if (tempString.Equals(sList[i].GetShadowPos()) && sList[i].GetShadowLevel() == 2)
                {
                    sightManagers[s].SetSightState(false, false);
                    break;
                }
            }
        }

        /// 플레이어 발견

        for (int i = 0; i < sightManagers.Length; i++)
        {
            if (playerTr.position.x == sightManagers[i].transform.position.x)
            {
                if (playerTr.position.y == sightManagers[i].transform.position.y)
                {
                    if (sightManagers[i].box.enabled)
                    {
                        // Each sighting moves the track point, but the sound and the first
                        // tracking sight come only when tracking starts.
                        zombieState.trackX = playerTr.position.x;
                        zombieState.trackY = playerTr.position.y;
                        if (!zombieState.isTracking)
                        {
                            StartCoroutine(CoPlayOneShot(lookAroundSound, 0.5f));
                            TrackingManager.instance.SetTrackingSight(this, true, zombieState.trackX, zombieState.trackY);
                        }
                        zombieState.isTracking = true;
                        eyeGameObject.SetActive(true);
                        eyeAnimator.Play("ExclaMark");

                        ShowTrackingShadows();

                        break;
                    }
                }
            }
        }
        playerMgr.ExitZombieTurn(gameObject);
    }

    #endregion

    #region 시야재작성

    /// <summary>
    /// Refreshes sight and detection without moving, for Hold zombies, runners without rotation and
    /// restored saves, then ends the turn. The return cell is set to -5 before the first yield, so
    /// that happens as soon as the coroutine is started; the sight rebuild runs one frame later.
    /// </summary>
    private IEnumerator CoRenewSight()
    {
        zombieState.returnX = -5;
        zombieState.returnY = -5;
        yield return null;
        // Here each sight gets SetSightState(false, true) directly, with no hiding step first.
        for (int i = 0; i < sightManagers.Length; i++)
        {
            sightManagers[i].SetSightState(false, true);
            sightManagers[i].CheckObstacle(obstacleBoxs);
        }
        moveTargetMarkControl(false, false);

        sList = shadowMgr.GetShadowList(sightManagers, transform, zombieState);

        for (int s = 0; s < sightManagers.Length; s++)
        {
            for (int i = 0; i < sList.Count; i++)
            {
                tempString = ((int)(sightManagers[s].transform.localPosition.x)).ToString() + "," + ((int)(sightManagers[s].transform.localPosition.y)).ToString();

                if (tempString.Equals(sList[i].GetShadowPos()) && sList[i].GetShadowLevel() == 2)
                {
                    sightManagers[s].SetSightState(false, false);
                    break;
                }
            }
        }

        /// 플레이어 발견

        for (int i = 0; i < sightManagers.Length; i++)
        {
            if (playerTr.position.x == sightManagers[i].transform.position.x)
            {
                if (playerTr.position.y == sightManagers[i].transform.position.y)
                {
                    if (sightManagers[i].box.enabled)
                    {
                        zombieState.trackX = playerTr.position.x;
                        zombieState.trackY = playerTr.position.y;
                        if (!zombieState.isTracking)
                        {
                            StartCoroutine(CoPlayOneShot(lookAroundSound, 0.5f));
                            TrackingManager.instance.SetTrackingSight(this, true, zombieState.trackX, zombieState.trackY);
                        }
                        zombieState.isTracking = true;
                        eyeGameObject.SetActive(true);
                        eyeAnimator.Play("ExclaMark");

                        ShowTrackingShadows();

                        break;
                    }
                }
            }
        }
        playerMgr.ExitZombieTurn(gameObject);
    }


    #endregion


    #region base action

    /// <summary>
    /// Re-lays every sight cell after a turn. Each sight's local position is converted by the
    /// SightMgr method for the tempDirection → _lookDir pair, its rotation is set to 0 for
    /// Left/Right and 90° about z for Up/Down, and its z comes from GetSightZ. Example: a turn from
    /// Left to Up passes each (x, y) through sightMgr.LeftToUp. If tempDirection equals _lookDir,
    /// no conversion branch matches and temp keeps its zeros.
    /// </summary>
    private void ChangeZombieSight()
    {

        Vector3 tempPos = new Vector3(0f, 0f, 0f);
        float[] temp = new float[2];

        for (int i = 0; i < sightManagers.Length; i++)
        {
            // The input is each sight's current local position, so the conversion is relative to
            // the layout the previous turn left.
            tempPos = sightManagers[i].transform.localPosition;

            switch (tempDirection)
            {
                case EnumLookDirection.Left:
                    if (zombieState._lookDir == EnumLookDirection.Right)
                    {
                        temp = sightMgr.LeftToRight(tempPos.x, tempPos.y);
                    }
                    else if (zombieState._lookDir == EnumLookDirection.Up)
                    {
                        temp = sightMgr.LeftToUp(tempPos.x, tempPos.y);
                    }
                    else if (zombieState._lookDir == EnumLookDirection.Down)
                    {
                        temp = sightMgr.LeftToDown(tempPos.x, tempPos.y);
                    }
                    break;
                case EnumLookDirection.Right:
                    if (zombieState._lookDir == EnumLookDirection.Left)
                    {
                        temp = sightMgr.RightToLeft(tempPos.x, tempPos.y);
                    }
                    else if (zombieState._lookDir == EnumLookDirection.Up)
                    {
                        temp = sightMgr.RightToUp(tempPos.x, tempPos.y);
                    }
                    else if (zombieState._lookDir == EnumLookDirection.Down)
                    {
                        temp = sightMgr.RightToDown(tempPos.x, tempPos.y);
                    }
                    break;
                case EnumLookDirection.Up:
                    if (zombieState._lookDir == EnumLookDirection.Left)
                    {
                        temp = sightMgr.UpToLeft(tempPos.x, tempPos.y);
                    }
                    else if (zombieState._lookDir == EnumLookDirection.Right)
                    {
                        temp = sightMgr.UpToRight(tempPos.x, tempPos.y);
                    }
                    else if (zombieState._lookDir == EnumLookDirection.Down)
                    {
                        temp = sightMgr.UpToDown(tempPos.x, tempPos.y);
                    }
                    break;
                case EnumLookDirection.Down:
                    if (zombieState._lookDir == EnumLookDirection.Left)
                    {
                        temp = sightMgr.DownToLeft(tempPos.x, tempPos.y);
                    }
                    else if (zombieState._lookDir == EnumLookDirection.Right)
                    {
                        temp = sightMgr.DownToRight(tempPos.x, tempPos.y);
                    }
                    else if (zombieState._lookDir == EnumLookDirection.Up)
                    {
                        temp = sightMgr.DownToUp(tempPos.x, tempPos.y);
                    }
                    break;
            }
            switch (zombieState._lookDir)
            {
                case EnumLookDirection.Left:
                    sightManagers[i].transform.eulerAngles = new Vector3(0, 0, 0);
                    break;
                case EnumLookDirection.Right:
                    sightManagers[i].transform.eulerAngles = new Vector3(0, 0, 0);
                    break;
                case EnumLookDirection.Up:
                    sightManagers[i].transform.eulerAngles = new Vector3(0, 0, 90f);
                    break;
                case EnumLookDirection.Down:
                    sightManagers[i].transform.eulerAngles = new Vector3(0, 0, 90f);
                    break;
            }

            tempPos.x = temp[0];
            tempPos.y = temp[1];
            // z depends on both the facing and the sight's index, through sightMgr.GetSightZ.
            tempPos.z = sightMgr.GetSightZ(zombieState._lookDir, i);

            sightManagers[i].transform.localPosition = tempPos;
        }

    }

    /// <summary>
    /// Lays out the sights for the starting facing. The authored positions are treated as a
    /// Down-facing layout: Left, Right and Up convert them with DownToLeft, DownToRight and
    /// DownToUp, and Down keeps them as they are. Obstacles and level-2 shadows are then applied as
    /// in the sight refresh. SetZombieState calls it after SetState has set _lookDir.
    /// </summary>
    private void SetSight()
    {
        Vector3 tempPos = new Vector3(0f, 0f, 0f);
        float[] temp = new float[2];

        for (int i = 0; i < sightManagers.Length; i++)
        {
            switch (zombieState._lookDir)
            {
                case EnumLookDirection.Left:
                    temp = sightMgr.DownToLeft(sightManagers[i].transform.localPosition.x, sightManagers[i].transform.localPosition.y);
                    sightManagers[i].transform.eulerAngles = new Vector3(0, 0, 0);
                    break;
                case EnumLookDirection.Right:
                    temp = sightMgr.DownToRight(sightManagers[i].transform.localPosition.x, sightManagers[i].transform.localPosition.y);
                    sightManagers[i].transform.eulerAngles = new Vector3(0, 0, 0);
                    break;
                case EnumLookDirection.Up:
                    temp = sightMgr.DownToUp(sightManagers[i].transform.localPosition.x, sightManagers[i].transform.localPosition.y);
                    sightManagers[i].transform.eulerAngles = new Vector3(0, 0, 90f);
                    break;
                case EnumLookDirection.Down:
                    temp[0] =  sightManagers[i].transform.localPosition.x;
                    temp[1] =  sightManagers[i].transform.localPosition.y;
                    sightManagers[i].transform.eulerAngles = new Vector3(0, 0, 90f);
                    break;
            }

            tempPos.x = temp[0];
            tempPos.y = temp[1];
            tempPos.z = sightMgr.GetSightZ(zombieState._lookDir, i);

            sightManagers[i].transform.localPosition = tempPos;
        }

        // Obstacles are checked only after every sight has its final position, so CheckObstacle
        // works on the new layout.
        for (int i = 0; i < sightManagers.Length; i++)
        {
            sightManagers[i].CheckObstacle(obstacleBoxs);
        }

        sList = shadowMgr.GetShadowList(sightManagers, transform, zombieState);

        for (int s = 0; s < sightManagers.Length; s++)
        {
            for (int i = 0; i < sList.Count; i++)
            {
                tempString = ((int)(sightManagers[s].transform.localPosition.x)).ToString() + "," + ((int)(sightManagers[s].transform.localPosition.y)).ToString();

                if (tempString.Equals(sList[i].GetShadowPos()) && sList[i].GetShadowLevel() == 2)
                {
                    sightManagers[s].SetSightState(false, false);
                    break;
                }
            }
        }
        // The draw order for the starting cell is set here; moves update it later.
        orderManager.SetOrder(gameObject, gameObject.transform.position, OrderManager.OrderType.Zombie);
    }

    /// <summary>
    /// Builds a fresh ZombieState from the stage data strings. A type, direction or rotation string
    /// that matches no case leaves the enum default, which is the first member (Patrol, Left,
    /// None). It also creates sb, which SetAnim needs, and plays the starting idle animation
    /// directly.
    /// </summary>
    private void SetState(StageManager.ZombieData zombieData)
    {
        zombieState = new ZombieState();

        switch (zombieData._type)
        {
            case "guard":
                zombieState._type = EnumType.Patrol;
                zombieType = "guard";
                break;
            case "watcher":
                // "watcher" becomes Hold when _rotate is "0" and Rotation for any other string;
                // Equals throws if _rotate is null.
                if (zombieData._rotate.Equals("0"))
                {
                    zombieState._type = EnumType.Hold;
                }
                else
                {
                    zombieState._type = EnumType.Rotation;
                }
                zombieType = "watcher";
                break;
            case "runner":
                zombieState._type = EnumType.Run;
                zombieType = "runner";
                break;
            case "boss":
                zombieState._type = EnumType.Boss;
                zombieType = "boss";

                /// 정찰지점 연산
                {
                    zombieState.bossSpot = new List<BossSpot>();
                    zombieState.moveTargetList = new List<BossSpot>();
                    // _bossSpot is a list of "x,y" pairs separated by '|'. Example: "3,4|7,4"
                    // gives the spots (3,4) and (7,4) and SpotCount 2. A pair without a comma
                    // makes temps[1] throw IndexOutOfRangeException, and a value that is not a
                    // number makes float.Parse throw FormatException.
                    string[] temp = zombieData._bossSpot.Split('|');

                    for (int i = 0; i < temp.Length; i++)
                    {
                        string[] temps = temp[i].Split(',');

                        float x = float.Parse(temps[0]);
                        float y = float.Parse(temps[1]);

                        BossSpot spot = new BossSpot();
                        spot.x = x;
                        spot.y = y;

                        zombieState.bossSpot.Add(spot);

                    }

                    // SpotCount is the wrap point for curSpot in each patrol step and in the
                    // previews.
                    zombieState.SpotCount = zombieState.bossSpot.Count;
                }
                break;
        }

        switch (zombieData._direction)
        {
            case "left":
                zombieState._lookDir = EnumLookDirection.Left;
                break;
            case "right":
                zombieState._lookDir = EnumLookDirection.Right;
                break;
            case "up":
                zombieState._lookDir = EnumLookDirection.Up;
                break;
            case "down":
                zombieState._lookDir = EnumLookDirection.Down;
                break;
        }

        // "1" maps to Left and "2" to Right, while EnumRotDirection declares Right before Left, so
        // the digits do not match the enum values.
        switch (zombieData._rotate)
        {
            case "0":
                zombieState._rotDir = EnumRotDirection.None;
                break;
            case "1": // Left
                zombieState._rotDir = EnumRotDirection.Left;
                break;
            case "2": // Right
                zombieState._rotDir = EnumRotDirection.Right;
                break;
            case "3":
                zombieState._rotDir = EnumRotDirection.Opposite;
                break;
        }
        // sb must exist before the first SetAnim call.
        sb = new StringBuilder();

        switch (zombieState._lookDir)
        {
            case EnumLookDirection.Left:
                
                anim.Play("s_idle1");
                break;
            case EnumLookDirection.Right:
                // Right is drawn by mirroring zombieRoot on x, and Left keeps the model's current
                // scale; SetAnim later sets the scale for Left and Right itself.
                zombieRoot.transform.localScale = new Vector3(-1, 1, 1);

                anim.Play("s_idle1");
                break;
            case EnumLookDirection.Up:
                anim.Play("b_idle1");
                break;
            case EnumLookDirection.Down:
                anim.Play("f_idle1");
                break;
        }
    }

    // 트랩 기절

    public void SetSturnByTrap()
    {
        // Trap stun: the counters give three held turns (traced in Interchange). The eye mark,
        // tracking sight, target marker and sights are all turned off, and "hit_elec" plays.
        maxSturn = 3;
        curSturn = 0;
        sturnCount = 4;
       
        eyeGameObject.SetActive(false);
        TrackingManager.instance.SetTrackingSight(this, false);
        moveTargetMarkControl(false, false);
        SetAnim("hit_elec");
        
        Vector3 trackingMarkPos = transform.position;
        trackingMarkPos.y += 1;

        for (int i = 0; i < sightManagers.Length; i++)
        {
            sightManagers[i].SetSightState(false, false);
        }

        // Clearing isConflict means the conflict countdown does not resume when the stun ends.
        zombieState.isSturn = true;
        zombieState.isConflict = false;

    }

    // 몽둥이 기절

    public void SetSturnByWeapon()
    {

        // Uses the same counters as the trap stun. SetAnim("hit") mirrors the zombie, plays the
        // hammer blood effect and schedules the groggy idle.
        maxSturn = 3;
        curSturn = 0;
        eyeGameObject.SetActive(false);
        TrackingManager.instance.SetTrackingSight(this, false);
        sturnCount = 4;
        moveTargetMarkControl(false, false);
        SetAnim("hit");
        Vector3 trackingMarkPos = transform.position;
        trackingMarkPos.y += 1;

        for (int i = 0; i < sightManagers.Length; i++)
        {
            sightManagers[i].SetSightState(false, false);
        }

        zombieState.isSturn = true;
        zombieState.isConflict = false;

    }

    // 화살 기절

    public void SetSturnByArrow(string dir)
    {
        // Uses the same counters again. The side of the blood effect depends on the mirroring and
        // the arrow direction: unmirrored (scale x 1), "right" or "up" plays the front effect;
        // mirrored, "left" or "up" does. Any other string plays the back effect.
        maxSturn = 3;
        curSturn = 0;
        StartCoroutine(CoPlayOneShot(SFXHitByArrow));
        eyeGameObject.SetActive(false);
        TrackingManager.instance.SetTrackingSight(this, false);
        sturnCount = 4;
        moveTargetMarkControl(false, false);
        SetAnim("hit_arrow");

        if (zombieRoot.transform.localScale.x == 1)
        {
            if (dir.Equals("right") || dir.Equals("up"))
            {
                fxBloodArrowFront.Play();
            }
            else
            {
                fxBloodArrowBack.Play();
            }
        }
        else
        {
            if (dir.Equals("left") || dir.Equals("up"))
            {
                fxBloodArrowFront.Play();
            }
            else
            {
                fxBloodArrowBack.Play();
            }
        }

        for (int i = 0; i < sightManagers.Length; i++)
        {
            sightManagers[i].SetSightState(false, false);
        }

        zombieState.isSturn = true;
        zombieState.isConflict = false;
    }
    

    // 자진 기절

    public void SetSelfSturn()
    {
        // A shorter stun: maxSturn 2 and sturnCount 3, so the zombie wakes on the third
        // Interchange after this call.
        maxSturn = 2;
        curSturn = 0;
        sturnCount = 3;
       
        eyeGameObject.SetActive(false);
        TrackingManager.instance.SetTrackingSight(this, false);

        moveTargetMarkControl(false, false);
        SetAnim("hit_elec");

        for (int i = 0; i < sightManagers.Length; i++)
        {
            sightManagers[i].SetSightState(false, false);
        }

        zombieState.isSturn = true;
        zombieState.isConflict = false;

    }

    /// <summary>
    /// Puts the model back at local (0, 0, -1) under the zombie, undoing the offset SetConflict
    /// takes from ConflictManager.
    /// </summary>
    private void ResetConflictPos()
    {
        zombieRoot.transform.localPosition = new Vector3(0f, 0f, -1f);
    }
    /// <summary>
    /// Shows or hides the eye mark only while UIDebug.instance.zombieEye is set; otherwise the mark
    /// is hidden whatever b says.
    /// </summary>
    public void SetExMark(bool b)
    {
        if (UIDebug.instance.zombieEye)
        {
            eyeGameObject.SetActive(b);
        }
        else
        {
            eyeGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 이동 방해
    /// </summary>
    private bool CheckFront()
    {
        // Returns true when the next cell along _lookDir cannot be entered: an enabled obstacle
        // box one unit ahead, an enabled fence half a unit ahead, or the map border. The map spans
        // x 0 to limitPos[0] - 1 and y 0 to limitPos[1] - 1, so with limitPos[0] 8 a zombie at x 7
        // facing Right is blocked. fences and fenceBoxs are paired by index, so the two lists must
        // line up.
        switch (zombieState._lookDir)
        {
            case EnumLookDirection.Left:
                
                for (int i = 0; i < obstacleBoxs.Count; i++)
                {
                    if (obstacleBoxs[i].enabled)
                    {
                        if (obstacleBoxs[i].transform.position.x == transform.position.x - 1f)
                        {
                            if (obstacleBoxs[i].transform.position.y == transform.position.y)
                            {
                                return true;
                            }
                        }
                    }
                }
                // Fences sit on the edges between cells, so they are matched half a unit ahead,
                // while obstacles are matched one full unit ahead.
                for (int i = 0; i < fences.Count; i++)
                {
                    if (fences[i].transform.position.x == transform.position.x - 0.5f)
                    {
                        if (fences[i].transform.position.y == transform.position.y)
                        {
                            if (fenceBoxs[i].enabled)
                            {
                                return true;
                            }
                        }
                    }
                }

                if (transform.position.x == 0)
                {
                    return true;
                }
                break;
            case EnumLookDirection.Right:
                

                for (int i = 0; i < obstacleBoxs.Count; i++)
                {
                    if (obstacleBoxs[i].enabled)
                    {
                        if (obstacleBoxs[i].transform.position.x == transform.position.x + 1f)
                        {
                            if (obstacleBoxs[i].transform.position.y == transform.position.y)
                            {
                                return true;
                            }
                        }
                    }
                }
                for (int i = 0; i < fences.Count; i++)
                {
                    if (fences[i].transform.position.x == transform.position.x + 0.5f)
                    {
                        if (fences[i].transform.position.y == transform.position.y)
                        {
                            if (fenceBoxs[i].enabled)
                            {
                                return true;
                            }
                        }
                    }
                }
                // The right border is limitPos[0] - 1, and the top border below is limitPos[1] -
                // 1.
                if (transform.position.x == limitPos[0] - 1)
                {
                    return true;
                }
                break;
            case EnumLookDirection.Up:
                
                for (int i = 0; i < obstacleBoxs.Count; i++)
                {
                    if (obstacleBoxs[i].enabled)
                    {
                        if (obstacleBoxs[i].transform.position.y == transform.position.y + 1f)
                        {
                            if (obstacleBoxs[i].transform.position.x == transform.position.x)
                            {
                                return true;
                            }
                        }
                    }
                }


                for (int i = 0; i < fences.Count; i++)
                {
                    if (fences[i].transform.position.y == transform.position.y + 0.5f)
                    {
                        if (fences[i].transform.position.x == transform.position.x)
                        {
                            if (fenceBoxs[i].enabled)
                            {
                                return true;
                            }
                        }
                    }
                }

                if (transform.position.y == limitPos[1] - 1)
                {
                    return true;
                }
                break;
            case EnumLookDirection.Down:
                

                for (int i = 0; i < obstacleBoxs.Count; i++)
                {
                    if (obstacleBoxs[i].enabled)
                    {
                        if (obstacleBoxs[i].transform.position.y == transform.position.y - 1f)
                        {
                            if (obstacleBoxs[i].transform.position.x == transform.position.x)
                            {
                                return true;
                            }
                        }
                    }
                }

                for (int i = 0; i < fences.Count; i++)
                {
                    if (fences[i].transform.position.y == transform.position.y - 0.5f)
                    {
                        if (fences[i].transform.position.x == transform.position.x)
                        {
                            if (fenceBoxs[i].enabled)
                            {
                                return true;
                            }
                        }
                    }
                }

                if (transform.position.y == 0)
                {
                    return true;
                }
                break;
                    
        }
        return false;
    }

    /// <summary>
    /// Returns true when an enabled door box sits on the edge half a unit ahead along _lookDir.
    /// </summary>
    private bool CheckFrontDoor()
    {
        switch (zombieState._lookDir)
        {
            case EnumLookDirection.Left:
                for (int i = 0; i < doorBoxs.Count; i++)
                {
                    if (doorBoxs[i].transform.position.x == transform.position.x - 0.5f)
                    {
                        if (doorBoxs[i].transform.position.y == transform.position.y)
                        {
                            if (doorBoxs[i].enabled)
                            {
                                return true;
                            }
                        }
                    }
                }
                break;
            case EnumLookDirection.Right:
                for (int i = 0; i < doorBoxs.Count; i++)
                {
                    if (doorBoxs[i].transform.position.x == transform.position.x + 0.5f)
                    {
                        if (doorBoxs[i].transform.position.y == transform.position.y)
                        {
                            if (doorBoxs[i].enabled)
                            {
                                return true;
                            }
                        }
                    }
                }
                break;
            case EnumLookDirection.Up:
                for (int i = 0; i < doorBoxs.Count; i++)
                {
                    if (doorBoxs[i].transform.position.y == transform.position.y + 0.5f)
                    {
                        if (doorBoxs[i].transform.position.x == transform.position.x)
                        {
                            if (doorBoxs[i].enabled)
                            {
                                return true;
                            }
                        }
                    }
                }
                break;
            case EnumLookDirection.Down:

                for (int i = 0; i < doorBoxs.Count; i++)
                {
                    if (doorBoxs[i].transform.position.y == transform.position.y - 0.5f)
                    {
                        if (doorBoxs[i].transform.position.x == transform.position.x)
                        {
                            if (doorBoxs[i].enabled)
                            {
                                return true;
                            }
                        }
                    }
                }
                break;
        }

        return false;

    }

    /// <summary>
    /// Performs the same door test for a direction passed as (int)EnumLookDirection, so the boss
    /// can test a direction before turning to it. Any other value returns false.
    /// </summary>
    private bool CheckFrontDoor(int dir)
    {
        switch (dir)
        {
            case (int)EnumLookDirection.Left:
                for (int i = 0; i < doorBoxs.Count; i++)
                {
                    if (doorBoxs[i].transform.position.x == transform.position.x - 0.5f)
                    {
                        if (doorBoxs[i].transform.position.y == transform.position.y)
                        {
                            if (doorBoxs[i].enabled)
                            {
                                return true;
                            }
                        }
                    }
                }
                break;
            case (int)EnumLookDirection.Right:
                for (int i = 0; i < doorBoxs.Count; i++)
                {
                    if (doorBoxs[i].transform.position.x == transform.position.x + 0.5f)
                    {
                        if (doorBoxs[i].transform.position.y == transform.position.y)
                        {
                            if (doorBoxs[i].enabled)
                            {
                                return true;
                            }
                        }
                    }
                }
                break;
            case (int)EnumLookDirection.Up:
                for (int i = 0; i < doorBoxs.Count; i++)
                {
                    if (doorBoxs[i].transform.position.y == transform.position.y + 0.5f)
                    {
                        if (doorBoxs[i].transform.position.x == transform.position.x)
                        {
                            if (doorBoxs[i].enabled)
                            {
                                return true;
                            }
                        }
                    }
                }
                break;
            case (int)EnumLookDirection.Down:
                for (int i = 0; i < doorBoxs.Count; i++)
                {
                    if (doorBoxs[i].transform.position.y == transform.position.y - 0.5f)
                    {
                        if (doorBoxs[i].transform.position.x == transform.position.x)
                        {
                            if (doorBoxs[i].enabled)
                            {
                                return true;
                            }
                        }
                    }
                }
                break;
        }

        return false;

    }

    /// <summary>
    /// Detects a player in a swamp through one sight and sets trackX/trackY half a unit past the
    /// player. If the sight stands on the zombie's own cell, the player counts only when exactly
    /// half a unit ahead along _lookDir, and the method returns there either way. Otherwise the
    /// sight must lie on a Swamp trap with its box enabled and the player must be half a unit off
    /// it on any side; the track point is then shifted half a unit along
    /// playerMgr.inSwampPlayerDir.
    /// </summary>
    private bool InSwampSightCheck(SightManager sManager)
    {
        if (sManager.transform.position.x == transform.position.x)
        {
            if (sManager.transform.position.y == transform.position.y)
            {
                switch (zombieState._lookDir)
                {
                    case EnumLookDirection.Left:
                        // Example: a zombie at (4,2) facing Left with the player at (3.5,2) gets
                        // the track point (3,2). This first case does not set isTracking itself.
                        if (playerTr.position.x == transform.position.x - 0.5f)
                        {
                            if (playerTr.position.y == transform.position.y)
                            {
                                zombieState.trackX = playerTr.position.x - 0.5f;
                                zombieState.trackY = playerTr.position.y;

                                return true;
                            }
                        }
                        break;
                    case EnumLookDirection.Right:
                        if (playerTr.position.x == transform.position.x + 0.5f)
                        {
                            if (playerTr.position.y == transform.position.y)
                            {
                                zombieState.trackX = playerTr.position.x + 0.5f;
                                zombieState.trackY = playerTr.position.y;

                                return true;
                            }
                        }
                        break;
                    case EnumLookDirection.Up:
                        if (playerTr.position.x == transform.position.x)
                        {
                            if (playerTr.position.y == transform.position.y + 0.5f)
                            {
                                zombieState.trackX = playerTr.position.x;
                                zombieState.trackY = playerTr.position.y + 0.5f;

                                return true;
                            }
                        }
                        break;
                    case EnumLookDirection.Down:
                        if (playerTr.position.x == transform.position.x)
                        {
                            if (playerTr.position.y == transform.position.y - 0.5f)
                            {
                                zombieState.trackX = playerTr.position.x;
                                zombieState.trackY = playerTr.position.y - 0.5f;

                                return true;

                            }
                        }
                        break;
                }
                return false;
            }
        }

        // Second case: only a sight that stands on a Swamp trap can see the player here.
        for (int i = 0; i < traps.Count; i++)
        {
            if (traps[i].GetComponent<TrapManager>().trapState._type == TrapManager.EnumType.Swamp)
            {
                if (traps[i].transform.position.x == sManager.transform.position.x)
                {
                    if (traps[i].transform.position.y == sManager.transform.position.y)
                    {
                        if (sManager.box.enabled)
                        {
                            if (playerTr.position.x == sManager.transform.position.x - 0.5f)
                            {
                                if (playerTr.position.y == sManager.transform.position.y)
                                {
                                    // Example: a sight on a swamp at (3,2), with the player at
                                    // (3.5,2) moving RIGHT, gives the track point (4,2).
                                    switch (playerMgr.inSwampPlayerDir)
                                    {
                                        case (int)PlayerManager.EnumMove.LEFT:
                                            zombieState.trackX = playerTr.position.x - 0.5f;
                                            zombieState.trackY = playerTr.position.y;
                                            break;
                                        case (int)PlayerManager.EnumMove.RIGHT:
                                            zombieState.trackX = playerTr.position.x + 0.5f;
                                            zombieState.trackY = playerTr.position.y;
                                            break;
                                        case (int)PlayerManager.EnumMove.UP:
                                            zombieState.trackX = playerTr.position.x;
                                            zombieState.trackY = playerTr.position.y + 0.5f;
                                            break;
                                        case (int)PlayerManager.EnumMove.DOWN:
                                            zombieState.trackX = playerTr.position.x;
                                            zombieState.trackY = playerTr.position.y - 0.5f;
                                            break;
                                    }

                                    // Unlike the first case, this one also sets isTracking and
                                    // shows the eye mark through SetExMark.
                                    zombieState.isTracking = true;

                                    SetExMark(true);

                                    return true;
                                }
                            }
                            // The four neighbour tests run left, right, up, down in that order,
                            // and the first match returns.
                            if (playerTr.position.x == sManager.transform.position.x + 0.5f)
                            {
                                if (playerTr.position.y == sManager.transform.position.y)
                                {
                                    switch (playerMgr.inSwampPlayerDir)
                                    {
                                        case (int)PlayerManager.EnumMove.LEFT:
                                            zombieState.trackX = playerTr.position.x - 0.5f;
                                            zombieState.trackY = playerTr.position.y;
                                            break;
                                        case (int)PlayerManager.EnumMove.RIGHT:
                                            zombieState.trackX = playerTr.position.x + 0.5f;
                                            zombieState.trackY = playerTr.position.y;
                                            break;
                                        case (int)PlayerManager.EnumMove.UP:
                                            zombieState.trackX = playerTr.position.x;
                                            zombieState.trackY = playerTr.position.y + 0.5f;
                                            break;
                                        case (int)PlayerManager.EnumMove.DOWN:
                                            zombieState.trackX = playerTr.position.x;
                                            zombieState.trackY = playerTr.position.y - 0.5f;
                                            break;
                                    }

                                    zombieState.isTracking = true;

                                    SetExMark(true);
                                    return true;
                                }
                            }
                            if (playerTr.position.y == sManager.transform.position.y + 0.5f)
                            {
                                if (playerTr.position.x == sManager.transform.position.x)
                                {
                                    switch (playerMgr.inSwampPlayerDir)
                                    {
                                        case (int)PlayerManager.EnumMove.LEFT:
                                            zombieState.trackX = playerTr.position.x - 0.5f;
                                            zombieState.trackY = playerTr.position.y;
                                            break;
                                        case (int)PlayerManager.EnumMove.RIGHT:
                                            zombieState.trackX = playerTr.position.x + 0.5f;
                                            zombieState.trackY = playerTr.position.y;
                                            break;
                                        case (int)PlayerManager.EnumMove.UP:
                                            zombieState.trackX = playerTr.position.x;
                                            zombieState.trackY = playerTr.position.y + 0.5f;
                                            break;
                                        case (int)PlayerManager.EnumMove.DOWN:
                                            zombieState.trackX = playerTr.position.x;
                                            zombieState.trackY = playerTr.position.y - 0.5f;
                                            break;
                                    }
                                    zombieState.isTracking = true;
                                    SetExMark(true);

                                    return true;
                                }
                            }
                            if (playerTr.position.y == sManager.transform.position.y - 0.5f)
                            {
                                if (playerTr.position.x == sManager.transform.position.x)
                                {
                                    switch (playerMgr.inSwampPlayerDir)
                                    {
                                        case (int)PlayerManager.EnumMove.LEFT:
                                            zombieState.trackX = playerTr.position.x - 0.5f;
                                            zombieState.trackY = playerTr.position.y;
                                            break;
                                        case (int)PlayerManager.EnumMove.RIGHT:
                                            zombieState.trackX = playerTr.position.x + 0.5f;
                                            zombieState.trackY = playerTr.position.y;
                                            break;
                                        case (int)PlayerManager.EnumMove.UP:
                                            zombieState.trackX = playerTr.position.x;
                                            zombieState.trackY = playerTr.position.y + 0.5f;
                                            break;
                                        case (int)PlayerManager.EnumMove.DOWN:
                                            zombieState.trackX = playerTr.position.x;
                                            zombieState.trackY = playerTr.position.y - 0.5f;
                                            break;
                                    }

                                    zombieState.isTracking = true;

                                    SetExMark(true);

                                    return true;

                                }
                            }
                        }
                    }
                }

            }
        }
        return false;
    }

    #endregion

    /// <summary>
    /// Puts the zombie into the conflict countdown: maxConflict 2 and sturnCount 3 give two held
    /// turns (traced in Interchange). A hit particle is spawned one unit above the zombie, and the
    /// model is offset to info._conflictPos until ResetConflictPos. isSturn is left as it is, and
    /// Interchange checks it before isConflict.
    /// </summary>
    public void SetConflict(ConflictManager.ZombieInfo info)
    {
        maxConflict = 2;
        curConflict = 0;
        
        SetAnim("hit_conflict");
        sturnCount = 3;
        eyeGameObject.SetActive(false);
        TrackingManager.instance.SetTrackingSight(this, false);
        moveTargetMarkControl(false, false);
        Vector3 trackingMarkPos = transform.position;
        trackingMarkPos.y += 1;
        GameObject tempHit = (GameObject)Instantiate(hitParticle, trackingMarkPos, transform.rotation);
        // GetComponentsInChildren also returns the particle root's own Transform, so the root and
        // all its children move to the "Particle" sorting layer.
        Transform[] tempTr = tempHit.GetComponentsInChildren<Transform>();
        for (int i = 0; i < tempTr.Length; i++)
        {
            tempTr[i].gameObject.renderer.sortingLayerName = "Particle";
        }

        for (int i = 0; i < sightManagers.Length; i++)
        {
            sightManagers[i].SetSightState(false, false);
        }
        zombieState.isConflict = true;
        zombieRoot.gameObject.transform.localPosition = info._conflictPos;
    }

    /// <summary>
    /// Forces the unmirrored scale before the attack, as SetAnim("attack") also does.
    /// </summary>
    public void SetAttackAnim()
    {
        zombieRoot.transform.localScale = new Vector3(1f, 1f, 1f);
        SetAnim("attack");
    }

    /// <summary>
    /// Performs the sight refresh on its own after a sighting, so the sight shown while tracking
    /// has obstacles and level-2 shadows applied.
    /// </summary>
    public void ShowTrackingShadows()
    {
        for (int i = 0; i < sightManagers.Length; i++)
        {
            sightManagers[i].SetSightState(false, true);
            sightManagers[i].CheckObstacle(obstacleBoxs);
        }

        sList = shadowMgr.GetShadowList(sightManagers, transform, zombieState);

        for (int s = 0; s < sightManagers.Length; s++)
        {
            for (int i = 0; i < sList.Count; i++)
            {
                tempString = ((int)(sightManagers[s].transform.localPosition.x)).ToString() + "," + ((int)(sightManagers[s].transform.localPosition.y)).ToString();

                if (tempString.Equals(sList[i].GetShadowPos()) && sList[i].GetShadowLevel() == 2)
                {
                    sightManagers[s].SetSightState(false, false);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The eye mark follows isTracking alone: it plays "ExclaMark" while tracking and is hidden
    /// otherwise.
    /// </summary>
    public void SetDirectionMark()
    {
        if (zombieState.isTracking)
        {
            eyeGameObject.SetActive(true);

            eyeAnimator.Play("ExclaMark");
        }
        else
        {
            eyeGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the weapon mark only when the player is level with or behind the zombie's facing:
    /// facing Left needs player x ≥ zombie x, Right x ≤, Up y ≤, and Down y ≥. Example: a zombie
    /// facing Left at (4,2) qualifies with the player at (4,5) but not at (3,2). When flag is true
    /// and the test fails, the mark keeps its current state.
    /// </summary>
    public void SetAttackMark(bool flag)
    {
        if (flag)
        {
            switch (zombieState._lookDir)
            {
                case EnumLookDirection.Left:
                    if (playerTr.position.x >= transform.position.x)
                    {
                        weaponMesh.enabled = true;
                        weaponAnimator.Play("CanAttack");
                    }
                    break;
                case EnumLookDirection.Right:
                    if (playerTr.position.x <= transform.position.x)
                    {
                        weaponMesh.enabled = true;
                        weaponAnimator.Play("CanAttack");
                    }
                    break;
                case EnumLookDirection.Up:
                    if (playerTr.position.y <= transform.position.y)
                    {
                        weaponMesh.enabled = true;
                        weaponAnimator.Play("CanAttack");
                    }
                    break;
                case EnumLookDirection.Down:
                    if (playerTr.position.y >= transform.position.y)
                    {
                        weaponMesh.enabled = true;
                        weaponAnimator.Play("CanAttack");
                    }
                    break;
            }
        }
        else
        {
            weaponMesh.enabled = false;
        }
    }

    
    /// <summary>
    /// Plays a clip on this zombie's AudioSource after delay seconds, or not at all while
    /// UserData.enableSFX is off. The locate sound also triggers the player's detect effect and a
    /// camera shake, and gets quieter as GlobalSightManager's zombieLocateSoundCount rises: volume
    /// 1 at 0, 0.5 at 1, and 0.25 from 2 on. SFXZombieAlarm2 plays at 0.5, and any other clip uses
    /// SoundManager's distance volume.
    /// </summary>
    public IEnumerator CoPlayOneShot(AudioClip clip, float delay = 0.0f)
    {
        if(!UserData.enableSFX)
            yield break;

        yield return new WaitForSeconds(delay);

        #region 소리 크기 처리
        if (clip == locateSound)
        {
            playerMgr.fxDetect.Play();
            StartCoroutine(Vibrate());
            switch (GlobalSightManager.instance.zombieLocateSoundCount)
            {
                case 0:
                    audioSource.volume = 1f;
                    break;
                case 1:
                    audioSource.volume = 0.5f;
                    break;
                default:
                    audioSource.volume = 0.25f;
                    break;
            }
        }
        else if (clip == SFXZombieAlarm2)
        {
            audioSource.volume = 0.5f;
        }
        else
        {

            audioSource.volume = SoundManager.instance.getVolumeByDistance(gameObject);

        }
        
        #endregion

        audioSource.PlayOneShot(clip);
    }

    /// <summary>
    /// Shakes the main camera for 0.3 s by adding a random offset of up to ±0.05 in x and y each
    /// frame. The saved position is restored before each new offset, so the offsets do not add up,
    /// and is restored again after the full shake. The shake stops early once
    /// playerMgr.IsPlayerTurn is false.
    /// </summary>
    private IEnumerator Vibrate()
    {
        float deltaTime = 0f;
        float shakeTime = 0.3f;
        float shakeSense = 0.05f; // 진동감
        Vector3 tempPos = Camera.main.transform.position;

        while (deltaTime < shakeTime)
        {
            if(!playerMgr.IsPlayerTurn)
                yield break;

            deltaTime += Time.deltaTime;

            Camera.main.transform.position = tempPos;
            Vector3 pos = tempPos;

            pos.x = UnityEngine.Random.Range(-shakeSense, shakeSense);
            pos.y = UnityEngine.Random.Range(-shakeSense, shakeSense);
            pos.z = 0;

            Camera.main.transform.position += pos;

            yield return new WaitForEndOfFrame();
        }
        Camera.main.transform.position = tempPos;

    }
    /// <summary>
    /// Plays an animation named from the action and the facing. Attack and hit actions are handled
    /// first and ignore the facing; the hit ones schedule a later switch to a stunned idle through
    /// CoSetIdleAnim. Other actions get the prefix s_ for Left/Right, b_ for Up and f_ for Down.
    /// Example: facing Right, "move" plays "s_move" with zombieRoot mirrored.
    /// </summary>
    public void SetAnim(string action)
    {
        // sb is reused between calls, so it is cleared first; otherwise the name would keep the
        // previous action.
        sb.Remove(0, sb.Length);

        if (action.Equals("attack"))
        {
            zombieRoot.transform.localScale = new Vector3(1f, 1f, 1f);
            anim.Play("s_attack");
            return;
        }
        if (action.Equals("hit"))
        {
            // Hit reactions flip the current mirroring instead of following the facing.
            if (zombieRoot.transform.localScale.x == 1)
            {
                zombieRoot.transform.localScale = new Vector3(-1, 1, 1);

            }
            else
            {
                zombieRoot.transform.localScale = new Vector3(1, 1, 1);
            }
            anim.Play("s_hit");
            fxBloodHammer.Play();

            StartCoroutine(CoSetIdleAnim(IdleType.groogy));

            return;

        }
        if (action.Equals("hit_conflict"))
        {
            if (zombieRoot.transform.localScale.x == 1)
            {
                zombieRoot.transform.localScale = new Vector3(-1, 1, 1);

            }
            else
            {
                zombieRoot.transform.localScale = new Vector3(1, 1, 1);
            }
            anim.Play("s_hit");

            StartCoroutine(CoSetIdleAnim(IdleType.groogy));

            return;
        }
        if (action.Equals("hit_elec"))
        {
            anim.Play("s_hit_elec");

            StartCoroutine(CoSetIdleAnim(IdleType.elec));
            
            return;
        }
        if (action.Equals("hit_arrow"))
        {
            anim.Play("s_hit_arrow");

            StartCoroutine(CoSetIdleAnim(IdleType.arrow));
            return;
        }


        // Left and Right also set the mirroring (scale x 1 and -1), while Up and Down keep
        // whatever scale is current.
        switch (zombieState._lookDir)
        {
            case EnumLookDirection.Left:
                zombieRoot.transform.localScale = new Vector3(1, 1, 1);
                sb.AppendFormat("s_{0}", action);
                break;
            case EnumLookDirection.Right:
                zombieRoot.transform.localScale = new Vector3(-1, 1, 1);
                sb.AppendFormat("s_{0}", action);
                break;
            case EnumLookDirection.Up:
                sb.AppendFormat("b_{0}", action);
                break;
            case EnumLookDirection.Down:
                sb.AppendFormat("f_{0}", action);
                break;
        }
        anim.Play(sb.ToString());
    }

    /// <summary>
    /// Starts the full search one frame later without clearing the return cell.
    /// </summary>
    private IEnumerator CoZombieSearch()
    {

        yield return null;
        StartCoroutine(CoZombieSearch(false));
    }

    /// <summary>
    /// Shows or hides the moveTargetObject marker. With isConflict the marker pulses through
    /// CoAlphaEffect; otherwise it plays "warning". Its position is the last path entry for a
    /// tracking boss, the cell one step toward the current spot for a patrolling boss, and for
    /// other zombies the return cell in a conflict or the track point otherwise. A position whose x
    /// is -5 is replaced by the zombie's own position.
    /// </summary>
    public void moveTargetMarkControl(bool isShow, bool isConflict)
    {
        Vector3 posTemp;
        switch (isShow)
        {
            case false:
                moveTargetRenderer.enabled = false;
                break;
            case true:

                moveTargetRenderer.enabled = true;
                if (isConflict)
                {
                    StartCoroutine(CoAlphaEffect());
                }
                else
                {
                    moveTargetAnim.Play("warning");
                }



                posTemp = Vector3.zero;
                if (zombieState._type == EnumType.Boss)
                {
                    if (zombieState.isTracking)
                    {
                        posTemp = new Vector3(zombieState.moveTargetList[zombieState.moveTargetList.Count - 1].x, zombieState.moveTargetList[zombieState.moveTargetList.Count - 1].y, 0);
                    }
                    else
                    {
                        // As in CoZombieBossPatrol, curSpot advances when the boss already stands
                        // on its spot, so showing the marker can change the patrol index.
                        if (zombieState.bossSpot[zombieState.curSpot].x == transform.position.x)
                        {
                            if (zombieState.bossSpot[zombieState.curSpot].y == transform.position.y)
                            {
                                zombieState.curSpot++;
                                if (zombieState.curSpot == zombieState.SpotCount)
                                {
                                    zombieState.curSpot = 0;
                                }
                            }
                        }

                        if (zombieState.bossSpot[zombieState.curSpot].x < transform.position.x)
                        {
                            posTemp = new Vector3(transform.position.x - 1, transform.position.y, 0);

                        }
                        else if (zombieState.bossSpot[zombieState.curSpot].x > transform.position.x)
                        {
                            posTemp = new Vector3(transform.position.x + 1, transform.position.y, 0);

                        }
                        else if (zombieState.bossSpot[zombieState.curSpot].y > transform.position.y)
                        {
                            posTemp = new Vector3(transform.position.x, transform.position.y + 1, 0);

                        }
                        else if (zombieState.bossSpot[zombieState.curSpot].y < transform.position.y)
                        {
                            posTemp = new Vector3(transform.position.x, transform.position.y - 1, 0);

                        }
                    }
                }
                else
                {
                    if (isConflict)
                    {
                        posTemp = new Vector3(zombieState.returnX, zombieState.returnY, 0);
                    }
                    else
                    {
                        posTemp = new Vector3(zombieState.trackX, zombieState.trackY, 0);
                    }
                }
                if (posTemp.x == -5)
                {
                    moveTargetRenderer.transform.position = transform.position;

                }
                else
                {
                    moveTargetRenderer.transform.position = posTemp;
                }
                // The marker's draw order follows its new position.
                orderManager.SetOrder(moveTargetObject, moveTargetObject.transform.position, OrderManager.OrderType.MoveTarget);
                break;

        }
        
    }

    /// <summary>
    /// Pulses the marker's alpha by 0.1 every 0.05 s, down until it drops below 0.1 and up until it
    /// passes 0.9, by starting itself again each time. Starting from 1, a full down-and-up cycle
    /// takes about 20 steps, roughly one second. Once the marker renderer is disabled, the chain
    /// stops and the renderer color is reset to opaque white.
    /// </summary>
    private IEnumerator CoAlphaEffect()
    {

        if (!moveTargetRenderer.enabled)
        {
            moveTargetRenderer.color = new Color(1f, 1f, 1f, 1f);
            upAndDown = false;
            yield break;
        }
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
        moveTargetRenderer.color = color;
        yield return new WaitForSeconds(0.05f);
        StartCoroutine(CoAlphaEffect());
    }

    public void SetHitEffect(float scaleX)
    {
        StartCoroutine(CoHitEffect());
    }
    private IEnumerator CoHitEffect()
    {
        yield return null;
    }

    /// <summary>
    /// 스왑 체크 
    /// </summary>
    private bool CheckSwampRotation()
    {
        // Returns true when the track point is off the axis the zombie faces: a different trackY
        // while facing Left or Right, or a different trackX while facing Up or Down. Interchange
        // then searches in place instead of walking straight. Example: a zombie facing Left at
        // (4,2) with the track at (2,3) returns true.
        if (zombieState._lookDir == EnumLookDirection.Left || zombieState._lookDir == EnumLookDirection.Right)
        {
            if (zombieState.trackY != transform.position.y)
            {
                return true;

            }
            else
            {
                return false;
            }
        }
        else
        {
            if (zombieState.trackX != transform.position.x)
            {
                return true;

            }
            else
            {
                return false;
            }
        }

    }

    /// <summary>
    /// Restores a zombie from checkpoint data in this order: position, model offset and mirroring,
    /// the boss path, the facing (re-laying sights if it changed), then tracking, conflict and stun
    /// state, and finally the matching idle animation and sight.
    /// </summary>
    public void LoadSaveData(CheckPointManager.ZombieData data)
    {
        transform.position = data.pos;
        orderManager.SetOrder(gameObject, gameObject.transform.position, OrderManager.OrderType.Zombie);

        zombieRoot.transform.localPosition = data.localPos;
        zombieRoot.transform.localScale = data.scale;
        // Only a boss restores its path, index and bossWait.
        if (zombieState._type == EnumType.Boss)
        {
            zombieState.moveTargetList = new List<BossSpot>();

            zombieState.moveTargetList = data.moveTargetList;
            zombieState.curSpot = data.curSpot;
            zombieState.bossWait = data.bossWait;
        }

        // Sights are re-laid only if the saved facing differs from the current one; tempDirection
        // holds the current facing for ChangeZombieSight.
        tempDirection = zombieState._lookDir;
        zombieState._lookDir = data.lookDir;
        if (tempDirection != zombieState._lookDir)
        {
            ChangeZombieSight();
        }

        // CoRenewSight sets returnX/returnY to -5 before its first yield, which happens inside
        // StartCoroutine. Restoring them from data below, after this call, is what keeps the saved
        // values. Its sight rebuild runs a frame later with the restored state, and it then calls
        // playerMgr.ExitZombieTurn.
        StartCoroutine(CoRenewSight());

        zombieState.isTracking = data.isTracking;
        zombieState.trackX = data.trackX;
        zombieState.trackY = data.trackY;

        // A saved tracking zombie gets its eye mark, shadows and tracking sight back at once.
        if (zombieState.isTracking)
        {
            eyeGameObject.SetActive(true);
            eyeAnimator.Play("ExclaMark");

            ShowTrackingShadows();
            TrackingManager.instance.SetTrackingSight(this, true, zombieState.trackX, zombieState.trackY);

        }

        zombieState.isConflict = data.isConflict;
        zombieState.returnX = data.returnX;
        zombieState.returnY = data.returnY;
        curConflict = data.curConflict;
        maxConflict = data.maxConflict;

        sturnCount = data.sturnCount;
        zombieState.isSturn = data.isSturn;
        curSturn = data.curSturn;
        maxSturn = data.maxSturn;

        // A saved conflict or stun resumes in the groggy idle with its sights hidden. If the save
        // was on the last held turn (sturnCount 1), the tracking sight preview is shown again as
        // Interchange would show it; otherwise the marker is hidden.
        if (zombieState.isConflict)
        {
            SetAnim("idle_groogy");
            if (sturnCount == 1)
            {
                if (zombieState._type == EnumType.Boss)
                {

                }
                else
                {
                    if (zombieState.returnX == -5f)
                    {
                        TrackingManager.instance.SetTrackingSight(this, true, true, transform.position.x, transform.position.y);
                    }
                    else
                    {
                        TrackingManager.instance.SetTrackingSight(this, true, true, zombieState.returnX, zombieState.returnY);
                    }
                }
            }
            else
            {
                moveTargetMarkControl(false, false);

            }
            
            for (int i = 0; i < sightManagers.Length; i++)
            {
                sightManagers[i].SetSightState(false, false);
            }

        }
        else if (zombieState.isSturn)
        {
            // A saved stun is restored the same way as a conflict.
            SetAnim("idle_groogy");
            if (sturnCount == 1)
            {
                if (zombieState._type == EnumType.Boss)
                {

                }
                else
                {
                    if (zombieState.returnX == -5f)
                    {
                        TrackingManager.instance.SetTrackingSight(this, true, true, transform.position.x, transform.position.y);
                    }
                    else
                    {
                        TrackingManager.instance.SetTrackingSight(this, true, true, zombieState.returnX, zombieState.returnY);
                    }
                }
            }
            else
            {
                moveTargetMarkControl(false, false);

            }
            for (int i = 0; i < sightManagers.Length; i++)
            {
                sightManagers[i].SetSightState(false, false);
            }
        }
        else
        {
            SetAnim("idle1");
        }
    }

    /// <summary>
    /// Switches a hit animation to its stunned idle after a delay, but only if the hit animation is
    /// still playing, so an animation started in the meantime is not replaced. Delays after the
    /// first frame: groogy waits 1.9 s for Patrol and 0.6 s otherwise, elec switches at once, and
    /// arrow waits 0.5 s for a boss and 0.8 s otherwise.
    /// </summary>
    private IEnumerator CoSetIdleAnim(IdleType idleType)
    {
        yield return null;
        switch (idleType)
        {
            case IdleType.groogy:
                if (zombieState._type == EnumType.Patrol)
                {
                    yield return new WaitForSeconds(1.9f);
                }
                else
                {
                    yield return new WaitForSeconds(0.6f);
                }
                
                if (anim.IsPlaying("s_hit"))
                {
                    anim.Play("s_idle_groogy");
                }
                break;
            case IdleType.elec:
                if (anim.IsPlaying("s_hit_elec"))
                {
                    anim.Play("s_idle_elec");
                }
                break;
            case IdleType.arrow:
                if (zombieState._type == EnumType.Boss)
                {
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    yield return new WaitForSeconds(0.8f);
                }
                
                if (anim.IsPlaying("s_hit_arrow"))
                {
                    anim.Play("s_idle_groogy");
                }
                break;
        }
    }

    /// <summary>
    /// true saves the model's local position, moves it 0.3 along x (+0.3 at scale x 1, -0.3 at -1)
    /// and plays "s_attack"; false puts the model back and returns to idle. Because of the int
    /// cast, a scale other than 1 or -1 leaves the model where it is. Calls must come in true/false
    /// pairs, because false restores whatever the last true call saved.
    /// </summary>
    private void KillCitizen(bool isKilling)
    {
        switch (isKilling)
        {
            case false:
                zombieRoot.transform.localPosition = saveZombieRootPos;
                SetAnim("idle1");
                break;
            case true:
                saveZombieRootPos = zombieRoot.transform.localPosition;
                switch ((int)zombieRoot.transform.localScale.x)
                {
                    case 1:
                        zombieRoot.transform.localPosition = new Vector3(0.3f, 0, 0);
                        break;
                    case -1:
                        zombieRoot.transform.localPosition = new Vector3(-0.3f, 0, 0);
                        break;
                }

                anim.Play("s_attack");

                break;
        }
    }

    private void OnDestroy()
    {
    }

}
