/*
 * Tracks a horizontal time offset (XoTime) for the trend graph and changes it when the user drags
 * with the mouse. Mouse_Down remembers the start position and the current offset, Mouse_Move
 * updates the offset in whole grid steps while dragging, and Mouse_Up commits or restores it. The
 * offset uses the same unit as the graph's TRange, with 60 log entries per unit, and is clamped to
 * 0..log count / 60.
 */
using System.Windows.Forms;

namespace ESMon2018
{
    // トレンドを左右に移動（時間を変更）するクラス
    internal class TimeShift
    {
        /// <summary>
        /// XoTimeBack keeps the offset from Mouse_Down so that each move is measured from the drag
        /// start rather than added up.
        /// </summary>
        int XoTime;
        int XoTimeBack;

        int MouseDownPos;
        bool MouseDownStat;
        int MouseMove;
        LogBuffer log;
        IniFile iniFile;

        public TimeShift(ref LogBuffer log, ref IniFile iniFile)
        {
            this.log = log;
            this.iniFile = iniFile;
        }
        /// <summary>
        /// Sets the offset from the range tr and the log count cnt. With tr = 60, buf = 1800: cnt =
        /// 5000 gives cnt2 = 2, cnt3 = 1800 and XoTime = 30; cnt = 3000 gives cnt2 = 1 and XoTime =
        /// 0.
        /// </summary>
        public int Get_XoTime(int tr, int cnt)
        {
            int buf;
            int cnt2;
            int cnt3;
            buf = tr * 30;
            cnt2 = cnt / buf;
            cnt3 = (cnt2 <= 1) ? 0 : buf*(cnt2-1);
            XoTime = cnt3 / 60;
            return XoTime;
        }
        public int Get_XoTime()
        {
            return XoTime;
        }

        // マウスの左ボタンを押した時
        public void Mouse_Down(int x)
        {
            MouseDownPos = x;
            MouseMove = 0;
            XoTimeBack = XoTime;
            MouseDownStat = true;
        }
        // マウスの左ボタンを話した時
        public bool Mouse_Up(int x, int w)
        {
            int i;
            // 値比較
            i = x - MouseDownPos;       // マウス移動量（Pixel）
            // A click with no movement restores the saved offset and requests no redraw.
            if (i == 0)
            {
                XoTime = XoTimeBack;
                MouseDownStat = false;
                return false;      // 再描画：不要
            }
            // トレンドグラフ（X軸：12目盛り）移動量を求める
            float gpx1 = w / 12f;     //　1メモリのピクセル数
            // The drag is measured in whole grid steps, truncated toward zero. With w = 600, one
            // step is 50 pixels, so a 130-pixel drag gives mov = 2.
            int mov = (int)(i / gpx1);       // 移動量
            // 時間に変換
            float gpx2 = iniFile.grapFormInfo.Get_TRange() / 12f;     //　1メモリの(分)
            int gpx = (int)(mov * gpx2);
            // With TRange = 60, one step is 5, so mov = 2 moves the offset back by 10. Dragging
            // right lowers the offset and dragging left raises it.
            XoTime = XoTimeBack - gpx;
            // チェック
            if (XoTime < 0)
            {
                XoTime = 0;
            }
            int ret;
            ret = log.Get_cnt() / 60;
            // Upper clamp: the offset cannot pass log count / 60, so the graph cannot move beyond
            // the recorded data.
            if (XoTime > ret)
            {
                XoTime = ret;
            }
            MouseDownStat = false;
            return true;        // 再描画：必要
        }
        /// <summary>
        /// Ends the drag without touching XoTime and keeps whatever Mouse_Move last set.
        /// </summary>
        public void Mouse_Up()
        {
            MouseDownStat = false;
        }
        // マウスを移動した時
        public bool Mouse_Move(int x, int w)
        {
            if (MouseDownStat == false) { return false; }
            // 値比較
            int i;
            i = x - MouseDownPos;       // マウス移動量（Pixel）
            // トレンドグラフ（X軸：12目盛り）移動量を求める
            int mov;
            if (i == 0)
            {
                mov = 0;
            }
            else
            {
                float gpx1 = w / 12f;     //　1メモリのピクセル数
                mov = (int)(i / gpx1);       // 移動量
            }
            // Redraw is requested only when the drag crosses into a new grid step, not on every
            // pixel.
            if (mov == MouseMove)
            {
                return false;
            }
            // 時間に変換
            MouseMove = mov;
            float gpx2 = iniFile.grapFormInfo.Get_TRange() / 12f;     //　1メモリの(分)
            int gpx = (int)(mov * gpx2);
            XoTime = XoTimeBack - gpx;
            // チェック
            if (XoTime < 0)
            {
                XoTime = 0;
            }
            int ret;
            ret = log.Get_cnt() / 60;
            if (XoTime > ret)
            {
                XoTime = ret;
            }
            return true;        // 再描画：必要
        }

        // 表示している範囲が新規データーを超えたかの判定
        public bool Is_AutoTimeShift(int tr, int cnt)
        {
            // This is a strict equality test, so it is true only when cnt is exactly (XoTime + tr)
            // * 60; with XoTime = 10 and tr = 60 that means cnt == 4200.
            int bf = (XoTime + tr) * 60;
            if (cnt == bf)
            {
                return true;
            }
            return false;
        }

        // マウスアクションが有効かどうか
        public bool Get_MouseDownStat()
        {
            return MouseDownStat;
        }
    }
}
