/*
 * Serializable item record that stores Attr as a string, in the form used for item lookups by id.
 * PLPItemData holds the same fields with Attr parsed into ints, plus a count.
 */
using System;
public  class PLPItemDataEntity
{
    public int Id;
    public string Name;
    public int Type;
    public int BuyPrice;
    public int SellPrice;
    public int MaxNum;
    public string Icon;
    public string ModelID;
    public string Attr;
    public string Des;
    public int OverAdd;
    
    public PLPItemDataEntity()
    {
    }

    /// <summary>
    /// Converts back from the runtime form, turning the Attr list into a string with
    /// PLPTools.int2str. Num has no field here, so it is lost.
    /// </summary>
    public PLPItemDataEntity(PLPItemData data)
    {
        Id = data.Id;
        Name = data.Name;
        Type = data.Type;
        BuyPrice = data.BuyPrice;
        SellPrice = data.SellPrice;
        MaxNum = data.MaxNum;
        Icon = data.Icon;
        ModelID = data.ModelID;
        Attr = PLPTools.int2str(data.Attr);
        Des = data.Des;
        OverAdd = data.OverAdd;
    }

    /// <summary>
    /// Copy constructor. A null source leaves every field at its default.
    /// </summary>
    public PLPItemDataEntity(PLPItemDataEntity data)
    {
        if (data == null)
        {
            return;
        }
        Id = data.Id;
        Name = data.Name;
        Type = data.Type;
        BuyPrice = data.BuyPrice;
        SellPrice = data.SellPrice;
        MaxNum = data.MaxNum;
        Icon = data.Icon;
        ModelID = data.ModelID;
        Attr = data.Attr;
        Des = data.Des;
        OverAdd = data.OverAdd;
    }


    /// <summary>
    /// The same field copy as the constructor above, but into an existing instance, so one object
    /// can be reused.
    /// </summary>
    public void Clone(PLPItemDataEntity data)
    {
        if (data == null)
        {
            return;
        }
        Id = data.Id;
        Name = data.Name;
        Type = data.Type;
        BuyPrice = data.BuyPrice;
        SellPrice = data.SellPrice;
        MaxNum = data.MaxNum;
        Icon = data.Icon;
        ModelID = data.ModelID;
        Attr = data.Attr;
        Des = data.Des;
        OverAdd = data.OverAdd;
    }
}
