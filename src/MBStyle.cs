/// <summary>
/// Message box styles: OK button only, OK and Cancel, or no button while something is waited for.
/// </summary>
public enum MBStyle
{
	OK,
	OK_Cancel,
	Wait
}
