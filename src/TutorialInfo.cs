/// <summary>
/// Entry of the tutorial list FileManager writes with XmlSerializer; no field is read yet.
/// </summary>
public class TutorialInfo {
}
