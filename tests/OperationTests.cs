/*
 * Checks the commands MainForm sends over a SerialLine and what it writes to ESMonLog.txt. Each
 * test connects the form to the line, writes chamber replies into it and calls Tm_Tick directly to
 * make the form process them, while Env.WhenOpen sets what to do with a dialog before the click
 * that opens it.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace ESMon2018.Tests
{
    public class OperationTests
    {
        [Fact]
        public void RunAndStopGoToTheChamberAndTheLog()
        {
            using (SerialLine line = new SerialLine())
            {
                MainForm form = Env.Connect(line);
                form.myBtn[1].PerformClick();   // 運転開始
                // The start command must be all that was read, while the stop command below only
                // has to come last.
                Assert.Equal("RUN\r", line.Read("RUN\r"));
                Assert.Contains("[運転中]", form.statusLab.Text);
                Assert.False(form.m2[1, 3].Enabled);
                form.Tm_Tick(null, EventArgs.Empty);
                // One tick moves the shown run time from zero to 00/00/00/01.
                Assert.Contains("運転時間 00/00/00/01", form.statusLab.Text);

                form.m2[1, 4].PerformClick();   // 運転停止
                Assert.EndsWith("STOP\r", line.Read("STOP\r"));
                Assert.DoesNotContain("[運転中]", form.statusLab.Text);
                Assert.Matches(new Regex("運転開始\r\n.* 運転停止\r\n$"), Env.Text("ESMonLog.txt"));
                form.Close();
            }
        }

        [Fact]
        public void ChangedSetValuesAreSentAndLogged()
        {
            using (SerialLine line = new SerialLine())
            {
                MainForm form = Env.Connect(line);
                line.Write("T2500\rM2400\rO6000\r");
                form.Tm_Tick(null, EventArgs.Empty);
                line.Read("A\r");

                Env.WhenOpen<SettingForm1>(f =>
                {
                    // The second box starts at 60.00, the O6000 reply divided by 100.
                    Assert.Equal("60.00", f.myTextBox[1].Text);
                    f.myTextBox[0].Text = "30.5";
                    f.myTextBox[1].Text = "abc";
                    f.Close();
                });
                form.myBtn[2].PerformClick();   // 設定変更
                // 30.5 is sent as T3050, the value times 100; the unreadable humidity entry sends
                // no O command and writes no log line.
                string sent = line.Read("T3050\r");
                Assert.Contains("T3050\r", sent);
                Assert.DoesNotMatch(@"O\d", sent);
                Assert.False(form.flags[(int)InfoDisp.RcvID.TV]);
                Assert.False(form.flags[(int)InfoDisp.RcvID.OV]);
                Assert.True(form.flags[(int)InfoDisp.RcvID.MV]);
                string log = Env.Text("ESMonLog.txt");
                Assert.Contains("設定温度変更 30.50  [℃]", log);
                Assert.DoesNotContain("設定湿度変更", log);

                // データファイルを開いていても、設定値変更とバージョン情報はそれぞれのショートカットキーで開く
                form.Open_File("data.csv");
                int opened = 0;
                Env.WhenOpen<SettingForm1>(f => { opened++; f.Close(); });
                // Each shortcut is sent as a key press to the form, and each handler closes its
                // dialog and counts it.
                Env.Press(form, form.m2[1, 5].ShortcutKeys);
                Env.WhenOpen<VersionForm>(f => { opened++; f.Close(); });
                Env.Press(form, form.m2[3, 0].ShortcutKeys);
                Assert.Equal(2, opened);
                Assert.True(form.m2[0, 1].Enabled);     // データファイルを閉じる
                form.Close();
            }
        }

        [Fact]
        public void AnAlarmOpensAlarmFormAndIsLoggedUntilCleared()
        {
            using (SerialLine line = new SerialLine())
            {
                MainForm form = Env.Connect(line);
                line.Write("ATH\r");
                form.Tm_Tick(null, EventArgs.Empty);
                AlarmForm alarm = Application.OpenForms.OfType<AlarmForm>().Single();
                Assert.Contains(alarm.Controls.OfType<Button>(), b => b.Text == "庫内過昇[TH]");
                // A repeated ATH must not log the alarm again: the log holds one raised line for
                // TH, followed by its clearing after the bare A reply.
                line.Write("ATH\r");
                form.Tm_Tick(null, EventArgs.Empty);
                line.Write("A\r");
                form.Tm_Tick(null, EventArgs.Empty);

                string log = Env.Text("ESMonLog.txt");
                Assert.Single(Regex.Matches(log, @"\d 庫内過昇 \[ TH \] "));
                Assert.Matches(new Regex(@"庫内過昇 \[ TH \] \r\n.* アラーム解除 庫内過昇 \[ TH \] \r\n$"), log);
                alarm.Close();
                form.Close();
            }
        }
    }
}
