// Stand-in for the game's party and settlement API (the host is not on these machines): only the
// members this project calls, each working plainly on its own state.
using System.Collections.Generic;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.Settlements.Buildings;

namespace TaleWorlds.CampaignSystem.Roster
{
    public struct TroopRosterElement
    {
        public CharacterObject Character;
        public int Number { get; set; }
    }

    public class TroopRoster
    {
        private readonly List<TroopRosterElement> _troops = new List<TroopRosterElement>();

        // Copies of the roster's elements.
        public List<TroopRosterElement> GetTroopRoster() => new List<TroopRosterElement>(_troops);

        /// <summary>
        /// insertAtFront is ignored in this stub, so a new troop always goes to the end, whereas
        /// the game's roster puts it first when the flag is set.
        /// </summary>
        public void AddToCounts(CharacterObject character, int count, bool insertAtFront = false)
        {
            int i = _troops.FindIndex(t => t.Character == character);
            if (i == -1) { _troops.Add(new TroopRosterElement { Character = character }); i = _troops.Count - 1; }
            var troop = _troops[i];
            troop.Number += count;
            if (troop.Number <= 0) _troops.RemoveAt(i);
            else _troops[i] = troop;
        }
    }
}

namespace TaleWorlds.CampaignSystem.Party
{
    public class PartyBase
    {
        public readonly TroopRoster MemberRoster = new TroopRoster();
        public void AddElementToMemberRoster(CharacterObject element, int count) { MemberRoster.AddToCounts(element, count); }
    }

    public class MobileParty
    {
        public readonly PartyBase Party = new PartyBase();
        public Hero LeaderHero { get; }
        public Vec2 Position2D { get; set; }
        public Settlement TargetSettlement { get; private set; }
        public MobileParty TargetParty { get; private set; }

        public MobileParty(Hero leader)
        {
            LeaderHero = leader;
            leader.PartyBelongedTo = this;
        }

        public static MobileParty MainParty => Hero.MainHero.PartyBelongedTo;

        public void SetMoveGoToSettlement(Settlement settlement) { TargetSettlement = settlement; TargetParty = null; }
        public void SetMoveEngageParty(MobileParty party) { TargetParty = party; TargetSettlement = null; }
    }
}

namespace TaleWorlds.CampaignSystem.Settlements
{
    public class Settlement : MBObjectBase
    {
        public TextObject Name { get; set; }
        public Clan OwnerClan { get; set; }
        public Town Town { get; set; }
        public Village Village { get; set; }
        public Vec2 GatePosition { get; set; }

        public bool IsTown => Town != null && !Town.IsCastle;
        public bool IsCastle => Town != null && Town.IsCastle;
        public bool IsVillage => Village != null;
        public static List<Settlement> All => MBObjectManager.Instance.GetObjectTypeList<Settlement>();

        public TextObject GetName() => Name;
        public override string ToString() => Name.ToString();
    }

    public class Town
    {
        public bool IsCastle { get; set; }
        public float Prosperity { get; set; }
        public float Militia { get; set; }
        public float Loyalty { get; set; }
        public int GarrisonChange { get; set; }
        public float FoodStocks { get; set; }
        public float Security { get; set; }
        public int Gold { get; set; }
        public bool HasTournament { get; set; }
        public List<Building> Buildings { get; } = new List<Building>();
        public Queue<Building> BuildingsInProgress { get; } = new Queue<Building>();

        public void ChangeGold(int amount) { Gold += amount; }
    }

    public class Village
    {
        public float Hearth { get; set; }
        public float Militia { get; set; }
    }
}

namespace TaleWorlds.CampaignSystem.Settlements.Buildings
{
    public class Building
    {
        public string Name { get; set; }
        public int CurrentLevel { get; set; }
        public void LevelUp() { CurrentLevel++; }
    }
}
