/*
 * Holds the list of buffs applied to a unit. Every frame Update drops entries that are null or
 * whose owner is missing or tagged "Dead", calling BufEnd on the latter two first. Adding a buff
 * cancels any buff of the same bufName and then appends the new one. Lookups and removals match on
 * bufName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


#region ▂▂▂ 类 - BattleUnitBuffManager

public class BattleUnitBuffManager : MonoBehaviour
{
    public BattleUnitController battleUnitController;
    public List<BattleUnitBuffBase> unitBuffs = new List<BattleUnitBuffBase>();
    // Use this for initialization
    private void Awake()
    {
        battleUnitController = GetComponent<BattleUnitController>();
    }
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {

        // The index is stepped back after each RemoveAt so the entry that shifts into slot i is
        // still checked.
        for (int i = 0; i < unitBuffs.Count; i++)
        {
            if (unitBuffs[i] == null)
            {
                unitBuffs.RemoveAt(i);
                i--;
                continue;
            }
            if (unitBuffs[i].ownerUnit == null)
            {
                unitBuffs[i].BufEnd();
                unitBuffs.RemoveAt(i);
                i--;
                continue;
            }
            if (unitBuffs[i].ownerUnit.tag == "Dead")
            {
                unitBuffs[i].BufEnd();
                unitBuffs.RemoveAt(i);
                i--;
                continue;
            }
        }
    }

    #region ----- 功能 -----
    public void AddBuff(BattleUnitBuffBase buff)
    {
        AddReplaceBuff(buff);
    }

    /// <summary>
    /// Cancelled entries stay in the list here; the new buff is always appended at the end.
    /// </summary>
    public void AddReplaceBuff(BattleUnitBuffBase buff)
    {
        for (int i = 0; i < unitBuffs.Count; i++)
        {
            if (unitBuffs[i].bufName == buff.bufName)
            {
                unitBuffs[i].BufCancel();
            }
        }
        unitBuffs.Add(buff);
    }


    public void ClearBuff(string buffname)
    {
        for (int i = 0; i < unitBuffs.Count; i++)
        {
            if (unitBuffs[i].bufName == buffname)
            {
                unitBuffs[i].BufCancel();
                unitBuffs.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Returns the first buff with that name, or null if none matches.
    /// </summary>
    public BattleUnitBuffBase GetBuffByName(string bufname)
    {
        for (int i = 0; i < unitBuffs.Count; i++)
        {
            if (unitBuffs[i].bufName == bufname)
            {
                return unitBuffs[i];
            }
        }
        return null;
    }

    public bool HasBuff(string bufname)
    {
        for (int i = 0; i < unitBuffs.Count; i++)
        {
            if (unitBuffs[i].bufName == bufname)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 移除单位buff
    /// </summary>
    /// <param name="bufname"></param>
    public void RemoveUnitBuff(string bufname)
    {
        // Cancels only the first match; the entry is not removed from the list here.
        for (int i = 0; i < unitBuffs.Count; i++)
        {
            if (unitBuffs[i].bufName == bufname)
            {
                unitBuffs[i].BufCancel();
                break;
            }
        }
    }
    /// <summary>
    /// 移除单位全部buff
    /// </summary>
    public void RemoveUnitAllBuff()
    {
    }
    /// <summary>
    /// Buffs with bufType 1 are left alone. Buff_NianYe loses one count and is removed only at
    /// zero, while every other buff is ended and removed.
    /// </summary>
    public void RemoveUnitDeBuff(int num)
    {
        int tem = num;
        if (unitBuffs.Count < 1)
        {
            return;
        }
        for (int i = 0; i < unitBuffs.Count; i++)
        {
            if (unitBuffs[i].bufType == 1)//过滤增益
            {
                continue;
            }
            if (unitBuffs[i].bufName == "Buff_NianYe")
            {
                BattleUnitBuff_NianYe buff = (BattleUnitBuff_NianYe)unitBuffs[i];
                buff.AddCount(-1);
                if (buff.count == 0)
                {
                    unitBuffs.RemoveAt(i);
                    i--;
                }

            }
            else
            {
                unitBuffs[i].BufEnd();
                unitBuffs.RemoveAt(i);
                i--;
            }
        }
    }
    #endregion
}
#endregion </类 - BattleUnitBuffManager>
