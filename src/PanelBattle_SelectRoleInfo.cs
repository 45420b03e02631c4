/*
 * Drives the battle screen's unit panels: a lower panel for the selected ally and a separate enemy
 * panel under "root_e". ChangeSelectUnit is the entry point; it sends enemy-layer units to
 * ShowMeEnemy and toggles, refreshes or rebuilds the ally panel through ShowMe. Update polls the
 * chosen units every frame to move the skill highlight, regrey skills when MP changes, refresh
 * enemy bars and keep the capture button in step with zhuabuItemAmount. Press and release
 * handlers, wired through PLPEventTriggerListener, open tooltips and detail views. Skill,
 * skip and capture presses go to the public delegates only while this panel's unit is the scene's
 * selected unit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Expects a fixed child hierarchy ("root/skill/skillN", "root/youxia", "root_e", "detaildata");
/// every lookup is by path, so renaming a child breaks the matching FindChild call.
/// </summary>
public class PanelBattle_SelectRoleInfo : MonoBehaviour {

    public BattleUnitController selectUnit;
    public bool show;
    /// <summary>
    /// Tracks whether the ally panel's animator was last set to shown; the show and hide methods
    /// check it so repeated calls do nothing.
    /// </summary>
    Transform markObj;
    Animator ani;
    public List<Transform> skillselectFX;
    /// <summary>
    /// MP of selectUnit as of the previous frame; Update compares against it so skill greying is
    /// redone only when MP changes.
    /// </summary>
    float tempmp;
    /// <summary>
    /// The unit last passed to ShowMe. The HP and detail tooltips read this field, not selectUnit.
    /// </summary>
    BattleUnitController newtUnit;
    public BattleUnitController enemyUnit;
    public bool show_e;
    Animator enmeypanle;
    Image hpenemy, mpenemy;
    Text hpenemytxt, mpenemytxt;
    Text hprate_enemy, mprate_enemy;
    Text zhuabuCounttxt;
    Button zhuabuBut;
    /// <summary>
    /// Count shown on the capture button; it is filled by BattleStart, and the button is disabled
    /// while it is zero.
    /// </summary>
    public int zhuabuItemAmount = 0;
    /// <summary>
    /// Images tinted together by ResetButtonColorByTag, filled once in Awake.
    /// </summary>
    List<Image> buttonImages = new List<Image>();
    void Awake()
    {
        // A large sibling index moves this panel to the end of its parent's children, so it draws
        // over its siblings.
        transform.GetComponent<RectTransform>().SetSiblingIndex(999);
        ani = GetComponent<Animator>();

        // Appends the highlight child of skill slots 0 to 3 and hides each one; Update later turns
        // on only the one matching the unit's selected skill index.
        for (int i = 0; i < 4; i++)
        {
            skillselectFX.Add(transform.FindChild("root/skill/skill" + i + "/select"));
            skillselectFX[i].gameObject.SetActive(false);
        }
        // Order here: four slot backgrounds, icons of slots 1 to 3, then skip and capture. Slot
        // 0's icon is not included.
        buttonImages.Add(transform.FindChild("root/skill/skill0").GetComponent<Image>());
        buttonImages.Add(transform.FindChild("root/skill/skill1").GetComponent<Image>());
        buttonImages.Add(transform.FindChild("root/skill/skill2").GetComponent<Image>());
        buttonImages.Add(transform.FindChild("root/skill/skill3").GetComponent<Image>());
        buttonImages.Add(transform.FindChild("root/skill/skill1/icon").GetComponent<Image>());
        buttonImages.Add(transform.FindChild("root/skill/skill2/icon").GetComponent<Image>());
        buttonImages.Add(transform.FindChild("root/skill/skill3/icon").GetComponent<Image>());
        buttonImages.Add(transform.FindChild("root/skill/skip").GetComponent<Image>());
        buttonImages.Add(transform.FindChild("root/skill/zhuabu").GetComponent<Image>());

        enmeypanle = transform.FindChild("root_e").GetComponent<Animator>();
        // Enemy skill slots 1 to 3 get tooltip handlers once here, because their contents change
        // but their objects do not.
        for (int i = 1; i < 4; i++)
        {
            GameObject tempobj = transform.FindChild("root_e/skill" + i).gameObject;
            PLPEventTriggerListener.Get(tempobj).onDown = SkillDo_Enemy;
            PLPEventTriggerListener.Get(tempobj).onUp = SkillUp_Enemy;
        }

        hpenemy = transform.FindChild("root_e/hp").GetComponent<Image>();
        mpenemy = transform.FindChild("root_e/mp").GetComponent<Image>();
        // The enemy HP/MP tip starts hidden; buthptip shows it only while pressed.
        transform.FindChild("root_e/hptip").gameObject.SetActive(false);
        hprate_enemy = transform.FindChild("root_e/hprate").GetComponent<Text>();
        mprate_enemy = transform.FindChild("root_e/mprate").GetComponent<Text>();
        PLPEventTriggerListener.Get(transform.FindChild("root_e/buthptip").gameObject).onDown = ShowHPTip_Enemy;
        PLPEventTriggerListener.Get(transform.FindChild("root_e/buthptip").gameObject).onUp = HideHPTip_Enemy;
        PLPEventTriggerListener.Get(transform.FindChild("root_e/butdetail").gameObject).onDown = ShowDetail_Enemy;
        PLPEventTriggerListener.Get(transform.FindChild("root_e/butdetail").gameObject).onUp = HideDetail_Enemy;

        zhuabuCounttxt = transform.FindChild("root/skill/zhuabu/Text").GetComponent<Text>();
        zhuabuBut = transform.FindChild("root/skill/zhuabu").GetComponent<Button>();
    }
    public void BattleStart()
    {
        // Resets and then sums Num over every inventory entry with this Id, so several stacks add
        // into one total. Call at the start of each battle, before Update shows the count.
        zhuabuItemAmount = 0;
        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.itemData.Count; i++)
        {
            if (PLPGameContainer.Instance.plpPlayerData.itemData[i].Id == 27000000)
            {
                zhuabuItemAmount += PLPGameContainer.Instance.plpPlayerData.itemData[i].Num;
            }
        }
    }
    public void ClearData()
    {
        // Only closes the enemy panel's animator; enemyUnit and show_e are left as they are.
        enmeypanle.SetBool("show", false);
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (BattleSceneManager.Instance == null)
        {
            return;
        }
        if (selectUnit != null)
        {
            // Turns on only the highlight whose index equals selectSkillIndex. SetActive is called
            // only when the state differs, so nothing is redone each frame. An index outside 0 to
            // 3 leaves all four off.
            for (int i = 0; i < 4; i++)
            {
                if (selectUnit.selectSkillIndex == i)
                {
                    if (!skillselectFX[i].gameObject.activeSelf)
                    {
                        skillselectFX[i].gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (skillselectFX[i].gameObject.activeSelf)
                        skillselectFX[i].gameObject.SetActive(false);
                }
            }
            // Only greys skills: ResetButtonColorByMp never restores colour or re-enables buttons,
            // so a rise in MP shows up only after ResetButtonColorByTag runs.
            if (tempmp != selectUnit.MPnow)
            {
                ResetButtonColorByMp();
            }
            tempmp = selectUnit.MPnow;
        }
        if (enemyUnit != null)
        {
            // Both values are cut to integers before dividing: HPnow 45.7 of 100 gives 45/100 =
            // 0.45. ToString("0%") then turns this into "45%".
            hpenemy.fillAmount = (int)enemyUnit.HPnow * 1f / (int)enemyUnit.HPMax * 1f;
            mpenemy.fillAmount = (int)enemyUnit.MPnow * 1f / (int)enemyUnit.MPMax * 1f;
            // Every Text under hptip, such as a label and its shadow copy, gets the same
            // "HP:a/b\nMP:c/d" string.
            Text[] temptext = transform.FindChild("root_e/hptip").GetComponentsInChildren<Text>();
            for (int i = 0; i < temptext.Length; i++)
            {
                temptext[i].text = "HP:" + (int)enemyUnit.HPnow + "/" + (int)enemyUnit.HPMax + "\nMP:" + (int)enemyUnit.MPnow + "/" + (int)enemyUnit.MPMax;
            }
            hprate_enemy.text = "" + hpenemy.fillAmount.ToString("0%");
            mprate_enemy.text = "" + mpenemy.fillAmount.ToString("0%");

            // A dead enemy closes the enemy panel on the next frame and clears enemyUnit.
            if (enemyUnit.sta == BattleUnitStatus.Dead)
            {
                HideMeEnemy();
            }
        }

        // Refreshed every frame, so any change to zhuabuItemAmount shows without an extra call.
        zhuabuCounttxt.text = zhuabuItemAmount + "";
        if (zhuabuItemAmount == 0)
        {
            zhuabuBut.enabled = false;
            zhuabuBut.gameObject.GetComponent<Image>().color = Color.gray;
        }
        else
        {
            zhuabuBut.enabled = true;
            zhuabuBut.gameObject.GetComponent<Image>().color = Color.white;
        }
    }
    public void ResetButtonColorByExtraSkill()
    {
        if (selectUnit == null)
        {
            return;
        }
        // Starts at 1 because slot 0 has no icon or lock handling here; null skill entries are
        // skipped.
        for (int i = 1; i < selectUnit.battleUnitSkillBases.Length; i++)
        {
            if (selectUnit.battleUnitSkillBases[i] == null)
                continue;
            Image unilocked = transform.FindChild("root/skill/skill" + i + "/icon").GetComponent<Image>();
            Button thebut = transform.FindChild("root/skill/skill" + i).GetComponent<Button>();
            // SkillType 5 slots keep a full-bright icon but their button is disabled, so they
            // cannot be pressed from here.
            if (selectUnit.battleUnitSkillBases[i].SkillType == 5)
            {
                unilocked.color = new Color(1f, 1f, 1f, 1f);
                thebut.enabled = false;
            }
            // For this skill Id, the threshold is SkillParam[Level][0] percent of HPMax. With
            // HPMax 1000 and a parameter of 30, HPnow 250 is below 300 and gets a bright icon.
            // HPnow 400, or 0, gets the dark icon. In both branches the button ends up disabled.
            if (selectUnit.battleUnitSkillBases[i].Id == 10400012)
            {
                if (selectUnit.HPnow > 0 && selectUnit.HPnow < selectUnit.HPMax * selectUnit.battleUnitSkillBases[i].SkillParam[selectUnit.battleUnitSkillBases[i].Level][0] / 100f)
                {
                    unilocked.color = new Color(1f, 1f, 1f, 1f);
                    thebut.enabled = false;
                }
                else
                {
                    unilocked.color = new Color(0.3f, 0.3f, 0.3f, 1f);
                    thebut.enabled = false;
                }
            }
            // Same HP-threshold rule as the skill Id above, applied to this second Id.
            if (selectUnit.battleUnitSkillBases[i].Id == 10400013)
            {
                if (selectUnit.HPnow > 0 && selectUnit.HPnow < selectUnit.HPMax * selectUnit.battleUnitSkillBases[i].SkillParam[selectUnit.battleUnitSkillBases[i].Level][0] / 100f)
                {
                    unilocked.color = new Color(1f, 1f, 1f, 1f);
                    thebut.enabled = false;
                }
                else
                {
                    unilocked.color = new Color(0.3f, 0.3f, 0.3f, 1f);
                    thebut.enabled = false;
                }
            }
        }
    }
    public void ResetButtonColorByMp()
    {
        if (selectUnit == null)
        {
            return;
        }
        // Greys the icon to 0.3 and disables the button for each skill whose CanSelect returns
        // false. Skills that pass are left unchanged, so their earlier colour stays.
        for (int i = 1; i < selectUnit.battleUnitSkillBases.Length; i++)
        {
            if (selectUnit.battleUnitSkillBases[i] == null)
                continue;
            Image unilocked = transform.FindChild("root/skill/skill" + i + "/icon").GetComponent<Image>();
            Button thebut = transform.FindChild("root/skill/skill" + i).GetComponent<Button>();
            if (!selectUnit.battleUnitSkillBases[i].CanSelect())
            {
                unilocked.color = new Color(0.3f, 0.3f, 0.3f, 1f);
                thebut.enabled = false;
            }
        }
    }
    public void ResetButtonColorByTag()
    {
        // If this panel's unit is not the scene's active unit, all nine images get a 0.6 grey and
        // nothing is pressable in effect. Otherwise each image is reset to white first; then MP
        // greying and extra-skill rules run, the extra-skill pass last so its colours win for
        // those Ids.
        for (int i = 0; i < buttonImages.Count; i++)
        {
            if (selectUnit != BattleSceneManager.Instance.selectUnit)
            {
                buttonImages[i].color = new Color(0.6f, 0.6f, 0.6f, 1f);
            }
            else
            {
                buttonImages[i].color = Color.white;
                ResetButtonColorByMp();
                ResetButtonColorByExtraSkill();
            }
        }
    }
    public void ChangeSelectUnit(BattleUnitController newunit)
    {
        // Enemy-layer units never replace the ally selection; they only open or toggle the enemy
        // panel.
        if (newunit != null && newunit.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            ShowMeEnemy(newunit);
            return;
        }
        // Picking the same unit again while it is the active unit only refreshes button colours
        // and keeps the panel open.
        if (selectUnit == newunit && selectUnit == BattleSceneManager.Instance.selectUnit)
        {
            ResetButtonColorByTag();
            return;
        }
        else if (selectUnit == newunit && selectUnit != BattleSceneManager.Instance.selectUnit)
        {
            selectUnit = null;
        }
        else
        {
            selectUnit = newunit;
        }

        if (selectUnit == null)
        {
            HideMe();
            return;
        }
        ShowMe(newunit);
    }

    public void HideMe()
    {
        if (!this.show)
        {
            return;
        }
        this.show = false;
        ani.SetBool("show", show);
    }
    /// <summary>
    /// Same guard and effect as HideMe; it only animates the panel away and leaves selectUnit and
    /// its contents as they are.
    /// </summary>
    public void ReHideMe()
    {
        if (!this.show)
        {
            return;
        }
        this.show = false;
        
        ani.SetBool("show", show);
    }
    /// <summary>
    /// Reopens the panel with whatever contents ShowMe last built, without rebuilding them.
    /// </summary>
    public void ReShowMe()
    {
        if (this.show)
        {
            return;
        }
        this.show = true;
        ani.SetBool("show", this.show);
    }
    public void ShowMe(BattleUnitController newunit)
    {
        newtUnit = newunit;
        this.show = true;
        // Restarts the show state from its first frame, so opening the panel plays its full
        // animation even when it is already shown.
        GetComponent<Animator>().Play("show", 0, 0);
        
        ani.SetBool("show", this.show);
        GameObject s0 = transform.FindChild("root/skill/skill0").gameObject;
        // Handlers are set with "=", so calling ShowMe many times replaces them instead of adding
        // duplicates.
        PLPEventTriggerListener.Get(s0).onDown = this.Skill;
        PLPEventTriggerListener.Get(s0).onUp = this.Skillup;
        GameObject hpTipButton = transform.FindChild("root/youxia/dianwo").gameObject;
        PLPEventTriggerListener.Get(hpTipButton).onDown = this.ShowHpTip;
        PLPEventTriggerListener.Get(hpTipButton).onUp = this.HideHpTip;

        GameObject detailButton = transform.FindChild("root/detail_but").gameObject;
        PLPEventTriggerListener.Get(detailButton).onDown = this.ShowDetailTip;
        PLPEventTriggerListener.Get(detailButton).onUp = this.HideDetailTip;

        // Slots 1 to 3 mirror battleUnitSkillBases[1..3]; a unit with fewer entries has the extra
        // slots hidden. Slot 0 is never hidden. Each shown slot is reset to its normal look before
        // the SkillType 5 check may swap in the extraskill look.
        for (int i = 1; i < 4; i++)
        {
            GameObject tempgo;
            if (i >= newunit.battleUnitSkillBases.Length)
            {
                tempgo = transform.FindChild("root/skill/skill" + i).gameObject;
                tempgo.SetActive(false);
            }
            else
            {
                tempgo = transform.FindChild("root/skill/skill" + i).gameObject;
                tempgo.SetActive(true);
                tempgo.transform.GetComponent<Image>().enabled = true;
                tempgo.transform.FindChild("extraskill").gameObject.SetActive(false);
                tempgo.transform.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPUIBattleSkillIconSprite(newunit.battleUnitSkillBases[i].Icon);
                PLPEventTriggerListener.Get(tempgo).onDown = this.Skill;
                PLPEventTriggerListener.Get(tempgo).onUp = this.Skillup;
                tempgo.transform.FindChild("Text").GetComponent<Text>().text = newunit.battleUnitSkillBases[i].SkillName;
                if (newunit.battleUnitSkillBases[i].SkillType == 5)
                {
                    tempgo.transform.GetComponent<Image>().enabled = false;
                    tempgo.transform.FindChild("extraskill").gameObject.SetActive(true);
                }
            }
        }
        Transform tempdatatrans = transform.FindChild("root/youxia");


        tempdatatrans.FindChild("name").GetComponent<Text>().text = newunit.Name;
        // Ratios are computed without integer casts here, unlike the enemy bars, so fractional HP
        // stays in the fill.
        tempdatatrans.FindChild("hp").GetComponent<Image>().fillAmount = newunit.HPnow / newunit.HPMax;
        tempdatatrans.FindChild("mp").GetComponent<Image>().fillAmount = newunit.MPnow / newunit.MPMax;
        tempdatatrans.FindChild("Texthp").GetComponent<Text>().text = (newunit.HPnow / newunit.HPMax).ToString("0%");
        tempdatatrans.FindChild("Textmp").GetComponent<Text>().text = (newunit.MPnow / newunit.MPMax).ToString("0%");
        tempdatatrans.FindChild("Text (1)").GetComponent<Text>().text = (int)newunit.AckPnow + "";
        tempdatatrans.FindChild("Text (2)").GetComponent<Text>().text = (int)newunit.AckMnow + "";
        tempdatatrans.FindChild("Text (3)").GetComponent<Text>().text = (int)newunit.DefPnow + "";
        tempdatatrans.FindChild("Text (4)").GetComponent<Text>().text = (int)newunit.DefMnow + "";
        tempdatatrans.FindChild("lv/Text").GetComponent<Text>().text = newunit.Level + "";
        tempdatatrans.FindChild("nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(newunit.Nature);

        tempdatatrans.FindChild("iconmask/icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Role", newunit.battleUnitData.ModelId);
        // Runs last so greying is applied to the freshly built slots, based on whether this unit
        // is the active one.
        ResetButtonColorByTag();
    }
    public void ShowMeEnemy(BattleUnitController newunit)
    {
        
        // Tapping the enemy already shown, or passing null, closes the panel as a toggle.
        if (newunit == enemyUnit || newunit == null)
        {
            HideMeEnemy();
            return;
        }
        else
        {
            // The animation restarts only when switching to a different enemy, so the panel
            // replays its entry for each new target.
            if (enemyUnit != newunit)
                enmeypanle.Play("show", 0, 0);
        }
        enemyUnit = newunit;
        enmeypanle.SetBool("show", true);
        show_e = true;
        transform.FindChild("root_e/iconmask/icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Role", newunit.Icon);
        transform.FindChild("root_e/nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(newunit.Nature);
        transform.FindChild("root_e/lv/Text").GetComponent<Text>().text = newunit.Level + "";
        // Enemy slots 1 to 3 follow the same rule as the ally slots: indices past the skill array
        // are hidden.
        for (int i = 1; i < 4; i++)
        {
            if (i < enemyUnit.battleUnitSkillBases.Length)
            {
                transform.FindChild("root_e/skill" + i).gameObject.SetActive(true);
                transform.FindChild("root_e/skill" + i + "/icon").GetComponent<Image>().sprite = PLPResources.PLPUIBattleSkillIconSprite(enemyUnit.battleUnitSkillBases[i].Icon);
                transform.FindChild("root_e/skill" + i + "/Text").GetComponent<Text>().text = enemyUnit.battleUnitSkillBases[i].SkillName;
            }
            else
            {
                transform.FindChild("root_e/skill" + i).gameObject.SetActive(false);
            }
        }
    }
    public void HideMeEnemy()
    {
        enemyUnit = null;
        enmeypanle.SetBool("show", false);
        show_e = false;
    }
    public void Skill(GameObject o)
    {
        // The slot index is the last character of the object name: "skill2" gives 2. "skill0"
        // gives 0, which gets no tooltip. The name must end in one digit for int.Parse to succeed.
        int index = int.Parse(o.name.Substring(o.name.Length - 1));
        if (index > 0)
        {
            PageTips.ShowSkillTip(selectUnit.battleUnitSkillBases[index], o.transform.position);
        }
        // Tooltips show for any displayed unit, but the press goes on to delegateSkill0 only for
        // the scene's active unit.
        if (selectUnit != BattleSceneManager.Instance.selectUnit)
        {
            return;
        }
        if (delegateSkill0 != null)
            delegateSkill0(o); 
    }
    public void Skillup(GameObject o)
    {
        // The tooltip is hidden on every release, even when the release is not forwarded.
        PageTips.Hide();
        if (selectUnit != BattleSceneManager.Instance.selectUnit)
        {
            return;
        }
        if (delegateSkill0up != null)
            delegateSkill0up((o));       
    }

    public void SkillDo_Enemy(GameObject o)
    {
        int index = int.Parse(o.name.Substring(o.name.Length - 1));
        if (index > 0)
        {
            // Drops the tooltip lower for long descriptions. The styled text is stripped first;
            // then every 12 characters beyond the first 24 adds 23 units. A 60-character
            // description gives ceil(5) - 2 = 3, so 69, and a y offset of -140 - 41.4 = -181.4.
            // Anything up to 24 characters stays at -140.
            float temph = 23 * Mathf.Max(0, Mathf.Ceil((PageTips.UseUnStyleStr(enemyUnit.battleUnitSkillBases[index].Desc)).Length / 12f) - 2);
            PageTips.ShowSkillTip(enemyUnit.battleUnitSkillBases[index], o.transform.position + new Vector3(0, -140 - temph * 0.6f, 0));
        }
    }
    public void SkillUp_Enemy(GameObject o)
    {
        PageTips.Hide();
    }
    public void ShowHPTip_Enemy(GameObject o)
    {
        transform.FindChild("root_e/hptip").gameObject.SetActive(true);
    }
    public void HideHPTip_Enemy(GameObject o)
    {
        transform.FindChild("root_e/hptip").gameObject.SetActive(false);
    }

    public void ShowDetail_Enemy(GameObject o)
    {
        Transform tempdatatrans = transform.FindChild("root_e/detaildata_e");
        tempdatatrans.FindChild("name").GetComponent<Text>().text = enemyUnit.Name;
        // The name is green with the "forceP" badge for Player-layer units and magenta with
        // "forceE" for Enemy-layer units. A unit on any other layer keeps the colour and badges
        // from the previous view.
        if (enemyUnit.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            tempdatatrans.FindChild("name").GetComponent<Text>().color = new Color(0f, 1f, 0f, 1);
            tempdatatrans.FindChild("forceP").gameObject.SetActive(true);
            tempdatatrans.FindChild("forceE").gameObject.SetActive(false);
        }
        if (enemyUnit.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            tempdatatrans.FindChild("name").GetComponent<Text>().color = new Color(1f, 0f, 1f, 1);
            tempdatatrans.FindChild("forceP").gameObject.SetActive(false);
            tempdatatrans.FindChild("forceE").gameObject.SetActive(true);
        }
        tempdatatrans.FindChild("lv").GetComponent<Text>().text = "等级： <color=#ffffffff>" + enemyUnit.Level + "</color>";
        tempdatatrans.FindChild("naturetext").GetComponent<Text>().text = "属性： <color=#ffffffff>" + PLPTools.GetNatrueName(enemyUnit.Nature) + "</color>";
        tempdatatrans.FindChild("natureicon").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(enemyUnit.Nature);
        tempdatatrans.FindChild("Text (1)").GetComponent<Text>().text = "物理攻击： <color=#ffffffff>" + (int)enemyUnit.AckPnow + "</color>";
        tempdatatrans.FindChild("Text (2)").GetComponent<Text>().text = "魔法攻击： <color=#ffffffff>" + (int)enemyUnit.AckMnow + "</color>";
        tempdatatrans.FindChild("Text (3)").GetComponent<Text>().text = "物理防御： <color=#ffffffff>" + (int)enemyUnit.DefPnow + "</color>";
        tempdatatrans.FindChild("Text (4)").GetComponent<Text>().text = "魔法防御： <color=#ffffffff>" + (int)enemyUnit.DefMnow + "</color>";
        tempdatatrans.FindChild("Text (5)").GetComponent<Text>().text = "命中： <color=#ffffffff>" + (int)(enemyUnit.HitRatenow) + "</color>";
        // Crit is formatted as a percentage, so 0.25 shows as "25%". The other stats are cut to
        // integers.
        tempdatatrans.FindChild("Text (6)").GetComponent<Text>().text = "暴击： <color=#ffffffff>" + (enemyUnit.Critnow).ToString("0%") + "</color>";
        tempdatatrans.FindChild("Text (7)").GetComponent<Text>().text = "闪避： <color=#ffffffff>" + (int)enemyUnit.Avoidnow + "</color>";
       
        tempdatatrans.gameObject.SetActive(true);
    }
    public void HideDetail_Enemy(GameObject o)
    {
        transform.FindChild("root_e/detaildata_e").gameObject.SetActive(false);
    }

    /// <summary>
    /// Set by another component; Skill, Skillup and Skip call them only after their own checks pass
    /// and only when they are not null.
    /// </summary>
    public PLPDelegate_UIButtonClick delegateSkill0;
    public PLPDelegate_UIButtonClick delegateSkill0up;
    public PLPDelegate_UIButtonClick delegateSkip;
    /// <summary>
    /// A skip goes ahead only for the scene's active unit and only while it is in the Ready state.
    /// </summary>
    public void Skip(GameObject o)
    {
        if (selectUnit != BattleSceneManager.Instance.selectUnit)
        {
            return;
        }
        if (selectUnit.sta != BattleUnitStatus.Ready)
        {
            return;
        }
        if(delegateSkip!=null)
            delegateSkip(o);
    }
    public void CaptureStart()
    {
        // Capture is refused with a text tip when the inventory's entry count has reached
        // itemLimit, since a caught result would not fit. Otherwise BattleCaptrue takes over.
        if (PLPGameContainer.Instance.plpPlayerData.itemData.Count >= PLPGameContainer.Instance.plpPlayerData.itemLimit)
        {
            PageTips.ShowTextTip(PLPTextContainer.GetText(
             "00002002"));
            return;
        }
        else
        {
            BattleCaptrue.CaptureStart();
        }
    }
    public void ShowHpTip(GameObject o)
    {
        transform.FindChild("root/youxia/hptip").gameObject.SetActive(true);
        // Reads newtUnit, the unit from the last ShowMe, and cuts HP and MP to whole numbers for
        // the "HP: a/b" text.
        transform.FindChild("root/youxia/hptip/hp").gameObject.GetComponent<Text>().text = string.Format("HP: {0}/{1}", (int)newtUnit.HPnow, (int)newtUnit.HPMax);
        transform.FindChild("root/youxia/hptip/mp").gameObject.GetComponent<Text>().text = string.Format("MP: {0}/{1}", (int)newtUnit.MPnow, (int)newtUnit.MPMax);
    }
    public void HideHpTip(GameObject o)
    {
        transform.FindChild("root/youxia/hptip").gameObject.SetActive(false);
    }

    public void ShowDetailTip(GameObject o)
    {
        // Looks for "detaildata" directly under this object, not under "root"; its layout and
        // colour rules match ShowDetail_Enemy.
        Transform tempdatatrans = transform.FindChild("detaildata");
        tempdatatrans.FindChild("name").GetComponent<Text>().text = newtUnit.Name;
        if (newtUnit.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            tempdatatrans.FindChild("name").GetComponent<Text>().color = new Color(0f, 1f, 0f, 1);
            tempdatatrans.FindChild("forceP").gameObject.SetActive(true);
            tempdatatrans.FindChild("forceE").gameObject.SetActive(false);
        }
        if (newtUnit.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            tempdatatrans.FindChild("name").GetComponent<Text>().color = new Color(1f, 0f, 1f, 1);
            tempdatatrans.FindChild("forceP").gameObject.SetActive(false);
            tempdatatrans.FindChild("forceE").gameObject.SetActive(true);
        }
        tempdatatrans.FindChild("lv").GetComponent<Text>().text = "等级： <color=#ffffffff>" + newtUnit.Level + "</color>";
        tempdatatrans.FindChild("naturetext").GetComponent<Text>().text = "属性： <color=#ffffffff>" + PLPTools.GetNatrueName(newtUnit.Nature) + "</color>";
        tempdatatrans.FindChild("natureicon").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(newtUnit.Nature);
        tempdatatrans.FindChild("Text (1)").GetComponent<Text>().text = "物理攻击： <color=#ffffffff>" + (int)newtUnit.AckPnow + "</color>";
        tempdatatrans.FindChild("Text (2)").GetComponent<Text>().text = "魔法攻击： <color=#ffffffff>" + (int)newtUnit.AckMnow + "</color>";
        tempdatatrans.FindChild("Text (3)").GetComponent<Text>().text = "物理防御： <color=#ffffffff>" + (int)newtUnit.DefPnow + "</color>";
        tempdatatrans.FindChild("Text (4)").GetComponent<Text>().text = "魔法防御： <color=#ffffffff>" + (int)newtUnit.DefMnow + "</color>";
        tempdatatrans.FindChild("Text (5)").GetComponent<Text>().text = "命中： <color=#ffffffff>" + (int)(newtUnit.HitRatenow) + "</color>";
        tempdatatrans.FindChild("Text (6)").GetComponent<Text>().text = "暴击： <color=#ffffffff>" + (newtUnit.Critnow).ToString("0%") + "</color>";
        tempdatatrans.FindChild("Text (7)").GetComponent<Text>().text = "闪避： <color=#ffffffff>" + (int)newtUnit.Avoidnow + "</color>";

        transform.FindChild("detaildata").gameObject.SetActive(true);
    }
    public void HideDetailTip(GameObject o)
    {
        transform.FindChild("detaildata").gameObject.SetActive(false);
    }
}
