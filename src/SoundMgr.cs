using UnityEngine;
using System.Collections;

/// <summary>
/// Survives scene loads, so one music player runs across all stages.
/// </summary>
public class SoundMgr : MonoBehaviour {

    public enum EnumAudios
    {
        BGM_DARK,
        BGM_TRACK
    }
    public AudioClip BGM_dark;
    public AudioClip BGM_Track;
    private AudioSource audioSource;

    GameObject[] zombies;

    public bool isStart = true;

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);

        // Zombies are found here in the boot scene and again on each ChangeAudio call, since Stage7
        // loads next and this array holds only zombies that exist when it is filled.
        zombies = GameObject.FindGameObjectsWithTag("Zombie");

        audioSource = gameObject.GetComponent<AudioSource>();
        audioSource.loop = true;
        audioSource.clip = BGM_dark;
        audioSource.Play();

        StartCoroutine(StartGame());
    }

    IEnumerator StartGame()
    {
        yield return null;
        GameManager.loadedSceneList.Add(Application.loadedLevelName);

        // Boot goes straight to Stage7 one frame after the music starts.
        Application.LoadLevel("Stage7");
    }
    
    // Update is called once per frame
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKey(KeyCode.Escape))
	        {
                Application.Quit();
            }
        }
    }

    /// <summary>
    /// Only switches to the tracking track, never back, and restarts it only when the clip actually
    /// changes.
    /// </summary>
    public void ChangeAudio()
    {
        zombies = GameObject.FindGameObjectsWithTag("Zombie");
        for (int i = 0; i < zombies.Length; i++)
        {
            if (zombies[i].GetComponent<ZombieManager>().zombieState.isTracking)
            {
                if (audioSource.clip != BGM_Track)
                {
                    audioSource.Stop();
                    audioSource.clip = BGM_Track;
                    audioSource.Play();
                    break;
                }
            }
        }
    }
}
