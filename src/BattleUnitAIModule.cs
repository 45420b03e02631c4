/*
 * Runs one AI-controlled turn for the unit on this object. For player-tagged units, a low mood can
 * first skip the turn or make the unit flee. Otherwise it finds the nearest enemy and, if that
 * enemy is in range, attacks from where the unit stands or moves to a fragment from which a skill
 * can reach. Failing that, it walks along a found path toward the enemy. After moving, it waits
 * for the move to finish and hands over to AIInStaReaySkill, which uses a skill or ends the turn.
 * Every entry point calls StopAllCoroutines first, so only one AI routine runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

#region ▂▂▂ 类 - BattleUnitAIModule
public class BattleUnitAIModule : MonoBehaviour
{
    public BattleUnitController battleUnitController;
    /// <summary>
    /// Set by FindTarget at the start of each planned turn, and read afterwards by
    /// ReSortCanMoveRoad and MeetTarget.
    /// </summary>
    public BattleUnitController tagetUnitAI;
    /// <summary>
    /// 战斗哲学type
    /// </summary>
    public int AImeetType;
    /// <summary>
    /// Range, measured as Manhattan distance on x and z, within which the unit acts on its target;
    /// beyond it the turn goes straight to SkipRound.
    /// </summary>
    public float seachRange = 20;

    public void Awake()
    {
        battleUnitController = GetComponent<BattleUnitController>();
    }
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Restarts planning without resetting the movement origin, so it reuses whatever
    /// beginFieldFrag already holds.
    /// </summary>
    public void Turn2AI()
    {
        StopAllCoroutines();
        StartCoroutine("AIInStaReadyMov");
    }

    #region ----- AI -----
    public void AIInStaReady()
    { 
        StopAllCoroutines();
        // Pins the movement origin to the unit's current fragment before planning begins.
        battleUnitController.battleUnitMove.beginFieldFrag = battleUnitController.battleUnitfragBase;
        StartCoroutine("AIInStaReadyMov");
    }

    IEnumerator AIInStaReadyMov()
    {
        // Only the player's own units (the Player layer; a charmed enemy wears only the tag) are
        // subject to the mood checks.
        if (battleUnitController.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            int moodV = PLPGameContainer.Instance.plpPlayerData.GetBattlePLPPetDataById(battleUnitController.Id).MoodValue;
            if (moodV < 30)
            {
                // Example: with moodV 20 the formula gives 30 − 0.2 + 0.1 = 29.9, so Min returns
                // 0.3. Any mood below 30 therefore gives a 30% chance to skip the round.
                float mov = Mathf.Min(0.3f, 30 - moodV * 0.01f + 0.1f);
                if (UnityEngine.Random.Range(0f, 1f) < mov)
                {
                    battleUnitController.battleUnitEvent.SkipRound();
                    yield break;
                }
            }
            // This check is reached only if the skip roll failed. For moodV below 5 the formula
            // exceeds 5, so the flee chance is 0.05, which makes the overall flee chance 0.7 ×
            // 0.05 = 3.5%.
            if (moodV < 5)
            {
                float mov = Mathf.Min(0.05f, 5 - moodV * 0.01f + 0.1f);
                if (UnityEngine.Random.Range(0f, 1f) < mov)
                {
                    battleUnitController.battleUnitEvent.UnitFlee();
                    yield break;
                }
            }
        }

        //寻找目标
        tagetUnitAI = FindTarget();

        BattleFieldFrag beginflag = battleUnitController.battleUnitMove.beginFieldFrag;
        List<BattleFieldFrag> roads = new List<BattleFieldFrag>();
        List<int> canuseskill = new List<int>();


        // With no enemy found, the turn is skipped after a 0.5 s pause.
        if (tagetUnitAI == null)
        {
            StartCoroutine(NoTargetAutoRound());
            yield break;
        }

        // Example: a target at (3, 0, 4) seen from a fragment at (0, 0, 0) is 3 + 4 = 7 away,
        // which is within the default range of 20.
        if (Mathf.Abs(tagetUnitAI.transform.position.x - beginflag.transform.position.x) + Mathf.Abs(tagetUnitAI.transform.position.z - beginflag.transform.position.z) <= seachRange)
        {
            // With AImeetType 0 the unit first tries to strike from where it stands, picking
            // uniformly among the usable skills.
            if (AImeetType == 0)
            {

                //是否出击
                canuseskill = CanUseSkillNow(beginflag);
                if (canuseskill.Count > 0)
                {
                    AISkill(canuseskill[UnityEngine.Random.Range(0, canuseskill.Count)]);
                    yield break;
                }
            }


            //寻路
            roads = ReSortCanMoveRoad(BattleTools.GetMoveRange(battleUnitController.MovRangenow, beginflag.transform.position));
            for (int i = 0; i < roads.Count; i++)
            {
                canuseskill = CanUseSkillNow(roads[i]);
                if (canuseskill.Count > 0)
                {
                    //寻路结束
                    battleUnitController.battleUnitMove.SetMoveRange_NoShow(battleUnitController.MovRangenow, beginflag.transform.position);
                    battleUnitController.battleUnitEvent.MoveStart(roads[i].transform.position);
                    break;
                }
            }

            if (canuseskill.Count == 0)
            {
                // Fallback: no reachable fragment allows a skill, so the unit follows a found path
                // toward the target, limited by its move range.
                roads = PathFind.PreFindingPath(beginflag.transform.position, tagetUnitAI.transform.position, transform.tag);

                battleUnitController.battleUnitMove.SetMoveRange_NoShow(battleUnitController.MovRangenow, beginflag.transform.position);

                if (roads.Count > 1)
                    battleUnitController.battleUnitEvent.MoveStart(roads[Mathf.Min(roads.Count - 1, ((int)battleUnitController.MovRangenow) - 1)].transform.position);
                yield return null;
            }
            // Waits for MoveStart to take the unit out of ReadyMove before it tries a skill.
            while (battleUnitController.sta == BattleUnitStatus.ReadyMove)
            {
                yield return null;
            }
            yield return null;
            //释放技能或者结束回合
            AIInStaReaySkill();
        }

        //选择技能
        //释放技能
        //结束回合
        yield return null;
        battleUnitController.battleUnitEvent.SkipRound();
    }

    /// <summary>
    /// Insertion sort of reachable fragments by straight-line distance to the target's fragment:
    /// nearest first for AImeetType 0, farthest first for 1. Example for type 0 with distances [5,
    /// 3, 7]: 3 is not farther than 5, so it goes to the front, giving [3, 5]; 7 is farther than 5,
    /// so it goes after it, giving [3, 5, 7].
    /// </summary>
    List<BattleFieldFrag> ReSortCanMoveRoad(List<BattleFieldFrag> canmovefrag)
    {
        if (canmovefrag.Count < 2)
        {
            return canmovefrag;
        }
        List<BattleFieldFrag> roadsnew = new List<BattleFieldFrag>();
        roadsnew.Add(canmovefrag[0]);
        int meetType = AImeetType;
        if (tagetUnitAI != null)
        {
            for (int i = 1; i < canmovefrag.Count; i++)
            {
                bool befree = false;
                for (int j = roadsnew.Count - 1; j >= 0; j--)
                {
                    switch (meetType)
                    {
                        case 0:
                            if (Vector3.Distance(roadsnew[j].transform.position, tagetUnitAI.battleUnitfragBase.transform.position) < Vector3.Distance(canmovefrag[i].transform.position, tagetUnitAI.battleUnitfragBase.transform.position))
                            {
                                roadsnew.Insert(j + 1, canmovefrag[i]);
                                befree = true;
                            }
                            break;
                        case 1:
                            if (Vector3.Distance(roadsnew[j].transform.position, tagetUnitAI.battleUnitfragBase.transform.position) > Vector3.Distance(canmovefrag[i].transform.position, tagetUnitAI.battleUnitfragBase.transform.position))
                            {
                                roadsnew.Insert(j + 1, canmovefrag[i]);
                                befree = true;
                            }
                            break;
                    }
                    if (befree)
                    {
                        break;
                    }
                }
                if (!befree)
                {
                    // No kept entry qualified, so the candidate goes to the front. With an
                    // AImeetType other than 0 or 1 this happens every time, and the input comes
                    // out reversed.
                    roadsnew.Insert(0, canmovefrag[i]);
                }
            }
        }
        return roadsnew;
    }

    IEnumerator NoTargetAutoRound()
    {
        yield return new WaitForSeconds(0.5f);
        battleUnitController.battleUnitEvent.SkipRound();
    }

    /// <summary>
    /// Chooses a random skill that has a target from the unit's current fragment, or ends the round
    /// if none qualifies.
    /// </summary>
    public void AIInStaReaySkill()
    {
        StopAllCoroutines();
        StartCoroutine("AIInStaReaySkillMov");
    }

    IEnumerator AIInStaReaySkillMov()
    {
        List<int> canuseskillnow = CanUseSkillNow(battleUnitController.battleUnitfragBase);
        if (canuseskillnow.Count > 0)
        {
            AISkill(canuseskillnow[UnityEngine.Random.Range(0, canuseskillnow.Count)]);
        }
        else
        {
            battleUnitController.battleUnitEvent.SkipRound();
            yield break;
        }
        yield return null;
    }

    /// <summary>
    /// The chosen index is stored on the controller before UseSkill runs.
    /// </summary>
    public void AISkill(int skillindex)
    {
        battleUnitController.selectSkillIndex = skillindex;
        battleUnitController.battleUnitEvent.UseSkill();
    }

    #endregion
    #region ----- 基础方法 -----
    public bool GetFindPathMothed()
    {
        return true;
    }

    /// <summary>
    /// Meets the target.
    /// 判断是否接触到目标
    /// </summary>
    public bool MeetTarget()
    {
        // True when the target's GameObject sits on one of the fragments around the unit's own
        // fragment.
        if (tagetUnitAI != null)
        {
            List<BattleFieldFrag> frags = BattleTools.GetAroundFieldFrags(battleUnitController.battleUnitfragBase);
            for (int i = 0; i < frags.Count; i++)
            {
                foreach (GameObject each in frags[i].objs)
                {
                    if (each == tagetUnitAI.gameObject)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Determines whether this instance can use skill now.
    /// 判断是否可以使用技能
    /// </summary>
    /// <returns>The indices of the skills that can be used now.</returns>
    public List<int> CanUseSkillNow(BattleFieldFrag nowfrag)
    {
        // Collects the indices of selectable skills that find at least one target from `nowfrag`;
        // an empty list means no skill can be used there.
        List<int> tempindex = new List<int>();
        for (int i = 0; i < battleUnitController.battleUnitSkillBases.Length; i++)
        {
            if (!(battleUnitController.battleUnitSkillBases[i].CanSelect()))
            {
                continue;
            }
            List<GameObject> tempgoals = battleUnitController.battleUnitSkillBases[i].GetSkillAreaTarget_AI(nowfrag);

            if (tempgoals.Count > 0)
            {
                tempindex.Add(i);
            }
        }

        return tempindex;
    }

    /// <summary>
    /// Union over several fragments: each usable skill index appears once, in the order it is first
    /// found.
    /// </summary>
    public List<int> CanUseSkillNow(List<BattleFieldFrag> nowfrags)
    {

        List<int> tempindex = new List<int>();

        foreach (BattleFieldFrag eachfrag in nowfrags)
        {
            for (int i = 0; i < battleUnitController.battleUnitSkillBases.Length; i++)
            {
                if (!(battleUnitController.battleUnitSkillBases[i].CanSelect()))
                {
                    continue;
                }
                List<GameObject> tempgoals = battleUnitController.battleUnitSkillBases[i].GetSkillAreaTarget_AI(eachfrag);

                if (tempgoals.Count > 0)
                {
                    if (!tempindex.Contains(i))
                        tempindex.Add(i);
                }
            }
        }

        return tempindex;
    }

    /// <summary>
    /// 最近目标
    /// </summary>
    /// <returns>The target.</returns>
    public BattleUnitController FindTarget()
    {
        // Picks the nearest unit carrying the enemy tag for this unit's own tag.
        return BattleTools.GetNearestUnitByTag(gameObject, BattleTools.GetEnemyTag(transform.tag), battleUnitController);
    }
    #endregion

    #region ----- 外部接口 -----
    /// <summary>
    /// Stops any AI routine in progress without ending the round.
    /// </summary>
    public void BreakAI()
    {
        StopAllCoroutines();
    }
    #endregion
}
#endregion </类 - BattleUnitAIModule>
