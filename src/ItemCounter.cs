using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the count of an item of the profile, as of its last refresh.
/// </summary>
public class ItemCounter : MonoBehaviour
{
    public static List<ItemCounter> counters = new List<ItemCounter>();
    public string ItemID;

    void OnEnable()
    {
        counters.Add(this);
    }

    void OnDisable()
    {
        counters.Remove(this);
    }

    void Start()
    {
        Refresh();
    }

    public void Refresh()
    {
        GetComponent<Text>().text = ProfileAssistant.main.RealLocalProfile[ItemID].ToString();
    }

    public static void RefreshAll()
    {
        counters.ForEach(x => x.Refresh());
    }
}
