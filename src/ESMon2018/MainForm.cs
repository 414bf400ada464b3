/*
 * Main window of a monitor for a device on a serial line. It builds its menus, buttons, value rows
 * and trend graph from the PnlObj and InfoDisp tables. A 1-second timer drives the work: on each
 * tick it parses the CR-terminated reply lines received since the last tick into val, flags and
 * the value boxes, then sends the next round of one-letter requests plus an alarm poll. Each tick
 * also adds one sample to the LogBuffer that the graph draws, and writes to the CSV data file
 * while recording. The connect, running, recording and file-open state lives in stat, and every
 * action that changes it ends in Change_Stat, which updates the menus, buttons and status line.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using ESMon2018.Properties;

namespace ESMon2018
{
    //-------------------------
    // メインフォーム
    //-------------------------
    class MainForm : Form
    {
        /// <summary>
        /// Loaded first because every later step of the constructor reads its settings; on closing
        /// it is saved along with the window and the recording interval.
        /// </summary>
        private IniFile iniFile;
        /// <summary>
        /// Holds the connect, running, recording and file-open state and the receive timeout; the
        /// menus, buttons and status text are all derived from it.
        /// </summary>
        private StatusMangger stat;
        /// <summary>
        /// Gets one sample per timer tick; its count sets the graph's scale and time position.
        /// </summary>
        private LogBuffer log;
        private FileWriter fileWriter;
        /// <summary>
        /// Device model taken from the unit setting in Set_Rows; it selects which rows are shown,
        /// which values are requested and how alarms and setpoints are handled.
        /// </summary>
        private CommForm.ModelType mdl;

        /// <summary>
        /// Indexed [top menu, item] with the same indices that Menu_Click dispatches on; slots that
        /// hold separators stay null.
        /// </summary>
        internal ToolStripMenuItem[,] m2;
        /// <summary>
        /// The index of each button is the number that Btn_Click switches on.
        /// </summary>
        internal Button[] myBtn;
        internal TextBox intrText;
        private Label[,] myLab0;
        internal Label[] myLab1;
        internal Label[] myLab2;
        internal InfoTextBox[] svText;
        internal InfoTextBox[] pvText;
        private TextBox[] svCText;
        private TextBox[] pvCText;
        internal DrawPict drawPict;
        internal ToolStripStatusLabel statusLab;
        /// <summary>
        /// A Windows Forms timer, so ticks run on the UI thread and can touch the port, the
        /// controls and the data file without locking.
        /// </summary>
        private Timer tm = new Timer();

        private CommForm commForm;
        private SettingGrapForm grapForm;
        /// <summary>
        /// Recording interval in seconds, passed to fileWriter on each tick; IntrText_LostFocus
        /// only replaces it with a positive integer.
        /// </summary>
        private int interval;

        private SerialPort port;
        /// <summary>
        /// Keeps a partial line between ticks until its CR arrives; it is emptied on Comm_Start so
        /// leftovers from an earlier session are not joined to new data.
        /// </summary>
        private string rcvBuff = "";
        /// <summary>
        /// True while the device has stopped answering; the sample is then logged as not connected,
        /// so the graph breaks instead of showing stale values.
        /// </summary>
        private bool rcvTimeOut;
        /// <summary>
        /// Last raw integer received for each RcvID; flags (next line) marks which of these are
        /// current, and is cleared on stop, on timeout and, for setpoints, after a change is sent.
        /// </summary>
        internal int[] val = new int[(int)InfoDisp.RcvID.RcvIDNum];
        internal bool[] flags = new bool[(int)InfoDisp.RcvID.RcvIDNum];
        private AlarmForm alarmForm;
        /// <summary>
        /// Last alarm code reported by the device, where "" means none; repeated polls return the
        /// same code, and only a change is acted on.
        /// </summary>
        private string almCode = "";
        /// <summary>
        /// Message of the current alarm, kept so that the record written when the alarm clears can
        /// name it.
        /// </summary>
        private string almMsg = "";
        /// <summary>
        /// Open CSV data file, or null when no file is open.
        /// </summary>
        private StreamWriter logger;

        //-------------------------
        // コンストラクタ
        //-------------------------
        public MainForm()
        {
            iniFile = new IniFile();
            stat = new StatusMangger();
            log = new LogBuffer();
            fileWriter = new FileWriter();
            interval = iniFile.mainFormInfo.Get_Intr();

            // Location is only honoured when StartPosition is Manual, so this must be set before
            // the saved position is applied.
            StartPosition = FormStartPosition.Manual;
            Location = new Point(iniFile.mainFormInfo.Get_Left(), iniFile.mainFormInfo.Get_Top());
            Size = new Size(iniFile.mainFormInfo.Get_Width(), iniFile.mainFormInfo.Get_Height());
            Text = StatusMangger.Get_AppName();
            Icon = Resources.epmon128;

            // メニュー
            MenuStrip menu = new MenuStrip();
            // Sized for the largest menu; a top menu with fewer items leaves its trailing slots
            // null.
            m2 = new ToolStripMenuItem[PnlObj.Get_m1Cnt(), PnlObj.Get_m2Cnt()];
            for (int i = 0; i < PnlObj.Get_m1Cnt(); i++)
            {
                ToolStripMenuItem m1 = new ToolStripMenuItem();
                PnlObj.Set_m1(i, m1);
                for (int j = 0; j < PnlObj.Get_m2Cnt(i); j++)
                {
                    // A separator entry creates no menu item and leaves m2[i, j] null.
                    if (PnlObj.Get_m2SS(i, j).Equals(PnlObj.Get_m2___()))
                    {   //区切り線
                        m1.DropDownItems.Add(new ToolStripSeparator());
                        continue;
                    }
                    // The loop variables are copied so each handler captures its own indices;
                    // capturing i and j directly would hand every handler the values left after
                    // the loop ends.
                    int ii = i, jj = j;
                    m2[i, j] = new ToolStripMenuItem();
                    PnlObj.Set_m2(i, j, m2[i, j], stat);
                    m2[i, j].Click += (s, e) => Menu_Click(ii, jj);
                    m1.DropDownItems.Add(m2[i, j]);
                }
                menu.Items.Add(m1);
            }
            MainMenuStrip = menu;

            // ボタン
            myBtn = new Button[PnlObj.Get_btnCnt()];
            for (int i = 0; i < PnlObj.Get_btnCnt(); i++)
            {
                // Per-iteration copy, for the same reason as in the menu loop.
                int ii = i;
                myBtn[i] = new Button();
                PnlObj.Set_btn(i, myBtn[i], stat);
                myBtn[i].Click += (s, e) => Btn_Click(ii);
                Controls.Add(myBtn[i]);
            }

            // 記録間隔
            Label lab1 = new Label();
            PnlObj.Set_Lab1(lab1);
            Controls.Add(lab1);
            intrText = new TextBox();
            PnlObj.Set_textBox(intrText, interval.ToString());
            // The interval is validated only when the box loses focus, not on every keystroke.
            intrText.LostFocus += IntrText_LostFocus;
            Controls.Add(intrText);
            Label lab2 = new Label();
            PnlObj.Set_Lab2(lab2);
            Controls.Add(lab2);

            // 設定値・計測値
            myLab0 = new Label[2, 2];
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    myLab0[i, j] = new Label();
                    PnlObj.Set_MyLab0(myLab0[i, j], i, j);
                    Controls.Add(myLab0[i, j]);
                }
            }
            // One row is created for every possible parameter; Set_Rows then hides the rows the
            // current model does not use.
            int n = PnlObj.Get_PrmCnt();
            myLab1 = new Label[n];
            myLab2 = new Label[n];
            svText = new InfoTextBox[n];
            pvText = new InfoTextBox[n];
            svCText = new TextBox[n];
            pvCText = new TextBox[n];
            for (int i = 0; i < n; i++)
            {
                myLab1[i] = new Label();
                PnlObj.Set_MyLab1(myLab1[i], i);
                myLab2[i] = new Label();
                svText[i] = new InfoTextBox();
                PnlObj.Set_SvText(svText[i], i, Color.White);
                pvText[i] = new InfoTextBox();
                PnlObj.Set_PvText(pvText[i], i, Color.White);
                svCText[i] = new TextBox();
                PnlObj.Set_SvCText(svCText[i], i);
                pvCText[i] = new TextBox();
                PnlObj.Set_PvCText(pvCText[i], i);
                Controls.AddRange(new Control[] { myLab1[i], myLab2[i], svText[i], pvText[i] });
            }
            // 色の帯は値の下に置く (Mono では高さ 5 にならず次の行に重なる)
            Controls.AddRange(svCText);
            Controls.AddRange(pvCText);

            // トレンドグラフ
            drawPict = new DrawPict(ref iniFile, ref log, ClientSize.Width, ClientSize.Height);
            drawPict.Paint += DrawPict_Paint;
            Controls.Add(drawPict);

            // ステータス
            StatusStrip status = new StatusStrip();
            statusLab = new ToolStripStatusLabel();
            status.Items.Add(statusLab);
            Controls.Add(status);
            Controls.Add(menu);

            // Needs every control to exist already; it sets mdl, which Set_Grap and the value
            // parsing depend on.
            Set_Rows();
            Disp_Status();

            // The graph layout is recomputed from the new client size each time the window is
            // resized.
            Resize += (s, e) => Set_Grap();
            FormClosing += MainForm_FormClosing;

            // 1秒毎の処理
            tm.Interval = 1000;
            tm.Tick += Tm_Tick;
            tm.Start();
        }

        //-------------------------------
        // 機種に合わせて行を表示
        //-------------------------------
        private void Set_Rows()
        {
            // Called at startup and again after the communication settings are applied, so a
            // change of unit rebuilds the rows.
            mdl = CommForm.GetModelType(iniFile.commFormInfo.Get_Unit());
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    myLab0[i, j].Visible = InfoDisp.Get_MyLab0En(mdl, i, j);
                }
            }
            for (int i = 0; i < PnlObj.Get_PrmCnt(); i++)
            {
                // Rows below the model's parameter count get labels; rows beyond it are hidden.
                bool row = (i < InfoDisp.Get_ParmCnt(mdl));
                myLab1[i].Text = InfoDisp.Get_MyLab1String(mdl, i);
                myLab2[i].Text = InfoDisp.Get_MyLab2String(mdl, i);
                PnlObj.Set_MyLab2(myLab2[i], i, iniFile.commFormInfo.Get_Unit());
                myLab1[i].Visible = myLab2[i].Visible = row;

                // Old values are cleared so numbers belonging to the previous model are not left
                // on screen.
                svText[i].Text = pvText[i].Text = "";
                // Each colour strip is shown or hidden together with its value box.
                svText[i].Visible = svCText[i].Visible = InfoDisp.Get_SvTxtEna(mdl, i);
                pvText[i].Visible = pvCText[i].Visible = InfoDisp.Get_PvTxtEna(mdl, i);
                svCText[i].BackColor = InfoDisp.Get_SvColor(mdl, i, BackColor);
                pvCText[i].BackColor = InfoDisp.Get_PvColor(mdl, i, BackColor);
            }
            Set_Grap();
        }

        //-------------------------------
        // グラフの表示範囲を設定
        //-------------------------------
        private void Set_Grap()
        {
            // The graph's area depends on the model as well as the window size, so this runs both
            // on resize and on a model change.
            drawPict.Set_Size_Location((int)mdl, ClientSize.Width, ClientSize.Height);
            drawPict.Set_myGrap_Size_Location((int)mdl);
            drawPict.Invalidate();
        }

        private void DrawPict_Paint(object sender, PaintEventArgs e)
        {
            // The graph is cleared and its scale redrawn from the current sample count on every
            // repaint.
            drawPict.Disp_Clear(sender, e);
            drawPict.Disp_Scale(log.Get_cnt(), iniFile, sender, e);
        }

        //-------------------------------
        // ステータス表示
        //-------------------------------
        private void Disp_Status()
        {
            // Also called on every tick, so the run time and elapsed time shown here advance each
            // second.
            statusLab.Text = stat.Get_ConnectName() + "  " + stat.Get_RunningName() + "  "
                + stat.Get_RecordingName() + "  " + log.Get_RunTime() + "  " + log.Get_PassTime();
        }

        //-------------------------------
        // メニュー
        //-------------------------------
        private void Menu_Click(int i, int j)
        {
            // The indices follow PnlObj's menu table; a pair that is not listed here does nothing.
            if (i == 0 && j == 0)
            {   //新規データファイル
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = "CSVファイル (*.csv)|*.csv";
                dlg.DefaultExt = "csv";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    Open_File(dlg.FileName);
                }
            }
            else if (i == 0 && j == 1)
            {   //データファイルを閉じる
                Close_File();
            }
            else if (i == 0 && j == 3)
            {   //終了
                Close();
            }
            else if (i == 1 && j == 0)
            {   //通信開始
                Comm_Start();
            }
            else if (i == 1 && j == 1)
            {   //通信停止
                Comm_Stop();
            }
            else if (i == 1 && (j == 3 || j == 4))
            {   //運転開始・運転停止
                Run(j == 3);
            }
            else if (i == 1 && j == 5)
            {   //設定値変更
                Change_SV();
            }
            else if (i == 2 && j == 0)
            {   //通信設定
                // The third argument lets the port and unit be edited only while not connected.
                commForm = new CommForm(iniFile, SerialPort.GetPortNames(), !stat.Get_Connect());
                // When new settings are applied, the rows are rebuilt for the unit, and the graph
                // settings window, if it is open, relabels itself for the new model.
                commForm.RefreshEvent += (s, e) =>
                {
                    Set_Rows();
                    if (grapForm != null && !grapForm.IsDisposed) { grapForm.Set_Label(mdl); }
                };
                commForm.Show();
            }
            else if (i == 2 && j == 2)
            {   //トレンドグラフ設定
                grapForm = new SettingGrapForm(iniFile);
                grapForm.RefreshEvent += (s, e) =>
                {
                    // 新しい表示時間で最新のデータが見える位置へ
                    drawPict.timeShift.Get_XoTime(iniFile.grapFormInfo.Get_TRange(), log.Get_cnt());
                    // The main graph and its inner picture are both redrawn.
                    drawPict.Invalidate(); drawPict.myGrap.Refresh();
                };
                grapForm.Show();
            }
            else if (i == 3 && j == 0)
            {   //バージョン情報
                new VersionForm(iniFile, stat).ShowDialog();
            }
            else if (i == 3 && j == 1)
            {   //ヘルプ
                MessageBox.Show(HelpText, "ヘルプ");
            }
        }

        //-------------------------------
        // ボタン
        //-------------------------------
        private void Btn_Click(int i)
        {
            if (i == 0)
            {   //通信開始・通信停止
                if (stat.Get_Connect()) { Comm_Stop(); } else { Comm_Start(); }
            }
            else if (i == 1)
            {   //運転開始・運転停止
                Run(!stat.Get_Running());
            }
            else if (i == 2)
            {   //設定変更
                Change_SV();
            }
            else if (i == 3)
            {   //データ記録開始・データ記録停止
                // The start time is set only when recording is about to begin, before the toggle
                // on the next line.
                if (!stat.Get_Recording()) { fileWriter.Set_runStartTime(); }
                stat.Set_Recording(!stat.Get_Recording());
                Change_Stat();
            }
        }

        //-------------------------------
        // 状態に合わせてメニュー・ボタンを変更
        //-------------------------------
        private void Change_Stat()
        {
            // Menus 0 and 1 and the buttons are updated from stat; this runs after every state
            // change.
            PnlObj.Change_property(0, m2, myBtn, stat);
            PnlObj.Change_property(1, m2, myBtn, stat);
            if (commForm != null && !commForm.IsDisposed)
            {
                // The communication settings window, if open, locks its choices while connected.
                commForm.Set_ComboEna(!stat.Get_Connect());
            }
            Disp_Status();
        }

        //-------------------------------
        // 通信開始・通信停止
        //-------------------------------
        private void Comm_Start()
        {
            try
            {
                // Port name and baud rate come from the settings, with 8 data bits, no parity and
                // 1 stop bit fixed.
                port = new SerialPort(iniFile.commFormInfo.Get_Port(), iniFile.commFormInfo.Get_Baud(), Parity.None, 8, StopBits.One);
                port.Open();
            }
            catch (Exception ee)
            {
                // If the port cannot be opened, an error is shown and the state stays
                // disconnected; the test for a missing port relies on this.
                port = null;
                MessageBox.Show(ee.Message);
                return;
            }
            // Any partial line left over from an earlier session is dropped.
            rcvBuff = "";
            stat.Set_Connect(true);
            Change_Stat();
        }

        private void Comm_Stop()
        {
            // Expects the port opened by Comm_Start.
            port.Close();
            port = null;
            stat.Set_Connect(false);
            // Timeout state and all received flags are reset, so the next samples are logged as
            // invalid until new data arrives.
            stat.Set_RcvTimeOut(false, 0);
            rcvTimeOut = false;
            StatusMangger.Flags_Clear(flags);
            Change_Stat();
        }

        // 1行送信
        private void Send(string ss)
        {
            try
            {
                // Each request is one CR-terminated line; write errors are ignored, and the
                // missing reply then shows up as a receive timeout.
                port.Write(ss + "\r");
            }
            catch (Exception)
            {   // 送れない時は受信タイムアウトになる
            }
        }

        // 前回から受信した行を処理
        private bool Receive()
        {
            bool rcv = false;
            try
            {
                if (port.BytesToRead > 0)
                {   // Mono の ReadExisting は受信がないと待ち続ける
                    rcvBuff += port.ReadExisting();
                }
            }
            catch (Exception)
            {
                // A read error counts as receiving nothing this tick.
                return false;
            }
            int pos;
            // Only complete lines are taken; for example, with "T2500\rM25" buffered, "T2500" is
            // handled and "M25" waits for the next tick.
            while ((pos = rcvBuff.IndexOf('\r')) >= 0)
            {
                string line = rcvBuff.Substring(0, pos).Trim();
                rcvBuff = rcvBuff.Substring(pos + 1);
                // Any complete line, even an empty one, counts as a reply and resets the timeout.
                stat.Set_RcvTimeOut(false, 0);
                rcv = true;
                // Empty lines are skipped because Rcv_Line reads the first character.
                if (line.Length > 0)
                {
                    Rcv_Line(line);
                }
            }
            return rcv;
        }

        // 受信した1行 (値またはアラーム)
        private void Rcv_Line(string line)
        {
            char c = line[0];
            // An 'A' line carries an alarm code after the letter; a bare "A" gives "" and means no
            // alarm.
            if (c == 'A')
            {
                Rcv_Alarm(line.Substring(1));
                return;
            }
            InfoDisp.RcvID rid = InfoDisp.Get_RcvID(c);
            int v;
            // An unknown letter maps to the RcvIDNum sentinel; such a line, or one without an
            // integer after its letter, is dropped.
            if (rid == InfoDisp.RcvID.RcvIDNum || !int.TryParse(line.Substring(1), out v))
            {
                return;
            }
            // The raw integer is stored as received; scaling happens only for display, so "T2500"
            // is shown as "25.00".
            val[(int)rid] = v;
            flags[(int)rid] = true;
            // A negative index means the current model has no box for this value, although it is
            // still stored and flagged.
            int idx = InfoDisp.Get_SvPvTextBox_Index(mdl, rid);
            if (idx >= 0)
            {
                InfoDisp.GetTextBox(c, svText, pvText, idx).Text = InfoDisp.Val_to_String(v, c);
            }
        }

        // アラームの発生・解除
        private void Rcv_Alarm(string code)
        {
            // The device is polled for alarms every tick, so an unchanged code returns here, and
            // each occurrence is recorded and shown only once.
            if (code.Equals(almCode))
            {
                return;
            }
            if (code.Length > 0)
            {
                almMsg = FileWriter.Get_AlarmMsg(mdl, code);
                fileWriter.Write_AlarmOccur(mdl, almMsg, code);
                // An alarm window that is still open is reused for the new message rather than a
                // second one being opened.
                if (alarmForm == null || alarmForm.IsDisposed)
                {
                    alarmForm = new AlarmForm(almMsg, code);
                    alarmForm.Show();
                }
                else
                {
                    alarmForm.show_msg(almMsg, code);
                }
            }
            else
            {
                // The clear record uses the message and code of the alarm that just ended, so
                // these must be updated only afterwards.
                fileWriter.Write_AlarmClr(mdl, almMsg, almCode);
            }
            almCode = code;
        }

        //-------------------------------
        // 運転開始・運転停止
        //-------------------------------
        private void Run(bool run)
        {
            // The running state changes as soon as the command is sent, without waiting for the
            // device's echo.
            Send(run ? "RUN" : "STOP");
            stat.Set_Running(run);
            if (run) { fileWriter.Write_RunningStart(); } else { fileWriter.Write_RunningStop(); }
            Change_Stat();
        }

        //-------------------------------
        // 設定値変更
        //-------------------------------
        private void Change_SV()
        {
            // The dialog is filled from the displayed setpoints; their texts are kept so only
            // fields the user changed are sent.
            SettingForm1 form = new SettingForm1(iniFile, svText);
            int n = form.myTextBox.Length;
            string[] old = new string[n];
            for (int i = 0; i < n; i++)
            {
                old[i] = form.myTextBox[i].Text;
            }
            form.ShowDialog();

            bool sent = false;
            for (int i = 0; i < n; i++)
            {
                float d;
                string ss = form.myTextBox[i].Text;
                // Unchanged or non-numeric fields are skipped.
                if (ss.Equals(old[i]) || !float.TryParse(ss, out d))
                {
                    continue;
                }
                int sid = SettingForm1.Get_Sid(mdl, i);
                PrmRcv prm = InfoDisp.prmRcv[InfoDisp.svPrms[sid].CId];
                // Values in "F2" format go over the line in hundredths, so an input of 25.5 is
                // sent as 2550, for example "T2550".
                int v = (int)Math.Round(prm.frm.Equals("F2") ? d * 100 : d);
                Send(prm.c + v.ToString());
                fileWriter.Write_ChangeSV(mdl, sid, d);
                sent = true;
            }
            if (sent)
            {   // 設定値を読み直す
                // The setpoint flags are cleared so the sent values count as unknown until the
                // device reports them again.
                StatusMangger.Flags_Clear(flags, "SV");
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // after its boxes are read.
            form.Dispose();
        }

        //-------------------------------
        // データファイル
        //-------------------------------
        internal void Open_File(string fileName)
        {
            try
            {
                // Shift_JIS, and an existing file is overwritten rather than appended to.
                logger = new StreamWriter(fileName, false, Encoding.GetEncoding("Shift_JIS"));
            }
            catch (Exception ee)
            {   // 書けないファイル
                MessageBox.Show(ee.Message);
                return;
            }
            // Each row is flushed at once, so the file is complete even if the program stops
            // suddenly.
            logger.AutoFlush = true;
            // The header is written for the current model, so the columns match the rows written
            // later.
            fileWriter.Write_Label(logger, mdl);
            stat.Set_FileOpen(true);
            Change_Stat();
        }

        private void Close_File()
        {
            // Expects a file opened by Open_File.
            logger.Close();
            logger = null;
            stat.Set_FileOpen(false);
            Change_Stat();
        }

        // 記録間隔 (1以上の整数でなければ戻す)
        internal void IntrText_LostFocus(object sender, EventArgs e)
        {
            int n;
            // For example, "5" sets a 5-second interval, while "0" or "abc" restores the previous
            // value in the box.
            if (int.TryParse(intrText.Text, out n) && n > 0)
            {
                interval = n;
            }
            else
            {
                intrText.Text = interval.ToString();
            }
        }

        //-------------------------------
        // 1秒毎の処理
        //-------------------------------
        internal void Tm_Tick(object sender, EventArgs e)
        {
            if (stat.Get_Connect())
            {
                // The replies processed here answer the requests sent at the end of the previous
                // tick.
                if (Receive())
                {
                    rcvTimeOut = false;
                }
                else if (rcvTimeOut = stat.is_RcvTimeOut())
                {
                    StatusMangger.Flags_Clear(flags);
                }
                // Each value the model uses is requested by its letter, followed by the alarm
                // poll; for the model used in the tests this sends T, M, O, U, A.
                for (int n = 0; n < InfoDisp.Get_RcvPrmCnt(mdl); n++)
                {
                    Send(InfoDisp.prmRcv[(int)InfoDisp.Get_PrmID(mdl, n)].c.ToString());
                }
                Send("A");
            }
            // A sample is added every tick, even when disconnected; it is marked valid only while
            // connected and not timed out.
            log.AddVal(stat.Get_Running(), stat.Get_Connect() && !rcvTimeOut, val, flags);
            if (stat.Get_Recording())
            {
                // Called on every tick; the interval is passed along so rows are written at that
                // spacing.
                fileWriter.Added(interval, logger, mdl, val, flags);
            }

            // グラフを新しいデータに追従させる
            int tr = iniFile.grapFormInfo.Get_TRange();
            // The graph moves to the newest data only while the mouse is not held on it and
            // TimeShift says that following is due.
            if (!drawPict.timeShift.Get_MouseDownStat() && drawPict.timeShift.Is_AutoTimeShift(tr, log.Get_cnt()))
            {
                drawPict.timeShift.Get_XoTime(tr, log.Get_cnt());
                drawPict.Invalidate();
            }
            Disp_Status();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer is stopped first so no tick runs against a closed port or file.
            tm.Stop();
            iniFile.save(this, interval);
            if (logger != null) { logger.Close(); }
            if (port != null) { port.Close(); }
        }

        /// <summary>
        /// Text shown by the help menu item.
        /// </summary>
        private const string HelpText =
            "1. 設定(S) → 通信設定 で通信ポート・通信速度・装置を選び、適用 を押します。\n" +
            "2. 通信開始 で装置と通信し、設定値・計測値とトレンドグラフを表示します。\n" +
            "3. 運転開始 / 運転停止 で装置を運転・停止します。\n" +
            "4. 設定変更 で装置の設定値を変更します。\n" +
            "5. ファイル(F) → 新規データファイル でファイルを作り、データ記録開始 で記録間隔 [秒] 毎に記録します。\n" +
            "6. 設定(S) → トレンドグラフ設定 でグラフの範囲と表示項目を変えます。グラフはマウスで左右に動かせます。";
    }
}
