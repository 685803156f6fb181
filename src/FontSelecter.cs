using UnityEngine;
using UnityEngine.UI;
using WELROFEN;

/// <summary>
/// Applies the current font and turns literal backslash-n pairs from data text into real line
/// breaks.
/// </summary>
public class FontSelecter : MonoBehaviour {
    public Text myText;
    // Use this for initialization
    void Start () {
        if (myText != null) {
            myText.font = GameManager.FONT_NOW;
        }
    }
	 
	// Update is called once per frame
	void Update () {
        // Runs every frame so text set after Start is also converted.
        if (myText.text.Contains("\\n")) {
            myText.text = myText.text.Replace("\\n", "\n");
        }
    }
}
