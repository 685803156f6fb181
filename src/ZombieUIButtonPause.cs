/*
 * Opens the pause modal on Escape, unless the tutorial, tip or save panel is showing or was closed
 * by that same Escape press. Pause marks a popup as shown, freezes time, activates the modal and
 * sets its paused flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZombieUIButtonPause : MonoBehaviour
{
    public PauseModal modalPrefab;
    public GameObject tutorial;
    public GameObject tip;
	public GameObject saveDisc;

    private bool bEscape;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // bEscape latches true while any of the three panels is open. It is cleared only on a
        // frame without Escape after all of them are closed, so one keypress cannot both close a
        // panel and pause.
        if (tutorial.activeSelf)
        {
            bEscape = true;
        }
        else if(!tutorial.activeSelf && !Input.GetKeyDown(KeyCode.Escape))
        {
            bEscape = false;
        }

        if (tip.activeSelf)
        {
            bEscape = true;
        }
        else if (!tip.activeSelf && !tutorial.activeSelf && !Input.GetKeyDown(KeyCode.Escape))
        {
            bEscape = false;
        }

		if (saveDisc.activeSelf){
			bEscape = true;
		}else if (!saveDisc.activeSelf&&!tutorial.activeSelf&&!tip.activeSelf&&!Input.GetKeyDown (KeyCode.Escape)){
			bEscape = false;
		}

        // Requiring a time scale of 1.0 means Escape does nothing while time is already stopped,
        // for example when the game is already paused.
        if (!modalPrefab.bExit && !bEscape && !tutorial.activeSelf && !StageManager.instance.isShowTip && !saveDisc.activeSelf && Input.GetKeyDown(KeyCode.Escape) && Time.timeScale == 1.0f)
        {
            Pause();
        }
	}

    public void Pause()
    {
        StageManager.instance.isShowPopup = true;
        // A time scale of 0 halts time-scaled updates until other code restores it.
        Time.timeScale = 0.0f;
        modalPrefab.gameObject.SetActive(true);
        if (modalPrefab != null)
        {
            try
            {
                BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
            }
            catch
            {
                Debug.Log("BGMManager null exception");
            }

            modalPrefab.isPaused = true;
        }
    }
}
