/*
 * Decides which episode locks open and runs the unlock sequence. Init fills in each episode's star
 * requirement and shows the collected stars, capped at that requirement. If an episode has enough
 * stars and mission1 of its last stage is cleared, Init either starts the unlock or shows the
 * episode as already open. An unlock enables the next episode's first stage, saves the table,
 * plays the cut scene and scrolls the map. Once the cut scene ends, Update steps through a delay,
 * the unlock animation, the lock image fade, the cut-scene animation and a wait, then saves
 * progress and moves the profile marker. The popup methods only play sounds, and OnClickCutScene
 * and OnCutScene replay a cut scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;
using UnityEngine.UI;

public class EpisodeRockUI : MonoBehaviour {

    public GameObject BG;

    /// <summary>
    /// All these arrays are indexed by i, which stands for episode i+1 in the data tables.
    /// </summary>
    public GameObject[] episodeRock;
    public GameObject[] episodeUnRock;
    public Animation[] episodeUnRockAni;
    public Animation[] episodeCutSceneAni;
    public Image[] rockImage;

    public Text[] episodeMax;
    public Text[] episodeValue;
    public EpisodeInfoUI episodeInfoUI;

    public Profile profile;
    public ScrollBar scroll;
    public MapScroll mapScroll;

    /// <summary>
    /// Gates the unlock sequence in Update. rockAnimationIndex holds the episode index being
    /// unlocked, or -1 when there is none.
    /// </summary>
    public bool bRockEffect;
    private string episodeID;

    public bool bRockAnimation;
    private bool bCutSceneAnimation;
    /// <summary>
    /// Lock image alpha, which falls by fFade each frame, so it fades out in 20 frames.
    /// </summary>
    private float fAlpha = 1.0f;
    private float fFade = 0.05f;
    private int rockAnimationIndex = -1;
    public CutScene cutScene;
    public Button popupUnRockButton;

    bool bScroll;

    public float height;
    float targetHeight;
    StageSpotData spot;

    /// <summary>
    /// Step flags and 0.5 s timers for the unlock sequence, all reset in Init before it starts.
    /// </summary>
    bool bPlayOnce;
    bool bWaitTime;
    float fWaitTime;
    bool bStartTime;
    float fStartTime;
    bool bEffectTime;
    float fEffectTime;

    bool bAlpha;

    void Start () {
    

    }

    /// <summary>
    /// Uses the star counts already stored in episodeInfoUI.episodeValue. episode_id values are
    /// 1-based, so episode_id 3 writes episodeMax[2].
    /// </summary>
    public void Init() {
        List<Hashtable> episodeDataList = DataContainer.episodeDataInfoTableList;
        List<Hashtable> stageRockDataList = DataContainer.stageClearDataInfoTableList;

        for (int i = 0; i < episodeDataList.Count; ++i) {
            string episodeID = (string)episodeDataList[i]["episode_id"];
            string necessityStar = (string)episodeDataList[i]["necessity_star"];
            int iEpisodeID = int.Parse(episodeID);
            episodeMax[iEpisodeID - 1].text = necessityStar;
        }

        // Each episodeMax text must parse as an int, so every index below episodeValue.Length
        // needs its episode row.
        for (int i = 0; i < episodeValue.Length; ++i) {
            int value = episodeInfoUI.episodeValue[i];
            int max = int.Parse(episodeMax[i].text);

            // Caps the displayed count. Example: 30 stars against 25 needed shows 25.
            if (value >= max) {
                value = max;

                //최대 치면 먼저 해금되었는지 체크 합니다.
                //이유는 해금이 안되어 있으면, 에피소드락 오픈 애니메이션이 진행되어야 하기 때문입니다.

                //하지만 해당 스테이지를 클리어하지 않았다면? 당연히 열리지 않아야 하지 않겠습니까? 그래서 우선 해당 스테이지를 클리어했는지 확인합니다.
                int stageID = 0;
                // Picks the highest stage_id below (i+1)*100. Example: for i=1 with stages 101 to
                // 108 and 201, it picks 108. It stays 0 if no stage qualifies.
                for (int j = 0; j < stageRockDataList.Count; ++j) {
                    int iStageID = int.Parse(stageRockDataList[j]["stage_id"].ToString());
                    if (stageID < iStageID && iStageID < ((i + 1) * 100)) {
                        stageID = iStageID;
                    }
                }

                bool bClear = false;
                for (int j = 0; j < stageRockDataList.Count; ++j) {
                    if (stageRockDataList[j]["stage_id"].Equals(stageID.ToString())) {
                        // The row counts as cleared only when mission1_clear is exactly "true".
                        bClear = stageRockDataList[j]["mission1_clear"].Equals("true");
                    }
                }

                if (bClear) {
                    bool bExist = false;
                    //클리어 했으면? 컷씬을 진행해줍니다.
                    for (int j = 0; j < stageRockDataList.Count; ++j) {
                        // This is the first stage of the next episode. Example: i=0 looks for
                        // "101".
                        if (stageRockDataList[j]["stage_id"].Equals(((i + 1) * 100 + 1).ToString())) {
                            bExist = true;
                            bool bLocked = stageRockDataList[j]["stage_enable"].Equals("false");                            
                            if (bLocked) {
                                //락 에피소드 오픈 애니메이션 시작!
                                StageSpotData _spot = GameObject.Find(((i + 1) * 100 + 1).ToString()).GetComponent<StageSpotData>();
                                spot = _spot;
                                height = _spot.gameObject.transform.localPosition.y;
                                targetHeight = episodeRock[i].gameObject.transform.parent.localPosition.y;

                                // The stage is enabled and the whole table is saved as CSV before
                                // the animation runs. The in-memory row changes too, so a later
                                // Init takes the already-unlocked branch.
                                stageRockDataList[j]["stage_enable"] = "true";

                                string csvData = string.Empty;
                                LCStringParser.ParseTableListToCSV(stageRockDataList, out csvData);
                                DataIOManager.SaveCSVToStorage("StageClearData", csvData);

                                GameManager.bNextStage = false;
                                GameManager.bRockStage = false;
                                bRockEffect = true;
                                bRockAnimation = true;
                                bCutSceneAnimation = true;
                                bScroll = false;

                                bPlayOnce = false;
                                bWaitTime = false;
                                fWaitTime = 0.5f;
                                bStartTime = false;
                                fStartTime = 0.5f;
                                bEffectTime = false;
                                fEffectTime = 0.5f;

                                bAlpha = true;
                                rockAnimationIndex = i;

                                // The cut scene starts at once, and Update does nothing while it
                                // plays.
                                cutScene.OnPlayCutScene((i + 1).ToString());
                                mapScroll.ForceMove(targetHeight);

                                // Recording the number here stops the !bExist branch from playing
                                // this cut scene again.
                                UserData.playedCutSceneNum = i + 1;
                                UserData.SaveUserTable();
                            }
                            else {
                                //아니면 땜빵 수정 해줍니다. 못찾았을 경우도 추가
                                episodeRock[i].gameObject.SetActive(false);
                                // The episode is already unlocked, so saved progress is raised
                                // only if it lags behind. Example: i=1 with lastEpisode 2 sets
                                // episode 3 and stage 201.
                                episodeUnRock[i].gameObject.SetActive(true);

                                if (UserData.lastEpisode < (i + 2)) {
                                    UserData.lastEpisode = i + 2;
                                    UserData.lastStage = (i + 1) * 100 + 1;
                                    UserData.lastStageWithoutHidden = UserData.lastStage;
                                    UserData.currentStage = UserData.lastStage;
                                    UserData.currentEpisode = UserData.lastEpisode;
                                    UserData.SaveUserTable();
                                }
                            }
                            break;
                        }
                    }
                    // If the next episode has no first-stage row, it is shown as open and its cut
                    // scene plays only once, tracked by playedCutSceneNum.
                    if (!bExist) {
                        episodeRock[i].gameObject.SetActive(false);
                        episodeUnRock[i].gameObject.SetActive(true);

                        if ((i + 1) > UserData.playedCutSceneNum) {
                            cutScene.OnPlayCutScene((i + 1).ToString());
                            UserData.playedCutSceneNum = i + 1;
                            UserData.SaveUserTable();
                        }
                    }
                }
            }
            // Written for every episode, including ones still below their requirement.
            episodeValue[i].text = value.ToString();            
        }
    }

    public void OnClickCutScene(string _episodeID) {
        episodeID = _episodeID;
        // The popup button will call OnCutScene with the stored episode ID.
        popupUnRockButton.onClick.AddListener(OnCutScene);
    }

    public void OnCutScene() {
        // Replay mode is set before playback so CutScene shows its exit control and Escape ends
        // the replay.
        cutScene.bReplay = true;
        cutScene.OnPlayCutScene(episodeID);
    }

	public void PopupClick() {
		try
		{ 
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
			BGMManager.instance.PlayUIClip(BGMManager.UIType.OPEN);
		}catch
		{
			Debug.Log("BGMManager null exception");
		}
	}

	public void PopupClose() {
		try
		{ 
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLOSE);
		}catch
		{
			Debug.Log("BGMManager null exception");
		}
	}

	void Update () {
        // The sequence pauses while any cut scene plays. The else-if chain below runs at most one
        // step per frame.
        if (cutScene.bCutScenePlaying) {
            return;
        }

        if (bRockEffect) {
            // First waits until BG is inactive, then waits 0.5 s more.
            if (!BG.activeSelf && !bStartTime) {
                fStartTime -= Time.deltaTime;
                if (fStartTime < 0.0f) {
                    bStartTime = true;
                }
            }
            else if (bStartTime && bRockAnimation) {
                episodeUnRockAni[rockAnimationIndex].Play();
                bRockAnimation = false;
            }
            else if (!bRockAnimation && !bPlayOnce) {
                // Play is called each frame until it returns true.
                if (episodeUnRockAni[rockAnimationIndex].Play()) {
                    bPlayOnce = true;
                }
            }
            else if (bAlpha && bPlayOnce && !episodeUnRockAni[rockAnimationIndex].isPlaying) {
                rockImage[rockAnimationIndex].color = new Vector4(1.0f, 1.0f, 1.0f, fAlpha);
                fAlpha -= fFade;
                if (fAlpha <= 0.0f) {
                    rockImage[rockAnimationIndex].color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
                    episodeRock[rockAnimationIndex].gameObject.SetActive(false);
                    bAlpha = false;
                }
            }
            else if (!bAlpha && bCutSceneAnimation) {
                episodeUnRock[rockAnimationIndex].SetActive(true);
                episodeCutSceneAni[rockAnimationIndex].Play();
                bCutSceneAnimation = false;
            }
            else if (!bCutSceneAnimation && !bWaitTime && !episodeCutSceneAni[rockAnimationIndex].isPlaying) {
                fWaitTime -= Time.deltaTime;
                if (fWaitTime < 0.0f) {
                    bWaitTime = true;                    
                }
            }
            else if (bWaitTime && !episodeUnRockAni[rockAnimationIndex].isPlaying) {
                // Saves progress at the new episode's first stage and moves the profile marker to
                // an offset of -130 x and +70 y from that spot. It then scrolls to the spot height
                // stored in Init.
                List<Hashtable> localStageData = DataContainer.stageClearDataInfoTableList;
                for (int i = 0; i < localStageData.Count; ++i) {                    
                    if (localStageData[i]["stage_id"].Equals(((rockAnimationIndex + 1) * 100 + 1).ToString())) {
                        UserData.lastEpisode = rockAnimationIndex + 2;
                        UserData.lastStage = (rockAnimationIndex + 1) * 100 + 1;
                        UserData.lastStageWithoutHidden = UserData.lastStage;
                        UserData.currentStage = UserData.lastStage;
                        UserData.currentEpisode = UserData.lastEpisode;
                        UserData.SaveUserTable();

                        StageSpotData lastMission = GameObject.Find(((rockAnimationIndex + 1) * 100 + 1).ToString()).GetComponent<StageSpotData>();
                        profile.targetPos = new Vector3(lastMission.transform.localPosition.x - 130.0f, lastMission.transform.localPosition.y + 70.0f, lastMission.transform.localPosition.z);
                        profile.spot = lastMission;
                        profile.DoMove(0.5f);

                        scroll.ForceUpdate(spot.transform.localPosition.y, true);
                        break;
                    }
                }                

                // The sequence is cleared even if no matching stage row was found.
                bRockEffect = false;
                rockAnimationIndex = -1;
            }
        }
    }
}
