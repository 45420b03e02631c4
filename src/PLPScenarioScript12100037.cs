/*
 * Runs the first-battle tutorial as one long coroutine that moves on only when the game reaches
 * each expected state. It freezes the explorer unit and points a follow camera at the first enemy.
 * It then starts the scenario that leads into battle, and for each battle step it shows a tip
 * string with an overlay prefab: rearranging units, pressing start, reading the action overlay,
 * moving, skipping, attacking, picking the enemy and capturing it. A parallel coroutine refills
 * the player unit's HP once combat starts. After the capture it grants an item, saves, starts the
 * next scenario and removes itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PLPScenarioScript12100037 : PLPScenarioScriptBase
{
	ExplorUnitController unit;				//主角单位
	GameObject movtaget;					//触发地1
	GameObject cameraf;						//相机
	/// <summary>
	/// TutorialMov reads indexes 1 through 10, so the running scenario's Talk text must split into
	/// at least 11 entries.
	/// </summary>
	public List<string> tips;				//提示信息
	public GameObject mask_auto_quit;		//自动战斗 逃跑 蒙版
	public GameObject mask_captrue;			//捕捉蒙版
	/// <summary>
	/// Started after the enemy preview, with SceneEnd reset to false; TutorialMov then waits for
	/// SceneEnd to become true again, which marks the switch into battle.
	/// </summary>
	public int nextScenarId = 12100038;
	/// <summary>
	/// Started only after the capture finishes and SceneEnd has gone back to false.
	/// </summary>
	public int nextScenarId1 = 12100039;

	void Start(){
		unit = ExplorSceneManager.Instance.explorUnit;
		StartCoroutine(TutorialMov());
		// TutorialMov is started before this assignment, but it first reads tips after several
		// yields, so the list is filled by then.
		tips = PLPTools.str2strlistSenario (PLPScenarioContainer.Instance.runingScenario.Talk);
	}

	
	/// <summary>
	///锁血
	/// </summary>
    BattleUnitController playerunit;
    BattleUnitController enemyunit;

	/// <summary>
	/// Picks the player and enemy units by tag, with a later match overwriting an earlier one. It
	/// then checks every frame and refills the player unit whenever its HP fraction falls below one
	/// half, showing a short dialog. The loop has no exit and ends only when this component is
	/// destroyed. TutorialMov relies on the two fields set here.
	/// </summary>
	IEnumerator PetHPLock() {
        // Any unit not tagged "Player" counts as the enemy in this pass; the next loop then
        // prefers units actually tagged "Enemy".
        for (int i = 0; i < BattleSceneManager.Instance.battleUnits.Count; i++)
        {
            if (BattleSceneManager.Instance.battleUnits[i].tag == "Player")
            {
                playerunit = BattleSceneManager.Instance.battleUnits[i];
            }
            else {
                enemyunit = BattleSceneManager.Instance.battleUnits[i];
            }
        }

		//防止名字相同
        for (int i = 0; i < BattleSceneManager.Instance.battleUnits.Count; i++)
        {
            if (BattleSceneManager.Instance.battleUnits[i].tag == "Enemy")
            {
                enemyunit = BattleSceneManager.Instance.battleUnits[i];
            }
            if (BattleSceneManager.Instance.battleUnits[i].tag == "Player")
            {
                playerunit = BattleSceneManager.Instance.battleUnits[i];
            }
        }
		//临时修改数据是为了显示，必须生成宠物实例对象后修改战斗单元的外显ID才有用，这里顺带复制宠物昵称方便提示
        enemyunit.battleUnitData.ResCap[0] = -100;
        enemyunit.battleUnitData.ResCap[1] = -90;

        while (true)
        {
            if (playerunit.HPnow / playerunit.HPMax < 0.5f)
            {
                PanelCity_NPCDialog.ShowPanel();
                PanelCity_NPCDialog.Instance.InitScenar("小心一点", "诺香", new List<string>(), new List<string>() { "99999999" });
                playerunit.HPnow = playerunit.HPMax;

            }
            yield return null;
        }
    }


    /// <summary>
    /// 讲解战斗按钮的蒙版
    /// </summary>
    void MaskButtons() {
        mask_auto_quit = PLPResources.PLPScenarioObj("FX_Scenario_12100037_butmaskautoquit");
        PLPTools.AttachToCanva(mask_auto_quit);
        mask_captrue = PLPResources.PLPScenarioObj("FX_Scenario_12100037_butmaskcap");
        PLPTools.AttachToCanva(mask_captrue);
    }

	IEnumerator TutorialMov(){
        // Setting SceneEnd to true here holds the explorer scene still while the camera preview
        // plays.
        ExplorSceneManager.Instance.SceneEnd = true; //战斗开始退出场景管理器
        yield return new WaitForSeconds(1f);
        yield return null;
        // The animator speed is reset to 1 before stopping so that the idle pose plays at normal
        // speed.
        unit.plpUnitAnimator.ani.speed = 1;
        unit.StopMove();
        unit.plpUnitAnimator.PlayIdle();

        cameraf = PLPResources.PLPScenarioObj("camerafllow");
        // Requires at least one enemy point with at least one enemy controller; the camera target
        // is placed on that enemy.
        cameraf.transform.position = ExplorSceneManager.Instance.explorEnemyPoints[0].explorEnemyControllers[0].transform.position;

        //先让看一下怪
        yield return new WaitForSeconds(0.5f);
        // The enemy is shown only after the camera has had half a second to move onto it.
        ExplorSceneManager.Instance.explorEnemyPoints[0].explorEnemyControllers[0].gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        Destroy(cameraf);
        yield return null;
		//自动启动并开启战斗
        PLPScenarioContainer.Instance.scenarioPlayer.StoryBegin(PLPScenarioContainer.Instance.GetScenarioDataById(nextScenarId));
        // Cleared right after StoryBegin so the loop below can see it turn true when battle
        // begins.
        ExplorSceneManager.Instance.SceneEnd = false;

        //介绍战斗界面
		Page_ScenarioTip.Show(tips[1]);
        while (!ExplorSceneManager.Instance.SceneEnd)
        {
            yield return null;
        }
        PanelCity_NPCDialog.Instance.ClosePanel();

        //等待战斗界面初始化完毕 要加在进入后的
        while (BattleSceneManager.Instance == null)
        {
            yield return null;
        }
        Page_ScenarioTip.Hide();
        print("1.隐藏开始按钮");
        //隐藏开始按钮
        GameObject buton = BattleUIContoller.instance.panelBattle_StartMenu.transform.FindChild("Camera/button").gameObject;
        buton.SetActive(false);
        yield return new WaitForSeconds(2f);
      
        //提示可以调整站位
        print("2.移动站位判断");
        Page_ScenarioTip.Show(tips[2]);
        GameObject fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100037_scrfinger1");
        PLPTools.AttachToCanva(fxobj);
        // Each pet's starting position is recorded, and the loop ends as soon as any one of them
        // has moved more than 0.5 units from it.
        List<Vector3> postemp = new List<Vector3>();
        for (int i = 0; i < BattleCaptrue.Instance.petObjs.Count; i++)
        {
            postemp.Add(BattleCaptrue.Instance.petObjs[i].transform.position);
        }
        while (true)
        {
            bool ismoved = false;
            for (int i = 0; i < postemp.Count; i++)
            {
                if ((postemp[i] - BattleCaptrue.Instance.petObjs[i].transform.position).magnitude > 0.5f)
                {
                    ismoved = true;
                    break;
                }
            }
            if (ismoved)
            {
                break;
            }
            yield return null;
        }
        Destroy(fxobj);


      
        //提示开始战斗
        print("3.点击开始按钮");
        Page_ScenarioTip.Show(tips[3]);
        fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100037_scrarrow_start2");
        PLPTools.AttachToCanva(fxobj);
        buton.SetActive(true);
        while (true)
        {
            // Both conditions must hold: the start button is gone and the battle has already
            // booked some experience. Both totals are zeroed right after this.
            if (!buton.activeInHierarchy && BattleSceneManager.Instance.totalExp > 0)
            {
                break;
            }
            yield return null;
        }
        Page_ScenarioTip.Hide();
        
        BattleSceneManager.Instance.totalExp = 0;
        BattleSceneManager.Instance.totalGold = 0;
  
        //锁血
        StartCoroutine(PetHPLock());
        //初始隐藏所有按钮显示快进(忽略交互)
        MaskButtons();

        Destroy(fxobj);
        fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100037_actMask3");
        PLPTools.AttachToCanva(fxobj);

        //默认为2倍速，强制恢复-》修改游戏数据代替恢复-》用游戏数据修改初始速度
        BattleSceneManager.Instance.bactionRate = 0;
        if (BattleSceneManager.Instance.autoPlay)
        {
            BattleSceneManager.Instance.AutoPlay();
        }

        Page_ScenarioTip.Show(tips[4]);
        // Every later tip is moved to the same local x of -418 so it stays clear of the overlays.
        Page_ScenarioTip.pageObj.localPosition = new Vector3(-418, 0, 0);

        // Because of this wait, only a mouse release at least one second after the tip appears
        // moves the step on.
        yield return new WaitForSeconds(1);
        while (!Input.GetMouseButtonUp(0))
        {
            yield return null;
        }
        // The "hide" animation gets one second to play before the overlay is destroyed.
        fxobj.GetComponent<Animator>().Play("hide");
        yield return new WaitForSeconds(1);
        Page_ScenarioTip.Hide();
        Destroy(fxobj);

        fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100037_movecontroll4");
        PLPTools.AttachToCanva(fxobj);
        Page_ScenarioTip.Show(tips[5]);
        Page_ScenarioTip.pageObj.localPosition = new Vector3(-418, 0, 0);
        // The step ends once the player unit is at least 0.5 units from where it stood when the
        // tip appeared.
        Vector3 tempos2 = playerunit.transform.position;
        while ((tempos2 - playerunit.transform.position).magnitude < 0.5f)
        {
            yield return null;
        }
        yield return new WaitForSeconds(1);
        Page_ScenarioTip.Hide();
        Destroy(fxobj);

		fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100037_butskip5");
		PLPTools.AttachToCanva(fxobj);
		Page_ScenarioTip.Show(tips[6]);
		Page_ScenarioTip.pageObj.localPosition = new Vector3(-418, 0, 0);
		// The step ends when the acting unit is no longer the player unit, which means the turn
		// has passed.
		while(BattleSceneManager.Instance.actionUnit == playerunit){
			yield return null;
		}
		yield return new WaitForSeconds(1);
		Page_ScenarioTip.Hide();
		Destroy(fxobj);
        //============
        //提示进入攻击范围 敌我位置比较
        while ((playerunit.transform.position - enemyunit.transform.position).magnitude > 1.1f)
        {
            yield return null;
        }

        //轮到玩家选技能
        while (BattleSceneManager.Instance.actionUnit != playerunit)
        {
            yield return null;
        }

        //隐藏攻击蒙版
        fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100037_butattack6");
        PLPTools.AttachToCanva(fxobj);
        Page_ScenarioTip.Show(tips[7]);
        Page_ScenarioTip.pageObj.localPosition = new Vector3(-418, 0, 0);
        // The step ends once the acting unit's first skill component is enabled.
        while (!BattleSceneManager.Instance.actionUnit.battleUnitSkillBases[0].enabled)
        {
            yield return null;
        }
        yield return null;
        Page_ScenarioTip.Hide();
        Destroy(fxobj);

        //提示选敌方
        fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100037_clickenemy7");
		PLPTools.AttachToCanva(fxobj);
        Page_ScenarioTip.Show(tips[8]);
        Page_ScenarioTip.pageObj.localPosition = new Vector3(-418, 0, 0);
		// The arrow sits 100 UI units left of the enemy. The highlight is a 160 by 160 rect
		// centred on it; for example, an enemy at UI (300, -50) gives a rect from (220, -130) to
		// (380, 30).
		Vector3 scrpos = PLPTools.WorldToUIposition(enemyunit.transform.position);
		fxobj.transform.FindChild("arrow").localPosition = scrpos + new Vector3(-100, 0, 0);
		Secnario_UIBonePanel bonepanel = fxobj.GetComponentInChildren<Secnario_UIBonePanel>();
		bonepanel.recIn = new  Rect(new Vector2 (scrpos.x, scrpos.y) - new Vector2(80, 80), new Vector2 (160, 160));
		// The step ends when the acting unit enters the Skilling state, that is, once a target has
		// been picked.
		while(BattleSceneManager.Instance.actionUnit.sta != BattleUnitStatus.Skilling){
			yield return null;
		}
		yield return new WaitForSeconds(1);
		Page_ScenarioTip.Hide();
        Destroy(fxobj);



        // Capture is taught only after the enemy's HP fraction has fallen to 0.4 or lower, and
        // again only on the player unit's turn.
        while (enemyunit.HPnow / enemyunit.HPMax > 0.4f)
        {
            yield return null;

        }


        while (BattleSceneManager.Instance.actionUnit != playerunit)
        {
            yield return null;
        }
		//隐藏捕捉蒙版
		Destroy(mask_captrue);
		fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100037_butcaptrue8");
		PLPTools.AttachToCanva(fxobj);
		Page_ScenarioTip.Show(tips[9]);
		Page_ScenarioTip.pageObj.localPosition = new Vector3(-418, 0, 0);
		// The capture flag is awaited twice: first it must turn true when capture starts, then
		// false when capture ends.
		while (!BattleCaptrue.Instance.capureing)
		{
			yield return null;
		}
		yield return null;
		Page_ScenarioTip.Hide();
		Destroy(fxobj);

		//选阿邦
		fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100037_clickenemy7");
		PLPTools.AttachToCanva(fxobj);
		Page_ScenarioTip.Show(tips[10]);
		Page_ScenarioTip.pageObj.localPosition = new Vector3(-418, 0, 0);
		scrpos = PLPTools.WorldToUIposition(enemyunit.transform.position);
		fxobj.transform.FindChild("arrow").localPosition = scrpos + new Vector3(-100, 0, 0);
		bonepanel = fxobj.GetComponentInChildren<Secnario_UIBonePanel>();
		bonepanel.recIn = new Rect(new Vector2(scrpos.x, scrpos.y) - new Vector2(80, 80), new Vector2(160, 160));
		while (BattleCaptrue.Instance.capureing)
		{
			yield return null;
		}
		// The item is added and the player data saved as soon as capture ends.
		PLPGameContainer.Instance.AddItem(27000000, 1);
		PLPGameContainer.Instance.gameSaveData.SaveData_Player();
		Page_ScenarioTip.Hide();
		Destroy(fxobj);

		//等界面关闭后剧情继续
		while (ExplorSceneManager.Instance.SceneEnd)
		{
			yield return null;
		}
		PLPScenarioContainer.Instance.scenarioPlayer.StoryBegin(PLPScenarioContainer.Instance.GetScenarioDataById(nextScenarId1));
		ExplorSceneManager.Instance.explorEnemyPoints[0].enabled = false;
		// Destroying the component also stops PetHPLock.
		Destroy(this);
    }

}
