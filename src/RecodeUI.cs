/*
 * Makes a recording indicator pulse while Everyplay is recording, then fades it out once recording
 * stops.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecodeUI : MonoBehaviour
{
    public Image rec;
    private float fFade = 0.0f;
    private float fFadeSpeed = 0.02f;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // While recording, alpha moves 0.02 per frame and reverses at 0 and 1, so each sweep takes
        // 50 frames.
        if (Everyplay.IsRecording())
        {
            fFade += fFadeSpeed;
            rec.color = new Vector4(1.0f, 1.0f, 1.0f, fFade);
            if (fFade >= 1.0f)
            {
                rec.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
                fFade = 1.0f;
                fFadeSpeed = -fFadeSpeed;
            }
            else if (fFade <= 0.0f)
            {
                rec.color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
                fFade = 0.0f;
                fFadeSpeed = -fFadeSpeed;
            }
        }
        else
        {
            // After recording stops, the speed is forced negative so the indicator fades down from
            // its current alpha and stays at 0. The sign then flips back at the first bounce at 0
            // once recording resumes.
            if (fFade > 0.0f)
            {
                if (fFadeSpeed > 0.0f)
                    fFadeSpeed = -fFadeSpeed;
                fFade += fFadeSpeed;
                rec.color = new Vector4(1.0f, 1.0f, 1.0f, fFade);
                if (fFade <= 0.0f)
                {
                    rec.color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
                    fFade = 0.0f;
                }
            }
            
        }
	}
}
