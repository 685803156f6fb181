/*
 * Looks up localized text once in Awake from textID and textField and keeps the result in
 * finalText.
 */
using UnityEngine;

public class UITextMesh : MonoBehaviour {

	public int textID = 0;
	public string textField = null;

	public string finalText = string.Empty;
	
	void Awake()
	{
		finalText = GetLocalText(textID, textField);
	}
	
	public static string GetLocalText(int id, string field)
	{
		return LocalTextData.GetLocalText(id, field);
	}
}
