// Plays the game's part (the game is not on these machines): builds a small campaign, loads the
// module as the game does, presses its hotkey, and prints the campaign when the window closes.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;
using TaleWorlds.InputSystem;
using TaleWorlds.MountAndBlade;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.CharacterDevelopment;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.Settlements.Buildings;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Windows Forms dialogs need a single-threaded apartment, and the module's F10 handler
        /// calls ShowDialog on the thread that ticks it, which here is the main thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Comes first because it installs a fresh object manager and clears Campaign.Current,
            // so anything registered or set before this call would not carry over.
            BuildCampaign();
            MBSubModuleBase module = LoadModule();
            // Must follow BuildCampaign, which sets this to null; the module ignores F10 while no
            // campaign is current.
            Campaign.Current = new Campaign();
            // Holds F10 as released for exactly the one tick below; clearing it right after keeps
            // any later tick from opening the window again.
            Input.ReleasedKeys.Add(InputKey.F10);
            // The module's tick shows the editor with ShowDialog, so this call returns only once
            // the window closes, and PrintCampaign then sees every edit.
            module.ApplicationTick(0.016f);
            Input.ReleasedKeys.Clear();
            PrintCampaign();
        }

        // Reads the module descriptor, loads the DLL it names and creates the class it names.
        public static MBSubModuleBase LoadModule()
        {
            // The descriptor and the DLL it names are looked up in the folder of the running
            // executable, not in the working directory.
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Only the first SubModule element is used; if SubModules, SubModule or a child read
            // below is absent, Element returns null and the chain throws NullReferenceException.
            XElement subModule = XDocument.Load(Path.Combine(folder, "SubModule.xml")).Root.Element("SubModules").Element("SubModule");
            Assembly dll = Assembly.LoadFrom(Path.Combine(folder, subModule.Element("DLLName").Attribute("value").Value));
            // The type name must be a full name inside that DLL with a parameterless constructor;
            // GetType returns null for an unknown name and CreateInstance then throws.
            return (MBSubModuleBase)Activator.CreateInstance(dll.GetType(subModule.Element("SubModuleClassType").Attribute("value").Value));
        }

        /// <summary>
        /// The four skills in the order the editor's focus row lists them; BuildCampaign makes
        /// perks for each, and Focus prints them in this order.
        /// </summary>
        private static readonly SkillObject[] Skills = { DefaultSkills.Trade, DefaultSkills.Steward, DefaultSkills.Medicine, DefaultSkills.Engineering };

        private static TextObject Text(string text) => new TextObject(text);

        /// <summary>
        /// Gold starts at zero and has no public setter, so ChangeHeroGold adds the whole amount.
        /// The birthday is placed age years before CampaignTime.Now, so Age reads back the same
        /// value: with Now at 1084 and age 30 the birthday is 1054 and Age gives 30. A nonzero
        /// relation is stored with Hero.MainHero on both sides, so such heroes must be created
        /// after MainHero is set.
        /// </summary>
        private static Hero NewHero(string name, Clan clan, CultureObject culture, int gold, float age, int relation = 0)
        {
            var hero = new Hero { Name = Text(name), Clan = clan, Culture = culture, HitPoints = 100, MaxHitPoints = 100 };
            hero.ChangeHeroGold(gold);
            hero.SetBirthDay(CampaignTime.Now - CampaignTime.Years(age));
            if (relation != 0) hero.SetPersonalRelation(Hero.MainHero, relation);
            return hero;
        }

        public static void BuildCampaign()
        {
            // A fresh manager comes first, because every culture, hero, perk and settlement
            // registers itself with the current manager as it is constructed.
            MBObjectManager.Instance = new MBObjectManager();
            Campaign.Current = null;
            CampaignOptions.RecruitmentDifficulty = CampaignOptions.Difficulty.VeryEasy;
            // The clock is set before any hero exists, because NewHero dates birthdays back from
            // it.
            CampaignTime.Now = CampaignTime.Years(1084);
            var empire = new CultureObject { Name = Text("Empire") };
            var north = new CultureObject { Name = Text("Northmen") };
            // No hero gets this culture; creating it still registers it, so the manager lists
            // three cultures.
            new CultureObject { Name = Text("Highlanders") };
            foreach (SkillObject skill in Skills)
            {
                // Each skill gets two perks, for example "Trade I" and "Trade II", linked as each
                // other's alternative; all eight register in PerkObject.All in this order.
                var first = new PerkObject { Name = Text(skill.Name + " I"), Description = Text("First " + skill.Name + " perk"), Skill = skill };
                var second = new PerkObject { Name = Text(skill.Name + " II"), Description = Text("Second " + skill.Name + " perk"), Skill = skill, AlternativePerk = first };
                first.AlternativePerk = second;
            }

            var playerClan = new Clan { Name = Text("Player clan") };
            var otherClan = new Clan { Name = Text("Northern clan") };
            // Created with relation 0, so NewHero never looks up Hero.MainHero while it is still
            // unset.
            Hero.MainHero = NewHero("Aldric", playerClan, empire, 1000, 30);
            Hero.MainHero.HitPoints = 120;
            Hero.MainHero.HeroDeveloper.TotalXp = 500;
            playerClan.Leader = Hero.MainHero;
            // The constructor sets the hero's PartyBelongedTo, which is what MobileParty.MainParty
            // later reads.
            var mainParty = new MobileParty(Hero.MainHero) { Position2D = new Vec2(10, 10) };
            mainParty.Party.AddElementToMemberRoster(new CharacterObject { Name = Text("Recruit") }, 10);
            mainParty.Party.AddElementToMemberRoster(new CharacterObject { Name = Text("Archer") }, 5);

            var town = new Settlement { Name = Text("Harbor"), OwnerClan = playerClan, GatePosition = new Vec2(30, 20),
                Town = new Town { Prosperity = 4200.5f, Militia = 150, Loyalty = 60, GarrisonChange = -2, FoodStocks = 80, Security = 55, Gold = 20000, HasTournament = true } };
            var walls = new Building { Name = "Walls", CurrentLevel = 1 };
            var market = new Building { Name = "Market", CurrentLevel = 2 };
            town.Town.Buildings.AddRange(new[] { walls, market, new Building { Name = "Barracks", CurrentLevel = 1 } });
            // The queue holds the same Building objects as the list above, so a level change made
            // through either shows in both; Barracks is not queued, leaving two in progress.
            town.Town.BuildingsInProgress.Enqueue(walls);
            town.Town.BuildingsInProgress.Enqueue(market);
            new Settlement { Name = Text("Stonewatch"), OwnerClan = playerClan, GatePosition = new Vec2(40, 25),
                Town = new Town { IsCastle = true, Prosperity = 900, Militia = 80, Loyalty = 50, GarrisonChange = 1, FoodStocks = 40, Security = 70, Gold = 3000 } };
            // Has a Village and no Town, so it counts as a village and PrintCampaign never reads
            // its Town.
            new Settlement { Name = Text("Millbrook"), OwnerClan = playerClan, GatePosition = new Vec2(35, 15), Village = new Village { Hearth = 350.7f, Militia = 20 } };
            var otherTown = new Settlement { Name = Text("Redhold"), OwnerClan = otherClan, GatePosition = new Vec2(60, 50),
                Town = new Town { Prosperity = 5000, Militia = 200, Loyalty = 70, FoodStocks = 90, Security = 60, Gold = 30000 } };

            // Relation 15 is at least 10, so IsFriend counts this hero a friend of the player, and
            // the party made next makes the hero a party leader.
            Hero withParty = NewHero("Bera", playerClan, north, 300, 25, 15);
            new MobileParty(withParty) { Position2D = new Vec2(20, 5) }.Party.AddElementToMemberRoster(new CharacterObject { Name = Text("Scout") }, 3);
            // No party, but placed in the town, so this companion is found there rather than on
            // the map.
            Hero withoutParty = NewHero("Cole", playerClan, empire, 200, 40, 5);
            withoutParty.CurrentSettlement = town;
            // Added straight to the list, so neither hero goes through AddCompanionAction.
            playerClan.Companions.AddRange(new[] { withParty, withoutParty });

            // A wanderer with no clan, which is what CanBeCompanion requires.
            Hero wanderer = NewHero("Dara", null, north, 50, 22.4f);
            wanderer.IsWanderer = true;
            wanderer.CurrentSettlement = town;
            // Relation -20 is at most -10, so IsEnemy holds against the player, and the state
            // becomes Prisoner.
            NewHero("Egil", otherClan, north, 10, 35, -20).ChangeState(Hero.CharacterStates.Prisoner);
            // Becomes the other clan's leader two lines down, which makes IsFactionLeader true.
            Hero leader = NewHero("Fenn", otherClan, north, 9000, 50, 25);
            leader.CurrentSettlement = otherTown;
            otherClan.Leader = leader;
            Hero partyLeader = NewHero("Garo", otherClan, north, 700, 33, -30);
            new MobileParty(partyLeader) { Position2D = new Vec2(55, 45) }.Party.AddElementToMemberRoster(new CharacterObject { Name = Text("Raider") }, 20);
        }

        /// <summary>
        /// Keeps the perks this hero holds, in PerkObject.All order; a hero with none gives an
        /// empty string.
        /// </summary>
        public static string Perks(Hero hero) => string.Join(", ", PerkObject.All.Where(hero.GetPerkValue).Select(p => p.Name.ToString()));

        /// <summary>
        /// A skill that was never given focus reads 0, so a fresh hero prints "Trade 0 Steward 0
        /// Medicine 0 Engineering 0".
        /// </summary>
        private static string Focus(Hero hero) =>
            string.Join(" ", Skills.Select(s => s.Name + " " + hero.HeroDeveloper.GetFocus(s)));

        /// <summary>
        /// Each element prints as name and count, such as "Recruit 10, Archer 5" for the main
        /// party.
        /// </summary>
        public static string Troops(MobileParty party) =>
            string.Join(", ", party.Party.MemberRoster.GetTroopRoster().Select(t => t.Character.Name + " " + t.Number));

        public static void PrintCampaign()
        {
            // Heroes come in creation order and include dead ones, unlike Hero.AllAliveHeroes.
            foreach (Hero hero in MBObjectManager.Instance.GetObjectTypeList<Hero>())
            {
                // Only dead heroes get the killer and the manner of death; a death with no killer
                // prints "nobody".
                string death = hero.HeroState == Hero.CharacterStates.Dead ? $" ({hero.DeathDetail} by {hero.Killer?.Name.ToString() ?? "nobody"})" : "";
                // A hero with no clan, such as the wanderer, prints "none"; age prints with at
                // most one decimal, such as 22.4.
                Console.WriteLine($"{hero.Name}: {hero.HeroState}{death}, clan {hero.Clan?.Name.ToString() ?? "none"}, gold {hero.Gold}, relation {hero.GetRelationWithPlayer()}, " +
                    $"age {hero.Age:0.#}, culture {hero.Culture.Name}, focus {Focus(hero)}, perks [{Perks(hero)}]");
            }
            Console.WriteLine($"Main hero: XP {Hero.MainHero.HeroDeveloper.TotalXp}, hit points {Hero.MainHero.HitPoints}/{Hero.MainHero.MaxHitPoints}");
            foreach (Settlement s in Settlement.All)
            {
                // Villages have no Town, so this check must come before Town is read; every other
                // settlement built here has one.
                if (s.IsVillage) Console.WriteLine($"{s.Name}: hearth {s.Village.Hearth}");
                else Console.WriteLine($"{s.Name}: prosperity {s.Town.Prosperity}, security {s.Town.Security}, food {s.Town.FoodStocks}, gold {s.Town.Gold}, buildings " +
                    string.Join(", ", s.Town.Buildings.Select(b => b.Name + " " + b.CurrentLevel)) + $" ({s.Town.BuildingsInProgress.Count} in progress)");
            }
            MobileParty main = MobileParty.MainParty;
            // Each Set method on MobileParty clears the other target, so at most one is set; with
            // neither set, "nowhere" prints.
            Console.WriteLine($"Main party at {main.Position2D}, going to {main.TargetSettlement?.ToString() ?? main.TargetParty?.LeaderHero.Name.ToString() ?? "nowhere"}; troops {Troops(main)}");
            // Stays null until a conversation is opened, then prints both speakers, such as
            // "Aldric with Fenn".
            Console.WriteLine($"Recruitment difficulty {CampaignOptions.RecruitmentDifficulty}; conversation " +
                (CampaignMission.OpenedConversation == null ? "none" : string.Join(" with ", CampaignMission.OpenedConversation.Select(c => c.Character.Name.ToString()))));
        }
    }
}
