/*
 * Serializable store item data passed to the store panel; IAPStore uses isPack and itemType
 * AIRPLANE to pick pack and airplane handling.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ItemInfo
{
    public enum ItemType
    {
        AIRPLANE,
        UTIL,

        PACK
    }

    /// <summary>
    /// Data Fields
    /// </summary>
    public string id;
    public string name;
    public string description;
    public string i8n_name_tag;
    public string i8n_descrition_tag;
    public string packId;
    public Sprite sprite;
    public Color imageColor = Color.white;
    public Vector3 imageScale = Vector3.one;

    public bool isNew;
    public bool isPack;
    public bool isPartOfPack;
    /// <summary>
    /// Set at runtime by IAPStore from the inventory.
    /// </summary>
    [HideInInspector]
    public bool alreadyHave;

    public ItemType itemType;




}
