/*
 * Owns one enemy spawn point in exploration and keeps it in step with its ExplorEnemyPointEntity,
 * which holds the saved state. EnemyData copies the entity into the point. InitEnemy then spawns
 * the first listed enemy at the saved pose, or, when no IDs remain, plays a death effect on the
 * saved model. Update compares the entity's timeDefeat against ExplorSceneManager's explorTimer.
 * While the delay runs, it turns the living enemy into a dying effect; once ReBornTime has passed,
 * ReBorn spawns a fresh one. SavePos2Entity writes the enemy's pose back to the entity.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExplorEnemyPoint : MonoBehaviour {


    /// <summary>
    /// In InitEnemy, 1 marks a boss point and 2 an elite point; any other value gets a plain enemy.
    /// </summary>
    public int pointtype;

    public int floorId;
    public string thisIndex = string.Empty;
    public List<int> enmeyIDList = new List<int>();

    public float enemyLevelMin;//敌人最小等级

    public float enemyLevelMax;//敌人最大等级

    public List<ExplorEnemyController> explorEnemyControllers = new List<ExplorEnemyController>();//敌人点承载的所有敌人

    public ExplorEnemyPointEntity enemyPointEntity;//敌人点对应持久类型


    /// <summary>
    /// Copied from, and cleared together with, the entity's timeDefeat; -1 means no defeat is
    /// pending.
    /// </summary>
    public float timeDefeat = -1;

    void Start () {

    }

    void Update()
    {
        // Nothing runs until EnemyData has set the entity.
        if(enemyPointEntity == null)
        {
            return;
        }

        if(ExplorSceneManager.Instance != null)
        {
            if (ExplorSceneManager.Instance.SceneEnd)
            {
                return;
            }

            if (enemyPointEntity.timeDefeat > 0)
            {
                // Example: a defeat at explorTimer 100 with a ReBornTime of 30 respawns once
                // explorTimer passes 130.
                if (enemyPointEntity.timeDefeat + PLPUtilityContainer.Instance.GetFloatByName("ReBornTime") < ExplorSceneManager.Instance.explorTimer)
                {
                    ReBorn();
                    timeDefeat = -1;
                    enemyPointEntity.timeDefeat = -1;
                }else if(explorEnemyControllers.Count > 0)
                {
                    if(explorEnemyControllers[0] != null)
                    {
                        // Until then, the first enemy loses its collider, controller, move,
                        // animator, Rigidbody and NavMeshAgent, plays ExplorUnitEffect's death and
                        // is removed from the list. This happens once per frame until the list is
                        // empty.
                        ExplorUnitEffect eue = explorEnemyControllers[0].gameObject.AddComponent<ExplorUnitEffect>();
                        explorEnemyControllers[0].GetComponent<Collider>().enabled = false;
                        explorEnemyControllers[0].enabled = false;
                        Destroy(explorEnemyControllers[0]);
                        Destroy(eue.GetComponent<ExplorEnemyMove>());
                        Destroy(eue.GetComponent<ExplorEnemyAnimator>());
                        Destroy(eue.GetComponent<Rigidbody>());
                        Destroy(eue.GetComponent<NavMeshAgent>());
                        eue.UnitDead();
                        Destroy(eue.gameObject,6f);
                        // Clearing modelName stops a later InitEnemy from playing the death effect
                        // again for this model.
                        enemyPointEntity.modelName = string.Empty;
                    }
                    explorEnemyControllers.RemoveAt(0);
                }
            }
        }

        if (CitySceneManager.Instance != null)
        {

        }

    }

    //初始化敌人
    public void InitEnemy()
    {
        // Needs enemyPointEntity to be set by EnemyData first, because both branches read it.
        explorEnemyControllers = new List<ExplorEnemyController>();

        // Only the first ID is spawned, however many the list holds.
        if (enmeyIDList.Count > 0)
        {
            ExplorEnemyController eec;

            BattleUnitDataEntity bude = PLPVersionContainer.Instance.GetBattleUnitDataEntityById(enmeyIDList[0]);
            GameObject go = PLPResources.PLPGetExplorEnemy(enmeyIDList[0]);
            PLPTools.SetObjLayer(go, "Enemy");
            go.transform.position = transform.position;

            GameObject bg = PLPResources.PLPToolObj("Obj_EnemyLv");
            bg.transform.SetParent(go.transform.FindChild("UI"));
            bg.transform.localPosition = Vector3.zero;
            bg.transform.localScale = Vector3.one;
            // Levels are rounded: a min of 4.6 and a max of 7.2 show as Lv.5-7 after the name.
            bg.transform.FindChild("lv").GetComponent<TextMesh>().text = bude.Name + "Lv." + Mathf.RoundToInt(enemyLevelMin) + "-" + Mathf.RoundToInt(enemyLevelMax);

            // Boss points replace the plain shadow with FX_BossShadow, show only the maximum
            // level, and are scaled 1.5 times further down.
            if(pointtype == 1)
            {
                if (go.transform.FindChild("shadow/plane") != null)
                {
                    go.transform.FindChild("shadow/plane").gameObject.SetActive(false);
                }

                GameObject gm = PLPResources.PLPToolObj("FX_BossShadow");
                gm.transform.parent = go.transform.FindChild("shadow");
                gm.transform.localPosition = new Vector3(0,0.01f,0);
                gm.transform.localScale = Vector3.one * 1.5f;
                gm.transform.localRotation = Quaternion.identity;

                bg.transform.FindChild("lv").GetComponent<TextMesh>().text = string.Empty + enemyLevelMax;
            }else if(pointtype == 2)
            {
                if (go.transform.FindChild("shadow/plane") != null)
                {
                    go.transform.FindChild("shadow/plane").gameObject.SetActive(false);
                }

                GameObject gm = PLPResources.PLPToolObj("FX_EliteShadow");
                gm.transform.parent = go.transform.FindChild("shadow");
                gm.transform.localPosition = new Vector3(0, 0.01f, 0);
                gm.transform.localScale = Vector3.one;
                gm.transform.localRotation = Quaternion.identity;
            }


            // A saved pose overrides the point's own position only when the lists hold all three
            // coordinates and all four quaternion parts.
            if (enemyPointEntity.enemyPos.Count > 2)
            {
                go.transform.position = new Vector3(enemyPointEntity.enemyPos[0], enemyPointEntity.enemyPos[1], enemyPointEntity.enemyPos[2]);
            }
            if (enemyPointEntity.enemyRot.Count > 3)
            {
                go.transform.rotation = new Quaternion(enemyPointEntity.enemyRot[0], enemyPointEntity.enemyRot[1], enemyPointEntity.enemyRot[2], enemyPointEntity.enemyRot[3]);
            }
            eec = go.GetComponent<ExplorEnemyController>();
            if (eec == null)
            {
                eec = go.AddComponent<ExplorEnemyController>();
            }
            eec.pointPos = transform.position;
            eec.Init(PLPVersionContainer.Instance.GetBattleUnitDataById(enmeyIDList[0]));

            // The model ID is recorded so that a later InitEnemy with no IDs left can show this
            // model dying.
            enemyPointEntity.modelName = eec.battleUnitData.ModelId;
            explorEnemyControllers.Add(eec);

            if(pointtype == 1)
            {
                go.transform.localScale = Vector3.one * 1.5f;
            }
        }
        else if(enemyPointEntity.modelName != string.Empty)
        {
            // With no IDs left but a model recorded, that model is spawned at its saved pose only
            // to play ExplorUnitEffect's death, and is destroyed after three seconds.
            GameObject go = PLPResources.PLPGetUnit(enemyPointEntity.modelName);
            if (enemyPointEntity.enemyPos.Count > 2)
            {
                go.transform.position = new Vector3(enemyPointEntity.enemyPos[0], enemyPointEntity.enemyPos[1], enemyPointEntity.enemyPos[2]);
            }
            if (enemyPointEntity.enemyRot.Count > 3)
            {
                go.transform.rotation = new Quaternion(enemyPointEntity.enemyRot[0], enemyPointEntity.enemyRot[1], enemyPointEntity.enemyRot[2], enemyPointEntity.enemyRot[3]);
            }
            ExplorUnitEffect ec = go.AddComponent<ExplorUnitEffect>();
            ec.UnitDead();
            Destroy(go, 3f);
            enemyPointEntity.modelName = string.Empty;
        }
    }

    public void ReBorn()
    {
        // The manager receives the entity first; EnemyData then copies it into this point before
        // InitEnemy spawns from it.
        ExplorSceneManager.Instance.ReBornEnemyPointData(enemyPointEntity);
        EnemyData(enemyPointEntity);
        InitEnemy();

        if (explorEnemyControllers.Count > 0)
        {
            // Stamping bornTimer makes the new enemy ignore contact for its first five seconds.
            explorEnemyControllers[0].bornTimer = ExplorSceneManager.Instance.explorTimer;
            GameObject fx_re = PLPResources.PLPToolObj("fx_reborn");
            fx_re.transform.position = explorEnemyControllers[0].transform.position;
            Destroy(fx_re,2f);
        }
    }

    public void SetEnemyEnable(bool boo)
    {
        for(int i = 0; i < explorEnemyControllers.Count;i++)
        {
            explorEnemyControllers[i].gameObject.SetActive(boo);
        }
    }

    //删除节点所有敌人
    public void DestroyAllEnemy()
    {
        // Replaces the entity's ID list with an empty one, so a later EnemyData and InitEnemy from
        // this entity spawns no enemy.
        enemyPointEntity.enmeyIDList = new List<int>();
        for (int i = 0; i < explorEnemyControllers.Count; i++)
        {
            Destroy(explorEnemyControllers[i].gameObject);
        }
        explorEnemyControllers = new List<ExplorEnemyController>();

    }

    public void EnemyData(ExplorEnemyPointEntity entity)
    {
        pointtype = entity.pointtype;
        floorId = entity.floorId;
        thisIndex = entity.thisIndex;
        // The ID list is shared by reference between the point and the entity, not copied.
        enmeyIDList = entity.enmeyIDList;
        enemyLevelMin = entity.enemyLevelMin;
        enemyLevelMax = entity.enemyLevelMax;
        timeDefeat = entity.timeDefeat;
        enemyPointEntity = entity;
    }

    public void SavePos2Entity()
    {
        if (enemyPointEntity == null)
        {
            return;
        }

        if (explorEnemyControllers.Count > 0)
        {
            if (explorEnemyControllers[0] != null)
            {
                // Saved in x, y, z order for position and x, y, z, w for rotation, which is the
                // order InitEnemy reads back.
                enemyPointEntity.enemyPos = new List<float>() { explorEnemyControllers[0].transform.position.x, explorEnemyControllers[0].transform.position.y, explorEnemyControllers[0].transform.position.z };
                enemyPointEntity.enemyRot = new List<float>() { explorEnemyControllers[0].transform.rotation.x, explorEnemyControllers[0].transform.rotation.y, explorEnemyControllers[0].transform.rotation.z, explorEnemyControllers[0].transform.rotation.w };
            }
        }
    }
}
