/*
 * Supplies the captions, Ctrl shortcut keys, enabled states and pixel positions for a form's
 * four-button bar, its two-level menu and its two-column grid of labels and value boxes. The menu
 * texts and keys live in the static MenuPrm tables, where i picks the top menu and j the item, and
 * the count constants bound every lookup. Enabled states and the toggling button captions come
 * from the connect, running and file-open flags of a StatusMangger. Change_property re-applies
 * those states after a status change. The layout helpers place item i in a grid: even indexes go
 * in the left column, odd ones in the right, and the row is i >> 1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using static ESMon2018.CommForm;

namespace ESMon2018
{
    class PnlObj
    {
        /// <summary>
        /// Each of m1Cnt and m2_0Cnt..m2_3Cnt is the constant size of the matching MenuPrm array
        /// initializer below, so C# requires the initializer to hold exactly that many entries; the
        /// same constants bound the index checks in the getters.
        /// </summary>
        private const int m1Cnt = 4;
        private const int m2_0Cnt = 4;
        private const int m2_1Cnt = 6;
        private const int m2_2Cnt = 3;
        private const int m2_3Cnt = 2;
        /// <summary>
        /// Change_property loops over btnCnt buttons and indexes myBtn with each one, so the
        /// caller's button array needs at least four elements.
        /// </summary>
        private const int btnCnt = 4;
        private const int PrmCnt = 6;

        /// <summary>
        /// These are the button captions handed out by Get_btnSS. NonSS is the fallback when the
        /// status is null or the index is out of range.
        /// </summary>
        private const string CommStart = "通信開始";
        private const string CommEnd = "通信停止";
        private const string RunStart = "運転開始";
        private const string RunStop = "運転停止";
        private const string ChangSetting = "設定変更";
        private const string RecStart = "データ記録開始";
        private const string RecEnd = "データ記録停止";
        private const string NonSS = "???";

        private const string m1_0 = "ファイル(F)";
        private const string m1_1 = "操作(O)";
        private const string m1_2 = "設定(S)";
        private const string m1_3 = "About(H)";

        /// <summary>
        /// m2___ is the caption of separator rows. Each table entry with it has Keys.None, and
        /// Get_m2_enable returns false at those positions.
        /// </summary>
        private const string m2___ = "-";
        private const string m2_XX = "X";
        private const string m2_00 = "新規データファイル(N)";
        private const string m2_01 = "データファイルを閉じる（C)";
        private const string m2_03 = "終了(X)";
        private const string m2_10 = "通信開始(Q)";
        private const string m2_11 = "通信停止(S)";
        private const string m2_13 = "運転開始(R)";
        private const string m2_14 = "運転停止(E)";
        private const string m2_15 = "設定値変更(M)";
        private const string m2_20 = "通信設定(Y)";
        private const string m2_22 = "トレンドグラフ設定(Z)";
        private const string m2_30 = "バージョン情報(I)...";
        private const string m2_31 = "ヘルプ(H)";

        private const string Setteiti = "設定値";
        private const string Keisokuti = "計測値";

        public static int Get_m1Cnt() { return m1Cnt; }
        public static int Get_btnCnt() { return btnCnt; }
        public static int Get_PrmCnt() { return PrmCnt; }

        /// <summary>
        /// Returns the item count of submenu i, or 0 for any i outside 0..3, so a loop bounded by
        /// this count runs zero times for an unknown menu.
        /// </summary>
        public static int Get_m2Cnt(int i)
        {

            if (i == 0) { return m2_0Cnt; }
            else if (i == 1) { return m2_1Cnt; }
            else if (i == 2) { return m2_2Cnt; }
            else if (i == 3) { return m2_3Cnt; }

            return 0;
        }
        /// <summary>
        /// This overload returns the operation menu's count of 6, the largest of the four submenu
        /// counts.
        /// </summary>
        public static int Get_m2Cnt()
        {
            return m2_1Cnt;
        }

        public static string Get_CommStart() { return CommStart; }
        public static string Get_CommEnd() { return CommEnd; }
        public static string Get_RunStart() { return RunStart; }
        public static string Get_RunStop() { return RunStop; }
        public static string Get_ChangSetting() { return ChangSetting; }
        public static string Get_RecStart() { return RecStart; }
        public static string Get_RecEnd() { return RecEnd; }
        public static string Get_NonSS() { return NonSS; }
        public static string Get_m2___() { return m2___; }
        public static string Get_m2_XX() { return m2_XX; }

        //ラベルセルの表示文字列取得
        public static string Get_PvSvLab(int i)
        {
            if(i == 0) {
                return Setteiti;
            }
            else {
                return Keisokuti;
            }
        }

        //ボタンセル関連
        public static string Get_btnSS(int i, StatusMangger stat)
        {
            if (stat == null) { return NonSS; }

            if (i == 0)
            {   //通信ボタンの文字列決定
                return (stat.Get_Connect() == false) ? CommStart : CommEnd;
            }
            else if (i == 1)
            {   //ランボタンの文字列決定
                return (stat.Get_Running() == false) ? RunStart : RunStop;
            }
            else if (i == 2)
            {   //設定ボタンの文字列決定
                return ChangSetting;
            }
            else if (i == 3)
            {   //記録ボタンの文字列決定
                return (stat.Get_Recording() == false) ? RecStart : RecEnd;
            }
            return NonSS;
        }

        /// <summary>
        /// Button 0 is always enabled, buttons 1 and 2 follow the connection flag, and button 3
        /// follows the file-open flag. Indexes 1 to 3 read stat directly, so stat must be non-null
        /// for them.
        /// </summary>
        public static bool Get_BtnEnabled(int i, StatusMangger stat)
        { //ボタンの状態を返す

            if (i == 0)
            {
                return true;
            }
            else if (i == 1)
            {
                return stat.Get_Connect();
            }
            else if (i == 2)
            {
                return stat.Get_Connect();
            }
            else if (i == 3)
            {
                return stat.Get_FileOpen();
            }
            return false;
        }

        /// <summary>
        /// Buttons sit 94 px apart (90 px wide plus a 4 px gap), and button 3 is pushed 16 px
        /// further right. For i = 3: X = 10 + 3*94 + 16 = 308, Y = 30.
        /// </summary>
        public static Point Get_BtnPoint(int i)
        {
            int offset = (i == 3) ? +16 : 0;
            return new Point(10 + i * 94 + offset, 30);
        }

        /// <summary>
        /// A null status returns before anything is touched, so the button keeps whatever it had.
        /// Name gets the caption current at setup time; Change_property later updates only Text, so
        /// Name keeps this first caption.
        /// </summary>
        public static void Set_btn(int i, Button myBtn, StatusMangger stat)
        {
            const int BtnW = 90;
            const int BtnH = 24;

            if (stat == null) { return; }

            myBtn.Location = Get_BtnPoint(i);
            myBtn.Size = new Size(BtnW, BtnH);

            string s = PnlObj.Get_btnSS(i, stat);

            myBtn.Text = s;
            myBtn.Name = s;

            myBtn.Enabled = PnlObj.Get_BtnEnabled(i, stat);
        }

        //メニュー１関連
        public static string Get_m1SS(int i)
        {
            if (0 <= i && i < m1Cnt)
            {
                return m1Prms[i].ss;
            }
            return NonSS;
        }

        /// <summary>
        /// Out-of-range indexes fall back to Keys.X.
        /// </summary>
        public static Keys Get_m1Key(int i)
        {
            if (0 <= i && i < m1Cnt)
            {
                return m1Prms[i].myKey;
            }
            return Keys.X;
        }

        /// <summary>
        /// The shortcut is always Ctrl plus the table key; for example, index 0 gets Ctrl+F. An
        /// out-of-range index gets the NonSS text and Ctrl+X.
        /// </summary>
        public static void Set_m1(int i, ToolStripMenuItem m1)
        {
            m1.Text = Get_m1SS(i);
            m1.ShortcutKeys = (Keys.Control | Get_m1Key(i));
            m1.ShowShortcutKeys = true;
        }

        //メニュー２関連
        public static string Get_m2SS_each(MenuPrm[] m2, int j, int cnt)
        {
            if (0 <= j && j < cnt)
            {
                return m2[j].ss;
            }
            return NonSS;
        }

        /// <summary>
        /// Dispatches to the table for top menu i. An unknown i gives NonSS.
        /// </summary>
        public static string Get_m2SS(int i, int j)
        {
            if (i == 0) { return Get_m2SS_each(m2_0Prms, j, Get_m2Cnt(i)); }
            else if (i == 1) { return Get_m2SS_each(m2_1Prms, j, Get_m2Cnt(i)); }
            else if (i == 2) { return Get_m2SS_each(m2_2Prms, j, Get_m2Cnt(i)); }
            else if (i == 3) { return Get_m2SS_each(m2_3Prms, j, Get_m2Cnt(i)); }

            return NonSS;
        }

        /// <summary>
        /// Out-of-range j gives Keys.None.
        /// </summary>
        public static Keys Get_m2KeyS_each(MenuPrm[] m2, int j, int cnt)
        {
            if (0 <= j && j < cnt)
            {
                return m2[j].myKey;
            }
            return Keys.None;
        }

        public static Keys Get_m2Key(int i, int j)
        {
            if (i == 0) { return Get_m2KeyS_each(m2_0Prms, j, Get_m2Cnt(i)); }
            else if (i == 1) { return Get_m2KeyS_each(m2_1Prms, j, Get_m2Cnt(i)); }
            else if (i == 2) { return Get_m2KeyS_each(m2_2Prms, j, Get_m2Cnt(i)); }
            else if (i == 3) { return Get_m2KeyS_each(m2_3Prms, j, Get_m2Cnt(i)); }

            return Keys.None;
        }

        /// <summary>
        /// Enables each submenu item from three status flags. File menu: "new" only while no file
        /// is open, "close" only while one is, and exit always. Operation menu: start comms when
        /// disconnected, stop comms when connected, start run when connected and not running, stop
        /// run when connected and running, and change settings when connected. Separators and any
        /// unlisted (i, j), including a null status, give false.
        /// </summary>
        public static bool Get_m2_enable(int i, int j, StatusMangger stat)
        {
            if (stat == null) { return false; }

            bool fileOpen = stat.Get_FileOpen();
            bool connect = stat.Get_Connect();
            bool running = stat.Get_Running();

            if (i == 0)
            {
                if (j == 0) { return (fileOpen == false); }     //新規ファイルオープン
                else if (j == 1) { return (fileOpen == true); }  //データファイルを閉じる
                else if(j == 2) { return false; }               //区切り線
                else if (j == 3) { return true; }               //終了
            }
            else if (i == 1)
            {
                if ( j == 0) { return (connect == false); }     //通信開始
                else if (j == 1) { return (connect == true); }  //通信終了
                else if (j == 2) { return false; }              //区切り線
                else if (j == 3) { return (connect == true && running == false); }  //運転開始
                else if (j == 4) { return (connect == false) ? false : running;  }  //運転停止
                else if (j == 5) { return (connect == true); }  //設定値変更
            }
            else if (i == 2)
            {   //設定メニュー
                if (j == 0) { return true; }  //通信設定
                else if (j == 1) { return false; }              //区切り線
                else if (j == 2) { return true; }               //トレンドグラフ設定
            }
            else if (i == 3)
            {   //ヘルプメニュー
                if (j == 0) { return true; }  //バージョン情報
                else if (j == 1) { return true; }              //ヘルプ
            }
            return false;
        }

        /// <summary>
        /// Separator and out-of-range rows have Keys.None, so Ctrl | None leaves the shortcut as
        /// Keys.Control alone.
        /// </summary>
        public static void Set_m2(int i, int j, ToolStripMenuItem m2, StatusMangger stat)
        {
            if (stat == null) { return; }

            m2.Text = Get_m2SS(i, j);
            m2.ShortcutKeys = (Keys.Control | Get_m2Key(i, j));
            m2.ShowShortcutKeys = true;
            m2.Enabled = Get_m2_enable(i, j, stat);
        }

        /// <summary>
        /// X 412 sits to the right of the button row (button 3 ends at 308 + 90 = 398) and left of
        /// the text box at 490.
        /// </summary>
        public static void Set_Lab1(Label lab)
        {
            Size sz = new Size(70, 30);
            Point pt = new Point(412, 30);
            Font font = new Font("Shift-JIS", 10, FontStyle.Bold);

            lab.Size = sz;
            lab.Location = pt;
            lab.TextAlign = ContentAlignment.MiddleLeft;
            lab.Text = "記録間隔";
            lab.Font = font;
        }

        /// <summary>
        /// X 560 sits just past the interval text box, which spans 490 to 550.
        /// </summary>
        public static void Set_Lab2(Label lab)
        {
            Size sz = new Size(65, 30);
            Point pt = new Point(560, 30);
            Font font = new Font("Shift-JIS", 10, FontStyle.Regular);

            lab.Size = sz;
            lab.Location = pt;
            lab.TextAlign = ContentAlignment.MiddleLeft;
            lab.Text = "[秒]";
            lab.Font = font;
        }

        /// <summary>
        /// Places the text box between Set_Lab1's label and Set_Lab2's label on the button row and
        /// fills it with the caller's string.
        /// </summary>
        public static void Set_textBox(TextBox tb, string ss)
        {
            Size sz = new Size(60, 32);
            Font font = new Font("Arial", 11);
            Point pt = new Point(490, 32);

            tb.Size = sz;
            tb.Font = font;
            tb.Location = pt;
            tb.TextAlign = HorizontalAlignment.Right;
            tb.Text = ss;
        }

        /// <summary>
        /// Column headers: i picks a 280 px group and j picks a 90 px slot inside it. For example,
        /// i = 1, j = 1 gives X = 60 + 280 + 90 = 430, with caption Keisokuti.
        /// </summary>
        public static void Set_MyLab0(Label lab, int i, int j)
        {
            const int Spc = 280;
            const int Base = 60;

            int Xpos = Base + i * Spc;

            Size sz = new Size(90, 20);
            Point pt = new Point(Xpos + j * 90, 60);
            Font font = new Font("Arial", 13, FontStyle.Bold);

            lab.Size = sz;
            lab.Location = pt;
            lab.Font = font;
            lab.TextAlign = ContentAlignment.MiddleLeft;
            lab.Text = Get_PvSvLab(j);
        }

        /// <summary>
        /// Only size, grid position and font are set here; the label's text is left to the caller.
        /// </summary>
        public static void Set_MyLab1(Label lab, int i)
        {
            lab.Size = new Size(50, 30);
            lab.Location = new Point(Get_labXpos(i), Get_LabYpos(i));
            lab.Font = new Font("ＭＳ ゴシック", 13, FontStyle.Bold);
        }

        /// <summary>
        /// Items below 4 get a 15 pt font and the others 8 pt. Width is 60 px below index 5 and 70
        /// px from 5 on.
        /// </summary>
        public static void Set_MyLab2(Label lab, int i, string ss)
        {
            int width = (i < 5) ? 60 : 70;

            lab.Size = new Size(width, 30);
            lab.Location = Get_lab2_point(new Point(), ss, i);
            lab.Font = new Font("Arial", (i < 4) ? 15 : 8, FontStyle.Bold);
        }

        /// <summary>
        /// Bit 0 chooses the column: even i gives 6 and odd i gives 284.
        /// </summary>
        public static int Get_labXpos(int i)
        {
            const int Xpos_L = 6;
            const int Xpos_R = 284;
            return ((i & 0x1) == 0) ? Xpos_L : Xpos_R;
        }

        /// <summary>
        /// Two items share each row. For example, i = 5 is row 2, so Y = 84 + 2*29 = 142.
        /// </summary>
        public static int Get_LabYpos(int i)
        {
            const int Ypos = 84;
            const int Spc = 29;
            return Ypos + (i >> 1) * Spc;
        }

        /// <summary>
        /// The incoming p is only a carrier; both coordinates are overwritten. The nearer offset
        /// (136) applies only when ss equals the first model name and i = 1, or the second model
        /// name and i = 2; everything else uses 220. For example, i = 1 with the first name gives X
        /// = 284 + 136 = 420 and Y = 84. Items from index 4 are dropped 8 px, so i = 4 gives Y = 84
        /// + 58 + 8 = 150.
        /// </summary>
        public static Point Get_lab2_point(Point p, string ss, int i)
        {
            const int xOffset1 = 136;
            const int xOffset2 = 220;
            const int yOffset1 = 8;

            // The strings to match come from CommForm.Get_ModelName for two ModelType values.
            string str1 = CommForm.Get_ModelName(ModelType.FLI2000A);
            string str2 = CommForm.Get_ModelName(ModelType.FLI2000H);

            bool select1;

            if (ss.Equals(str1))
            {   //2000A
                select1 = (i == 1);
            }
            else if (ss.Equals(str2))
            {   //2000H
                select1 = (i == 2);
            }
            else { select1 = false; }

            //ポイントセット
            int xPos = Get_labXpos(i);
            int yPos = Get_LabYpos(i);

            p.X = (select1 == true) ? xPos + xOffset1 : xPos + xOffset2;
            p.Y = (i < 4) ? yPos : yPos + yOffset1;
            return p;
        }

        /// <summary>
        /// The set-value box sits 50 px right of the row's column and 4 px above it. For example, i
        /// = 3 gives (334, 109). The measured box in Set_PvText is the same but 90 px further
        /// right.
        /// </summary>
        public static void Set_SvText(TextBox text, int i, Color color)
        {
            Size sz = new Size(80, 25);
            text.Multiline = true;
            text.Size = sz;

            int xPos = Get_labXpos(i);
            int yPos = Get_LabYpos(i);

            text.Location = new Point(xPos + 50, yPos - 4);
            text.TextAlign = HorizontalAlignment.Right;
            text.BackColor = color;
        }

        public static void Set_PvText(TextBox text, int i, Color color)
        {
            Size sz = new Size(80, 25);
            text.Multiline = true;
            text.Size = sz;

            int xPos = Get_labXpos(i);
            int yPos = Get_LabYpos(i);

            text.Location = new Point(xPos + 140, yPos - 4);
            text.TextAlign = HorizontalAlignment.Right;
            text.BackColor = color;
        }

        /// <summary>
        /// A 5 px strip directly under the set-value box. That box spans yPos-4 to yPos+21 (height
        /// 25), so the strip starts at its bottom edge. Set_PvCText does the same under the
        /// measured box.
        /// </summary>
        public static void Set_SvCText(TextBox text, int i)
        {
            Size sz = new Size(80, 5);
            text.Multiline = true;
            text.Size = sz;

            int xPos = Get_labXpos(i);
            int yPos = Get_LabYpos(i);

            text.Location = new Point(xPos + 50, yPos + 21);
        }

        public static void Set_PvCText(TextBox text, int i)
        {
            Size sz = new Size(80, 5);
            text.Multiline = true;
            text.Size = sz;

            int xPos = Get_labXpos(i);
            int yPos = Get_LabYpos(i);

            text.Location = new Point(xPos + 140, yPos + 21);
        }

        /// <summary>
        /// Only the file menu (index 0) or operation menu (index 1) has its items refreshed, and
        /// separator positions are skipped. All four buttons get their caption and enabled state
        /// refreshed on every call, whatever the index. m2 must be at least [2, 6] for index 1.
        /// </summary>
        public static void Change_property(int index, ToolStripMenuItem[,] m2, Button[] myBtn, StatusMangger stat)
        {
            if (stat == null) { return; }

            if (index == 0)
            {   //ファイルメニュー

                m2[0, 0].Enabled = Get_m2_enable(0, 0, stat);   //新規データファイル開く
                m2[0, 1].Enabled = Get_m2_enable(0, 1, stat);   //データファイルを閉じる

            }
            else if (index == 1)
            {   //操作メニュー

                m2[1, 0].Enabled = Get_m2_enable(1, 0, stat);   //通信開始
                m2[1, 1].Enabled = Get_m2_enable(1, 1, stat);   //通信停止

                m2[1, 3].Enabled = Get_m2_enable(1, 3, stat);   //運転開始
                m2[1, 4].Enabled = Get_m2_enable(1, 4, stat);   //運転停止
                
                m2[1, 5].Enabled = Get_m2_enable(1, 5, stat);   //設定値の変更
            }

            for (int i = 0; i < Get_btnCnt(); i++)
            {   //各ボタンの操作
                myBtn[i].Text = Get_btnSS(i, stat);
                myBtn[i].Enabled = Get_BtnEnabled(i, stat);

            }
        }

        /// <summary>
        /// DoubleBuffered is a protected property of Control, so it is set through reflection with
        /// NonPublic | Instance | SetProperty binding flags.
        /// </summary>
        public static void EnableDoubleBuffering(Control control)
        {
            control.GetType().InvokeMember("DoubleBuffered",
                BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.SetProperty,
                null, control, new object[] { true });
        }

        /// <summary>
        /// These tables are what the m1 and m2 getters index. Each entry's position is the j used
        /// in Get_m2_enable and Change_property, so reordering entries means changing those cases
        /// too.
        /// </summary>
        public static MenuPrm[] m1Prms = new MenuPrm[m1Cnt]
        {   //メニュー１構成定義
            new MenuPrm { ss = m1_0, myKey = Keys.F },
            new MenuPrm { ss = m1_1, myKey = Keys.O },
            new MenuPrm { ss = m1_2, myKey = Keys.S },
            new MenuPrm { ss = m1_3, myKey = Keys.H }
        };

        /// <summary>
        /// File menu: new (Ctrl+N), close (Ctrl+C), a separator at j = 2, and exit (Ctrl+X).
        /// </summary>
        public static MenuPrm[] m2_0Prms = new MenuPrm[m2_0Cnt]
        {   //ファイルメニュー構成定義
            new MenuPrm { ss = m2_00, myKey = Keys.N },
            new MenuPrm { ss = m2_01, myKey = Keys.C },
            new MenuPrm { ss = m2___, myKey = Keys.None },
            new MenuPrm { ss = m2_03, myKey = Keys.X }
        };

        /// <summary>
        /// Operation menu: comms start and stop, a separator at j = 2, then run start, run stop and
        /// settings change at j = 3..5.
        /// </summary>
        public static MenuPrm[] m2_1Prms = new MenuPrm[m2_1Cnt]
        {   //操作メニュー構成定義
            new MenuPrm { ss = m2_10, myKey = Keys.Q },
            new MenuPrm { ss = m2_11, myKey = Keys.S },
            new MenuPrm { ss = m2___, myKey = Keys.None },
            new MenuPrm { ss = m2_13, myKey = Keys.R },
            new MenuPrm { ss = m2_14, myKey = Keys.E },
            new MenuPrm { ss = m2_15, myKey = Keys.M }
        };

        /// <summary>
        /// Settings menu, with its separator at j = 1.
        /// </summary>
        public static MenuPrm[] m2_2Prms = new MenuPrm[m2_2Cnt]
        {   //設定メニュー構成定義
            new MenuPrm { ss = m2_20, myKey = Keys.Y },
            new MenuPrm { ss = m2___, myKey = Keys.None },
            new MenuPrm { ss = m2_22, myKey = Keys.Z }
        };

        /// <summary>
        /// The last top menu has two items and no separator.
        /// </summary>
        public static MenuPrm[] m2_3Prms = new MenuPrm[m2_3Cnt]
        {   //Aboutメニュー構成定義
            new MenuPrm { ss = m2_30, myKey = Keys.I },
            new MenuPrm { ss = m2_31, myKey = Keys.H }
        };
    }
}
