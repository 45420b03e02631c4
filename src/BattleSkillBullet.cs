/*
 * Flies a skill projectile toward a body part of its first target, one fixed step per frame. On
 * arrival it hands itself to its skill's SkillEC, which damages every object in its target list,
 * and then it deactivates.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleSkillBullet : MonoBehaviour
{
    public float moveSpeed;
    public GameObject bulletOwner;
    public List<GameObject> targetObj;
    public Transform targetPart;
    public BattleUnitSkillBase battleUnitSkillBase;
    public BattleUnitBodyPartType bodyPartType = BattleUnitBodyPartType.Body;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// targetobj must hold at least one object. The aim point is the first target's body part of
    /// the given type, or its transform when it has no BattleUnitBodyPart.
    /// </summary>
    public void Initialize(GameObject bulletowner, List<GameObject> targetobj, BattleUnitBodyPartType bodyparttype, BattleUnitSkillBase battleunitSkillBase)
    {
        bulletOwner = bulletowner;
        targetObj = targetobj;
        bodyPartType = bodyparttype;
        battleUnitSkillBase = battleunitSkillBase;
        //GetComponent方式从父物体遍历变为个性化子物体自判
        BattleUnitBodyPart tempunitbodypart = targetObj[0].GetComponent<BattleUnitBodyPart>();
        if (tempunitbodypart == null)
        {
            targetPart = targetObj[0].transform;
        }
        else
        {
            targetPart = tempunitbodypart.GetPartByType(bodyparttype);

        }
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 towardsec = targetPart.position - transform.position;
        transform.forward = towardsec.normalized;
        // The step is not scaled by frame time. Arrival is when the remaining distance is under
        // one step: speed 0.5 at distance 0.3 hits. Deactivating stops Update, so SkillEC runs
        // once per bullet.
        if (towardsec.magnitude < moveSpeed)
        {

            battleUnitSkillBase.SkillEC(this);
            this.gameObject.SetActive(false);




        }
        else
        {
            transform.position = transform.position + towardsec.normalized * moveSpeed;
        }
    }

}
