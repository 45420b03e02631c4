// The rules that the game's rewritten pieces carry (PLPPlayerData, PLPPetData),
// on the shipped tables of a started game.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

public class RulesTests
{
    static PLPItemData Item(int id, int num) { return new PLPItemData(new List<int> { id, num }); }

    [Fact]
    public void BagStacksByMaxNumAndRefusesWhatDoesNotFit()
    {
        Game.Boot();
        PLPPlayerData p = Game.PlayerData;
        p.itemData.Clear();
        Assert.True(p.AddItem(Item(27000000, 60)));
        Assert.True(p.AddItem(Item(27000000, 60)));           // tops up the first stack to 99, then opens one of 21
        Assert.Equal(new[] { 99, 21 }, p.itemData.Select(i => i.Num));
        Assert.True(p.AddItem(Item(27020000, 2)));            // an egg takes one slot a unit
        Assert.Equal(4, p.itemData.Count);
        Assert.False(p.AddItem(Item(27020001, p.itemLimit)));   // more than the free slots: nothing is added
        Assert.Equal(4, p.itemData.Count);
        Assert.Equal(120, p.GetItemNumById(27000000));
    }

    [Fact]
    public void RemovingTakesFromTheLastStackAndDropsEmptyOnes()
    {
        Game.Boot();
        PLPPlayerData p = Game.PlayerData;
        p.itemData.Clear();
        p.AddItem(Item(27000000, 120));
        p.RemoveItem(27000000, 30);
        Assert.Equal(new[] { 90 }, p.itemData.Select(i => i.Num));
        p.RemoveItem(p.itemData[0], 90);
        Assert.Empty(p.itemData);
    }

    [Fact]
    public void LevelUpCarriesExpOverAndRaisesStats()
    {
        Game.Boot();
        PLPPetData pet = Game.PlayerData.petsBattle[0];
        float hp = pet.HP;
        int need = pet.LevelEXP();
        Assert.False(pet.LevelUp(need - 1));
        Assert.True(pet.LevelUp(6));
        Assert.Equal(2, pet.Level);
        Assert.Equal(5, pet.petExp);
        Assert.True(pet.HP > hp);
        Assert.Equal(pet.PoteBase, pet.PoteAdd);
    }

    [Fact]
    public void HungerFallsWithTimeAndStopsAtZero()
    {
        Game.Boot();
        PLPPetData pet = Game.PlayerData.petsBattle[0];
        pet.HungerValue = 2;
        pet.Hunger_TimePass(359f);
        Assert.Equal(2, pet.HungerValue);
        pet.Hunger_TimePass(1f);
        Assert.Equal(1, pet.HungerValue);
        pet.Hunger_TimePass(3600f);
        Assert.Equal(0, pet.HungerValue);
    }

    [Fact]
    public void TeamIndexesFollowWhenAPetLeaves()
    {
        Game.Boot();
        PLPPlayerData p = Game.PlayerData;
        var entity = PLPVersionContainer.Instance.GetBattleUnitDataEntityById(12300002);
        for (int i = 0; i < 3; i++) { var pet = new PLPPetData(); pet.Init(entity, 1); p.petsBattle.Add(pet); }
        p.teamBattle[0] = new List<int> { 0, 2, 3 };
        p.teamBattle[1] = new List<int> { 1, -1, -1 };
        p.RemoveTeamBattle(p.petsBattle[2]);
        Assert.Equal(new[] { 0, -1, 2 }, p.teamBattle[0]);
        Assert.Equal(new[] { 1, -1, -1 }, p.teamBattle[1]);
        Assert.Equal(3, p.petsBattle.Count);
        p.teamIndex = 1;
        p.RemoveTeamBattle(p.petsBattle[1]);
        Assert.Equal(0, p.teamIndex);                            // an emptied current team gives way to one with a pet
    }

    /// <summary>On a device whose culture writes decimals with a comma, the tables' decimals and
    /// the float lists still read as written.</summary>
    [Fact]
    public void DecimalsReadTheSameUnderACommaCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Game.Boot();
            Assert.Equal(new List<float> { 0.4f }, PLPVersionContainer.Instance.GetBattleSkillDataById(10000001).DamageTime);
            Assert.Equal(new List<float> { 1.5f, 2f }, PLPTools.str2float(PLPTools.float2str(new List<float> { 1.5f, 2f })));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
