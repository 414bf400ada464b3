/*
 * Builds a communication settings dialog with three drop-down lists for serial port, baud rate and
 * device model, each preselected from the values held in the IniFile's commFormInfo, plus a close
 * button and an apply button. Apply writes the chosen values back through the matching
 * commFormInfo setters, remembers the chosen model and raises RefreshEvent so the owner can
 * reload. The static helpers convert between the ModelType enum and the model display strings, and
 * Set_ComboEna lets the owner lock or unlock the lists after construction.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ESMon2018.Properties;

namespace ESMon2018
{
    class CommForm:Form
    {
        /// <summary>
        /// Number of label and combo rows; lblText must hold at least this many entries, and the
        /// fixed indices 0, 1 and 2 below mean port, baud and model.
        /// </summary>
        private static int myCombCnt = 3;
        private static int myBtnCnt = 2;
        private string[] lblText;
        private string[] btnText;
        private Label[] myLabel;
        private ComboBox[] myComb;
        private Button[] myBtn;

        public delegate void RefreshEventHandler(object sender, EventArgs e);
        public event RefreshEventHandler RefreshEvent;

        private IniFile iniFile;
        private string[] PortList;

        /// <summary>
        /// Listed in the same order as ModelType, so a combo index equals the enum's integer value;
        /// adding a model means changing the array, the constant and the enum together.
        /// </summary>
        private string[] modelName = 
        {
            KCL2000AW, FLI2000A,FLI2000H,FLI2000T,FLI2000HT,LST2000,NCB_NTB_PCC,
        };

        public const string KCL2000AW = "KCL-2000A/W";
        public const string FLI2000A = "FLI-2000A/2010A";
        public const string FLI2000H = "FLI-2000H/2010H";
        public const string FLI2000T = "FLI-2000T/2010T";
        public const string FLI2000HT = "FLI-2000HT/2010HT";
        public const string LST2000 = "LST-2000/2010";
        public const string NCB_NTB_PCC = "NCB/NTB/PCC";


        public enum ModelType
        {
            KCL2000AW = 0,
            FLI2000A,
            FLI2000H,
            FLI2000T,
            FLI2000HT,
            LST2000,
            NCB_NTB_PCC,
            /// <summary>
            /// Counts the models rather than naming one; Get_ModelName maps it, like any unmatched
            /// value, to NCB_NTB_PCC.
            /// </summary>
            ModelNum
        }

        private string selectModel;
        /// <summary>
        /// Its order is the order of the baud combo items, so the selected index picks the rate
        /// directly on apply.
        /// </summary>
        private int[] baud =
        {
            bps38400,bps19200,bps9600,bps4800,bps2400,bps1200
        };

        public const int bps38400 = 38400, bps19200 = 19200, bps9600 = 9600;
        public const int bps4800 = 4800, bps2400 = 2400, bps1200 = 1200;

        /// <summary>
        /// cmbEna sets whether the three lists start enabled; portList supplies the port choices
        /// and is kept for looking up the selected port on apply.
        /// </summary>
        public CommForm(IniFile iniFile, string[] portList, bool cmbEna)
        {
            this.iniFile = iniFile;
            this.PortList = portList;

            baud[0] = bps38400;
            baud[1] = bps19200;
            baud[2] = bps9600;
            baud[3] = bps4800;
            baud[4] = bps2400;
            baud[5] = bps1200;

            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.Manual;
            // The window position is restored from the stored settings, which is why StartPosition
            // is Manual.
            this.Location = new Point(iniFile.commFormInfo.Get_Left(), iniFile.commFormInfo.Get_Top());
            this.Size = new Size(300, 200);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Text = "通信設定";
            this.Icon = Resources.epmon128;

            string[] Name =
            {
                "通信ポート", "通信速度", "装置"
            };

            lblText = Name;

            btnText = new string[myBtnCnt];
            btnText[0] = "閉じる";
            btnText[1] = "適用";

            myLabel = new Label[myCombCnt];
            myComb = new ComboBox[myCombCnt];
            myBtn = new Button[myBtnCnt];

            int i, j;
            Font font = new Font("Arial", 13);
            for (i = 0; i < myCombCnt; i++)
            {
                myLabel[i] = new Label();
                myLabel[i].Text = lblText[i];
                myLabel[i].TextAlign = ContentAlignment.MiddleRight;
                myLabel[i].Font = font;
                // Rows are 30 pixels apart from y = 10, giving 10, 40 and 70, so the buttons at y
                // = 120 sit below them.
                myLabel[i].Location = new Point(1, 10 + i * 30);
                this.Controls.Add(myLabel[i]);

                myComb[i] = new ComboBox();
                myComb[i].Location = new Point(120, 10 + i * 30);
                myComb[i].Enabled = cmbEna;
                myComb[i].DropDownStyle = ComboBoxStyle.DropDownList;     // 一覧から選ぶ
                this.Controls.Add(myComb[i]);
                myComb[i].Items.Clear();
            }

            // The same search repeats for each list: j records the last matching index, or stays
            // -1 when the stored value is absent.
            j = -1;
            string s = iniFile.commFormInfo.Get_Port();
            for (i = 0; i < portList.Length; i++)
            {
                myComb[0].Items.Add(PortList[i]);
                if (portList[i].Equals(s))
                    j = i;
            }
            // Falls back to the first port when the stored one is missing; with an empty port list
            // nothing is selected and SelectedIndex stays -1.
            if(j != -1)
            {
                myComb[0].SelectedIndex = j;
            }else if (myComb[0].Items.Count > 0)
            {
                myComb[0].SelectedIndex = 0;
            }

            j = -1;
            int iBaud = iniFile.commFormInfo.Get_Baud();
            for (i = 0; i < baud.Length; i++)
            {
                myComb[1].Items.Add(baud[i].ToString());

                if (iBaud == baud[i])
                    j = i;
            }
            if (j != -1)
            {
                myComb[1].SelectedIndex = j;
            }
            else
            {
                // An unknown stored rate such as 57600 falls back to index 2, which is 9600; a
                // stored 19200 would instead have selected index 1.
                myComb[1].SelectedIndex = 2;
            }

            j = -1;
            string ss = iniFile.commFormInfo.Get_Unit();
            for(i = 0; i < modelName.Length; i++)
            {
                myComb[2].Items.Add(modelName[i]);
                if (modelName[i].Equals(ss))
                    j = i;
            }
            // selectModel starts as the stored model, or as the first model when the stored name
            // is not in the list.
            if (j != -1)
            {
                myComb[2].SelectedIndex = j;
                selectModel = modelName[j];
            }
            else
            {
                myComb[2].SelectedIndex = 0;
                selectModel = modelName[0];
            }

            EventHandler CommBtnhandler;
            CommBtnhandler = new EventHandler(Btn_Click);

            // Both buttons share one handler, which tells them apart by their text.
            for (j = 0; j < myBtnCnt; j++)
            {
                myBtn[j] = new Button();
                myBtn[j].Text = btnText[j];
                myBtn[j].Location = new Point(40 + j * 100, 120);
                myBtn[j].Click += CommBtnhandler;
                this.Controls.Add(myBtn[j]);
            }
        }

        private void Btn_Click(object sender, EventArgs e)
        {
            // Button.ToString returns the type name followed by ", Text: " and the button text, so
            // these comparisons identify the clicked button; changing a button's text elsewhere
            // would break the match.
            string ss = sender.ToString();
            string msg1 = "System.Windows.Forms.Button, Text: " + btnText[0];//閉じる
            string msg2 = "System.Windows.Forms.Button, Text: " + btnText[1];//適用
            if (ss.Equals(msg1))
            {
                this.Close();
            }
            else if (ss.Equals(msg2))
            {
                int i = myComb[0].SelectedIndex;

                // Skips saving the port when none is selected, as happens when the port list was
                // empty.
                if (i >= 0)
                    iniFile.commFormInfo.Set_Port(PortList[i]);
                // The baud and model lists get a selection in every constructor branch, so these
                // indices are in range.
                iniFile.commFormInfo.Set_Baud(baud[myComb[1].SelectedIndex]);
                iniFile.commFormInfo.Set_Unit(modelName[myComb[2].SelectedIndex]);

                selectModel = modelName[myComb[2].SelectedIndex];
                // Raised only after all three settings are stored, so subscribers read the new
                // values.
                RefreshEvent(this, new EventArgs());
            }

        }

        /// <summary>
        /// Any value not listed, including ModelNum, falls through to NCB_NTB_PCC.
        /// </summary>
        public static string Get_ModelName(ModelType mdl)
        {
            if (mdl == ModelType.KCL2000AW)
                return KCL2000AW;
            else if (mdl == ModelType.FLI2000A)
                return FLI2000A;
            else if (mdl == ModelType.FLI2000H)
                return FLI2000H;
            else if (mdl == ModelType.FLI2000T)
                return FLI2000T;
            else if (mdl == ModelType.FLI2000HT)
                return FLI2000HT;
            else if (mdl == ModelType.LST2000)
                return LST2000;
            else
                return NCB_NTB_PCC;
        }

        /// <summary>
        /// Comparison is exact and case-sensitive; a string matching no model name returns
        /// NCB_NTB_PCC rather than failing.
        /// </summary>
        public static ModelType GetModelType(string ss)
        {
            if (ss.Equals(Get_ModelName(ModelType.KCL2000AW)))
                return ModelType.KCL2000AW;
            else if (ss.Equals(Get_ModelName(ModelType.FLI2000A)))
                return ModelType.FLI2000A;
            else if (ss.Equals(Get_ModelName(ModelType.FLI2000H)))
                return ModelType.FLI2000H;
            else if (ss.Equals(Get_ModelName(ModelType.FLI2000T)))
                return ModelType.FLI2000T;
            else if (ss.Equals(Get_ModelName(ModelType.FLI2000HT)))
                return ModelType.FLI2000HT;
            else if (ss.Equals(Get_ModelName(ModelType.LST2000)))
                return ModelType.LST2000;
            else
                return ModelType.NCB_NTB_PCC;
        }
        /// <summary>
        /// Returns the model chosen at construction or at the last apply, not the combo's current
        /// unapplied selection.
        /// </summary>
        public string Get_selectModel()
        {
            return this.selectModel;
        }

        /// <summary>
        /// Lets the owner change the enabled state first set by cmbEna; the two buttons are not
        /// affected.
        /// </summary>
        public void Set_ComboEna(bool ena)
        {
            for(int i=0;i<myCombCnt;i++)
            {
                myComb[i].Enabled = ena;
            }
        }
    }
}
