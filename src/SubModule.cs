using TaleWorlds.CampaignSystem;
using TaleWorlds.InputSystem;
using TaleWorlds.MountAndBlade;

namespace EditLord
{
    // The module class that the game creates from SubModule.xml and ticks every frame.
    public class SubModule : MBSubModuleBase
    {
        protected override void OnApplicationTick(float dt)
        {
            // In a campaign, F10 opens the editor; the campaign waits while the window is open.
            if (Campaign.Current != null && Input.IsKeyReleased(InputKey.F10))
            {
                using (var form = new EditLordForm()) form.ShowDialog();
            }
        }
    }
}
