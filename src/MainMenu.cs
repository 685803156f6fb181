/*
 * Runs the title screen as a per-frame state machine in Update. The logo fades in from scene
 * start, while the effects, copy text and tap prompt wait for loadCMS and then fade in together on
 * the shared fFade value. A tap routed to SceneChange raises bImageFade and bStartGame. Update
 * then waits for tapAnimation to finish, ramps fadeImage to opaque white and requests the scene
 * load once. Start fills the localized texts and schedules the reminder notification before the
 * first Update.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using WELROFEN;
/// <summary>
/// Title scene driver: fades the logo in, starts the effects once loadCMS.bLoadComplete turns true,
/// pulses the tap text, and on tap fades to white and loads the "Loading" scene with StageSelect
/// queued as the next scene.
/// </summary>
public class MainMenu : MonoBehaviour {
	public Image			logo;
	public Image			logo_on;
	public GameObject		canvus;
	public Text				tap;

	public Image 			effect1;
	public Image 			effect3;
	public Image 			effect4;
	public Text				copy;
	public LoadCMS			loadCMS;
	public GameObject       stageselect;
	public Animation		shakeCam;

	public Text				titleNoNetwork;
	public Text				textNoNetwork;
	public Text				systemNoNetwork;

	public Text				titleUnstableNetwork;
	public Text				textUnstableNetwork;
	public Text				systemUnstableNetwork;

	public Text				titleNoResponseNetwork;
	public Text				textNoResponseNetwork;
	public Text				systemNoResponseNetwork;

	public GameObject		rainEffect;

	public bool bStartGame;

	public LCNotification lcNotification;
    public Image fadeImage;
    public Animation tapAnimation;

	/// <summary>
	/// Set by SceneChange. While it is true, Update drives the white fade-out, and fImageFade is
	/// that fade's 0..1 alpha.
	/// </summary>
	bool bImageFade;
	float fImageFade;

	/// <summary>
	/// Makes SceneChange accept only the first tap.
	/// </summary>
	bool bTap;
	/// <summary>
	/// Set just before LoadLevel so later frames of the fade branch never request the load again.
	/// </summary>
	bool loading;
	
	bool bInit;

	/// <summary>
	/// Phase of the tap-prompt pulse. Starting at 1.5π makes sin return -1, so the prompt starts
	/// fully transparent and brightens.
	/// </summary>
	float alphaRadius = Mathf.PI * 1.5f;
	bool isBackKeyPressed;

	Vector3 effectScale;
	float scaleRadius;

	/// <summary>
	/// Direction of effect4's horizontal drift: 1 moves it left and -1 moves it right.
	/// </summary>
	int nAdd = 1;
	
	bool bBoost;
	int nCount;
	
	float nRandom = 1f;
	float frontAlpha = 4f;
	
	/// <summary>
	/// Shared fade-in alpha for the effects once loading completes. fLogoFade is the logo's
	/// separate alpha, counted from scene start.
	/// </summary>
	float fFade;
	float fLogoFade;

    /// <summary>
    /// Drops every inspector reference when the menu object is destroyed. No other cleanup happens
    /// here.
    /// </summary>
    void OnDestroy()
    {
        logo = null;
        logo_on = null;
        canvus = null;
        tap = null;

        effect1 = null;
        effect3 = null;
        effect4 = null;
        copy = null;
        loadCMS = null;
        stageselect = null;
        shakeCam = null;

        titleNoNetwork = null;
        textNoNetwork = null;
        systemNoNetwork = null;

        titleUnstableNetwork = null;
        textUnstableNetwork = null;
        systemUnstableNetwork = null;

        titleNoResponseNetwork = null;
        textNoResponseNetwork = null;
        systemNoResponseNetwork = null;

        rainEffect = null;
    }

	int num1 = -1;
	// Use this for initialization
	void Start () {
		Debug.Log("Start MainMenu");

		// Each row is a Hashtable keyed by column name. Rows are reused across popups: row 15
		// titles both the no-network and the unstable-network popup, and row 25 supplies all three
		// system labels.
		List<Hashtable> localTextDataTableList = DataContainer.localTextDataInfoTableList;

		
		tap.text = localTextDataTableList[0]["system"].ToString();

		titleNoNetwork.text = localTextDataTableList[15]["popup"].ToString();
		textNoNetwork.text = localTextDataTableList[16]["popup"].ToString();
		systemNoNetwork.text = localTextDataTableList[25]["system"].ToString();
		
		titleUnstableNetwork.text = localTextDataTableList[15]["popup"].ToString();
		textUnstableNetwork.text = localTextDataTableList[18]["popup"].ToString();
		systemUnstableNetwork.text = localTextDataTableList[25]["system"].ToString();

		titleNoResponseNetwork.text = localTextDataTableList[19]["popup"].ToString();
		textNoResponseNetwork.text = localTextDataTableList[20]["popup"].ToString();
		systemNoResponseNetwork.text = localTextDataTableList[25]["system"].ToString();
		
		if(UserData.IsFirstGameLaunched)
		{
			GA.API.User.NewUser(GA_User.Gender.Unknown, 2015, 0);
		}

		LCGooglePlayGames.Init();

        // Pending local notifications are cancelled before the reminder is scheduled again from
        // now. 5 * 24 * 60 * 60 = 432000, which is five days if the delay is in seconds.
        LCNotification.AllLocalNotificationCancel();
		string messageString = localTextDataTableList[34]["system"].ToString();
		LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.DailyCheck, messageString, 5 * 24 * 60 * 60);
    }

	// Update is called once per frame
	void Update ()
    {

        // Alpha rises 0.005 per frame, not per second, so full opacity takes 200 frames (about 3.3
        // s at 60 fps). The last step is clamped to exactly 1.
        if (fLogoFade < 1)
        {
            logo.color = new Vector4(1f, 1f, 1f, fLogoFade);
            fLogoFade += 0.005f;

            if (fLogoFade >= 1.0f)
            {
                logo.color = new Vector4(1f, 1f, 1f, 1);

            }
        }

        // Waits for loadCMS.bLoadComplete; until then the effects, copy and stage select stay in
        // their scene state and none of the bInit work below runs.
        if (!bInit)
        {
            if (loadCMS.bLoadComplete)
            {
                effect1.gameObject.SetActive(true);
                effect3.gameObject.SetActive(true);
                effect4.gameObject.SetActive(true);
                copy.gameObject.SetActive(true);
                stageselect.SetActive(true);

                effectScale = effect3.transform.localScale;
                bInit = true;

                shakeCam.Play("ef_logo_shake");
                rainEffect.SetActive(true);
            }
        }
        
        // Escape shows the exit confirmation only until the player has tapped to start. Once
        // SceneChange sets bStartGame, Escape is ignored.
        if (!bStartGame && Input.GetKeyDown(KeyCode.Escape))
        {
			List<Hashtable> localTextDataTableList = DataContainer.localTextDataInfoTableList;
			
			string title = localTextDataTableList[10]["system"].ToString();
			string message = localTextDataTableList[11]["system"].ToString();

			LCPlatform.ShowGameExitPopup(title, message);
		}

        if (bInit)
        {

            // effect4 drifts 10 units per second between x = -170 and x = 170. nAdd flips only
            // once a bound has been reached or passed, so the sprite can overshoot by one frame's
            // step.
            effect4.transform.localPosition = new Vector3(effect4.transform.localPosition.x - Time.deltaTime * 10f * nAdd, effect4.transform.localPosition.y, effect4.transform.localPosition.z);

            if (effect4.transform.localPosition.x <= -170f)
            {
                nAdd = -1;
            }
            else if (effect4.transform.localPosition.x >= 170f)
            {
                nAdd = 1;
            }
            
            // fFade grows 0.002 per frame, reaching 1 after 500 frames, and is then held at 1.
            if(fFade < 1f)
            {
                fFade += 0.002f;
            }
            else
            {
                fFade = 1f;
            }

			effect1.color = new Vector4(effect1.color.r, effect1.color.g, effect1.color.b, fFade);
			effect3.color = new Vector4(effect3.color.r, effect3.color.g, effect3.color.b, fFade);
			effect4.color = new Vector4(1, 1, 1, fFade);
			logo_on.color = new Vector4(1, 1, 1, fFade);
			
			// The copy text fades in twice as fast: copyAlpha hits 1 when fFade is 0.5. The prompt
			// appears once copyAlpha passes 0.3, which is fFade above 0.15, about 75 frames after
			// loading completes.
			float copyAlpha = fFade * 2f;
			
			if(copyAlpha >= 1f)
			{
				copyAlpha = 1f;
			}
			
			copy.color = new Vector4(1, 1, 1, copyAlpha);
			
			if(copyAlpha > 0.3f)
			{
				tap.gameObject.SetActive(true);

                float alpha;
                // Maps sin into 0..1. Advancing the phase by 2 radians per second gives one full
                // pulse every π seconds.
                alpha = (Mathf.Sin(alphaRadius) + 1f) / 2f;
                alphaRadius += Time.deltaTime * 2;
                tap.color = new Color(1f, 1f, 1f, alpha);
            }
        }

        // The fade starts only after the tap animation has finished playing. fImageFade rises 0.03
        // per frame, so reaching opaque takes about 34 frames. nextScene is assigned before the
        // load request.
        if (bImageFade && !tapAnimation.isPlaying && !loading)
        {

            if (tapAnimation.gameObject.activeSelf)
            {
                tapAnimation.gameObject.SetActive(false);
            }
            if (fImageFade < 1)
            {
                fImageFade += 0.03f;
            }
            else
            {
                loading = true;
                GameManager.nextScene = "StageSelect";

                Application.LoadLevel("Loading");
            }
            fadeImage.color = new Vector4(1, 1, 1, fImageFade);
        }
    }

	/// <summary>
	/// Quits the application directly, with no confirmation step.
	/// </summary>
	public void OnExit()
	{
		Application.Quit();
	}

	/// <summary>
	/// Tap handler. It is ignored while the tap animation object is inactive, which Update causes
	/// once the fade begins, and after the first accepted tap. Any exception from the start sound
	/// is swallowed so the transition still proceeds. The current scene name is recorded before the
	/// flags hand control to Update.
	/// </summary>
	public void SceneChange()
	{
		if (!tapAnimation.gameObject.activeSelf)
		{
			return;
		}

		if(bTap)
		{
			return;
		}
		
		try
		{
			BGMManager.instance.PlayUIClip(BGMManager.UIType.START);
		}
		catch
		{
			Debug.Log("BGMManager null exception");	
		}
		
		GameManager.loadedSceneList.Add(Application.loadedLevelName);

        bImageFade = true;
        bTap = true;
        bStartGame = true;
        tapAnimation.Play();

        fadeImage.gameObject.SetActive (true);
    }
}
