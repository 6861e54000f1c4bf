/*
 * Spawns a randomly chosen prefab as a child of this object on each book press, choosing a new
 * prefab every third press.
 */
using System.Collections.Generic;
using PRIBEVAN;
using Lantaro.MyChild.Model;
using UnityEngine;

public class BookInstantiater : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> _spawnables;

    GameObject spawnStuff;
    
    int  bookPressCount;

    public void SelectSpawnable()
    {
        if (!_spawnables.IsNullOrEmpty())
        {
            spawnStuff = _spawnables[Random.Range(0, _spawnables.Count)];
        }
    }

    /// <summary>
    /// The count cycles 0, 1, 2, so presses 1–3 spawn the same prefab and press 4 picks again,
    /// which may be the same one. A missing selection is also re-picked.
    /// </summary>
    public void SpawnNewStuff()
    {
        if (bookPressCount == 0 || spawnStuff == null)
        {
            SelectSpawnable();
        }
        
        bookPressCount++;
        
        if (bookPressCount >= 3)
        {
            bookPressCount = 0;
        }
        // The spawn is placed at this object's position, parented to it, with no rotation.
        Instantiate(spawnStuff, transform.position, Quaternion.identity, transform);
    }
}
