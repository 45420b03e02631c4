/*
 * Places a one-shot fire trap on every tile of the chosen area. SkillEB spawns fxEB over each tile
 * with a DamageObj that checks it every frame. When anything stands there, DamageObj copies the
 * occupants and calls EC, which shows fxEC and sends a hit for each through BattleSceneManager,
 * and then the DamageObj goes inactive. The AI override returns an empty list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class BattleUnitSkill10100006 : BattleUnitSkillBase
{

    public override IEnumerator InitialProperty()
    {
        // Base setup is awaited, so its EB_empty does not overwrite the trap's fxEB.
        yield return StartCoroutine(base.InitialProperty());
        fxEB = PLPResources.SAOFXObj("diyan_EB");
        yield return null;
    }

    public override List<GameObject> GetSkillAreaTarget(List<BattleFieldFrag> fieldfrags)
    {
        List<GameObject> gos = new List<GameObject>();
        for (int i = 0; i < fieldfrags.Count; i++)
        {
            // Here the targets are the area's tile objects, not the units standing on them.
            gos.Add(fieldfrags[i].gameObject);


        }
        return gos;
    }

    public override List<GameObject> GetSkillAreaTarget_AI(BattleFieldFrag previewfrag)
    {
        List<GameObject> objs = new List<GameObject>();

        return objs;
    }
    public override void SkillEB()
    {
        foreach (BattleFieldFrag bff in areafields)
        {
            // Null entries in areafields are skipped.
            if (bff == null)
            {
                continue;
            }
            GameObject area = Instantiate(fxEB) as GameObject;
            PLPTempContainer.PutIn(area);
            area.SetActive(true);
            // Only x and z follow the tile; y stays at the prefab's own value.
            area.transform.localPosition = new Vector3(bff.transform.localPosition.x, area.transform.localPosition.y, bff.transform.localPosition.z);

            DamageObj dot = area.GetComponent<DamageObj>();
            if (dot == null)
            {
                dot = area.AddComponent<DamageObj>();
                dot.frag = bff;
                dot.skill = this;
            }

        }
    }

    public void EC(DamageObj bullet)
    {
        // The trap object is destroyed a second after it fires.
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
        public BattleUnitSkill10100006 skill;
        void Update()
        {
            // Any occupant sets it off, whatever its tag. Going inactive stops Update, so the trap
            // fires only once.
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
