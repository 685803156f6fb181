/*
 * Slides a button between vertical slots and cross-fades a white overlay so that a content panel
 * can be swapped while it is hidden. It also drives a side menu for Everyplay and Google Play.
 * OnButtonClick computes a target y from the chosen index, and Update moves the button there at a
 * rising speed. Meanwhile the overlay fades in, switches the collection and option panels at its
 * peak, then fades out. OnButtonMove jumps straight to a slot instead. Several actions first play
 * the side menu's close clip when its x is above -700.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSelectButtonUI : MonoBehaviour
{
    /// <summary>
    /// Slide target y, current step per frame, and the amount added to the step each frame.
    /// </summary>
    private float target;
    private float acc;
    private float speed;

    private bool bClick = false;

    private float fFade;
    private float fFadeSpeed;
    private int myIndex;
    private float buttonFade;
    private float buttonFadeSpeed;
    public Image button;
    public Image fadeImage;
    public GameObject collection;
    public GameObject option;

    public Image rankingOff;
    public Image rankingOn;
    public Sprite googlePlayOff;
    public Sprite googlePlayOn;

    public Animation extendMenu;
    public GameObject requireLoginPopup;

    /// <summary>
    /// Slot 0 sits at y 210 and each later index is 104 lower. For example, index 2 gives 210 - 208
    /// = 2.
    /// </summary>
    private float STANDARD = 210.0f;
    private float MOVE = 104.0f;

    void Start()
    {
        rankingOff.sprite = googlePlayOff;
        rankingOn.sprite = googlePlayOn;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (bClick)
        {
            float position = button.transform.localPosition.y;
            // If the target is within one step, the button snaps to it and stops. Otherwise it
            // moves by speed, which grows by acc every frame, so the slide accelerates.
            if (target > position && target < (position + speed))
            {
                bClick = false;
                position = target;
            }
            else if (target > position)
            {
                position = position + speed;
            }
            else if (target < position && target > (position - speed))
            {
                bClick = false;
                position = target;
            }
            else if (target < position)
            {
                position = position - speed;
            }
            button.transform.localPosition = new Vector3(button.transform.localPosition.x, position, button.transform.localPosition.z);

            speed += acc;
        }

        // The overlay alpha climbs by fFadeSpeed until the next step would pass 1, then both
        // speeds flip. The button alpha falls by the same amount on the way up and rises back
        // afterwards.
        if (fFade > 0.0f)
        {
            if (fFade + fFadeSpeed > 1.0f)
            {
                fFadeSpeed = -fFadeSpeed;
                buttonFadeSpeed = -buttonFadeSpeed;
                // Panels change at the peak, while the overlay covers them: index 0 hides both, 1
                // shows collection, and 3 shows option. Any other index leaves them as they are.
                if (myIndex == 0)
                {
                    collection.SetActive(false);
                    option.SetActive(false);
                }
                else if (myIndex == 1)
                {
                    collection.SetActive(true);
                    option.SetActive(false);
                }
                else if (myIndex == 3)
                {
                    collection.SetActive(false);
                    option.SetActive(true);
                }
            }
            buttonFade -= buttonFadeSpeed;
            fFade += fFadeSpeed;
            fadeImage.color = new Vector4(1.0f, 1.0f, 1.0f, fFade);
            button.color = new Vector4(1.0f, 1.0f, 1.0f, buttonFade);
        }
        else
        {
            // Once alpha is back to 0 or below, the overlay object is turned off.
            fadeImage.gameObject.SetActive(false);
        }
	}

    public void OnButtonClick(int index)
    {
        // Tapping the index already selected does nothing.
        if (myIndex == index)
            return;

        try
        {
            BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
        }
        catch
        {
            Debug.Log("BGMManager null exception");
        }

        // An x above -700 is treated as the side menu being out.
        if (extendMenu.transform.localPosition.x > -700.0f)
        {
            extendMenu.Play("GoogleExtendMenuOff");
        }

        fadeImage.gameObject.SetActive(true);
        myIndex = index;
        bClick = true;
        target = STANDARD - (index * MOVE);
        float distance = Mathf.Abs(target - button.transform.localPosition.y);
        // For moves under 10 units the fade values are left as they are, so no new fade starts and
        // the panels stay as they were. The index and slide target are still set.
        if (distance < 10.0f)
            return;
        // Example: a distance of 208 gives a starting speed of 1.3 and an acc of 0.65 per frame.
        // Both scale with distance, so short and long slides take a similar number of frames.
        speed = distance / 160.0f;
        acc = distance / 320.0f;
        fFade = 0.01f;
        fFadeSpeed = 0.05f;
        buttonFade = 1.0f;
        buttonFadeSpeed = 0.05f;
    }

    /// <summary>
    /// Places the button on the slot immediately, with no sound or fade and without changing
    /// myIndex.
    /// </summary>
    public void OnButtonMove(int index)
    {
        if (extendMenu.transform.localPosition.x > -700.0f)
        {
            extendMenu.Play("GoogleExtendMenuOff");
        }

        target = STANDARD - (index * MOVE);
        float position = target;
        button.transform.localPosition = new Vector3(button.transform.localPosition.x, position, button.transform.localPosition.z);
    }

    public void OnEveryplay()
    {
        if (extendMenu.transform.localPosition.x > -700.0f)
        {
            extendMenu.Play("GoogleExtendMenuOff");
        }

        Everyplay.Show();
    }

    public void OnAchievement()
    {
        // When the player is not signed in, sign-in runs first and its callback toggles the menu
        // on success. Otherwise the menu is toggled directly. Either way the toggle is skipped
        // while a clip is playing.
        if (!WELROFEN.LCGooglePlayGames.isLoggedIn())
        {
            Debug.Log("SignIn");
            WELROFEN.LCGooglePlayGames.SignIn(LCGooglePlaySuccessCallback, true);
        }
        else
        {
            if (!extendMenu.isPlaying)
            {
                if (extendMenu.transform.localPosition.x < -700.0f)
                {
                    extendMenu.Play("GoogleExtendMenuOn");
                }
                else
                {
                    extendMenu.Play("GoogleExtendMenuOff");
                }
            }
        }
    }

    void LCGooglePlaySuccessCallback(bool success)
    {
        if (success)
        {
            if (!extendMenu.isPlaying)
            {
                if (extendMenu.transform.localPosition.x < -700.0f)
                {
                    extendMenu.Play("GoogleExtendMenuOn");
                }
                else
                {
                    extendMenu.Play("GoogleExtendMenuOff");
                }
            }
        }
    }

    public void OnGooglePlay()
    {
        Debug.Log("ShowAchievementUI");
        WELROFEN.LCGooglePlayGames.ShowAchievementUI();
    }

    public void OnLeaderBoad()
    {
        Debug.Log("ShowLeaderBoad");
        WELROFEN.LCGooglePlayGames.ShowLeaderboardUI();
    }

    void LCGameCenterCallback(bool success)
    {
        // Shows the login popup when sign-in reports failure.
        if (!success)
        {
            requireLoginPopup.SetActive(true);
        }
    }
}
