using UnityEngine;
using System.Collections;

public class SightState : MonoBehaviour {
    
    /// <summary>
    /// Each Awake overwrites this, so it points at whichever sight cell woke last.
    /// </summary>
    public static SightState instance;
    private int shadow = 0;
    
    private MeshRenderer meshRenderer;
    private BoxCollider2D boxCollider;
    private float targetX;
    private float targetY;
    private bool isTracking = false;
    private float flashCount = .5f;

    public enum EnumType { StartPoint, Normal };
    public EnumType sightType = EnumType.StartPoint;

    public Material[] materials;

    void Awake()
    {
        instance = this;
        meshRenderer = GetComponent<MeshRenderer>();
        boxCollider = GetComponent<BoxCollider2D>();
    }

    #region 시야판 안에 벽이 있을 때 벽에 부딫혀서 끊기는 시각화에 대한 처리 함수들
    /// <summary>
    /// The setter adds instead of assigning; the cell hides and stops colliding only when the total
    /// is exactly 2, so setting 2 twice gives 4 and hides nothing.
    /// </summary>
    public int ShadowValue
    {
        get { return shadow; }
        set { 
            shadow += value;
            if (shadow == 2)
            {
                meshRenderer.enabled = false;
                boxCollider.enabled = false;
            }
        }
    }

    /// <summary>
    /// Shows the mesh again only in debug sight mode, but always turns the collider back on so
    /// sight detection works.
    /// </summary>
    public void ResetShadow()
    {
        shadow = 0;
        if (UIDebug.instance.zombieSight)
        {
            meshRenderer.enabled = true;
        }
        boxCollider.enabled = true;
    }

    /// <summary>
    /// isSightFlash is not read; the cell is always shown at 0.3 alpha.
    /// </summary>
    public void ShowZombieSearchSight(bool isSightFlash)
    {
        meshRenderer.enabled = true;
        
        Color c = new Color(1f, 1f, 1f, 0.3f);
        meshRenderer.material.SetColor("_TintColor", c);

        boxCollider.enabled = true;
    }

    public void ResetBoxCollider()
    {
        shadow = 0;
        
        if (UIDebug.instance.zombieSight)
        {
            meshRenderer.enabled = true;
        }

        boxCollider.enabled = true;
    }
    #endregion 그림자 효과 처리 함수 끝

    #region 시야를 추적처리하는 함수
    public void TrackingShadow()
    {
        shadow = 0;
        boxCollider.enabled = true;

        if (UIDebug.instance.zombieSight)
        {
            meshRenderer.enabled = true;
        }

        // materials needs at least two entries; index 1 is the tracking look.
        meshRenderer.material = materials[1];
    }

    public void SetNormalSight()
    {
        isTracking = false;
    }

    /// <summary>
    /// Both branches act the same in normal play; a position match only returns early.
    /// </summary>
    public void SetTargetSight(float trackX, float trackY, bool isOutSight)
    {
        //좀비의 시야의 중앙좌표가 주인공의 좌표와 일치하고
        //디버깅 모드로 좀비의 시야를 보고있지 않는 상태 즉, 게임초기화면일 때:
        if (transform.position.x == trackX)
        {
            if (transform.position.y == trackY)
            {
                if (!UIDebug.instance.zombieSight)
                {
                    meshRenderer.material = materials[1];

                    //시야 반짝임 연출
                    flashCount = .5f;

                    //Zombie Tracking은 시야에 대한 추적이므로 시야판만 활성화
                    //시야 밖으로 나간 후 시야에도 들어 올 때도 시야판만 활성화
                    if (!isTracking && isOutSight)
                    {
                        meshRenderer.enabled = true;
                    }
                    //하나의 시야판 좌표를 추적한 후 다시 반복 추적하는 일을 방지하고자 한번만 true로 바꿔준다.
                    if (isTracking == false)
                    {
                        isTracking = true;
                    }
                    
                    // Each call starts a new flash chain, so repeated calls run several fades at
                    // once and speed up the fade.
                    StartCoroutine(SightFlash());
                }
                else //그 외, 디버그 모드로 게임을 플레이할 때.
                {
                    //디버그 용으로 시야를 보고 있는 상태에서 주인공의 좌표가 시야와 만나면 시야 추적만 해준다.
                    meshRenderer.material = materials[1];
                }
                return;
            }
        }

        //시야의 중앙좌표와 주인공의 좌표가 일치하지 않을 때.
        if (!UIDebug.instance.zombieSight)
        {
            meshRenderer.material = materials[1];

            //시야 반짝임 연출
            flashCount = .5f;

            //Zombie Tracking은 시야에 대한 추적이므로 시야판만 활성화
            //시야 밖으로 나간 후 시야에도 들어 올 때도 시야판만 활성화
            if (!isTracking && isOutSight)
            {
                meshRenderer.enabled = true;
            }
            //하나의 시야판 좌표를 추적한 후 다시 반복 추적하는 일을 방지하고자 한번만 true로 바꿔준다.
            if (isTracking == false)
            {
                isTracking = true;
            }

            StartCoroutine(SightFlash());
        }
        else //그 외, 디버그 모드로 게임을 플레이할 때.
        {
            //디버그 용으로 시야를 보고 있는 상태에서 주인공의 좌표가 시야와 만나면 시야 추적만 해준다.
            meshRenderer.material = materials[1];
        }
    }
    #endregion 시야 추적 함수 끝

    #region 시야를 보여주는 함수들
    public void ShowEnableSight()
    {
        //시야판이 enabled 되어 활성화된 부분만 보여줌
        if (boxCollider.enabled && UIDebug.instance.zombieSight)
        {
            meshRenderer.enabled = true;
        }
    }

    //보여줘야할 부분들(boxCollider.enabled의 값이 true인 부분)이 벽에 부딫혀서 보이지 않는 부분이 있다면
    //shadow 값을 더함으로써 보여주지 않는다.(meshRenderer.enabled = false)
    public void CheckSight(System.Collections.Generic.List<BoxCollider2D> obstacleBoxs)
    {
        for (int i = 0; i < obstacleBoxs.Count; i++)
        {
            if (obstacleBoxs[i].enabled)
            {
                if (transform.position.x == obstacleBoxs[i].transform.position.x)
                {
                    if (transform.position.y == obstacleBoxs[i].transform.position.y)
                    {
                        ShadowValue = 2;
                    }
                }
            }
        }
    }

    //시야판을 보이지 않게 한다.
    public void SetSightFalse()
    {
        meshRenderer.enabled = false;
    }
    #endregion 시야판을 보여주는 함수 끝

    //0.1초 간격으로 시야판을 점점 투명하게 한 후 숨긴다.
    IEnumerator SightFlash()
    {
        yield return new WaitForSeconds(.1f);

        if (flashCount > 0.0f)
        {
            // Subtracting 0.1 in float may stop just above zero, which adds one more step.
            flashCount = flashCount - .1f;

            Color c = meshRenderer.material.GetColor("_TintColor");
            c.a = flashCount;
            meshRenderer.material.SetColor("_TintColor", c);
            
            StartCoroutine(SightFlash());
        }
        else
        {
            meshRenderer.enabled = false;
        }
    }
}
