/*
 * Pairs a culture with a display name; ToString returns just the name, which WinForms lists show
 * for each item.
 */
using TaleWorlds.CampaignSystem;

namespace EditLord
{
    public class CultureInfo
    {
        public string name;
        public CultureObject culture;

        public CultureInfo(string name, CultureObject culture)
        {
            this.name = name;
            this.culture = culture;
        }

        public override string ToString() => name;
    }
}
