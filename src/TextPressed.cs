/*
 * Turns a label black while the pointer is held down on this object and white otherwise. Leaving
 * the object whitens the text but keeps bPressed, so moving back on while still held turns it
 * black again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextPressed : MonoBehaviour {

    public Text text;
    private bool bPressed = false;

    private Color color_black = new Color(0.0f, 0.0f, 0.0f, 1.0f);
    private Color color_white = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseEnter()
    {
        if (bPressed)
        {
            text.color = color_black;
        }
    }

    void OnMouseDown()
    {
        text.color = color_black;
        bPressed = true;
    }

    void OnMouseUp()
    {
        text.color = color_white;
        bPressed = false;
    }

    void OnMouseExit()
    {
        text.color = color_white;
    }
}
