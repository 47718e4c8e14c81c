using System;
using UnityEngine;

/// <summary>
/// The icon of each inventory item.
/// </summary>
public class ItemSprites : MonoBehaviour
{
    public ItemSprite[] Sprites;
}

[Serializable]
public class ItemSprite
{
    public string ItemID;
    public Sprite SpriteRef;
}
