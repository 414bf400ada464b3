/*
 * Drives MainForm through its menus and child forms to check what it shows and what it stores. The
 * first test applies each model in the communication form in turn and compares the visible labels,
 * the visible set and measured boxes and the graph's top edge with tables indexed by model. The
 * second feeds timer ticks, edits the trend graph settings and checks the repaint, the time
 * window, the model-dependent labels and the saved INI values. The third exits through the menu
 * and opens a new MainForm to check that bounds, interval and model were kept.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ESMon2018.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void EachModelShowsItsRows()
        {
            string[][] rows =
            {
                new[] { "温度", "湿度" },
                new[] { "温度", "照度" },
                new[] { "温度", "湿度", "照度" },
                new[] { "温度", "照度" },
                new[] { "温度", "湿度", "照度" },
                new[] { "温度", "湿度", "照度", "積照", "ＵＶ", "積UV" },
                new[] { "温度" },
            };
            // Entry k of grapTop, svCnt and pvCnt belongs to the model at combo index k, like
            // rows[k]; with one or two rows shown the graph starts at 116, with three at 146 and
            // with six at 180.
            int[] grapTop = { 116, 116, 146, 116, 146, 180, 116 };
            int[] svCnt = { 2, 2, 3, 2, 3, 5, 1 };
            int[] pvCnt = { 2, 1, 2, 2, 3, 6, 1 };

            MainForm form = Env.Open();
            form.m2[2, 0].PerformClick();   // 通信設定
            CommForm comm = Application.OpenForms.OfType<CommForm>().Single();
            ComboBox unit = comm.Controls.OfType<ComboBox>().ElementAt(2);
            Button apply = comm.Controls.OfType<Button>().Single(b => b.Text == "適用");
            for (int k = 0; k < rows.Length; k++)
            {
                unit.SelectedIndex = k;
                apply.PerformClick();
                Assert.Equal(rows[k], form.myLab1.Where(l => l.Visible).Select(l => l.Text));
                Assert.Equal(svCnt[k], form.svText.Count(t => t.Visible));
                Assert.Equal(pvCnt[k], form.pvText.Count(t => t.Visible));
                Assert.Equal(grapTop[k], form.drawPict.Top);
            }
            // An unreadable speed must not change the model: after applying, the labels still
            // match rows[6], the last model applied in the loop.
            Env.Type(comm.Controls.OfType<ComboBox>().ElementAt(1), "abc");   // 通信速度に入力
            apply.PerformClick();
            Assert.Equal(rows[6], form.myLab1.Where(l => l.Visible).Select(l => l.Text));
            comm.Close();
            form.Close();
        }

        [Fact]
        public void TrendSettingsRedrawTheScaleAndPutBackABadEntry()
        {
            MainForm form = Env.Open("[CommForm]\nUnit=LST-2000/2010\n");
            for (int i = 0; i < 15 * 60; i++)   // 表示時間 60 分で 15 分経過
            {
                form.Tm_Tick(null, EventArgs.Empty);
            }
            form.m2[2, 2].PerformClick();   // トレンドグラフ設定
            SettingGrapForm grap = Application.OpenForms.OfType<SettingGrapForm>().Single();
            TextBox humiMax = grap.Controls.OfType<TextBox>().Single(t => t.Name == "MaxBox2");
            TextBox tempMax = grap.Controls.OfType<TextBox>().Single(t => t.Name == "MaxBox3");
            humiMax.Focus();
            humiMax.Text = "abc";
            tempMax.Focus();
            // Moving focus away from the humidity maximum rejects the text and puts back 100.
            Assert.Equal("100", humiMax.Text);

            int painted = 0;
            // Pending paints are flushed before the counter is attached, so only repaints caused
            // by the apply below are counted.
            Application.DoEvents();
            form.drawPict.Paint += (s, e) => painted++;
            tempMax.Text = "40";
            grap.Controls.OfType<TextBox>().Single(t => t.Name == "MinBox0").Text = "1000";    // 照度 [lx] の最小値
            grap.Controls.OfType<TextBox>().Single(t => t.Name == "INTER").Text = "12";
            grap.Controls.OfType<Button>().Single(b => b.Text == "適用").PerformClick();
            Application.DoEvents();
            Assert.True(painted > 0);
            int xo = form.drawPict.timeShift.Get_XoTime();
            // A 12-minute window starting at xo shows minutes xo to xo+11; for xo=4 that is 4 to
            // 15, so minute 15 is still visible.
            Assert.InRange(15, xo, xo + 11);    // 最新の 15 分目が 12 分の窓に入る

            // 開いたままのトレンドグラフ設定も機種に合わせる
            form.m2[2, 0].PerformClick();   // 通信設定
            CommForm comm = Application.OpenForms.OfType<CommForm>().Single();
            comm.Controls.OfType<ComboBox>().ElementAt(2).SelectedIndex = (int)CommForm.ModelType.FLI2000A;
            comm.Controls.OfType<Button>().Single(b => b.Text == "適用").PerformClick();
            comm.Close();
            Assert.Contains(grap.Controls.OfType<Label>(), l => l.Text.StartsWith("[ L ]"));
            grap.Close();
            form.Close();
            // The INI is read only after the form has closed, with the maximum stored to one
            // decimal and the minimum as typed.
            Assert.Contains("TempMax=40.0", Env.Text("ESMon.INI"));
            Assert.Contains("LightMin=1000", Env.Text("ESMon.INI"));
        }

        [Fact]
        public void PlaceIntervalAndSettingsSurviveARestart()
        {
            MainForm form = Env.Open();
            form.Location = new Point(50, 60);
            form.Size = new Size(700, 550);
            form.intrText.Focus();
            form.intrText.Text = "7";
            form.myBtn[0].Focus();
            form.m2[2, 0].PerformClick();   // 通信設定
            CommForm comm = Application.OpenForms.OfType<CommForm>().Single();
            comm.Controls.OfType<ComboBox>().ElementAt(2).SelectedIndex = 5;
            comm.Controls.OfType<Button>().Single(b => b.Text == "適用").PerformClick();
            comm.Close();
            form.m2[0, 3].PerformClick();   // 終了

            // A fresh MainForm reads the stored settings back; six visible labels match model
            // index 5 in the first test's table.
            form = new MainForm();
            form.Show();
            Assert.Equal(new Rectangle(50, 60, 700, 550), form.Bounds);
            Assert.Equal("7", form.intrText.Text);
            Assert.Equal(6, form.myLab1.Count(l => l.Visible));
            form.Close();
        }
    }
}
