/// <summary>
/// One sword of ALLSword.xml. IDs below 1000 are normal swords, ordered by tier; the list ends with
/// the failed results (ID 9999 and the stones of ID 5000 and above).
/// </summary>
public class Sword {
	public int nSwordID;
	public string szSwordName;
	public int nSwordLevel;
	public int nPrice;
	public int nSourceSwordID;
	/// <summary>
	/// Chance (0..1) that enchanting this sword gives one of the next level.
	/// </summary>
	public double dProbability;
}
