/*
 * Scrolls a credits panel upward by itself and lets a drag shift it. OnEnable resets the panel to
 * y 600. MouseDown records the pointer's y, and each MouseDrag adds how far the pointer moved
 * since the last call. Update adds speed every frame and wraps the position.
 */
using UnityEngine;
using WELROFEN;

public class Credit : MonoBehaviour {
    public RectTransform contents;
    float mouseDownPosY;
    float speed = 0.8f;
    float posY = 600.0f;

    void OnEnable() {
        posY = 600.0f;
        contents.anchoredPosition = new Vector2(0.0f, posY);
    }

    public void MouseDown() {
        mouseDownPosY = Input.mousePosition.y;
    }

    public void MouseDrag() {
        posY = posY + Input.mousePosition.y - mouseDownPosY;
        mouseDownPosY = Input.mousePosition.y;
    }

	/// <summary>
	/// speed is added per frame, not per second. Past 3900 the position jumps to 0, and a drag
	/// below 0 sends it to 3850.
	/// </summary>
	void Update () {
        posY = posY + speed;
        contents.anchoredPosition = new Vector2(0.0f, posY);
        if (posY > 3900f) {
            posY = 0;
        }

        if (posY < 0f) {
            posY = 3850;
        }
	}

    /// <summary>
    /// Only switches back to menu music, and a failing BGMManager call is just logged.
    /// </summary>
    public void CloseCredit() {
		try
		{ 
			BGMManager.instance.PlayBGM(BGMManager.BGMType.MENU);
		}catch
		{
			Debug.Log("BGMManager null exception");
		}
    }
}
