namespace Lantaro.MyChild.Model
{
	/// <summary>
	/// The kind of a game item; each kind has its own item class.
	/// </summary>
	public enum ItemType
	{
		Unspecified,
		none = Unspecified,
		Bag,
		Bath,
		Bill,
		Clothing,
		Crafting,
		Decoration,
		Drawing,
		Document,
		Food,
		FoodIngredient,
		Photo,
		Play,
		FindableDrawing,
		Hairstyle,
		Wearable,
		PickUpItem
	}
}
