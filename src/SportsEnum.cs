/// <summary>
/// Record category RecordManager.SetRecord sends to the server as a number (nSports). The numbers
/// belong to the server, and no category is named on this side.
/// </summary>
public enum SportsEnum
{
}
