/// <summary>
/// Runtime shop good built from a stored entity. It copies the id, count and price, keeps the
/// entity, and looks up ItemId to get a fresh PLPItemDataEntity copy. A null entity leaves every
/// field at its default.
/// </summary>
public class PLPGoodData
{
    public int Id;
    public int Num;
    public int Price;
    public PLPItemDataEntity ItemData; //道具信息

    public PLPGoodDataEntity Entity;

    public PLPGoodData()
    {

    }

    public PLPGoodData(PLPGoodDataEntity data)
    {
        if (data != null)
        {

            Entity = data;

            Id = data.Id;
            Num = data.Num;
            Price = data.Price;
            ItemData = new PLPItemDataEntity(PLPVersionContainer.Instance.GetItemDataEntityById(data.ItemId));
        }
    }
}
