/*
 * Main window that polls the sensor every second through the designer timer. It turns each report
 * into the shared current reading, the device state and the probe list, and it opens the Email
 * window on request. The Email window is built together with this form and hooked to its Load
 * event, so its timers can run while it stays hidden.
 */
using HUM232U.ClassModle;
using HUM232U.Stubs;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace HUM232U
{
    public partial class TEMPer : Form
    {
        /// <summary>
        /// Static, so the Email window and the tests can read the latest values without a reference
        /// to this form; it outlives any one TEMPer.
        /// </summary>
        public static CVSensor vsensor = new CVSensor();
        public static bool language = true;    //true 英文，false 中文

        internal Email email;
        /// <summary>
        /// Per-window counters behind TempAvg; a new TEMPer starts again from zero.
        /// </summary>
        int readCount = 0;
        double tempSum = 0;

        public TEMPer()
        {
            InitializeComponent();
            language = Properties.Settings.Default.utils != 0;
            email = new Email();
            email.temper = this;
            IntPtr emailHandle = email.Handle;   //先建窗口句柄，邮件线程的 Invoke 在窗口未显示时也可用
            this.Load += new EventHandler(email.LoadForm);
        }

        /// <summary>
        /// 读取传感器，更新当前读数、设备状态和探头
        /// </summary>
        internal void ReadSensor()
        {
            Dictionary<string, string> report = SensorDevice.Read();
            // A missing name reads as 0, and so does an unparseable value.
            Func<string, double> value = name => report.ContainsKey(name) ? PubMethod.getDouble(report[name]) : 0;

            vsensor.Temperature = value("Temperature");
            vsensor.HUM = value("HUM");
            vsensor.OutTemp = value("OutTemp");
            vsensor.OutHUM = value("OutHUM");
            vsensor.Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            readCount++;
            tempSum += vsensor.Temperature;
            // The first read of this window seeds Max and Min, so values left in the static
            // vsensor by an earlier window are dropped. For example, reads of 20, 30 and 25 give
            // Max 30, Min 20 and Avg 25.
            vsensor.TempMax = readCount == 1 ? vsensor.Temperature : Math.Max(vsensor.TempMax, vsensor.Temperature);
            vsensor.TempMin = readCount == 1 ? vsensor.Temperature : Math.Min(vsensor.TempMin, vsensor.Temperature);
            vsensor.TempAvg = tempSum / readCount;

            //露点，Magnus 公式
            double gamma = Math.Log(vsensor.HUM / 100) + 17.62 * vsensor.Temperature / (243.12 + vsensor.Temperature);
            // For example, 25 °C at 60 %: gamma = ln 0.6 + 440.5/268.12 ≈ 1.132, so Dew ≈
            // 275.2/16.49 ≈ 16.7. A HUM of 0, as when HUM is missing, makes the log negative
            // infinity and Dew NaN.
            vsensor.Dew = 243.12 * gamma / (17.62 - gamma);

            RDingHelp.state = (int)value("state");
            List<CSensor> sensors = new List<CSensor>();
            foreach (string index in new string[] { "D1", "D2", "D3" })
            {
                if (report.ContainsKey(index))
                {
                    // The appended commas make parts[1] and parts[2] exist even for "D1=41.5",
                    // whose limits then read as 0.
                    string[] parts = (report[index] + ",,").Split(',');
                    sensors.Add(new CSensor { Index = index, Data = parts[0], Upper = PubMethod.getDouble(parts[1]), Lower = PubMethod.getDouble(parts[2]) });
                }
            }
            PubMethod.dev.Sensors = sensors;
            // True only when at least one of D1, D2 or D3 was reported.
            PubMethod.isVersionFlag = sensors.Count > 0;
        }

        private void timer_read_Tick(object sender, EventArgs e)
        {
            ReadSensor();
        }

        private void btn_email_Click(object sender, EventArgs e)
        {
            email.Show();
            email.Activate();
        }
    }
}
