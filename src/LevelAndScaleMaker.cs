/*
 * An immediate-mode start screen that collects map size, stage level and episode, then loads the
 * MapEditor scene in map or stage mode. It stores its choices in public fields and in a static
 * instance for other code to read. The two edit buttons parse the typed fields directly. The two
 * load buttons first try to read stage XML from Resources and open the editor only when a document
 * is found. Each episode path gives episodeText an "ep" prefix before the scene loads.
 */
using UnityEngine;
using System.Xml;

public class LevelAndScaleMaker : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it holds the most recently awakened maker.
	/// </summary>
	public static LevelAndScaleMaker instance;
	/// <summary>
	/// Static, so the typed stage level does not belong to any one instance.
	/// </summary>
	public static string stageLevelText = "0";
	public int stageLevel;
	public int episodeNumber;
	public int scaleX;
	public int scaleY;
	
	private string scaleXText = "0";
	private string scaleYText = "0";
	public string episodeText = "0";
	public bool showBorder = true;

	public XmlDocument xmlDocToLoad;

	public static bool isEditMode;
	public static bool isMapEditMode;
	public static bool isStageEditMode;
	public EDIT_MODE editMode;
	

	void Awake() {
		instance = this;
		isEditMode = true;
		showBorder = true;
	}

	void Start() {
		stageLevel = 0;
		scaleX = 0;
		scaleY = 0;
	
	}

	void OnGUI()
	{
		// Laid out left of centre; for example, an 800 by 600 screen puts the button at x 200, y
		// 250.
		if(GUI.Button(new Rect(Screen.width - Screen.width / 2 - 100 - 100,  Screen.height - Screen.height / 2 - 50, 200, 100),	"Go to Map Editor"))
		{
			// int.Parse throws on non-numeric or empty text, which ends this click before the
			// scene loads.
			stageLevel = int.Parse(stageLevelText);
			scaleX = int.Parse(scaleXText);
			scaleY = int.Parse(scaleYText);
			episodeNumber = int.Parse(episodeText);
			// For example, "3" becomes "ep3", the form used when DoorKey objects are created.
			episodeText = "ep" + episodeText;
			
			editMode = EDIT_MODE.map;
			
			Application.LoadLevel("MapEditor");
		}

		showBorder = GUI.Toggle(new Rect(Screen.width - Screen.width / 2 - 100 - 100,  Screen.height - Screen.height / 2 + 100, 200, 100), showBorder, "Show Border");

		// Stage mode does not read the stage level field.
		if(GUI.Button(new Rect(Screen.width - Screen.width / 2 - 100 + 100,  Screen.height - Screen.height / 2 - 50, 200, 100),	"Go to Stage Editor"))
		{
			scaleX = int.Parse(scaleXText);
			scaleY = int.Parse(scaleYText);
			editMode = EDIT_MODE.stage;
			
			episodeNumber = int.Parse(episodeText);
			episodeText = "ep" + episodeText;
			
			Application.LoadLevel("MapEditor");
		}

		GUI.Label(new Rect(0, 0, 200, 50), "Input X Size of Map");
		scaleXText = GUI.TextField(new Rect(0, 50, 200, 50), scaleXText);
		GUI.Label(new Rect(0, 100, 200, 50), "Input Y Size of Map");
		scaleYText = GUI.TextField(new Rect(0, 150, 200, 50), scaleYText);

		GUI.Label(new Rect(0, 200, 200, 100), "Input Stage Level");
		stageLevelText = GUI.TextField(new Rect(0, 250, 200, 50), stageLevelText);
		GUI.Label(new Rect(0, 300, 200, 100), "Input Episode Number");
		episodeText = GUI.TextField(new Rect(0, 350, 200, 50), episodeText);

		// Both load controls are redrawn and polled on every OnGUI pass.
		GUILoadButton();
		GUILoadStageModeButton();
	}

	private string stageLevelTextToLoad = string.Empty;
	private void GUILoadButton()
	{
		stageLevelTextToLoad = GUI.TextField(new Rect(Screen.width - 200, Screen.height - 100 - 30, 200, 30),	stageLevelTextToLoad);

		if(GUI.Button(new Rect(Screen.width - 200, Screen.height - 100, 200, 100),	"LOAD"))
		{
			editMode = EDIT_MODE.map;
			
			// LoadXml may change stageLevel, episodeNumber and episodeText even when it returns
			// null.
			xmlDocToLoad = LoadXml();

			if(xmlDocToLoad != null)
			{
				Application.LoadLevel("MapEditor");	
			}
			else
			{
				Debug.Log("Data does not exist or You input incorrect stage level");
			}
		}
	}

	private string episodeLevelTextToLoad = string.Empty;
	private void GUILoadStageModeButton()
	{
		episodeLevelTextToLoad = GUI.TextField(new Rect(Screen.width - 200, Screen.height - 130 - 100 - 30, 200, 30),	episodeLevelTextToLoad);

		if(GUI.Button(new Rect(Screen.width - 200, Screen.height - 130 - 100, 200, 100), "LOAD STAGE MODE"))
		{
			editMode = EDIT_MODE.stage;
			
			xmlDocToLoad = LoadXmlForStageMode();

			if(xmlDocToLoad != null)
			{
				Application.LoadLevel("MapEditor");	
			}
			else
			{
				Debug.Log("Data does not exist or You input incorrect stage level");
			}
		}
	}

	private XmlDocument LoadXml()
	{
		// Any parse failure is caught and leaves level at 0, so no resource is looked up and null
		// is returned.
		int level = 0;
		try
		{
			level = int.Parse(stageLevelTextToLoad);
			stageLevel = level;
			
			episodeNumber = int.Parse(episodeText);
			episodeText = "ep" + episodeText;
		}
		catch
		{
			level = 0;
		}

		TextAsset textAsset = null;
		
		// Levels of zero or below are never looked up.
		if(level > 0)
		{
			// For example, level 5 loads "StageData/StageData_5".
			textAsset = (TextAsset)Resources.Load("StageData/StageData_" + level.ToString(), typeof(TextAsset));
			
			if(textAsset == null)
			{
				// Removes the "ep" prefix added above, so a failed load leaves the episode field
				// as the user typed it.
				episodeText = episodeText.Substring(2);
				return null;
			}
			
			XmlDocument xmlDoc = new XmlDocument();
			// A null resolver stops the parser from fetching external resources named in the text.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(textAsset.text);
			
			return xmlDoc;
		}
		return null;
	}

	private XmlDocument LoadXmlForStageMode()
	{
		editMode = EDIT_MODE.stage;

		if(string.IsNullOrEmpty(episodeText) == false)
		{
			// The episode number comes from the load field. An empty or non-numeric entry makes
			// int.Parse throw.
			episodeNumber = int.Parse(episodeLevelTextToLoad);
			episodeText = "ep" + episodeNumber.ToString();
		}

		TextAsset textAsset = null;

		// For example, episode 2 loads "StageData/StageSpotData_2".
		textAsset = (TextAsset)Resources.Load("StageData/StageSpotData_" + episodeNumber.ToString (), typeof(TextAsset));

		if(textAsset == null)
		{
			return null;
		}

		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(textAsset.text);

		return xmlDoc;
	}

}
