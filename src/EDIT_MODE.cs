/// <summary>
/// What the editor edits: a stage's map, or the stage spots of an episode's stage select.
/// </summary>
public enum EDIT_MODE
{
	map,
	stage
}
