/// <summary>
/// A character the player can own, with its base HP.
/// </summary>
public class PurchasableCharacters {
	public int nCharID;
	public int nBaseHP;
}
