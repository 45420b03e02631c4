// The home city scene's gate to Ember Cave and its pair of pets, played through the
// player program.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the booted game through scripted player commands to check the city scene. One test walks
/// into the Ember Cave gate and confirms the cave's area panel and the city-to-area flag. It then
/// returns through the world map and checks that the unit lands within 0.1 of the gate's exit
/// point. The other test samples both pets' distance from their start on every tick while waiting
/// for a hurt line from each, then bounds the farthest distance by each pet's radii.
/// </summary>
public class CitySceneTests
{
    static string Text(string path) { return Game.Find(path).GetComponent<Text>().text; }

    [Fact]
    public void WalkingIntoTheGateEntersEmberCaveAndLeavingItSetsTheUnitDownAtTheGatesExitPoint()
    {
        Game.Boot();
        CityExplorTeleport gate = Game.Find("Gate_EmberCave").GetComponent<CityExplorTeleport>();
        // The exit position is captured before leaving, so the last check compares against where
        // the gate set the unit down and not wherever the unit ends up.
        Vector3 exit = gate.exitPoint.transform.position;
        Assert.Contains(gate, CitySceneManager.Instance.cityTeleports);
        Game.Play("walk Gate_EmberCave", "wait 3");
        Assert.Equal("Ember Cave", Text("Canvas/ExplorUIPanelMain(Clone)/root/areaname"));
        Assert.True(ExplorSceneManager.Instance.IsCityToExplorArea());

        // ReturnBigMap asks for confirmation, so ClickYes must follow it, and the waits let each
        // scene finish loading before its panel is addressed.
        Game.Play("send Canvas/ExplorUIPanelMain(Clone) ReturnBigMap Canvas", "send Canvas/Page_Confirm(Clone) ClickYes", "wait 6",
            "send Canvas/PanelWorld_UIMain(Clone) GotoHome", "wait 6");
        Assert.True(Vector3.Distance(exit, CitySceneManager.Instance.unit.transform.position) < 0.1f);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void ThePairOfPetsWandersWithinItsRadiiAndDuels()
    {
        Game.Boot();
        CityPetController[] pets = { Find("Pet_Emberling"), Find("Pet_Puddlepup") };
        Vector3[] start = pets.Select(p => p.transform.position).ToArray();
        // Running maxima indexed like pets and shared by both Watch calls, so the radius checks
        // cover the whole duel.
        float[] farthest = new float[2];
        // Hit by the first, the second says a hurt line over a damage number, then strikes back.
        Watch(pets, start, farthest, () => pets[1].behitTalk.Contains(Said(pets[1])) && Object.FindObjectOfType<UIBattle_Damage>() != null);
        Watch(pets, start, farthest, () => pets[0].behitTalk.Contains(Said(pets[0])));
        for (int i = 0; i < 2; i++)
        {
            Assert.True(farthest[i] > pets[i].minRadius / 2, pets[i].name + " stayed put");
            // The upper bound adds moveSpeed as slack over maxRadius, because positions are only
            // sampled once per tick.
            Assert.True(farthest[i] < pets[i].maxRadius + pets[i].moveSpeed, pets[i].name + " left its radius: " + farthest[i]);
        }
        Assert.Empty(Game.Errors());
    }

    static CityPetController Find(string name) { return Game.Find(name).GetComponent<CityPetController>(); }
    /// <summary>
    /// Gives null while the talk bubble is hidden, so behitTalk.Contains matches a line only while
    /// it is on screen.
    /// </summary>
    static string Said(CityPetController pet) { return pet.pageTalk.gameObject.activeSelf ? pet.pageTalk.GetComponent<Text>().text : null; }

    /// <summary>Ticks until the condition holds, keeping how far each pet has gone from where it stood.</summary>
    static void Watch(CityPetController[] pets, Vector3[] start, float[] farthest, System.Func<bool> condition)
    {
        // On each tick the distances are updated before the condition is tested, with a 10 second
        // limit.
        Game.Until(() =>
        {
            for (int i = 0; i < pets.Length; i++) farthest[i] = Mathf.Max(farthest[i], Vector3.Distance(start[i], pets[i].transform.position));
            return condition();
        }, 10f);
    }
}
