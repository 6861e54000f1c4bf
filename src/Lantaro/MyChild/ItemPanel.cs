/*
 * Named panel that shows a game item's sprite in an Image. Setting Item reloads the sprite at
 * once. On game load, a sprite is loaded only when the item is known to the rules. LoadSprite
 * always marks the old sprite for unloading before it loads the new one. UnloadSprite only does
 * the marking.
 */
using PRIBEVAN;
using UnityEngine.UI;
using UnityEngine;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{
	public class ItemPanel : AbstractNamedPanel
	{
		[GameItem(AllowNull = true), SerializeField] protected string _item;
		[SerializeField] protected Image _image;

		public string Item
		{
			get => _item;
			set
			{
				_item = value;
				// The setter reloads straight away, so a null or unknown item clears the image's
				// sprite without loading a new one.
				LoadSprite();
			}
		}
		
		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
			if (GameRules<MyChildRules>.Contains<GameItem>(_item))
			{
				LoadSprite();
			}
		}
		
		[ContextMenu("LoadSprite")]
		protected virtual void LoadSprite()
		{
			if (_image == null) return;
		
			SimpleResourceHandler.MarkSpriteForImageToUnload(_image);
		
			// An unknown or null _item here gives a null item, and then no new sprite is
			// loaded.
			GameItem item = GameRules<MyChildRules>.Get<GameItem>(_item, false);
			if (item == null) return;
			SimpleResourceHandler.LoadSpriteForImage(_image, item.GetResource());
		}

		protected void UnloadSprite()
		{
			if (_image == null) return;
		
			SimpleResourceHandler.MarkSpriteForImageToUnload(_image);
		}
	}
}
