/*
 * Guides the player to a fixed point at (43, 0.1, 69). It freezes the explorer, shows a camera
 * there and places a move target whose trigger is set to send "arrive" to this GameObject, then
 * gives control back. When arrive runs, it freezes the unit again, removes the target, sends the
 * player to the city, completes the scenario and removes itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PLPScenarioScript12100046 : PLPScenarioScriptBase
{

    ExplorUnitController unit;				//主角单位
    GameObject movtaget; 					//触发地1
    GameObject cameraf;						//相机

	void Start(){
		unit = ExplorSceneManager.Instance.explorUnit;
		StartCoroutine(TutorialMov());
	}


    IEnumerator TutorialMov() {

        //0.默认角色在说话  角色走路到触发地
		ExplorSceneManager.Instance.SceneEnd = true; //战斗开始退出场景管理器
        yield return null;
        unit.StopMove();
        unit.plpUnitAnimator.PlayIdle();

        cameraf = PLPResources.PLPScenarioObj("camerafllow");
		cameraf.transform.position = new Vector3 (43, 0.1f, 69);
        yield return new WaitForSeconds(1f);

        movtaget = PLPResources.PLPScenarioObj("Guide_MoveTarget");
		movtaget.transform.position = new Vector3 (43, 0.1f, 69);

        ////OnTriggerEnter-->to-end
        FX_Guide_Trigger ss = movtaget.GetComponent<FX_Guide_Trigger>();
        // messageStr must keep matching the public method name arrive below, or arriving at the
        // target does nothing.
        ss.scriptObj = this.gameObject;
        ss.messageStr = "arrive";
        //等待知道脚本发送消息
        yield return new WaitForSeconds(2);
        //销毁
        Destroy(cameraf);
        yield return new WaitForSeconds(0.5f);
        // Clearing SceneEnd hands control back to the explorer so the player can walk to the
        // target.
        ExplorSceneManager.Instance.SceneEnd = false;
        yield return null;
    }

    public void arrive() {
        StartCoroutine(arriveMov());
    }

    IEnumerator arriveMov() {

        ExplorSceneManager.Instance.SceneEnd = true; //战斗开始退出场景管理器
        yield return null;
        unit.StopMove();
        unit.plpUnitAnimator.PlayIdle();

        Destroy(movtaget);
        yield return new WaitForSeconds(0.5f);
        ExplorSceneManager.Instance.GotoCity(null);
		PLPScenarioContainer.Instance.scenarioPlayer.ScenarioComplete(scenarioData);
		Destroy(this);
    }
}
