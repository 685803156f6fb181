/*
 * Fills the tutorial page for stage 1 from localized rows 12 and 13, or for stage 101 from rows 14
 * to 16. The tutorial can be closed by Escape or by the next button. Only the button also clears
 * StageManager's popup flag and MissionManager's gameEnd flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TutorialButtonUI : MonoBehaviour
{
    public GameObject tutorial;

    public GameObject tutorial1;
    public GameObject tutorial2;

    public Image button2;
    public RectTransform color;

    public Text title1;
    public Text title2;

    public Text text1;
    public Text text2_1;
    public Text text2_2;

    private bool bExit;
	// Use this for initialization
	void Start ()
    {
        // For any other stage number, both pages keep their state from the scene.
        if (GameManager.selectedStageNumber == 1)
        {
            tutorial1.SetActive(true);
            tutorial2.SetActive(false);

            List<Hashtable> localText = DataContainer.localTextDataInfoTableList;

            title1.text = localText[12]["system"].ToString();
            text1.text = localText[13]["system"].ToString();
        }
        else if (GameManager.selectedStageNumber == 101)
        {
            tutorial1.SetActive(false);
            tutorial2.SetActive(true);

            List<Hashtable> localText = DataContainer.localTextDataInfoTableList;

            title2.text = localText[14]["system"].ToString();
            text2_1.text = localText[15]["system"].ToString();
            text2_2.text = localText[16]["system"].ToString();
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        // button2's alpha follows the x scale of the color transform each frame, so scaling that
        // transform drives the button's fade.
        button2.color = new Vector4(1.0f, 1.0f, 1.0f, color.localScale.x);

        // bExit makes the Escape close happen only once. It leaves the popup and gameEnd flags as
        // they were.
        if (!bExit && Input.GetKeyDown(KeyCode.Escape))
        {
            bExit = true;
            tutorial.SetActive(false);
        }
	
	}

    public void OnNextPage()
    {
        bExit = true;
        StageManager.instance.isShowPopup = false;
        tutorial.SetActive(false);
        MissionManager.instance.gameEnd = false;
    }
}
