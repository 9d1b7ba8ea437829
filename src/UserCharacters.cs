/// <summary>
/// A character the player owns; the first one is played.
/// </summary>
public class UserCharacters {
	public int nCharID;
}
