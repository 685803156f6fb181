/*
 * Holds the per-zombie state that the turn coroutines read and write. ZombieState carries the
 * type, facing and rotation, the mode flags, the track point, the boss path and patrol spots, and
 * the return cell; BossSpot is one x/y cell. The counters below drive the stun and conflict
 * countdowns in Interchange, and moveSpeed sets how fast a one-cell slide plays.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class ZombieManager : MonoBehaviour
{
    public class ZombieState
    {
        public EnumType _type;
        public EnumLookDirection _lookDir;
        public EnumRotDirection _rotDir;

        public bool isTracking;
        public bool isConflict;
        public bool isRun;
        public bool isFaint;
        public bool isSturn;

        public float trackX;
        public float trackY;
        /// <summary>
        /// Cells per step: each move's endPos is startPos ± moveDistance, except CoZombieConflict's
        /// fixed one-unit steps.
        /// </summary>
        public float moveDistance = 1f; 

        /// 보스
        public List<BossSpot> bossSpot;         // W
        public List<BossSpot> moveTargetList;       // 이동 경로
        public float bossPatrolX;               // 내부 트래킹 용
        public float bossPatrolY;
        public int SpotCount;                   // 정찰 횟수 ( W 기준 )
        /// <summary>
        /// Indexes bossSpot while patrolling and moveTargetList while tracking; it equals
        /// moveTargetList.Count once the path is used up.
        /// </summary>
        public int curSpot;                     // 현재 정찰 횟수 ( W 기준 )
        public bool bossWait;                   // 보스 상태 - W 준비 - 미트래킹

        /// 충돌
        public float returnX = -5;              // 눈 위치
        public float returnY = -5;
    }

    public struct BossSpot
    {
        public float x;
        public float y;
    }

    private enum IdleType
    {
        groogy,
        elec,
        arrow
    }

    #region 상태 카운트
    private int curFaint;
    private int maxFaint;
    public int curConflict;
    public int maxConflict;
    /// <summary>
    /// Shared by stuns and conflicts; Interchange shows the tracking sight preview when it reaches
    /// 1.
    /// </summary>
    public int sturnCount;
    public int curSturn;
    public int maxSturn;
    #endregion

    public float moveSpeed = 1.6f;

    #region 예비형 변수
    private Vector3 rightDirPos = new Vector3(0.5f, 1.8f, 0);
    private Vector3 leftDirPos = new Vector3(-0.5f, 1.8f, 0);
    private Vector3 upDirPos = new Vector3(0f, 2.3f, 0);
    private Vector3 downDirPos = new Vector3(0f, 1.3f, 0);
    #endregion


    private float[] limitPos;
    private List<BoxCollider2D> obstacleBoxs;
    private List<GameObject> fences;
    private List<BoxCollider2D> fenceBoxs;
    private List<GameObject> traps;
    private List<BoxCollider2D> doorBoxs;
    private List<ItemManager> citizenItemManagers;

    private string tempString;                  // 추가 연산용
    private StringBuilder sb;                   // 추가 연산용

    public string zombieType;                   // 사망보고용 - 타입별 사망연출

    private bool isAddMoveTargetCheck;
    private Vector3 saveZombieRootPos;

}
