/// <summary>
/// Raw skill table row as read from text, with list-valued columns such as costs, ranges and damage
/// timings still held as delimited strings until BattleSkillData parses them.
/// </summary>
public class BattleSkillDataEntity {
    public int Id;

    public string SkillName;

    public int Rarity;

    public int LevelLimit;

    public int SkillType;

    public int Nature;

    public int Height;

    public int Redir;

    public string CostMP;

    public string Icon;

    public string Desc;

    public string BuffDes;

    public string SkillRange;

    public string SkillArea;

    public string Script;

    public string SkillParam;

    public string DamageTime;

    public string DamageRate;

    public BattleSkillDataEntity() {
    }
}
