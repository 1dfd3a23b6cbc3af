namespace HUM232U
{
    partial class TEMPer
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.richTextBox_log = new System.Windows.Forms.RichTextBox();
            this.btn_email = new System.Windows.Forms.Button();
            this.timer_read = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // richTextBox_log
            // 
            this.richTextBox_log.Location = new System.Drawing.Point(12, 41);
            this.richTextBox_log.Name = "richTextBox_log";
            this.richTextBox_log.ReadOnly = true;
            this.richTextBox_log.Size = new System.Drawing.Size(460, 250);
            this.richTextBox_log.TabIndex = 1;
            this.richTextBox_log.Text = "";
            // 
            // btn_email
            // 
            this.btn_email.Location = new System.Drawing.Point(12, 12);
            this.btn_email.Name = "btn_email";
            this.btn_email.Size = new System.Drawing.Size(100, 23);
            this.btn_email.TabIndex = 0;
            this.btn_email.Text = "E-mail...";
            this.btn_email.UseVisualStyleBackColor = true;
            this.btn_email.Click += new System.EventHandler(this.btn_email_Click);
            // 
            // timer_read
            // 
            this.timer_read.Enabled = true;
            this.timer_read.Interval = 1000;
            this.timer_read.Tick += new System.EventHandler(this.timer_read_Tick);
            // 
            // TEMPer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 303);
            this.Controls.Add(this.richTextBox_log);
            this.Controls.Add(this.btn_email);
            this.Name = "TEMPer";
            this.Text = "HUM232U";
            this.ResumeLayout(false);

        }

        public System.Windows.Forms.RichTextBox richTextBox_log;
        private System.Windows.Forms.Button btn_email;
        private System.Windows.Forms.Timer timer_read;
    }
}
