/*
 * Builds a fixed-size, centred alarm dialog showing a red heading, the date and time at which the
 * form was constructed, and a wide button whose text joins the message with the alarm code in
 * square brackets. The OK button closes the form, and show_msg rewrites the message button later
 * without touching the timestamp.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ESMon2018.Properties;

namespace ESMon2018
{
    class AlarmForm : Form
    {
        /// <summary>
        /// Kept as a field, unlike the other controls, so that show_msg can replace its text after
        /// construction.
        /// </summary>
        private Button msgBtn;
        public AlarmForm(string msg,string alarm)
        {
            MaximizeBox = false;
            MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;

            const int W = 360;
            const int H = 190;
            this.Size = new Size(W, H);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Text = "アラーム";
            this.Icon = Resources.epmon128;

            Label alarmLbl = new Label();
            alarmLbl.Size = new Size(200,36);
            alarmLbl.Location = new Point(25, 14);
            alarmLbl.Font = new Font("ＭＳ ゴシック",18,FontStyle.Bold);
            alarmLbl.ForeColor = Color.Red;
            alarmLbl.Text = "アラーム発生";
            this.Controls.Add(alarmLbl);
            // Read once so both time labels come from the same instant; they are not refreshed
            // when show_msg changes the message.
            DateTime now = DateTime.Now;

            Label timeLbl = new Label();
            timeLbl.Size = new Size(180,20);
            timeLbl.Location = new Point(240,5);
            timeLbl.Font = new Font("ＭＳ ゴシック",10);
            timeLbl.ForeColor = Color.Black;
            timeLbl.Text = now.ToShortDateString();
            this.Controls.Add(timeLbl);

            Label timeOnlyLbl = new Label();
            timeOnlyLbl.Size = new Size(180, 20);
            timeOnlyLbl.Location = new Point(240, 25);
            timeOnlyLbl.Font = new Font("ＭＳ ゴシック", 10);
            timeOnlyLbl.ForeColor = Color.Black;
            timeOnlyLbl.Text = now.ToLongTimeString();
            this.Controls.Add(timeOnlyLbl);

            msgBtn = new Button();
            msgBtn.Size = new Size(330,60);
            msgBtn.Location = new Point(10,50);
            msgBtn.Font = new Font("ＭＳ ゴシック",12);
            msgBtn.ForeColor = Color.Black;
            // Example: msg "Pump stop" and alarm "E12" give "Pump stop[E12]"; a null part becomes
            // empty under C# string concatenation.
            string ss = msg + "[" + alarm + "]";
            msgBtn.Text = ss;
            this.Controls.Add(msgBtn);

            Button okBtn = new Button();
            okBtn.Size = new Size(60,30);
            okBtn.Location = new Point(140,120);
            okBtn.Font = new Font("ＭＳ ゴシック",12);
            okBtn.ForeColor = Color.Black;
            okBtn.Text = "OK";
            // Only this button closes the form from code; the message button has no click handler
            // attached.
            okBtn.Click += new EventHandler(this.Click_OK);
            this.Controls.Add(okBtn);

        }
        private void Click_OK(object sender,EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Uses the same msg[alarm] format as the constructor, so an open dialog can show a new
        /// alarm while the time labels keep the original construction time.
        /// </summary>
        public void show_msg(string msg,string alarm)
        {
            string ss = msg + "[" + alarm + "]";
            msgBtn.Text = ss;

        }
    }
}
