/*
 * Runs xUnit tests that drive EditLordForm through its controls and then check the campaign
 * objects those controls should have changed. The constructor calls BuildCampaign from the example
 * program before creating and showing a fresh form, and Dispose releases the form after each test.
 * The tests share static game state, such as MBObjectManager.Instance, Campaign.Current,
 * Input.ReleasedKeys, CampaignOptions and MultiPerks._multiPerks, so parallel runs are turned off
 * for the assembly. The helpers find heroes and settlements by display name and select list items
 * by exact text, which raises the form's selection handlers.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using EditLord;
using TaleWorlds.Core;
using TaleWorlds.ObjectSystem;
using TaleWorlds.InputSystem;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.CharacterDevelopment;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;

using static Example.Program;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test uses the editor on the example's campaign through the form's controls.
public class EditLordFormTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance of the class for each test, so every test gets its own form on
    /// a newly built campaign.
    /// </summary>
    private readonly EditLordForm form;

    /// <summary>
    /// The campaign is built before the form is constructed and shown, so anything the form reads
    /// while it loads comes from this test's campaign.
    /// </summary>
    public EditLordFormTests()
    {
        BuildCampaign();
        form = new EditLordForm();
        form.Show();
    }

    public void Dispose() => form.Dispose();

    /// <summary>
    /// First throws InvalidOperationException when no hero's name text matches exactly, so a
    /// misspelled name fails the test at once.
    /// </summary>
    private static Hero Find(string name) => MBObjectManager.Instance.GetObjectTypeList<Hero>().First(h => h.Name.ToString() == name);

    private static Settlement Place(string name) => Settlement.All.First(s => s.Name.ToString() == name);

    /// <summary>
    /// FindStringExact returns -1 when no item matches, and setting SelectedIndex to -1 clears the
    /// selection instead of throwing. Any other index raises SelectedIndexChanged, which is how the
    /// tests reach the form's handlers.
    /// </summary>
    private static void Pick(ListBox box, string name) => box.SelectedIndex = box.FindStringExact(name);

    /// <summary>
    /// Items are compared by their ToString text.
    /// </summary>
    private static string[] Names(ListBox box) => box.Items.Cast<object>().Select(i => i.ToString()).ToArray();

    [Fact]
    public void HotkeyOpensTheEditorOnlyInACampaign()
    {
        var module = LoadModule();
        int opened = 0;
        // The timer closes and counts any modal form on each tick, so a dialog opened with
        // ShowDialog cannot block the test. Its ticks run inside the dialog's own message loop.
        using (var timer = new Timer { Interval = 50 })
        {
            timer.Tick += (s, e) => { foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) { opened++; dialog.Close(); } };
            timer.Start();
            // The three ticks cover F10 released before Campaign.Current is assigned, F10 with a
            // new Campaign, and no key at all. Exactly one of them may open a dialog.
            Input.ReleasedKeys.Add(InputKey.F10);
            module.ApplicationTick(0);
            Campaign.Current = new Campaign();
            module.ApplicationTick(0);
            Input.ReleasedKeys.Clear();
            module.ApplicationTick(0);
        }
        Assert.Equal(1, opened);
    }

    [Fact]
    public void PickingAHeroShowsItsFocusCultureAndPerks()
    {
        // The focus is added before the hero is picked, so the form must read the value 2 at
        // selection time.
        Find("Bera").HeroDeveloper.AddFocus(DefaultSkills.Medicine, 2);
        Pick(form.listBox3, "Bera");
        Assert.Equal(2, form.foc17.Value);
        Assert.Equal("Northmen", form.comboBox5.Text);
        Assert.Equal(8, form.perkBox.Items.Count);
    }

    [Fact]
    public void FocusBoxesSetTheHerosFocusUpAndDown()
    {
        Pick(form.listBox3, "Bera");
        // Trade is raised to 3 and then lowered to 1, which checks both directions. Setting
        // Steward in between must leave it at 2.
        form.foc15.Value = 3;
        form.foc16.Value = 2;
        form.foc15.Value = 1;
        Assert.Equal(1, Find("Bera").HeroDeveloper.GetFocus(DefaultSkills.Trade));
        Assert.Equal(2, Find("Bera").HeroDeveloper.GetFocus(DefaultSkills.Steward));
    }

    [Fact]
    public void CultureBoxChangesTheHerosCulture()
    {
        Pick(form.listBox3, "Bera");
        form.comboBox5.SelectedIndex = form.comboBox5.FindStringExact("Highlanders");
        Assert.Equal("Highlanders", Find("Bera").Culture.Name.ToString());
    }

    [Fact]
    public void EnteringAFocusBoxListsItsPerksWithoutGrantingAndUntickingAddsTheAlternative()
    {
        Pick(form.listBox3, "Bera");
        // Setting ActiveControl raises Enter on the box. That lists only that skill's perks and
        // shows the first one's text in infoText and the checkbox tooltip.
        form.ActiveControl = form.foc16;
        Assert.Equal(new[] { "Steward I", "Steward II" }, Names(form.perkBox));
        Assert.Equal("First Steward perk", form.infoText.Text);
        Assert.Equal("First Steward perk", form.toolTip1.GetToolTip(form.checkBox1));
        form.checkBox1.Checked = true;
        Assert.Equal("Steward I", Perks(Find("Bera")));
        // Leaving for another box and coming back must grant nothing new.
        form.ActiveControl = form.foc15;
        Assert.Equal("Steward I", Perks(Find("Bera")));
        form.ActiveControl = form.foc16;
        // Unticking grants the alternative perk while the one already granted stays.
        form.checkBox1.Checked = false;
        Assert.Equal("Steward I, Steward II", Perks(Find("Bera")));
    }

    [Fact]
    public void PerkButtonsGiveAllPerksOrClearThem()
    {
        Hero bera = Find("Bera");
        // The flag is cleared first, so the test can show that allPerks leaves it false while
        // button17 sets it true.
        MultiPerks._multiPerks = false;
        Pick(form.listBox3, "Bera");
        form.allPerks.PerformClick();
        Assert.True(PerkObject.All.All(bera.GetPerkValue));
        Assert.False(MultiPerks._multiPerks);
        form.resetPerks.PerformClick();
        Assert.Equal("", Perks(bera));
        form.button17.PerformClick();
        Assert.True(PerkObject.All.All(bera.GetPerkValue) && MultiPerks._multiPerks);
    }

    [Fact]
    public void AddingAPrisonerToTheMainPartyReleasesItFirst()
    {
        Pick(form.listBox3, "Egil");
        // Egil is added to the main party's roster after the existing troops, and his state must
        // already be Released.
        form.button11.PerformClick();
        Assert.Equal(Hero.CharacterStates.Released, Find("Egil").HeroState);
        Assert.Equal("Recruit 10, Archer 5, Egil 1", Troops(MobileParty.MainParty));
    }

    [Fact]
    public void SettlementListKeepsOwnTownsAndCastlesOrVillagesAndShowsTheirValues()
    {
        // Index 0 lists Harbor and Stonewatch and labels the first box Prosperity; index 1 lists
        // Millbrook and labels it Hearth.
        form.comboBox3.SelectedIndex = 0;
        Assert.Equal(new[] { "Harbor", "Stonewatch" }, Names(form.listBox4));
        Assert.Equal("Prosperity", form.prosporhearthLabel.Text);
        // The expected values follow the box order: prosperity, militia, loyalty, garrison, food,
        // security, gold.
        Assert.Equal(new decimal[] { 4200, 150, 60, -2, 80, 55, 20000 }, new[] { form.prosporhearthNum, form.numMilitia, form.numLoyalty,
            form.numGarrison, form.numFood, form.numSecurity, form.numericUpDown38 }.Select(n => n.Value));
        Assert.True(form.label55.Visible && form.label51.Visible);
        Pick(form.listBox4, "Stonewatch");
        Assert.False(form.label55.Visible || form.label51.Visible || form.numericUpDown38.Visible);
        // The gold box is hidden for Stonewatch, and the town keeps 3000 after 5 is entered.
        form.numericUpDown38.Value = 5;
        Assert.Equal(3000, Place("Stonewatch").Town.Gold);
        form.comboBox3.SelectedIndex = 1;
        Assert.Equal(new[] { "Millbrook" }, Names(form.listBox4));
        Assert.Equal("Hearth", form.prosporhearthLabel.Text);
        Assert.Equal(350, form.prosporhearthNum.Value);
    }

    [Fact]
    public void SettlementBoxesSetSecurityFoodGoldAndHearthButNotProsperity()
    {
        Town harbor = Place("Harbor").Town;
        form.comboBox3.SelectedIndex = 0;
        form.numSecurity.Value = 90;
        form.numFood.Value = 120;
        form.numericUpDown38.Value = 19990;
        // Harbor's prosperity stays 4200.5 after 9000 is entered, while security, food and gold
        // take the new values.
        form.prosporhearthNum.Value = 9000;
        Assert.Equal(new[] { 90f, 120f, 19990f, 4200.5f }, new[] { harbor.Security, harbor.FoodStocks, harbor.Gold, harbor.Prosperity });
        form.comboBox3.SelectedIndex = 1;
        form.prosporhearthNum.Value = 400;
        Assert.Equal(400, Place("Millbrook").Village.Hearth);
    }

    [Fact]
    public void BuildingButtonsFinishTheQueueOrRaiseAllToLevelThree()
    {
        Town harbor = Place("Harbor").Town;
        form.comboBox3.SelectedIndex = 0;
        // button13 leaves the levels at 2, 3 and 1 and empties the queue.
        form.button13.PerformClick();
        Assert.Equal(new[] { 2, 3, 1 }, harbor.Buildings.Select(b => b.CurrentLevel));
        Assert.Empty(harbor.BuildingsInProgress);
        // A building is queued again so that completeAll can be seen clearing the queue as well as
        // raising every building to level 3.
        harbor.BuildingsInProgress.Enqueue(harbor.Buildings[0]);
        form.completeAll.PerformClick();
        Assert.Equal(new[] { 3, 3, 3 }, harbor.Buildings.Select(b => b.CurrentLevel));
        Assert.Empty(harbor.BuildingsInProgress);
    }

    [Fact]
    public void HeroFiltersListTheirHeroesAndPickingOneShowsItsValues()
    {
        var expected = new[] { "Fenn", "Bera Garo", "Dara", "Egil Garo", "Bera Fenn", "Egil", "Bera Cole Dara Egil Fenn Garo" };
        for (int i = 0; i < expected.Length; i++)
        {
            // Each filter index from 0 to 6 must list exactly the names given at the same position
            // in expected.
            form.comboBox4.SelectedIndex = i;
            Assert.Equal(expected[i], string.Join(" ", Names(form.listBox5)));
        }
        // Both action buttons are hidden after the last filter, before any hero is picked.
        Assert.False(form.button15.Visible || form.button16.Visible);
        Pick(form.listBox5, "Fenn");
        Assert.Equal("Relationship (25)", form.label57.Text);
        Assert.Equal(new decimal[] { 25, 9000, 50 }, new[] { form.numericUpDown39.Value, form.denarForHero.Value, form.characterAge.Value });
    }

    [Fact]
    public void HeroBoxesSetRelationGoldAndAgeCappedAt125()
    {
        form.comboBox4.SelectedIndex = 6;
        Pick(form.listBox5, "Bera");
        // Moving to Fenn must not carry Bera's relation across; Fenn keeps 25.
        form.numericUpDown39.Value = -40;
        Pick(form.listBox5, "Fenn");
        form.denarForHero.Value = 8990;
        form.characterAge.Value = 60;
        // Age is rounded before the comparison because the hero's age is a float.
        Assert.Equal(new[] { -40f, 25f, 8990f, 60f }, new[] { Find("Bera").GetRelationWithPlayer(), Find("Fenn").GetRelationWithPlayer(), Find("Fenn").Gold, (float)Math.Round(Find("Fenn").Age) });
        // Entering 150 must leave both the box and the hero's age at 125.
        form.characterAge.Value = 150;
        Assert.Equal(125, form.characterAge.Value);
        Assert.Equal(125, Math.Round(Find("Fenn").Age));
    }

    [Fact]
    public void VisitAndTravelGoToTheHerosSettlementOrParty()
    {
        MobileParty main = MobileParty.MainParty;
        form.comboBox4.SelectedIndex = 6;
        Pick(form.listBox5, "Garo");
        // button14 leaves the party at (10, 10) and sets Garo's party as its target. button12 then
        // moves it to (55, 45).
        form.button14.PerformClick();
        Assert.Equal("(10, 10)", main.Position2D.ToString());
        Assert.Same(Find("Garo").PartyBelongedTo, main.TargetParty);
        form.button12.PerformClick();
        Assert.Equal("(55, 45)", main.Position2D.ToString());
        Pick(form.listBox5, "Fenn");
        // For Fenn, button14 keeps the position and targets Redhold, and button12 moves the party
        // to (60, 50).
        form.button14.PerformClick();
        Assert.Equal("(55, 45)", main.Position2D.ToString());
        Assert.Same(Place("Redhold"), main.TargetSettlement);
        form.button12.PerformClick();
        Assert.Equal("(60, 50)", main.Position2D.ToString());
    }

    [Fact]
    public void ReleasingTheOnlyPrisonerAndRecruitingTheLastCompanionEmptyTheList()
    {
        // Filter 5 holds the prisoner Egil and filter 2 holds the companion Dara. After the
        // release and the recruit the list must be empty.
        form.comboBox4.SelectedIndex = 5;
        Pick(form.listBox5, "Egil");
        form.button16.PerformClick();
        Assert.Equal(Hero.CharacterStates.Released, Find("Egil").HeroState);
        form.comboBox4.SelectedIndex = 2;
        Pick(form.listBox5, "Dara");
        form.button15.PerformClick();
        Hero dara = Find("Dara");
        Assert.True(dara.Clan == Clan.PlayerClan && dara.PartyBelongedTo == MobileParty.MainParty && Clan.PlayerClan.Companions.Contains(dara));
        Assert.Empty(form.listBox5.Items);
    }

    [Fact]
    public void TalkOpensAConversationWithTheHero()
    {
        form.comboBox4.SelectedIndex = 6;
        Pick(form.listBox5, "Fenn");
        form.talkBtn.PerformClick();
        // The conversation must pair the main hero's character with Fenn's, in that order, and the
        // talk button ends up disabled.
        Assert.Equal(new[] { Hero.MainHero.CharacterObject, Find("Fenn").CharacterObject }, CampaignMission.OpenedConversation.Select(c => c.Character));
        Assert.False(form.talkBtn.Enabled);
    }

    [Fact]
    public void KillingRecordsTheMurdererAndLosingRecordsNoKiller()
    {
        Hero fenn = Find("Fenn"), garo = Find("Garo");
        form.comboBox4.SelectedIndex = 6;
        Pick(form.listBox5, "Fenn");
        form.killHero.PerformClick();
        Pick(form.listBox5, "Garo");
        form.button18.PerformClick();
        // Both heroes leave the full list. killHero records the main hero as a murderer, while
        // button18 records a loss with no killer.
        Assert.Equal("Bera Cole Dara Egil", string.Join(" ", Names(form.listBox5)));
        Assert.True(fenn.Killer == Hero.MainHero && fenn.DeathDetail == KillCharacterAction.KillCharacterActionDetail.Murdered);
        Assert.True(garo.Killer == null && garo.DeathDetail == KillCharacterAction.KillCharacterActionDetail.Lost);
    }

    [Fact]
    public void PartyPanelListsTheCompanionsTroopsAndSetsACount()
    {
        // Removing Cole leaves Aldric and Bera in the companion list.
        Clan.PlayerClan.Companions.Remove(Find("Cole"));
        // A Label has no PerformClick, so its protected OnClick is invoked through reflection.
        typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form.label62, new object[] { EventArgs.Empty });
        Assert.True(form.companionList.Visible);
        Assert.Equal(new[] { "Aldric", "Bera" }, Names(form.companionList));
        Pick(form.companionList, "Bera");
        Assert.False(form.companionList.Visible);
        Assert.Contains("Bera", form.label62.Text);
        Pick(form._roasterList, "Scout");
        // The Scout count is raised to 5 and then lowered to 1, and the roster must follow both
        // changes.
        form.numericUpDown2.Value = 5;
        Assert.Equal("Scout 5", Troops(Find("Bera").PartyBelongedTo));
        form.numericUpDown2.Value = 1;
        Assert.Equal("Scout 1", Troops(Find("Bera").PartyBelongedTo));
    }

    [Fact]
    public void RecruitmentSwitchAlwaysSetsRealistic()
    {
        form.cheatMode.Checked = true;
        // Easy is set between ticking and unticking, so unticking must write Realistic whatever
        // the value was before.
        CampaignOptions.RecruitmentDifficulty = CampaignOptions.Difficulty.Easy;
        form.cheatMode.Checked = false;
        Assert.Equal(CampaignOptions.Difficulty.Realistic, CampaignOptions.RecruitmentDifficulty);
    }

    [Fact]
    public void ClosingClearsTheMainHerosXpAndCapsHitPoints()
    {
        // Closing the form must leave the main hero with 0 total XP and 100 hit points.
        form.Close();
        Assert.Equal(0, Hero.MainHero.HeroDeveloper.TotalXp);
        Assert.Equal(100, Hero.MainHero.HitPoints);
    }
}
