/*
 * Serializable player profile: level progress, per-world cards and building states, collection-tab
 * counters, item counts and finished tutorials. Reading any key of its ProfileDictionary maps
 * never throws; it inserts a default entry that stays in the map.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UserProfile : User
{
    public int current_level = 1;
    public int last_open_level = 1;
    public int CurrentMap = 1;
    public UserBuildings buildings = new UserBuildings();
    public ProfileDictionary<int, LevelData> levels = new ProfileDictionary<int, LevelData>();
    public ProfileDictionary<int, MapCardData> worlds = new ProfileDictionary<int, MapCardData>();
    public ProfileDictionary<NotificationCounterNames, int> WorldNotificationCounters = new ProfileDictionary<NotificationCounterNames, int>();
    public ProfileDictionary<string, int> items = new ProfileDictionary<string, int>();
    public InventoryItemsActivator inventoryItemsActivator = new InventoryItemsActivator();
    public List<string> tutorials = new List<string>();

    // The count of an inventory item.
    public int this[string itemId]
    {
        // An unknown id reads as 0 and leaves a 0 entry for it in items.
        get { return items[itemId]; }
        set { items[itemId] = value; }
    }
}

// A collections tab's counter: 0 none, 1 new, -1 seen.
public enum NotificationCounterNames
{
    CollectionsCharactersPanel,
    CollectionsBuildingsPanel,
    CollectionsObstaclesPanel
}

// The items the player has had at least once.
[Serializable]
public class InventoryItemsActivator
{
    public List<string> items = new List<string>();

    public void ActivateExistanceItem(string itemId)
    {
        // The Contains check keeps each id listed once, however often it is activated.
        if (!items.Contains(itemId))
        {
            items.Add(itemId);
        }
    }
}

/// <summary>
/// The new modifier only hides Dictionary's indexer, so code holding this as a plain Dictionary
/// still gets the indexer that throws on a missing key.
/// </summary>
[Serializable]
public class ProfileDictionary<TKey, TValue> : Dictionary<TKey, TValue> where TValue : new()
{
    // Reading an entry that is not there yet gives a fresh one.
    public new TValue this[TKey key]
    {
        get
        {
            TValue value;
            if (!TryGetValue(key, out value))
            {
                value = new TValue();
                // Storing the fresh value makes later reads return the same instance, so edits to
                // a class value such as LevelData are kept.
                base[key] = value;
            }
            return value;
        }
        set { base[key] = value; }
    }
}

[Serializable]
public class UserBuildings
{
    public ProfileDictionary<string, BuildingData> items = new ProfileDictionary<string, BuildingData>();
    public ProfileDictionary<string, ConstructBuildingData> construct = new ProfileDictionary<string, ConstructBuildingData>();

    public BuildingData this[string name]
    {
        get { return items[name]; }
    }

    public ConstructBuildingData GetItemForWorld(int world, string id)
    {
        // World 2 and id "tower" give the key "2/tower"; a new entry starts with State None, the
        // enum's first value.
        return construct[world + "/" + id];
    }
}

[Serializable]
public class BuildingData
{
    public int State;
    public bool Completed;
}

[Serializable]
public class ConstructBuildingData
{
    public ConstructProgressState State;
}

public enum ConstructProgressState
{
    None,
    BrokenRepairable
}

[Serializable]
public class LevelData
{
    public int Stage;
}
