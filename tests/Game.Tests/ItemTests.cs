using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>J9: items added to and removed from inventories, and documents with due dates.</summary>
	public class ItemTests : Gameplay
	{
		public ItemTests() => NewGame();

		static GameInventory Inventory(string name) => GameRules<MyChildRules>.Get<GameInventory>(name);

		[Fact]
		public void AnItemAddedAndRemovedUpdatesItsCountItsEventsAndItsCounter()
		{
			var player = Inventory("PlayerInventory");
			var added = new List<string>();
			int changes = 0;
			player.RegisterItemAdded(item => added.Add(item.Name));
			player.RegisterInventoryChanged(() => changes++);
			var counter = new GameObject("Counter").AddComponent<UpdateGameItemCounterDisplay>();
			counter.portionDisplayText = counter.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
			counter.UpdateGameItem(GameRules<MyChildRules>.Get<GameItem>("Doll"));
			Assert.Equal("0", counter.portionDisplayText.text);

			var add = new AddGameItem(counter.gameObject, "Doll", "PlayerInventory");
			add.Run();
			add.Run();
			counter.UpdateDisplay();
			Assert.Equal("2", counter.portionDisplayText.text);
			Assert.Equal(new[] { "Doll", "Doll" }, added);

			new RemoveGameItem(counter.gameObject, "Doll", "PlayerInventory").Run();
			new RemoveGameItem(counter.gameObject, "Doll", "PlayerInventory").Run();
			Assert.False(player.HaveItem("Doll"));
			Assert.Equal(4, changes);
			Assert.False(player.RemoveItem("Doll"));
		}

		[Fact]
		public void ADocumentIsDueOnItsDueDayAndBlocksWhatWaitsForNoDueDocuments()
		{
			var documents = GameRules<MyChildRules>.GetAs<GameInventory, DocumentInventory>("DocumentsInventory", true);
			documents.AddItem("LetterFromSchool");
			Assert.False(documents.HaveDueDateDocuments());
			Assert.True(ActivityService.Instance.DoesRestrictionPass("ActivityNoDueDocuments"));

			GlobalProperties.Set("Day", 3);
			Assert.True(documents.HaveDueDateDocuments());
			Assert.Equal("LetterFromSchool", documents.GetFirstDueDocumentName());
			Assert.False(ActivityService.Instance.DoesRestrictionPass("ActivityNoDueDocuments"));
		}

		[Fact]
		public void UndatedDocumentsBeyondTheCapMakeWayFirstInFirstOut()
		{
			var documents = GameRules<MyChildRules>.GetAs<GameInventory, DocumentInventory>("DocumentsInventory", true);
			typeof(DocumentInventory).GetField("_maxNonImportant", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(documents, 1);
			documents.AddItem("LetterFromSchool");
			documents.AddItem("LebensbornPapers");

			Assert.Equal(new[] { "LetterFromSchool", "LebensbornPapers" }, documents.Items.Select(item => item.Name));
		}
	}
}
