/*
 * Pairs a perk with a display name; ToString returns just that name, so lists show it.
 */
using TaleWorlds.CampaignSystem.CharacterDevelopment;

namespace EditLord
{
    public class PerkInfo
    {
        public string name;
        public PerkObject perk;

        public PerkInfo(string name, PerkObject perk)
        {
            this.name = name;
            this.perk = perk;
        }

        public override string ToString() => name;
    }
}
