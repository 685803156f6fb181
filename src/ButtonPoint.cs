/*
 * Gives press feedback for a UI button. In mode 0 it plays the down and up clips on aniPoint
 * through coroutines. In mode 1 it tints changeImage while pressed and puts the earlier color back
 * on release.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonPoint : MonoBehaviour {

    public int nMode = 0;       // 0 : Image 변경 X, 1 : Image 변경
    public Animation aniPoint = null;
    public Image changeImage = null;
    public Color color;
    Color preColor;
    bool bDown = false;

    /// <summary>
    /// Down and up clips each get their own player object, so starting the release clip does not
    /// re-Init the player still running the press clip.
    /// </summary>
    IndependentAnimationPlay ip1 = new IndependentAnimationPlay();
    IndependentAnimationPlay ip2 = new IndependentAnimationPlay();

    private void Start()
    {
        if (changeImage != null)
            preColor = changeImage.color;
    }
    private void Update()
    {

    }

    public void OnPointDownAni()
    {
        if (nMode == 0)
        {
            ip1.Init();
            StartCoroutine(ip1.Play(aniPoint, "ButtonPointDown", false, null));
        }
        else if (nMode == 1 && bDown)
        {
            // The color is saved right before the tint, so release restores what the image showed
            // at press time, not only the color read in Start.
            preColor = changeImage.color;
            changeImage.color = color;
        }
    }

    public void OnPointUpAni()
    {
        if (nMode == 0)
        {
            ip2.Init();
            StartCoroutine(ip2.Play(aniPoint, "ButtonPointUp", false, null));
        }
        else if (nMode == 1)
            changeImage.color = preColor;
    }

    /// <summary>
    /// In mode 1 the press tint happens only after this has been set to true; release restores the
    /// color either way.
    /// </summary>
    public void OnDown(bool _bDown)
    {
        bDown = _bDown;
    }
}
