/*
 * Runs a Windows Forms editor over a live campaign: it reads heroes, settlements, perks and party
 * rosters from the game's static collections and writes edits straight back to those objects from
 * control event handlers. Three selections drive most handlers: listBox3 picks the hero whose
 * focus, culture and perks are edited; listBox5 holds a hero filtered through comboBox4 for
 * relation, gold, age, travel and companion actions; listBox4 holds a player-clan settlement
 * picked through comboBox3. Loading a selection assigns control values, which raises their
 * ValueChanged handlers, so each handler either computes a write that matches the current state or
 * is detached during the load. Closing the form zeroes the main hero's XP and caps its hit points.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.Settlements.Buildings;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.CampaignSystem.CharacterDevelopment;

namespace EditLord
{
    public partial class EditLordForm : Form
    {
        public EditLordForm()
        {
            // The designer-built controls must exist before the lists below are filled.
            InitializeComponent();
            // Every living hero is listed once, wrapped with its display name; this list is the
            // source for the focus, culture and perk editors.
            foreach (Hero hero in Hero.AllAliveHeroes) listBox3.Items.Add(new HeroInfo(hero.Name.ToString(), hero));
            // comboBox5 must be filled here, because GetHeroCulture later maps a hero's culture to
            // an index in this list.
            foreach (CultureObject culture in MBObjectManager.Instance.GetObjectTypeList<CultureObject>())
                comboBox5.Items.Add(new CultureInfo(culture.Name.ToString(), culture));
        }

        private void listBox3_SelectedIndexChanged(object sender, EventArgs e)
        {
            var info = listBox3.SelectedItem as HeroInfo;
            if (info == null) return;

            // Loading the boxes raises their handlers, which write back the same values.
            foc15.Value = info.hero.HeroDeveloper.GetFocus(DefaultSkills.Trade);
            foc16.Value = info.hero.HeroDeveloper.GetFocus(DefaultSkills.Steward);
            foc17.Value = info.hero.HeroDeveloper.GetFocus(DefaultSkills.Medicine);
            foc18.Value = info.hero.HeroDeveloper.GetFocus(DefaultSkills.Engineering);
            // An index of -1, for a culture not in the list, clears the combo box, and
            // comboBox5_SelectedIndexChanged then returns without writing.
            comboBox5.SelectedIndex = GetHeroCulture(info);
            // With no skill given, every named perk is listed and none is selected, so the perk
            // checkbox is not refreshed here.
            UpdatePerkBox();
        }

        // Entering a focus box lists that skill's perks.
        private void foc15_Enter(object sender, EventArgs e)
        {
            UpdatePerkBox(DefaultSkills.Trade);
        }

        private void foc16_Enter(object sender, EventArgs e)
        {
            UpdatePerkBox(DefaultSkills.Steward);
        }

        private void foc17_Enter(object sender, EventArgs e)
        {
            UpdatePerkBox(DefaultSkills.Medicine);
        }

        private void foc18_Enter(object sender, EventArgs e)
        {
            UpdatePerkBox(DefaultSkills.Engineering);
        }

        private void foc15_ValueChanged(object sender, EventArgs e)
        {
            var info = listBox3.SelectedItem as HeroInfo;
            if (info == null) return;

            // The focus is changed by the difference between the box and the current value, so the
            // box acts as an absolute setting: with focus 2 and the box set to 5, AddFocus
            // receives 3.
            info.hero.HeroDeveloper.AddFocus(DefaultSkills.Trade, (int)foc15.Value - info.hero.HeroDeveloper.GetFocus(DefaultSkills.Trade), false);
        }

        private void foc16_ValueChanged(object sender, EventArgs e)
        {
            var info = listBox3.SelectedItem as HeroInfo;
            if (info == null) return;

            info.hero.HeroDeveloper.AddFocus(DefaultSkills.Steward, (int)foc16.Value - info.hero.HeroDeveloper.GetFocus(DefaultSkills.Steward), false);
        }

        private void foc17_ValueChanged(object sender, EventArgs e)
        {
            var info = listBox3.SelectedItem as HeroInfo;
            if (info == null) return;

            info.hero.HeroDeveloper.AddFocus(DefaultSkills.Medicine, (int)foc17.Value - info.hero.HeroDeveloper.GetFocus(DefaultSkills.Medicine), false);
        }

        private void foc18_ValueChanged(object sender, EventArgs e)
        {
            var info = listBox3.SelectedItem as HeroInfo;
            if (info == null) return;

            info.hero.HeroDeveloper.AddFocus(DefaultSkills.Engineering, (int)foc18.Value - info.hero.HeroDeveloper.GetFocus(DefaultSkills.Engineering), false);
        }

        /// <summary>
        /// Adds the listBox3 hero to the main hero's party.
        /// </summary>
        private void button11_Click(object sender, EventArgs e)
        {
            var info = listBox3.SelectedItem as HeroInfo;
            if (info == null) return;

            // A prisoner is first set to Released, so its state is changed before it joins the
            // party roster.
            if (info.hero.HeroState == Hero.CharacterStates.Prisoner)
            {
                info.hero.ChangeState(Hero.CharacterStates.Released);
            }

            // Adds one entry of the hero's character to the party's member roster.
            Hero.MainHero.PartyBelongedTo.Party.AddElementToMemberRoster(info.hero.CharacterObject, 1);
        }

        /// <summary>
        /// Finishes the queued buildings of the selected town or castle.
        /// </summary>
        private void button13_Click(object sender, EventArgs e)
        {
            if (listBox4.SelectedIndex != -1)
            {
                Settlement selectedItem = (Settlement)listBox4.SelectedItem;
                Queue<Building> queue = selectedItem.Town.BuildingsInProgress;
                List<Building> allBuildings = selectedItem.Town.Buildings;
                // Each building that is in the queue gains one level, once, however often it
                // appears in the queue; buildings not in the queue are left alone.
                foreach (Building build in allBuildings) if (queue.Contains(build)) build.LevelUp();
                // The queue is emptied after the level-ups, so no building is left in progress.
                queue.Clear();
            }
        }

        /// <summary>
        /// Sets every building of the selected settlement to level 3, whether or not it was queued.
        /// </summary>
        private void completeAll_Click(object sender, EventArgs e)
        {
            if (listBox4.SelectedIndex != -1)
            {
                Settlement selectedItem = (Settlement)listBox4.SelectedItem;
                Queue<Building> queue = selectedItem.Town.BuildingsInProgress;
                List<Building> allBuildings = selectedItem.Town.Buildings;
                // The queue is cleared first, so nothing stays in progress at the new levels.
                queue.Clear();
                foreach (Building build in allBuildings) build.CurrentLevel = 3;
            }
        }

        /// <summary>
        /// Rebuilds listBox4 with the player clan's settlements of the chosen kind: index 0 lists
        /// towns and castles, index 1 lists villages.
        /// </summary>
        private void comboBox3_SelectedIndexChanged(object sender, EventArgs e)
        {
            listBox4.Items.Clear();
            foreach (Settlement s in Settlement.All)
                if (s.OwnerClan == Hero.MainHero.Clan)
                {
                    if (comboBox3.SelectedIndex == 0)
                    {
                        if (s.IsTown || s.IsCastle)
                        {
                            // Control states are set inside the loop, once per matching
                            // settlement, so if the player clan owns no settlement of the chosen
                            // kind they keep their previous states.
                            prosporhearthLabel.Text = new TextObject("{=sett5}Prosperity").ToString();
                            prosporhearthNum.Enabled = false;
                            numFood.Enabled = true;
                            numSecurity.Enabled = true;
                            numericUpDown38.Enabled = true;
                            button13.Enabled = true;
                            completeAll.Enabled = true;
                            label55.Visible = true;
                            listBox4.Items.Add(s);
                        }
                    }
                    else if (comboBox3.SelectedIndex == 1)
                    {
                        if (s.IsVillage)
                        {
                            prosporhearthLabel.Text = new TextObject("{=sett6}Hearth").ToString();
                            // For villages the shared box edits Hearth, while the security, gold
                            // and building controls are disabled.
                            prosporhearthNum.Enabled = true;
                            numFood.Enabled = true;
                            numSecurity.Enabled = false;
                            numericUpDown38.Enabled = false;
                            button13.Enabled = false;
                            completeAll.Enabled = false;
                            label55.Visible = false;
                            listBox4.Items.Add(s);
                        }
                    }
                }
            // Selecting the first entry raises listBox4_SelectedIndexChanged, which loads that
            // settlement's values into the boxes.
            if (listBox4.Items.Count > 0)
            {
                listBox4.SelectedIndex = 0;
                listBox4.Update();
                listBox4.Focus();
            }
        }

        /// <summary>
        /// Loads the selected settlement's values into the boxes.
        /// </summary>
        private void listBox4_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBox4.SelectedIndex == -1) return;
            // The settlement is found again by comparing each player-clan settlement's name with
            // the item's display text, rather than by using the item itself.
            foreach (Settlement s in Settlement.All)
                if (s.OwnerClan == Hero.MainHero.Clan)
                {
                    if (s.Name.ToString() == listBox4.GetItemText(listBox4.SelectedItem))
                    {
                        if (comboBox3.SelectedIndex == 0)
                        {
                            // Only towns show the gold box; castles hide it, and
                            // numericUpDown38_ValueChanged also skips castles.
                            if (!s.IsTown)
                            {
                                numericUpDown38.Visible = false;
                                label51.Visible = false;
                            }
                            else
                            {
                                numericUpDown38.Visible = true;
                                label51.Visible = true;
                            }
                            // These assignments raise the boxes' ValueChanged handlers; the ones
                            // that write back store the value just read, and
                            // prosporhearthNum_ValueChanged returns in this mode.
                            prosporhearthNum.Value = (int)s.Town.Prosperity;
                            numMilitia.Value = (int)s.Town.Militia;
                            numLoyalty.Value = (int)s.Town.Loyalty;
                            numGarrison.Value = s.Town.GarrisonChange;
                            numFood.Value = (int)s.Town.FoodStocks;
                            numSecurity.Value = (int)s.Town.Security;
                            numericUpDown38.Value = s.Town.Gold;
                            if (s.Town.HasTournament) label55.Visible = true;
                            else label55.Visible = false;
                        }
                        else if (comboBox3.SelectedIndex == 1)
                        {
                            // The village branch zeroes the town-only boxes; their handlers write
                            // only when comboBox3 is at index 0, so the zeros never reach the
                            // village.
                            prosporhearthNum.Value = (int)s.Village.Hearth;
                            numMilitia.Value = (int)s.Village.Militia;
                            label55.Visible = false;
                            numLoyalty.Value = 0;
                            numGarrison.Value = 0;
                            numFood.Value = 0;
                            numSecurity.Value = 0;
                            numericUpDown38.Value = 0;
                        }
                    }
                }
        }

        /// <summary>
        /// Writes the box value as the selected town or castle's Security; it acts only in mode 0
        /// and on the settlement matched by name.
        /// </summary>
        private void numSecurity_ValueChanged(object sender, EventArgs e)
        {
            if (listBox4.SelectedIndex == -1) return;

            if (comboBox3.SelectedIndex == 0)
                foreach (Settlement s in Settlement.All)
                    if (s.OwnerClan == Hero.MainHero.Clan)
                    {
                        if (s.Name.ToString() == listBox4.GetItemText(listBox4.SelectedItem))
                        {
                            s.Town.Security = (int)numSecurity.Value;
                        }
                    }
        }

        /// <summary>
        /// Writes the box value as FoodStocks of the town or castle matched by name, only in mode
        /// 0.
        /// </summary>
        private void numFood_ValueChanged(object sender, EventArgs e)
        {
            if (listBox4.SelectedIndex == -1) return;
            if (comboBox3.SelectedIndex == 0)
                foreach (Settlement s in Settlement.All)
                    if (s.OwnerClan == Hero.MainHero.Clan)
                    {
                        if (s.Name.ToString() == listBox4.GetItemText(listBox4.SelectedItem))
                        {
                            s.Town.FoodStocks = (int)numFood.Value;
                        }
                    }
        }

        /// <summary>
        /// Writes Hearth only in village mode, so in town mode the shared box only displays
        /// prosperity.
        /// </summary>
        private void prosporhearthNum_ValueChanged(object sender, EventArgs e)
        {
            if (comboBox3.SelectedIndex != 1) return;
            if (listBox4.SelectedIndex == -1) return;
            foreach (Settlement s in Settlement.All)
                if (s.OwnerClan == Hero.MainHero.Clan)
                {
                    if (s.Name.ToString() == listBox4.GetItemText(listBox4.SelectedItem))
                    {
                        s.Village.Hearth = (int)prosporhearthNum.Value;
                    }
                }
        }

        /// <summary>
        /// Moves the selected town's gold to the box value by single-unit ChangeGold calls.
        /// </summary>
        private void numericUpDown38_ValueChanged(object sender, EventArgs e)
        {
            if (listBox4.SelectedIndex == -1) return;
            if (comboBox3.SelectedIndex == 0)
                foreach (Settlement s in Settlement.All)
                    if (s.OwnerClan == Hero.MainHero.Clan)
                    {
                        if (s.Name.ToString() == listBox4.GetItemText(listBox4.SelectedItem))
                        {
                            if (!s.IsCastle)
                            {
                                // The local counter starts at the town's gold and is stepped with
                                // each call, so the loop stops when the counter reaches the
                                // target: from 100 to 103 it makes three ChangeGold(1) calls.
                                int gold = s.Town.Gold;

                                while (gold != (int)numericUpDown38.Value)
                                {
                                    if (gold > (int)numericUpDown38.Value)
                                    {
                                        s.Town.ChangeGold(-1);
                                        gold--;
                                        continue;
                                    }
                                    if (gold < (int)numericUpDown38.Value)
                                    {
                                        s.Town.ChangeGold(1);
                                        gold++;
                                        continue;
                                    }
                                }
                            }
                        }
                    }
        }

        /// <summary>
        /// Rebuilds listBox5 from every living hero except the main hero, filtered by comboBox4: 0
        /// faction leaders that are active, 1 party leaders, 2 possible companions, 3 enemies, 4
        /// friends, 5 prisoners, 6 all.
        /// </summary>
        private void comboBox4_SelectedIndexChanged(object sender, EventArgs e)
        {
            listBox5.Items.Clear();
            // Both action buttons start hidden and are shown only once a hero matching their
            // filter is added.
            button15.Visible = false;
            button16.Visible = false;
            foreach (Hero hero in Hero.AllAliveHeroes)
            {
                if (hero == Hero.MainHero) continue;

                if (comboBox4.SelectedIndex == 0)
                {
                    if (hero.IsFactionLeader && hero.IsActive)
                        listBox5.Items.Add(new HeroInfo(hero.Name.ToString(), hero));
                }
                else if(comboBox4.SelectedIndex == 2)
                {
                    if (hero.CanBeCompanion)
                    {
                        listBox5.Items.Add(new HeroInfo(hero.Name.ToString(), hero));
                        button15.Visible = true;
                    }
                }
                else if(comboBox4.SelectedIndex == 1)
                {
                    if (hero.IsPartyLeader)
                        listBox5.Items.Add(new HeroInfo(hero.Name.ToString(), hero));
                }
                else if(comboBox4.SelectedIndex == 3)
                {
                    if (Hero.MainHero.IsEnemy(hero))
                        listBox5.Items.Add(new HeroInfo(hero.Name.ToString(), hero));
                }
                else if(comboBox4.SelectedIndex == 4)
                {
                    if (Hero.MainHero.IsFriend(hero))
                        listBox5.Items.Add(new HeroInfo(hero.Name.ToString(), hero));
                }
                else if(comboBox4.SelectedIndex == 5)
                {
                    if (hero.IsPrisoner)
                    {
                        listBox5.Items.Add(new HeroInfo(hero.Name.ToString(), hero));
                        button16.Visible = true;
                    }
                }
                else if (comboBox4.SelectedIndex == 6)
                {
                    listBox5.Items.Add(new HeroInfo(hero.Name.ToString(), hero));
                }
            }
        }

        private void listBox5_SelectedIndexChanged(object sender, EventArgs e)
        {
            HeroInfo selectedHero = listBox5.SelectedItem as HeroInfo;

            if (selectedHero == null) return;
            // The relation is rounded to the nearest whole number, so 12.6 is shown as 13.
            int value = (int)Math.Round(selectedHero.hero.GetRelationWithPlayer());

            label57.Text = $"Relationship ({value})";
            // The relation box holds an absolute value to set, not an offset. It starts at the
            // hero's current relation, so picking a hero changes nothing.
            numericUpDown39.Value = value;
            // Assigning the gold raises denarForHero_ValueChanged, whose loop finds the target
            // already met and makes no call.
            denarForHero.Value = selectedHero.hero.Gold;
            // Age is shown rounded to whole years. characterAge_ValueChanged is detached while it
            // is assigned, so picking a hero keeps the birthday.
            characterAge.ValueChanged -= characterAge_ValueChanged;
            characterAge.Value = (int)Math.Round(selectedHero.hero.Age);
            characterAge.ValueChanged += characterAge_ValueChanged;
        }

        /// <summary>
        /// Returns the index in comboBox5 of the item whose culture is the hero's own culture,
        /// found by a linear scan, or -1 when no item matches.
        /// </summary>
        private int GetHeroCulture(HeroInfo info)
        {
            for (int i = 0; i < comboBox5.Items.Count; i++)
            {
                CultureInfo item = comboBox5.Items[i] as CultureInfo;
                if(item.culture == info.hero.Culture)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Sets the listBox5 hero's personal relation with the main hero to the box value.
        /// </summary>
        private void numericUpDown39_ValueChanged(object sender, EventArgs e)
        {
            HeroInfo selectedHero = listBox5.SelectedItem as HeroInfo;

            if (selectedHero == null) return;

            selectedHero.hero.SetPersonalRelation(Hero.MainHero, (int)numericUpDown39.Value);
        }

        /// <summary>
        /// Places the main party at the listBox5 hero's location and sets it moving there.
        /// </summary>
        private void button12_Click(object sender, EventArgs e)
        {
            HeroInfo selectedHero = listBox5.SelectedItem as HeroInfo;

            if (selectedHero == null) return;

            bool setSettlement = true;

            // Reading the settlement's name serves as a probe: any exception, such as a hero with
            // no current settlement, sends the hero to the party branch.
            try
            {
                selectedHero.hero.CurrentSettlement.GetName().ToString();
            }
            catch 
            {
                setSettlement = false;
            }
            if (setSettlement)
            {
                // The main party is placed at the settlement's gate position before being told to
                // go to the settlement.
                Hero.MainHero.PartyBelongedTo.Position2D = selectedHero.hero.CurrentSettlement.GatePosition;
                Hero.MainHero.PartyBelongedTo.SetMoveGoToSettlement(selectedHero.hero.CurrentSettlement);
            }
            else
            {
                // Otherwise the main party is placed at the hero's map position and set to engage
                // the hero's party.
                Hero.MainHero.PartyBelongedTo.Position2D = selectedHero.hero.GetPosition().AsVec2;
                Hero.MainHero.PartyBelongedTo.SetMoveEngageParty(selectedHero.hero.PartyBelongedTo);
            }
        }

        /// <summary>
        /// Lists every perk that has a name, from all skills, without selecting any.
        /// </summary>
        private void UpdatePerkBox()
        {
            perkBox.Items.Clear();

            foreach (PerkObject perk in PerkObject.All)
            {
                if (perk != null && perk.Name != null)
                {
                    perkBox.Items.Add(new PerkInfo(perk.Name.ToString(), perk));
                }
            }
        }

        /// <summary>
        /// Lists only the named perks of the given skill.
        /// </summary>
        private void UpdatePerkBox(SkillObject skill)
        {
            perkBox.Items.Clear();
            foreach (PerkObject perk in PerkObject.All)
            {
                if (perk == null || perk.Name == null|| perk.Skill != skill) continue;

                perkBox.Items.Add(new PerkInfo(perk.Name.ToString(), perk));
            }
            // Going through -1 before 0 forces a SelectedIndexChanged event even if index 0 was
            // already selected, so perkBox_SelectedIndexChanged refreshes the checkbox for the new
            // first perk.
            perkBox.SelectedIndex = -1;
            perkBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Sets the main party moving toward the listBox5 hero without moving it first: to the
        /// hero's settlement if the same probe succeeds, else to engage the hero's party.
        /// </summary>
        private void button14_Click(object sender, EventArgs e)
        {
            HeroInfo selectedHero = listBox5.SelectedItem as HeroInfo;

            if (selectedHero == null) return;

            bool setSettlement = true;

            try
            {
                selectedHero.hero.CurrentSettlement.GetName().ToString();
            }
            catch
            {
                setSettlement = false;
            }

            if (setSettlement)
            {
                Hero.MainHero.PartyBelongedTo.SetMoveGoToSettlement(selectedHero.hero.CurrentSettlement);
            }
            else
            {
                Hero.MainHero.PartyBelongedTo.SetMoveEngageParty(selectedHero.hero.PartyBelongedTo);
            }
        }

        /// <summary>
        /// Releases the selected prisoner, then rebuilds the list with the current filter.
        /// </summary>
        private void button16_Click(object sender, EventArgs e)
        {
            HeroInfo selectedHero = listBox5.SelectedItem as HeroInfo;

            if (selectedHero == null) return;

            selectedHero.hero.ChangeState(Hero.CharacterStates.Released);
            comboBox4_SelectedIndexChanged(sender, e);
            // An emptied list selects nothing; otherwise the last hero is selected.
            if (listBox5.Items.Count == 0)
            {
                return;
            }
            listBox5.SetSelected(listBox5.Items.Count - 1, true);
        }

        /// <summary>
        /// Makes the selected hero a companion of the player clan and adds the hero to the main
        /// party.
        /// </summary>
        private void button15_Click(object sender, EventArgs e)
        {
            HeroInfo selectedHero = listBox5.SelectedItem as HeroInfo;

            if (selectedHero == null) return;

            // The hero is marked as met and set Active before AddCompanionAction and
            // AddHeroToPartyAction are applied.
            selectedHero.hero.HasMet = true;
            selectedHero.hero.ChangeState(Hero.CharacterStates.Active);
            AddCompanionAction.Apply(Clan.PlayerClan, selectedHero.hero);
            AddHeroToPartyAction.Apply(selectedHero.hero, MobileParty.MainParty, false);
            // The hero-created event is dispatched after the hero joins the clan and party.
            CampaignEventDispatcher.Instance.OnHeroCreated(selectedHero.hero, false);
            // The companion list is rebuilt so that the roster picker includes the new companion.
            UpdateCompanionList();
            comboBox4_SelectedIndexChanged(sender, e);
            // An emptied list selects nothing; otherwise the last hero is selected.
            if (listBox5.Items.Count == 0)
            {
                return;
            }
            listBox5.SetSelected(listBox5.Items.Count - 1, true);
        }

        /// <summary>
        /// Assigns the chosen culture to the listBox3 hero; a cleared combo box, a cleared hero
        /// list or an item without a culture leaves the hero unchanged.
        /// </summary>
        private void comboBox5_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox5.SelectedIndex == -1 || listBox3.SelectedIndex == -1) return;

            HeroInfo selectedHero = listBox3.SelectedItem as HeroInfo;

            if (selectedHero == null) return;

            CultureInfo selectedCulture = comboBox5.SelectedItem as CultureInfo;

            if (selectedCulture == null || selectedCulture.culture == null) return;

            selectedHero.hero.Culture = selectedCulture.culture;
        }

        /// <summary>
        /// Runs on every close, whatever was edited.
        /// </summary>
        private void EditLordForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            //MainHero Health Fix
            XpTemizle();
            // Hit points above the maximum are lowered to the maximum; lower values are left as
            // they are.
            if (Hero.MainHero.HitPoints > Hero.MainHero.MaxHitPoints) Hero.MainHero.HitPoints = Hero.MainHero.MaxHitPoints;
        }

        /// <summary>
        /// Sets the count of the troop selected in _roasterList, in the party of the hero selected
        /// in companionList, to the box value.
        /// </summary>
        private void numericUpDown2_ValueChanged(object sender, EventArgs e)
        {
            var info = companionList.SelectedItem as HeroInfo;
            if (info == null) return;
            if (_roasterList.SelectedIndex == -1) return;

            PartyTroopInfo troopInfo = _roasterList.SelectedItem as PartyTroopInfo;

            if (troopInfo == null) return;

            // The count stored in the list item is stepped along with each AddToCounts call of
            // plus or minus one until it equals the box: from 5 to 3 the loop removes one troop
            // twice.
            while (troopInfo.troop.Number != (int)numericUpDown2.Value)
            {
                if (troopInfo.troop.Number > (int)numericUpDown2.Value)
                {
                    info.hero.PartyBelongedTo.Party.MemberRoster.AddToCounts(troopInfo.troop.Character, -1, false);
                    troopInfo.troop.Number--;
                    continue;
                }
                if (troopInfo.troop.Number < (int)numericUpDown2.Value)
                {
                    info.hero.PartyBelongedTo.Party.MemberRoster.AddToCounts(troopInfo.troop.Character, 1, false);
                    troopInfo.troop.Number++;
                    continue;
                }
            }
        }

        private void perkBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The checkbox is shown only when both a perk and a listBox3 hero are selected.
            if (perkBox.SelectedIndex != -1 && listBox3.SelectedIndex != -1)
            {
                HeroInfo selectedHero = listBox3.SelectedItem as HeroInfo;

                if (selectedHero == null) return;

                PerkInfo selectedPerk = perkBox.SelectedItem as PerkInfo;

                if (selectedPerk != null)
                {
                    checkBox1.Visible = true;
                    // Showing the perk's state is no user action, so checkBox1_CheckedChanged is
                    // detached while Checked is assigned.
                    checkBox1.CheckedChanged -= checkBox1_CheckedChanged;
                    checkBox1.Checked = selectedHero.hero.GetPerkValue(selectedPerk.perk);
                    checkBox1.CheckedChanged += checkBox1_CheckedChanged;
                    // The description is shown both as the checkbox tooltip and in infoText.
                    toolTip1.SetToolTip(checkBox1, selectedPerk.perk.Description.ToString());
                    infoText.Text = selectedPerk.perk.Description.ToString();
                }
                else
                    checkBox1.Visible = false;
            }
            else
            {
                checkBox1.Visible = false;
                // RemoveAll clears every tooltip set through toolTip1, not only the one on
                // checkBox1.
                toolTip1.RemoveAll();
            }
        }

        /// <summary>
        /// Writes the checkbox state to the listBox3 hero's perks.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (perkBox.SelectedIndex != -1 && listBox3.SelectedIndex != -1)
            {
                HeroInfo selectedHero = listBox3.SelectedItem as HeroInfo;

                if (selectedHero == null) return;

                PerkInfo selectedPerk = perkBox.SelectedItem as PerkInfo;

                if (selectedPerk != null)
                {
                    // A checked box adds the selected perk; an unchecked box adds that perk's
                    // AlternativePerk instead.
                    if (checkBox1.Checked)
                    {
                        selectedHero.hero.HeroDeveloper.AddPerk(selectedPerk.perk);
                    }
                    else
                    {
                        selectedHero.hero.HeroDeveloper.AddPerk(selectedPerk.perk.AlternativePerk);
                    }
                }
            }
        }

        /// <summary>
        /// Sets RecruitmentDifficulty to Realistic whether the box was checked or unchecked.
        /// </summary>
        private void cheatMode_CheckedChanged(object sender, EventArgs e)
        {
            CampaignOptions.RecruitmentDifficulty = CampaignOptions.Difficulty.Realistic;
        }

        /// <summary>
        /// Adds every perk in PerkObject.All to the listBox3 hero, across all skills.
        /// </summary>
        private void allPerks_Click(object sender, EventArgs e)
        {
            var info = listBox3.SelectedItem as HeroInfo;
            if (info != null)
            {
                foreach (PerkObject perk in PerkObject.All)
                {
                    info.hero.HeroDeveloper.AddPerk(perk);
                }
            }
        }

        private void button17_Click(object sender, EventArgs e)
        {
            HeroInfo selectedHero = listBox3.SelectedItem as HeroInfo;

            if (selectedHero != null)
            {
                foreach (PerkObject perk in PerkObject.All) selectedHero.hero.HeroDeveloper.AddPerk(perk);
                // After adding every perk, this sets the shared static flag, which stays set once
                // the form closes.
                MultiPerks._multiPerks = true;
            }
        }

        private void resetPerks_Click(object sender, EventArgs e)
        {
            HeroInfo selectedHero = listBox3.SelectedItem as HeroInfo;

            if (selectedHero != null)
            {
                // Removes all of the listBox3 hero's perks.
                selectedHero.hero.ClearPerks();
            }
        }

        private void talkBtn_Click(object sender, EventArgs e)
        {
            HeroInfo selectedHero = listBox5.SelectedItem as HeroInfo;

            if (selectedHero == null) return;

            // The button is disabled before the conversation mission opens with the listBox5 hero.
            talkBtn.Enabled = false;
            CampaignMission.OpenConversationMission(new ConversationCharacterData(CharacterObject.PlayerCharacter), new ConversationCharacterData(selectedHero.hero.CharacterObject), "", "");
        }

        /// <summary>
        /// Shows the companion picker with a freshly built list.
        /// </summary>
        private void label62_Click(object sender, EventArgs e)
        {
            companionList.Visible = true;
            UpdateCompanionList();
        }

        /// <summary>
        /// Loads the roster of the picked hero's party and hides the picker.
        /// </summary>
        private void companionList_SelectedIndexChanged(object sender, EventArgs e)
        {
            HeroInfo info = companionList.SelectedItem as HeroInfo;

            if (info == null) return;

            // UpdateRosterList reads PartyBelongedTo, so the roster is loaded only for a hero who
            // has a party.
            if(info.hero.PartyBelongedTo != null)
            {
                UpdateRosterList(info.hero);
                companionList.Visible = false;
                UpdateHeroInfo(info);
                return;
            }

            // Setting index 0 picks the main hero, who is listed first; if another index was
            // selected, this raises the handler again before the message box shows.
            companionList.SelectedIndex = 0;
            companionList.Visible = false;
            MessageBox.Show(info.hero.Name + " has no army.");
        }

        private void characterAge_ValueChanged(object sender, EventArgs e)
        {
            HeroInfo selectedHero = listBox5.SelectedItem as HeroInfo;
            if (selectedHero != null)
            {
                // The age is capped at 125; setting the box to 125 re-enters this handler, which
                // sets the birthday, and the outer call then sets the same birthday again.
                if (characterAge.Value > 125)
                {
                    characterAge.Value = 125;
                    selectedHero.hero.SetBirthDay(CampaignTime.Now - CampaignTime.Years((float)characterAge.Value));
                    return;
                }
                // The birthday is the current campaign time minus the age in years, so age 30
                // gives a birthday 30 years before now.
                selectedHero.hero.SetBirthDay(CampaignTime.Now - CampaignTime.Years((float)characterAge.Value));
            }
        }

        private void denarForHero_ValueChanged(object sender, EventArgs e)
        {
            HeroInfo selectedHero = listBox5.SelectedItem as HeroInfo;
            if(selectedHero != null)
            {
                // Gold is moved by single-unit ChangeHeroGold calls while a local counter is
                // stepped along: from 50 to 48 the loop makes two calls with -1.
                int gold = selectedHero.hero.Gold;

                while (gold != (int)denarForHero.Value)
                {
                    if(gold > (int)denarForHero.Value)
                    {
                        selectedHero.hero.ChangeHeroGold(-1);
                        gold--;
                        continue;
                    }
                    if(gold < (int)denarForHero.Value)
                    {
                        selectedHero.hero.ChangeHeroGold(1);
                        gold++;
                        continue;
                    }
                }
            }
        }

        private void killHero_Click(object sender, EventArgs e)
        {
            HeroInfo selectedHero = listBox5.SelectedItem as HeroInfo;
            if (selectedHero != null)
            {
                // Adds a death mark with the main hero as killer and the Murdered detail, then
                // rebuilds the list with the current filter.
                selectedHero.hero.AddDeathMark(Hero.MainHero, KillCharacterAction.KillCharacterActionDetail.Murdered);
                comboBox4_SelectedIndexChanged(sender, e);
            }
        }

        private void button18_Click(object sender, EventArgs e)
        {
            HeroInfo selectedHero = listBox5.SelectedItem as HeroInfo;
            if (selectedHero != null)
            {
                // Adds a death mark with no killer and the Lost detail, then rebuilds the list.
                selectedHero.hero.AddDeathMark(null, KillCharacterAction.KillCharacterActionDetail.Lost);
                comboBox4_SelectedIndexChanged(sender, e);
            }
        }

        private void UpdateCompanionList()
        {
            // The main hero comes first: the fallback to index 0 picks the main hero's party.
            companionList.Items.Clear();
            companionList.Items.Add(new HeroInfo(Hero.MainHero.Name.ToString(), Hero.MainHero));
            // Each companion of the player clan follows the main hero in the list.
            foreach (Hero hero in Clan.PlayerClan.Companions) companionList.Items.Add(new HeroInfo(hero.Name.ToString(), hero));
        }

        /// <summary>
        /// Lists one item per element of the hero's party member roster; the caller must make sure
        /// the hero has a party.
        /// </summary>
        private void UpdateRosterList(Hero hero)
        {
            _roasterList.Items.Clear();
            foreach (TroopRosterElement troop in hero.PartyBelongedTo.Party.MemberRoster.GetTroopRoster())
                _roasterList.Items.Add(new PartyTroopInfo(troop.Character.Name.ToString(), troop));
        }

        private void UpdateHeroInfo(HeroInfo info)
        {
            // The label both names the chosen party and is the control that opens the picker
            // again.
            label62.Text = info.hero.Name + "'s party (click to pick another)";
        }

        // Clears ("temizle") the main hero's XP.
        private void XpTemizle()
        {
            // Only the main hero's total XP is reset; other heroes edited in this form keep
            // theirs.
            Hero.MainHero.HeroDeveloper.TotalXp = 0;
        }

        protected override void Dispose(bool disposing)
        {
            // The designer's component container is disposed only on an explicit dispose, and only
            // if it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
