/// <summary>
/// Battle stats of a sword; nDuration is the durability a newly armed sword starts with.
/// </summary>
public class GameSword {
	public int nSwordID;
	public float fRange;
	public int nMinAtk;
	public int nMaxAtk;
	public int nDuration;
}
