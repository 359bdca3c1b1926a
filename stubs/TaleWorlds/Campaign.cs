// Stand-in for the game's campaign API (the host is not on these machines): only the members this
// project calls, each working plainly on its own state.
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.CharacterDevelopment;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;

namespace TaleWorlds.CampaignSystem
{
    public class Campaign
    {
        // Set by the host while a campaign runs.
        public static Campaign Current { get; set; }
    }

    public struct CampaignTime
    {
        private readonly double _years;
        private CampaignTime(double years) { _years = years; }
        // The host's clock.
        public static CampaignTime Now { get; set; }
        public static CampaignTime Years(float years) => new CampaignTime(years);
        public double ToYears => _years;
        public static CampaignTime operator -(CampaignTime a, CampaignTime b) => new CampaignTime(a._years - b._years);
    }

    public static class CampaignOptions
    {
        public enum Difficulty { VeryEasy, Easy, Realistic }
        public static Difficulty RecruitmentDifficulty { get; set; }
    }

    public class CampaignEventDispatcher
    {
        public static CampaignEventDispatcher Instance { get; } = new CampaignEventDispatcher();
        // The game tells its behaviours here; none listens in this stand-in.
        public void OnHeroCreated(Hero hero, bool isBornNaturally) { }
    }

    public class CultureObject : MBObjectBase
    {
        public TextObject Name { get; set; }
    }

    public class CharacterObject
    {
        public TextObject Name { get; set; }
        public static CharacterObject PlayerCharacter => Hero.MainHero.CharacterObject;
    }

    public class Clan
    {
        public TextObject Name { get; set; }
        public Hero Leader { get; set; }
        public readonly List<Hero> Companions = new List<Hero>();
        public static Clan PlayerClan => Hero.MainHero.Clan;
    }

    public class Hero : MBObjectBase
    {
        public enum CharacterStates { Active, Released, Prisoner, Dead }

        private readonly Dictionary<Hero, int> _relations = new Dictionary<Hero, int>();
        private CampaignTime _birthDay;

        public Hero() { HeroDeveloper = new HeroDeveloper(); }

        public static Hero MainHero { get; set; }
        public static IEnumerable<Hero> AllAliveHeroes => MBObjectManager.Instance.GetObjectTypeList<Hero>().Where(h => h.HeroState != CharacterStates.Dead);

        private TextObject _name;
        public TextObject Name { get => _name; set { _name = value; CharacterObject = new CharacterObject { Name = value }; } }
        public CharacterObject CharacterObject { get; private set; }
        public HeroDeveloper HeroDeveloper { get; }
        public Clan Clan { get; set; }
        public CultureObject Culture { get; set; }
        public CharacterStates HeroState { get; private set; }
        public bool IsWanderer { get; set; }
        public bool HasMet { get; set; }
        public int Gold { get; private set; }
        public int HitPoints { get; set; }
        public int MaxHitPoints { get; set; }
        public MobileParty PartyBelongedTo { get; set; }
        public Settlement CurrentSettlement { get; set; }
        public Hero Killer { get; private set; }
        public KillCharacterAction.KillCharacterActionDetail DeathDetail { get; private set; }

        public bool IsActive => HeroState == CharacterStates.Active;
        public bool IsPrisoner => HeroState == CharacterStates.Prisoner;
        public bool IsFactionLeader => Clan != null && Clan.Leader == this;
        public bool IsPartyLeader => PartyBelongedTo != null && PartyBelongedTo.LeaderHero == this;
        public bool CanBeCompanion => IsWanderer && Clan == null;
        public float Age => (float)(CampaignTime.Now - _birthDay).ToYears;

        public void ChangeState(CharacterStates state) { HeroState = state; }
        public void ChangeHeroGold(int amount) { Gold += amount; }
        public void SetBirthDay(CampaignTime birthDay) { _birthDay = birthDay; }
        public Vec3 GetPosition() => PartyBelongedTo == null ? new Vec3() : new Vec3(PartyBelongedTo.Position2D);

        public void SetPersonalRelation(Hero other, int value) { _relations[other] = value; other._relations[this] = value; }
        private int RelationWith(Hero other) => _relations.TryGetValue(other, out int value) ? value : 0;
        public float GetRelationWithPlayer() => RelationWith(MainHero);
        public bool IsFriend(Hero other) => RelationWith(other) >= 10;
        public bool IsEnemy(Hero other) => RelationWith(other) <= -10;

        public bool GetPerkValue(PerkObject perk) => HeroDeveloper.Perks.Contains(perk);
        public void ClearPerks() { HeroDeveloper.Perks.Clear(); }

        // Marks the hero dead at once, keeping who killed it and how.
        public void AddDeathMark(Hero killer, KillCharacterAction.KillCharacterActionDetail detail)
        {
            HeroState = CharacterStates.Dead;
            Killer = killer;
            DeathDetail = detail;
        }
    }
}

namespace TaleWorlds.CampaignSystem.CharacterDevelopment
{
    public class PerkObject : MBObjectBase
    {
        public TextObject Name { get; set; }
        public TextObject Description { get; set; }
        public SkillObject Skill { get; set; }
        public PerkObject AlternativePerk { get; set; }
        public static List<PerkObject> All => MBObjectManager.Instance.GetObjectTypeList<PerkObject>();
    }

    public class HeroDeveloper
    {
        private readonly Dictionary<SkillObject, int> _focus = new Dictionary<SkillObject, int>();
        public readonly HashSet<PerkObject> Perks = new HashSet<PerkObject>();
        public int TotalXp { get; set; }

        public int GetFocus(SkillObject skill) => _focus.TryGetValue(skill, out int focus) ? focus : 0;
        /// <summary>
        /// This stub ignores checkUnspentFocusPoints and adds the amount with no limit, whereas the
        /// game's HeroDeveloper uses that flag to charge the hero's unspent focus points.
        /// </summary>
        public void AddFocus(SkillObject skill, int amount, bool checkUnspentFocusPoints = true) { _focus[skill] = GetFocus(skill) + amount; }
        public void AddPerk(PerkObject perk) { Perks.Add(perk); }
    }
}

namespace TaleWorlds.CampaignSystem.Actions
{
    public static class KillCharacterAction
    {
        public enum KillCharacterActionDetail { None, Murdered, Lost }
    }

    public static class AddCompanionAction
    {
        public static void Apply(Clan clan, Hero hero)
        {
            hero.Clan = clan;
            clan.Companions.Add(hero);
        }
    }

    public static class AddHeroToPartyAction
    {
        /// <summary>
        /// showNotification is ignored in this stub; the game uses it to decide whether a
        /// notification is shown.
        /// </summary>
        public static void Apply(Hero hero, MobileParty party, bool showNotification = true)
        {
            hero.PartyBelongedTo = party;
            party.Party.AddElementToMemberRoster(hero.CharacterObject, 1);
        }
    }
}

namespace TaleWorlds.CampaignSystem.Conversation
{
    public class ConversationCharacterData
    {
        public readonly CharacterObject Character;
        public ConversationCharacterData(CharacterObject character) { Character = character; }
    }
}

namespace TaleWorlds.CampaignSystem.Encounters
{
    public static class CampaignMission
    {
        // The host would open the conversation scene; the stand-in keeps who talks to whom.
        public static ConversationCharacterData[] OpenedConversation { get; private set; }

        public static void OpenConversationMission(ConversationCharacterData player, ConversationCharacterData conversee, string specialScene = "", string sceneLevels = "")
        {
            OpenedConversation = new[] { player, conversee };
        }
    }
}

namespace TaleWorlds.CampaignSystem.MapEvents
{
    // The game's map events; the form names the namespace but calls nothing from it.
    public class MapEvent { }
}
