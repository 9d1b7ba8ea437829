/// <summary>
/// Entry of the quest detail list FileManager writes with XmlSerializer; no field is read yet.
/// </summary>
public class QuestDetail {
}
