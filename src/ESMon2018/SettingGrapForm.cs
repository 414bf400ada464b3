/*
 * Builds and runs a fixed-size settings window for a trend graph: upper and lower limit boxes for
 * four measured quantities, a display-time box, seven plot checkboxes and a static grid preview.
 * Every starting value is read from iniFile.grapFormInfo, and values are written back there after
 * validation. A limit box is validated and saved as soon as it loses focus. The apply button
 * re-validates all limits and the display time, stores the checkbox states and raises
 * RefreshEvent. The model type from CommForm decides the label text, which ini keys back limit box
 * 0, which limit row is used and which controls stay enabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ESMon2018
{
    internal class SettingGrapForm : Form
    {
        /// <summary>
        /// Name given to the display-time box; it matches no entry of maxLblText or minLblText, so
        /// its LostFocus handler finds no limit box to validate.
        /// </summary>
        private string intrLblText = "INTER";

        Label myLab;

        /// <summary>
        /// Both arrays use the same index order as get_initMax_string and set_max: 0 light, 1 UV, 2
        /// humidity, 3 temperature.
        /// </summary>
        TextBox[] hthTxt;
        TextBox[] lthTxt;
        TextBox   intrTxt;

        private string[] btnText;
        private string[] chkLabText;
        Button[] myBtn;
        CheckBox[] myChk;
        Label[] ChkLab;

        /// <summary>
        /// Filled by set_initMax and set_initMin with the box names "MaxBox0".."MaxBox3" and
        /// "MinBox0".."MinBox3", so Get_MaxIndex and Get_MinIndex can map a focused box back to its
        /// index.
        /// </summary>
        private string[] maxLblText;
        private string[] minLblText;

        private IniFile iniFile;                    // INIファイルのアドレス

        private static string label_lx = "[ lx ]     [mW/cm2] [ %RH ]     [℃]";
        private static string label_L  = "[ L ]      [mW/cm2] [ %RH ]     [℃]";
        /// <summary>
        /// Rows are picked by the cnd value in set_max and set_min: 0 and 1 light (by model), 2 UV,
        /// 3 humidity, 4 temperature. MaxMin..MaxMax is the inclusive range for the upper box and
        /// MinMin..MinMax for the lower box; for UV the upper limit must lie in 0.1..20 and the
        /// lower in 0..19.9.
        /// </summary>
        public static MaxMinTh[] limit = new MaxMinTh[]
        {
            new MaxMinTh(){ MaxMax = 10, MaxMin = 5, MinMax = 0, MinMin = 0},                // 光源　(L, Lx)
            new MaxMinTh(){ MaxMax = 100000, MaxMin = 500, MinMax = 90000, MinMin = 0},      // 光源1 (Lx)
            new MaxMinTh(){ MaxMax = 20, MaxMin = 0.1f, MinMax = 19.9f, MinMin = 0},           // 照射(UV)
            new MaxMinTh(){ MaxMax = 100, MaxMin = 10, MinMax = 90, MinMin = 0},             // 湿度
            new MaxMinTh(){ MaxMax = 300, MaxMin = -59, MinMax = 299, MinMin = -60},         // 温度
        };
        /// <summary>
        /// Indexed by the integer value of the model type in set_object_Enable, so every model
        /// value must fall in 0..6; en0..en3 enable limit pair 0..3.
        /// </summary>
        public static LimitEna[] limEns = new LimitEna[] 
        {
            //          最高値  最高値  最大値  最小値
            new LimitEna() { en0 = false, en1 = false, en2 = true,  en3 = true },                    // 光源　(L, Lx)
            new LimitEna() { en0 = true,  en1 = false, en2 = false, en3 = true },                    // 光源1 (Lx)
            new LimitEna() { en0 = true,  en1 = false, en2 = true,  en3 = true },                    // 照射(UV)
            new LimitEna() { en0 = true,  en1 = false, en2 = false, en3 = true },                    // 湿度
            new LimitEna() { en0 = true,  en1 = false, en2 = true,  en3 = true },                    // 温度
            new LimitEna() { en0 = true,  en1 = true,  en2 = true,  en3 = true },                    // APF-303
            new LimitEna() { en0 = false, en1 = false, en2 = false, en3 = true },                    // APF-301
        };
        /// <summary>
        /// Also indexed by model value; en0..en6 enable checkboxes 0..6 in the order of chkLabText,
        /// whatever the column headings above say.
        /// </summary>
        public static ChkEna[] chkEns = new ChkEna[]
        {
            //           SV0    SV1    PV0    PV1    PV2    PV3    PV4   
            new ChkEna() { en0 = true,  en1 = true,  en2 = true,  en3 = true,  en4 = false, en5 = false, en6 = false},                    // 光源　(L, Lx)
            new ChkEna() { en0 = true,  en1 = true,  en2 = false, en3 = false, en4 = false, en5 = true,  en6 = false},                    // 光源1 (Lx)
            new ChkEna() { en0 = true,  en1 = true,  en2 = true,  en3 = true,  en4 = false, en5 = true,  en6 = false},                    // 照射(UV)
            new ChkEna() { en0 = true,  en1 = true,  en2 = false, en3 = false, en4 = false, en5 = true,  en6 = true },                    // 湿度
            new ChkEna() { en0 = true,  en1 = true,  en2 = true,  en3 = true,  en4 = false, en5 = true,  en6 = true },                    // 温度
            new ChkEna() { en0 = true,  en1 = true,  en2 = true,  en3 = true,  en4 = true,  en5 = true,  en6 = true },                    // APF-303全て有効
            new ChkEna() { en0 = true,  en1 = true,  en2 = false, en3 = false, en4 = false, en5 = false, en6 = false},                    // APF-301はSV0, SV1のみ
        };

        public event RefreshEventHandler RefreshEvent;      // 再描画イベント
        public delegate void RefreshEventHandler(object sender, EventArgs e);   // 呼び出し先のメソッドの型
        /// <summary>
        /// These delegate types let get_initChecked and set_checked pick an ini accessor out of an
        /// array by checkbox index.
        /// </summary>
        private delegate int funcGetCheck();
        private delegate float funcGetMaxMin();
        private delegate void funcSetCheck(int arg1);
        private delegate void funcSetMaxMin(float arg1);

        // コンストラクタ
        public SettingGrapForm(IniFile iniFile)
        {
            // With a null argument no control is built and iniFile stays null; Btn_Click and
            // TextBox_LostFocus test for that and return early.
            if (iniFile == null)
            {
                return;
            }
            this.iniFile = iniFile;

            int i;
            // The model is read once here and decides the label, the ini keys behind limit box 0
            // and which controls are enabled.
            CommForm.ModelType mdl = CommForm.GetModelType(iniFile.commFormInfo.Get_Unit());

            MaximizeBox = false;           // 最大化ボタンを無効化
            MinimizeBox = false;           // 最小化ボタンを無効化
            // フォームを表示する位置を指定
            StartPosition = FormStartPosition.Manual;
            this.Location = new Point(iniFile.grapFormInfo.Get_Left(), iniFile.grapFormInfo.Get_Top());
            // フォーム・サイズを変更
            this.Size = new Size(440, 250);
            // ウェインドウの境界線を一重線に指定する
            FormBorderStyle = FormBorderStyle.FixedSingle;
            // フォーム名を変更
            this.Text = "トレンドグラフ設定";
            this.Icon = Properties.Resources.epmon128;

            // 機種ラベル
            myLab = new Label();
            myLab.Size = new Size(200, 12);
            myLab.Location = new Point(24, 10);
            myLab.Font = new Font("Arial", 8, FontStyle.Regular);     //Arial      
            myLab.Text = Get_Label(mdl);
            this.Controls.Add(myLab);


            // 上下限(Max/Min)テキストボックス
            hthTxt = new TextBox[4];
            lthTxt = new TextBox[4];
            maxLblText = new string[4];
            minLblText = new string[4];
            // Each pass creates one upper and one lower box; the set_init helpers assign the names
            // stored in maxLblText and minLblText, so the lookups only work after this loop has
            // run.
            for (i = 0; i < 4; i++)
            {
                hthTxt[i] = new TextBox();
                set_initMax(mdl, i, maxLblText[i], hthTxt[i]);

                lthTxt[i] = new TextBox();
                set_initMin(mdl, i, minLblText[i], lthTxt[i]);
            }

            // グラフボード
            PictureBox pictBox = new PictureBox();
            pictBox.Size = new Size(92, 102);
            pictBox.Location = new Point(200, 40);
            pictBox.BackColor = Color.White;
            this.Controls.Add(pictBox);
            // グラフ描画
            Bitmap bmp = new Bitmap(pictBox.Width, pictBox.Height);
            Graphics gpx = Graphics.FromImage(bmp);
            // 外枠
            gpx.DrawLine(Pens.Black, 1, 1, 91, 1);
            gpx.DrawLine(Pens.Black, 1, 101, 91, 101);
            gpx.DrawLine(Pens.Black, 1, 1, 1, 101);
            gpx.DrawLine(Pens.Black, 91, 1, 91, 101);
            // グリッド
            Pen myPen1 = new Pen(Color.Black);
            myPen1.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            // Five dashed lines each way: x at 1, 19, 37, 55, 73 and y at 1, 21, 41, 61, 81; the
            // closing right and bottom edges come from the frame lines at 91 and 101.
            for (i = 0; i < 5 ; i++)
            {
                int x = 1 + (i * 18);
                gpx.DrawLine(myPen1, x, 1, x, 101);
                int y = 1 + (i * 20);
                gpx.DrawLine(myPen1, 1, y, 91, y);
            }
            myPen1.Dispose();
            gpx.Dispose();
            pictBox.Image = bmp;

            // 表示時間
            intrTxt = new TextBox();
            intrTxt.Name = intrLblText;
            intrTxt.Size = new Size(40, 14);
            intrTxt.Location = new Point(230 , 147);
            intrTxt.TextAlign = HorizontalAlignment.Center;
            // Shows the stored display time unchecked; only the apply button validates it, to a
            // whole number from 12 to 720.
            intrTxt.Text = iniFile.grapFormInfo.Get_TRange().ToString();
            // On this box both index lookups return 4, so set_max and set_min return at once and
            // the value is only taken on apply.
            intrTxt.LostFocus += new EventHandler(TextBox_LostFocus);
            this.Controls.Add(intrTxt);

            Label lab1 = new Label();
            lab1.Size = new Size(30, 14);
            lab1.Location = new Point(274, 151);
            lab1.Text = "[分]";
            this.Controls.Add(lab1);


            // ボタン
            EventHandler myEvt = new EventHandler(Btn_Click);
            btnText = new string[] {"閉じる", "適用"};
            myBtn = new Button[2];
            for (i = 0; i < 2; i++)
            {
                myBtn[i] = new Button();
                myBtn[i].Text = btnText[i];
                myBtn[i].Location = new Point(10 + (i * 80), 170);
                // Both buttons share one handler, which tells them apart by their text.
                myBtn[i].Click += myEvt;
                this.Controls.Add(myBtn[i]);
            }


            // チェックボックス
            GroupBox chkBox = new GroupBox();
            chkBox.Width = 112;
            chkBox.Height = 180;
            chkBox.Top = 10;
            chkBox.Left = 310;
            chkBox.Text = "プロット設定";
            chkLabText = new string[] { "設定温度", "測定温度", "設定湿度", "測定湿度", "測定UV", "設定照度", "測定照度" };
            myChk = new CheckBox[7];
            ChkLab = new Label[7];
            // gpboxにて行・列開始位置は0
            for (i = 0; i < 7; i++)
            {
                myChk[i] = new CheckBox();
                myChk[i].Location = new Point(5, 15+ (i * 22));
                myChk[i].Text = chkLabText[i];
                // A checkbox starts ticked when its stored ini value is greater than zero.
                myChk[i].Checked = get_initChecked(i);
                chkBox.Controls.Add(myChk[i]);
            }
            // From here on every control exists, so set_object_Enable can index hthTxt, lthTxt and
            // myChk without hitting nulls.
            this.Controls.Add(chkBox);


            // 範囲外のものを表記しないようにする
            set_object_Enable(mdl);

        }

        /// <summary>
        /// Upper boxes sit in one row at y = 28, 44 pixels apart: x = 20, 64, 108, 152 for indexes
        /// 0 to 3.
        /// </summary>
        private void set_initMax(CommForm.ModelType mdl, int i, string lab, TextBox tb)
        {
            Size wid;
            // 値Box
            wid = new Size(40, 14);
            // Storing the name in maxLblText is what lets Get_MaxIndex recognise this box later.
            lab = maxLblText[i] = "MaxBox" + i.ToString();
            tb.Name = lab;
            tb.Size = wid;
            tb.Location = new Point(20 + (i * 44), 28);
            tb.TextAlign = HorizontalAlignment.Center;
            tb.Text = get_initMax_string(mdl, i);
            tb.LostFocus += new EventHandler(TextBox_LostFocus);
            this.Controls.Add(tb);
        }
        private void set_initMin(CommForm.ModelType mdl, int i, string lab, TextBox tb)
        {
            Size wid;

            // 値Box
            wid = new Size(40, 14);
            lab = minLblText[i] = "MinBox" + i.ToString();
            tb.Name = lab;
            tb.Size = wid;
            // Lower boxes use the same columns as the upper boxes but sit at y = 132, below the
            // graph preview.
            tb.Location = new Point(20 + (i * 44), 132);
            tb.TextAlign = HorizontalAlignment.Center;
            tb.Text = get_initMin_string(mdl, i);
            tb.LostFocus += new EventHandler(TextBox_LostFocus);
            this.Controls.Add(tb);
        }

        /// <summary>
        /// Selects the stored upper limit by index: 0 uses the stage keys for the two models that
        /// Get_Label gives the L label and the plain light keys for every other model, 1 UV, 2
        /// humidity, 3 temperature. Indexes outside 0..3 give "???".
        /// </summary>
        private string get_initMax_string(CommForm.ModelType mdl, int i)
        {
            string str = "???";
            if (i < 0) { return str; }
            if (i > 3) { return str; }
            float buf;
            if (i == 0)
            {
                if ((mdl == CommForm.ModelType.FLI2000A) || (mdl == CommForm.ModelType.FLI2000H))
                {
                    buf = iniFile.grapFormInfo.Get_LightStageMax();
                }
                else
                {
                    buf = iniFile.grapFormInfo.Get_LightMax();
                }
            }
            else if (i == 1)
            {
                buf = iniFile.grapFormInfo.Get_UVMax();
            }
            else if (i == 2)
            {
                buf = iniFile.grapFormInfo.Get_HumiMax();
            }
            else
            {
                buf = iniFile.grapFormInfo.Get_TempMax();
            }
            // Box 0 shows no decimals and the others show one, so a stored 123.46 is displayed as
            // "123" in box 0 and as "123.5" in any other box.
            return buf.ToString(i == 0 ? "F0" : "F1");
        }
        private string get_initMin_string(CommForm.ModelType mdl, int i)
        {
            string str = "???";
            if (i < 0) { return str; }
            if (i > 3) { return str; }
            float buf;
            if (i == 0)
            {
                if ((mdl == CommForm.ModelType.FLI2000A) || (mdl == CommForm.ModelType.FLI2000H))
                {
                    buf = iniFile.grapFormInfo.Get_LightStageMin();
                }
                else
                {
                    buf = iniFile.grapFormInfo.Get_LightMin();
                }
            }
            else if (i == 1)
            {
                buf = iniFile.grapFormInfo.Get_UVMin();
            }
            else if (i == 2)
            {
                buf = iniFile.grapFormInfo.Get_HumiMin();
            }
            else
            {
                buf = iniFile.grapFormInfo.Get_TempMin();
            }
            return buf.ToString(i == 0 ? "F0" : "F1");
        }

        /// <summary>
        /// The accessor array must follow chkLabText order, because index i picks the value for
        /// checkbox i; indexes outside 0..6 return false.
        /// </summary>
        private bool get_initChecked(int i)
        {
            funcGetCheck[] myfunc = 
            {
                new funcGetCheck(iniFile.grapFormInfo.Get_TempSV),
                new funcGetCheck(iniFile.grapFormInfo.Get_TempPV),
                new funcGetCheck(iniFile.grapFormInfo.Get_HumiSV),
                new funcGetCheck(iniFile.grapFormInfo.Get_HumiPV),
                new funcGetCheck(iniFile.grapFormInfo.Get_UVPV),
                new funcGetCheck(iniFile.grapFormInfo.Get_LightSV),
                new funcGetCheck(iniFile.grapFormInfo.Get_LightPV),
            };
            if (i < 0) { return false; }
            if (i > 6) { return false; }
            // Any positive stored value counts as ticked, so 2 behaves like 1.
            if (myfunc[i]() > 0)
            {
                return true;
            }
            return false;
        }

        // 機種に合わせて有効/無効を変更
        public void set_object_Enable(CommForm.ModelType mdl)
        {
            // Each upper and lower box of an index share one flag, so a pair is always enabled or
            // disabled together; the model value must be a valid row of both tables.
            int mdl_no = (int)mdl;
            hthTxt[0].Enabled = lthTxt[0].Enabled = limEns[mdl_no].en0;
            hthTxt[1].Enabled = lthTxt[1].Enabled = limEns[mdl_no].en1;
            hthTxt[2].Enabled = lthTxt[2].Enabled = limEns[mdl_no].en2;
            hthTxt[3].Enabled = lthTxt[3].Enabled = limEns[mdl_no].en3;

            myChk[0].Enabled = chkEns[mdl_no].en0;
            myChk[1].Enabled = chkEns[mdl_no].en1;
            myChk[2].Enabled = chkEns[mdl_no].en2;
            myChk[3].Enabled = chkEns[mdl_no].en3;
            myChk[4].Enabled = chkEns[mdl_no].en4;
            myChk[5].Enabled = chkEns[mdl_no].en5;
            myChk[6].Enabled = chkEns[mdl_no].en6;
        }


        /// <summary>
        /// "MAX" passes only when d1 is strictly greater than d2 and "MIN" only when it is strictly
        /// smaller; any other string fails. Equal values fail both, so an upper limit of 50 with a
        /// lower limit of 50 is rejected.
        /// </summary>
        private bool Condition_Check<T>(string comp, T d1, T d2)
        where T : IComparable
        {
            bool ret;
            if (comp.Equals("MAX"))
            {
                ret = (d1.CompareTo(d2) > 0) ? true : false;
            }
            else if (comp.Equals("MIN"))
            {
                ret = (d1.CompareTo(d2) < 0) ? true : false;
            }
            else
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Inclusive range test dth &lt;= dat &lt;= uth: with the temperature upper bounds -59 and
        /// 300, 300 passes and 300.1 fails.
        /// </summary>
        private bool MaxMin_Check<T>(T dat, T uth, T dth)
            where T : IComparable
        {
            bool ret;
            if (dat.CompareTo(uth) > 0)
            {
                ret = false;
            }
            else
            {
                ret = (dat.CompareTo(dth) < 0) ? false : true;
            }
            return ret;
        }
        /// <summary>
        /// Parses both boxes as T. If either parse or the comparison fails, tb1 is reset to def and
        /// def is returned; tb2 is never changed. Only float and int are handled, and any other T
        /// simply restores def.
        /// </summary>
        private T ValiditChk<T>
            (string comp, TextBox tb1, TextBox tb2, T def)
        {
            string p1 = tb1.Text;
            string p2 = tb2.Text;
            bool ret = true;
            if (typeof(float) == typeof(T))
            {
                float d1;
                if (float.TryParse(p1, out d1) == false) { ret = false; }
                float d2;
                if (float.TryParse(p2, out d2) == false) { ret = false; }
                if (ret) { ret = Condition_Check<float>(comp, d1, d2); }
                if (ret == false)
                {
                    tb1.Text = def.ToString();
                    return def;
                }
                else
                {
                    // T is only known to be float by the runtime type test, so the value is boxed
                    // and unboxed to return it as T.
                    return (T)(object)d1;
                }
            }
            else if (typeof(int) == typeof(T))
            {
                int d1;
                if (int.TryParse(p1, out d1) == false) { ret = false; }
                int d2;
                if (int.TryParse(p2, out d2) == false) { ret = false; }
                if (ret) { ret = Condition_Check<int>(comp, d1, d2); }
                if (ret == false)
                {
                    tb1.Text = def.ToString();
                    return def;
                }
                else
                {
                    return (T)(object)d1;
                }
            }
            else
            {
                tb1.Text = def.ToString();
                return def;
            }
        }
        
        /// <summary>
        /// Same parse-and-restore pattern but with a range check only; Btn_Click uses it for the
        /// display-time box.
        /// </summary>
        private T ValiditChk<T>
            (TextBox tb1, T uth, T dth, T def)
        {
            string p1 = tb1.Text;
            bool ret = true;
            if (typeof(float) == typeof(T))
            {
                float d1;
                if (float.TryParse(p1, out d1) == false) { ret = false; }
                if (ret) { ret = MaxMin_Check<float>(d1, (float)(object)uth, (float)(object)dth); }
                if (ret == false)
                {
                    tb1.Text = def.ToString();
                    return def;
                }
                else
                {
                    return (T)(object)d1;
                }
            }
            else if (typeof(int) == typeof(T))
            {
                int d1;
                if (int.TryParse(p1, out d1) == false) { ret = false; }
                if (ret) { ret = MaxMin_Check<int>(d1, (int)(object)uth, (int)(object)dth); }
                if (ret == false)
                {
                    tb1.Text = def.ToString();
                    return def;
                }
                else
                {
                    return (T)(object)d1;
                }
            }
            else
            {
                tb1.Text = def.ToString();
                return def;
            }
        }
        /// <summary>
        /// Checks run in this order: both boxes parse, tb1 compares correctly with tb2, then tb1
        /// lies within dth..uth. The first failure resets tb1 to def.
        /// </summary>
        private T ValiditChk<T>
            (string comp, TextBox tb1, TextBox tb2, T uth, T dth, T def)
        {
            string p1 = tb1.Text;
            string p2 = tb2.Text;
            bool ret = true;
            if (typeof(float) == typeof(T))
            {
                float d1;
                if (float.TryParse(p1, out d1) == false) { ret = false; }
                float d2;
                if (float.TryParse(p2, out d2) == false) { ret = false; }
                if (ret) { ret = Condition_Check<float>(comp, d1, d2); }
                // Runs only when the comparison with the other box has already passed.
                if (ret) { ret = MaxMin_Check<float>(d1, (float)(object)uth, (float)(object)dth); }
                if (ret == false)
                {
                    tb1.Text = def.ToString();
                    return def;
                }
                else
                {
                    return (T)(object)d1;
                }
            }
            else if (typeof(int) == typeof(T))
            {
                int d1;
                if (int.TryParse(p1, out d1) == false) { ret = false; }
                int d2;
                if (int.TryParse(p2, out d2) == false) { ret = false; }
                if (ret) { ret = Condition_Check<int>(comp, d1, d2); }
                if (ret) { ret = MaxMin_Check<int>(d1, (int)(object)uth, (int)(object)dth); }
                if (ret == false)
                {
                    tb1.Text = def.ToString();
                    return def;
                }
                else
                {
                    return (T)(object)d1;
                }
            }
            else
            {
                tb1.Text = def.ToString();
                return def;
            }
        }

        /// <summary>
        /// Button.ToString() returns the type name followed by ", Text: " and the button text, so
        /// the constants below must match the texts in btnText exactly or the click does nothing.
        /// </summary>
        private void Btn_Click(object sender, EventArgs e)
        {
            string str = sender.ToString();
            // Matches the first entry of btnText, which closes the form without saving anything
            // further.
            const string fname1 = "System.Windows.Forms.Button, Text: "+"閉じる";
            const string fname2 = "System.Windows.Forms.Button, Text: "+"適用";
            if (str.Equals(fname1))
            {
                Close();
            }
            else if (str.Equals(fname2))
            {
                if (iniFile == null) { return; }
                CommForm.ModelType mdl = CommForm.GetModelType(iniFile.commFormInfo.Get_Unit());
                int i;
                // set_max runs before set_min for each index. A rejected upper box is first reset
                // to its stored value, and the lower box is then compared against that reset text.
                for (i=0; i<4; i++)
                {
                    set_max(mdl, i);
                    set_min(mdl, i);
                }
                // The display time must parse as an integer from 12 to 720; input such as "5" or
                // "1.5" restores the stored value in the box and saves that value again.
                int buf = ValiditChk<int>(intrTxt, 720, 12, iniFile.grapFormInfo.Get_TRange());
                iniFile.grapFormInfo.Set_TRange(buf);
                int j;
                for (j=0; j<7; j++)
                {
                    set_checked(j);
                }
                // Raised only after every limit, the display time and all checkbox states have
                // been stored, so handlers see the new settings.
                RefreshEvent(this, new EventArgs());       // 再描画イベントを呼び出す
            }
        }
        /// <summary>
        /// Picks the stored value as the fallback and the matching limit row, then saves whatever
        /// validation returns. For temperature with upper "250" and lower "20", 250 &gt; 20 and
        /// lies in -59..300, so 250 is stored; with upper "10" the comparison fails and the
        /// previous upper value is shown and saved again.
        /// </summary>
        private void set_max(CommForm.ModelType mdl, int i)
        {
            // Index 4, which the name lookup returns when nothing matches, ends up here and is
            // ignored.
            if (i < 0) { return; }
            if (i > 3) { return; }
            float buf;
            int cnd;
            float def;
            if (i == 0)
            {
                if ((mdl == CommForm.ModelType.FLI2000A) || (mdl == CommForm.ModelType.FLI2000H))
                {
                    buf = iniFile.grapFormInfo.Get_LightStageMax();
                    cnd = 0;
                    def = ValiditChk<float>("MAX", hthTxt[i], lthTxt[i], limit[cnd].MaxMax, limit[cnd].MaxMin, buf);
                    iniFile.grapFormInfo.Set_LightStageMax(def);
                }
                else
                {
                    buf = iniFile.grapFormInfo.Get_LightMax();
                    cnd = 1;
                    def = ValiditChk<float>("MAX", hthTxt[i], lthTxt[i], limit[cnd].MaxMax, limit[cnd].MaxMin, buf);
                    iniFile.grapFormInfo.Set_LightMax(def);
                }
            }
            else if (i == 1)
            {
                buf = iniFile.grapFormInfo.Get_UVMax();
                cnd = 2;
                def = ValiditChk<float>("MAX", hthTxt[i], lthTxt[i], limit[cnd].MaxMax, limit[cnd].MaxMin, buf);
                iniFile.grapFormInfo.Set_UVMax(def);
            }
            else if (i == 2)
            {
                buf = iniFile.grapFormInfo.Get_HumiMax();
                cnd = 3;
                def = ValiditChk<float>("MAX", hthTxt[i], lthTxt[i], limit[cnd].MaxMax, limit[cnd].MaxMin, buf);
                iniFile.grapFormInfo.Set_HumiMax(def);
            }
            else
            {
                buf = iniFile.grapFormInfo.Get_TempMax();
                cnd = 4;
                def = ValiditChk<float>("MAX", hthTxt[i], lthTxt[i], limit[cnd].MaxMax, limit[cnd].MaxMin, buf);
                iniFile.grapFormInfo.Set_TempMax(def);
            }
        }

        /// <summary>
        /// The lower box must be strictly below the upper box and within MinMin..MinMax. For
        /// humidity, a lower value of "95" with an upper value of "100" passes the comparison but
        /// fails the 0..90 range, so the stored minimum is restored.
        /// </summary>
        private void set_min(CommForm.ModelType mdl, int i)
        {
            if (i < 0) { return; }
            if (i > 3) { return; }
            float buf;
            int cnd;
            float def;
            if (i == 0)
            {
                if ((mdl == CommForm.ModelType.FLI2000A) || (mdl == CommForm.ModelType.FLI2000H))
                {
                    buf = iniFile.grapFormInfo.Get_LightStageMin();
                    cnd = 0;
                    // The boxes are passed in reverse order compared with set_max, so the lower
                    // box is the one parsed, compared, range-checked and possibly reset.
                    def = ValiditChk<float>("MIN", lthTxt[i], hthTxt[i], limit[cnd].MinMax, limit[cnd].MinMin, buf);
                    iniFile.grapFormInfo.Set_LightStageMin(def);
                }
                else
                {
                    buf = iniFile.grapFormInfo.Get_LightMin();
                    cnd = 1;
                    def = ValiditChk<float>("MIN", lthTxt[i], hthTxt[i], limit[cnd].MinMax, limit[cnd].MinMin, buf);
                    iniFile.grapFormInfo.Set_LightMin(def);
                }
            }
            else if (i == 1)
            {
                buf = iniFile.grapFormInfo.Get_UVMin();
                cnd = 2;
                def = ValiditChk<float>("MIN", lthTxt[i], hthTxt[i], limit[cnd].MinMax, limit[cnd].MinMin, buf);
                iniFile.grapFormInfo.Set_UVMin(def);
            }
            else if (i == 2)
            {
                buf = iniFile.grapFormInfo.Get_HumiMin();
                cnd = 3;
                def = ValiditChk<float>("MIN", lthTxt[i], hthTxt[i], limit[cnd].MinMax, limit[cnd].MinMin, buf);
                iniFile.grapFormInfo.Set_HumiMin(def);
            }
            else
            {
                buf = iniFile.grapFormInfo.Get_TempMin();
                cnd = 4;
                def = ValiditChk<float>("MIN", lthTxt[i], hthTxt[i], limit[cnd].MinMax, limit[cnd].MinMin, buf);
                iniFile.grapFormInfo.Set_TempMin(def);
            }
        }

        /// <summary>
        /// The setter array follows the same checkbox order as get_initChecked; indexes outside
        /// 0..6 are ignored.
        /// </summary>
        private void set_checked(int i)
        {
            funcSetCheck[] myfunc = 
            {
                new funcSetCheck(iniFile.grapFormInfo.Set_TempSV),
                new funcSetCheck(iniFile.grapFormInfo.Set_TempPV),
                new funcSetCheck(iniFile.grapFormInfo.Set_HumiSV),
                new funcSetCheck(iniFile.grapFormInfo.Set_HumiPV),
                new funcSetCheck(iniFile.grapFormInfo.Set_UVPV),
                new funcSetCheck(iniFile.grapFormInfo.Set_LightSV),
                new funcSetCheck(iniFile.grapFormInfo.Set_LightPV),
            };
            if (i < 0) { return; }
            if (i > 6) { return; }
            // A ticked box is stored as 1 and an unticked box as 0.
            myfunc[i](myChk[i].Checked == false ? 0 : 1);
        }

        /// <summary>
        /// Validates and saves a limit as soon as its box loses focus, without waiting for apply.
        /// Checkbox states, the display time and RefreshEvent still need the apply button.
        /// </summary>
        void TextBox_LostFocus(object sender, EventArgs e)
        { 
            if (iniFile == null) { return; }
            CommForm.ModelType mdl = CommForm.GetModelType(iniFile.commFormInfo.Get_Unit());
            TextBox tb = (TextBox)sender;
            // For a limit box only one of the two lookups matches; the other returns 4, so only
            // the upper or only the lower path does any work.
            set_max(mdl, Get_MaxIndex(tb.Name));
            set_min(mdl, Get_MinIndex(tb.Name));
        }

        /// <summary>
        /// Returns 4 when the name matches none of the upper boxes, for example "MinBox2" or the
        /// display-time box name.
        /// </summary>
        private int Get_MaxIndex(string ss)
        {
            int i;
            for (i = 0; i < 4; i++)
            {
                if (ss.Equals(maxLblText[i]))
                {
                    break;
                }
            }
            // After a break, i is the matching index; when the loop completes without a match, i
            // is 4.
            return i;
        }
        private int Get_MinIndex(string ss)
        {
            int i;
            for (i = 0; i < 4; i++)
            {
                if (ss.Equals(minLblText[i]))
                {
                    break;
                }
            }
            return i;
        }

        // 機種毎のラベルを取得
        public static string Get_Label(CommForm.ModelType mdl)
        {
            // The two model types tested here get the L unit label and every other model gets the
            // lx unit label.
            if ((mdl == CommForm.ModelType.FLI2000A) || (mdl == CommForm.ModelType.FLI2000H))
            {
                return label_L;
            }
            return label_lx;
        }
        // 機種毎に変更が必要な項目を変更
        public void Set_Label(CommForm.ModelType mdl)
        {
            // Only the label text changes; enabling the controls for a new model needs a separate
            // call to set_object_Enable.
            myLab.Text = Get_Label(mdl);
        }
    }
}
