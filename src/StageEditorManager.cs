using UnityEngine;

using UnityEngine.UI;

/// <summary>
/// Empty editor manager; its group is drawn only if GUIMakeStageSpot is called, and nothing here
/// calls it.
/// </summary>
public class StageEditorManager : MonoBehaviour
{
	public StageEditorManager()
	{

	}

	void Awake()
	{
		
	}
	// Use this for initialization
	void Start()
	{
		
	}
	// Update is called once per frame
	void Update()
	{

	}

	void OnGUI()
	{
	}

	private void GUIMakeStageSpot()
	{
		GUI.BeginGroup(new Rect(0f, 0f, 250f, 250f));
		GUI.EndGroup();
	}
}
