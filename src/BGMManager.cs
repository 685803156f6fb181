/*
 * Plays background music by crossfading between separate AudioSources for theme, menu, episode and
 * detect tracks, and plays UI one-shots on another source. ManageBGM sets one isPlay flag true and
 * the rest false, then starts fade-down coroutines for the other sources and a fade-up for the
 * chosen one. Each fading coroutine re-checks its source's flag at every step and stops once the
 * flag no longer matches its direction, so a later request interrupts fades still running. Music
 * calls do nothing while UserData.enableBGM is false, and UI sounds do nothing while enableSFX is
 * false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BGMManager : MonoBehaviour
{
	public enum BGMType
	{
		THEME, MENU, EPISODE, DETECT, CUTSCENE
	}

	public enum UIType
	{
		CLEAR, CLICK, CLOSE, FAILED, MISSION, OPEN, STAR, START, LOCK, UNLOCK, PERFECT
	}

	/// <summary>
	/// Set in Awake and never cleared. DontDestroyOnLoad keeps this object alive across scene
	/// loads.
	/// </summary>
	public static BGMManager instance;

	public AudioClip 	themeClip;
	public AudioClip[] 	menuClips;
	public AudioClip[] 	epClips;
	public AudioClip[]	detectClips;
	public AudioClip[]	cutSceneClips;
	public AudioClip 	clearUIClip, clickUIClip, closeUIClip, failedUIClip, missionUIClip,
						openUIClip, starUIClip, startUIClip, perfectUIClip, lockSpotUIClip, unlockSPotUIClip;

	public AudioSource 	themeSource;
	public AudioSource	menuSource;
	public AudioSource	episodeSource;
	public AudioSource	detectSource;
	public AudioSource	UISource;

	/// <summary>
	/// Fading coroutines read these flags as stop signals. A fade-down ends early if its flag turns
	/// true, and a fade-up ends early if its flag turns false.
	/// </summary>
	private bool 		isPlayTheme = true, isPlayMenu, isPlayEpi, isPlayDetect;
	/// <summary>
	/// themeIndex -1 selects themeClip, and 0 to 4 select cutSceneClips. episodeIndex indexes
	/// epClips and detectClips and keeps its last value between calls.
	/// </summary>
	private int episodeIndex, themeIndex = -1;

	void Awake()
	{
		instance = this;

		DontDestroyOnLoad(gameObject);

		// Only the state of enableBGM at Awake decides whether the theme starts automatically.
		if (UserData.enableBGM)
		{
			themeSource.Play();
		}
	}

	public void PlayUIClip(UIType type)
	{
		if (!UserData.enableSFX)
			return;

		switch (type)
		{
			case UIType.CLEAR:
			StartCoroutine(CoPlayOneShot(clearUIClip));
			break;

			case UIType.CLICK:
			StartCoroutine(CoPlayOneShot(clickUIClip));
			break;

			case UIType.CLOSE:
			StartCoroutine(CoPlayOneShot(closeUIClip));
			break;

			case UIType.FAILED:
			StartCoroutine(CoPlayOneShot(failedUIClip));
			break;

			case UIType.MISSION:
			StartCoroutine(CoPlayOneShot(missionUIClip));
			break;

			case UIType.OPEN:
			StartCoroutine(CoPlayOneShot(openUIClip));
			break;

			case UIType.STAR:
			StartCoroutine(CoPlayOneShot(starUIClip));
			break;

			case UIType.START:
			StartCoroutine(CoPlayOneShot(startUIClip));
			break;

			case UIType.LOCK:
			StartCoroutine(CoPlayOneShot(lockSpotUIClip));
			break;

			case UIType.UNLOCK:
			StartCoroutine(CoPlayOneShot(unlockSPotUIClip));
			break;

			case UIType.PERFECT:
			StartCoroutine(CoPlayOneShot(perfectUIClip));
			break;
		}
	}

	IEnumerator CoPlayOneShot(AudioClip clip)
	{
		// The clip plays one frame after the request rather than in the same frame.
		yield return null;
		UISource.PlayOneShot(clip);
	}

	public void PlayBGM(BGMType type)
	{
		if (!UserData.enableBGM)
			return;

		// Without a stage, THEME always falls back to themeClip. EPISODE keeps the previous
		// episodeIndex because stage 0 is skipped, and DETECT with stage 0 gets GetEpisode(0) = 1,
		// which is index 0.
		if (type == BGMType.THEME)
			themeIndex = -1;

		ManageBGM(type, 0);
	}

	public void PlayBGM(BGMType type, int stage)
	{
		if (!UserData.enableBGM)
			return;

		// For THEME, stage is used directly as the cutscene index. A value outside -1 to 4 leaves
		// the current clip unchanged in CoVolumeUpTheme.
		if (type == BGMType.THEME)
			themeIndex = stage;

		ManageBGM(type, stage);
	}

	private void ManageBGM(BGMType type, int stage)
	{
		switch (type)
		{
			case BGMType.EPISODE:
			// If the episode source is already at full volume, the method returns before any flag
			// changes, so fades still running for other sources keep their current direction.
			if (episodeSource.volume == 1.0f)
				return;

			isPlayEpi = true;

			if (stage != 0) episodeIndex = GetEpisode(stage) - 1;

			isPlayTheme = false;
			isPlayMenu = false;
			isPlayDetect = false;
			StartCoroutine(CoVolumeDownTheme());
			StartCoroutine(CoVolumeDownMenu());
			StartCoroutine(CoVolumeDownDetect());
			StartCoroutine(CoVolumeUpEpi(epClips[episodeIndex]));
			break;

			case BGMType.MENU:
			if (menuSource.volume == 1.0f)
				return;

			isPlayMenu = true;

			// The integer overload of Random.Range excludes its upper bound, so any menu clip can
			// be chosen. CoVolumeUpMenu uses it only if the menu source is not already playing.
			int clipNum = UnityEngine.Random.Range(0, menuClips.Length);

			isPlayTheme = false;
			isPlayEpi = false;
			isPlayDetect = false;
			StartCoroutine(CoVolumeDownTheme());
			StartCoroutine(CoVolumeDownEpi());
			StartCoroutine(CoVolumeDownDetect());
			StartCoroutine(CoVolumeUpMenu(menuClips[clipNum]));
			break;

			case BGMType.THEME:
			isPlayTheme = true;
			isPlayMenu = false;
			isPlayEpi = false;
			isPlayDetect = false;
			StartCoroutine(CoVolumeDownMenu());
			StartCoroutine(CoVolumeDownEpi());
			StartCoroutine(CoVolumeDownDetect());
			StartCoroutine(CoVolumeUpTheme());
			break;

			case BGMType.DETECT:
			isPlayTheme = false;
			isPlayMenu = false;
			isPlayEpi = false;
			isPlayDetect = true;
			episodeIndex = GetEpisode(stage) - 1;
			StartCoroutine(CoVolumeDownMenu());
			// Detect uses a faster episode fade that leaves the episode track playing quietly
			// instead of stopping it.
			StartCoroutine(CoVolumeDownEpiByDetect());
			StartCoroutine(CoVolumeDownTheme());
			StartCoroutine(CoVolumeUpDetect(detectClips[episodeIndex]));
			break;
		}
	}

	/// <summary>
	/// Fades out by 0.1 every 0.2 s (about 2 s from full), restarts playback from the beginning,
	/// waits 0.5 s, then fades back in at the same rate.
	/// </summary>
	IEnumerator CoResetBGM(AudioSource audio)
	{
		audio.volume = 1.0f;

		while (audio.volume > 0.0f)
		{
			audio.volume -= 0.1f;
			yield return new WaitForSeconds(0.2f);
		}

		audio.Stop();
		audio.Play();

		yield return new WaitForSeconds(0.5f);

		while (audio.volume < 1.0f)
		{
			audio.volume += 0.1f;
			yield return new WaitForSeconds(0.2f);
		}
	}

	public void SwitchBGM(bool isTurnOn)
	{
		// Turning off stops only the theme and menu sources, and turning on always resumes with
		// menu music. PlayBGM still returns early if enableBGM is false.
		if (!isTurnOn)
		{
			themeSource.Stop();
			menuSource.Stop();
			isPlayTheme = false;
			isPlayMenu = false;
		}
		else if (isTurnOn)
		{
			try
			{
				instance.PlayBGM(BGMType.MENU);
			}
			catch
			{
				Debug.Log("BGMManager null exception");
			}
		}
	}

	public void GameEnd()
	{
		// Setting isPlayEpi true stops any running episode fade-down, so CoGameEnd controls the
		// episode volume alone.
		isPlayEpi = true;
		isPlayDetect = false;

		StartCoroutine(CoVolumeDownDetect());
		StartCoroutine(CoGameEnd());
	}

	/// <summary>
	/// Brings episode music down to a 0.1 floor, 0.1 every 0.1 s: from 1.0 that is about nine
	/// steps. A silent source is lifted to 0.1 instead.
	/// </summary>
	IEnumerator CoGameEnd()
	{
		if (episodeSource.volume == 0)
		{
			episodeSource.volume = 0.1f;
			yield break; // yield break는 코루틴을 종료시키지만 yield return null은 아무 의미없음.
		}

		while (episodeSource.volume > 0.1f)
		{
			if (!isPlayEpi)
				yield break;

			episodeSource.volume -= 0.1f;
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Lowers the theme by 0.05 every 0.25 s, about 5 s from full. The source is stopped only if
	/// the fade reaches zero without being cancelled.
	/// </summary>
	private IEnumerator CoVolumeDownTheme()
	{
		if (themeSource.volume == 0.0f)
			yield break;

		while (themeSource.volume > 0.0f)
		{
			if (isPlayTheme)
				yield break;

			themeSource.volume -= 0.05f;
			yield return new WaitForSeconds(0.25f);
		}

		themeSource.Stop();
	}

	/// <summary>
	/// Unlike the theme and menu fades, this one never stops the source, so the episode clip keeps
	/// its position and CoVolumeUpEpi can bring it back without restarting.
	/// </summary>
	private IEnumerator CoVolumeDownEpi()
	{
		if (episodeSource.volume == 0.0f)
			yield break;

		while (episodeSource.volume > 0.0f)
		{
			if (isPlayEpi)
				yield break;

			episodeSource.volume -= 0.05f;
			yield return new WaitForSeconds(0.25f);
		}
	}

	private IEnumerator CoVolumeDownEpiByDetect()
	{
		// Skipped when the episode is already at 0.1 or lower. Otherwise it drops 0.1 every 0.05
		// s, about 0.5 s from full.
		if (episodeSource.volume <= 0.1f)
			yield break;

		while (episodeSource.volume > 0.0f)
		{
			if (isPlayEpi)
				yield break;

			episodeSource.volume -= 0.1f;
			yield return new WaitForSeconds(0.05f);
		}
	}

	private IEnumerator CoVolumeDownMenu()
	{
		if (menuSource.volume == 0.0f)
			yield break;

		while (menuSource.volume > 0.0f)
		{
			if (isPlayMenu)
				yield break;

			menuSource.volume -= 0.05f;
			yield return new WaitForSeconds(0.25f);
		}

		menuSource.Stop();
	}

	private IEnumerator CoVolumeDownDetect()
	{
		if (detectSource.volume == 0.0f)
			yield break;

		while (detectSource.volume > 0.0f)
		{
			if (isPlayDetect)
				yield break;

			detectSource.volume -= 0.05f;
			yield return new WaitForSeconds(0.1f);
		}

		detectSource.Stop();
	}

	/// <summary>
	/// Starts the clip chosen by themeIndex if the theme is silent. If the theme is already at full
	/// volume, it sets the clip again and hands over to CoResetBGM for a fade-out and restart
	/// instead of fading in.
	/// </summary>
	private IEnumerator CoVolumeUpTheme()
	{
		if (!themeSource.isPlaying)
		{
			switch (themeIndex)
			{
				case -1:
				themeSource.clip = themeClip;
				break;

				case 0:
				themeSource.clip = cutSceneClips[0];
				break;

				case 1:
				themeSource.clip = cutSceneClips[1];
				break;

				case 2:
				themeSource.clip = cutSceneClips[2];
				break;

				case 3:
				themeSource.clip = cutSceneClips[3];
				break;

				case 4:
				themeSource.clip = cutSceneClips[4];
				break;
			}

			themeSource.Play();
		}

		if (themeSource.volume == 1.0f)
		{
			switch (themeIndex)
			{
				case -1:
				themeSource.clip = themeClip;
				break;

				case 0:
				themeSource.clip = cutSceneClips[0];
				break;

				case 1:
				themeSource.clip = cutSceneClips[1];
				break;

				case 2:
				themeSource.clip = cutSceneClips[2];
				break;

				case 3:
				themeSource.clip = cutSceneClips[3];
				break;

				case 4:
				themeSource.clip = cutSceneClips[4];
				break;
			}

			StartCoroutine(CoResetBGM(themeSource));
			yield break;
		}

		while (themeSource.volume < 1.0f)
		{
			if (!isPlayTheme)
				yield break;

			themeSource.volume += 0.05f;
			yield return new WaitForSeconds(0.25f);
		}
	}

	private IEnumerator CoVolumeUpEpi(AudioClip clip)
	{
		// The episode clip is restarted only if nothing is playing or a different episode was
		// requested. Returning to the same episode resumes it where it was.
		if (!episodeSource.isPlaying || episodeSource.clip != clip)
		{
			episodeSource.Stop();
			episodeSource.clip = clip;
			episodeSource.Play();
		}

		if (episodeSource.volume == 1.0f)
			yield break;

		while (episodeSource.volume < 1.0f)
		{
			if (!isPlayEpi)
				yield break;

			episodeSource.volume += 0.05f;
			yield return new WaitForSeconds(0.1f);
		}
	}

	private IEnumerator CoVolumeUpMenu(AudioClip clip)
	{
		if (!menuSource.isPlaying)
		{
			menuSource.clip = clip;
			menuSource.Play();
		}

		if (menuSource.volume == 1.0f)
			yield break;

		while (menuSource.volume < 1.0f)
		{
			if (!isPlayMenu)
				yield break;

			menuSource.volume += 0.05f;
			yield return new WaitForSeconds(0.25f);
		}
	}

	private IEnumerator CoVolumeUpDetect(AudioClip clip)
	{
		if (detectSource.volume == 1.0f)
			yield break;

		// The detect track starts only after a 2 s pause. If detect was cancelled during the
		// pause, the loop below exits on its first check.
		yield return new WaitForSeconds(2.0f);

		if (!detectSource.isPlaying)
		{
			detectSource.clip = clip;
			detectSource.Play();
		}

		while (detectSource.volume < 1.0f)
		{
			if (!isPlayDetect)
				yield break;

			// While detect fades in, the quieted episode track is raised slightly as well. Twenty
			// steps from silence (about 2 s) add about 0.1 to its volume.
			episodeSource.volume += 0.005f;
			detectSource.volume += 0.05f;
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Stage IDs of 10000 and above carry the episode in their leading digits, so 10203 → 1.
	/// Smaller IDs count 100 stages per episode, starting at 1, so 205 → 3 and 0 → 1. Callers
	/// subtract 1 to get an array index.
	/// </summary>
	private int GetEpisode(int stage)
	{
		if (stage >= 10000)
			return stage / 10000;
		else
			return stage / 100 + 1;
	}
}
