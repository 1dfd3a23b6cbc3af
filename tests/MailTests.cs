/*
 * End-to-end mail tests against a local SMTP server bound to loopback on a random port. Each test
 * points the shared settings at that server, feeds readings through the sensor file and
 * ReadSensor, fires the Email window's timer handlers directly, and waits for the received message
 * and the sent counter. They cover periodic mail content, alarms from saved settings, probe alarms
 * and a failed send.
 */
using HUM232U.Properties;
using netDumbster.smtp;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace HUM232U.Tests
{
    public class MailTests : Harness
    {
        /// <summary>
        /// One server per test instance; it is disposed after the windows.
        /// </summary>
        readonly SimpleSmtpServer server = Configuration.Configure().WithAddress(IPAddress.Loopback).WithRandomPort().Build();

        public MailTests()
        {
            Settings.Default.fromemail = "alert";
            Settings.Default.mailpop3smtp = "example.com";
            Settings.Default.fromemailpassword = "secret";
            Settings.Default.toemail = "ops@example.com";
            Settings.Default.popsmtp = "127.0.0.1";
            Settings.Default.STMPPort = server.Configuration.Port;
            Settings.Default.sendName = "Lab-1";
        }

        /// <summary>
        /// lb_allmail reads sent/attempted, judging by "1/1" here and "0/1" after a failed send.
        /// Waiting for both conditions keeps the label check from racing the server.
        /// </summary>
        SmtpMessage WaitForMail(string counted)
        {
            Assert.True(WaitFor(() => server.ReceivedEmailCount == 1 && Find<Label>("lb_allmail").Text == counted));
            return server.ReceivedEmail[0];
        }

        /// <summary>
        /// The saved flags alone start the alarm timer once the main window shows, while the Email
        /// window stays hidden.
        /// </summary>
        void StartWithSavedAlarm()
        {
            Settings.Default.Email_enableFlag = true;
            Settings.Default.Email_AlarmFlag = true;
            Settings.Default.Save();
            temper.Show();
            Assert.True(Field<Timer>(email, "timerAlarmEmail").Enabled);
            Assert.False(email.Visible);
        }

        [Fact]
        public void IntervalMailCarriesTheReadingAndIsCounted()
        {
            // The dew point for 25.5 °C at 45 % comes to about 12.7, hence the "12." prefix
            // checked below.
            Sensor("Temperature=25.5 HUM=45");
            temper.ReadSensor();
            OpenEmail();
            Find<TextBox>("tbx_say").Text = "Lab report";
            Find<CheckBox>("checkBox_1by1").Checked = true;
            Find<CheckBox>("checkBox_Emailenable").Checked = true;
            Assert.Equal(60000, Field<Timer>(email, "timer1by1Email").Interval);

            Tick(email, "timer1by1Email_Tick");
            SmtpMessage mail = WaitForMail("1/1");
            Assert.Equal("TEMPerX232: 25.50TEMP,45%RH Lab-1", mail.Subject);
            Assert.StartsWith("Lab report:  \n", mail.MessageParts[0].BodyData);
            Assert.Contains("\nHUM:\t45.00\nDEWpoint:\t12.", mail.MessageParts[0].BodyData);
            // Remain shows the 60-second default interval again after the tick.
            Assert.Equal("60", Find<Label>("label_Remain").Text);
        }

        [Fact]
        public void SavedAlarmRunsFromStartAndMailsOnlyOutOfRange()
        {
            Settings.Default.productType = 0;
            StartWithSavedAlarm();
            Sensor("state=3 Temperature=25 OutTemp=18.2");
            temper.ReadSensor();
            // The first tick, at 25, sends nothing; the second, at 60, is out of range under the
            // default limits.
            Tick(email, "timerAlarmEmail_Tick");
            Sensor("state=3 Temperature=60 OutTemp=18.2");
            temper.ReadSensor();
            Tick(email, "timerAlarmEmail_Tick");

            SmtpMessage mail = WaitForMail("1/1");
            Assert.Equal("TH2018: 60.00TEMP,18.20Lab-1", mail.Subject);
            // Both reads count toward the statistics: Max 60, Min 25, and AVG (25+60)/2 = 42.5.
            Assert.Contains("\nTemp:\t60.00\nMax:\t60.00\nMin:\t25.00\nAVG:\t42.50\n", mail.MessageParts[0].BodyData);
        }

        [Fact]
        public void ProbeAlarmNamesTheProbesOfTheState()
        {
            Settings.Default.productType = 0;
            Settings.Default.functionType = 5;
            StartWithSavedAlarm();
            Sensor("state=9 D1=20,40,0 D3=12,40,0");
            temper.ReadSensor();
            // D1 at 20 lies inside its 0 to 40 limits; the next reading, 41.5, goes above 40.
            Tick(email, "timerAlarmEmail_Tick");
            Sensor("state=9 D1=41.5,40,0 D3=12,40,0");
            temper.ReadSensor();
            Tick(email, "timerAlarmEmail_Tick");

            string body = WaitForMail("1/1").MessageParts[0].BodyData;
            Assert.Contains("\nInnerTempD1:\t41.50\nOuterTempD3:\t12.00\n", body);
            // State 9 lists only D1 and D3, so D2 never appears.
            Assert.DoesNotContain("D2", body);
        }

        [Fact]
        public void SendWithNoServerListeningCountsAsFailed()
        {
            // Binding to port 0 gets a free port, and stopping the listener leaves nothing
            // listening there.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Settings.Default.STMPPort = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Sensor("Temperature=60");
            temper.ReadSensor();
            StartWithSavedAlarm();

            Tick(email, "timerAlarmEmail_Tick");
            // A refused connection counts as attempted but not as sent.
            Assert.True(WaitFor(() => Find<Label>("lb_allmail").Text == "0/1"));
        }

        public override void Dispose()
        {
            // The windows are disposed first, then the server.
            base.Dispose();
            server.Dispose();
        }
    }
}
