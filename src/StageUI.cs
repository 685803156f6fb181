/*
 * Runs the stage intro. A white full-screen image fades from opaque to clear, then the seven
 * in-game images and three texts are shown and faded in from transparent. Update chains the two
 * phases through flags, so the UI fade starts only after the background fade ends. Start also
 * begins Everyplay recording when the user setting allows it and recording is not already running.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageUI : MonoBehaviour
{
    public Image fadeBG;
    public Image[] ingameImage;
    public Text[] ingameText;

    private bool bBGFade = false;
    private float fBGFade = 0.0f;
    private bool bUIFade = false;
    private float fUIFade = 0.0f;

	// Use this for initialization
	void Start ()
    {
        // The intro begins with the overlay fully opaque.
        fadeBG.gameObject.SetActive(true);
        bBGFade = true;
        fBGFade = 1.0f;
        bUIFade = false;
        fUIFade = 0.0f;

        if (UserData.enableRecode)
        {
            if (!Everyplay.IsRecording())
            {
                Everyplay.StartRecording();
            }
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (bBGFade)
        {
            // Alpha drops 0.03 per frame, so the background fade takes about 34 frames.
            if (fBGFade > 0.0f)
            {
                fadeBG.color = new Vector4(1.0f, 1.0f, 1.0f, fBGFade);
                fBGFade -= 0.03f;
            }
            else
            {
                fadeBG.color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
                fadeBG.gameObject.SetActive(false);
                bBGFade = false;
                // ingameImage needs at least 7 entries and ingameText at least 3. Elements are
                // activated at alpha 0 first, so they never appear at full opacity before their
                // fade.
                for (int i = 0; i < 7; i++)
                {
                    ingameImage[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < 3; i++)
                {
                    ingameText[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < 7; i++)
                {
                    ingameImage[i].color = new Vector4(1.0f, 1.0f, 1.0f, fUIFade);
                }
                for (int i = 0; i < 3; i++)
                {
                    ingameText[i].color = new Vector4(1.0f, 1.0f, 1.0f, fUIFade);
                }
                bUIFade = true;
            }
        }
        else if (bUIFade)
        {
            // Alpha rises 0.05 per frame for about 20 frames, and the final frame sets it to
            // exactly 1.
            if (fUIFade < 1.0f)
            {
                for (int i = 0; i < 7; i++)
                {
                    ingameImage[i].color = new Vector4(1.0f, 1.0f, 1.0f, fUIFade);
                }
                for (int i = 0; i < 3; i++)
                {
                    ingameText[i].color = new Vector4(1.0f, 1.0f, 1.0f, fUIFade);
                }
                fUIFade += 0.05f;
            }
            else
            {
                for (int i = 0; i < 7; i++)
                {
                    ingameImage[i].color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
                }
                for (int i = 0; i < 3; i++)
                {
                    ingameText[i].color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
                }
                bUIFade = false;
            }
        }
	}
}
