/*
 * UI tests for the Email window, driven through its named controls. Saved settings appear on
 * opening, and closing only hides the window. Provider presets and the default and edit buttons
 * fill and unlock fields, Apply saves valid input, and a missing password blocks saving with a
 * message in the current language. The last test checks that validAtSym accepts only name@domain.
 */
using HUM232U.Properties;
using System.Windows.Forms;
using Xunit;

namespace HUM232U.Tests
{
    public class EmailWindowTests : Harness
    {
        /// <summary>
        /// The smallest valid input: a sender name with its domain kept apart, a full recipient
        /// address, and the host and port as text.
        /// </summary>
        void FillValid()
        {
            Find<TextBox>("tbx_sendEMailName").Text = "alert";
            Find<TextBox>("textBox5").Text = "example.com";
            Find<TextBox>("tbx_sendEMailPassword").Text = "secret";
            Find<TextBox>("tbx_receviceEmailName").Text = "ops@example.com";
            Find<TextBox>("textBox4").Text = "127.0.0.1";
            Find<TextBox>("txtPort").Text = "2525";
        }

        [Fact]
        public void OpeningShowsSavedSettingsAndClosingOnlyHides()
        {
            Settings.Default.fromemail = "alert";
            Settings.Default.toemail2 = "boss@example.com";
            Settings.Default.STMPPort = 2525;
            Settings.Default.Save();

            OpenEmail();
            Assert.Equal("alert", Find<TextBox>("tbx_sendEMailName").Text);
            Assert.Equal("boss@example.com", Find<TextBox>("tbx_receviceEmailName2").Text);
            Assert.Equal("2525", Find<TextBox>("txtPort").Text);

            // Close leaves the window hidden but not disposed, so the main form can show it again.
            email.Close();
            Assert.False(email.Visible);
            Assert.False(email.IsDisposed);
        }

        [Fact]
        public void ProviderPresetDefaultAndEditFillTheServerFields()
        {
            OpenEmail();
            // Index 2 of the provider list fills the host and domain boxes.
            Find<ComboBox>("comboBox_emailType").SelectedIndex = 2;
            Assert.Equal("smtp.gmail.com", Find<TextBox>("textBox4").Text);
            Assert.Equal("gmail.com", Find<TextBox>("textBox5").Text);

            Find<Button>("defaultbtn").PerformClick();
            Assert.Equal("sensoralert", Find<TextBox>("tbx_sendEMailName").Text);
            Assert.Equal("25", Find<TextBox>("txtPort").Text);

            // The server fields stay disabled until Edit is pressed.
            Assert.False(Find<TextBox>("textBox4").Enabled);
            Find<Button>("editbtn").PerformClick();
            Assert.True(Find<TextBox>("textBox4").Enabled);
            Assert.True(Find<TextBox>("tbx_sendEMailPassword").Enabled);
        }

        [Fact]
        public void ApplySavesValidInputForTheNextStart()
        {
            OpenEmail();
            FillValid();
            Find<CheckBox>("checkBox1").Checked = true;
            Find<TextBox>("tbx_TimeInterval").Text = "30";
            // A successful apply opens another form; this timer closes the first open form that is
            // neither window, so that PerformClick can return.
            Timer closeMessage = new Timer { Interval = 200 };
            closeMessage.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                    if (form != temper && form != email) { form.Close(); break; }
            };
            closeMessage.Start();
            Find<Button>("btn_applyemail").PerformClick();
            closeMessage.Dispose();

            // A new Settings loads from storage, so these checks show that Save ran, not only that
            // Default changed.
            Settings saved = new Settings();
            Assert.Equal("alert", saved.fromemail);
            Assert.Equal("ops@example.com", saved.toemail);
            Assert.Equal("127.0.0.1", saved.popsmtp);
            Assert.Equal(2525, saved.STMPPort);
            Assert.Equal(30, saved.Email_1by1IntervalMS);
            Assert.True(saved.isSLL);
            // The 30 entered is taken as seconds.
            Assert.Equal(30000, Field<Timer>(email, "timer1by1Email").Interval);
        }

        [Fact]
        public void ApplyWithoutPasswordSaysSoInBothLanguagesAndSavesNothing()
        {
            OpenEmail();
            FillValid();
            Find<TextBox>("tbx_sendEMailPassword").Text = "";
            Find<CheckBox>("checkBox_Emailenable").Checked = true;
            Find<Button>("btn_applyemail").PerformClick();
            Assert.Equal("Please enter a password", Find<Label>("label_MSG").Text);
            Assert.Contains("Please enter a password", temper.richTextBox_log.Text);
            // The failed apply also clears the enable box and leaves fromemail at its empty
            // default.
            Assert.False(Find<CheckBox>("checkBox_Emailenable").Checked);
            Assert.Equal("", new Settings().fromemail);

            // The message language follows utils at apply time, without reopening the window.
            Settings.Default.utils = 0;
            Find<Button>("btn_applyemail").PerformClick();
            Assert.Equal("请输入密码", Find<Label>("label_MSG").Text);
        }

        [Fact]
        public void ValidAtSymTakesOnlyNameAtDomain()
        {
            RDingHelp helps = new RDingHelp();
            // The domain needs at least one dot, and spaces are refused.
            Assert.True(helps.validAtSym("ops.team@mail.example.com"));
            Assert.False(helps.validAtSym("ops.example.com"));
            Assert.False(helps.validAtSym("ops@"));
            Assert.False(helps.validAtSym("ops@example"));
            Assert.False(helps.validAtSym("a b@example.com"));
        }
    }
}
