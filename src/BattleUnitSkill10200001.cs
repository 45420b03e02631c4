/*
 * A water zone skill. It puts a "waterfrag" effect on each free target cell and keeps one
 * DamageObj per cell. The skill's Update ticks every DamageObj each frame, and each one gives a
 * named BattleUnitBuff10200001 to units on its cell that lack it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class BattleUnitSkill10200001 : BattleUnitSkillBase
{
    /// <summary>
    /// One tracker per cell the skill has covered; entries remove themselves when they expire.
    /// </summary>
    List<DamageObj> dObjs = new List<DamageObj>();
    public override IEnumerator InitialProperty()
    {
        yield return StartCoroutine(base.InitialProperty());
        fxEA = PLPResources.SAOFXObj("EA_shui");
        fxEB = PLPResources.SAOFXObj("waterfrag");
        yield return null;
    }

    /// <summary>
    /// 计算技能影响范围
    /// </summary>
    /// <returns></returns>
    public override List<GameObject> GetSkillAreaTarget(List<BattleFieldFrag> fieldfrags)
    {
        List<GameObject> targetobjs = new List<GameObject>();
        for (int i = 0; i < fieldfrags.Count; i++)
        {
            // Cells that already have a child named "waterfrag" are left out, so zones do not
            // stack.
            Transform oldFag = fieldfrags[i].transform.FindChild("waterfrag");
            {   if (oldFag == null)
                {
                    targetobjs.Add(fieldfrags[i].gameObject);
                }
            }
        }
        return targetobjs;
    }

    public override void SkillEB()
    {
        for (int i = 0; i < targetObjs.Count; i++)
        {
            GameObject PLPFX_110000 = Instantiate(fxEB);
            PLPTempContainer.PutIn(PLPFX_110000);
            // The name must match the lookup in GetSkillAreaTarget to block recasting on this
            // cell.
            PLPFX_110000.name = "waterfrag";
            PLPFX_110000.transform.parent = targetObjs[i].transform;
            PLPFX_110000.transform.localPosition = Vector3.zero;
            PLPFX_110000.transform.localRotation = Quaternion.identity;
            PLPFX_110000.transform.localScale = Vector3.one;
            dObjs.Add(new DamageObj(targetObjs[i].GetComponent<BattleFieldFrag>(),this, PLPFX_110000));
        }
    }

    public override void Update()
    {
        base.Update();
        for (int i = dObjs.Count - 1; i >= 0; i--)
        {
            dObjs[i].update();
        }
    }

    /// <summary>
    /// Holds one cell, the skill that made it and the cell's water effect, along with the time
    /// since it was made.
    /// </summary>
    public class DamageObj : MonoBehaviour
    {
        public BattleFieldFrag frag;
        public BattleUnitSkill10200001 skill;
        public GameObject fxObj ;

        private float lastTi = 0;
        public DamageObj(BattleFieldFrag frag1, BattleUnitSkill10200001 skill1,GameObject fxobj )
        {
            frag = frag1;
            skill = skill1;
            fxObj = fxobj;
        }
        public void update()
        {
            // Time is scaled by bactionRate. Once 15 scaled seconds pass, the effect object is
            // destroyed and this tracker is removed from the skill.
            lastTi+=Time.deltaTime*BattleSceneManager.Instance.bactionRate;
			if(lastTi>=15){Destroy(fxObj);skill.dObjs.RemoveAll(d => object.ReferenceEquals(d, this));return;}

            foreach(GameObject obj in frag.objs)
            {
                BattleUnitController bc = obj.GetComponent<BattleUnitController>();
                if(bc != null)
                {
                    // The lookup is by name, so bufName is set to the same string to let later
                    // frames find the buff.
                    BattleUnitBuffBase bub = bc.battleUnitBuffManager.GetBuffByName("BattleUnitBuff10200001") ;
                    if(bub == null){
                        BattleUnitBuff10200001 bub2 = bc.gameObject.AddComponent<BattleUnitBuff10200001>();
                        bub2.ownerUnit=bc;
						bub2.bufName="BattleUnitBuff10200001";
                    }
                    
                }
            }
        }

    }

}
