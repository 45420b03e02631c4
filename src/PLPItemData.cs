/*
 * Runtime item record that keeps Attr as a list of ints. It can be filled from an item table
 * entity, from another item, or from a stored list holding the id, the count and optional extra
 * values.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 道具信息
/// </summary>
public class PLPItemData
{
    public int Id;
    public string Name;
    public int Type; //0消耗品,1加速品,2技能球
    public int BuyPrice;
    public int SellPrice;
    public int MaxNum;
    public string Icon;
    public string ModelID;
    public List<int> Attr;
    public string Des;
    public int OverAdd;
    public int Num;

    public PLPItemDataEntity ItemDataEntity;
    public PLPItemData()
    {


    }

    /// <summary>
    /// lis[0] is the item id and lis[1] the count. The table entry is copied into a new entity, so
    /// later changes to its Attr string don't touch the table's entity.
    /// </summary>
    public PLPItemData(List<int> lis)
    {
        PLPItemDataEntity data = new PLPItemDataEntity();
        data.Clone(PLPVersionContainer.Instance.GetItemDataEntityById(lis[0]));

        if(data==null)
        {
            UnityEngine.Debug.LogError(lis[0]);
        }

        Id = data.Id;
        Name = data.Name;
        Type = data.Type;
        BuyPrice = data.BuyPrice;
        SellPrice = data.SellPrice;
        MaxNum = data.MaxNum;
        Icon = data.Icon;
        ModelID = data.ModelID;
        Attr = PLPTools.str2int(data.Attr);
        Des = data.Des;
        OverAdd = data.OverAdd;
        Num = lis[1];
        ItemDataEntity = data;

        //自选加速器
        if(Type==ItemType.HatchBall&& lis.Count>3)
        {
            Attr.AddRange(new List<int>{lis[2],lis[3]});
            ItemDataEntity.Attr = PLPTools.int2str(Attr);
        }

    }

    /// <summary>
    /// Does nothing on null. Otherwise it shares the entity and parses its Attr string, leaving Num
    /// unchanged.
    /// </summary>
    public void Init(PLPItemDataEntity data)
    {

        if (data == null)
        {
            return;
        }

        ItemDataEntity = data;
        Id = data.Id;
        Name=data.Name;
        Type=data.Type;
        BuyPrice=data.BuyPrice;
        SellPrice=data.SellPrice;
        MaxNum=data.MaxNum;
        Icon=data.Icon;
        ModelID=data.ModelID;
        Attr = new List<int>();
        Attr=PLPTools.str2int(data.Attr);
        Des=data.Des;
        OverAdd=data.OverAdd;

    }

    /// <summary>
    /// Attr gets a new list, so edits don't reach the source. ItemDataEntity is still shared with
    /// the source, and Num is not copied.
    /// </summary>
    public void Clone(PLPItemData data)
    {
        if (data == null)
        {
            return;
        }
        ItemDataEntity = data.ItemDataEntity;
        Id = data.Id;
        Name = data.Name;
        Type = data.Type;
        BuyPrice = data.BuyPrice;
        SellPrice = data.SellPrice;
        MaxNum = data.MaxNum;
        Icon = data.Icon;
        ModelID = data.ModelID;
        Attr = new List<int>();
        Attr.AddRange(data.Attr);
        Des = data.Des;
        OverAdd = data.OverAdd;
    }

}
