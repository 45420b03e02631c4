/*
 * Holds a book item record in two forms, a game-side object and a table entity. Each type has a
 * constructor that copies the other field by field. The lists are assigned by reference, so both
 * objects share the same list instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class PLPBookItemData
{
    public int Id;
    public int itemId;
    /// <summary>
    /// The empty default lists are replaced by the entity's lists when the converting constructor
    /// is used.
    /// </summary>
    public List<int> itemValue = new List<int>();
    public List<int> explorId = new List<int>();
    public int finishAmount;

    public PLPBookItemData()
    {

    }

    public PLPBookItemData(PLPBookItemDataEntity data)
    {
        Id = data.Id;
        itemId = data.itemId;

        itemValue = data.itemValue;
        explorId = data.explorId;

        finishAmount = data.finishAmount;
    }
}

public class PLPBookItemDataEntity
{
    public int Id;
    public int itemId;
    public List<int> itemValue;
    public List<int> explorId;
    public int finishAmount;

    public PLPBookItemDataEntity()
    {

    }

    public PLPBookItemDataEntity(PLPBookItemData data)
    {
        Id = data.Id;
        this.itemId = data.itemId;

        this.itemValue = data.itemValue;
        this.explorId = data.explorId;

        this.finishAmount = data.finishAmount;
    }
}
