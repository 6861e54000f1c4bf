namespace Lantaro.MyChild
{
	/// <summary>
	/// Names the inventory of the images the player keeps as favourites.
	/// </summary>
	public static class FavoriteImages
	{
	}
}
