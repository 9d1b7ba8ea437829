/// <summary>
/// One material of ALLIngredient.xml; nIngredientLevel centres the level of the sword it makes.
/// </summary>
public class Ingredient {
	public int nIngredientID;
	public string szIngredientName;
	public int nIngredientLevel;
	public int nPrice;
}
