/*
 * Puts a lasting skill effect on a board tile. On Start it registers itself with its tile and
 * spawns the named effect attached to that tile, and SkillEnd destroys that effect and the
 * component. frag and fxName must be set before Start runs.
 */
using UnityEngine;

public class BattleUnitSkillFieldBase : MonoBehaviour {

    public BattleUnitSkillBase skillbase;
    public BattleFieldFrag frag;

    public GameObject fx;
    public string fxName;



    public virtual void Start()
    {
        frag.AddFieldSkill(this);
        fx = AddFx(fxName, frag.gameObject);
    }

    /// <summary>
    /// Returns null when the effect cannot be loaded. Otherwise the instance is put into
    /// PLPTempContainer and every attach child is pointed at attachto.
    /// </summary>
    public virtual GameObject AddFx(string fxname, GameObject attachto)
    {

        GameObject fxtemp = PLPResources.SAOFXObj(fxname);

        if (fxtemp == null)
        {
            return null;
        }
        GameObject temp= Instantiate(fxtemp) as GameObject;
        PLPTempContainer.PutIn(temp);
        temp.SetActive(true);
        BattleSkillFXAttach[] targets = temp.GetComponentsInChildren<BattleSkillFXAttach>(true);
        for (int i = 0; i < targets.Length; i++)
        {
            targets[i].attachUnit = attachto;
        }

        return temp;
    }


    public virtual void SkillEnd()
    {
        if (fx != null)
        {
            Destroy(fx);
        }
        Destroy(this);
    }



}
