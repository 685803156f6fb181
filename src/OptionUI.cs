/*
 * Runs the options panel. Start fills the localized labels and sets up the social services.
 * OnEnable syncs the toggle images and the speed label with UserData each time the panel is shown.
 * Button handlers flip a UserData setting, save it and arm a fade flag. Update then steps the
 * matching image between black and white, or fades the speed label out, swaps its text and fades
 * it back in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using WELROFEN;

public class OptionUI : MonoBehaviour
{
	public LCTwitter twitter;
	public Text option;
	public Text social;
	public Text bgm;
	public Text sfx;
	public Text recode;
	public Text contact;
	public Text credit;
	public Text twitterText;
	public Text facebookText;
	public Text moreGamesText;
	public Text textMoveSpeedTitle;

	public Image BGMImage;
	public Image SFXImage;
	public Image RecodeImage;

	public Text textMoveSpeed;

	private int nPreMoveSpeed;

	public Text ver;

	public GameObject left;
	public GameObject right;

	/// <summary>
	/// Speed-label fade. fTextFade is the alpha and fTextSpeed is its signed step per frame,
	/// negative while fading out.
	/// </summary>
	bool bTextFade;
	float fTextFade = 1f;
	float fTextSpeed = -0.2f;
	
	/// <summary>
	/// Each toggle has a flag, a brightness in 0..1 and a signed 0.1 step. The sign of the step
	/// picks the direction of the next fade.
	/// </summary>
	bool bBGMFade;

	float fBGMFade;
	float fBGMFadeSpeed = 0.1f;
	
	bool bSFXFade;
	float fSFXFade;
	float fSFXFadeSpeed = 0.1f;
	
	bool bRecedeFade;
	float fRecodeFade;
	float fRecodeFadeSpeed = 0.1f;

	private int _moreGamesBadgeCount = -1;

	// Use this for initialization
	void Start () 
	{
		if(WELROFEN.LCFacebook.isInit == false)
		{
			WELROFEN.LCFacebook.Init();
		}

		if (twitter != null)
		{
			twitter.SetKeys("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
			twitter.Initialize();
		}

		Playhaven.init("YOUR_PLAYHAVEN_TOKEN", "YOUR_PLAYHAVEN_SECRET", null);

		Playhaven.requestAppOpen ();

		List<Hashtable> localTextDataTableList = DataContainer.localTextDataInfoTableList;
		
		option.text = localTextDataTableList[3]["system"].ToString();
		social.text = localTextDataTableList[4]["system"].ToString();
		bgm.text = localTextDataTableList[5]["system"].ToString();
		sfx.text = localTextDataTableList[6]["system"].ToString();
		contact.text = localTextDataTableList[7]["system"].ToString();
		credit.text = localTextDataTableList[8]["system"].ToString();
		facebookText.text = localTextDataTableList[26]["system"].ToString();
		twitterText.text = localTextDataTableList[27]["system"].ToString();
		textMoveSpeedTitle.text = localTextDataTableList[30]["system"].ToString();
		moreGamesText.text = localTextDataTableList[31]["system"].ToString();
		recode.text = localTextDataTableList[32]["system"].ToString();

		ver.text = "1.1";
	}

	/// <summary>
	/// Snaps each toggle image to white for on or black for off, and sets its fade value to match,
	/// so a later fade starts from the saved state.
	/// </summary>
	void OnEnable()
	{
		if(UserData.enableBGM)
		{
			BGMImage.color = new Vector4(1, 1, 1, 1);
			fBGMFade = 1f;
		}
		else
		{
			BGMImage.color = new Vector4(0, 0, 0, 1);
			fBGMFade = 0f;
		}
		
		if(UserData.enableSFX)
		{
			SFXImage.color = new Vector4(1, 1, 1, 1);
			fSFXFade = 1f;
		}
		else
		{
			SFXImage.color = new Vector4(0, 0, 0, 1);
			fSFXFade = 0f;
		}
		
		if(UserData.enableRecode)
		{
			RecodeImage.color = new Vector4(1, 1, 1, 1);
			fRecodeFade = 1f;
		}
		else
		{
			RecodeImage.color = new Vector4(0, 0, 0, 1);
			fRecodeFade = 0f;
		}

		nPreMoveSpeed = UserData.moveSpeed;
		
		UpdateMoveSpeedText();
	}
	
	/// <summary>
	/// Any speed at or below 10 shows X 1, up to 25 shows X 2 and up to 40 shows X 3. A value above
	/// 40 leaves the text unchanged.
	/// </summary>
	void UpdateMoveSpeedText()
	{
		if(UserData.moveSpeed <= 10)
		{
			textMoveSpeed.text = "X 1";
		}
		else if(UserData.moveSpeed <= 25)
		{
			textMoveSpeed.text = "X 2";
		}
		else if(UserData.moveSpeed <= 40)
		{
			textMoveSpeed.text = "X 3";
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Fades out by 0.2 per frame, about five frames. At 0 it swaps in the new speed text and
		// reverses, then fades in and stops at 1, so the text only changes while invisible.
		if(bTextFade)
		{
			fTextFade += fTextSpeed;
			textMoveSpeed.color = new Vector4(1, 1, 1, fTextFade);

			if(fTextFade >= 1f)
			{
				textMoveSpeed.color = new Vector4(1, 1, 1, 1);

				fTextSpeed = -fTextSpeed;
				fTextFade = 1f;

				bTextFade = false;

			}
			else if(fTextFade <= 0f)
			{
				UpdateMoveSpeedText();

				textMoveSpeed.color = new Vector4(1, 1, 1, 0);

				fTextSpeed = -fTextSpeed;
				fTextFade = 0;
			}
		}
		
		// Brightness moves 0.1 per frame, ten frames for a full change, then snaps exactly to
		// white or black and stops. The SFX and recode blocks below step the same way.
		if(bBGMFade)
		{
			fBGMFade += fBGMFadeSpeed;
			BGMImage.color = new Vector4(fBGMFade, fBGMFade, fBGMFade, 1);

			if(fBGMFade >= 1f)
			{
				BGMImage.color = new Vector4(1, 1, 1, 1);

				bBGMFade = false;
				fBGMFade = 1f;
			}
			else if(fBGMFade <= 0f)
			{
				BGMImage.color = new Vector4(0, 0, 0, 1);

				bBGMFade = false;
				fBGMFade = 0;
			}
		}
		
		if(bSFXFade)
		{
			fSFXFade += fSFXFadeSpeed;
			SFXImage.color = new Vector4(fSFXFade, fSFXFade, fSFXFade, 1);

			if(fSFXFade >= 1f)
			{
				SFXImage.color = new Vector4(1, 1, 1, 1);

				bSFXFade = false;
				fSFXFade = 1f;
			}
			else if(fSFXFade <= 0f)
			{
				SFXImage.color = new Vector4(0, 0, 0, 1);

				bSFXFade = false;
				fSFXFade = 0;
			}
		}
		
		if(bRecedeFade)
		{
			fRecodeFade += fRecodeFadeSpeed;
			RecodeImage.color = new Vector4(fRecodeFade, fRecodeFade, fRecodeFade, 1);

			if(fRecodeFade >= 1f)
			{
				RecodeImage.color = new Vector4(1, 1, 1, 1);

				bRecedeFade = false;
				fRecodeFade = 1f;
			}
			else if(fRecodeFade <= 0f)
			{
				RecodeImage.color = new Vector4(0, 0, 0, 1);

				bRecedeFade = false;
				fRecodeFade = 0;
			}
		}
	}

	public void OnBGM()
	{

		try
		{
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
		}
		catch
		{
			Debug.Log("BGMManager null exception");	
		}
		
		// Saves the flipped setting, applies it to the music, then points the fade step toward the
		// new state: positive for on, negative for off. A second tap mid-fade reverses from the
		// current brightness.
		bool isTurnOn = !UserData.enableBGM;
		
		UserData.enableBGM = isTurnOn;
		UserData.SaveUserTable();
		BGMManager.instance.SwitchBGM(isTurnOn);
		
		bBGMFade = true;
		
		if(isTurnOn && fBGMFadeSpeed < 0 || !isTurnOn && fBGMFadeSpeed > 0)
		{
			fBGMFadeSpeed = -fBGMFadeSpeed;
		}
	}
	
	public void OnSFX()
	{
		try
		{
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
		}
		catch
		{
			Debug.Log("BGMManager null exception");	
		}
		
		// Only the stored flag and the image change here; this method does not touch playing
		// sounds.
		bool isTurnOn = !UserData.enableSFX;
		
		UserData.enableSFX = isTurnOn;
		UserData.SaveUserTable();
		
		bSFXFade = true;
		
		if(isTurnOn && fSFXFadeSpeed < 0 || !isTurnOn && fSFXFadeSpeed > 0)
		{
			fSFXFadeSpeed = -fSFXFadeSpeed;
		}
	}
	
	public void OnRecode()
	{
		try
		{
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
		}
		catch
		{
			Debug.Log("BGMManager null exception");	
		}
		
		bool isTurnOn = !UserData.enableRecode;
		UserData.enableRecode = isTurnOn;
		UserData.SaveUserTable();

		bRecedeFade = true;
		
		if(isTurnOn && fRecodeFadeSpeed < 0 || !isTurnOn && fRecodeFadeSpeed > 0)
		{
			fRecodeFadeSpeed = -fRecodeFadeSpeed;
		}
	}
	
	public void OnMoveSpeed(bool bLeft)
	{
		try
		{
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
		}
		catch
		{
			Debug.Log("BGMManager null exception");	
		}

		nPreMoveSpeed = UserData.moveSpeed;

		left.SetActive(true);
		right.SetActive(true);

		// Left steps down and right steps up through 10, 25 and 40, wrapping at both ends: left
		// from 10 goes to 40, and right from 40 goes to 10.
		if(bLeft)
		{
			if(UserData.moveSpeed <= 10)
			{
				UserData.moveSpeed = 40;
			}
			else if(UserData.moveSpeed <= 25)
			{
				UserData.moveSpeed = 10;
			}
			else if(UserData.moveSpeed <= 40)
			{
				UserData.moveSpeed = 25;
			}
		}
		else
		{
			if(UserData.moveSpeed <= 10)
			{
				UserData.moveSpeed = 25;
			}
			else if(UserData.moveSpeed <= 25)
			{
				UserData.moveSpeed = 40;
			}
			else if(UserData.moveSpeed <= 40)
			{
				UserData.moveSpeed = 10;
			}
		}

		// Forces the label fade to begin by fading out, even if a tap arrives while the previous
		// change is still fading in.
		if(fTextSpeed > 0f)
		{
			fTextSpeed = -fTextSpeed;
		}

		bTextFade = true;
		
		UserData.SaveUserTable();
	}

	public void OnContactUs()
	{
		try
		{
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
		}
		catch
		{
			Debug.Log("BGMManager null exception");	
		}

		Application.OpenURL("https://support.example/contact");
	}

	public void OnCredit()
	{
		try
		{
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
		}
		catch
		{
			Debug.Log("BGMManager null exception");	
		}

		// Kept in a separate try block so a failure in the click sound does not skip the theme
		// music request.
		try
		{
			BGMManager.instance.PlayBGM(BGMManager.BGMType.THEME);
		}
		catch
		{
			Debug.Log("BGMManager null exception");	
		}
	}

	public void OnFacebook()
	{
		GA.API.Design.NewEvent("Social:Facebook", 1f);
		try
		{
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
		}
		catch
		{
			Debug.Log("BGMManager null exception");	
		}

		// Shares only when already logged in. Otherwise it requests login with publish and profile
		// permissions, and the player must tap again to post.
		if(WELROFEN.LCFacebook.isLogin)
		{
			string shareLink = "https://deadeyes.example/app";
			WELROFEN.LCFacebook.Post(null, null, shareLink, LocalTextData.GetLocalText(50, "system"), LocalTextData.GetLocalText(51, "system"), LocalTextData.GetLocalText(52, "system"), null, null);
		}
		else
		{
			WELROFEN.LCFacebook.Login("publish_actions,public_profile");
		}
	}

	public void OnTwitter()
	{
		GA.API.Design.NewEvent("Social:Twitter", 1f);
		try
		{
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
		}
		catch
		{
			Debug.Log("BGMManager null exception");	
		}

		string message = LocalTextData.GetLocalText(50, "system");
		string url = "https://deadeyes.example/share/";
		
		// The message and the link are URL-escaped before being placed into the tweet intent query
		// string.
		message = WWW.EscapeURL(message);
		url = WWW.EscapeURL(url);
		string finalURL = string.Format("https://twitter.com/intent/tweet?text={0}&url={1}&hashtags=DeadEyes", message, url);
		Application.OpenURL (finalURL);
	}

	public void OnMoreGames()
	{
		GA.API.Design.NewEvent("Social:MoreGames", 1f);
		Playhaven.sendContentRequest("more_games_only", true, true, null);
	}

	public void OnEula()
	{
		Application.OpenURL("https://deadeyes.example/eula");
	}
}
