using System;
using UnityEngine;

/// <summary>
/// A tab page of the collections screen as the inspector sets it.
/// </summary>
[Serializable]
public class PageActivity
{
    public GameObject pageGameObj;
    public bool isDefault;
    public bool isActive;
    public NotificationCounterNames NotifName;
}
