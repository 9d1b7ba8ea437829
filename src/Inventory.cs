/// <summary>
/// One kept sword; the first entry is the armed one.
/// </summary>
public class Inventory {
	public long ID;
	public int nSwordID;
	public int nSwordDuration;
}
