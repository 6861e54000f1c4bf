/*
 * Lights the glow for one spawned item and turns off the others. ShowGlowItem compares the given
 * name with each entry's enum member name and switches that entry's glow image on when it matches
 * and off when it does not.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpawnedItemGlowSelector : MonoBehaviour
{
    [SerializeField]
    private List<SpawnedToGlow> _spawnedToGlowList = new List<SpawnedToGlow>();

    [Serializable]
    public class SpawnedToGlow
    {
        public SpawnedItems spawnedItem;
        public GameObject glowImage;
    }

    public enum SpawnedItems
    {
        Berries,
        Mushrooms,
        FlowerBouquet1,
        FlowerBouquet2,
        FlowerBouquet3,
        PineTeaForageable
    }

    public void ShowGlowItem(string nameItem)
    {
        // A null name returns before any glow is changed.
        if (_spawnedToGlowList.IsNullOrEmpty() || nameItem == null)
            return;

        for (var i = 0; i < _spawnedToGlowList.Count; i++)
        {
            // Null entries are skipped, and entries without a glow image are left as they are.
            if (_spawnedToGlowList[i] == null)
                continue;
            // The match is exact and case-sensitive against the enum member name. For example,
            // "Berries" lights the Berries entry; a name that matches no entry turns every glow
            // off, and duplicate entries for one item all light.
            if (nameItem == _spawnedToGlowList[i].spawnedItem.ToString())
            {
                if (_spawnedToGlowList[i].glowImage != null)
                {
                    _spawnedToGlowList[i].glowImage.SetActive(true);
                }
            }
            else
            {
                if (_spawnedToGlowList[i].glowImage != null)
                {
                    _spawnedToGlowList[i].glowImage.SetActive(false);
                }
            }
        }
    }
}
