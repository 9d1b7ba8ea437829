/// <summary>
/// Entry of the quest list FileManager reads and writes with XmlSerializer; no field is read yet.
/// </summary>
public class QuestInfo {
}
