/*
 * One world's select-map card; a new one is Locked, the first state.
 */
using System;

[Serializable]
public class MapCardData
{
    public MapCardState State;
    public DateTime OpenDate;
    public bool NewOpen;
}

public enum MapCardState
{
    Locked,
    Unlocked,
    UnlockedTemporally
}
