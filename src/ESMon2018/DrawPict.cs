/*
 * Draws a monitoring chart panel: a white PictureBox that plots logged values over time, plus
 * value scale bars and a time axis whose layout depends on the device model read from settings.
 * The constructor sizes the panel for that model and then places the plot area inside it. A
 * one-second timer repaints the plot. Each paint clears the plot, draws the dashed grid, and then
 * draws runs of valid log samples as polylines for every line id that the model allows and the
 * settings enable. Disp_Scale draws the bars and axis labels onto the panel surface around the
 * plot, picking one routine per model; mouse drags on the plot go to TimeShift, whose start offset
 * both the plot and the time labels read. The model's integer value indexes yOfs, myGrapXofs and
 * the scale delegate array, so all three must keep the same order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ESMon2018
{
    //-------------------------
    // DrawPictクラス
    //-------------------------
    internal class DrawPict : Panel
    {
        /// <summary>
        /// Shared sample buffer; Draw_Grap reads its per-entry enabled flags and Draw_Lines reads
        /// its valBuff values.
        /// </summary>
        private LogBuffer log;
        /// <summary>
        /// Source of the model, the scale ranges, the time range and the per-line show flags.
        /// </summary>
        private IniFile iniFile;
        /// <summary>
        /// Holds the horizontal scroll offset; Get_XoTime gives the first shown minute to both the
        /// plot and the time labels.
        /// </summary>
        public TimeShift timeShift;
        private int xOfs = 10;
        /// <summary>
        /// Panel top Y for each model index, read by Set_Size_Location.
        /// </summary>
        private int[] yOfs = { 116, 116, 146, 116, 146, 180, 116 }; 
        public PictureBox myGrap = new PictureBox();
        /// <summary>
        /// Number of 50-pixel scale-bar slots left of the plot for each model index. It matches how
        /// many bars each DisScale_ routine draws before the temperature scale, e.g. 3 at index 5,
        /// whose routine draws lx, mW and %RH bars.
        /// </summary>
        private int[] myGrapXofs = { 1, 1, 2, 1, 2, 3, 0 }; 
        /// <summary>
        /// Plot top inside the panel; Draw_Scale's label offsets assume this 20 (y + 14 is 20 minus
        /// the 6 used to centre text in Draw_Bar, and -16 puts the [℃] label above it).
        /// </summary>
        private int myGrapYofs = 20;
        /// <summary>
        /// This is a Windows Forms timer, so Tick runs on the UI thread and may touch the controls
        /// directly.
        /// </summary>
        private Timer tm = new Timer();

        //-------------------------
        // コンストラクタ
        //-------------------------
        public DrawPict(ref IniFile iniFile, ref LogBuffer log, int width, int height)
        {
            // パラメータのチェック
            if (iniFile == null) return;
            // A missing argument leaves the control unsized and with no handlers attached, so the
            // Paint, Tick and mouse code never run against null fields.
            if (log == null) return;
            this.log = log;
            this.iniFile = iniFile;
            // TimeShift must exist before any handler is attached, because the paint and mouse
            // code call it.
            timeShift = new TimeShift(ref log, ref iniFile);
           
            // 表示座標
            CommForm.ModelType mdl = CommForm.GetModelType(iniFile.commFormInfo.Get_Unit());
            // This must run before Set_myGrap_Size_Location, which derives the plot size from this
            // panel's Size.
            Set_Size_Location((int)mdl, width, height);
            // myGrapの表示座標
            Set_myGrap_Size_Location((int)mdl);

            // myGrap初期化
            myGrap.BackColor = Color.White;
            // Only the plot itself is painted from here; the scale bars and labels come from
            // Disp_Scale.
            myGrap.Paint += new PaintEventHandler(MyGrap_Paint);
            this.Controls.Add(myGrap);

            // 1秒毎に再描画
            tm.Interval = 1000;
            tm.Tick += new EventHandler(tm_Tick);
            // Redraw every 1000 ms so that new log samples appear with no other trigger.
            tm.Start();

            // マウスイベント時の処理を定義
            myGrap.MouseDown += new MouseEventHandler(Mouse_Down);
            myGrap.MouseUp += new MouseEventHandler(Mouse_Up);
            // Only the X coordinate is forwarded, so vertical movement has no effect.
            myGrap.MouseMove += new MouseEventHandler(Mouse_Move);
        }

        //-----------------------
        // 表示範囲を設定
        //-----------------------
        public void Set_Size_Location(int n, int w, int h)
        {
            // Leaves 10 px margins left and right and 70 px below; e.g. w=800, h=600, n=0 gives
            // location (10,116) and size 780×414.
            int x = xOfs;
            int y = yOfs[n];
            int cx = w - 2 * xOfs;
            int cy = h - y - 70;
            Location = new Point(x, y);
            Size = new Size(cx, cy);
        }

        //----------------------------
        // myGrapの表示範囲を設定
        //----------------------------
        public void Set_myGrap_Size_Location(int n)
        {
            int ofsX = myGrapXofs[n];
            // The plot starts after the bar slots, at 40 px plus 50 per bar; two bars put it at
            // x=140.
            int x = 40 + ofsX * 50;
            int y = myGrapYofs;
            // The right edge sits 20 px in from the panel edge, so a 780-wide panel with x=140
            // gives a 620-wide plot.
            int mw = this.Size.Width - 20;
            // The height works out to the panel height minus 44, e.g. 414 → 370, which leaves 20
            // px above and 24 px below for the time labels.
            int mh = myGrapYofs + this.Size.Height - 44;
            int cx = mw - x;
            int cy = mh - y;
            myGrap.Location = new Point(x, y);
            myGrap.Size = new Size(cx, cy);
        }

        //-----------------------
        // 表示エリアを塗りつぶす
        //-----------------------
        public void Disp_Clear(object sender, PaintEventArgs e)
        {
            // Fills the panel area given by Size with the panel's own background colour, wiping
            // the bars and labels drawn on it.
            SolidBrush brs = new SolidBrush(BackColor);
            e.Graphics.FillRectangle(brs, 0, 0, Size.Width, Size.Height);
            brs.Dispose();
        }

        //-------------------------------
        // 矩形を描画
        //-------------------------------
        private void Draw_frame(Graphics g, int x1, int y1, int x2, int y2)
        {
            // Draws the outline through both corner coordinates; Draw_Axis passes sw-1, sh-1 so
            // the right and bottom lines stay inside the plot.
            if (g == null) return;
            g.DrawLine(Pens.Black, x1, y1, x2, y1);
            g.DrawLine(Pens.Black, x1, y2, x2, y2);
            g.DrawLine(Pens.Black, x1, y1, x1, y2);
            g.DrawLine(Pens.Black, x2, y1, x2, y2);
        }

        //---------------------------------
        // スケールを表示
        //---------------------------------
        public delegate void funcDisScale(int cnt, IniFile iniFile, Font fnt, Graphics g);

        /// <summary>
        /// Draws onto the Graphics of the caller's paint event, meaning the panel surface, and
        /// chooses one routine by model index; cnt is passed through unchanged.
        /// </summary>
        public void Disp_Scale(int cnt, IniFile iniFile, Object sender, PaintEventArgs e)
        {
            int mdl = (int)CommForm.GetModelType(iniFile.commFormInfo.Get_Unit());
            Font fnt = new Font("MS UI Gothic", 8.5f);
            // The array order must match the ModelType integer values, the same order used by yOfs
            // and myGrapXofs; an index of seven or more throws.
            funcDisScale[] PictScaleDisp = { DisScale_KCL2000AW, 
                                             DisScale_FLI2000A, 
                                             DisScale_FLI2000H,  
                                             DisScale_FLI2000T,  
                                             DisScale_FLI2000HT,  
                                             DisScale_LST2000,  
                                             DisScale_NCB_NTB_PCC }; 
            PictScaleDisp[mdl](cnt, iniFile, fnt, e.Graphics);
            fnt.Dispose();
        }

        //-----------------------------------
        // KCL-2000AW用スケールの表示
        //----------------------------------
        public void DisScale_KCL2000AW(int n, IniFile iniFile, Font fnt, Graphics g)
        {
            // One bar at slot 0, then the temperature scale at slot 1, matching myGrapXofs[0] = 1
            // so its labels sit just left of the plot.
            Draw_RhBar(iniFile, fnt, 0, g);
            Draw_Scale(n, iniFile, fnt, 1, g);
        }

        //-----------------------------------
        // FLI-2000-A用スケールの表示
        //----------------------------------
        public void DisScale_FLI2000A(int n, IniFile iniFile, Font fnt, Graphics g)
        {
            Draw_LxBar(iniFile, fnt, 0, g);
            Draw_Scale(n, iniFile, fnt, 1, g);
        }

        //-----------------------------------
        // FLI-2000-H用スケールの表示
        //----------------------------------
        public void DisScale_FLI2000H(int n, IniFile iniFile, Font fnt, Graphics g)
        {
            Draw_LxBar(iniFile, fnt, 0, g);
            Draw_RhBar(iniFile, fnt, 1, g);
            Draw_Scale(n, iniFile, fnt, 2, g);
        }

        //-----------------------------------
        // FLI-2000-T用スケールの表示
        //----------------------------------
        public void DisScale_FLI2000T(int n, IniFile iniFile, Font fnt, Graphics g)
        {
            Draw_LxBar(iniFile, fnt, 0, g);
            Draw_Scale(n, iniFile, fnt, 1, g);
        }

        //-----------------------------------
        // FLI-2000-HT用スケールの表示
        //----------------------------------
        public void DisScale_FLI2000HT(int n, IniFile iniFile, Font fnt, Graphics g)
        {
            Draw_LxBar(iniFile, fnt, 0, g);
            Draw_RhBar(iniFile, fnt, 1, g);
            Draw_Scale(n, iniFile, fnt, 2, g);
        }

        //-----------------------------------
        // LST-2000用スケールの表示
        //----------------------------------
        public void DisScale_LST2000(int n, IniFile iniFile, Font fnt, Graphics g)
        {
            Draw_LxBar(iniFile, fnt, 0, g);
            Draw_mWBar(iniFile, fnt, 1, g);
            Draw_RhBar(iniFile, fnt, 2, g);
            // Three bars at slots 0–2 and the temperature scale at slot 3, matching myGrapXofs[5]
            // = 3.
            Draw_Scale(n, iniFile, fnt, 3, g);
        }

        //-----------------------------------
        // NCB_NTB_PCC用スケールの表示
        //----------------------------------
        public void DisScale_NCB_NTB_PCC(int n, IniFile iniFile, Font fnt, Graphics g)
        {
            // With no bars, the temperature scale takes slot 0, and its labels sit left of a plot
            // placed at x=40.
            Draw_Scale(n, iniFile, fnt, 0, g);
        }

        //--------------------------------------
        // 湿度バーの表示
        //--------------------------------------
        private void Draw_RhBar(IniFile iniFile, Font fnt, int num, Graphics g)
        {
            // Humidity bar using HumiMax/HumiMin from the graph settings, labelled with one
            // decimal.
            if (iniFile == null) return;
            Draw_BarLab(g, fnt, num, "[%RH]");
            string[] ss = new string[11];
            float max = iniFile.grapFormInfo.Get_HumiMax();
            float min = iniFile.grapFormInfo.Get_HumiMin();
            Get_SclString(ss, max, min, "F1");
            Draw_Bar(g, fnt, num, ss);
        }

        //--------------------------------------
        // 光量バーの表示
        //--------------------------------------
        private void Draw_LxBar(IniFile iniFile, Font fnt, int num, Graphics g)
        {
            // 対象機種
            CommForm.ModelType mdl = CommForm.GetModelType(iniFile.commFormInfo.Get_Unit());
            // 光量ユニットラベル
            string lab;
            float max, min;
            // These two models use the light-stage range with the " [L]" label; every other model
            // shows the lux range.
            if (mdl == CommForm.ModelType.FLI2000A || mdl == CommForm.ModelType.FLI2000H)
            {
                lab = " [L]";
                max = iniFile.grapFormInfo.Get_LightStageMax();
                min = iniFile.grapFormInfo.Get_LightStageMin();
            }
            else
            {
                lab = "[lx]";
                max = iniFile.grapFormInfo.Get_LightMax();
                min = iniFile.grapFormInfo.Get_LightMin();
            }

            Draw_BarLab(g, fnt, num, lab);
            string[] ss = new string[11];
            // "F0" blanks any tick value that has a fraction, so only whole-number light values
            // are written.
            Get_SclString(ss, max, min, "F0");
            Draw_Bar(g, fnt, num, ss);
        }

        //--------------------------------------
        // UVバーの表示
        //--------------------------------------
        private void Draw_mWBar(IniFile iniFile, Font fnt, int num, Graphics g)
        {
            // UV bar, called only from the LST2000 routine, labelled with one decimal.
            Draw_BarLab(g, fnt, num, "[mW]");
            string[] ss = new string[11];
            float max = iniFile.grapFormInfo.Get_UVMax();
            float min = iniFile.grapFormInfo.Get_UVMin();
            Get_SclString(ss, max, min, "F1");
            Draw_Bar(g, fnt, num, ss);
        }

        //----------------------------------------------
        // バーのラベルを表示
        //----------------------------------------------
        private void Draw_BarLab(Graphics g, Font fnt, int num, string lab)
        {
            // The label sits at the panel top, 30 px left of the bar column it heads (10 + num*50
            // against 40 + num*50).
            int dx = 10 + num * 50;
            int dy = 4;
            g.DrawString(lab, fnt, Brushes.Black, dx, dy);
        }

        //----------------------------------------------
        // バーを表示
        //----------------------------------------------
        private void Draw_Bar(Graphics g, Font fnt, int num, string[] array)
        {
            // The bar is drawn in panel coordinates with the same top and height as the plot, so
            // its ticks line up with the plot's horizontal grid lines.
            int bw = 6;                                             // バーの幅
            int bh = myGrap.Size.Height;                            // バーの高さ
            int bx = 40 + num * 50;                                 // バーの出力X座標
            int by = myGrap.Location.Y;                             // バーの出力Y座標
            int x2 = bx + bw;
            int y2 = by + bh;

            // バー表示
            g.FillRectangle(Brushes.White, bx, by, bw, bh);     // 四角形を塗りつぶす

            // スケール
            float dh = bh / 10.0f;
            for (int n = 0; n <= 10; n++)
            {
                // Ticks use the same rounding as Draw_Axis; e.g. a height of 370 gives dh 37 and
                // ticks at y = 20, 57, 94 … 390.
                int y = (int)(by + dh * n + 0.5f);
                g.DrawLine(Pens.Black, bx, y, x2, y);            // 目盛線

                // ラベル(目盛間隔が狭い場合は5目盛毎に表示)
                int lb = array[n].Length * 7;
                if (lb < 10) lb = 12;
                bool f;
                // With more than 20 px between ticks every value is written; otherwise only ticks
                // 0, 5 and 10 (max, middle, min), e.g. a height of 150 gives dh 15 and three
                // labels.
                if (dh > 20)
                {
                    f = true;
                }
                else
                {
                    f = ((n % 5) == 0);
                }

                if (f)
                {
                    // Subtracting 6 roughly centres the text on its tick.
                    g.DrawString(array[n], fnt, Brushes.Black, bx - lb, y - 6); // 値表示
                }
            }

            // 枠
            Draw_frame(g, bx, by, x2, y2);
        }

        //---------------------------------
        // 目盛り値の配列作成
        //---------------------------------
        private void Get_SclString(string[] array, float max, float min, string frm)
        {
            // Fills 11 entries from max down to min in tenths of the range, so the array needs at
            // least 11 slots. With max 25 and min 0 the step is 2.5; under "F0" the values 22.5,
            // 17.5 and so on become " ", leaving only 25, 20, 15, 10, 5 and 0 printed. If max
            // equals min, all eleven entries show the same value.
            float dv = (max - min) / 10.0f;
            // 目盛の値
            for (int n = 0; n < 11; n++)
            {
                float p = max - dv * n;
                if (frm.Equals("F0"))
                {
                    if (Validation.IsDecimal(p))
                        array[n] = " ";
                    else
                        array[n] = p.ToString(frm);
                }
                else
                    array[n] = p.ToString(frm);
            }
        }

        //--------------------------------
        // スケールを描画
        //--------------------------------
        //   iniFile : 設定
        //   num     : スケール位置
        //   g       : Graphics
        private void Draw_Scale(int n, IniFile iniFile, Font fnt, int num, Graphics g)
        {
            // 温度スケール
            g.DrawString("[℃]", fnt, Brushes.Black, 10 + num * 50, myGrap.Location.Y - 16);
            float max = iniFile.grapFormInfo.Get_TempMax();
            float min = iniFile.grapFormInfo.Get_TempMin();
            string[] ss = new string[11];
            Get_SclString(ss, max, min, "F1");
            float dv = myGrap.Size.Height / 10.0f;
            for (int k = 0; k <= 10; k++)
            {
                // dv*k is measured from the plot top, and the +14 below converts it to the same
                // panel y that Draw_Bar uses for its labels; the labels are roughly right-aligned
                // against the plot's left edge.
                int y = (int)(dv * k + 0.5f);
                int sw = ss[k].Length * 7;
                if (sw < 10) sw = 12;

                // ラベル(目盛間隔が狭い場合は5目盛毎に表示)
                bool f;
                if (dv > 20)
                {
                    f = true;
                }
                else
                {
                    f = ((k % 5) == 0);
                }

                if (f)
                {
                    g.DrawString(ss[k], fnt, Brushes.Black, myGrap.Location.X - sw, y + 14);
                }
            }

            // 時間スケール
            int trange = iniFile.grapFormInfo.Get_TRange();
            // trange and this offset are minutes, since Get_timeString formats their sum as hh:mm.
            int xoTime = timeShift.Get_XoTime();

            // 時間ラベル
            dv = myGrap.Size.Width / 12.0f;
            int cnt = 0;
            int x;
            int y2 = myGrap.Location.Y + myGrap.Size.Height + 10;
            for (int k = 0; k <= 12; k++)
            {
                // The width is cut into 12 columns, and grid line k lies k*trange/12 minutes in;
                // it is labelled only when that is a whole minute. For example, trange 60 labels
                // all 13 lines at 5-minute steps, while trange 10 labels only k = 0, 6 and 12
                // (00:00, 00:05, 00:10 with no offset).
                int t = k * trange;
                if (t % 12 != 0) continue;
                cnt++;
                x = (int)(myGrap.Location.X + dv * k + 0.5f);
                g.DrawString(Get_timeString(t / 12 + xoTime), fnt, Brushes.Black, x - 14, y2);
            }
            // k=0 always passes, so cnt is at least 1. When at most two lines got labels, the end
            // and three quarter points are written instead, placed by Get_X rather than on grid
            // lines; e.g. trange 5 gives quarters 5/4=1, 10/4=2 and 15/4=3 by integer division,
            // i.e. 00:01, 00:02 and 00:03.
            if (cnt <= 2)
            {
                x = myGrap.Location.X + myGrap.Size.Width - 14;
                g.DrawString(Get_timeString(xoTime + trange), fnt, Brushes.Black, x, y2);
                for (int k = 1; k <= 3; k++)
                {
                    int t = trange * k / 4;
                    int px = Get_X(t, trange);
                    g.DrawString(Get_timeString(xoTime + t), fnt, Brushes.Black, px - 14, y2);
                }
            }
        }

        //-----------------------------------------
        // パラメータ(時間、時間幅)よりX座標を取得
        //-----------------------------------------
        private int Get_X(int t, int r)
        {
            // Maps t minutes out of r onto a panel x, e.g. t=3, r=12, width 600, plot X 140 →
            // 140+150 = 290; a range of zero or less returns 0 instead of dividing by zero.
            if (r <= 0) return 0;
            float k;
            k = (float)t / r;
            float d = myGrap.Size.Width * k;
            return (int)(myGrap.Location.X + d + 0.5f);
        }

        //------------------------------
        // hh:mm表記で戻す
        //------------------------------
        private string Get_timeString(int tr)
        {
            // A negative value skips formatting and comes back as a plain signed number such as
            // "-5".
            if (tr < 0) return tr.ToString();
            // For example, 75 → "01:15" and 6000 → "99:00"; hours are capped at 99 but minutes are
            // not.
            int hh = tr / 60;
            int mm = tr % 60;
            if (hh > 99) hh = 99;
            String its = hh.ToString();
            if (its.Length <= 1) its = "0" + its;
            String fns = mm.ToString();
            if (fns.Length <= 1) fns = "0" + fns;
            return its + ":" + fns;
        }

        //----------------------------
        // 描画対象か否かをチェック
        //----------------------------
        private bool Is_DrawGrap(InfoDisp.RcvID id, CommForm.ModelType mdl, IniFile.GrapFormInfo gi)
        {
            // Each model admits a fixed set of line ids, and each id is drawn only when its flag
            // in the graph settings is nonzero; any other id returns false. VV is accepted only
            // for LST2000, and IV only for FLI2000T, FLI2000HT and LST2000.
            bool r;
            if (mdl == CommForm.ModelType.KCL2000AW)
            {
                if (id == InfoDisp.RcvID.TV)
                {
                    r = (gi.Get_TempSV() != 0);
                }
                else if (id == InfoDisp.RcvID.MV)
                {
                    r = (gi.Get_TempPV() != 0);
                }
                else if (id == InfoDisp.RcvID.OV)
                {
                    r = (gi.Get_HumiSV() != 0);
                }
                else if (id == InfoDisp.RcvID.UV)
                {
                    r = (gi.Get_HumiPV() != 0);
                }
                else
                {
                    r = false;
                }
            }
            else if (mdl == CommForm.ModelType.FLI2000A)
            {
                if (id == InfoDisp.RcvID.TV)
                {
                    r = (gi.Get_TempSV() != 0);
                }
                else if (id == InfoDisp.RcvID.MV)
                {
                    r = (gi.Get_TempPV() != 0);
                }
                else if (id == InfoDisp.RcvID.LV)
                {
                    r = (gi.Get_LightSV() != 0);
                }
                else
                {
                    r = false;
                }
            }
            else if (mdl == CommForm.ModelType.FLI2000H)
            {
                if (id == InfoDisp.RcvID.TV)
                {
                    r = (gi.Get_TempSV() != 0);
                }
                else if (id == InfoDisp.RcvID.MV)
                {
                    r = (gi.Get_TempPV() != 0);
                }
                else if (id == InfoDisp.RcvID.LV)
                {
                    r = (gi.Get_LightSV() != 0);
                }
                else if (id == InfoDisp.RcvID.OV)
                {
                    r = (gi.Get_HumiSV() != 0);
                }
                else if (id == InfoDisp.RcvID.UV)
                {
                    r = (gi.Get_HumiPV() != 0);
                }
                else
                {
                    r = false;
                }
            }
            else if (mdl == CommForm.ModelType.FLI2000T)
            {
                if (id == InfoDisp.RcvID.TV)
                {
                    r = (gi.Get_TempSV() != 0);
                }
                else if (id == InfoDisp.RcvID.MV)
                {
                    r = (gi.Get_TempPV() != 0);
                }
                else if (id == InfoDisp.RcvID.LV)
                {
                    r = (gi.Get_LightSV() != 0);
                }
                else if (id == InfoDisp.RcvID.IV)
                {
                    r = (gi.Get_LightPV() != 0);
                }
                else
                {
                    r = false;
                }
            }
            else if (mdl == CommForm.ModelType.FLI2000HT)
            {
                if (id == InfoDisp.RcvID.TV)
                {
                    r = (gi.Get_TempSV() != 0);
                }
                else if (id == InfoDisp.RcvID.MV)
                {
                    r = (gi.Get_TempPV() != 0);
                }
                else if (id == InfoDisp.RcvID.LV)
                {
                    r = (gi.Get_LightSV() != 0);
                }
                else if (id == InfoDisp.RcvID.IV)
                {
                    r = (gi.Get_LightPV() != 0);
                }
                else if (id == InfoDisp.RcvID.OV)
                {
                    r = (gi.Get_HumiSV() != 0);
                }
                else if (id == InfoDisp.RcvID.UV)
                {
                    r = (gi.Get_HumiPV() != 0);
                }
                else
                {
                    r = false;
                }
            }
            else if (mdl == CommForm.ModelType.LST2000)
            {
                if (id == InfoDisp.RcvID.TV)
                {
                    r = (gi.Get_TempSV() != 0);
                }
                else if (id == InfoDisp.RcvID.MV)
                {
                    r = (gi.Get_TempPV() != 0);
                }
                else if (id == InfoDisp.RcvID.LV)
                {
                    r = (gi.Get_LightSV() != 0);
                }
                else if (id == InfoDisp.RcvID.IV)
                {
                    r = (gi.Get_LightPV() != 0);
                }
                else if (id == InfoDisp.RcvID.OV)
                {
                    r = (gi.Get_HumiSV() != 0);
                }
                else if (id == InfoDisp.RcvID.UV)
                {
                    r = (gi.Get_HumiPV() != 0);
                }
                else if (id == InfoDisp.RcvID.VV)
                {
                    r = (gi.Get_UVPV() != 0);
                }
                else
                {
                    r = false;
                }
            }
            else
            {
                // Any model not matched above, including the last delegate index, draws only TV
                // and MV, gated by the TempSV and TempPV flags.
                if (id == InfoDisp.RcvID.TV)
                {
                    r = (gi.Get_TempSV() != 0);
                }
                else if (id == InfoDisp.RcvID.MV)
                {
                    r = (gi.Get_TempPV() != 0);
                }
                else
                {
                    r = false;
                }
            }

            return r;
        }

        //---------------------------
        // グラフ表示領域をクリア
        //---------------------------
        private void Clear_Grap(Graphics g)
        {
            // Fills from the origin at myGrap's size, so g must be the PictureBox's own Graphics
            // in local coordinates.
            SolidBrush brs = new SolidBrush(Color.White);
            g.FillRectangle(brs, 0, 0, myGrap.Size.Width, myGrap.Size.Height);
            brs.Dispose();

        }

        //---------------------------
        // 目盛り線
        //---------------------------
        private void Draw_Axis(Graphics g)
        {
            int sw = myGrap.Size.Width, sh = myGrap.Size.Height;
            // The dashed 1.5 px pen is used only for the grid; the frame drawn afterwards uses the
            // solid black pen.
            Pen pen = new Pen(Color.Black, 1.5f);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            // 縦線
            float dv = myGrap.Size.Width / 12.0f;
            // Only interior verticals (n = 1 to 11) are drawn; the frame supplies both side edges.
            for (int n = 1; n < 12; n++)
            {
                int x = (int)(dv * n + 0.5f);
                g.DrawLine(pen, x, 0, x, sh);
            }

            // 横線
            dv = myGrap.Size.Height / 10.0f;
            // Eleven horizontals, including the top and bottom edges, use the same rounding as the
            // scale ticks so that they line up.
            for (int n = 0; n <= 10; n++)
            {
                int y = (int)(dv * n + 0.5f);
                g.DrawLine(pen, 0, y, sw, y);
            }
            pen.Dispose();

            // 枠
            Draw_frame(g, 0, 0, sw - 1, sh - 1);
        }

        //----------------------------
        // 描画
        //----------------------------
        //  id  : 対象ID
        //  mdl : 対象機種
        //  g   : Graphics
        private void Draw_Grap(InfoDisp.RcvID id, CommForm.ModelType mdl, Graphics g)
        {
            // trange*60 log entries span the plot width; e.g. width 600 with trange 10 gives 1 px
            // per entry.
            float xp = iniFile.grapFormInfo.Get_TRange() * 60;
            xp = myGrap.Size.Width / xp; // X方向の比例係数
            float mv = iniFile.grapFormInfo.Get_Max(id, mdl);
            float nv = iniFile.grapFormInfo.Get_Min(id, mdl);
            // If max is not above min nothing is drawn, which also keeps yp from dividing by zero
            // or turning negative.
            if (mv <= nv) return;
            float dv = mv - nv;
            float yp = myGrap.Size.Height / dv; // Y方向の比例係数

            int cnt = log.Get_cnt();
            // The start index is the scroll offset in minutes times 60, matching the trange*60
            // span above.
            int xo = timeShift.Get_XoTime() * 60;
            int k = 0, ss = xo;  // Stratサイクル
            // The scan splits the log from xo onward into runs of consecutive enabled entries,
            // where ss is a run's first index and k its length. Each run is drawn when a disabled
            // entry or the end of the log ends it, so gaps in the data leave gaps in the line. For
            // example, the pattern T T F T T T gives runs (xo, 2) and (xo+3, 3).
            bool f = log.Is_Enable(id, ss); // 描画対象がtrue
            for (int n = xo; n < cnt; n++)
            {
                // データの有効判定
                if (f)
                {
                    // 描画対象
                    if (log.Is_Enable(id, n))
                    {
                        k++;  // 個数をカウントアップ
                        f = true; // 描画対象(TRUE)
                    }
                    else
                    {
                        Draw_Lines(g, (int)id, ss, k, xo, nv, xp, yp); // 連続したデータがもう無いので描画
                        k = 0;
                        f = false; // 描画対象でない(FALSE)
                    }
                }
                else
                {
                    // 描画対象外
                    if (log.Is_Enable(id, n))
                    {
                        k++;
                        ss = n;
                        f = true; // 描画開始
                    }
                    else
                    {
                        k = 0;
                        f = false; // 描画対象でない(FALSE)
                    }
                }
            }
            // 残分描画
            if (f)
            {
                // If xo is at or past the log end the loop is skipped, and a true f here reaches
                // Draw_Lines with k = 0, which draws nothing.
                Draw_Lines(g, (int)id, ss, k, xo, nv, xp, yp); // 連続したデータがもう無いので描画
            }
        }

        //--------------------------
        // 折れ線を描画
        //--------------------------
        private void Draw_Lines(Graphics g, int id, int n, int cnt, float xo, float yo, float xp, float yp)
        {
            // A run of one entry draws nothing, since a polyline needs two points, so an isolated
            // sample stays invisible.
            if (cnt < 2) return;
            InfoDisp.RcvID rid = (InfoDisp.RcvID)id;
            // Values of ids whose format is "F2" are divided by 100 before scaling, e.g. 2550 →
            // 25.5.
            float ip = InfoDisp.Get_Format(rid).Equals("F2") ? 100.0f : 1.0f;
            float x, y, v;
            float bh = myGrap.Size.Height;
            PointF[] p = new PointF[cnt];
            int k = 0;
            for (int i = n; i < n + cnt; i++)
            {
                // 座標
                x = (i - xo) * xp;
                v = log.valBuff[id][i] / ip;
                // The y axis is flipped so that min sits on the bottom edge and max on the top;
                // e.g. min 0, max 50 and height 400 give yp 8, so v 25 plots at y 200.
                y = bh - (v - yo) * yp;
                p[k++] = new PointF(x, y);
            }
            Pen pen = new Pen(InfoDisp.Get_LineColor(rid), 3);
            g.DrawLines(pen, p);
            pen.Dispose();
        }

        //--------------------
        // 一秒毎に再描画
        //--------------------
        private void tm_Tick(object sender, EventArgs e)
        {
            // Refresh repaints at once, which runs MyGrap_Paint.
            myGrap.Refresh();
        }

        //---------------------
        // グラフ描画
        //---------------------
        private void MyGrap_Paint(object sender, PaintEventArgs e)
        {
            // The order is clear, then grid, then lines, so the data is drawn over the grid; with
            // fewer than two log entries only the empty grid shows.
            Graphics g = e.Graphics;

            // 背景色初期化
            Clear_Grap(g);

            // 目盛線を表示
            Draw_Axis(g);

            // グラフ表示
            if (log.Get_cnt() < 2) return;
            CommForm.ModelType mdl = CommForm.GetModelType(iniFile.commFormInfo.Get_Unit());
            IniFile.GrapFormInfo gi = iniFile.grapFormInfo;
            // Loop indices are cast straight to RcvID, so the plotted ids must be numbered from
            // zero; later ids draw over earlier ones.
            for (int k = 0; k < InfoDisp.GrapLineCnt; k++)
            {
                // 描画対象か否かをチェック
                if (!Is_DrawGrap((InfoDisp.RcvID)k, mdl, gi)) continue;
                Draw_Grap((InfoDisp.RcvID)k, mdl, g);
            }
        }

        //----------------------------------------
        // マウス操作
        //----------------------------------------
        // mouse left down
        private void Mouse_Down(Object sender, MouseEventArgs e)
        {
            // The press X, in plot coordinates, starts a drag in TimeShift.
            timeShift.Mouse_Down(e.X);
        }

        // mouse left up
        private void Mouse_Up(Object sender, MouseEventArgs e)
        {
            timeShift.Mouse_Up();
        }

        // mouse move
        private void Mouse_Move(Object sender, MouseEventArgs e)
        {
            // Mouse_Move returns true when the offset changed; Refresh on the panel also repaints
            // its child plot.
            if (timeShift.Mouse_Move(e.X, myGrap.Width))
                Refresh();
        }
    }
}
