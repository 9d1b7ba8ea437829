/// <summary>
/// The player's account as the server keeps it.
/// </summary>
public class User {
	public string szUDID;
	public int nGold;
	public int nLevel;
	public int nExp;
	public Sword MySword;
	public string szHash;
}
