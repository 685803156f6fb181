/*
 * Typed stage clear row that StageClearDataIOManager fills from sheet columns.
 */
using WELROFEN;

public class StagelearDataInfo
{
	public int episodeID = 0;
	public int stageID	= 0; 
	public bool stageEnable		= false;
	public bool missionClear_01	= false; 
	public bool missionClear_02	= false; 
	public bool missionClear_03	= false; 
}
