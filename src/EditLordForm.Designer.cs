using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EditLord
{
    partial class EditLordForm
    {
        private IContainer components = null;
        internal ToolTip toolTip1;
        internal ListBox listBox3, listBox4, listBox5, companionList, _roasterList, perkBox;
        internal ComboBox comboBox3, comboBox4, comboBox5;
        internal NumericUpDown foc15, foc16, foc17, foc18, prosporhearthNum, numMilitia, numLoyalty, numGarrison, numFood, numSecurity,
            numericUpDown38, numericUpDown39, numericUpDown2, denarForHero, characterAge;
        internal Button button11, button12, button13, button14, button15, button16, button17, button18, completeAll, allPerks, resetPerks, talkBtn, killHero;
        internal CheckBox checkBox1, cheatMode;
        internal Label prosporhearthLabel, label51, label55, label57, label62, infoText;

        // Places a control in its group box.
        private static T Put<T>(Control parent, T control, int x, int y, int width, int height, string text = null) where T : Control
        {
            control.SetBounds(x, y, width, height);
            if (text != null) control.Text = text;
            parent.Controls.Add(control);
            return control;
        }

        private static NumericUpDown Number(Control parent, int x, int y, int minimum, int maximum, int width = 60)
        {
            return Put(parent, new NumericUpDown { Minimum = minimum, Maximum = maximum }, x, y, width, 20);
        }

        private void InitializeComponent()
        {
            components = new Container();
            toolTip1 = new ToolTip(components);
            var heroGroup = Put(this, new GroupBox(), 8, 8, 480, 330, "Hero");
            var settlementGroup = Put(this, new GroupBox(), 8, 345, 480, 280, "Settlements");
            var finderGroup = Put(this, new GroupBox(), 496, 8, 480, 330, "Find heroes");
            var partyGroup = Put(this, new GroupBox(), 496, 345, 480, 280, "Party");

            listBox3 = Put(heroGroup, new ListBox(), 8, 20, 160, 300);
            Put(heroGroup, new Label(), 176, 20, 300, 18, "Focus: Trade, Steward, Medicine, Engineering");
            foc15 = Number(heroGroup, 176, 40, 0, 5, 50);
            foc16 = Number(heroGroup, 232, 40, 0, 5, 50);
            foc17 = Number(heroGroup, 288, 40, 0, 5, 50);
            foc18 = Number(heroGroup, 344, 40, 0, 5, 50);
            comboBox5 = Put(heroGroup, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, 176, 70, 200, 20);
            perkBox = Put(heroGroup, new ListBox(), 176, 100, 296, 120);
            checkBox1 = Put(heroGroup, new CheckBox { Visible = false }, 176, 222, 200, 20, "Hero has this perk");
            infoText = Put(heroGroup, new Label(), 176, 244, 296, 36);
            allPerks = Put(heroGroup, new Button(), 176, 284, 70, 36, "All perks");
            button17 = Put(heroGroup, new Button(), 250, 284, 80, 36, "All perks, multi-perks");
            resetPerks = Put(heroGroup, new Button(), 334, 284, 64, 36, "Clear perks");
            button11 = Put(heroGroup, new Button(), 402, 284, 70, 36, "Add to my party");

            comboBox3 = Put(settlementGroup, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, 8, 20, 200, 20);
            comboBox3.Items.AddRange(new object[] { "Towns and castles", "Villages" });
            listBox4 = Put(settlementGroup, new ListBox(), 8, 50, 200, 220);
            prosporhearthLabel = Put(settlementGroup, new Label(), 216, 20, 120, 18, "Prosperity");
            prosporhearthNum = Number(settlementGroup, 216, 40, 0, 1000000, 90);
            Put(settlementGroup, new Label(), 216, 68, 256, 18, "Militia, Loyalty, Garrison change");
            numMilitia = Number(settlementGroup, 216, 88, 0, 100000, 80);
            numLoyalty = Number(settlementGroup, 302, 88, 0, 100, 80);
            numGarrison = Number(settlementGroup, 388, 88, -10000, 10000, 80);
            Put(settlementGroup, new Label(), 216, 116, 256, 18, "Food, Security");
            numFood = Number(settlementGroup, 216, 136, -100000, 100000, 80);
            numSecurity = Number(settlementGroup, 302, 136, 0, 100, 80);
            label51 = Put(settlementGroup, new Label(), 216, 164, 80, 18, "Gold");
            numericUpDown38 = Number(settlementGroup, 216, 184, 0, 100000000, 100);
            label55 = Put(settlementGroup, new Label { Visible = false }, 330, 186, 140, 18, "Tournament here");
            button13 = Put(settlementGroup, new Button(), 216, 220, 120, 40, "Finish buildings in progress");
            completeAll = Put(settlementGroup, new Button(), 344, 220, 120, 40, "All buildings to level 3");

            comboBox4 = Put(finderGroup, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, 8, 20, 200, 20);
            comboBox4.Items.AddRange(new object[] { "Faction leaders", "Party leaders", "Possible companions", "Enemies", "Friends", "Prisoners", "Everyone" });
            listBox5 = Put(finderGroup, new ListBox(), 8, 50, 200, 270);
            label57 = Put(finderGroup, new Label(), 216, 20, 200, 18, "Relationship");
            numericUpDown39 = Number(finderGroup, 216, 40, -100, 100);
            Put(finderGroup, new Label(), 216, 68, 200, 18, "Gold, Age");
            denarForHero = Number(finderGroup, 216, 88, 0, 100000000, 100);
            characterAge = Number(finderGroup, 322, 88, 0, 200);
            button12 = Put(finderGroup, new Button(), 216, 124, 120, 28, "Visit");
            button14 = Put(finderGroup, new Button(), 344, 124, 120, 28, "Travel to");
            talkBtn = Put(finderGroup, new Button(), 216, 158, 120, 28, "Talk");
            button16 = Put(finderGroup, new Button { Visible = false }, 344, 158, 120, 28, "Release");
            button15 = Put(finderGroup, new Button { Visible = false }, 344, 192, 120, 28, "Recruit");
            killHero = Put(finderGroup, new Button(), 216, 226, 120, 28, "Kill");
            button18 = Put(finderGroup, new Button(), 344, 226, 120, 28, "Disappear");

            label62 = Put(partyGroup, new Label { Cursor = Cursors.Hand }, 8, 20, 400, 18, "Click here to pick whose party to show");
            companionList = Put(partyGroup, new ListBox { Visible = false }, 8, 40, 200, 120);
            _roasterList = Put(partyGroup, new ListBox(), 8, 40, 200, 230);
            companionList.BringToFront();
            Put(partyGroup, new Label(), 216, 40, 200, 18, "Troop count");
            numericUpDown2 = Number(partyGroup, 216, 60, 0, 100000, 80);
            cheatMode = Put(partyGroup, new CheckBox(), 216, 100, 250, 20, "Realistic recruitment");

            listBox3.SelectedIndexChanged += listBox3_SelectedIndexChanged;
            foc15.ValueChanged += foc15_ValueChanged;
            foc16.ValueChanged += foc16_ValueChanged;
            foc17.ValueChanged += foc17_ValueChanged;
            foc18.ValueChanged += foc18_ValueChanged;
            foc15.Enter += foc15_Enter;
            foc16.Enter += foc16_Enter;
            foc17.Enter += foc17_Enter;
            foc18.Enter += foc18_Enter;
            comboBox5.SelectedIndexChanged += comboBox5_SelectedIndexChanged;
            perkBox.SelectedIndexChanged += perkBox_SelectedIndexChanged;
            checkBox1.CheckedChanged += checkBox1_CheckedChanged;
            allPerks.Click += allPerks_Click;
            button17.Click += button17_Click;
            resetPerks.Click += resetPerks_Click;
            button11.Click += button11_Click;
            comboBox3.SelectedIndexChanged += comboBox3_SelectedIndexChanged;
            listBox4.SelectedIndexChanged += listBox4_SelectedIndexChanged;
            prosporhearthNum.ValueChanged += prosporhearthNum_ValueChanged;
            numFood.ValueChanged += numFood_ValueChanged;
            numSecurity.ValueChanged += numSecurity_ValueChanged;
            numericUpDown38.ValueChanged += numericUpDown38_ValueChanged;
            button13.Click += button13_Click;
            completeAll.Click += completeAll_Click;
            comboBox4.SelectedIndexChanged += comboBox4_SelectedIndexChanged;
            listBox5.SelectedIndexChanged += listBox5_SelectedIndexChanged;
            numericUpDown39.ValueChanged += numericUpDown39_ValueChanged;
            denarForHero.ValueChanged += denarForHero_ValueChanged;
            characterAge.ValueChanged += characterAge_ValueChanged;
            button12.Click += button12_Click;
            button14.Click += button14_Click;
            talkBtn.Click += talkBtn_Click;
            button16.Click += button16_Click;
            button15.Click += button15_Click;
            killHero.Click += killHero_Click;
            button18.Click += button18_Click;
            label62.Click += label62_Click;
            companionList.SelectedIndexChanged += companionList_SelectedIndexChanged;
            numericUpDown2.ValueChanged += numericUpDown2_ValueChanged;
            cheatMode.CheckedChanged += cheatMode_CheckedChanged;
            FormClosing += EditLordForm_FormClosing;

            ClientSize = new Size(984, 633);
            Text = "Edit Lord";
        }
    }
}
