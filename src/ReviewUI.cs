/*
 * Review prompt. Start fills its five labels from localized text rows 17, 18, 21, 22 and 23.
 * Either answer turns the prompt off in saved user data, and yes also opens the store page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ReviewUI : MonoBehaviour
{
    public Text main;
    public Text sub;

    public Text yes;
    public Text remind;
    public Text no;

	// Use this for initialization
	void Start ()
    {
        List<Hashtable> localText = DataContainer.localTextDataInfoTableList;
        main.text = localText[17]["system"].ToString();
        sub.text = localText[18]["system"].ToString();

        yes.text = localText[21]["system"].ToString();
        remind.text = localText[22]["system"].ToString();
        no.text = localText[23]["system"].ToString();
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void OnYes()
    {
        // The flag is saved before the page opens, so the choice is stored before the app hands
        // off to the browser.
        UserData.enableReviewPopup = false;
        UserData.SaveUserTable();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.fenvora.deadeyes");
    }

    public void OnNo()
    {
        UserData.enableReviewPopup = false;
        UserData.SaveUserTable();
    }
}
