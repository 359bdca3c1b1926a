/*
 * Pairs a troop roster element with a display name; ToString returns just that name for list
 * display.
 */
using TaleWorlds.CampaignSystem.Roster;

namespace EditLord
{
    public class PartyTroopInfo
    {
        public string name;
        public TroopRosterElement troop;

        public PartyTroopInfo(string name, TroopRosterElement troop)
        {
            this.name = name;
            this.troop = troop;
        }

        public override string ToString() => name;
    }
}
