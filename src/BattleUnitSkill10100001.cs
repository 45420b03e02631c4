/*
 * Turns every tile in the chosen area into a one-shot trap. SkillEB spawns fxEB over each tile
 * with a DamageObj that watches it. On the first frame any object stands there, DamageObj copies
 * the tile's occupants and passes them to EC, which plays fxEC on each one and sends a damage hit
 * through BattleSceneManager. The AI override returns no targets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnitSkill10100001 : BattleUnitSkillBase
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
            // The targets are the tile objects themselves, not the units standing on them.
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
            if (bff == null)
            {
                continue;
            }
            GameObject area = Instantiate(fxEB) as GameObject;
            PLPTempContainer.PutIn(area);
            area.SetActive(true);
            // Keeps the prefab's own height and takes only x and z from the tile.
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
        public BattleUnitSkill10100001 skill;
        void Update()
        {
            // Occupants are not filtered by tag, so anything on the tile is hit. Deactivating the
            // object stops further Update calls, so each trap fires only once.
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
