/*
 * Chooses an animal to spawn and records the current day against it. On game load it builds a
 * fixed table of five animals, each with a drawing item name, a day-spawned property name and a
 * winter flag. TrySpawnAnimal filters that table by season and skips any animal whose drawing item
 * is missing from the rules or already held. It then picks at random among the remaining animals
 * with the smallest recorded spawn day and writes the "Day" property into that animal's spawn-day
 * property.
 */
using System.Collections.Generic;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;

public class AnimalService : Service<AnimalService>
{
    private GameInventory _playerInventory;

    private List<AnimalSpawnInformation> _animalSpawnInformations;

    public GameInventory PlayerInventory
    {
        get
        {
            if (_playerInventory == null)
            {
                // Resolved on first use and cached.
                _playerInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false);
            }

            return _playerInventory;
        }
    }

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        InitializeAnimalSpawnList();
    }

    private void InitializeAnimalSpawnList()
    {
        // A new list is created on every game load, so reloading replaces the table instead of
        // appending duplicates.
        _animalSpawnInformations = new List<AnimalSpawnInformation>();

        AnimalSpawnInformation animalDeer =
            new AnimalSpawnInformation(Animal.Deer, "DeerImage", "DaySpawnedDeer", true);

        AnimalSpawnInformation animalFox =
            new AnimalSpawnInformation(Animal.Fox, "FoxImage", "DaySpawnedFox", false);

        AnimalSpawnInformation animalSquirrel =
            new AnimalSpawnInformation(Animal.Squirrel, "SquirrelImage", "DaySpawnedSquirrel", false);

        AnimalSpawnInformation animalDucks =
            new AnimalSpawnInformation(Animal.Ducks, "DucksImage", "DaySpawnedDucks", false);

        AnimalSpawnInformation animalHeron =
            new AnimalSpawnInformation(Animal.Heron, "HeronImage", "DaySpawnedHeron", false);
        

        _animalSpawnInformations.Add(animalDeer);
        _animalSpawnInformations.Add(animalFox);
        _animalSpawnInformations.Add(animalSquirrel);
        _animalSpawnInformations.Add(animalDucks);
        _animalSpawnInformations.Add(animalHeron);
    }

    public void TrySpawnAnimal()
    {
        SelectAnimalToSpawn();
    }

    private void SelectAnimalToSpawn()
    {
        // The list is null before the first game load, so a spawn request before then does
        // nothing.
        if (_animalSpawnInformations.IsNullOrEmpty())
        {
            return;
        }

        List<AnimalSpawnInformation> list = new List<AnimalSpawnInformation>();
        // An unset season counts as Summer. Only the Deer entry is flagged for winter, so winter
        // considers only the Deer and other seasons consider the other four animals.
        bool isWinter = GlobalProperties.Get<Season>("Season", Season.Summer) == Season.Winter;
        // Starts above any expected day so that the first eligible animal always resets the list.
        int oldestDaySpawned = 100000;

        foreach (AnimalSpawnInformation animalSpawn in _animalSpawnInformations)
        {
            if (isWinter && !animalSpawn.IsSpawnedInWinter)
            {
                continue;
            }

            if (!isWinter && animalSpawn.IsSpawnedInWinter)
            {
                continue;
            }

            GameItem item = GameRules<MyChildRules>.Get<GameItem>(animalSpawn.DrawingItemName, false);

            // Animals whose drawing item is missing from the rules are skipped, as are those the
            // player already owns.
            if (item == null || PlayerInventory.HaveItem(item))
            {
                continue;
            }

            // Get oldest animal
            int daySpawned = GlobalProperties.Get<int>(animalSpawn.DaySpawnedPropertyName, 0);

            // Trace: Fox on day 3 gives [Fox]; Squirrel on day 1 clears the list and gives
            // [Squirrel]; Ducks on day 1 gives [Squirrel, Ducks]; Heron on day 4 is skipped. An
            // animal that has never spawned reads as 0 and so is preferred over any that has
            // spawned.
            if (oldestDaySpawned > daySpawned)
            {
                list.Clear();
                oldestDaySpawned = daySpawned;
            }

            if (oldestDaySpawned >= daySpawned)
            {
                list.Add(animalSpawn);
            }
        }

        if (!list.IsNullOrEmpty())
        {
            // The integer Random.Range excludes its upper bound, so each candidate is equally
            // likely.
            SpawnAnimal(list[Random.Range(0, list.Count)]);
        }
    }

    private void SpawnAnimal(AnimalSpawnInformation animalSpawnInformation)
    {
        int day = GlobalProperties.Get("Day", 0);
        GlobalProperties.Set(animalSpawnInformation.DaySpawnedPropertyName, day);
    }
}

/// <summary>
/// Immutable-by-convention record of one spawnable animal, built only in InitializeAnimalSpawnList.
/// </summary>
public struct AnimalSpawnInformation
{
    public Animal AnimalName;
    public string DrawingItemName;
    public string DaySpawnedPropertyName;
    public bool IsSpawnedInWinter;

    public AnimalSpawnInformation(Animal animalName, string drawingItemName, string daySpawnedProperty,
        bool isSpawnedInWinter)
    {
        AnimalName = animalName;
        DrawingItemName = drawingItemName;
        DaySpawnedPropertyName = daySpawnedProperty;
        IsSpawnedInWinter = isSpawnedInWinter;
    }
}
