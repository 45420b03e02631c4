/*
 * Holds one exploration enemy's stats and starts a battle when the player's unit touches it. Awake
 * makes sure the move, animator and body-part components and a capsule collider exist. Init then
 * copies stats from a BattleUnitData and scales them by the current weather. OnCollisionEnter
 * reads the shared explorTimer on ExplorSceneManager and ignores contact for five seconds after
 * bornTimer, or while UI is open. Otherwise it records this enemy on the manager and then calls
 * ComeToFight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExplorEnemyController : MonoBehaviour
{

    public ExplorEnemyMove explorEnemyMove;
    public ExplorEnemyAnimator explorEnemyAnimator;
    public BattleUnitBodyPart battleUnitBodyPart;
    /// <summary>
    /// Spawn point set by ExplorEnemyPoint; ExplorEnemyMove measures both the pursuit limit and the
    /// patrol targets from it.
    /// </summary>
    public Vector3 pointPos;
    public NavMeshAgent navMeshAgent;

    public int Id;
    public string Name;
    public int Nature;
    public float Alert;
    public float MovSpeed;
    public float ColliderRadius;
    private CapsuleCollider createdCollider;
    public BattleUnitData battleUnitData;
    /// <summary>
    /// Time on explorTimer when this enemy spawned. With the default of -5, contact counts once
    /// explorTimer reaches 0.
    /// </summary>
    public float bornTimer = -5;

    void Awake()
    {

        explorEnemyMove = GetComponent<ExplorEnemyMove>();
        if (explorEnemyMove == null)
        {
            explorEnemyMove = gameObject.AddComponent<ExplorEnemyMove>();
        }
        explorEnemyAnimator = GetComponent<ExplorEnemyAnimator>();
        if (explorEnemyAnimator == null)
        {
            explorEnemyAnimator = gameObject.AddComponent<ExplorEnemyAnimator>();
        }
        battleUnitBodyPart = GetComponent<BattleUnitBodyPart>();
        if (battleUnitBodyPart == null)
        {
            battleUnitBodyPart = gameObject.AddComponent<BattleUnitBodyPart>();
        }

        // The capsule is built only when none exists, so a collider already on the prefab keeps
        // its own settings.
        CapsuleCollider cf = gameObject.GetComponent<CapsuleCollider>();
        if (cf == null)
        {
            cf = createdCollider = gameObject.AddComponent<CapsuleCollider>();
            cf.center = new Vector3(0, 0.8f, 0);
            cf.radius = ColliderRadius;
            cf.height = 1.6f;
        }
    }

    public void Init(BattleUnitData data)
    {
        if (data != null)
        {
            battleUnitData = data;
            Id = battleUnitData.Id;
            Name = battleUnitData.Name;
            Nature = battleUnitData.Nature;
            Alert = battleUnitData.Alert;
            MovSpeed = battleUnitData.MovSpeed;
            ColliderRadius = battleUnitData.ColliderRadius;
            if (createdCollider != null)
            {
                createdCollider.radius = ColliderRadius;
            }

            // Speed is multiplied by one plus ExplorMovSpeedAdd: for a value of 0.2, a MovSpeed of
            // 3 becomes 3.6.
            if (PLPTools.IsAddMovSpeedByWeather(Nature, ExplorSceneManager.Instance.currWeatherData))
            {
                MovSpeed *= (PLPUtilityContainer.Instance.GetFloatByName("ExplorMovSpeedAdd") + 1);
            }

            // Only the weather with this Id widens the alert range, by one plus ExplorAlertAdd, in
            // the same way as speed.
            if (ExplorSceneManager.Instance.currWeatherData != null && ExplorSceneManager.Instance.currWeatherData.Id == 36000005)
            {
                Alert *= (PLPUtilityContainer.Instance.GetFloatByName("ExplorAlertAdd") + 1);
            }
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision other)
    {
        if(ExplorSceneManager.Instance.explorTimer < bornTimer + 5)
        {
            return;
        }
        
        if (ExplorUIController.Instance.IsOpenUI)
        {
            return;
        }
        // Only the player's unit triggers a fight, and not while its iswudi flag is set. The enemy
        // is recorded before ComeToFight so the manager knows which one was hit.
        if (other.gameObject == ExplorSceneManager.Instance.explorUnit.gameObject && !ExplorSceneManager.Instance.explorUnit.iswudi)
        {
            ExplorSceneManager.Instance.SetCurrExplorEnemyPoint(this);

            ExplorSceneManager.Instance.ComeToFight();
        }
    }

    void SetNavMesh(bool boo)
    {
        StartCoroutine("SetNavMeshMov", boo);
    }

    IEnumerator SetNavMeshMov(bool boo)
    {
        yield return new WaitForSeconds(2);
        navMeshAgent.enabled = boo;
    }
}
