/// <summary>
/// Stored shop good; PLPGoodData resolves its ItemId into item data.
/// </summary>
public  class PLPGoodDataEntity
{
    public int Id;
    public int Num;
    public int Price;
    public int ItemId;

    public PLPGoodDataEntity()
    {

    }
}
