/*
 * Holds the references a ZombieManager works with: Inspector-assigned parts such as the model
 * root, animations, effects, audio clips and sightManagers, and private references that
 * SetZombieState fills in. sightManagers is the set of sight cells that each sight refresh and
 * player check walks. tempDirection keeps the pre-turn facing for ChangeZombieSight, and sList is
 * the shadow list each refresh overwrites.
 */
using ShadowMgr;
using System.Collections.Generic;
using UnityEngine;

public partial class ZombieManager : MonoBehaviour
{

    public ZombieState zombieState;

    public Animation anim;

    public GameObject zombieRoot;
    public tk2dSprite[] tkShadowSprites;
    public SkinnedMeshRenderer[] zombieSkinMesh;

    public GameObject hitParticle;
    public ParticleSystem fxBloodHammer;

    public ParticleSystem fxBloodArrowLeft;
    public ParticleSystem fxBloodArrowRight;
    public ParticleSystem fxBloodArrowCenter;

    public ParticleSystem fxBloodArrowFront;
    public ParticleSystem fxBloodArrowBack;

    public tk2dSpriteAnimator hitAnimator;

    public GameObject sightManager;
    public GameObject[] sights;

    public GameObject zombieUI;
    public GameObject moveTargetObject;


    public AudioClip locateSound;
    public AudioClip SFXZombieAlarm2;
    public AudioClip lookAroundSound;
    public AudioClip SFXZombieIdle2;
    public AudioClip SFXHitByArrow;


    public SightManager[] sightManagers;

    public bool isEarlyTracking;
    /// <summary>
    /// Cleared by CoZombieSearch both when it finds the player and when it gives up.
    /// </summary>
    public bool isShowGlobalSight;

    private AudioSource audioSource;

    private SightMgr sightMgr;
    private List<ShadowMgr.ShadowMgr.Shadow> sList;
    private ShadowMgr.ShadowMgr shadowMgr;
    private PlayerManager playerMgr;

    private tk2dSpriteAnimator[] temptkAnimators;
    private MeshRenderer[] tempMeshes;
    private Transform playerTr;
    private EnumLookDirection tempDirection;

    private StageManager stageMgr;
    private OrderManager orderManager;
    private Shader zombieShader;
    private SpriteRenderer moveTargetRenderer;

    private Animation moveTargetAnim;

    private bool upAndDown;
    /// <summary>
    /// color and upAndDown carry the marker pulse from one CoAlphaEffect call to the next.
    /// </summary>
    private Color color;

    public Shader whiteShader;

    private tk2dSpriteAnimator eyeAnimator;
    private GameObject eyeGameObject;
    private tk2dSpriteAnimator weaponAnimator;
    private MeshRenderer weaponMesh;

    
}
