/*
 * Builds a fixed-size version-information dialog. The constructor reads a saved position from the
 * IniFile's versionFormInfo, lays out an icon and four text labels inside a group box, and adds an
 * OK button whose click handler closes the form. The label text comes from static StatusMangger
 * getters, and the icon comes from the StatusMangger instance passed in. The rest of the file
 * declares plain structs that have public fields and no methods.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ESMon2018.Properties;

namespace ESMon2018 {
    class VersionForm : Form {
        IniFile     iniFile;
        StatusMangger stat;

        PictureBox pictureBox;
        Button myBtn;
        public VersionForm( IniFile iniFile, StatusMangger stat ) {
            this.iniFile    = iniFile;
            this.stat       = stat;

            this.MaximizeBox    = false;
            this.MinimizeBox    = false;

            // The saved position is used only when both coordinates are non-negative. If either is
            // negative, for example (-1, 200), both are ignored and the form opens centered on the
            // screen.
            int x = iniFile.versionFormInfo.Get_Left();
            int y = iniFile.versionFormInfo.Get_Top();
            if ( x < 0 || y < 0 ) {
                this.StartPosition = FormStartPosition.CenterScreen;
            } else {
                this.StartPosition = FormStartPosition.Manual;
                this.Location = new Point( x, y );
            }
            int wid = 360;
            int hig = 210;
            // The FixedSingle border and the disabled maximize and minimize boxes keep the form at
            // 360x210, the size that all the child coordinates below are computed from.
            this.Size = new Size( wid, hig );
            this.FormBorderStyle = FormBorderStyle.FixedSingle;

            this.Text = "バージョン情報";
            this.Icon = Resources.epmon128;
            GroupBox group = new GroupBox();
            // With wid 360 and hig 210, the group is 344 wide and 210 - 64 - 16 = 130 high, so it
            // ends at y 134 and leaves the button row below clear.
            group.Width = wid - 16;
            group.Height = hig - 32 * 2 - 16;
            group.Left = 6;
            group.Top = 4;

            pictureBox = new PictureBox();
            // The application icon is converted to a bitmap and shown in a 30x30 box at (30, 30)
            // inside the group.
            pictureBox.Image = stat.Get_appIcon().ToBitmap();
            pictureBox.Location = new Point( 30, 30 );
            pictureBox.Size = new Size( 30, 30 );
            group.Controls.Add( pictureBox );

            Label l0 = new Label();
            l0.Size = new Size( 280, 20 );
            l0.Location = new Point( 30 * 2, 10 );
            l0.Font = new Font( "ＭＳ ゴシック", 10, FontStyle.Bold );
            l0.Text = StatusMangger.Get_AppName();
            group.Controls.Add( l0 );

            // The three detail labels share this one Font instance and the same 200x20 size, and
            // they are stacked 20 pixels apart starting at y 40.
            Font   font = new Font( "ＭＳ ゴシック", 10, FontStyle.Regular );
            Size   lsize = new Size( 200, 20 );

            Label l1 = new Label();
            l1.Size = lsize;
            l1.Location = new Point( 100, 40 );
            l1.Font = font;
            l1.Text = StatusMangger.Get_Ver();
            group.Controls.Add( l1 );

            Label l2 = new Label();
            l2.Size = lsize;
            l2.Location = new Point( 100, 60 );
            l2.Font = font;
            l2.Text = StatusMangger.Get_Co();
            group.Controls.Add( l2 );

            Label l3 = new Label();
            l3.Size = lsize;
            l3.Location = new Point( 100, 80 );
            l3.Font = font;
            l3.Text = StatusMangger.Get_Right();
            group.Controls.Add( l3 );

            this.Controls.Add( group );

            myBtn = new Button();
            // The button is 80x30. Its x of 360/2 - 40 = 140 puts its center at 180, the middle of
            // the form, and its y of 210 - 70 = 140 places it just under the group.
            myBtn.Size = new Size( 30 * 2 + 20, 30 );
            myBtn.Location = new Point( wid / 2 - 40, hig - 70 );
            myBtn.Text = "OK";
            myBtn.Click += OKBtn_Click;
            this.Controls.Add( myBtn );
        }

        /// <summary>
        /// Only closes the form; nothing is written back to the IniFile here.
        /// </summary>
        private void OKBtn_Click( object sender, EventArgs e ) {
            Close();
        }
    }

    /// <summary>
    /// Plain value struct of seven boolean flags. Like every struct after it, it has only public
    /// fields, so copies are independent and the defaults are false, zero or null.
    /// </summary>
    public struct ChkEna {
        public bool en0;
        public bool en1;
        public bool en2;
        public bool en3;
        public bool en4;
        public bool en5;
        public bool en6;
    }

    public struct DispIndex {
        public int     tt;
        public int     mm;
        public int     ll;
        public int     ii;
        public int     oo;
        public int     uu;
        public int     vv;
        public int     ee;
        public int     ff;
        public int     gg;
        public int     hh;
    }

    public struct DispPrm {
        public string  ss1;
        public string  ss2;
        public Color   svC;
        public Color   pvC;
    }

    public struct LimitEna {
        public bool en0;
        public bool en1;
        public bool en2;
        public bool en3;
    }

    /// <summary>
    /// Four float thresholds that default to zero; nothing in this code enforces an ordering among
    /// them.
    /// </summary>
    public struct MaxMinTh {
        public float MaxMax;
        public float MaxMin;
        public float MinMax;
        public float MinMin;
    }

    /// <summary>
    /// Pairs a string with a Windows Forms Keys value, which defaults to Keys.None.
    /// </summary>
    public struct MenuPrm {
        public string  ss;
        public Keys    myKey;
    }

    public struct PrmM {
        public int     idx0;
        public int     idx1;
        public int     idx2;
        public int     idx3;
        public int     idx4;
        public int     idx5;
    }

    /// <summary>
    /// Groups a char, a flag, two strings and a Color; the Color field defaults to Color.Empty.
    /// </summary>
    public struct PrmRcv {
        public char    c;
        public bool    isPV;
        public string  frm;
        public Color   lc;
        public string  ss;
    }

    public struct SvPrm {
        public int     PId;
        public int     CId;
        public string  ss;
        public string  ssUnit;
    }

    public struct TxtEna {
        public bool    en0;
        public bool    en1;
        public bool    en2;
        public bool    en3;
        public bool    en4;
        public bool    en5;
    }

    public struct TypePrm {
        public int     pcnt;
        public int     rcnt;
        public bool    svLab1;
        public bool    pvLab1;
        public bool    svLab2;
        public bool    pvLab2;
    }
}
