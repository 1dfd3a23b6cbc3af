/*
 * Typed per-user settings for the mail window, alarm limits, product type and language, backed by
 * ApplicationSettingsBase. Each property reads and writes one named slot, and its default is given
 * as text that is converted to the property's type. Changes persist only after Save, and Reset
 * puts back the defaults. The program works through the single shared Default, while the tests
 * create a fresh Settings to see what was actually saved.
 */
using System.Configuration;

namespace HUM232U.Properties
{
    /// <summary>
    /// 用户设置，保存后下次启动时读回
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps this one shared instance so several threads can use it; a separate
        /// new Settings() loads its own copy of the stored values instead.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The sender name as typed in tbx_sendEMailName, such as "alert"; its domain is kept apart
        /// in mailpop3smtp.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string fromemail
        {
            get { return (string)this["fromemail"]; }
            set { this["fromemail"] = value; }
        }

        /// <summary>
        /// If this is empty, an apply shows the password message and saves nothing, per the tests.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string fromemailpassword
        {
            get { return (string)this["fromemailpassword"]; }
            set { this["fromemailpassword"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string toemail
        {
            get { return (string)this["toemail"]; }
            set { this["toemail"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string toemail2
        {
            get { return (string)this["toemail2"]; }
            set { this["toemail2"] = value; }
        }

        /// <summary>
        /// The mail domain from textBox5, for example gmail.com after the third provider preset is
        /// chosen.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string mailpop3smtp
        {
            get { return (string)this["mailpop3smtp"]; }
            set { this["mailpop3smtp"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string popsmtp
        {
            get { return (string)this["popsmtp"]; }
            set { this["popsmtp"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string receiverName
        {
            get { return (string)this["receiverName"]; }
            set { this["receiverName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string receiverName2
        {
            get { return (string)this["receiverName2"]; }
            set { this["receiverName2"] = value; }
        }

        /// <summary>
        /// Appended to the mail subject, as in the tests' subjects that end in Lab-1.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string sendName
        {
            get { return (string)this["sendName"]; }
            set { this["sendName"] = value; }
        }

        /// <summary>
        /// txtPort shows this port as text, and the default button puts it back to 25.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("25")]
        public int STMPPort
        {
            get { return (int)this["STMPPort"]; }
            set { this["STMPPort"] = value; }
        }

        /// <summary>
        /// Picks the subject format of the mails; the tests see different subject prefixes for 0
        /// and for the default 1.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int productType
        {
            get { return (int)this["productType"]; }
            set { this["productType"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int functionType
        {
            get { return (int)this["functionType"]; }
            set { this["functionType"] = value; }
        }

        /// <summary>
        /// Nonzero means English and 0 means Chinese. TEMPer reads it once, at start, into
        /// language, while the Email window's messages follow its current value at apply time.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int utils
        {
            get { return (int)this["utils"]; }
            set { this["utils"] = value; }
        }

        /// <summary>
        /// The gap between periodic mails, in seconds. The tests save 30 and find the timer at
        /// 30000 ms, and the default 60 gives 60000.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("60")]
        public int Email_1by1IntervalMS
        {
            get { return (int)this["Email_1by1IntervalMS"]; }
            set { this["Email_1by1IntervalMS"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int Email_hScrollBar
        {
            get { return (int)this["Email_hScrollBar"]; }
            set { this["Email_hScrollBar"] = value; }
        }

        /// <summary>
        /// Bound to checkBox1 on the Email window.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool isSLL
        {
            get { return (bool)this["isSLL"]; }
            set { this["isSLL"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Email_1by1Flag
        {
            get { return (bool)this["Email_1by1Flag"]; }
            set { this["Email_1by1Flag"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Email_AlarmFlag
        {
            get { return (bool)this["Email_AlarmFlag"]; }
            set { this["Email_AlarmFlag"] = value; }
        }

        /// <summary>
        /// When this is saved true together with Email_AlarmFlag, the alarm timer is already
        /// running once the main window shows, even though the Email window is never opened.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Email_enableFlag
        {
            get { return (bool)this["Email_enableFlag"]; }
            set { this["Email_enableFlag"] = value; }
        }

        /// <summary>
        /// The temperature alarm limits. With these defaults, a reading of 60 raises an alarm mail
        /// and a reading of 25 does not.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("50")]
        public double maxAlart
        {
            get { return (double)this["maxAlart"]; }
            set { this["maxAlart"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("-10")]
        public double minAlart
        {
            get { return (double)this["minAlart"]; }
            set { this["minAlart"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public double innerMaxHum
        {
            get { return (double)this["innerMaxHum"]; }
            set { this["innerMaxHum"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double innerMinHum
        {
            get { return (double)this["innerMinHum"]; }
            set { this["innerMinHum"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("50")]
        public double outMaxTemp
        {
            get { return (double)this["outMaxTemp"]; }
            set { this["outMaxTemp"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("-10")]
        public double outMinTemp
        {
            get { return (double)this["outMinTemp"]; }
            set { this["outMinTemp"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public double outMaxHum
        {
            get { return (double)this["outMaxHum"]; }
            set { this["outMaxHum"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double outMinHum
        {
            get { return (double)this["outMinHum"]; }
            set { this["outMinHum"] = value; }
        }
    }
}
