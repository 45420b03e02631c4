// Issue 7: the battle, reached from the city's scenario battle (script 12100713).
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
    [Fact]
    public void Explore()
    {
        Game.Boot();
        GameObject ground = new GameObject("ground");
        ground.layer = LayerMask.NameToLayer("Terrain");
        CitySceneManager.Instance.unit.ChangLandObj(ground.AddComponent<PLPFieldFrag>().gameObject);
        var sc = PLPScenarioContainer.Instance;
        sc.ScenarioStart(sc.GetScenarioDataById(12100713));
        Game.Wait(1);
        PanelCity_NPCDialog.Instance.Hide();
        Game.Wait(3);
        System.Console.WriteLine(Engine.Dump(null));
        Game.Play("mouse Sproutling", "press", "mouse battleSceneContainer/BattleScene/BattleField/field1_3", "frames 5", "release");
        Game.Play("mouse BattleCanvas/PanelBattle_StartMenu(Clone)/button", "press", "release");
        Game.Wait(3);
        foreach (var u in BattleSceneManager.Instance.battleUnits) System.Console.WriteLine("UNIT " + u.name + " " + u.tag + " " + u.transform.position + " " + u.sta + " hp " + u.HPnow);
        BattleSceneManager.Instance.battleUIContoller.panelBattle_ButtonSetting.AutoPlay();
        foreach (var u in BattleSceneManager.Instance.battleUnits) foreach (var sk in u.battleUnitSkillBases) { var s0 = sk; sk.delegate_SkillEB = b => System.Console.WriteLine("EB " + s0.GetType().Name + " n" + b.targetObj.Count + " at " + b.transform.position + " -> " + b.targetPart.position + " sp " + b.moveSpeed + " act " + b.gameObject.activeInHierarchy); }
        for (int k = 0; k < 8 && !BattleSceneManager.Instance.battleEnd; k++) { Game.Wait(10); foreach (var u in BattleSceneManager.Instance.battleUnits) System.Console.WriteLine("T" + k + " " + u.name + " " + u.transform.position + " " + u.sta + " hp " + u.HPnow + " mp " + u.MPnow + " r " + u.roundCount + " b " + u.battleUnitBction.bctionTi + " rate " + BattleSceneManager.Instance.bactionRate + " act " + BattleSceneManager.Instance.actionUnit); }
        Game.Wait(2);
        System.Console.WriteLine("RESULT " + BattleSceneManager.Instance.battleResult + " t=" + Time.time);
        System.Console.WriteLine(Engine.Dump(Game.Find("BattleCanvas/PanelBattle_BattleResult(Clone)")));
        foreach (var u in BattleSceneManager.Instance.battleUnits) System.Console.WriteLine("UNIT " + u.name + " " + u.tag + " " + u.transform.position + " " + u.sta + " hp " + u.HPnow);
        Assert.Empty(Game.Errors());
    }
}
