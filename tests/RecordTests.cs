/*
 * Checks that recording to a CSV file writes a header and one row per recording interval, with a
 * SerialLine supplying readings and direct Tm_Tick calls as time steps.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace ESMon2018.Tests
{
    public class RecordTests
    {
        [Fact]
        public void RecordingWritesOneLinePerIntervalAndKeepsTheLastGoodInterval()
        {
            using (SerialLine line = new SerialLine())
            {
                MainForm form = Env.Connect(line);
                Assert.False(form.myBtn[3].Enabled);
                string msg = null;
                Env.WhenOpen<Form>(box => { msg = box.Text; box.Close(); });
                // A file in a folder that does not exist brings up a message box and leaves the
                // open menu item enabled.
                form.Open_File("nodir/data.csv");   // 作れないファイル
                Assert.NotNull(msg);
                Assert.True(form.m2[0, 0].Enabled);
                form.Open_File("data.csv");
                Assert.False(form.m2[0, 0].Enabled);
                form.intrText.Focus();
                form.intrText.Text = "2";
                form.myBtn[0].Focus();
                line.Write("T2500\rM2534\rO6000\r");
                form.Tm_Tick(null, EventArgs.Empty);

                form.myBtn[3].PerformClick();   // データ記録開始
                Assert.Contains("[データ記録中]", form.statusLab.Text);
                for (int i = 0; i < 6; i++)
                {
                    // At the fourth tick an interval of 0 is rejected and the box goes back to 2.
                    if (i == 3)
                    {
                        form.intrText.Focus();
                        form.intrText.Text = "0";
                        form.myBtn[0].Focus();
                        Assert.Equal("2", form.intrText.Text);
                    }
                    line.Write("M" + (2540 + i) + "\r");
                    form.Tm_Tick(null, EventArgs.Empty);
                }
                form.m2[0, 1].PerformClick();   // データファイルを閉じる
                Assert.DoesNotContain("[データ記録中]", form.statusLab.Text);

                string[] lines = File.ReadAllLines("data.csv", Encoding.GetEncoding("Shift_JIS"));
                // Six ticks at interval 2 give rows at ticks 0, 2 and 4 with readings 25.40, 25.42
                // and 25.44 below the header, the first and last four seconds apart.
                Assert.Equal(4, lines.Length);
                Assert.Equal("年月日 時刻,温度設定値,温度計測値,湿度設定値,湿度計測値", lines[0]);
                Assert.EndsWith(", 25.00, 25.40, 60.00,  ", lines[1]);
                Assert.EndsWith(", 25.00, 25.44, 60.00,  ", lines[3]);
                Assert.Equal(4, (DateTime.Parse(lines[3].Split(',')[0]) - DateTime.Parse(lines[1].Split(',')[0])).TotalSeconds);
                form.Close();
                Assert.Contains("Interval=2", Env.Text("ESMon.INI"));
            }
        }
    }
}
