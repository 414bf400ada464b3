/*
 * Drives MainForm against a pty pair from Env and plays the device's part by hand. The tests call
 * Tm_Tick directly instead of waiting for the timer, so each call is one second of program time.
 * They cover the order of polling requests, the scaling of displayed values, the timeout and
 * recovery, stopping, a failed port open, and whether the graph follows new data or stays where it
 * was dragged.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ESMon2018.Tests
{
    public class CommTests
    {
        [Fact]
        public void ValuesAreReadShownAndTimeOut()
        {
            using (SerialLine line = new SerialLine())
            {
                MainForm form = Env.Connect(line);
                Assert.StartsWith("通信中", form.statusLab.Text);
                Assert.False(form.m2[1, 0].Enabled);

                // Nothing has been received yet, so this tick only sends the first round of
                // requests.
                form.Tm_Tick(null, EventArgs.Empty);
                // Waits for the alarm poll, the last request of a round.
                Assert.Equal("T\rM\rO\rU\rA\r", line.Read("A\r"));
                // No U reply is given, and a bare "A" means no alarm.
                line.Write("T2500\rM2534\rO6000\rA\r");
                // The replies are processed on the next tick.
                form.Tm_Tick(null, EventArgs.Empty);
                Assert.Equal("25.00", form.svText[0].Text);
                Assert.Equal("25.34", form.pvText[0].Text);
                Assert.Equal("60.00", form.svText[1].Text);
                // U was never answered, so its box stays blank and its flag false.
                Assert.Equal("", form.pvText[1].Text);
                Assert.True(form.flags[(int)InfoDisp.RcvID.MV]);
                Assert.False(form.flags[(int)InfoDisp.RcvID.UV]);

                // 応答がないと3秒でタイムアウトし、グラフは途切れる
                form.Tm_Tick(null, EventArgs.Empty);
                form.Tm_Tick(null, EventArgs.Empty);
                Assert.StartsWith("通信中", form.statusLab.Text);
                form.Tm_Tick(null, EventArgs.Empty);
                Assert.StartsWith("データを受信できません", form.statusLab.Text);
                Assert.False(form.flags[(int)InfoDisp.RcvID.MV]);

                // A single reply line is enough to end the timeout.
                line.Write("M2600\r");
                form.Tm_Tick(null, EventArgs.Empty);
                Assert.StartsWith("通信中", form.statusLab.Text);
                Assert.Equal("26.00", form.pvText[0].Text);

                form.m2[1, 1].PerformClick();   // 通信停止
                Assert.StartsWith("未接続", form.statusLab.Text);
                Assert.True(form.m2[1, 0].Enabled);
                form.Close();
            }
        }

        [Fact]
        public void APortThatIsNotThereGivesAMessage()
        {
            // Opening this port fails, so Comm_Start shows a modal message box.
            MainForm form = Env.Open("[CommForm]\nPort=/dev/ttyNONE\n");
            string msg = null;
            // Registered before the click because the message box blocks until closed; the box's
            // texts are collected, then the box is closed.
            Env.WhenOpen<Form>(box =>
            {
                msg = string.Join(" ", box.Controls.Cast<Control>().Select(c => c.Text));
                box.Close();
            });
            form.myBtn[0].PerformClick();   // 通信開始
            Assert.NotNull(msg);
            Assert.StartsWith("未接続", form.statusLab.Text);
            Assert.Equal("通信開始", form.myBtn[0].Text);
            form.Close();
        }

        [Fact]
        public void TheGraphFollowsNewDataUnlessDragged()
        {
            // 12 * 60 ticks fill the range set by TRange=12.
            MainForm form = Env.Open("[SetGrapForm]\nTRange=12\n");
            for (int i = 0; i < 12 * 60; i++)
            {
                form.Tm_Tick(null, EventArgs.Empty);
            }
            Assert.Equal(6, form.drawPict.timeShift.Get_XoTime());
            // While the mouse is down, Tm_Tick stops moving the graph to new data, so the position
            // stays the same after six more minutes of ticks.
            form.drawPict.timeShift.Mouse_Down(100);
            for (int i = 0; i < 6 * 60; i++)
            {
                form.Tm_Tick(null, EventArgs.Empty);
            }
            Assert.Equal(6, form.drawPict.timeShift.Get_XoTime());
            form.Close();
        }
    }
}
