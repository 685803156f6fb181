/*
 * Builds lists of cells hidden from a sight grid. Each entry is a Shadow holding a one-axis offset
 * string such as "3,0" or "0,-4" and a level. GetShadowList works from a zombie's sight pieces and
 * the fences along its look direction; GetWeaponShadowList uses weapon sight pieces and fences in
 * all four directions around the player. Offsets run outward to ±10, and SetShadow drops repeats,
 * so overlapping sources add each cell once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ShadowMgr
{
public class ShadowMgr : MonoBehaviour {
    
    /// <summary>
    /// Each call replaces this with a new list, so a list already returned is not changed by later
    /// calls.
    /// </summary>
    private List<Shadow> sList;

    /// <summary>
    /// The fence list and player transform are fetched from StageManager on first use and reused
    /// afterwards.
    /// </summary>
    private List<GameObject> fences;
    private Transform playerTr;
    private BoxCollider2D tempBoxCollider;
    

    public class Shadow
    {
        private int shadowLevel = 0;
        private string shadowPos = string.Empty;
        
        public Shadow()
        {

        }

        //리스트를 인자로 받아 동일한 포지션이 있으면 그 shadow레벨을 1에서 2로 바꾸고
        //아직 등록되지 않으면 새로 리스트에 추가한다.
        public void SetShadow(List<Shadow> list, string pos, int level)
        {
            // The lookup is linear in the list size. On a match this instance is not added, so
            // callers build a fresh Shadow for every call. Only an existing level of 1 is raised
            // to 2; any other level is left as it is.
            foreach (Shadow s in list)
            {
                if (s.GetShadowPos().Equals(pos))
                {
                    if (s.GetShadowLevel() == 1)
                    {
                        s.SetShadowLevel(2);
                    }
                    return;
                }
            }

            this.shadowPos = pos;
            this.shadowLevel = level;
            list.Add(this);
        }

        public string GetShadowPos()
        {
            return this.shadowPos;
        }

        public int GetShadowLevel()
        {
            return shadowLevel;
        }
        
        public void SetShadowLevel(int lev)
        {
            shadowLevel = lev;
        }
    }
    //적이 갖고있는 시야와 부딫치는 벽들을 그림자 처리하기 위한 리스트
    public List<Shadow> GetShadowList(SightManager[] sightManagers, Transform zombieTr, ZombieManager.ZombieState zombieState)
    {
        //펜스 목록은 null일 때만 초기화한다.
        if (fences == null)
        {
            fences = StageManager.instance.GetFences();
        }

        sList = new List<Shadow>();
        Shadow tempShadow = null;

        //적이 갖고 있는 시야를 검사해서 collider가 비활성화 되어있으면(벽에 부딫혀서 멈춘상태면)
        //shadow level을 2로 설정하여 리스트에 추가시킨다.
        for (int i = 0; i < sightManagers.Length; i++)
        {
            if (!sightManagers[i].box.enabled)
            {
                // A disabled box marks a sight piece cut off by a wall. Its truncated local offset
                // is shaded together with every cell beyond it: a piece at local (3,0) adds "3,0"
                // through "10,0", eight entries. x is checked before y, so only one axis is used,
                // and a piece at (0,0) adds nothing.
                int x = (int)sightManagers[i].transform.localPosition.x;
                int y = (int)sightManagers[i].transform.localPosition.y;

                if (x > 0)
                {
                    for (int j = x; j <= 10; j++)
                    {
                        tempShadow = new Shadow();
                        tempShadow.SetShadow(sList, j + ",0", 2);
                    }
                }
                else if (x < 0)
                {
                    for (int j = x; j >= -10; j--)
                    {
                        tempShadow = new Shadow();
                        tempShadow.SetShadow(sList, j + ",0", 2);
                    }
                }
                else if (y > 0)
                {
                    for (int j = y; j <= 10; j++)
                    {
                        tempShadow = new Shadow();
                        tempShadow.SetShadow(sList, "0," + j, 2);
                    }
                }
                else if (y < 0)
                {
                    for (int j = y; j >= -10; j--)
                    {
                        tempShadow = new Shadow();
                        tempShadow.SetShadow(sList, "0," + j, 2);
                    }
                }
            }
        }

        //펜스를 검사해서 적이 해당 펜스를 바라보고 있는 방향에 있으면서
        //펜스의 collider이 활성화 되어있으면 shadow level을 2로 설정하여 리스트에 추가시킨다.
        for (int i = 0; i < fences.Count; i++)
        {
            tempBoxCollider = fences[i].GetComponent<BoxCollider2D>();
            
            float fX = fences[i].transform.position.x;
            float fY = fences[i].transform.position.y;

            // Only the look direction is checked, so fences behind or beside the zombie are
            // ignored. Rows and columns are matched with float equality, so fence and zombie must
            // sit on the same grid value.
            switch (zombieState._lookDir)
            {
                case ZombieManager.EnumLookDirection.Left:
                    if (fX < zombieTr.position.x)
                    {
                        if (fY == zombieTr.position.y && tempBoxCollider.enabled)
                        {
                            // The fence's own cell is skipped: a fence at x 2 with the zombie at x
                            // 5 gives num -3, so "-4,0" through "-10,0" are shaded.
                            int num = (int)(fX - zombieTr.position.x);
                            for (int j = num - 1; j >= -10; j--)
                            {
                                tempShadow = new Shadow();
                                tempShadow.SetShadow(sList, j + ",0", 2);
                            }
                        }
                    }
                    break;
                case ZombieManager.EnumLookDirection.Right:
                    if (fX > zombieTr.position.x)
                    {
                        if (fY == zombieTr.position.y && tempBoxCollider.enabled)
                        {
                            // A fence at x 7 with the zombie at x 5 gives num 2, so "3,0" through
                            // "10,0" are shaded.
                            int num = (int)(fX - zombieTr.position.x);
                            for (int j = num + 1; j <= 10; j++)
                            {
                                tempShadow = new Shadow();
                                tempShadow.SetShadow(sList, j + ",0", 2);
                            }
                        }
                    }
                    break;
                case ZombieManager.EnumLookDirection.Up:
                    if (fY > zombieTr.position.y)
                    {
                        if (fX == zombieTr.position.x && tempBoxCollider.enabled)
                        {
                            // The same rule applies vertically: a fence two rows above shades
                            // "0,3" up to "0,10".
                            int num = (int)(fY - zombieTr.position.y);
                            for (int j = num + 1; j <= 10; j++)
                            {
                                tempShadow = new Shadow();
                                tempShadow.SetShadow(sList, "0," + j, 2);
                            }
                        }
                    }
                    break;
                case ZombieManager.EnumLookDirection.Down:
                    if (fY < zombieTr.position.y)
                    {
                        if (fX == zombieTr.position.x && tempBoxCollider.enabled)
                        {
                            int num = (int)(fY - zombieTr.position.y);
                            for (int j = num - 1; j >= -10; j--)
                            {
                                tempShadow = new Shadow();
                                tempShadow.SetShadow(sList, "0," + j, 2);
                            }
                        }
                    }                    
                    break;
            }
        }

        return sList;
    }

    public List<Shadow> GetWeaponShadowList(WeaponSightState[] sights)
    {
        //펜스 목록과 플레이어 위치는 null일 때만 초기화한다.
        if (fences == null)
        {
            fences = StageManager.instance.GetFences();
        }
        if (playerTr == null)
        {
            playerTr = StageManager.instance.GetPlayer().transform;
        }

        sList = new List<Shadow>();
        Shadow tempShadow = null;

        //시야의 shadow 값이 2 이상이면(벽에 부딫혀서 가려진 상태면)
        //shadow level을 2로 설정하여 리스트에 추가시킨다.
        for (int i = 0; i < sights.Length; i++)
        {
            // A weapon sight piece counts as blocked when its ShadowValue is 2 or more, not by a
            // disabled collider. Its offset is then shaded outward the same way GetShadowList does
            // it.
            if (sights[i].ShadowValue >= 2)
            {
                int x = (int)sights[i].gameObject.transform.localPosition.x;
                int y = (int)sights[i].gameObject.transform.localPosition.y;

                if (x > 0)
                {
                    for (int j = x; j <= 10; j++)
                    {
                        tempShadow = new Shadow();
                        tempShadow.SetShadow(sList, j + ",0", 2);
                    }
                }
                else if (x < 0)
                {
                    for (int j = x; j >= -10; j--)
                    {
                        tempShadow = new Shadow();
                        tempShadow.SetShadow(sList, j + ",0", 2);
                    }
                }
                else if (y > 0)
                {
                    for (int j = y; j <= 10; j++)
                    {
                        tempShadow = new Shadow();
                        tempShadow.SetShadow(sList, "0," + j, 2);
                    }
                }
                else if (y < 0)
                {
                    for (int j = y; j >= -10; j--)
                    {
                        tempShadow = new Shadow();
                        tempShadow.SetShadow(sList, "0," + j, 2);
                    }
                }
            }
        }

        //펜스를 검사해서 플레이어와 같은 줄에 있으면서
        //펜스의 collider이 활성화 되어있으면 shadow level을 2로 설정하여 리스트에 추가시킨다.
        for (int i = 0; i < fences.Count; i++)
        {
            tempBoxCollider = fences[i].GetComponent<BoxCollider2D>();

            float fX = fences[i].transform.position.x;
            float fY = fences[i].transform.position.y;

            // The four checks are separate ifs. A fence in the player's row is tested left and
            // right, and one in the player's column up and down; a fence on the player's own cell
            // matches none.
            if (fX < playerTr.position.x)
            {
                if (fY == playerTr.position.y && tempBoxCollider.enabled)
                {
                    // Casting truncates toward zero, so a fence at offset -2.5 gives num -2 and
                    // shading starts at "-3,0".
                    int num = (int)(fX - playerTr.position.x);
                    for (int j = num - 1; j >= -10; j--)
                    {
                        tempShadow = new Shadow();
                        tempShadow.SetShadow(sList, j + ",0", 2);
                    }
                }
            }

            if (fX > playerTr.position.x)
            {
                if (fY == playerTr.position.y && tempBoxCollider.enabled)
                {
                    int num = (int)(fX - playerTr.position.x);
                    for (int j = num + 1; j <= 10; j++)
                    {
                        tempShadow = new Shadow();
                        tempShadow.SetShadow(sList, j + ",0", 2);
                    }
                }
            }

            if (fY > playerTr.position.y)
            {
                if (fX == playerTr.position.x && tempBoxCollider.enabled)
                {
                    int num = (int)(fY - playerTr.position.y);
                    for (int j = num + 1; j <= 10; j++)
                    {
                        tempShadow = new Shadow();
                        tempShadow.SetShadow(sList, "0," + j, 2);
                    }
                }
            }

            if (fY < playerTr.position.y)
            {
                if (fX == playerTr.position.x && tempBoxCollider.enabled)
                {
                    int num = (int)(fY - playerTr.position.y);
                    for (int j = num - 1; j >= -10; j--)
                    {
                        tempShadow = new Shadow();
                        tempShadow.SetShadow(sList, "0," + j, 2);
                    }
                }
            }
        }

        // Entries from sight pieces come before fence entries, and where both reach a cell the
        // first one added stays.
        return sList;
    }
}
}
