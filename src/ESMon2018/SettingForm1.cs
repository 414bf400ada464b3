/*
 * Builds a fixed-size window listing the set values for the model named in the ini file's
 * communication unit. Each row has a parameter name, a text box prefilled from the caller's
 * svText, and a unit label. Get_ParmCnt gives the number of rows, and Get_Sid maps each row to an
 * InfoDisp.svPrms entry whose PId selects the prmDef captions. The window position comes from
 * iniFile.settingFormInfo, and the text boxes and close button are public for the caller to use.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ESMon2018.Properties;
using static ESMon2018.CommForm;

namespace ESMon2018
{
	class SettingForm1 : Form
	{
        private Label[] myLab1;
        private Label[] myLab2;
        public TextBox[] myTextBox;
        public Button myBtn;

        public SettingForm1(IniFile iniFile, TextBox[] svText)
        {
            const int FormW = 320;
            const int FormH = 300;
            const int YDelta = 40;
            const int BtnW = 100;
            const int BtnH = 30;
            // BtnY works out to 220, below the fifth and last possible row, which is at 4*40 + 20
            // = 180.
            const int BtnY = YDelta * 5 + 20;
            const int BtnX = 80;
            const int LabW = 60;
            const int LabH = 30;
            const int TBOfset = 80;


            string title = "設定値入力";
            Size PnlSize = new Size(FormW, FormH);
            Font myFont = new Font("Arial", 14, FontStyle.Bold);
            Font unitFont = new Font("Arial", 12, FontStyle.Bold);

            Size LabSZ = new Size(LabW, LabH);
            Size BtnSZ = new Size(BtnW, BtnH);

            MaximizeBox = false;
            MinimizeBox = false;

            StartPosition = FormStartPosition.Manual;
            Location = new Point(iniFile.settingFormInfo.Get_Left(), iniFile.settingFormInfo.Get_Top());
            Size = PnlSize;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Text = title;
            Icon = Resources.epmon128;

            ModelType mdl = GetModelType(iniFile.commFormInfo.Get_Unit());

            // A model not listed in Get_ParmCnt gives n = 0, so only the close button is shown.
            int n = Get_ParmCnt(mdl);

            myLab1 = new Label[n];
            myLab2 = new Label[n];
            myTextBox = new TextBox[n];

            for (int i = 0; i < n; i++)
            {   //1　列目
                // Rows are 40 px apart starting at 20; for example, row 2 is at Y = 100.
                int YPos = YDelta * i + 20;
                int sid = Get_Sid(mdl, i);
                int PId = InfoDisp.svPrms[sid].PId;

                myLab1[i] = new Label();
                myLab1[i].Text = InfoDisp.prmDef[PId].ss1;
                myLab1[i].Font = myFont;
                myLab1[i].Size = LabSZ;
                myLab1[i].Location = new Point(20, YPos);
                this.Controls.Add(myLab1[i]);

                myTextBox[i] = new TextBox();
                myTextBox[i].Font = myFont;
                myTextBox[i].Location = new Point(TBOfset, YPos - 4);
                // Row 4 reads svText[5], skipping svText[4]; every other row reads svText[i]. With
                // five rows the caller's array therefore needs at least six entries. The text is
                // copied once here and is not written back.
                myTextBox[i].Text = (i == 4) ? svText[i + 1].Text : svText[i].Text;

                this.Controls.Add(myTextBox[i]);

                myLab2[i] = new Label();
                myLab2[i].Text = InfoDisp.prmDef[PId].ss2;
                //LXシリーズの単位表示を変更
                if (mdl == ModelType.FLI2000A || mdl == ModelType.FLI2000H)
                {
                    if (myLab2[i].Text.Equals("lx"))
                    {
                        myLab2[i].Text = "Level";
                    }
                }
                myLab2[i].Font = unitFont;
                myLab2[i].Location = new Point(180, YPos);
                this.Controls.Add(myLab2[i]);
            }

            myBtn = new Button();
            myBtn.Text = "閉じる";
            myBtn.Size = BtnSZ;
            myBtn.Location = new Point(BtnX, BtnY);
            myBtn.Font = new Font("Shift_JIS", 12);
            myBtn.Click += CloseBtn_Click;
            this.Controls.Add(myBtn);
        }

        // クリックでフォームを閉じる
        private void CloseBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Row counts per model, 0 for unknown models. Each count must not exceed the rows Get_Sid
        /// maps for that model, because unmapped rows fall back to sid 0.
        /// </summary>
        public static int Get_ParmCnt(ModelType mdl)
        {
            if (mdl == ModelType.KCL2000AW)
            {
                return 2;
            }
            else if (mdl == ModelType.FLI2000A)
            {
                return 2;
            }
            else if (mdl == ModelType.FLI2000H)
            {
                return 3;
            }
            else if (mdl == ModelType.FLI2000T)
            {
                return 2;
            }
            else if (mdl == ModelType.FLI2000HT)
            {
                return 3;
            }
            else if (mdl == ModelType.LST2000)
            {
                return 5;
            }
            else if (mdl == ModelType.NCB_NTB_PCC)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Maps row i to an svPrms index. Some two-row models skip index 1: for FLI2000A and
        /// FLI2000T row 1 maps to 2. Any unmatched (model, row) gives 0.
        /// </summary>
        public static int Get_Sid(ModelType mdl, int i)
        {
            if (mdl == ModelType.KCL2000AW)
            {
                if(i == 0) { return 0; }
                else if (i == 1) { return 1; }
            }
            else if (mdl == ModelType.FLI2000A)
            {
                if (i == 0) { return 0; }
                else if (i == 1) { return 2; }
            }
            else if (mdl == ModelType.FLI2000H)
            {
                if (i == 0) { return 0; }
                else if (i == 1) { return 1; }
                else if (i == 2) { return 2; }
            }
            else if (mdl == ModelType.FLI2000T)
            {
                if (i == 0) { return 0; }
                else if (i == 1) { return 2; }
            }
            else if (mdl == ModelType.FLI2000HT)
            {
                if (i == 0) { return 0; }
                else if (i == 1) { return 1; }
                else if (i == 2) { return 2; }
            }
            else if (mdl == ModelType.LST2000)
            {
                if (i == 0) { return 0; }
                else if (i == 1) { return 1; }
                else if (i == 2) { return 2; }
                else if (i == 3) { return 3; }
                else if (i == 4) { return 4; }
            }
            else if (mdl == ModelType.NCB_NTB_PCC)
            {
                if (i == 0) { return 0; }
            }

            return 0;
        }
    }
}
