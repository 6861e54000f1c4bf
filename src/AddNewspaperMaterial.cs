/*
 * Increments the NewspaperCraftingPieces global counter by one when the closeup spawner's document
 * exists and its name contains Newspaper. A missing or other document leaves the counter
 * unchanged.
 */
using UnityEngine;
using PRIBEVAN;
using Lantaro.MyChild;

public class AddNewspaperMaterial : MonoBehaviour
{
	public WorkroomCloseupSpawner closeupSpawner;

	public void AddMaterial()
	{
		// string.Contains is case-sensitive, so only the exact casing Newspaper matches.
		if(closeupSpawner.DocumentItem == null || !closeupSpawner.DocumentItem.Name.Contains("Newspaper"))
			return;

		// Defaults to 0, so the first matching call stores 1.
		int currentCounter = AbstractGameProperties<GlobalProperties>.Get<int>("NewspaperCraftingPieces", 0);

		currentCounter++;

		AbstractGameProperties<GlobalProperties>.Set<int>("NewspaperCraftingPieces", currentCounter);
	}
}
