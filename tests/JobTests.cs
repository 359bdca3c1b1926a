using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using EditLord;
using TaleWorlds.Core;
using TaleWorlds.ObjectSystem;
using TaleWorlds.CampaignSystem;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a job on the example's campaign through the form's controls.
public class JobTests : IDisposable
{
    private readonly EditLordForm form;

    public JobTests()
    {
        Example.Program.BuildCampaign();
        form = new EditLordForm();
        form.Show();
    }

    public void Dispose() => form.Dispose();

    private static Hero Find(string name) => MBObjectManager.Instance.GetObjectTypeList<Hero>().First(h => h.Name.ToString() == name);

    private static void Pick(ListBox box, string name) => box.SelectedItem = box.Items.Cast<object>().First(i => i.ToString() == name);

    [Fact]
    public void PickingAHeroShowsItsFocusCultureAndPerks()
    {
        Find("Bera").HeroDeveloper.AddFocus(DefaultSkills.Medicine, 2);
        Pick(form.listBox3, "Bera");
        Assert.Equal(2, form.foc17.Value);
        Assert.Equal("Northmen", form.comboBox5.Text);
        Assert.Equal(8, form.perkBox.Items.Count);
    }
}
