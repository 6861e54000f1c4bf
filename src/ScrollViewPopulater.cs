/*
 * Instantiates a requested number of copies of a prefab under a chosen parent, destroying the
 * copies from the previous call first. ClearScrollList and SpawnItems share one lazily created
 * list of spawned objects.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewPopulater : PRIBEVAN.ManagedBehaviour
{
    private List<GameObject> _ignoredScrollItems;
    [SerializeField] private Transform _spawnParent;
    [ReadOnly(true)] private List<GameObject> _spawnedItems;
    
    private List<GameObject> SpawnedItems
    {
        get { return _spawnedItems ??= new List<GameObject>(); }
    }


    protected override void OnAwake()
    {
        base.OnAwake();
    }

    public void ClearScrollList()
    {
        foreach (var item in SpawnedItems)
        {
            Destroy(item);
        }
        
        SpawnedItems.Clear();
    }

    public List<GameObject> SpawnItems(GameObject itemToSpawn, int numberOfItems)
    {
        ClearScrollList();
        
        for (int i = 0; i < numberOfItems; i++)
        {
            SpawnedItems.Add(Instantiate(itemToSpawn, _spawnParent));
        }

        // The returned list is the internal one, not a copy, so a later ClearScrollList or
        // SpawnItems call also empties the list the caller holds.
        return SpawnedItems;
    }
}
