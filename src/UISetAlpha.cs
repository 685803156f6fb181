using UnityEngine;
using UnityEngine.UI;

public class UISetAlpha : MonoBehaviour
{
    public Image image;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Changes only the alpha and keeps the image's RGB.
    /// </summary>
    public void SetAlpha(float alpha)
    {
        image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
    }
}
