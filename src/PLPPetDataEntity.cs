/*
 * Stored form of a PLPPetData, as PLPGameSaveData writes it to the pet files. The
 * BattleUnitDataEntity part keeps the pet's levelled stats and its skills as [id, level] text; the
 * fields here keep the level and what belongs to the pet alone. Loading rebuilds the stats from
 * the table row by Id and Level, so the stored stats are a record only.
 */

public class PLPPetDataEntity : BattleUnitDataEntity
{
    public int Level;
    public string petName;
    public int petExp;
    public float HpNow;
    public float MpNow;
    public int MoodValue;
    public int HungerValue;
    public int PoteBase;
    public int PoteAdd;
    public int ExecAdd;
    public int StrAdd;
    public int ItlAdd;
    public int ConAdd;
    public int DexAdd;
    public int SprAdd;

    public PLPPetDataEntity()
    {

    }

    /// <summary>
    /// The base Init does not copy ModelId, so it is set here to keep the record whole.
    /// </summary>
    public PLPPetDataEntity(PLPPetData data) : base(data)
    {
        ModelId = data.ModelId;
        Level = data.Level;
        petName = data.petName;
        petExp = data.petExp;
        HpNow = data.HpNow;
        MpNow = data.MpNow;
        MoodValue = data.MoodValue;
        HungerValue = data.HungerValue;
        PoteBase = data.PoteBase;
        PoteAdd = data.PoteAdd;
        ExecAdd = data.ExecAdd;
        StrAdd = data.StrAdd;
        ItlAdd = data.ItlAdd;
        ConAdd = data.ConAdd;
        DexAdd = data.DexAdd;
        SprAdd = data.SprAdd;
    }
}
