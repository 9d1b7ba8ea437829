/// <summary>
/// Exp thresholds of the levels: level i lasts from entry i - 1 up to entry i, so entry 0 (0 exp)
/// starts level 1.
/// </summary>
public class ExpTable {
	public int nExp;
}
