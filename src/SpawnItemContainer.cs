/*
 * Registers itself with the game and hands out the spawn placements beneath it, stamping each with
 * its serialized navigation value. Both public queries share one scan, which can filter placements
 * by whether they accept a given item type and item.
 */
using System.Collections.Generic;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;

public class SpawnItemContainer : ManagedBehaviour
{
    [SerializeField]
    [Navigation(typeof(Navigation), false)]
    private string _navigation = default;

    public string Navigation { get => _navigation; private set => _navigation = value; }

    protected override void OnRegister()
    {
        base.OnRegister();
        PRIBEVAN.Game.Register<SpawnItemContainer>(this, false);
    }

    public List<SpawnablePlacement> GetChildrenWithItemType(ItemType itemType, GameItem gameItem = null)
    {
        return GetChildren(true, itemType, gameItem);
    }

    public List<SpawnablePlacement> GetAllChildren()
    {
        return GetChildren(false);
    }

    private List<SpawnablePlacement> GetChildren(bool specificType = false, ItemType itemType = default, GameItem gameItem = null)
    {
        // The search includes inactive objects, but only placements whose own GameObject is active
        // are kept.
        SpawnablePlacement[] items = GetComponentsInChildren<SpawnablePlacement>(true);
        List<SpawnablePlacement> list = new List<SpawnablePlacement>(items.Length);

        foreach (SpawnablePlacement item in items)
        {
            if (item.GameObject.activeSelf)
            {
                // Every active placement receives this container's navigation, even one that the
                // type filter then leaves out.
                item.navigation = _navigation;
                if (!specificType || item.CanSpawnItem(itemType, gameItem))
                {
                    list.Add(item);
                }
            }
        }

        return list;
    }
}
