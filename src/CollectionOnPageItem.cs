using TMPro;
using UnityEngine;

/// <summary>
/// A card of the collections screen: a building of the map, closed or active.
/// </summary>
public class CollectionOnPageItem : MonoBehaviour
{
    public TextMeshProUGUI nameLabel;
    public GameObject closedMark;
    public GameObject activeMark;
    CollectionItemCardState mState;

    public void Create(Building building, CollectionItemCardState state)
    {
        mState = state;
        nameLabel.text = building.name;
    }

    public void CheckCardState()
    {
        closedMark.SetActive(mState == CollectionItemCardState.closed);
        activeMark.SetActive(mState == CollectionItemCardState.active);
    }
}

public enum CollectionItemCardState
{
    closed,
    active
}
