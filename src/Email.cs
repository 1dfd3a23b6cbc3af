/*
 * Keeps the SMTP sender, recipient and timing settings in the application settings, checks them,
 * and sends emails with the current sensor readings on background threads. Sending runs in one of
 * two modes, chosen by two checkboxes that lock each other out: a fixed-interval mode driven by
 * timer1by1Email, and an alarm mode in which timerAlarmEmail compares readings against limits
 * every 2 seconds. timer_1s counts down the progress bar and label once a second between interval
 * sends. Each send thread updates the shared success and failure counters, then marshals a label
 * update back to the UI thread. Every timer path re-runs checkEmailInputInfo, which writes to
 * temper's log, so temper must be assigned first. Closing the form only hides it, so the timers
 * keep running.
 */
using HUM232U.ClassModle;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace HUM232U
{
    /// <summary>
    /// Signature of changeText, so SendMail can hand the progress-label update to the UI thread
    /// through Control.Invoke.
    /// </summary>
    public delegate void changeUIValue(Label lblTxt, int ii, int jj);  //取当前进度值和总数。

    public partial class Email : Form
    {
        /// <summary>
        /// Runs on the UI thread through Invoke from SendMail, and shows successes over total
        /// attempts.
        /// </summary>
        public void changeText(Label lblTxt, int ii, int jj)  //改变窗体子控件lblStep的值
        {
            // ii counts sends that went through and jj counts sends that failed, so ii + jj is
            // every attempt; for example ii = 3 and jj = 1 shows "3/4".
            lblTxt.Text = Convert.ToString(ii) + "/" + Convert.ToString(ii + jj);
        }

        /// <summary>
        /// Owning main window. checkEmailInputInfo writes every validation message into its
        /// richTextBox_log, so this must be set before any validation, load or timer tick runs.
        /// </summary>
        public TEMPer temper = null;
        /// <summary>
        /// Instance whose validAtSym decides whether the sender and receiver address strings are
        /// accepted.
        /// </summary>
        RDingHelp helps = new RDingHelp();
        /// <summary>
        /// Holds only the most recently started send thread. Each timer tick that sends replaces it
        /// with a new thread, and earlier threads keep running on their own.
        /// </summary>
        Thread ThreadEmail = null;

        /// <summary>
        /// ii and jj are written by send threads and then passed to changeText. They are never
        /// reset here, so the label counts every attempt since the form was created.
        /// </summary>
        int ii = 0, jj = 0, issureCount = 0;    //ii、jj取发送完成和失败的次数。
        public Email()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        public void SendMail()
        {
            // Runs on a background thread started by timer1by1Email_Tick or timerAlarmEmail_Tick.
            // Every setting is read fresh from Properties.Settings.Default, so changes made by
            // apply or the SSL checkbox take effect on the next send.
            try
            {
                MailMessage message = new MailMessage();
                string fromAddress = Properties.Settings.Default.fromemail + "@" + Properties.Settings.Default.mailpop3smtp;

                message.From = new MailAddress(fromAddress, "Alert Sender"); //发件人名称和发件人邮箱地址
                // A recipient is added only when its setting is non-empty. If both are empty the
                // message has no recipients, SmtpClient.Send throws, and the catch counts it as a
                // failure.
                if (Properties.Settings.Default.toemail != "")
                {
                    message.To.Add(Properties.Settings.Default.toemail);		//收件人邮箱地址
                }

                if (Properties.Settings.Default.toemail2 != "" && Properties.Settings.Default.toemail2 != "")
                {
                    message.To.Add(Properties.Settings.Default.toemail2);
                }
                string bodymessage = "";
                //主题
                if (Properties.Settings.Default.productType == 1)
                {
                    // The subject carries the headline readings formatted to two decimals,
                    // followed by the user's sendName text. productType 1 also includes humidity.
                    bodymessage = "TEMPerX232: " + TEMPer.vsensor.Temperature.ToString("F2")
                        + "TEMP," + TEMPer.vsensor.HUM + "%RH " + Properties.Settings.Default.sendName;
                }
                else
                {
                    // For the other product type, RDingHelp.state 3 adds the outer temperature to
                    // the subject, and any other state gives the inner temperature alone.
                    if (RDingHelp.state == 3)
                    {
                        bodymessage = "TH2018: " + TEMPer.vsensor.Temperature.ToString("F2") + "TEMP,"+
                            TEMPer.vsensor.OutTemp.ToString("F2")+ Properties.Settings.Default.sendName;

                    }
                    else
                    {
                        bodymessage = "TH2018: " + TEMPer.vsensor.Temperature.ToString("F2") + "TEMP" 
                            + Properties.Settings.Default.sendName;
                    }
                }
                message.Subject = bodymessage;

                // The body is built by sendMessageToEmail, which reads tbx_say on this worker
                // thread.
                message.Body = sendMessageToEmail();	//邮件内容
                message.BodyEncoding = Encoding.UTF8;		//邮件内容编码 
                message.IsBodyHtml = true;	//是否是HTML邮件 
                message.Priority = MailPriority.High;		//邮件优先级 

                // Host and port come from the popsmtp and STMPPort settings, which are written by
                // the apply button. The host box is filled by the combo box or the default button.
                SmtpClient client = new SmtpClient(Properties.Settings.Default.popsmtp, Properties.Settings.Default.STMPPort);  //smtp.live.com   smtp.gmail.com
                // set up delivery method of email
                client.DeliveryMethod = SmtpDeliveryMethod.Network;		//邮件发送方式
                client.EnableSsl = Properties.Settings.Default.isSLL;          //如果服务器支持安全链接则为true否则false
                client.Credentials = (ICredentialsByHost)new NetworkCredential(fromAddress, Properties.Settings.Default.fromemailpassword);		//提供身份验证凭据
                // The Send call blocks this worker thread, never the UI thread. ii is reached only
                // if Send returns without throwing.
                client.Send(message);
                ii++;


            }
            catch (SmtpException)
            {
                // An SMTP-level failure, such as a rejected login or an unreachable server, counts
                // as one failed attempt.
                jj++;
            }
            catch (Exception)
            {
                // Any other exception, including a send with no recipients or a bad address
                // format, also counts as one failed attempt.
                jj++;
            }
            finally
            {
                // Runs after both success and failure, so every attempt refreshes the label.
                changeUIValue ss = new changeUIValue(changeText);
                // Invoke blocks this thread until the UI thread has run changeText, so the label
                // shows the counts as they were at the end of this attempt.
                this.Invoke(ss, new object[] { lb_allmail, ii, jj });   //异步改变 进度
            }
        }

        /// <summary>
        /// 发送信息
        /// </summary>
        /// <returns></returns>
        public string sendMessageToEmail()
        {
            // The body always starts with the user's free text from tbx_say, and a section chosen
            // by product type and device state follows it.
            StringBuilder strMessage = new StringBuilder();
            strMessage.Append(tbx_say.Text.ToString());
            if (Properties.Settings.Default.productType == 1)
            {
                // The productType 1 section lists, one per line: the reading time, current
                // temperature, max, min, average, humidity and dew point, each with two decimals.
                strMessage.Append(":  \n");
                strMessage.Append(TEMPer.vsensor.Time);
                strMessage.Append("\nTemp:\t");
                strMessage.Append(TEMPer.vsensor.Temperature.ToString("F2"));
                strMessage.Append("\nMax:\t");
                strMessage.Append(TEMPer.vsensor.TempMax.ToString("F2"));
                strMessage.Append("\nMin:\t");
                strMessage.Append(TEMPer.vsensor.TempMin.ToString("F2"));
                strMessage.Append("\nAVG:\t");
                strMessage.Append(TEMPer.vsensor.TempAvg.ToString("F2"));
                strMessage.Append("\nHUM:\t");
                strMessage.Append(TEMPer.vsensor.HUM.ToString("F2"));
                strMessage.Append("\nDEWpoint:\t");
                strMessage.Append(TEMPer.vsensor.Dew.ToString("F2"));
                strMessage.Append("\n");
            }
            else
            {
                // This branch reads the multi-probe device list instead of TEMPer.vsensor. It
                // applies when functionType is 5 or PubMethod.isVersionFlag is set.
                if (Properties.Settings.Default.functionType == 5 || PubMethod.isVersionFlag)
                {
                    // A probe missing from the list leaves its value at 0. If an index appears
                    // more than once, the last entry wins.
                    double d1 = 0, d2 = 0, d3 = 0;
                    List<CSensor> sensors = PubMethod.dev.Sensors;
                    for (int i = 0; i < sensors.Count; i++)
                    {
                        switch (sensors[i].Index)
                        {
                            case "D1":
                                d1 = PubMethod.getDouble(sensors[i].Data);
                                break;
                            case "D2":
                                d2 = PubMethod.getDouble(sensors[i].Data);
                                break;
                            case "D3":
                                d3 = PubMethod.getDouble(sensors[i].Data);
                                break;
                        }
                    }
                    // RDingHelp.state picks which probes are listed: 7 gives D1, D2 and D3; 8
                    // gives D1 and D2; 9 gives D1 and D3; 10 gives D1 only. Any other state adds
                    // no readings, and only the trailing newline follows the user text.
                    if (RDingHelp.state == 7)
                    {
                        strMessage.Append(":  \n");
                        strMessage.Append(TEMPer.vsensor.Time);
                        strMessage.Append("\nInnerTempD1:\t");
                        strMessage.Append(d1.ToString("F2"));
                        strMessage.Append("\nOuterTempD2:\t");
                        strMessage.Append(d2.ToString("F2"));
                        strMessage.Append("\nOuterTempD3:\t");
                        strMessage.Append(d3.ToString("F2"));
                    }
                    else if (RDingHelp.state == 8)
                    {
                        strMessage.Append(":  \n");
                        strMessage.Append(TEMPer.vsensor.Time);
                        strMessage.Append("\nInnerTempD1:\t");
                        strMessage.Append(d1.ToString("F2"));
                        strMessage.Append("\nOuterTempD2:\t");
                        strMessage.Append(d2.ToString("F2"));
                    }
                    else if (RDingHelp.state == 9)
                    {
                        strMessage.Append(":  \n");
                        strMessage.Append(TEMPer.vsensor.Time);
                        strMessage.Append("\nInnerTempD1:\t");
                        strMessage.Append(d1.ToString("F2"));
                        strMessage.Append("\nOuterTempD3:\t");
                        strMessage.Append(d3.ToString("F2"));
                    }
                    else if (RDingHelp.state == 10)
                    {
                        strMessage.Append(":  \n");
                        strMessage.Append(TEMPer.vsensor.Time);
                        strMessage.Append("\nInnerTempD1:\t");
                        strMessage.Append(d1.ToString("F2"));
                    }
                    strMessage.Append("\n");
                }
                else
                {
                    // Default section for the other product type: time, temperature, max, min and
                    // average, with no humidity.
                    strMessage.Append(":  \n");
                    strMessage.Append(TEMPer.vsensor.Time);
                    strMessage.Append("\nTemp:\t");
                    strMessage.Append(TEMPer.vsensor.Temperature.ToString("F2"));
                    strMessage.Append("\nMax:\t");
                    strMessage.Append(TEMPer.vsensor.TempMax.ToString("F2"));
                    strMessage.Append("\nMin:\t");
                    strMessage.Append(TEMPer.vsensor.TempMin.ToString("F2"));
                    strMessage.Append("\nAVG:\t");
                    strMessage.Append(TEMPer.vsensor.TempAvg.ToString("F2"));
                    strMessage.Append("\n");
                }
            }
            string result = strMessage.ToString();
            return result;
        }





        /// <summary>
        /// 保存备用邮件设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_applyemail_Click(object sender, EventArgs e)
        {
            // Nothing is stored unless every check passes. On failure checkEmailInputInfo has
            // already logged the reason and turned off all sending, so the empty else has nothing
            // left to do.
            bool isSuccessfull = (checkEmailInputInfo());
            if (isSuccessfull == true)
            {
                // Every text value is trimmed before it is stored, so stray spaces never reach the
                // sender address or the host name.
                Properties.Settings.Default.fromemail = tbx_sendEMailName.Text.Trim();//发件人邮箱帐号.
                Properties.Settings.Default.fromemailpassword = tbx_sendEMailPassword.Text.Trim();//发件人邮箱密码.
                Properties.Settings.Default.toemail2 = tbx_receviceEmailName2.Text.Trim();
                Properties.Settings.Default.toemail = tbx_receviceEmailName.Text.Trim();//收件人邮箱帐号.
                Properties.Settings.Default.mailpop3smtp = textBox5.Text.Trim();//发件人邮箱服务器地址.
                Properties.Settings.Default.receiverName = tbx_recvName.Text.Trim();
                Properties.Settings.Default.receiverName2 = tbx_recvName2.Text.Trim();
                Properties.Settings.Default.sendName = tBx_sendName.Text.Trim();
                // The SMTP host (textBox4) and the mail domain (textBox5) are stored as a pair.
                // SendMail connects to the first and builds the sender address from the second, so
                // changing one without the other gives a mismatched account.
                Properties.Settings.Default.popsmtp = textBox4.Text.Trim();//必须与textBox5同时更改 封装 操作         
                // Validation has already confirmed that the port text parses as an integer, so
                // this parse succeeds for the same text.
                Properties.Settings.Default.STMPPort = int.Parse(txtPort.Text.Trim());
                Properties.Settings.Default.Email_1by1Flag = checkBox_1by1.Checked;
                Properties.Settings.Default.Email_AlarmFlag = checkBox_AlarmSend.Checked;
                Properties.Settings.Default.Email_enableFlag = checkBox_Emailenable.Checked;
                // The interval box is parsed without an earlier check, so it must hold a whole
                // number of seconds, and int.Parse throws otherwise. If it throws, the settings
                // assigned above stay changed in memory but are not saved.
                Properties.Settings.Default.Email_1by1IntervalMS = int.Parse(tbx_TimeInterval.Text);     //本次发送邮件间隔时间
                // Seconds become timer milliseconds; "60" gives 60000 ms. The countdown bar and
                // label restart at the same seconds value so that timer_1s can count down from it.
                timer1by1Email.Interval = int.Parse(tbx_TimeInterval.Text) * 1000;//秒转换为毫秒
                label_Remain.Text = tbx_TimeInterval.Text;
                progressBar_emailRemain.Maximum = int.Parse(tbx_TimeInterval.Text);
                progressBar_emailRemain.Value = int.Parse(tbx_TimeInterval.Text);

                // Only this call writes the in-memory setting values to storage. Until it runs,
                // edits survive only for the life of the process.
                Properties.Settings.Default.Save();
                Properties.Settings.Default.Save();
                // utils 0 selects the Chinese message text and any other value selects English.
                // The same switch is used in every validation message.
                if (Properties.Settings.Default.utils == 0)
                {
                    MessageBox.Show("设置成功");
                }
                else
                {
                    MessageBox.Show("Success");
                }
            }
            else
            {

            }

        }

        /// <summary>
        /// Copies the stored account, password, recipients, names, domain, host and SSL flag into
        /// the boxes. It does not load the port or the mode checkboxes; the load handlers do that.
        /// </summary>
        public void initemail()
        {
            //发送者邮箱
            tbx_sendEMailName.Text = Properties.Settings.Default.fromemail;//发件人邮箱帐号.
            //发件人邮箱密码.
            tbx_sendEMailPassword.Text = Properties.Settings.Default.fromemailpassword;
            //接受者邮箱
            tbx_receviceEmailName.Text = Properties.Settings.Default.toemail;//收件人邮箱帐号.
            tbx_receviceEmailName2.Text = Properties.Settings.Default.toemail2;
            //设置邮箱服务器地址类型，如：sina，hotmail.
            textBox5.Text = Properties.Settings.Default.mailpop3smtp;//发件人邮箱服务器地址.
            tbx_recvName.Text = Properties.Settings.Default.receiverName;
            tbx_recvName2.Text = Properties.Settings.Default.receiverName2;
            textBox4.Text = Properties.Settings.Default.popsmtp;
            //自己发邮箱
            tBx_sendName.Text = Properties.Settings.Default.sendName;
            // Setting this checkbox raises checkBox1_CheckedChanged_1, which writes the same value
            // back to isSLL.
            checkBox1.Checked = Properties.Settings.Default.isSLL;
        }

        /// <summary>
        /// 一次性发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_startEMail_CheckedChanged(object sender, EventArgs e)
        {

            // Both outcomes set the alarm-sent flag to true, so the validation result does not
            // change the flag. The call's side effects still apply: on failure it logs and turns
            // off sending.
            bool isSuccessfull = (checkEmailInputInfo());
            if (isSuccessfull == true)
            {
                GlobalV.EmailFlag.EmailAlarmSentFlag = true;
            }
            else
            {
                GlobalV.EmailFlag.EmailAlarmSentFlag = true;
            }
        }

        /// <summary>
        /// 1*60间隔发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_TimeInterval_CheckedChanged(object sender, EventArgs e)
        {

            // As in the handler above, the flag becomes true in both branches, and only the
            // validation side effects differ.
            bool isSuccessfull = (checkEmailInputInfo());
            if (isSuccessfull == true)
            {
                GlobalV.EmailFlag.EmailIntervalSendFlag = true;
            }
            else
            {
                GlobalV.EmailFlag.EmailIntervalSendFlag = true;
            }
        }

        private void comboBox_emailType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each index fills the SMTP host box and the matching mail domain box together,
            // keeping the pair that SendMail relies on consistent. An index outside 0 to 4,
            // including -1 for no selection, leaves both boxes unchanged.
            switch (comboBox_emailType.SelectedIndex)
            {
                case 0: textBox4.Text = "smtp.live.com"; textBox5.Text = "live.cn"; break;
                case 1: textBox4.Text = "smtp.live.com"; textBox5.Text = "msn.com"; break;
                case 2: textBox4.Text = "smtp.gmail.com"; textBox5.Text = "gmail.com"; break;
                case 3: textBox4.Text = "mail.vendor.example"; textBox5.Text = "vendor.example"; break;
                case 4: textBox4.Text = "smtp.163.com"; textBox5.Text = "163.com";break;
            }
        }
        /// <summary>
        /// 窗体加载时初始化邮件 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void LoadForm(object sender, EventArgs e)
        {

            //发送者邮箱
            initemail();

            tbx_sendEMailName.Text = Properties.Settings.Default.fromemail;//发件人邮箱帐号.
            //发件人邮箱密码.
            tbx_sendEMailPassword.Text = Properties.Settings.Default.fromemailpassword;
            //接受者邮箱
            tbx_receviceEmailName.Text = Properties.Settings.Default.toemail;//收件人邮箱帐号.
            tbx_receviceEmailName2.Text = Properties.Settings.Default.toemail2;
            //设置邮箱服务器地址类型，如：sina，hotmail.
            textBox5.Text = Properties.Settings.Default.mailpop3smtp;//发件人邮箱服务器地址.
            tbx_recvName.Text = Properties.Settings.Default.receiverName;
            tbx_recvName2.Text = Properties.Settings.Default.receiverName2;
            textBox4.Text = Properties.Settings.Default.popsmtp;
            //自己发邮箱
            tBx_sendName.Text = Properties.Settings.Default.sendName;

            checkBox_Emailenable.Checked = Properties.Settings.Default.Email_enableFlag;
            checkBox_1by1.Checked = Properties.Settings.Default.Email_1by1Flag;
            checkBox_AlarmSend.Checked = Properties.Settings.Default.Email_AlarmFlag;

            // intervalAllMs scales the stored Email_hScrollBar value to milliseconds. For a stored
            // 30 the maximum becomes 30000. The next line sets the value to the unscaled 30, which
            // the label also shows.
            progressBar_emailRemain.Maximum = intervalAllMs();
            progressBar_emailRemain.Value = intervalAllMs();

            progressBar_emailRemain.Value = Properties.Settings.Default.Email_hScrollBar;
            label_Remain.Text = Convert.ToString(Properties.Settings.Default.Email_hScrollBar);

            // Restoring the checkboxes above has already fired their CheckedChanged handlers. This
            // final check decides whether the timers stay on or everything is switched off.
            bool isSuccessfull = (checkEmailInputInfo());
            if (isSuccessfull == true)
            {
                // The alarm flag takes precedence in this order, but both timers can be enabled
                // here if both stored flags are true.
                if (Properties.Settings.Default.Email_AlarmFlag == true)//报警
                {
                    checkBox_AlarmSend.Checked = true;
                    timerAlarmEmail.Enabled = true; //启动 将以规定时间间隙 每次都需要比较。
                }
                else
                {
                    timerAlarmEmail.Enabled = false;

                }

                if (Properties.Settings.Default.Email_1by1Flag == true)
                {

                    timer1by1Email.Enabled = true;
                    checkBox_1by1.Checked = true;
                }
                else
                {
                    timer1by1Email.Enabled = false;
                }
            }
            else
            {
                timer1by1Email.Enabled = false;
                timerAlarmEmail.Enabled = false;

                checkBox_1by1.Checked = false;
                checkBox_AlarmSend.Checked = false;
                checkBox_Emailenable.Checked = false;
            }

        }

        /// <summary>
        /// The Load handler wired by the designer. It fills the same fields as LoadForm, and it
        /// also fills the port box.
        /// </summary>
        private void Email_Load(object sender, EventArgs e)
        {
            //发送者邮箱
            initemail();

            tbx_sendEMailName.Text = Properties.Settings.Default.fromemail;//发件人邮箱帐号.
            //发件人邮箱密码.
            tbx_sendEMailPassword.Text = Properties.Settings.Default.fromemailpassword;
            //接受者邮箱
            tbx_receviceEmailName.Text = Properties.Settings.Default.toemail;//收件人邮箱帐号.
            tbx_receviceEmailName2.Text = Properties.Settings.Default.toemail2;//备用邮箱
            // A failure while reading or formatting the stored port leaves the port box as it was
            // instead of aborting the load.
            try
            {
                txtPort.Text = Properties.Settings.Default.STMPPort.ToString();//发件人邮箱服务器端口.
            }
            catch { }
            //设置邮箱服务器地址类型，如：sina，hotmail.
            textBox5.Text = Properties.Settings.Default.mailpop3smtp;//发件人邮箱服务器地址.
            tbx_recvName.Text = Properties.Settings.Default.receiverName;
            tbx_recvName2.Text = Properties.Settings.Default.receiverName2;
            textBox4.Text = Properties.Settings.Default.popsmtp;
            //自己发邮箱
            tBx_sendName.Text = Properties.Settings.Default.sendName;

            // The master checkbox is restored first. Its handler then runs validation while
            // neither mode is checked yet, and because a mode handler starts timers only when the
            // master is already on, this order lets the restored mode start.
            checkBox_Emailenable.Checked = Properties.Settings.Default.Email_enableFlag;
            // The Checked setter raises CheckedChanged only when the value actually changes. So a
            // stored true here runs checkBox_1by1_CheckedChanged, which starts timer1by1Email and
            // timer_1s if alarm mode is off and the master is on.
            checkBox_1by1.Checked = Properties.Settings.Default.Email_1by1Flag;
            checkBox_AlarmSend.Checked = Properties.Settings.Default.Email_AlarmFlag;

            // If the stored configuration is invalid, every timer is stopped and every checkbox is
            // cleared, whatever the stored flags say.
            bool isSuccessfull = (checkEmailInputInfo());
            if (isSuccessfull == true)
            {
                if (Properties.Settings.Default.Email_AlarmFlag == true)//报警
                {
                    checkBox_AlarmSend.Checked = true;
                    timerAlarmEmail.Enabled = true; //启动 将以规定时间间隙 每次都需要比较。
                }
                else
                {
                    timerAlarmEmail.Enabled = false;

                }

                if (Properties.Settings.Default.Email_1by1Flag == true)
                {

                    timer1by1Email.Enabled = true;
                    checkBox_1by1.Checked = true;
                }
                else
                {
                    timer1by1Email.Enabled = false;

                }
            }
            else
            {
                timer1by1Email.Enabled = false;
                timerAlarmEmail.Enabled = false;

                checkBox_1by1.Checked = false;
                checkBox_AlarmSend.Checked = false;
                checkBox_Emailenable.Checked = false;
            }
        }

        /// <summary>
        /// Checking interval mode disables the alarm checkbox, so only one mode can be chosen, and
        /// enables the interval box group.
        /// </summary>
        private void checkBox_1by1_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_1by1.Checked == true)
            {
                checkBox_AlarmSend.Enabled = false; //只能选一项
                groupBox5.Enabled = true;
                label_Remain.Visible = true;
                // Timers start only when alarm mode is off and the master enable is on. Otherwise
                // checkBox1_CheckedChanged starts them later, when the master is turned on.
                if (checkBox_AlarmSend.Checked == false && checkBox_Emailenable.Checked == true)
                {
                    // The stored interval is in seconds and the timer needs milliseconds; a stored
                    // 60 gives 60000 ms.
                    timer1by1Email.Interval = (Properties.Settings.Default.Email_1by1IntervalMS) * 1000;
                    timer1by1Email.Start();
                    timer1by1Email.Enabled = true;

                    timer_1s.Start();
                    timer_1s.Enabled = true;
                }
                //初始化新值
                progressBar_emailRemain.Maximum = Properties.Settings.Default.Email_1by1IntervalMS;
                progressBar_emailRemain.Value = Properties.Settings.Default.Email_1by1IntervalMS;
                tbx_TimeInterval.Text = Properties.Settings.Default.Email_1by1IntervalMS.ToString();
                label_Remain.Text = Convert.ToString(Properties.Settings.Default.Email_1by1IntervalMS);

            }
            else
            {
                // Unchecking re-enables the alarm checkbox and stops interval sending.
                checkBox_AlarmSend.Enabled = true;
                timer1by1Email.Stop();
                timer1by1Email.Enabled = false;

                // timer_1s is stopped only when alarm mode is also off, because alarm mode can
                // start it too.
                if(checkBox_AlarmSend.Checked == false)
                {
                    timer_1s.Stop();
                    timer_1s.Enabled = false;
                }

            }

        }

        /// <summary>
        /// 窗体隐藏时并不关闭，只隐藏，加快运行速度。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Email_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the close keeps this instance alive with its settings, counters and
            // running timers. Reopening the window only needs to show it again.
            this.Hide();
            e.Cancel = true;
        }


        /// <summary>
        /// 检查email 信息是否合法
        /// </summary>
        /// <returns></returns>
        private bool checkEmailInputInfo()
        {
            // One flag per check. Every check runs even after an earlier one fails, so each
            // failure is logged. label_MSG keeps only the last failure's text, because each
            // failure overwrites it.
            bool sendUser = false;      //发送者邮箱.
            bool sendPassword = false;  //密码.
            bool receiveOwn1 = false;
            bool receiveOwn2 = false;
            bool sendSmtp = false;      //server时smtp.
            bool portOk = false;

            bool status1 = false;
            try
            {
                //检验 sendUser
                if (tbx_sendEMailName.Text != "" && textBox5.Text != "")
                {
                    string value = tbx_sendEMailName.Text + "@" + textBox5.Text;
                    if (helps.validAtSym(value))
                    {
                        sendUser = true;
                    }
                    else
                    {
                        sendUser = false;
                        if (Properties.Settings.Default.utils == 0)
                        {
                            temper.richTextBox_log.AppendText("发送Email地址错误.. \n");
                            label_MSG.Text = "发送Email地址错误..";
                        }
                        else
                        {
                            temper.richTextBox_log.AppendText("Send email address error.. \n");
                            label_MSG.Text = "Send email address error..";
                        }
                    }
                }
                else
                {
                    sendUser = false;
                    if (Properties.Settings.Default.utils == 0)
                    {
                        temper.richTextBox_log.AppendText("请输入发送Email地址\n");
                        label_MSG.Text = "请输入发送Email地址";
                    }
                    else
                    {
                        temper.richTextBox_log.AppendText("Please enter send Email Address\n");
                        label_MSG.Text = "Please enter send Email Address";
                    }
                }

                if (tbx_sendEMailPassword.Text != "" && tbx_sendEMailPassword.Text != null)
                {
                    sendPassword = true;
                }
                else
                {
                    sendPassword = false;
                    if (Properties.Settings.Default.utils == 0)
                    {
                        temper.richTextBox_log.AppendText("请输入密码\n");
                        label_MSG.Text = "请输入密码";
                    }
                    else
                    {
                        temper.richTextBox_log.AppendText("Please enter a password\n");
                        label_MSG.Text = "Please enter a password";
                    }
                }

                if (tbx_receviceEmailName.Text != "" && tbx_receviceEmailName.Text != null || tbx_receviceEmailName2.Text != "" && tbx_receviceEmailName2.Text != null)
                {//只需要满足其中一个，剩下的正确判断就好了
                    status1 = true;
                    if ((tbx_receviceEmailName2.Text != null) && (tbx_receviceEmailName2.Text != ""))
                    {
                        if (helps.validAtSym(tbx_receviceEmailName2.Text.Trim()))
                        {
                            receiveOwn2 = true;
                        }
                        else
                        {
                            receiveOwn2 = false;
                            if (Properties.Settings.Default.utils == 0)
                            {
                                temper.richTextBox_log.AppendText("接收Email地址2错误\n");
                                label_MSG.Text = "接收Email地址2错误";
                            }
                            else
                            {
                                temper.richTextBox_log.AppendText("Receive email address 2 error\n");
                                label_MSG.Text = "Receive email address 2 error";
                            }
                        }
                    }
                    else
                    {
                        receiveOwn2 = true;
                    }

                    if ((tbx_receviceEmailName.Text != "") && (tbx_receviceEmailName.Text != null))
                    {
                        if (helps.validAtSym(tbx_receviceEmailName.Text.Trim()))
                        {
                            receiveOwn1 = true;
                        }
                        else
                        {
                            receiveOwn1 = false;
                            if (Properties.Settings.Default.utils == 0)
                            {
                                temper.richTextBox_log.AppendText("接收Email地址1错误\n");
                                label_MSG.Text = "接收Email地址1错误";
                            }
                            else
                            {
                                temper.richTextBox_log.AppendText("Receive email address 1 error\n");
                                label_MSG.Text = "Receive email address 1 error";
                            }
                        }
                    }
                    else
                    {
                        receiveOwn1 = true;
                    }
                }
                else
                {
                    status1 = false;
                    if (Properties.Settings.Default.utils == 0)
                    {
                        temper.richTextBox_log.AppendText("请输入一个或两个接收邮箱地址");
                        label_MSG.Text = "请输入一个或两个接收邮箱地址";
                    }
                    else
                    {
                        temper.richTextBox_log.AppendText("Please enter one or two receive E-mail address");
                        label_MSG.Text = "Please enter one or two receive E-mail address";
                    }
                }


                // The SMTP host is checked only for being non-empty; its format is not checked.
                if (textBox4.Text != "" && textBox4.Text != null)
                {
                    sendSmtp = true;
                }
                else
                {
                    sendSmtp = false;
                    if (Properties.Settings.Default.utils == 0)
                    {
                        temper.richTextBox_log.AppendText("请输入SMTP\n");
                        label_MSG.Text = "请输入SMTP";
                    }
                    else
                    {
                        temper.richTextBox_log.AppendText("Please enter smtp\n");
                        label_MSG.Text = "Please enter smtp";
                    }

                }

                // The port passes if the text converts to a 32-bit integer; "587" passes and "abc"
                // fails. No range is checked here.
                if (txtPort.Text != "" && txtPort.Text!=null)
                {
                    try
                    {
                        Convert.ToInt32(txtPort.Text);
                        portOk = true;
                    }
                    catch (Exception)
                    {
                        portOk = false;
                        if (Properties.Settings.Default.utils == 0)
                        {
                            temper.richTextBox_log.AppendText("请输入一个合法的端口\n");
                            label_MSG.Text = "请输入一个合法的端口";
                        }
                        else
                        {
                            temper.richTextBox_log.AppendText("Please enter a valid port\n");
                            label_MSG.Text = "Please enter a valid port";
                        }
                    }
                  
                }
                else
                {
                    portOk = false;
                    if (Properties.Settings.Default.utils == 0)
                    {
                        temper.richTextBox_log.AppendText("请输入SMTP服务端口\n");
                        label_MSG.Text = "请输入SMTP服务端口";
                    }
                    else
                    {
                        temper.richTextBox_log.AppendText("Enter the smtp port\n");
                        label_MSG.Text = "Enter the smtp port";
                    }
                }

            }
            catch (ThreadStateException)
            {
                // On this exception all sending is switched off, as for a failed check, and false
                // is returned at once.
                timer_1s.Enabled = false;
                timer1by1Email.Enabled = false;
                timerAlarmEmail.Enabled = false;
                checkBox_1by1.Checked = false;
                checkBox_AlarmSend.Checked = false;
                checkBox_Emailenable.Checked = false;
                return false;

            }

            // Any failed check turns off all three timers and clears all three checkboxes.
            // Clearing checkBox_Emailenable raises its handler, which calls this method again.
            // That inner call finds the boxes already clear, raises no further events, and so ends
            // the recursion.
            if (sendUser == false | sendPassword == false | receiveOwn1 == false | receiveOwn2 == false | status1 == false | sendSmtp == false | portOk == false)
            {
                timer_1s.Enabled = false;
                timer1by1Email.Enabled = false;
                timerAlarmEmail.Enabled = false;
                checkBox_1by1.Checked = false;
                checkBox_AlarmSend.Checked = false;
                checkBox_Emailenable.Checked = false;
            }
            else
            {
                // On success label_MSG gets a neutral status text and takes the normal label
                // colour from label11.
                label_MSG.Text = "Emial...";
                label_MSG.ForeColor = label11.ForeColor;
            }
            // Non-short-circuit & gives the same result as &&, and the flags are already computed.
            // The result is true only if all seven checks passed.
            return sendUser & sendPassword & receiveOwn1 & receiveOwn2 & status1 & sendSmtp & portOk;
        }


        private void tbx_TimeInterval_MaskInputRejected(object sender, MaskInputRejectedEventArgs e)
        {

        }

        /// <summary>
        /// Handler for the master enable checkbox, even though its name suggests otherwise. It does
        /// nothing further when validation fails, because the validation has already switched
        /// everything off.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            bool isValidEmailInfo = this.checkEmailInputInfo();
          bool tct =  timer1by1Email.Enabled;
            if(isValidEmailInfo==true)
            {   //有效邮件信息
                if (checkBox_Emailenable.Checked == true)
                {
                    // While sending is enabled, the mode group is locked so the mode cannot be
                    // switched mid-run. Turning the master off unlocks it.
                    groupBox1.Enabled = false;

                    // Starts whichever mode is checked. Because the two mode checkboxes lock each
                    // other out, at most one is normally checked here.
                    if (checkBox_AlarmSend.Checked == true)
                    {
                        timerAlarmEmail.Start();//1次
                        timerAlarmEmail.Enabled = true;
                    }

                    if (checkBox_1by1.Checked == true)
                    {
                        timer1by1Email.Interval = (Properties.Settings.Default.Email_1by1IntervalMS) * 1000;
                        timer1by1Email.Start();
                        timer1by1Email.Enabled = true;
                        timer_1s.Start();
                        timer_1s.Enabled = true;
                    }
                }
                else
                {
                    // Turning the master off stops all three timers, but leaves the mode
                    // checkboxes as they are so sending can resume with the same mode.
                    groupBox1.Enabled = true;

                    //功能停止
                    timer1by1Email.Enabled = false;
                    timerAlarmEmail.Enabled = false;
                    timer1by1Email.Stop();//关闭
                    timerAlarmEmail.Stop();//关闭
                    timer_1s.Enabled = false;
                    timer_1s.Stop();

                }
            }
            tct = timer1by1Email.Enabled;
        }

        /// <summary>
        /// Fires once per configured interval. Each time, it re-validates and starts a new
        /// background send thread, so a send taking longer than the interval overlaps with the next
        /// one.
        /// </summary>
        private void timer1by1Email_Tick(object sender, EventArgs e)
        {
            if (checkBox_Emailenable.Checked == true)
            {
                bool isValid = this.checkEmailInputInfo();
                bool isEn = TEMPer.language;
                if (isValid == true)
                {
                    ThreadEmail = new Thread(SendMail);
                    ThreadEmail.IsBackground = true;
                    ThreadEmail.Start();  //开启子线程发送邮件     
                }
                else
                {
                    // Invalid settings at tick time switch off both modes and the master.
                    // checkEmailInputInfo has already done the same, so these assignments raise no
                    // further events.
                    timer1by1Email.Enabled = false;
                    timerAlarmEmail.Enabled = false;
                    checkBox_1by1.Checked = false;
                    checkBox_AlarmSend.Checked = false;
                    checkBox_Emailenable.Checked = false;
                }
                //实时剩余值
                int interval = 0;
                interval = timer1by1Email.Interval / 1000;
                progressBar_emailRemain.Maximum = interval;
                progressBar_emailRemain.Value = interval;
                label_Remain.Text = Convert.ToString(interval);

            }
        }

        /// <summary>
        /// Polls every 2000 ms, the interval set in checkBox_AlarmSend_CheckedChanged. It sends
        /// only while a reading is outside its limits, so a reading that stays out of range sends
        /// an email on every tick.
        /// </summary>
        private void timerAlarmEmail_Tick(object sender, EventArgs e)
        {            
         if (checkBox_Emailenable.Checked == true)
            {
                bool isValid = this.checkEmailInputInfo();
                if (isValid == true)//邮件状态正常
                {
                    //S1010v7功能调整
                    if(Properties.Settings.Default.functionType==5||PubMethod.isVersionFlag)
                    {//S1010v7
                        // t1 to t3 mark which probes are out of range. A probe missing from the
                        // list stays false and never triggers a send.
                        bool t1 = false, t2 = false, t3 = false;
                        double d1 = 0, d2 = 0, d3 = 0;
                        List<CSensor> sensors = PubMethod.dev.Sensors;
                        for (int i = 0; i < sensors.Count; i++)
                        {
                            switch (sensors[i].Index)
                            {
                                case "D1":
                                    d1 = PubMethod.getDouble(sensors[i].Data);
                                    // Limits are inclusive here: with Upper at 30, a reading of
                                    // exactly 30.0 triggers. The same rule applies to D2 and D3.
                                    if (d1 >= sensors[i].Upper || d1 <= sensors[i].Lower)
                                        t1 = true;
                                    break;
                                case "D2":
                                    d2 = PubMethod.getDouble(sensors[i].Data);
                                    if (d2 >= sensors[i].Upper || d2 <= sensors[i].Lower)
                                        t2 = true;
                                    break;
                                case "D3":
                                    d3 = PubMethod.getDouble(sensors[i].Data);
                                    if (d3 >= sensors[i].Upper || d3 <= sensors[i].Lower)
                                        t3 = true;
                                    break;
                            }
                        }
                        if (t1 || t2 || t3)
                        {
                            ThreadEmail = new Thread(SendMail);
                            ThreadEmail.IsBackground = true;
                            ThreadEmail.Start();  //开启子线程发送邮件
                            //实时剩余值
                            progressBar_emailRemain.Maximum = timerAlarmEmail.Interval;
                            progressBar_emailRemain.Value = timerAlarmEmail.Interval;
                            label_Remain.Text = Convert.ToString(timerAlarmEmail.Interval / 1000);
                        }
                    }
                    else
                    {
                        // This path compares against limits stored in the settings, using strict
                        // comparisons. A temperature equal to maxAlart does not trigger, while any
                        // one of the eight inner and outer temperature and humidity checks does.
                        if (TEMPer.vsensor.Temperature > Properties.Settings.Default.maxAlart ||
                        TEMPer.vsensor.Temperature < Properties.Settings.Default.minAlart ||
                        TEMPer.vsensor.HUM > Properties.Settings.Default.innerMaxHum ||
                        TEMPer.vsensor.HUM < Properties.Settings.Default.innerMinHum ||
                        TEMPer.vsensor.OutTemp > Properties.Settings.Default.outMaxTemp ||
                        TEMPer.vsensor.OutTemp < Properties.Settings.Default.outMinTemp ||
                        TEMPer.vsensor.OutHUM > Properties.Settings.Default.outMaxHum ||
                        TEMPer.vsensor.OutHUM < Properties.Settings.Default.outMinHum)
                        {


                            ThreadEmail = new Thread(SendMail);
                            ThreadEmail.IsBackground = true;
                            ThreadEmail.Start();  //开启子线程发送邮件
                            //实时剩余值
                            progressBar_emailRemain.Maximum = timerAlarmEmail.Interval;
                            progressBar_emailRemain.Value = timerAlarmEmail.Interval;
                            label_Remain.Text = Convert.ToString(timerAlarmEmail.Interval / 1000);
                        }
                    }
                }
                else
                {
                    timer1by1Email.Enabled = false;
                    timerAlarmEmail.Enabled = false;
                    checkBox_1by1.Checked = false;
                    checkBox_AlarmSend.Checked = false;
                    checkBox_Emailenable.Checked = false;
                }

            }
        }

        private void checkBox_AlarmSend_CheckedChanged(object sender, EventArgs e)
        {
            // The alarm check interval is fixed at 2 seconds and is not taken from the interval
            // box. This runs on both check and uncheck.
            timerAlarmEmail.Interval = 2000; // check alart every 2s. 

            if (checkBox_AlarmSend.Checked == true)//设置报警的邮件定时器的值
            {
                // Checking alarm mode disables the interval checkbox and the interval group, and
                // hides the countdown label.
                checkBox_1by1.Enabled = false;


                label_Remain.Visible = false;
                groupBox5.Enabled = false;
                // As in interval mode, timers start here only if the other mode is off and the
                // master is on. Otherwise the master handler starts them.
                if (checkBox_1by1.Checked == false && checkBox_Emailenable.Checked == true)
                {
                    timerAlarmEmail.Start();//1次
                    timerAlarmEmail.Enabled = true;

                    timer_1s.Start();
                    timer_1s.Enabled = true;
                }
            }
            else
            {
                checkBox_1by1.Enabled = true;
                timerAlarmEmail.Stop();//关闭
                timerAlarmEmail.Enabled = false;
                if (checkBox_1by1.Checked == false)
                {
                    // Start followed by Enabled = false leaves timer_1s stopped. This runs only
                    // when interval mode is also off.
                    timer_1s.Start();
                    timer_1s.Enabled = false;
                }

            }
        }

        /// <summary>
        /// 间隔毫秒
        /// </summary>
        /// <returns></returns>
        private int intervalAllMs()
        {
            // The stored value is read by band. Up to 60 it is multiplied by 1000: 30 gives 30000.
            // From 61 to 120 it is multiplied by 60000: 90 gives 5400000. From 121 to 180 it is
            // multiplied by 3600000: 150 gives 540000000. Anything above 180 gives 0. The largest
            // result, 180 × 3600000 = 648000000, fits in an int.
            if (Properties.Settings.Default.Email_hScrollBar <= 60)
            {
                return Properties.Settings.Default.Email_hScrollBar * 1000;
            }
            else if (Properties.Settings.Default.Email_hScrollBar > 60 && Properties.Settings.Default.Email_hScrollBar <= 120)
            {
                return Properties.Settings.Default.Email_hScrollBar * 1000 * 60;
            }
            else if (Properties.Settings.Default.Email_hScrollBar > 120 && Properties.Settings.Default.Email_hScrollBar <= 180)
            {
                return Properties.Settings.Default.Email_hScrollBar * 1000 * 60 * 60;
            }
            else
                return 0;
        }

        /// <summary>
        /// Counts the countdown down by one each second while the master is enabled, stopping at 0.
        /// The label then shows the bar value.
        /// </summary>
        private void timer_1s_Tick(object sender, EventArgs e)
        {
            if (checkBox_Emailenable.Checked == true)
            {
                if (progressBar_emailRemain.Value > 0)
                {
                    progressBar_emailRemain.Value = progressBar_emailRemain.Value - 1;
                }
                label_Remain.Text = Convert.ToString(progressBar_emailRemain.Value);
            }
        }

        private void textBox_S_M_H_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The server fields start disabled in the designer. This unlocks them, together with the
        /// provider combo box and the port box, for editing.
        /// </summary>
        private void editbtn_Click(object sender, EventArgs e)
        {
            textBox4.Enabled = true;
            textBox5.Enabled = true;
            tbx_sendEMailName.Enabled = true;
            tbx_sendEMailPassword.Enabled = true;
            comboBox_emailType.Enabled = true;
            txtPort.Enabled = true;
        }

        /// <summary>
        /// Fills the server host, domain, account, password and port 25 with fixed preset values.
        /// Nothing is stored until the apply button validates and saves them.
        /// </summary>
        private void defaultbtn_Click(object sender, EventArgs e)
        {
            textBox4.Text = "smtp.aliyun.com";
            textBox5.Text = "aliyun.com";
            tbx_sendEMailName.Text = "sensoralert";
            tbx_sendEMailPassword.Text = "YOUR_PASSWORD";
            txtPort.Text = "25";
        }

        /// <summary>
        /// Writes the SSL choice into the in-memory settings at once. SendMail reads it on the next
        /// send, but it reaches storage only when the apply button calls Save.
        /// </summary>
        private void checkBox1_CheckedChanged_1(object sender, EventArgs e)
        {
            if (checkBox1.Checked)
            {
                Properties.Settings.Default.isSLL = true;
            }
            else
            {
                Properties.Settings.Default.isSLL = false;
            }
        }
    }
}
