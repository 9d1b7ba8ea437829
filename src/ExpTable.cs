/// <summary>
/// Exp needed for a level; entry i is the threshold of level i, entry 0 is 0.
/// </summary>
public class ExpTable {
	public int nExp;
}
