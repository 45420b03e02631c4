/*
 * Drives an exploration enemy with a small state machine over its Rigidbody. Each frame, Update
 * halts the enemy while the scene has ended, while UI is open, or within three seconds of leaving
 * battle. Otherwise it runs the current state, then picks the next one from the distances to the
 * spawn point and to the player. Movement is done by the MoveToPos coroutine, which sets
 * horizontal velocity toward a target. It ends on arrival, on StopMove's stopTrigger, or when the
 * body stays stuck. Move restarts it, so only one runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplorEnemyMove : MonoBehaviour {

    public ExplorEnemyController explorEnemyController;
    public Vector3 targetPos;
    /// <summary>
    /// Seconds spent idle in wait. The random start value set in Start staggers when enemies set
    /// off on patrol.
    /// </summary>
    public float WaitTi = 0;

    private bool isTarget;

    public ExplorEnemyMoveState state = ExplorEnemyMoveState.wait;

    public enum ExplorEnemyMoveState
    {
        wait,//待机
        target,//索敌
        overradius,//超过范围
        fight,//战斗
    }

    /// <summary>
    /// Set by StopMove and read by MoveToPos, which leaves its loop on its next pass and then
    /// clears the flag.
    /// </summary>
    private bool stopTrigger;

    public Rigidbody rig;

    void Awake()
    {
        explorEnemyController = GetComponent<ExplorEnemyController>();
    }

    // Use this for initialization
    void Start () {

        rig = gameObject.GetComponent<Rigidbody>();
        if (rig == null)
        {
            rig = gameObject.AddComponent<Rigidbody>();
        }
        rig.isKinematic = false;
        // Rotation is frozen because MoveToPos turns the enemy itself through localRotation.
        rig.constraints = RigidbodyConstraints.FreezeRotation;
        WaitTi = Random.Range(0f, 3f);
    }
	
	// Update is called once per frame
	void Update () {
        
        if(ExplorSceneManager.Instance.SceneEnd || ExplorUIController.Instance.IsOpenUI || ExplorSceneManager.Instance.outBattleTimer + 3 > ExplorSceneManager.Instance.explorTimer)
        {
            StopMove();
            return;
        }
        
        // The state runs before the transitions below, so a state chosen this frame only takes
        // effect next frame.
        MoveByState(state);

        // While the player's iswudi flag is set, the enemy keeps its current state and no new one
        // is chosen.
        if(ExplorSceneManager.Instance.explorUnit.iswudi)
        {
            return;
        }

        // Straying past PursuitDistance from the spawn point forces a return. Because overradius
        // outranks target, the enemy ignores the player until it is back in wait.
        if ((transform.position - explorEnemyController.pointPos).magnitude > PLPUtilityContainer.Instance.GetIntByName("PursuitDistance"))
        {
            state = ExplorEnemyMoveState.overradius;
        }

        //索敌范围
        if ((ExplorSceneManager.Instance.explorUnit.transform.position - transform.position).magnitude < explorEnemyController.Alert && state != ExplorEnemyMoveState.overradius)
        {
            state = ExplorEnemyMoveState.target;
        }

        // Only a chasing enemy falls back to wait when the player leaves Alert range; patrol and
        // return are left alone.
        if ((ExplorSceneManager.Instance.explorUnit.transform.position - transform.position).magnitude > explorEnemyController.Alert && state == ExplorEnemyMoveState.target)
        {
            state = ExplorEnemyMoveState.wait;
            StopMove();
        }
    }

    void Move(Vector3 targetpos)
    {
        // Stops any running MoveToPos so that at most one coroutine writes velocity. In the target
        // and overradius states this restarts the coroutine every frame.
        StopAllCoroutines();
        StartCoroutine(MoveToPos(targetpos));
        explorEnemyController.explorEnemyAnimator.PlayRun();
    }

    IEnumerator MoveToPos(Vector3 targetpos)
    {
        Vector3 tempos = transform.position;
        stopTrigger = false;
        int movti = 0;
        while (true)
        {
            if (stopTrigger)
            {
                break;
            }
            Vector3 movdir = targetpos - transform.position;
            movdir.y = 0;

            if (movdir.magnitude < 0.1f)
            {
                break;
            }
            // Keeps the current vertical velocity so gravity still acts; only x and z are
            // replaced.
            Vector3 movSpeed = new Vector3(movdir.normalized.x * explorEnemyController.MovSpeed, rig.velocity.y, movdir.normalized.z * explorEnemyController.MovSpeed);
            rig.velocity = movSpeed;
            transform.localRotation = Quaternion.LookRotation(new Vector3(movSpeed.x, 0, movSpeed.z));            
            explorEnemyController.explorEnemyAnimator.PlayRun();
            yield return null;

            // Counts frames in a row where the body moved less than 0.001. After more than 10 such
            // frames, StopMove ends the loop, so a blocked enemy does not keep running in place.
            float dit = (tempos - transform.position).magnitude;
            if (dit < 0.001f)
            {
                movti++;
                if (movti > 10)
                {
                    StopMove();
                }
            }
            else
            {
                movti = 0;
            }
            tempos = transform.position;
        }
        stopTrigger = false;
    }

    public void StopMove()
    {
        stopTrigger = true;
        rig.velocity = new Vector3(0, rig.velocity.y, 0);
        explorEnemyController.explorEnemyAnimator.PlayIdle();
    }

    Vector3 RandomPos(Vector3 point)
    {
        // Picks a point up to PatrolRadius away on x and z, at the spawn point's height: with a
        // radius of 4, x and z each vary by up to 4.
        float range = PLPUtilityContainer.Instance.GetIntByName("PatrolRadius");

        return new Vector3(point.x + Random.Range(-range, range), point.y, point.z + Random.Range(-range, range));
    }

    public void SetFight(bool boo)
    {

    }

    void MoveByState(ExplorEnemyMoveState state)
    {
        switch (state)
        {
            case ExplorEnemyMoveState.wait:
                StateWait();
                break;
            case ExplorEnemyMoveState.target:
                StateTarget(ExplorSceneManager.Instance.explorUnit.transform.position);
                break;

            case ExplorEnemyMoveState.overradius:
                StateOverRadius(explorEnemyController.pointPos);
                break;

            case ExplorEnemyMoveState.fight:
                StateFight();
                break;
        }
    }

    void StateWait()
    {
        // Reaching within 0.5 of the patrol point stops the run. After more than six seconds of
        // waiting, a new patrol point is chosen.
        if ((transform.position - targetPos).magnitude < 0.5f)
        {
            StopMove();
        }
        WaitTi += Time.deltaTime;
        if (WaitTi > 6)
        {
            targetPos = RandomPos(explorEnemyController.pointPos);
            Move(targetPos);
            WaitTi = 0;
        }
    }

    void StateTarget(Vector3 target)
    {
        targetPos = target;
        Move(targetPos);
    }

    void StateOverRadius(Vector3 target)
    {
        // targetPos still holds the spawn point set on the last frame, so coming within 0.5 of it
        // ends the return and goes back to wait.
        if ((transform.position - targetPos).magnitude < 0.5f)
        {
            StopMove();
            state = ExplorEnemyMoveState.wait;
        }
        targetPos = target;
        Move(targetPos);
    }

    void StateFight()
    {
        StopMove();
    }

}
