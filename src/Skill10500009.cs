/*
 * Implements per-skill battle behaviour. Each skill adds buff components to the units it hits, and
 * each buff subscribes to that unit's events in BufBegin, then unsubscribes and destroys itself in
 * BufEnd. One skill is a field: every frame it gives a round-end damage buff to enemies standing
 * on its cell, and that buff ends once the field is gone or the unit leaves the cell. Other skills
 * raise allies' physical defence, stun, burn, or push units one cell across the grid. Numeric
 * inputs come from SkillParam[Level][index]. Many skills only override InitialProperty to load
 * their own effect objects after the base setup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 技能万箭景象01洪黛
/// </summary>
public class BattleUnitFieldSkill10500009 : BattleUnitSkillFieldBase
{
    /// <summary>
    /// Number of rounds the field stays active after the round it started in.
    /// </summary>
    public int count;
    /// <summary>
    /// Round number the field is measured from; Update subtracts it from the controller's round
    /// count.
    /// </summary>
    public int currRound;

    void Update()
    {
        // The check is for equality, so the field ends exactly when count + 1 rounds have passed.
        // For example, with currRound 3 and count 2, it ends when roundCount reaches 6.
        if (skillbase.battleUnitController.roundCount - currRound == (count + 1))
        {
            SkillEnd();
        }
        AddTargets();
    }

    /// <summary>
    /// Runs every frame, so enemies that step onto the cell later also get the buff. The existence
    /// check keeps it to one buff per unit.
    /// </summary>
    void AddTargets()
    {
        for (int i = 0; i < frag.objs.Count; i++)
        {
            BattleUnitController beuController = frag.objs[i].gameObject.GetComponent<BattleUnitController>();
            // Only objects with a BattleUnitController and a tag different from the caster's are
            // affected, so allies and non-unit objects on the cell are skipped.
            if (beuController != null && beuController.tag != skillbase.gameObject.tag)
            {
                if (beuController.gameObject.GetComponent<BattleUnitBuff10500009>() == null)
                {
                    BattleUnitBuff10500009 buff = beuController.gameObject.AddComponent<BattleUnitBuff10500009>();
                    buff.ownerUnit = beuController;
                    buff.bufType = 0;
                    buff.skillBase = skillbase;
                    // The buff keeps references to the field and its cell so its own Update can
                    // tell when the field is gone or the unit has left.
                    buff.skillfieldbase = this;
                    buff.frag = frag;
                }
            }
        }
    }
}
/// <summary>
/// 技能万箭景象01洪黛 Buff
/// </summary>
public class BattleUnitBuff10500009 : BattleUnitBuffBase
{
    public GameObject fx;
    public BattleFieldFrag frag;
    public BattleUnitSkillFieldBase skillfieldbase;
    /// <summary>
    /// Makes BufEnd run only once. Destroy is deferred to the end of the frame, so Update could
    /// otherwise call BufEnd again in the same frame and unsubscribe twice.
    /// </summary>
    public bool isGotoEnd;

    public override void BufBegin()
    {
        // Damage is dealt once per round end for as long as the unit keeps this buff.
        ownerUnit.battleUnitEvent.delegateRoundEnd += CostDamage;
    }

    public override void Update()
    {
        // Unity's null check is also true once the field component has been destroyed, so the buff
        // ends when the field ends.
        if (skillfieldbase == null)
        {
            BufEnd();
            return;
        }
        // The buff ends when the owner's current cell no longer carries the field's skill, which
        // happens when the unit moves off.
        if (!ownerUnit.battleUnitfragBase.HaveSkill(skillfieldbase.skillbase))
        {
            BufEnd();
        }
    }

    public void CostDamage()
    {
        // Builds the damage through the field skill's own BattleUnitDamage, passing 1f and the
        // level parameter at index 1. HitEvent then applies it.
        BattleUnitDamage damage = skillBase.BattleUnitDamage(ownerUnit.gameObject, 1f, skillBase.SkillParam[skillBase.Level][1]);
        BattleSceneManager.HitEvent(damage);
    }

    public override void BufEnd()
    {
        if (isGotoEnd)
        {
            return;
        }
        isGotoEnd = true;
        // Unsubscribes before destroying so round-end events no longer call CostDamage on a
        // removed component.
        ownerUnit.battleUnitEvent.delegateRoundEnd -= CostDamage;
        Destroy(this);
    }
}
/// <summary>
/// 技能兵临城下02武田赤熊
/// </summary>
public class BattleUnitSkill10500010 : BattleUnitSkillBase
{
    /// <summary>
    /// Collects only objects sharing the caster's tag (its own side, the caster included).
    /// Duplicates are removed, so a unit listed on several cells is targeted once.
    /// </summary>
    public override List<GameObject> GetSkillAreaTarget(List<BattleFieldFrag> fieldfrags)
    {
        List<GameObject> gameObjList = new List<GameObject>();
        for (int i = 0; i < fieldfrags.Count; i++)
        {
            for (int j = 0; j < fieldfrags[i].objs.Count; j++)
            {
                if (fieldfrags[i].objs[j].tag != this.gameObject.tag)
                {
                    continue;
                }
                if (!gameObjList.Contains(fieldfrags[i].objs[j]))
                {
                    gameObjList.Add(fieldfrags[i].objs[j]);
                }
            }
        }
        return gameObjList;
    }

    public override List<GameObject> GetSkillAreaTarget_AI(BattleFieldFrag previewfrag)
    {
        List<GameObject> gameObjects;
        gameObjects = base.GetSkillAreaTarget_AI(previewfrag);
        // Drops units that already have this skill's buff so the AI does not count them as
        // targets. The i-- keeps the index on the element that moved down after RemoveAt.
        for (int i = 0; i < gameObjects.Count; i++)
        {
            if (gameObjects[i].GetComponent<BattleUnitBuff10500010>() != null)
            {
                gameObjects.RemoveAt(i);
                i--;
            }
        }
        return gameObjects;
    }

    public override void SkillEC(BattleSkillBullet bullet)
    {
        // The bullet object is removed one second later whatever happens next. A null targetObjs
        // returns before any buff is added.
        Destroy(bullet.gameObject, 1f);
        if (targetObjs == null)
        {
            return;
        }
        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            BattleUnitBuff10500010 buff = bullet.targetObj[i].AddComponent<BattleUnitBuff10500010>();
            // The timer is set to 999 with Time timing, and the buff's hit counter can also end
            // it.
            buff.bufTimer = 999f;
            buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.timerType = BattleUnitBuffTimerType.Time;
            buff.bufName = "Buff10500010";
            buff.bufType = 1;
            // Index 0 is used as a fraction of current defence, not a percent. For example, 0.2
            // with DefPnow 50 gives +10.
            buff.defpparam = this.SkillParam[this.Level][0];
            buff.countparam = (int)this.SkillParam[this.Level][1];
        }
    }
}
/// <summary>
/// 技能兵临城下02武田赤熊 Buff
/// </summary>
public class BattleUnitBuff10500010 : BattleUnitBuffBase
{
    public float adddefp;
    public float defpparam;
    public int countparam;
    public int countTi;
    public GameObject fx;

    public override void BufBegin()
    {
        this.fx = this.AddFx(string.Empty, this.ownerUnit.gameObject);
        // The added amount is stored so BufEnd subtracts exactly what was added, even if DefPnow
        // changes in the meantime.
        this.adddefp = this.defpparam * this.ownerUnit.DefPnow;
        this.ownerUnit.DefPnow += this.adddefp;
        this.ownerUnit.battleUnitEvent.delegate_CostDamage += this.AddCount;
    }

    /// <summary>
    /// The limit is checked before counting, so the buff ends on the first damage event after
    /// countparam hits of skillType 2. For example, with countparam 2, hits one and two bring
    /// countTi to 2 and the third damage event ends it. With countparam 0 it ends on the first
    /// damage event.
    /// </summary>
    public void AddCount(BattleUnitDamage damage)
    {
        if (this.countTi == this.countparam)
        {
            this.BufEnd();
        }
        if (damage.skillType == 2)
        {
            this.countTi++;
        }
    }

    public override void BufEnd()
    {
        this.ownerUnit.DefPnow -= this.adddefp;
        this.ownerUnit.battleUnitEvent.delegate_CostDamage -= this.AddCount;
        if (this.fx != null)
        {
            Destroy(this.fx);
        }
        Destroy(this);
    }
}
/// <summary>
/// 技能陌刀横突03生驹雅
/// </summary>
public class BattleUnitSkill10500011 : BattleUnitSkillBase
{
    public override void SkillEC(BattleSkillBullet bullet)
    {
        base.SkillEC(bullet);
        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            print("眩晕");
            BattleUnitBuff10500011 buff = bullet.targetObj[i].AddComponent<BattleUnitBuff10500011>();
            // The stun lasts for the level parameter at index 1, measured as time.
            buff.bufTimer = this.SkillParam[this.Level][1];
            buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.bufType = 0;
            buff.bufName = "Buff_xuanyun";
            buff.timerType = BattleUnitBuffTimerType.Time;
        }
        // Moves the caster one cell toward the first target, using the sign of the offset on each
        // axis. For example, caster (2,2) and target (5,1) give destination (3,1), and diagonal
        // steps are possible. Reading targetObj[0] requires at least one target.
        BattleFieldFrag ownerFrag = battleUnitController.battleUnitfragBase;
        BattleFieldFrag beFrag = bullet.targetObj[0].GetComponent<BattleUnitController>().battleUnitfragBase;
        int xoff = beFrag.X - ownerFrag.X;
        int yoff = beFrag.Y - ownerFrag.Y;
        int bexr = ownerFrag.X;
        int beyr = ownerFrag.Y;
        if (xoff < 0)
        {
            bexr--;
        }
        else if (xoff > 0)
        {
            bexr++;
        }
        if (yoff < 0)
        {
            beyr--;
        }
        else if (yoff > 0)
        {
            beyr++;
        }
        // A destination outside the grid cancels the move, and the stun still applies.
        if (bexr >= BattleSceneManager.Instance.battleField.fieldX || bexr < 0 || beyr >= BattleSceneManager.Instance.battleField.fieldY || beyr < 0)
        {
            return;
        }
        // The move is also skipped when the cell cannot be entered by the caster's tag.
        if (!BattleSceneManager.Instance.battleField.field[bexr, beyr].CanMoveTo(this.gameObject.tag))
        {
            return;
        }
        BattleSceneManager.RepelEvent(this.gameObject, BattleSceneManager.Instance.battleField.field[bexr, beyr]);
    }
}
/// <summary>
/// 技能陌刀横突03生驹雅 Buff
/// </summary>
public class BattleUnitBuff10500011 : BattleUnitBuffBase
{
    private GameObject fx;

    public override void BufBegin()
    {
        fx = AddFx("10000016_buff", ownerUnit.gameObject);
        BattleUIContoller.instance.AddBuff(ownerUnit, BattleUnitBuff.xuanyun);
        // isStop halts the owner's actions until BufEnd clears it.
        ownerUnit.battleUnitBction.isStop = true;
    }

    public override void BufEnd()
    {
        ownerUnit.battleUnitBction.isStop = false;
        if (fx != null)
        {
            DestroyImmediate(fx);
        }
        Destroy(this);
    }

    /// <summary>
    /// Cancelling goes through BufEnd so the unit is released and the effect removed either way.
    /// </summary>
    public override void BufCancel()
    {
        BufEnd();
    }
}
/// <summary>
/// 技能特装040永世城24武田赤鬼
/// </summary>
public class BattleUnitSkill10500012 : BattleUnitSkillBase
{
    /// <summary>
    /// Unlike skill 10500010, this keeps every object in the area from both sides, with duplicates
    /// removed. SkillEC then splits them by tag.
    /// </summary>
    public override List<GameObject> GetSkillAreaTarget(List<BattleFieldFrag> fieldfrags)
    {
        List<GameObject> gameObjList = new List<GameObject>();
        for (int i = 0; i < fieldfrags.Count; i++)
        {
            for (int j = 0; j < fieldfrags[i].objs.Count; j++)
            {
                if (!gameObjList.Contains(fieldfrags[i].objs[j]))
                {
                    gameObjList.Add(fieldfrags[i].objs[j]);
                }
            }
        }
        return gameObjList;
    }

    public override List<GameObject> GetSkillAreaTarget_AI(BattleFieldFrag previewfrag)
    {
        List<GameObject> gameObjects;
        gameObjects = base.GetSkillAreaTarget_AI(previewfrag);
        for (int i = 0; i < gameObjects.Count; i++)
        {
            // If the caster is among the targets and already has this buff, an empty list is
            // returned so the AI sees nothing to gain from casting.
            if (gameObjects[i] == this.gameObject && gameObjects[i].GetComponent<BattleUnitBuff10500012>() != null)
            {
                return new List<GameObject>();
            }
        }
        return gameObjects;
    }

    public override void SkillEC(BattleSkillBullet bullet)
    {
        Destroy(bullet.gameObject, 1f);
        if (targetObjs == null)
        {
            return;
        }
        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            // Same-side targets get a defence buff lasting the index 1 parameter in rounds. Other
            // targets are pushed.
            if (bullet.targetObj[i].tag == this.gameObject.tag)
            {
                print("增加物理防御力");
                BattleUnitBuff10500012 buff = bullet.targetObj[i].AddComponent<BattleUnitBuff10500012>();
                buff.bufTimer = this.SkillParam[this.Level][1];
                buff.addparam = this.SkillParam[this.Level][0];
                buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
                buff.skillBase = this;
                buff.bufType = 1;
                buff.bufName = "Buff_10500012";
                buff.timerType = BattleUnitBuffTimerType.Round;
            }
            else
            {
                BattleFieldFrag ownerFrag = this.battleUnitController.battleUnitfragBase;
                BattleFieldFrag beFrag = bullet.targetObj[i].GetComponent<BattleUnitController>().battleUnitfragBase;
                int xoff = beFrag.X - ownerFrag.X;
                int yoff = beFrag.Y - ownerFrag.Y;
                // The destination starts at the target's cell and steps one further away from the
                // caster on each axis. For example, caster (2,2) and target (3,4) give destination
                // (4,5).
                int bexr = beFrag.X;
                int beyr = beFrag.Y;
                if (xoff < 0)
                {
                    bexr--;
                }
                else if (xoff > 0)
                {
                    bexr++;
                }
                if (yoff < 0)
                {
                    beyr--;
                }
                else if (yoff > 0)
                {
                    beyr++;
                }
                // When the push would leave the grid or land on a cell the target's tag cannot
                // enter, the target is stunned for 1 instead of moved.
                if (bexr >= BattleSceneManager.Instance.battleField.fieldX || bexr < 0 || beyr >= BattleSceneManager.Instance.battleField.fieldY || beyr < 0
                    || !BattleSceneManager.Instance.battleField.field[bexr, beyr].CanMoveTo(bullet.targetObj[i].tag))
                {
                    print("眩晕");
                    BattleUnitBuff10500011 stunBuff = bullet.targetObj[i].AddComponent<BattleUnitBuff10500011>();
                    stunBuff.bufTimer = 1f;
                    stunBuff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
                    stunBuff.skillBase = this;
                    stunBuff.bufType = 0;
                    stunBuff.bufName = "Buff_xuanyun";
                    stunBuff.timerType = BattleUnitBuffTimerType.Time;
                }
                else
                {
                    // A copy of the contact effect is attached to the pushed unit and removed
                    // after 0.5 seconds.
                    GameObject fxObj = Instantiate(this.fxEC);
                    fxObj.SetActive(true);
                    this.SetAttachUnit(fxObj, bullet.targetObj[i]);
                    Destroy(fxObj, 0.5f);
                    BattleSceneManager.RepelEvent(bullet.targetObj[i], BattleSceneManager.Instance.battleField.field[bexr, beyr]);
                }
            }
        }
    }
}
/// <summary>
/// 技能特装040永世城24武田赤鬼 Buff
/// </summary>
public class BattleUnitBuff10500012 : BattleUnitBuffBase
{
    public GameObject fx;
    public float adddefp;
    public float addparam;

    public override void BufBegin()
    {
        if (this.skillBase.gameObject == this.ownerUnit.gameObject)
        {
            this.bufTimer += 1f;
        }
        this.fx = this.AddFx("10500012_buff", this.ownerUnit.gameObject);
        // Here addparam is a percent of current defence. For example, 30 with DefPnow 80 adds 24,
        // and BufEnd subtracts the same stored amount.
        this.adddefp = this.addparam / 100f * this.ownerUnit.DefPnow;
        this.ownerUnit.DefPnow += this.adddefp;
    }

    public override void BufEnd()
    {
        this.ownerUnit.DefPnow -= this.adddefp;
        if (this.fx != null)
        {
            DestroyImmediate(this.fx);
        }
        Destroy(this);
    }

    /// <summary>
    /// Cancelling also removes the defence bonus and effect through BufEnd.
    /// </summary>
    public override void BufCancel()
    {
        this.BufEnd();
    }
}
/// <summary>
/// 技能死战01源义经
/// </summary>
public class BattleUnitSkill11100000 : BattleUnitSkillBase
{
}
/// <summary>
/// 技能烤肉02武藏坊弁庆
/// </summary>
public class BattleUnitSkill11100001 : BattleUnitSkillBase
{
}
/// <summary>
/// 技能数般舍坚03那须与一
/// </summary>
public class BattleUnitSkill11100002 : BattleUnitSkillBase
{
}
/// <summary>
/// 技能大爆焰螺旋锥04毛利兰丸
/// </summary>
public class BattleUnitSkill11100003 : BattleUnitSkillBase
{
    public override void SkillEC(BattleSkillBullet bullet)
    {
        base.SkillEC(bullet);
        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            print("灼烧");
            // Each target gets a burn buff of type 10100015 lasting 3 rounds.
            BattleUnitBuff10100015 buff = bullet.targetObj[i].AddComponent<BattleUnitBuff10100015>();
            buff.bufTimer = 3f;
            // Burn damage is 10 percent of the caster's AckMnow, truncated to an int. For example,
            // 155 gives 15.
            buff.damageNum = (int)(this.battleUnitController.AckMnow * 0.1f);
            buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.bufType = 0;
            buff.bufName = "Buff_zhuoshao";
            buff.timerType = BattleUnitBuffTimerType.Round;
        }
    }
}
/// <summary>
/// 技能毒煙幕05 政宗公 政宗公
/// </summary>
public class BattleUnitSkill11100004 : BattleUnitSkillBase
{
}
/// <summary>
/// 技能回転椅子06高川与右卫门
/// </summary>
public class BattleUnitSkill11100005 : BattleUnitSkillBase
{
}
/// <summary>
/// 技能荒銀滿特装021武藏坊弁庆
/// </summary>
public class BattleUnitSkill11100007 : BattleUnitSkillBase
{
}
/// <summary>
/// 技能散切09生驹雅
/// </summary>
public class BattleUnitSkill11200000 : BattleUnitSkillBase
{
}
/// <summary>
/// 技能火尻10桑条主娄
/// </summary>
public class BattleUnitSkill11200001 : BattleUnitSkillBase
{
}
/// <summary>
/// 技能加藤段下12加藤段藏
/// </summary>
public class BattleUnitSkill11200002 : BattleUnitSkillBase
{
}
/// <summary>
/// 技能加藤段下特装021加藤段藏
/// </summary>
public class BattleUnitSkill11200003 : BattleUnitSkillBase
{
}
/// <summary>
/// 技能千本槍15前田庆次
/// </summary>
public class BattleUnitSkill11300000 : BattleUnitSkillBase
{
}
/// <summary>
/// 技能巴虎16前田庆次
/// </summary>
public class BattleUnitSkill11300001 : BattleUnitSkillBase
{
}
/// <summary>
/// 技能大六文銭20福岛正则
/// </summary>
public class BattleUnitSkill11300002 : BattleUnitSkillBase
{
}
/// <summary>
/// 技能大二文銭036福岛正则
/// </summary>
public class BattleUnitSkill11300003 : BattleUnitSkillBase
{
}
/// <summary>
/// 技能三師紅錦-蝶24前田庆次
/// </summary>
public class BattleUnitSkill11300004 : BattleUnitSkillBase
{
}
/// <summary>
/// 技能地狱红莲坛特装034明智光秀
/// </summary>
public class BattleUnitSkill11300005 : BattleUnitSkillBase
{
    /// <summary>
    /// Waits for the base initialisation coroutine to finish, then replaces the area effect with
    /// this skill's effect object loaded by key. The effect loaded by the base is therefore
    /// overwritten.
    /// </summary>
    public override IEnumerator InitialProperty()
    {
        yield return StartCoroutine(base.InitialProperty());
        fxEA = PLPResources.SAOFXObj("11300005_1");
    }
}
/// <summary>
/// 技能枫红日光萌特装024前田庆次
/// </summary>
public class BattleUnitSkill11300006 : BattleUnitSkillBase
{
    /// <summary>
    /// After the base setup, loads skill-specific objects for both the area effect and the contact
    /// effect.
    /// </summary>
    public override IEnumerator InitialProperty()
    {
        yield return StartCoroutine(base.InitialProperty());
        fxEA = PLPResources.SAOFXObj("11300006_1");
        fxEC = PLPResources.SAOFXObj("11300006_2");
    }
}
/// <summary>
/// 技能涅槃之焱25明智光秀
/// </summary>
public class BattleUnitSkill11400000 : BattleUnitSkillBase
{
    /// <summary>
    /// Same pattern: the base coroutine runs first, then both effects are replaced.
    /// </summary>
    public override IEnumerator InitialProperty()
    {
        yield return StartCoroutine(base.InitialProperty());
        fxEA = PLPResources.SAOFXObj("11400000_1");
        fxEC = PLPResources.SAOFXObj("11400000_2");
    }
}
/// <summary>
/// 技能岚进击萌特装011明智光秀
/// </summary>
public class BattleUnitSkill11400001 : BattleUnitSkillBase
{
    /// <summary>
    /// Loads this skill's area and contact effects only after the base initialisation completes.
    /// </summary>
    public override IEnumerator InitialProperty()
    {
        yield return StartCoroutine(base.InitialProperty());
        fxEA = PLPResources.SAOFXObj("11400001_1");
        fxEC = PLPResources.SAOFXObj("11400001_2");
    }
}
/// <summary>
/// 技能桔梗之炎02明智光秀特装016明智光秀特装003明智光秀
/// </summary>
public class BattleUnitSkill11400002 : BattleUnitSkillBase
{
    /// <summary>
    /// Only the contact effect is replaced, so the area effect stays as the base set it.
    /// </summary>
    public override IEnumerator InitialProperty()
    {
        yield return StartCoroutine(base.InitialProperty());
        fxEC = PLPResources.SAOFXObj("11400002");
    }
}
/// <summary>
/// 技能唐御免04浅井长政特装021浅井长政
/// </summary>
public class BattleUnitSkill11500000 : BattleUnitSkillBase
{
}
/// <summary>
/// 技能伊吹怨念宫02织田信长
/// </summary>
public class BattleUnitSkill11500001 : BattleUnitSkillBase
{
}
/// <summary>
/// 技能第六天魔王06织田信长
/// </summary>
public class BattleUnitSkill11500002 : BattleUnitSkillBase
{
    /// <summary>
    /// Replaces only the contact effect once base initialisation has finished.
    /// </summary>
    public override IEnumerator InitialProperty()
    {
        yield return StartCoroutine(base.InitialProperty());
        fxEC = PLPResources.SAOFXObj("11500002");
    }
}
/// <summary>
/// 技能净琉璃显现闪08织田信长
/// </summary>
public class BattleUnitSkill11500003 : BattleUnitSkillBase
{
    /// <summary>
    /// Waits for the base setup, then loads this skill's contact effect.
    /// </summary>
    public override IEnumerator InitialProperty()
    {
        yield return StartCoroutine(base.InitialProperty());
        fxEC = PLPResources.SAOFXObj("11500003");
    }
}
/// <summary>
/// 技能第六天魔王EX30织田信长燃焦OL澪BRAVO
/// </summary>
public class BattleUnitSkill11500004 : BattleUnitSkillBase
{
    /// <summary>
    /// Base setup runs first, then the contact effect is loaded by this skill's key.
    /// </summary>
    public override IEnumerator InitialProperty()
    {
        yield return StartCoroutine(base.InitialProperty());
        fxEC = PLPResources.SAOFXObj("11500004");
    }
}
/// <summary>
/// 技能业火伽椰23织田信长
/// </summary>
public class BattleUnitSkill11500005 : BattleUnitSkillBase
{
    /// <summary>
    /// Only the area effect is replaced after the base coroutine, so the contact effect stays as
    /// the base set it.
    /// </summary>
    public override IEnumerator InitialProperty()
    {
        yield return StartCoroutine(base.InitialProperty());
        fxEA = PLPResources.SAOFXObj("11500005_1");
    }
}
