/*
 * Holds one row of the in-game tip sheet: a stage id, three integer title and text values, and
 * three grid strings.
 */
using UnityEngine;


using WELROFEN;

//----------------------------------------------------------------------
public class IngameTipData
{
	public int stageId;

	public int tipTitle1;
	public int tipText1;
	public int tipTitle2;
	public int tipText2;
	public int tipTitle3;
	public int tipText3;
	public string tipGrid1 = string.Empty;
	public string tipGrid2 = string.Empty;
	public string tipGrid3 = string.Empty;
}
