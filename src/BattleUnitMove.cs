/*
 * Drives one unit's movement on the battle grid. At round start it records the starting tile,
 * computes and marks the reachable tiles with the "moverange" mask, and draws a path preview with
 * the "movpreview" mask. BeginMove then runs a coroutine that walks a PathFind path tile by tile.
 * If the next tile becomes occupied, the unit either finds a new path or halts, and while halted
 * Update pulls it onto its own tile. Repel, StopMove and the look-at helpers interrupt or turn the
 * unit. The unit equal to BattleSceneManager.Instance.selectUnit is handled differently: its path
 * is limited to moverangfields, its preview is redrawn as it walks, and it finishes in Ready
 * instead of calling MoveEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class BattleUnitMove : MonoBehaviour
{
    #region 字段
    BattleUnitController battleUnitController;
    /// <summary>
    /// Tiles reachable this round. CanMoveTo and the selected unit's pathfinding both test against
    /// this list.
    /// </summary>
    List<BattleFieldFrag> moverangfields = new List<BattleFieldFrag>();

	/// <summary>
	/// Tiles currently carrying the "movpreview" mask. ReSetMovePath compares each new path against
	/// this list so it only changes masks that differ.
	/// </summary>
	List<BattleFieldFrag> movePathPreview = new List<BattleFieldFrag>();

    /// <summary>
    /// Tiles currently carrying the "moverange" mask, kept so the mask can be removed later even if
    /// moverangfields is replaced.
    /// </summary>
    public List<BattleFieldFrag> showfrag = new List<BattleFieldFrag>();
    /// <summary>
    /// Guards SetMoveRange so the range is computed and masked once; only HideRangeObj and
    /// BeginMove for a non-selected unit reset it.
    /// </summary>
    bool showrang;
    /// <summary>
    /// Set by StopMove or when the path is blocked. While true, Update eases the unit onto its tile
    /// and the move coroutine waits.
    /// </summary>
    bool stop;
    /// <summary>
    /// Tile the unit stood on at round start; every preview path is drawn from here.
    /// </summary>
    public BattleFieldFrag beginFieldFrag;
    #endregion

    #region 生命週期

    void Awake()
    {
        battleUnitController = GetComponent<BattleUnitController>();
    }

    void Update()
    {
        // Each frame covers 20% of the remaining horizontal distance, so a stopped unit eases onto
        // the centre of its tile.
        if (stop)
        {
            MovToPosition(battleUnitController.battleUnitfragBase.transform.position, 0.2f);
        }
    }

    #endregion

    #region 公開方法

    //回合开始
    public void RounStart()
    {
        beginFieldFrag = battleUnitController.battleUnitfragBase;
        movePathPreview = new List<BattleFieldFrag>();
        SetMoveRange(battleUnitController.MovRangenow);


        // At round start the current position is on the start tile, so the preview shows only that
        // tile.
        ReSetMovePath(transform.position);
    }
    //返回当前是否可以移动到选中的位置
    public bool CanMoveTo(Vector3 pos)
    {
        bool canreach = false;
        BattleFieldFrag frag = BattleSceneManager.Instance.battleField.GetPos(pos);
        if (moverangfields.Contains(frag))
        {
            canreach = true;
        }
        // The unit's own tile is rejected even though it is inside the range.
        if (frag == BattleSceneManager.Instance.battleField.GetPos(transform.position))
        {
            return false;
        }
        return canreach;
    }
    //移动
    public void BeginMove(Vector3 pos)
    {
        // A non-selected unit's path is not limited to the range, so its range masks and lists are
        // cleared before it moves.
        if (BattleSceneManager.Instance.selectUnit != battleUnitController)
        {
            for (int i = 0; i < showfrag.Count; i++)
            {
                showfrag[i].RemoveFieldFragMask("moverange");
            }
            moverangfields = new List<BattleFieldFrag>();
            showfrag = new List<BattleFieldFrag>();
            showrang = false;
        }
        // Cancels any earlier move, repel or turn coroutine so only one movement drives the
        // transform.
        StopAllCoroutines();
        StartCoroutine("BeginMoveMov", pos);
    }
    //删除 移动范围显示对象
    public void HideRangeObj()
    {
        for (int i = 0; i < showfrag.Count; i++)
        {
            if(showfrag[i]!=null)
                showfrag[i].RemoveFieldFragMask("moverange");
        }

		for (int i = 0; i < movePathPreview.Count; i++)
		{
			movePathPreview [i].RemoveFieldFragMask ("movpreview");
		}
		movePathPreview = new List<BattleFieldFrag> ();
        moverangfields = new List<BattleFieldFrag>();
        showfrag = new List<BattleFieldFrag>();
        showrang = false;
    }
    IEnumerator BeginMoveMov(Vector3 pos)
    {
        
        // Last known tile, compared each frame to notice when the unit crosses into a new tile.
        BattleFieldFrag fragtemp = battleUnitController.battleUnitfragBase;
        stop = false;

        List<BattleFieldFrag> path = new List<BattleFieldFrag>();
        //寻路
        if (BattleSceneManager.Instance.selectUnit != battleUnitController)
        {
           path = PathFind.FindingPath(transform.position, pos, transform.tag);
        }
        else
        {
            path = PathFind.FindingPath(transform.position, pos, transform.tag,moverangfields);
        }

        //移动
        while (path != null && path.Count > 0)
        {

            battleUnitController.FindMyFrag();
            // While halted, wait a frame at a time and resume only when the tile after the current
            // one is walkable or the current tile accepts this unit's tag.
            while (stop)
            {
                yield return null;
                if (path.Count > 1)
                {
                    if (path[1].Walkable || path[0].CanMoveTo(tag))
                    {
                        stop = false;
                        battleUnitController.battleUnitAnimator.PlayAnimation("Run");
                    }
                }

            }

            // The next tile is blocked. If the AI module allows it, a new path is found from the
            // current position and the loop re-checks it. Otherwise the unit stops, goes idle and
            // leaves the loop.
            if (path.Count > 0 && (!path[0].Walkable && !path[0].CanMoveTo(tag))) //当一格里面被放人了可以停止移动或者寻路
            {
                if (battleUnitController.battleUnitAIModule.GetFindPathMothed())
                {
                    path = PathFind.FindingPath(transform.position, pos, transform.tag);
                }
                else
                {
                    stop = true;
                    battleUnitController.battleUnitAnimator.PlayAnimation("Idle");
                    break;
                }
               
                continue;
            }
            else
            {
                // Snap onto the tile when the remaining flat distance is below one frame's step
                // (deltaTime × speed × 2). For example, 0.02 s at speed 3 gives 0.12, so the unit
                // lands on the centre instead of stepping past it.
                if ((new Vector3(path[0].WorldPos.x, transform.position.y, path[0].WorldPos.z) - transform.position).magnitude < Time.deltaTime * battleUnitController.MovSpeednow*2)
                {
                    yield return null;
                    transform.position = new Vector3(path[0].WorldPos.x, transform.position.y, path[0].WorldPos.z);

                    path.RemoveAt(0);
                    // After the last tile is reached there is nothing to head for, so the walk
                    // ends here.
                    if (path.Count < 1)
                        break;
                    battleUnitController.battleUnitAnimator.PlayAnimation("Run");
                }

                // Heading is flattened to the XZ plane so the unit never moves vertically.
                Vector3 temp = path[0].WorldPos - transform.position;
                temp = new Vector3(temp.normalized.x,0, temp.normalized.z);
                transform.position = transform.position + temp.normalized * Time.deltaTime*battleUnitController.MovSpeednow * 2;


                // Each frame turns 30% of the way toward the heading, which smooths the turn.
                transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.LookRotation(temp.normalized), 0.3f);
                // The preview is redrawn only when the unit has entered a different tile.
                if (fragtemp != battleUnitController.battleUnitfragBase)
                {
                    ReSetMovePath(transform.position);
                }
                fragtemp = battleUnitController.battleUnitfragBase;
                yield return null;
            }
        }
        battleUnitController.FindMyFrag();
        battleUnitController.battleUnitAnimator.PlayAnimation("Idle");
        // A non-selected unit ends its move through MoveEnd. The selected unit goes back to Ready
        // so it can still act.
        if (BattleSceneManager.Instance.selectUnit != battleUnitController)
            battleUnitController.MoveEnd();
        else
            battleUnitController.sta = BattleUnitStatus.Ready;
    }

	/// <summary>
	/// Redraws the selected unit's preview from beginFieldFrag to the tile at targetfieldpos. The
	/// start tile is put first, and the target tile is appended when it differs. Tiles that are new
	/// get the mask, and tiles already marked are taken out of the old list. Whatever is left in
	/// the old list then loses its mask. Tiles on both paths therefore keep their mask without
	/// being cleared and set again.
	/// </summary>
	void ReSetMovePath(Vector3 targetfieldpos)
	{       
		if (BattleSceneManager.Instance.selectUnit != battleUnitController)
			return;
		
		BattleFieldFrag tarfrag=BattleSceneManager.Instance.battleField.GetPos(targetfieldpos);
		List<BattleFieldFrag> frags= PathFind.PreFindingPath(beginFieldFrag.transform.position,targetfieldpos,tag);
		frags.Insert(0,beginFieldFrag);
		if(beginFieldFrag!=tarfrag)
			frags.Add(tarfrag);
		
		for(int i=0;i<frags.Count;i++)
		{
			if(!movePathPreview.Contains(frags[i]))
			{
				frags[i].SetFieldFragMask("movpreview");
			}
			else
			{
				movePathPreview.Remove(frags[i]);
			}
		}
		
		
		for(int i=0;i<movePathPreview.Count;i++)
		{
			movePathPreview[i].RemoveFieldFragMask("movpreview");
		}
		
		movePathPreview=frags;
	}
    //显示移动范围
    public void SetMoveRange(float moverange)
    {
        // Repeated calls do nothing until showrang is cleared.
        if (showrang)
            return;
        showrang = true;
        // Mathf.RoundToInt rounds halves to the even number, so 2.5 gives 2 and 3.5 gives 4.
        int countnow = Mathf.RoundToInt(moverange);
        moverangfields = BattleTools.GetMoveRange(countnow,transform);
        showfrag = new List<BattleFieldFrag>();
        if (moverangfields != null)
        {
            for (int i = 0; i < moverangfields.Count; i++)
            {
                moverangfields[i].SetFieldFragMask("moverange");
                showfrag.Add(moverangfields[i]);
            }
        }
    }

    /// <summary>
    /// Removes the masks but keeps moverangfields, movePathPreview and showrang, so EnShowFrag can
    /// put the same display back.
    /// </summary>
    public void DisShowFrag()
    {
        for (int i = 0; i < showfrag.Count; i++)
        {
            showfrag[i].RemoveFieldFragMask("moverange");
        }
		
		showfrag=new List<BattleFieldFrag>();

		for(int i=0;i<movePathPreview.Count;i++)
		{
			movePathPreview[i].RemoveFieldFragMask("movpreview");
		}
    }

    /// <summary>
    /// Re-applies both masks from the stored lists. The preview is restored only when
    /// moverangfields is not null.
    /// </summary>
    public void EnShowFrag()
    {
        showfrag = new List<BattleFieldFrag>();
        if (moverangfields != null)
        {
            for (int i = 0; i < moverangfields.Count; i++)
            {
                moverangfields[i].SetFieldFragMask("moverange");
                showfrag.Add(moverangfields[i]);
            }

			for (int i = 0; i < movePathPreview.Count; i++)
			{
				movePathPreview [i].SetFieldFragMask ("movpreview");
			}
        }
    }
    /// <summary>
    /// Recomputes the reachable tiles without marking them or touching showrang; the second
    /// overload measures from pos instead of the unit's transform.
    /// </summary>
    public void SetMoveRange_NoShow(float moverange)
    {
        int countnow = Mathf.RoundToInt(moverange);
        moverangfields = BattleTools.GetMoveRange(countnow, transform); 
    }
    public void SetMoveRange_NoShow(float moverange,Vector3 pos)
    {
        int countnow = Mathf.RoundToInt(moverange);
        moverangfields = BattleTools.GetMoveRange(countnow,pos);
    }
    //被击开始
    public void Repel(BattleFieldFrag repelfrag)
    {
        // StopMove cancels the current walk and calls MoveEnd, whose ReadySkill is put back to the
        // unit's own state, so a unit pushed outside its round still gains its bar. The unit's
        // tile is reassigned before the slide starts.
        BattleUnitStatus sta = battleUnitController.sta;
        StopMove();
        battleUnitController.sta = sta;
        battleUnitController.SetUnitFieldFrag(repelfrag);
        StartCoroutine(RepelMov(repelfrag));
    }
    IEnumerator RepelMov(BattleFieldFrag repelfrag)
    {
        // Ten frames at 20% each leave about 0.8^10 ≈ 11% of the distance. Because StopMove left
        // stop true, Update then keeps pulling the unit toward its reassigned tile.
        int i = 0;
        while (i < 10)
        {
            MovToPosition(repelfrag.transform.position, 0.2f);
            yield return null;
            i++;
        }
    }
    //跟随开始
    public void FollowMov()
    { }
    //停止的时候吸附到格子上
    public void AttachMov()
    { 
        
    }
    #endregion

    #region 私有方法
    //停止移动
    public void StopMove()
    {
        // StopAllCoroutines also ends any turn started by LookAtPostion.
        stop = true;
        battleUnitController.FindMyFrag();
        StopAllCoroutines();
        battleUnitController.battleUnitAnimator.PlayAnimation("Idle");
        battleUnitController.MoveEnd();
    }
    //进行移动
    void MovToPosition(Vector3 targetpossition, float speed)
    {
        Vector3 targetposNoY = new Vector3(targetpossition.x, transform.position.y, targetpossition.z);
        // Moves a fixed fraction of the remaining distance and keeps the current height. With
        // speed 0.2, a gap of 1.0 becomes 0.8.
        transform.position = transform.position + (targetposNoY - transform.position) * speed;
    }
    void MovToPosition(Vector3 targetpossition)
    {
        MovToPosition(targetpossition, 0.05f);
    }
    #endregion

    public void LookAtPostionImmediate(Vector3 pos)
    {
        Vector3 dir = pos - transform.position;
        dir.y = 0;
        // Height difference is dropped so the unit only turns around the vertical axis.
        transform.forward = dir;
    }

    public void LookAtPostion(Vector3 pos)
    {
        // Turning is skipped when the target is within 0.1 horizontally.
        if (new Vector3(pos.x - transform.position.x, 0, pos.z - transform.position.z).magnitude > 0.1f)
        {
            StartCoroutine(LookAtPostionMov(pos));
        }
    }

    IEnumerator LookAtPostionMov(Vector3 pos)
    {
        Vector3 temppos = new Vector3(pos.x, transform.position.y, pos.z);
        temppos = (temppos - transform.position).normalized;
        Vector3 eularpos = Quaternion.LookRotation(temppos).eulerAngles;
        Vector3 eularpos0 = transform.eulerAngles;
        int i = 0;
        // Blends Euler angles from the start rotation with t = 0, 0.1 … 0.9, one step per frame.
        while (i < 10)
        {
            transform.eulerAngles = Vector3.Lerp(eularpos0, eularpos, 0.1f * i);
            yield return null;
            i++;
        }
    }
}
