/*
 * Drops fire traps on randomly chosen tiles of the area. SelectUp confirms only when the area has
 * tiles. SkillEB picks tile indices with BattleTools.GetRandomArray and spawns fxEB with a
 * DamageObj on each chosen tile. Each DamageObj waits for an occupant, passes all occupants to EC
 * for effects and damage, and then goes inactive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnitSkill10100007 : BattleUnitSkillBase
{

    public override IEnumerator InitialProperty()
    {
        yield return StartCoroutine(base.InitialProperty());
        fxEB = PLPResources.SAOFXObj("diyan_EB");
        yield return null;
    }

    public override bool SelectUp()
    {
        // With no tiles in the area, the selection is dropped and false is returned.
        if (areafields.Count > 0)
        {
            confirmSkill(null);
            return true;
        }
        else
        {
            battleUnitController.battleUnitEvent.UnSelectSkill();
            return false;
        }
    }
    public override void SkillEB()
    {
        // Indices are requested in the range 0 to areafields.Count - 1, and each entry of rad
        // names one tile to strike.
        int[] rad = BattleTools.GetRandomArray(4, 0, areafields.Count - 1);
        for (int i = 0; i < rad.Length; i++)
        {
            GameObject area = Instantiate(fxEB) as GameObject;
            PLPTempContainer.PutIn(area);
            area.SetActive(true);
            // x and z come from the chosen tile; y comes from the prefab.
            area.transform.localPosition = new Vector3(areafields[rad[i]].transform.localPosition.x, area.transform.localPosition.y, areafields[rad[i]].transform.localPosition.z);

            DamageObj dot = area.GetComponent<DamageObj>();
            if (dot == null)
            {
                dot = area.AddComponent<DamageObj>();
                dot.frag = areafields[rad[i]];
                dot.skill = this;
            }
        }
    }

    public void EC(DamageObj bullet)
    {
        // The trap object is destroyed one second after it fires.
        Destroy(bullet.gameObject, 1f);
        if (bullet.targetObj == null)
        {
            return;
        }
        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            GameObject effect = Instantiate(fxEC) as GameObject;
            effect.SetActive(true);
            SetAttachUnit(effect, bullet.targetObj[i]);
            BattleSceneManager.HitEvent(BattleUnitDamage(bullet.targetObj[i]));
            Destroy(effect, 2f);

        }
    }
    public class DamageObj : MonoBehaviour
    {
        public List<GameObject> targetObj;
        public BattleFieldFrag frag;
        public BattleUnitSkill10100007 skill;
        void Update()
        {
            // Fires on the first frame anything stands on the tile and hits every occupant.
            // Deactivating stops later Update calls.
            if (frag.objs.Count > 0)
            {
                targetObj = new List<GameObject>();
                targetObj.AddRange(frag.objs);
                skill.EC(this);
                gameObject.SetActive(false);
            }
        }
    }

}
