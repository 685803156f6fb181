/// <summary>
/// Called when the map editor has saved.
/// </summary>
public delegate void SaveCompleteCallback();
