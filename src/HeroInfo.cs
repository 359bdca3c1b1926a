/*
 * Pairs a hero with a display name; ToString returns just that name for list display.
 */
using TaleWorlds.CampaignSystem;

namespace EditLord
{
    public class HeroInfo
    {
        public string name;
        public Hero hero;

        public HeroInfo(string name, Hero hero)
        {
            this.name = name;
            this.hero = hero;
        }

        public override string ToString() => name;
    }
}
