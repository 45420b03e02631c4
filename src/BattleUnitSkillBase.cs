/*
 * Runs one skill of a battle unit. Awake takes a skill id from the concrete subclass name, copies
 * that entry's data into the public fields and loads three effect prefabs. Selecting the skill
 * marks the reach tiles around the unit (rangefields). A tile picked inside that reach gives the
 * area tiles (areafields) and the enemies standing on them (targetObjs), and the AI picks the
 * reach tile whose area covers the most enemies. BeginSkill spends mana and runs a coroutine that
 * fires a bullet at each DamageTime point of the Attack animation. Each bullet's arrival calls
 * SkillEC, which builds a BattleUnitDamage for every target and passes it to the scene's hit
 * event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BattleUnitSkillBase : MonoBehaviour {

    #region 技能数据

    /// <summary>
    /// Called with each finished damage record, after weather and avoid have been applied, so other
    /// code can change it before it is returned.
    /// </summary>
    public delegate void PLPDelegate_CostSkillDamageExtra(BattleUnitDamage damage);
    /// <summary>
    /// Called with every new bullet after Initialize, so other code can adjust the bullet before
    /// its first Update.
    /// </summary>
    public delegate void PLPDelegate_SkillEB(BattleSkillBullet bullet);
    public TextAsset skillDatafile;
    public BattleSkillData battleSkillData;

    public int Id;
    public string SkillName;
    public int Rarity;
    public int Level;
    public int LevelLimit;
    /// <summary>
    /// Values the code below acts on: 1 physical, 2 magic, 3 attack-scaled with no defence and no
    /// nature value, 4 no crit roll; 5 can never be selected.
    /// </summary>
    public int SkillType;
    // 0无 1火 2水 3木 4光 5暗
    public int Nature;
    // 0空中 1地面
    public int Height;
    /// <summary>
    /// Only the value 1 turns on reDir, which is passed to the area calculation.
    /// </summary>
    public int Redir;
    /// <summary>
    /// Indexed by Level, clamped to the last entry. A value below 1 is a fraction of MPMax (0.2
    /// with MPMax 150 costs 30); any other value is a flat cost (25 costs 25).
    /// </summary>
    public List<float> CostMP;
    public string Icon;
    public string Desc;

    public GameObject fxEA;
    public GameObject fxEB;
    public GameObject fxEC;

    /// <summary>
    /// Offsets passed to BattleTools.GetSkillRange around the caster's tile to get the reach;
    /// skillArea is used the same way around the chosen tile to get the hit area.
    /// </summary>
    public List<Vector2> skillRange;
    public List<Vector2> skillArea;
    /// <summary>
    /// Normalized Attack-animation times, one bullet each. They must be in ascending order, because
    /// only the first remaining entry is checked; [0.3, 0.6] fires two bullets.
    /// </summary>
    public List<float> DamageTime;
    public List<float> DamageRate;
    /// <summary>
    /// Row Level, column 0 gives the percent multiplier used by the one-argument BattleUnitDamage.
    /// </summary>
    public List<List<float>> SkillParam;



    void Awake()
    {
        battleUnitController = GetComponent<BattleUnitController>();
        // The id is the digits after the "BattleUnitSkill" prefix of the runtime type, so
        // BattleUnitSkill12 loads entry 12. Any type without a numeric suffix makes int.Parse
        // throw.
        battleSkillData = PLPVersionContainer.Instance.GetBattleSkillDataById(int.Parse(this.GetType().ToString().Substring("BattleUnitSkill".Length)));
        // When no entry is found, the fields keep whatever values are already on the component.
        if (battleSkillData != null)
        {
            Id = battleSkillData.Id;
            SkillName = battleSkillData.SkillName;
            Rarity = battleSkillData.Rarity;
            LevelLimit = battleSkillData.LevelLimit;
            SkillType = battleSkillData.SkillType;
            Nature = battleSkillData.Nature;
            Height = battleSkillData.Height;
            Redir = battleSkillData.Redir;
            CostMP = battleSkillData.CostMP;
            Icon = battleSkillData.Icon;
            Desc = battleSkillData.Desc;
            skillRange = battleSkillData.SkillRange;
            skillArea = battleSkillData.SkillArea;
            DamageTime = battleSkillData.DamageTime;
            DamageRate = battleSkillData.DamageRate;
            SkillParam = battleSkillData.SkillParam;
            if (Redir == 1)
            {
                reDir = true;
            }
            else
            {
                reDir = false;
            }
        }
        StartCoroutine(InitialProperty());

    }

    public void UptoLevel(int level)
    {
        this.Level = level;
    }

    /// <summary>
    /// Loads one effect per frame. EA and EB are the same for every skill, and the EC hit effect is
    /// chosen by Nature.
    /// </summary>
    public virtual IEnumerator InitialProperty()
    {

        fxEA = PLPResources.SAOFXObj("EA_empty");
        yield return null;
        fxEB = PLPResources.SAOFXObj("EB_empty");
        yield return null;

        // An unlisted Nature keeps this default.
        string ec = "EC_empty";
        switch (Nature)
        {
            case 0:
                ec = "EC_empty";
                break;
            case 1:
                ec = "EC_huo";
                break;
            case 2:
                ec = "shui";
                break;
            case 3:
                ec = "mu_ec";
                break;
            case 4:
                ec = "guang";
                break;
            case 5:
                ec = "an";
                break;
            default:
                break;
        }

        fxEC = PLPResources.SAOFXObj(ec);
        yield return null;

    }

    #endregion

    public BattleUnitController battleUnitController;
    public bool reDir;
    public int DamageType;
    /// <summary>
    /// Makes the area-wide EC effect play once per cast: BeginSkill clears it and the first SkillEB
    /// sets it through PlayRangeEC.
    /// </summary>
    bool ecPlay;

    /// <summary>
    /// Enemies in the current area. Update highlights them, SelectUp requires at least one, and
    /// SkillEB hands this list to each bullet.
    /// </summary>
    public List<GameObject> targetObjs = new List<GameObject>();

    public List<BattleFieldFrag> rangefields = new List<BattleFieldFrag>();
    /// <summary>
    /// Best tile found by GetSkillAreaTarget_AI; stays null when no reach tile covers an enemy.
    /// </summary>
    public BattleFieldFrag AIUseFieldFrag;
    public List<BattleFieldFrag> areafields = new List<BattleFieldFrag>();

    public PLPDelegate_SkillEB delegate_SkillEB;
    public PLPDelegate_CostSkillDamageExtra delegate_CostSkillDamageExtra;

    #region 技能调用

    void Start()
    {


    }

    /// <summary>
    /// Points every BattleSkillFXAttach in the effect, including inactive children, at the given
    /// unit; a null effect is ignored.
    /// </summary>
    public virtual void SetAttachUnit(GameObject skillfxobj, GameObject attachto)
    {
        if (skillfxobj == null)
        {
            return;
        }

        BattleSkillFXAttach[] targets = skillfxobj.GetComponentsInChildren<BattleSkillFXAttach>(true);

        for (int i = 0; i < targets.Length; i++)
        {
            targets[i].attachUnit = attachto;
        }
    }

    public void SetPlayRangeEc(bool boo)
    {
        this.ecPlay = boo;
    }

    /// <summary>
    /// Runs only while the component is enabled; the Show methods enable it and UnSelect disables
    /// it. Each frame it pushes the targets to the UI when this is the unit's selected skill, tints
    /// each target red, and confirms on mouse release over a target.
    /// </summary>
    public virtual void Update()
    {
        if (BattleSceneManager.Instance.selectUnit == battleUnitController && battleUnitController.selectSkillIndex >= 0 && battleUnitController.battleUnitSkillBases[battleUnitController.selectSkillIndex] == this)
        {
            BattleUIContoller.instance.SetBattleClick(targetObjs);
        }
        if (targetObjs.Count > 0)
        {
            for (int i = 0; i < targetObjs.Count; i++)
            {
                if (targetObjs[i] == null)
                {
                    continue;
                }
                BattleUnitEffect bue = targetObjs[i].GetComponent<BattleUnitEffect>();
                if (bue != null)
                {
                    bue.ShineFX(new Color(0.95f, 0.2f, 0.2f), .8f, .05f);
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                RaycastHit hit;
                // Assumes every collider on movLayer carries a BattleFieldFrag.
                if (Physics.Raycast(BattleCameraControlS.Instance.mainCa.ScreenPointToRay(Input.mousePosition), out hit, 10000, (int)BattleCameraControlS.Instance.movLayer))
                {
                    BattleFieldFrag curfrag = hit.collider.GetComponent<BattleFieldFrag>();
                    if (targetObjs.Contains(curfrag.gameObject))
                    {
                        SelectUp();
                        return;
                    }
                    else
                    {
                        // Releasing over a tile also confirms when one of the objects standing on
                        // that tile is a target.
                        for (int i = 0; i < curfrag.objs.Count; i++)
                        {
                            if (targetObjs.Contains(curfrag.objs[i]))
                            {
                                SelectUp();
                                return;
                            }
                        }
                    }

                }
            }
        }
    }

    // 计算、展示技能攻击范围
    public virtual void ClickSkillArea()
    {
        // Reacts only while a reach is shown and the press is not over a UI element.
        if (rangefields.Count > 0)
        {
            if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
            {
                RaycastHit hit1;
                if (Physics.Raycast(BattleCameraControlS.Instance.mainCa.ScreenPointToRay(Input.mousePosition), out hit1, 1000, (int)BattleCameraControlS.Instance.movLayer))
                {
                    ShowSkillArea(hit1.point);
                }
            }
        }
    }

    // 技能显示
    public virtual void ShowSkillRange()
    {
        // The reach is centred on the tile under the unit.
        ShowSkillRange(BattleSceneManager.Instance.battleField.GetPos(transform.position));
    }

    public virtual void ShowSkillRange(BattleFieldFrag skillfrag)
    {

        // Diffs the old reach against the new one, so tiles in both keep their mask untouched;
        // only new tiles gain the mask and only dropped tiles lose it.
        List<BattleFieldFrag> lastFrag = new List<BattleFieldFrag>();
        lastFrag.AddRange(rangefields);
        rangefields = BattleTools.GetSkillRange(skillfrag, this.gameObject, this.skillRange, false);
        for (int i = 0; i < rangefields.Count; i++)
        {

            if (lastFrag.Contains(rangefields[i]))
            {
                lastFrag.Remove(rangefields[i]);
            }
            else
            {
                rangefields[i].SetFieldFragMask("skillrange");
            }

        }
        for (int i = 0; i < lastFrag.Count; i++)
        {
            lastFrag[i].RemoveFieldFragMask("skillrange");
        }

        // Enables Update so the highlighting and release checks run.
        this.enabled = true;
    }

    /// <summary>
    /// Full reset: clears both masks, turns off click UI on the targets and replaces all three
    /// lists with empty ones.
    /// </summary>
    public void HideRangeObj()
    {

        for (int i = 0; i < rangefields.Count; i++)
        {
            if (rangefields[i] != null)
            {
                rangefields[i].RemoveFieldFragMask("skillrange");
            }
        }
        for (int i = 0; i < areafields.Count; i++)
        {
            if (areafields[i] != null)
            {
                areafields[i].RemoveFieldFragMask("skillarea");
            }
        }
        for (int i = 0; i < targetObjs.Count; i++)
        {
            if (targetObjs[i].GetComponent<BattleUnitEffect>() != null)
            {
                targetObjs[i].GetComponent<BattleUnitEffect>().SetUIClickOff();
            }
        }
        rangefields = new List<BattleFieldFrag>();
        areafields = new List<BattleFieldFrag>();
        targetObjs = new List<GameObject>();
    }

    /// <summary>
    /// Clears the same marks but keeps the lists, so targetObjs and areafields are still there for
    /// the bullets and area effects fired later in the cast.
    /// </summary>
    public void HideRangeObj_NoDel()
    {

        for (int i = 0; i < rangefields.Count; i++)
        {
            if (rangefields[i] != null)
            {
                rangefields[i].RemoveFieldFragMask("skillrange");
            }
        }
        for (int i = 0; i < areafields.Count; i++)
        {
            if (areafields[i] != null)
            {
                areafields[i].RemoveFieldFragMask("skillarea");
            }
        }
        for (int i = 0; i < targetObjs.Count; i++)
        {
            if (targetObjs[i].GetComponent<BattleUnitEffect>() != null)
            {
                targetObjs[i].GetComponent<BattleUnitEffect>().HideUIClick();
            }
        }
    }

    // 选择该技能
    public bool CanSelect()
    {
        if (SkillType == 5)
        {
            return false;
        }
        // The same cost rule as BeginSkill: below 1 is a fraction of MPMax, otherwise a flat
        // amount.
        if (CostMP[Mathf.Min(CostMP.Count - 1, Level)] < 1)
        {
            if (battleUnitController.MPnow < battleUnitController.MPMax * CostMP[Mathf.Min(CostMP.Count - 1, Level)])
            {
                return false;
            }
        }
        else
        {
            if (battleUnitController.MPnow < CostMP[Mathf.Min(CostMP.Count - 1, Level)])
            {
                return false;
            }
        }
        return true;
    }

    public void UnSelect()
    {
        HideRangeObj();
        enabled = false;
    }

    /// <summary>
    /// Shows the reach, then picks an area automatically: the tile with the most enemies, or the
    /// first reach tile if none has any.
    /// </summary>
    public virtual void Select()
    {
        if (!CanSelect())
        {
            return;
        }
        ShowSkillRange();
        GetSkillAreaAndShow_AI();
    }

    /// <summary>
    /// While the button is held, the area follows the pointer and is rebuilt only when the tile
    /// under it changes. InputClickFieldFrag starts this and SelectUp stops it.
    /// </summary>
    IEnumerator ShowSkillAreaMovTouch()
    {
        BattleFieldFrag tempfrag = null;
        BattleFieldFrag nowfrag = null;
        while (Input.GetMouseButton(0))
        {
            RaycastHit hit1;
            if (Physics.Raycast(BattleCameraControlS.Instance.mainCa.ScreenPointToRay(Input.mousePosition), out hit1, 1000, (int)BattleCameraControlS.Instance.movLayer))
            {
                nowfrag = BattleSceneManager.Instance.battleField.GetPos(hit1.point);
                if (tempfrag != nowfrag)
                {
                    // Passing false means a tile outside the reach cancels the area instead of
                    // showing it.
                    ShowSkillArea(nowfrag, false);
                }
                tempfrag = nowfrag;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Returns true while targeting continues. A tap inside the current area on a target keeps
    /// things as they are, a tap outside the reach cancels the area and returns false, and any
    /// other tap in reach starts dragging.
    /// </summary>
    public virtual bool InputClickFieldFrag(BattleFieldFrag clickfrag)
    {

        //基于上次设定的技能选择范围
        //如果是在上个点击范围，继续预览
        if (areafields.Contains(clickfrag))
        {
            for (int i = 0; i < clickfrag.objs.Count; i++)
            {
                if (targetObjs.Contains(clickfrag.objs[i]))
                {
                    return true;
                }
            }

        }

        if (!rangefields.Contains(clickfrag))
        {
            CancelSkillArea();
            return false;
        }

        // Started by name so the string overload of StopCoroutine in SelectUp can stop it.
        StartCoroutine("ShowSkillAreaMovTouch");

        return true;
    }

    public void RoundEnd()
    {
        targetObjs = new List<GameObject>();
        HideRangeObj();
    }

    /// <summary>
    /// Ends any drag and confirms only when the area holds at least one target.
    /// </summary>
    public virtual bool SelectUp()
    {
        StopCoroutine("ShowSkillAreaMovTouch");
        if (targetObjs.Count > 0)
        {
            confirmSkill(null);
            return true;
        }
        return false;
    }

    public void confirmSkill(GameObject o)
    {
        battleUnitController.battleUnitEvent.UseSkill();
    }

    public void CancelSkill(GameObject o)
    {
        print("confirmSkill");
    }

    #endregion
    #region 展示技能打击动画展示范围
    // 点击技能范围后，显示打击范围
    public virtual void ShowSkillArea(Vector3 clickpos)
    {

        BattleFieldFrag tempfrag = BattleSceneManager.Instance.battleField.GetPos(clickpos);
        ShowSkillArea(tempfrag);
    }

    // 点击技能范围后，显示打击范围
    public virtual void ShowSkillArea(BattleFieldFrag clickfrag)
    {

        if (!rangefields.Contains(clickfrag))
        {
            for (int i = 0; i < areafields.Count; i++)
            {
                areafields[i].RemoveFieldFragMask("skillarea");
            }
            return;
        }

        for (int i = 0; i < areafields.Count; i++)
        {
            areafields[i].RemoveFieldFragMask("skillarea");
        }
        areafields = BattleTools.GetSkillRange(clickfrag, this.gameObject, this.skillArea, reDir);

        for (int i = 0; i < areafields.Count; i++)
        {
            areafields[i].SetFieldFragMask("skillarea");
        }

        this.enabled = true;

        targetObjs = GetSkillAreaTarget(areafields);
    }

    /// <summary>
    /// With ispreview true, the reach check and the marking are skipped, but areafields and
    /// targetObjs are still replaced. The AI uses this to aim without showing marks.
    /// </summary>
    public virtual void ShowSkillArea(BattleFieldFrag clickfrag, bool ispreview)
    {

        if (!ispreview)
        {
            if (!rangefields.Contains(clickfrag))
            {
                CancelSkillArea();
                return;
            }
        }

        for (int i = 0; i < areafields.Count; i++)
        {
            areafields[i].RemoveFieldFragMask("skillarea");
        }
        areafields = BattleTools.GetSkillRange(clickfrag, this.gameObject, this.skillArea, reDir);

        for (int i = 0; i < areafields.Count; i++)
        {
            if (!ispreview)
            {
                areafields[i].SetFieldFragMask("skillarea");
            }
        }

        this.enabled = true;

        targetObjs = GetSkillAreaTarget(areafields);
    }

    // 取消技能区域
    public virtual void CancelSkillArea()
    {
        for (int i = 0; i < areafields.Count; i++)
        {
            areafields[i].RemoveFieldFragMask("skillarea");
        }
        areafields = new List<BattleFieldFrag>();
        targetObjs = new List<GameObject>();
    }

    /// <summary>
    /// Searches from the unit's own tile. With targets found, the best tile is shown; otherwise the
    /// first reach tile is shown so an area is still visible.
    /// </summary>
    public virtual void GetSkillAreaAndShow_AI()
    {
        List<GameObject> targetnumber = GetSkillAreaTarget_AI(battleUnitController.battleUnitfragBase);
        if (targetnumber.Count > 0)
        {
            ShowSkillArea(AIUseFieldFrag);
        }
        else
        {
            if (rangefields.Count > 0)
            {
                ShowSkillArea(rangefields[0]);
            }

        }
    }

    // 展示技能区域（AI切换到这里）
    public virtual List<GameObject> GetSkillAreaTarget_AI(BattleFieldFrag previewfrag)
    {

        List<GameObject> bestTargetNumber = new List<GameObject>();

        List<BattleFieldFrag> rangefragtemp = BattleTools.GetSkillRange(previewfrag, this.gameObject, this.skillRange, false);
        AIUseFieldFrag = null;
        for (int i = 0; i < rangefragtemp.Count; i++)
        {
            List<BattleFieldFrag> areafragtemp = BattleTools.GetSkillRange(rangefragtemp[i], this.gameObject, this.skillArea, reDir);
            List<GameObject> objstemp = GetSkillAreaTarget(areafragtemp);
            if (objstemp.Count > bestTargetNumber.Count)
            {
                AIUseFieldFrag = rangefragtemp[i];
                bestTargetNumber = objstemp;
            }
        }

        if (bestTargetNumber.Count > 0 && AIUseFieldFrag != null)
        {
            ShowSkillArea(AIUseFieldFrag, true);
        }

        return bestTargetNumber;
    }

    /// <summary>
    /// 注意，传入的列表应该为技能作用范围列表
    /// </summary>
    public virtual List<GameObject> GetSkillAreaTarget(List<BattleFieldFrag> fieldfrags)
    {
        List<GameObject> targetnumber = new List<GameObject>();
        for (int i = 0; i < fieldfrags.Count; i++)
        {
            for (int j = 0; j < fieldfrags[i].objs.Count; j++)
            {
                if (fieldfrags[i].objs[j].tag != BattleTools.GetEnemyTag(this.gameObject.tag))
                {
                    continue;
                }
                if (!targetnumber.Contains(fieldfrags[i].objs[j]))
                {
                    targetnumber.Add(fieldfrags[i].objs[j]);
                }
            }
        }

        return targetnumber;

    }

    public virtual void BeginAddExtra()
    {


    }
    // 开始技能
    public virtual void BeginSkill()
    {
        SkillEA();

        ecPlay = false;

        HideRangeObj_NoDel();

        if (CostMP[Mathf.Min(CostMP.Count - 1, Level)] < 1)
        {
            battleUnitController.MPnow -= CostMP[Mathf.Min(CostMP.Count - 1, Level)] * battleUnitController.MPMax;
        }
        else
        {
            battleUnitController.MPnow -= CostMP[Mathf.Min(CostMP.Count - 1, Level)];
        }

    }

    public virtual void SkillEA()
    {
        StartCoroutine(SkilllEAMov());
    }

    /// <summary>
    /// Spawns the EA effect on the caster 0.4 s into the cast; it gets a 2 s lifetime when the
    /// prefab has no DestroyByTime of its own.
    /// </summary>
    IEnumerator FXEAMov()
    {
        yield return new WaitForSeconds(.4f);
        if (fxEA != null)
        {
            GameObject tempo = Instantiate(fxEA) as GameObject;
            tempo.SetActive(true);
            SetAttachUnit(tempo, gameObject);

            if (tempo.GetComponent<DestroyByTime>() == null)
            {
                DestroyByTime dbt = tempo.AddComponent<DestroyByTime>();
                dbt.time = 2;
            }
        }
    }

    /// <summary>
    /// Waits up to 30 frames for the Attack state. If it does not appear, the coroutine ends at
    /// once and no bullet is fired.
    /// </summary>
    public virtual IEnumerator SkilllEAMov()
    {
        yield return null;
        StartCoroutine("FXEAMov");
        AnimatorStateInfo sinfo = battleUnitController.battleUnitAnimator.ani.GetCurrentAnimatorStateInfo(0);

        for (int i = 0; i < 30; i++)
        {
            sinfo = battleUnitController.battleUnitAnimator.ani.GetCurrentAnimatorStateInfo(0);
            if (sinfo.IsName("Attack"))
            {
                break;
            }
            yield return null;
            if (i == 29)
            {
                yield break;
            }

        }

        // Works on a copy so DamageTime stays intact for later casts. Each entry is consumed once
        // normalizedTime passes it, so at most one bullet fires per frame.
        List<float> ebTimetemp = new List<float>();
        ebTimetemp.AddRange(this.DamageTime);
        while (sinfo.normalizedTime < 1)
        {
            if (!sinfo.IsName("Attack"))
            {
                break;
            }
            sinfo = battleUnitController.battleUnitAnimator.ani.GetCurrentAnimatorStateInfo(0);

            if (ebTimetemp.Count > 0 && sinfo.normalizedTime >= ebTimetemp[0])
            {
                ebTimetemp.RemoveAt(0);
                SkillEB();
            }

            yield return null;

        }

        // One second after the animation, the marks and lists are cleared and the unit's round end
        // is triggered.
        yield return new WaitForSeconds(1);
        HideRangeObj();
        battleUnitController.battleUnitEvent.RoundEnd();
        yield return null;
    }

    /// <summary>
    /// The first bullet of a cast also plays EC on every area tile. Each bullet gets the caster as
    /// owner and aims at the targets' Body part.
    /// </summary>
    public virtual void SkillEB()
    {
        if (!ecPlay)
        {
            PlayRangeEC();
        }

        GameObject tempo = Instantiate(fxEB) as GameObject;
        PLPTempContainer.PutIn(tempo);
        tempo.SetActive(true);

        SetAttachUnit(tempo, gameObject);

        BattleSkillBullet script = tempo.GetComponent<BattleSkillBullet>();
        if (script == null)
        {
            script = tempo.AddComponent<BattleSkillBullet>();
            // Speed is in units per frame; it is set only when the prefab has no bullet component
            // of its own.
            script.moveSpeed = 0.5f;
        }

        // The bullet receives the targetObjs list object itself. HideRangeObj later assigns new
        // lists rather than clearing this one, so the bullet's list remains intact.
        script.Initialize(this.gameObject, targetObjs, BattleUnitBodyPartType.Body, this);

        if (delegate_SkillEB != null)
        {
            delegate_SkillEB(script);
        }
    }

    /// <summary>
    /// Called by a bullet on arrival. The bullet object is destroyed after 1 s, and each target in
    /// the bullet's list gets an EC effect and one damage record sent to HitEvent.
    /// </summary>
    public virtual void SkillEC(BattleSkillBullet bullet)
    {
        Destroy(bullet.gameObject, 1);

        if (targetObjs == null)
        {
            return;
        }

        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            GameObject tempp = Instantiate(fxEC) as GameObject;
            tempp.SetActive(true);
            SetAttachUnit(tempp, bullet.targetObj[i]);
            BattleSceneManager.HitEvent(BattleUnitDamage(bullet.targetObj[i]));
            Destroy(tempp, 2);
        }
    }

    /// <summary>
    /// Spawns a 2 s EC effect at the position of each area tile.
    /// </summary>
    public virtual void PlayRangeEC()
    {
        ecPlay = true;
        for (int i = 0; i < areafields.Count; i++)
        {
            GameObject tempp = Instantiate(fxEC) as GameObject;
            tempp.SetActive(true);
            tempp.transform.position = areafields[i].transform.position;
            Destroy(tempp, 2);
        }
    }

    /// <summary>
    /// Uses the full damage rate and the percent from SkillParam at the current Level.
    /// </summary>
    public virtual BattleUnitDamage BattleUnitDamage(GameObject targetunit)
    {

        return BattleUnitDamage(targetunit, 1, SkillParam[Level][0]);
    }


    /// <summary>
    /// Builds the damage for one target. A target without a BattleUnitController takes 0.
    /// </summary>
    public virtual BattleUnitDamage BattleUnitDamage(GameObject targetunit, float damageRate, float param)
    {
        BattleUnitController targetcon = targetunit.GetComponent<BattleUnitController>();
        // damage is 0 when the target has no unit controller

        if (targetcon == null)
        {
            return new BattleUnitDamage(0, 0);
        }

        // Stays 1 for types with no formula below, before damageRate and the minimum of 1 are
        // applied.
        float zhongjian = 1;
        // physical
        if (this.SkillType == 1)
        {
            zhongjian = battleUnitController.AckPnow;
            if (SkillParam.Count > 0)
            {
                zhongjian *= param / 100;
            }

            // Attack is scaled by param percent, then squared over attack plus defence: AckP 100
            // and param 150 give 150, and against DefP 50 that is 22500 / 200 = 112.5.
            zhongjian = Mathf.Pow(zhongjian, 2) / (zhongjian + targetcon.DefPnow);
        }
        // magic
        if (this.SkillType == 2)
        {
            zhongjian = battleUnitController.AckMnow;
            if (SkillParam.Count > 0)
            {
                zhongjian *= param / 100;
            }
            zhongjian = Mathf.Pow(zhongjian, 2) / (zhongjian + targetcon.DefMnow);
        }

        // Type 3 is scaled attack only, with no defence term.
        if (this.SkillType == 3)
        {
            zhongjian = battleUnitController.AckMnow;
            if (SkillParam.Count > 0)
            {
                zhongjian *= param / 100;
            }
        }

        zhongjian *= damageRate;

        // The nature value comes from the damage and both natures; type 3 leaves it at 0.
        float zhongjian2 = 0;
        if (this.SkillType != 3)
        {
            zhongjian2 = BattleTools.GetNatureFuncion(zhongjian, this.Nature, targetcon.Nature);
        }

        // 暴击
        int critSign = 0;
        // Types 1 and 2 roll against Critnow, and a crit gives 1.5 times the damage with sign 1;
        // types 3 and 4 always get sign 2.
        switch (SkillType)
        {
            case 1:
                if (UnityEngine.Random.Range(0f, 1f) < battleUnitController.Critnow)
                {
                    critSign = 1;
                    zhongjian *= 1.5f;
                    zhongjian2 *= 1.5f;
                }
                else
                {
                    critSign = 0;
                }


                break;

            case 2:
                if (UnityEngine.Random.Range(0f, 1f) < battleUnitController.Critnow)
                {
                    critSign = 1;
                    zhongjian *= 1.5f;
                    zhongjian2 *= 1.5f;


                }
                else
                {
                    critSign = 0;
                }



                break;

            case 3:

                critSign = 2;
                break;
            case 4:

                critSign = 2;
                break;
            default:
                break;

        }

        // The cast truncates and the result is at least 1: 112.5 becomes 112, and 0.4 becomes 1.
        BattleUnitDamage controllerDamage = new BattleUnitDamage(Mathf.Max(1, (int)zhongjian), critSign);
        controllerDamage.attacker = gameObject;
        controllerDamage.behiter = targetunit;
        controllerDamage.Nature = Nature;
        controllerDamage.NatureValue = (int)zhongjian2;
        // Only physical skills are marked 1; every other type is marked 2.
        if (SkillType == 1)
        {
            controllerDamage.skillType = 1;
        }
        else
        {
            controllerDamage.skillType = 2;
        }
        // Weather is applied before the avoid roll because it can raise the HitRate that GetAvoid
        // reads; the caster's own HitRate is put back after this roll. HitRate and Avoid are
        // percentages, converted here to the 0–1 range.
        float hitRate = battleUnitController.HitRate;
        CostWeather(controllerDamage);



        BattleTools.GetAvoid(this, controllerDamage, battleUnitController.HitRate / 100f, battleUnitController.Level, targetcon.Avoid / 100f, targetcon.Level);
        battleUnitController.HitRate = hitRate;

        if (delegate_CostSkillDamageExtra != null)
        {
            delegate_CostSkillDamageExtra(controllerDamage);
        }

        return controllerDamage;
    }

    public virtual void CostBuff()
    {

    }

    /// <summary>
    /// Returns the damage unchanged outside an exploration scene or with no current weather. A
    /// matching weather multiplies NatureValue by 1 + BattleRestrainAdd and scales the caster's
    /// HitRate by 1 + BattleHitRateAdd for the avoid roll that follows.
    /// </summary>
    public BattleUnitDamage CostWeather(BattleUnitDamage result)
    {
        if (ExplorSceneManager.Instance == null)
        {
            return result;
        }
        if (ExplorSceneManager.Instance.currWeatherData == null)
        {
            return result;
        }
        if (BattleTools.IsAddAckByWeather(this.Nature, ExplorSceneManager.Instance.currWeatherData))
        {
            result.NatureValue = (int)(result.NatureValue * (PLPUtilityContainer.Instance.GetFloatByName("BattleRestrainAdd") + 1));
        }
        if (BattleTools.IsAddHitRateByWeather(ExplorSceneManager.Instance.currWeatherData))
        {
            battleUnitController.HitRate *= (PLPUtilityContainer.Instance.GetFloatByName("BattleHitRateAdd") + 1);
        }

        return result;

    }

    /// <summary>
    /// Stops every coroutine of this skill (drag, animation, EA delay), then clears the marks and
    /// ends the unit's round.
    /// </summary>
    public virtual void BreakSkill()
    {

        StopAllCoroutines();
        HideRangeObj();
        battleUnitController.battleUnitEvent.RoundEnd();

    }

    #endregion
}
