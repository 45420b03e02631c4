/*
 * Drives one battle creature through its turn cycle on a grid battlefield. Start fills in the
 * helper components, skill components and a trigger collider, and the Init overloads copy stats
 * from a table row or a saved pet. Init must run before Start unless the debug skill list is
 * filled, because Start reads the skill list that Init sets. Each turn runs RoundStart, optionally
 * MoveStart and MoveEnd, then SelectSkill, UseSkill or SkipRound, then RoundEnd, with sta tracking
 * the phase. CostDamage and SucceedDamage update HP and faces for the hit and the attacking side,
 * and UnitDead clears the unit from play.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class BattleUnitController : MonoBehaviour
{
    public GameObject unitModel;
    public int Level = 1;
    public int unitSize = 1;
    /// <summary>
    /// Counts completed rounds; only RoundEnd increments it.
    /// </summary>
    public int roundCount;
    public BattleFieldFrag battleUnitfragBase;
    /// <summary>
    /// Every cell the unit occupies; SetUnitFieldFrag rebuilds it so it holds only
    /// battleUnitfragBase.
    /// </summary>
    public List<BattleFieldFrag> battleUnitfrag=new List<BattleFieldFrag>();
    public BattleUnitMove battleUnitMove;
    public BattleUnitAnimator battleUnitAnimator;
    public BattleUnitEvent battleUnitEvent;
    public BattleUnitAIModule battleUnitAIModule;
    public BattleUnitEffect battleUnitEffect;
    public BattleUnitBodyPart battleUnitBodyPart;
    /// <summary>
    /// Pairs of [skill id, skill level], taken from the data's Skill list by Init.
    /// </summary>
    public List<List<int>> battleUnitSkillIdList;
    /// <summary>
    /// When non-empty, Start builds skills from these ids instead of battleUnitSkillIdList and
    /// leaves their levels unset.
    /// </summary>
    public List<int> battleUnitSkillIdListDebug=new List<int>();
    public BattleUnitSkillBase[] battleUnitSkillBases;
    public BattleUnitBuffManager battleUnitBuffManager;
    public BattleUnitBction battleUnitBction;
    public BattleUnitHPBar battleUnitHPBar;
    public BattleUnitUIFace battleUnitUIFace;

    
    /// <summary>
    /// Index into battleUnitSkillBases of the chosen skill, or -1 when no skill is selected.
    /// </summary>
    public int selectSkillIndex=-1;

    public BattleUnitStatus sta;
    public static class State { public const BattleUnitStatus Stand = BattleUnitStatus.Wait; }

    public void Start()
    {
        // A preset unitModel skips the whole setup, so no helper, skill or collider lookups happen
        // for that unit, and setup runs at most once.
        if (unitModel != null)
        {
            return;
        }

        else
        {
            // Each helper below is reused if already on the object and only added when missing, so
            // prefab-configured helpers keep their settings.
            unitModel = gameObject;
            

            battleUnitMove = GetComponent<BattleUnitMove>();
            if (battleUnitMove==null)
            {
                battleUnitMove = gameObject.AddComponent<BattleUnitMove>();
            }


            battleUnitAnimator = GetComponent<BattleUnitAnimator>();
            if (battleUnitAnimator == null)
            {
                battleUnitAnimator = gameObject.AddComponent<BattleUnitAnimator>();
            }

            battleUnitEvent = GetComponent<BattleUnitEvent>();
            if (battleUnitEvent == null)
            {
                battleUnitEvent = gameObject.AddComponent<BattleUnitEvent>();
            }
            
            battleUnitAIModule = GetComponent<BattleUnitAIModule>();
            if (battleUnitAIModule == null)
            {
                battleUnitAIModule = gameObject.AddComponent<BattleUnitAIModule>();
            }

            battleUnitEffect = GetComponent<BattleUnitEffect>();
            if (battleUnitEffect == null)
            {
                battleUnitEffect = gameObject.AddComponent<BattleUnitEffect>();
            }

            battleUnitBodyPart = GetComponent<BattleUnitBodyPart>();
            if (battleUnitBodyPart == null)
            {
                battleUnitBodyPart = gameObject.AddComponent<BattleUnitBodyPart>();
            }

            battleUnitBuffManager = GetComponent<BattleUnitBuffManager>();
            if (battleUnitBuffManager == null)
            {
                battleUnitBuffManager = gameObject.AddComponent<BattleUnitBuffManager>();
            }

            battleUnitBction = GetComponent<BattleUnitBction>();
            if (battleUnitBction == null)
            {
                battleUnitBction = gameObject.AddComponent<BattleUnitBction>();
            }

            battleUnitHPBar = GetComponent<BattleUnitHPBar>();
            if (battleUnitHPBar == null)
            {
                battleUnitHPBar = gameObject.AddComponent<BattleUnitHPBar>();
            }

            battleUnitUIFace = GetComponent<BattleUnitUIFace>();
            if (battleUnitUIFace == null)
            {
                battleUnitUIFace = gameObject.AddComponent<BattleUnitUIFace>();
            }
            if (battleUnitSkillIdListDebug.Count>0)
            {
                for (int i = 0; i < battleUnitSkillIdListDebug.Count; i++)
                {
                    BattleTools.AddSkillComp(battleUnitSkillIdListDebug[i], gameObject);
                }

                // Skills are collected after all AddSkillComp calls so the array holds every skill
                // component on the object.
                battleUnitSkillBases = GetComponents<BattleUnitSkillBase>();

                for (int i = 0; i < battleUnitSkillBases.Length; i++)
                {
                    // Skills stay disabled until chosen; SkillType 5 skills still get
                    // BeginAddExtra at setup.
                    battleUnitSkillBases[i].enabled = false;
                    if (battleUnitSkillBases[i].SkillType==5)
                    {
                        battleUnitSkillBases[i].BeginAddExtra();
                    }
                }

            }
            else
            {
                for (int i = 0; i < battleUnitSkillIdList.Count; i++)
                {
                    BattleTools.AddSkillComp(battleUnitSkillIdList[i][0], gameObject);
                }

                battleUnitSkillBases = GetComponents<BattleUnitSkillBase>();
                for (int i = 0; i < battleUnitSkillBases.Length; i++)
                {
                    // The level comes from the second entry of each pair, matched by position i,
                    // so the component order must follow the list order.
                    battleUnitSkillBases[i].Level = battleUnitData.Skill[i][1];
                    battleUnitSkillBases[i].enabled = false;
                    if (battleUnitSkillBases[i].SkillType==5)
                    {
                        battleUnitSkillBases[i].BeginAddExtra();
                    }
                }
            }
            

            Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
            if (rigidbody==null)
            {
                rigidbody = gameObject.AddComponent<Rigidbody>();
            }
            // Kinematic with Y position and X/Z rotation frozen: physics never moves the unit, and
            // code can only turn it around the vertical axis.
            rigidbody.isKinematic = true;
            rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;

            CapsuleCollider capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
            if (capsuleCollider==null)
            {
                capsuleCollider= gameObject.AddComponent<CapsuleCollider>();
            }
            // The trigger capsule runs from the feet (y 0) to y 1.6, which is center 0.8 plus and
            // minus half the height.
            capsuleCollider.center = new Vector3(0,0.8f,0);
            capsuleCollider.radius = 0.5f;
            capsuleCollider.height = 1.6f;
            capsuleCollider.isTrigger = true;
        }
            
    }
    
    public BattleUnitData battleUnitData;
    public BattleUnitType battleUnitType;
    //初始化脚本
    public void Init(BattleUnitData data)
    {
        
        
        // A null data leaves every stat unchanged.
        if (data!=null)
        {
            
            battleUnitData = data;

            Id = battleUnitData.Id;
            Name = battleUnitData.Name;
            Nature = battleUnitData.Nature;
            Type = battleUnitData.Type;
            Rarity = battleUnitData.Rarity;
            // Both arguments are int, so Random.Range excludes the upper bound: Potential [3,6]
            // gives 3, 4 or 5. A one-element list such as [4] uses index 0 twice and gives 4.
            Potential = UnityEngine.Random.Range(battleUnitData.Potential[0],battleUnitData.Potential[Math.Min(1,battleUnitData.Potential.Count - 1)]);
            // Base, current and max values all start equal; battle code changes only the "now"
            // copies.
            HP = HPnow = HPMax = battleUnitData.HP;
            MP = MPnow = MPMax = battleUnitData.MP;
            AckP = AckPnow = battleUnitData.AckP;
            DefP = DefPnow = battleUnitData.DefP;
            AckM = AckMnow = battleUnitData.AckM;
            DefM = DefMnow = battleUnitData.DefM;
            HitRate = HitRatenow = battleUnitData.HitRate;
            Avoid = Avoidnow = battleUnitData.Avoid;
            Crit = Critnow = battleUnitData.Crit;
            MovRange = MovRangenow = battleUnitData.MovRange;
            MovSpeed = MovSpeednow = battleUnitData.MovSpeed;
            Bction = Bctionnow = battleUnitData.Bction;
            Str = Strnow = battleUnitData.Str;
            Itl = Itlnow = battleUnitData.Itl;
            Spr = Sprnow = battleUnitData.Spr;
            Con = Connow = battleUnitData.Con;
            Dex = Dexnow = battleUnitData.Dex;
            battleUnitSkillIdList = battleUnitData.Skill;

            Icon = data.ModelId;
            Level = data.Level;

            if (gameObject.tag == "Player")
            {
                
            }
        }
    }

    public void Init(PLPPetData data)
    {
        if (data != null)
        {

            // The pet is stored as its BattleUnitData, but the name comes from petName and current
            // HP/MP from the save, so a wounded pet enters battle wounded.
            battleUnitData= data;
            Id = battleUnitData.Id;
            Name = data.petName;
            
            Nature = battleUnitData.Nature;
            Type = battleUnitData.Type;
            Rarity = battleUnitData.Rarity;
            Potential = UnityEngine.Random.Range(battleUnitData.Potential[0], battleUnitData.Potential[Math.Min(1, battleUnitData.Potential.Count - 1)]);
            HPnow = data.HpNow;
            MPnow = data.MpNow;
            HP = HPMax= battleUnitData.HP;
            MP = MPMax= battleUnitData.MP;
            // Below 30 hunger both attacks are scaled by 0.7 + 0.01 × hunger: hunger 10 gives 0.8
            // of base AckP and AckM, and hunger 0 gives 0.7.
            if (data.HungerValue>=30)
            {
                AckP= AckPnow = battleUnitData.AckP;
                AckM = AckMnow = battleUnitData.AckM;
            }
            else
            {
                AckP = AckPnow = battleUnitData.AckP*(0.7f+0.01f* data.HungerValue);
                AckM = AckMnow = battleUnitData.AckM * (0.7f + 0.01f * data.HungerValue);
            }
            
            DefP = DefPnow = battleUnitData.DefP;
            DefM = DefMnow = battleUnitData.DefM;
            HitRate = HitRatenow = battleUnitData.HitRate;
            Avoid = Avoidnow = battleUnitData.Avoid;
            Crit = Critnow = battleUnitData.Crit;
            MovRange = MovRangenow= battleUnitData.MovRange;
            MovSpeed = MovSpeednow= battleUnitData.MovSpeed;
            Bction = Bctionnow = battleUnitData.Bction;
            Str = Strnow = battleUnitData.Str;
            Itl = Itlnow = battleUnitData.Itl;
            Spr = Sprnow = battleUnitData.Spr;
            Con = Connow= battleUnitData.Con;
            Dex = Dexnow = battleUnitData.Dex;
            battleUnitSkillIdList = battleUnitData.Skill;
            Icon = data.ModelId;
            Level = data.Level;

            // Only the current move range gets the weather bonus, so MovRange keeps the unmodified
            // value.
            if (ExplorSceneManager.Instance!=null&&BattleTools.IsAddMovRangeByWeather(Nature,ExplorSceneManager.Instance.currWeatherData))
            {
                MovRangenow += PLPUtilityContainer.Instance.GetIntByName("BattleMovRangeAdd");
            }
        }
    }

    

    //查找当前位置所在的格子
    public void FindMyFrag()
    {
        if (BattleSceneManager.Instance == null)
        {
            return;
        }
        if (BattleSceneManager.Instance.battleField == null)
        {
            return;
        }
        BattleFieldFrag frag = BattleSceneManager.Instance.battleField.GetPos(transform.position);
        Vector3 v = transform.position - frag.transform.position;
        // Height is ignored so a model's vertical offset does not stop it from snapping to the
        // cell.
        v.y = 0;
        if (v.magnitude < 0.3f)
        {
            SetUnitFieldFrag(frag);
        }
    }

    public void SetUnitFieldFrag(BattleFieldFrag frag)
    {
        // Re-entering the same cell, or a cell that refuses this unit's tag, leaves all occupancy
        // untouched.
        if (frag == battleUnitfragBase)
        {
            return;
        }
        if (!frag.CanMoveTo(gameObject.tag))
        {
            return;
        }
        // The event is raised while battleUnitfragBase still holds the previous cell.
        battleUnitEvent.ChangeFieldFrag(frag);
        battleUnitfragBase = frag;
        for (int i = 0; i < battleUnitfrag.Count; i++)
        {
            // Clears this unit from every previously occupied cell before the list is replaced, so
            // no cell keeps a stale reference.
            if (battleUnitfrag[i].objs.Contains(gameObject))
            {
                battleUnitfrag[i].objs.Remove(gameObject);
            }
        }
        battleUnitfrag = new List<BattleFieldFrag>();
        battleUnitfrag.Add(battleUnitfragBase);

        for (int i = 0; i < battleUnitfrag.Count; i++)
        {
            battleUnitfrag[i].AddObj(gameObject);
        }

        // The skill range preview is redrawn from the new cell only for the currently selected
        // unit with a skill chosen.
        if (BattleSceneManager.Instance != null && selectSkillIndex > -1 && BattleSceneManager.Instance.selectUnit == this)
        {
            ChangeSkillPreview();
        }
    }

    public void OutOfFrag()
    {
        // A unit that never registered a cell has nothing to remove.
        if (battleUnitfragBase == null)
        {
            return;
        }
        battleUnitfragBase.RemoveObj(gameObject);
    }

    public void ChangeSkillPreview()
    {
        
        // Requires selectSkillIndex to be a valid index; callers check it is above -1.
        battleUnitSkillBases[selectSkillIndex].ShowSkillRange(battleUnitfragBase);
    }

    void Update()
    {

        // Keeps trying every frame until the unit lands close enough to a cell centre to register.
        if (battleUnitfragBase==null)
        {
            FindMyFrag();
        }
        if (sta==BattleUnitStatus.Ready)
        {
            
        }
    }

    public void RoundStart()
    {
        // Re-registers the cell first so the move and AI logic start from the unit's current
        // position.
        FindMyFrag();
        sta = BattleUnitStatus.Ready;
        // Human input is used only for units with both Player layer and Player tag while auto-play
        // is off; all other units go to the AI.
        if (gameObject.layer==LayerMask.NameToLayer("Player")&& gameObject.tag== "Player" && !BattleSceneManager.Instance.autoPlay)
        {
            battleUnitMove.RounStart();
        }
        else
        {
            battleUnitAIModule.AIInStaReady();
        }

    }

    public void MoveStart()
    {
        sta = BattleUnitStatus.ReadyMove;
    }

    public void MoveEnd()
    {
        sta = BattleUnitStatus.ReadySkill;
    }

    public void SelectSkill(int skillIndex)
    {
        // Skills can be picked before moving (Ready) or after moving (ReadySkill), but not
        // mid-move or mid-skill.
        if (sta!=BattleUnitStatus.Ready&&sta!=BattleUnitStatus.ReadySkill)
        {
            return;
        }
        if (!battleUnitSkillBases[skillIndex].CanSelect())
        {
            return;
        }

        if (skillIndex <= battleUnitSkillBases.Length)
        {
            // Choosing the already selected skill toggles it off; choosing another one deselects
            // the old one first.
            if (selectSkillIndex==skillIndex)
            {
                UnSelectSkill();
            }
            else
            {
                if (selectSkillIndex > -1)
                {
                    battleUnitSkillBases[selectSkillIndex].UnSelect();
                }
                battleUnitSkillBases[skillIndex].Select();
                selectSkillIndex = skillIndex;
                // Move cells are hidden while a skill is selected, so clicks go to the skill.
                battleUnitMove.DisShowFrag();
            }
            
        }
    }
    public void UnSelectSkill()
    {
        if (selectSkillIndex<0||selectSkillIndex>= battleUnitSkillBases.Length)
        {
            return;
        }
        battleUnitSkillBases[selectSkillIndex].UnSelect();
        // The move range is shown again only if the unit has not moved yet, because after MoveEnd
        // the state is ReadySkill.
        if (sta==BattleUnitStatus.Ready)
        {
            battleUnitMove.EnShowFrag();
        }
        selectSkillIndex = -1;
    }
    public void SelectSkillUp()
    {
        if (selectSkillIndex < 0 || selectSkillIndex >= battleUnitSkillBases.Length)
        {
            return;
        }
        battleUnitSkillBases[selectSkillIndex].SelectUp();
    }
    public void UseSkill()
    {
        if (selectSkillIndex<0)
        {
            return;
        }
        if (selectSkillIndex>=0)
        {
            // BeginSkill runs before the state and animation change, so the skill can fill
            // targetObjs before the facing check below.
            battleUnitSkillBases[selectSkillIndex].BeginSkill();
            
        }
        sta = BattleUnitStatus.Skilling;
        battleUnitAnimator.PlayAnimation("Attack", true);

        // Only skills with Rarity above 15 start the camera skill show.
        if (battleUnitSkillBases[selectSkillIndex].Rarity > 15)
        {
            BattleCameraControlS.BeginSkillShow(battleUnitSkillBases[selectSkillIndex]);
        }
        if (battleUnitSkillBases[selectSkillIndex].targetObjs.Count>0)
        {
            // The unit turns to face its first target only when that target is more than 0.8 away,
            // so a target at the unit's own position gives no look direction.
            if ((battleUnitSkillBases[selectSkillIndex].targetObjs[0].transform.position - transform.position).magnitude > 0.8f)
            {
                battleUnitMove.LookAtPostionImmediate(battleUnitSkillBases[selectSkillIndex].targetObjs[0].transform.position);
            }
        }

        
    }

    public void SkipRound()
    {
        // Hides both the move range and the selected skill's range before ending the turn through
        // the event.
        battleUnitMove.HideRangeObj();
        if (selectSkillIndex > -1)
        {
            battleUnitSkillBases[selectSkillIndex].HideRangeObj();
        }
        selectSkillIndex = -1;
        battleUnitEvent.RoundEnd();
    }

    public void SelectUnit()
    {
        // Reselecting a unit still in Ready restarts its turn setup; other states are left alone.
        if (sta == BattleUnitStatus.Ready)
        {
            RoundStart();
        }
    }

    public void UnSelectUnit()
    {
        // Deselecting hands the unit to the AI at whichever phase it is in: before moving or after
        // moving.
        if (sta == BattleUnitStatus.Ready)
        {
            
            battleUnitMove.HideRangeObj();
            battleUnitAIModule.AIInStaReady();
        }

        if (sta == BattleUnitStatus.ReadySkill)
        {
            if (selectSkillIndex>-1)
            {
                battleUnitSkillBases[selectSkillIndex].UnSelect();
            }
            battleUnitAIModule.AIInStaReaySkill();
        }
    }


    public void ClickFieldFrag(BattleFieldFrag clickfrag)
    {
        // While a skill is selected, cell clicks are targeting input and never move the unit.
        if (selectSkillIndex>-1)
        {
            battleUnitSkillBases[selectSkillIndex].InputClickFieldFrag(clickfrag);
            return;
        }

        // Movement starts only toward an empty cell.
        if (clickfrag.objs.Count<1)
        {
            battleUnitEvent.MoveStart(clickfrag.transform.position);
        }
    }

    public void RoundEnd()
    {
        sta = BattleUnitStatus.Wait;
        battleUnitMove.HideRangeObj();
        // Each skill gets its own RoundEnd hook, and then the selection is cleared so the next
        // turn starts with none.
        for (int i = 0; i < battleUnitSkillBases.Length; i++)
        {
            battleUnitSkillBases[i].RoundEnd();
        }
        selectSkillIndex = -1;
        roundCount++;
    }
    
    /// <summary>
    /// Both delegate types take the damage record; one is used for the hit unit and one for the
    /// attacker.
    /// </summary>
    public delegate void PLPDelegate_VoidFunctionByDamage(BattleUnitDamage damage);
    public delegate void PLPDelegate_Void_DamageFunction(BattleUnitDamage damage);
    public PLPDelegate_VoidFunction delegateCostDamage;
    public PLPDelegate_VoidFunctionByDamage delegateCostDamageObj;
    public PLPDelegate_Void_DamageFunction delegateSucceedDamage;

    /// <summary>
    /// Applies a damage record to this unit. Type 2 heals, Types 0 and 1 hurt, and Type 1 also
    /// shows an angry face. Other Type values change no HP but still reach the death check and the
    /// delegates.
    /// </summary>
    public void CostDamage(BattleUnitDamage damage)
    {
        // An avoided hit returns before extraFunc, HP and the delegates, so listeners never see
        // dodged attacks here.
        if (damage.isAvoid)
        {
            return;
        }
        if (damage.extraFunc != null)
        {
            damage.extraFunc(damage);
        }
        if (damage.Type == 2)
        {
            // Healing is capped at HPMax: HPnow 90, HPMax 100 and Num 20 gives 100.
            HPnow = Mathf.Clamp(HPnow+damage.Num,0,HPMax);
            battleUnitUIFace.AddFace(BattleUnitFaceState.xiao, 0.3f,true);
        }
        else if (damage.Type == 0)
        {
            SoundManager.Instance.PlaySE("Music/Behit");
            // Damage adds the nature bonus and floors at 0: HPnow 30, Num 25 and NatureValue 10
            // gives 0.
            HPnow = Mathf.Max(0, HPnow - damage.Num - damage.NatureValue);
        }
        else if (damage.Type == 1)
        {
            SoundManager.Instance.PlaySE("Music/Behit");
            HPnow = Mathf.Max(0, HPnow - damage.Num - damage.NatureValue);
            battleUnitUIFace.AddFace(BattleUnitFaceState.shengqi, 0.3f,true);
        }

        if (damage.Type == 0 || damage.Type == 1)
        {
            // Hits above 60% of max HP show an angry face: with HPMax 100, a Num of 61 triggers it
            // and 60 does not. NatureValue is not counted here.
            if (damage.Num > 0.6f * HPMax)
            {
                battleUnitUIFace.AddFace(BattleUnitFaceState.shengqi, 0.3f,true);
            }
        }

        // The int cast means a leftover fraction below 1 (for example 0.5) counts as dead.
        if ((int)HPnow <= 0)
        {
            battleUnitEvent.UnitDead();
        }

        // The listeners run after the death check, so they see the final HP and a dead unit.
        if (delegateCostDamage != null)
        {
            delegateCostDamage();
        }

        if (delegateCostDamageObj != null)
        {
            delegateCostDamageObj(damage);
        }
    }

    /// <summary>
    /// Runs on the attacking side; the delegate fires before the avoid check, so it also hears
    /// about dodged attacks.
    /// </summary>
    public void SucceedDamage(BattleUnitDamage damage)
    {
        if (delegateSucceedDamage!=null)
        {
            delegateSucceedDamage(damage);
        }


        if (damage.isAvoid)
        {
            return;
        }
        // Face order: a Type 1 hit always gets a short smile; otherwise a kill gets a longer
        // smile, and otherwise a non-heal hit above 60% of the target's max HP gets a short smile.
        if (damage.Type == 1)
        {
            battleUnitUIFace.AddFace(BattleUnitFaceState.xiao, 0.3f,true);
        }

        

        else if (damage.behiter.GetComponent<BattleUnitController>().HPnow <= 0)
        {
            battleUnitUIFace.AddFace(BattleUnitFaceState.xiao, 0.5f,true);
        }
        else if(damage.Type != 2&&damage.Num > damage.behiter.GetComponent<BattleUnitController>().HPMax * 0.6f)
        {
            battleUnitUIFace.AddFace(BattleUnitFaceState.xiao, 0.3f,true);
        }


    }


    public void UnitDead()
    {
        

        print("dead");
        // The "Dead" tag is set first, before buffs, effects, UI, AI and movement are shut down
        // and the cell is freed.
        gameObject.tag = "Dead";
        battleUnitBuffManager.RemoveUnitAllBuff();
        battleUnitEffect.UnitDead();
        battleUnitBction.HideUI();
        battleUnitHPBar.HideUI();

        battleUnitAIModule.BreakAI();
        battleUnitMove.StopMove();
        OutOfFrag();
        
        sta = BattleUnitStatus.Dead;

        // A fallen pet of the player loses 5 hunger, which lowers its attack next battle once
        // hunger is under 30.
        if (gameObject.layer == LayerMask.NameToLayer("Player"))
            ((PLPPetData)battleUnitData).HungerValue -= 5;
    }

    public int Id;
    public string Name;
    public string Icon;
    public int Nature;
    public int Type;
    public int Rarity;
    public float Potential;





    /// <summary>
    /// Each stat has a base value copied from data and a "now" value that battle code modifies;
    /// HPMax and MPMax bound HPnow and MPnow.
    /// </summary>
    public float HP;
    public float HPnow;
    public float HPMax;

    public float MP;
    public float MPnow;
    public float MPMax;

    public float AckP;
    public float AckPnow;

    public float DefP;
    public float DefPnow;

    public float AckM;
    public float AckMnow;

    public float DefM;
    public float DefMnow;

    public float HitRate;//命中
    public float HitRatenow;

    public float Avoid;
    public float Avoidnow;

    public float Crit;
    public float Critnow;

    public float MovRange;
    public float MovRangenow;

    public float MovSpeed;
    public float MovSpeednow;

    public float Bction;
    public float Bctionnow;

    public float Str;
    public float Strnow;

    public float Itl;
    public float Itlnow;

    public float Spr;
    public float Sprnow;

    public float Con;
    public float Connow;

    public float Dex;
    public float Dexnow;


    /// <summary>
    /// bactionTimer is declared here; no code shown in this class reads or writes it.
    /// </summary>
    public float bactionTimer;


    
}
