/*
 * Asset that holds an ordered sprite list and maps between a list position and its sprite in both
 * directions.
 */
using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine;

[CreateAssetMenu(fileName = "ImageSpritesheetReference")]
public class ImageSpritesheetReference : ScriptableObject
{
    public List<Sprite> Sprites;

    public Sprite GetSpriteAtIndex(int index)
    {
        // Only the upper bound is checked: an index at or past Count logs an error and returns
        // null.
        if (Sprites.Count <= index)
        {
            Log.Error($"Unable to load image at index {index} from ImageSpritesheetReference {name}");
            return null;
        }
        return Sprites[index];
    }

    public int GetIndexFromSprite(Sprite sprite)
    {
        // Returns -1 when the sprite is not in the list.
        return Sprites.IndexOf(sprite);
    }
}
