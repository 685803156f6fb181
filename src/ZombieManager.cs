/*
 * SetZombieState prepares a spawned zombie. It caches scene objects from StageManager and from the
 * object named "OrderManager", takes the first tk2dSpriteAnimator under zombieUI as the eye mark
 * and the second as the weapon mark, and hides the marker and the eye. It then calls SetState and
 * SetSight. The behaviour methods read these fields, so this must run first, and SetSight needs
 * the facing that SetState sets.
 */
using UnityEngine;

public partial class ZombieManager : MonoBehaviour
{
    #region Zombie 초기 설정
    public void SetZombieState(StageManager.ZombieData zombieData)
    {
        color = new Color(1, 1, 1, 1);
        orderManager = GameObject.Find("OrderManager").GetComponent<OrderManager>();
        zombieShader = Shader.Find("tk2d/BlendVertexColor");
        sightMgr = sightManager.GetComponent<SightMgr>();
        shadowMgr = new ShadowMgr.ShadowMgr();
        playerMgr = StageManager.instance.GetPlayer().GetComponent<PlayerManager>();
        playerTr = StageManager.instance.GetPlayer().GetComponent<Transform>();
        stageMgr = StageManager.instance.GetComponent<StageManager>();
        audioSource = GetComponent<AudioSource>();

        obstacleBoxs = StageManager.instance.GetObstacleBoxs();
        fences = StageManager.instance.GetFences();
        fenceBoxs = StageManager.instance.GetFenceBoxs();
        doorBoxs = StageManager.instance.GetDoorBoxs();
        citizenItemManagers = StageManager.instance.GetCitizenItemManagers();
        traps = StageManager.instance.GetTraps();

        limitPos = StageManager.instance.GetLimitPos();
        #region 무브타겟

        moveTargetRenderer = moveTargetObject.GetComponent<SpriteRenderer>();
        moveTargetAnim = moveTargetObject.GetComponent<Animation>();
        moveTargetRenderer.enabled = false;

        #endregion

        #region 눈
        temptkAnimators = zombieUI.GetComponentsInChildren<tk2dSpriteAnimator>();
        // The order GetComponentsInChildren returns decides which child is the eye and which is
        // the weapon.
        eyeAnimator = temptkAnimators[0];
        eyeGameObject = temptkAnimators[0].gameObject;
        weaponAnimator = temptkAnimators[1];
        weaponMesh = temptkAnimators[1].gameObject.GetComponent<MeshRenderer>();
        eyeGameObject.SetActive(false);
        #endregion


        SetState(zombieData);
        SetSight();
    }

    #endregion
}
