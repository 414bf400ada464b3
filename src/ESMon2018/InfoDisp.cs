/*
 * Static lookup tables that tell a display, per device model, which quantities to show, with what
 * labels, units, colors and enabled text boxes, and how to handle each received value code.
 * Get_index turns a model name into a model type. That type's integer value indexes the per-model
 * arrays typDef, prmM, svEna, pvEna and dispIndices, so each of them must list models in the
 * enum's order. Received values are identified by one character through Get_RcvID into prmRcv, and
 * GetTextBox places them in the set-point or measured text box array.
 */
using System;
using System.Windows.Forms;       // MessageBox
using System.Drawing;             // Color

namespace ESMon2018 {

    class InfoDisp {

        /*---------------------------------------*/
        /* 2010/06/30 UVの表記を"UV"から"ＵＶ"に。*/
        /*            積照を追加。               */
        /*---------------------------------------*/

        public enum PrmID {
            /// <summary>
            /// Indexes into prmDef, selecting the label, unit and colors of one quantity; prmM
            /// stores these values as ints, with -1 for an empty slot.
            /// </summary>
            Tmp = 0,
            Hum = 1,
            Lx = 2,
            ILx = 3,
            UV = 4,
            IUV = 5,
        }

        private const string Ondo = ("温度");
        private const string Shitudo = ("湿度");
        private const string Syoudo = ("照度");
        private const string Sekisyo = ("積照");
        private const string UV = ("ＵＶ");
        private const string SekiUV = ("積UV");
        private const string Cels = ("℃");
        private const string RH = ("%ＲＨ");
        public const string lx = ("lx");
        private const string klxh = ("klx h");
        private const string mW = ("mW/cm2");
        private const string mWh = ("mW/cm2 h");
        private const string rh = ("%RH");
        public const int GrapLineCnt = 7;

        /// <summary>
        /// Indexed by PrmID, so entry order must follow that enum. prmRcv copies svC and pvC while
        /// it is initialized, which works only because static field initializers run in textual
        /// order and this array is declared above it.
        /// </summary>
        public static DispPrm[] prmDef = {
			new DispPrm {	ss1 = Ondo,
							ss2 = Cels,
							svC = Color.Magenta,
							pvC = Color.Red
						},
			new DispPrm {	ss1 = Shitudo,
							ss2 = RH,
							svC = Color.Cyan,
							pvC = Color.Blue
						},
			new DispPrm {	ss1 = Syoudo,
							ss2 = lx,
							svC = Color.LightGreen,
							pvC = Color.Green
						},
			new DispPrm {	ss1 = Sekisyo,
							ss2 = klxh,
							svC = Color.White,
							pvC = Color.White
						},
			new DispPrm {	ss1 = UV,
							ss2 = mW,
							svC = Color.White,
							pvC = Color.Orange
						},
			new DispPrm {	ss1 = SekiUV,
							ss2 = mWh,
							svC = Color.White,
							pvC = Color.White
						},
        };

        /// <summary>
        /// One row per model type, read through Get_ParmCnt, Get_RcvPrmCnt and Get_MyLab0En. The
        /// rcnt values (4, 3, 5, 4, 6, 11, 2) equal, in written order, the lengths of the case
        /// lists in Get_PrmID, so the two must change together.
        /// </summary>
        public static TypePrm[] typDef = {
            new TypePrm {	pcnt = 2,
							rcnt = 4,
							svLab1 = true,
							pvLab1 = true,
							svLab2 = true,
							pvLab2 = true
						},
			new TypePrm {	pcnt = 2,
							rcnt = 3,
							svLab1 = true,
							pvLab1 = true,
							svLab2 = true,
							pvLab2 = false
						},
			new TypePrm {	pcnt = 3,
							rcnt = 5,
							svLab1 = true,
							pvLab1 = true,
							svLab2 = true,
							pvLab2 = true
						},
			new TypePrm {	pcnt = 2,
							rcnt = 4,
							svLab1 = true,
							pvLab1 = true,
							svLab2 = true,
							pvLab2 = true
						},
			new TypePrm {	pcnt = 3,
							rcnt = 6,
							svLab1 = true,
							pvLab1 = true,
							svLab2 = true,
							pvLab2 = true
						},
			new TypePrm {	pcnt = 6,
							rcnt = 11,
							svLab1 = true,
							pvLab1 = true,
							svLab2 = true,
							pvLab2 = true
						},
			new TypePrm {	pcnt = 1,
							rcnt = 2,
							svLab1 = true,
							pvLab1 = true,
							svLab2 = false,
							pvLab2 = false
						},

		};

        /// <summary>
        /// Must follow the order of the prmRcv entries, which are read by (int)id. RcvIDNum is both
        /// the entry count and the "not found" value from Get_RcvID and Get_PrmID. RcvID.UV (5) is
        /// a different value from PrmID.UV (4).
        /// </summary>
        public enum RcvID {
            TV, MV,
            LV, IV,
            OV, UV,
            VV,
            EV, FV,
            GV, HV,
            RcvIDNum
        };

        public enum Sid {
            Tp = 0,
            Hm = 1,
            Lx = 2,
            Ilx = 3,
            IUV = 4,
            SidNum = 5,
        }

        /// <summary>
        /// Linear search for the type whose Get_ModelName equals mdl. If nothing matches, including
        /// a null mdl, the loop ends at ModelNum, which is not a valid row in the per-model tables,
        /// so callers must check for it.
        /// </summary>
        public static CommForm.ModelType Get_index(string mdl)
		{
            CommForm.ModelType i;
            for (i = CommForm.ModelType.KCL2000AW; i < CommForm.ModelType.ModelNum; i++) {
                if (CommForm.Get_ModelName(i).Equals(mdl)) {
                    break;
                }
            }
            return i;
        }

        public static int Get_ParmCnt(CommForm.ModelType index)
		{
			return typDef[(int)index].pcnt;
        }

        public static int Get_RcvPrmCnt(CommForm.ModelType index)
		{
			return typDef[(int)index].rcnt;
        }

        /// <summary>
        /// i picks the flag pair (0 for the Lab1 flags, any other value for Lab2) and j the column
        /// (0 for sv, anything else for pv). Example: i=1, j=1 on the second typDef row returns
        /// pvLab2, which is false.
        /// </summary>
        public static bool Get_MyLab0En(CommForm.ModelType index, int i, int j)
		{
            bool ret;
            int n = (int)index;
            if (i == 0) {
                if (j == 0) {
                    ret = typDef[n].svLab1;
                }
                else {
                    ret = typDef[n].pvLab1;
                }
            }
            else {
                if (j == 0) {
                    ret = typDef[n].svLab2;
                }
                else {
                    ret = typDef[n].pvLab2;
                }
            }
            return ret;
        }

        /// <summary>
        /// Pairs a PrmID (PId) with the RcvID (CId) carrying its set value. Humidity pairs with OV,
        /// not UV, and uses the half-width rh unit rather than the RH in prmDef. PrmID.UV has no
        /// entry, as prmRcv has no set-point code for it.
        /// </summary>
        public static SvPrm[] svPrms = {
            new SvPrm{	PId = (int)PrmID.Tmp,
						CId = (int)RcvID.TV,
						ss = "設定温度変更",
						ssUnit = Cels
						},
			new SvPrm{	PId = (int)PrmID.Hum,
						CId = (int)RcvID.OV,
						ss = "設定湿度変更",
						ssUnit = rh
					},
			new SvPrm{	PId = (int)PrmID.Lx,
						CId = (int)RcvID.LV,
						ss = "設定照度変更",
						ssUnit = lx
					},
			new SvPrm{	PId = (int)PrmID.ILx,
						CId = (int)RcvID.EV,
						ss = "設定積算照度変更",
						ssUnit = klxh
					},
			new SvPrm{	PId = (int)PrmID.IUV,
						CId = (int)RcvID.GV,
						ss = "設定積算紫外線強度変更",
						ssUnit = mWh
					}
		};


        /// <summary>
        /// The PrmID shown in each of six display slots for each model, with -1 marking an empty
        /// slot. Slot order decides where each quantity appears.
        /// </summary>
        public static PrmM[] prmM = {
			new PrmM {	idx0 = (int)PrmID.Tmp,
						idx1 = (int)PrmID.Hum,
						idx2 = -1,
						idx3 = -1,
						idx4 = -1,
						idx5 = -1
			},		// KCL2000A, KCL2000A-W
			new PrmM {	idx0 = (int)PrmID.Tmp,
						idx1 = (int)PrmID.Lx,
						idx2 = -1,
						idx3 = -1,
						idx4 = -1,
						idx5 = -1,
			},		// FLI2000A
			new PrmM {	idx0 = (int)PrmID.Tmp,
						idx1 = (int)PrmID.Hum,
						idx2 = (int)PrmID.Lx,
						idx3 = -1,
						idx4 = -1,
						idx5 = -1,
			},		// FLI2000H
			new PrmM {	idx0 = (int)PrmID.Tmp,
						idx1 = (int)PrmID.Lx,
						idx2 = -1,
						idx3 = -1,
						idx4 = -1,
						idx5 = -1,
			},		// FLI2000T
			new PrmM {	idx0 = (int)PrmID.Tmp,
						idx1 = (int)PrmID.Hum,
						idx2 = (int)PrmID.Lx,
						idx3 = -1,
						idx4 = -1,
						idx5 = -1,
			},		// FLI2000HT
			new PrmM {	idx0 = (int)PrmID.Tmp,
						idx1 = (int)PrmID.Hum,
						idx2 = (int)PrmID.Lx,
						idx3 = (int)PrmID.ILx,
						idx4 = (int)PrmID.UV,
						idx5 = (int)PrmID.IUV,
			},		// LST2000
			new PrmM {	idx0 = (int)PrmID.Tmp,
						idx1 = (int)PrmID.Hum,
						idx2 = -1,
						idx3 = -1,
						idx4 = -1,
						idx5 = -1,
			}		// KCL2000AT
        };


        /// <summary>
        /// Returns "???" when the slot is empty or i is outside 0..5. Example: the second row's
        /// slot 1 holds PrmID.Lx (2), so prmDef[2].ss1 is returned.
        /// </summary>
        public static string Get_MyLab1String(CommForm.ModelType index, int i)
		{
            int pid = Get_PrmIndex(index, i);
            if (pid < 0) {
                return "???";
            }
			else {
                return prmDef[pid].ss1;
            }
        }

        /// <summary>
        /// Same lookup, returning the unit instead; the same example gives "lx".
        /// </summary>
        public static string Get_MyLab2String(CommForm.ModelType index, int i)
		{
            int pid = Get_PrmIndex(index, i);
            if (pid < 0) {
                return "???";
            }
			else {
                return prmDef[pid].ss2;
            }
        }

        /// <summary>
        /// Any i outside 0..5 gives -1, the same as an empty slot, so callers treat both alike.
        /// </summary>
        public static int Get_PrmIndex(CommForm.ModelType index, int i)
		{
            int ret;
            int n = (int)index;
            if (i == 0) {
                ret = prmM[n].idx0;
            }
			else if (i == 1) {
                ret = prmM[n].idx1;
            }
			else if (i == 2) {
                ret = prmM[n].idx2;
            }
			else if (i == 3) {
                ret = prmM[n].idx3;
            }
			else if (i == 4) {
                ret = prmM[n].idx4;
            }
			else if (i == 5) {
                ret = prmM[n].idx5;
            }
			else {
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Entry k must describe RcvID k, since Get_RcvID returns the matching position. isPV
        /// separates measured (true) from set-point entries. frm is the format used by
        /// Val_to_String, and lc is the line color copied from prmDef.
        /// </summary>
        public static PrmRcv[] prmRcv = {    // S:0-1, P:1-1, S:1-2, P:1-2, S:2-2, S:2-3 ,S:3-3, P:3-3
			new PrmRcv {	c = 'T',
							isPV = false,
							frm = "F2",
							lc = prmDef[(int)PrmID.Tmp].svC,
							ss = "温度設定値"
						},	// RcvID.TV
			new PrmRcv {	c = 'M',
							isPV = true,
							frm = "F2",
							lc = prmDef[(int)PrmID.Tmp].pvC,
							ss = "温度計測値"
						},	// RcvID.MV
			new PrmRcv {	c = 'L',
							isPV = false,
							frm = "F0",
							lc = prmDef[(int)PrmID.Lx].svC,
							ss = "照度設定値"
						},	// RcvID.LV
			new PrmRcv {	c = 'I',
							isPV = true,
							frm = "F0",
							lc = prmDef[(int)PrmID.Lx].pvC,
							ss = "照度計測値"
						},	// RcvID.IV
			new PrmRcv {	c = 'O',
							isPV = false,
							frm = "F2",
							lc = prmDef[(int)PrmID.Hum].svC,
							ss = "湿度設定値"
						},	// RcvID.OV
			new PrmRcv {	c = 'U',
							isPV = true,
							frm = "F2",
							lc = prmDef[(int)PrmID.Hum].pvC,
							ss = "湿度計測値"
						},	// RcvID.UV
			new PrmRcv {	c = 'V',
							isPV = true,
							frm = "F2",
							lc = prmDef[(int)PrmID.UV].pvC,
							ss = "近紫外線強度計測値"
						},	// RcvID.VV
			new PrmRcv {	c = 'E',
							isPV = false,
							frm = "F0",
							lc = prmDef[(int)PrmID.ILx].svC,
							ss = "積算照度設定値"
						},	// RcvID.EV
			new PrmRcv {	c = 'F',
							isPV = true,
							frm = "F0",
							lc = prmDef[(int)PrmID.ILx].pvC,
							ss = "積算照度計測値"
						},	// RcvID.FV
			new PrmRcv {	c = 'G',
							isPV = false,
							frm = "F2",
							lc = prmDef[(int)PrmID.IUV].pvC,
							ss = "積算紫外線強度設定値"
						},	// RcvID.GV
			new PrmRcv {	c = 'H',
							isPV = true,
							frm = "F2",
							lc = prmDef[(int)PrmID.IUV].svC,
							ss = "積算紫外線強度計測値"
						},	// RcvID.HV
        };

        /// <summary>
        /// The first match wins, so characters must stay unique; an unknown character returns
        /// RcvIDNum.
        /// </summary>
        public static RcvID Get_RcvID(char c)
		{
            for (int i = 0; i < (int)RcvID.RcvIDNum; i++) {
                if (c.Equals(prmRcv[i].c)) {
                    return (RcvID)i;
                }
            }
            return RcvID.RcvIDNum;
        }

        // 設定値TextBoxイネーブルフラグ
        public static TxtEna[] svEna = {
			new TxtEna { en0 = true, en1 =  true, en2 = false, en3 = false, en4 = false, en5 = false },
			// KCL2000A, KCL2000A-W
			new TxtEna { en0 = true, en1 = true, en2 = false, en3 = false, en4 = false, en5 = false },
			// FLI2000A
			new TxtEna { en0 = true, en1 = true, en2 = true, en3 = false, en4 = false, en5 = false },
			// FLI2000H
			new TxtEna { en0 = true, en1 = true, en2 = false, en3 = false, en4 = false, en5 = false },
			// FLI2000T	
			new TxtEna { en0 = true, en1 = true, en2 = true, en3 = false, en4 = false, en5 = false },
			// FLI2000HT
			new TxtEna { en0 = true, en1 = true, en2 = true, en3 = true, en4 = false, en5 = true },
			// LST2000
			new TxtEna { en0 = true, en1 = false, en2 = false, en3 = false, en4 = false, en5 = false }
			// KCL2000AT
        };

        /// <summary>
        /// i outside 0..5 returns false, so any slot beyond the six reads as disabled.
        /// </summary>
        public static bool Get_SvTxtEna(CommForm.ModelType index, int i)
		{
            int n = (int)index;
            if (i == 0) {
                return svEna[n].en0;
            }
			else if (i == 1) {
                return svEna[n].en1;
            }
			else if (i == 2) {
                return svEna[n].en2;
            }
			else if (i == 3) {
                return svEna[n].en3;
            }
			else if (i == 4) {
                return svEna[n].en4;
            }
			else if (i == 5) {
                return svEna[n].en5;
            }
            else {
                return false;
            }
        }

        // 測定値TextBoxイネーブルフラグ
        public static TxtEna[] pvEna = {
			new TxtEna { en0 = true, en1 =  true, en2 = false, en3 = false, en4 = false, en5 = false },
			// KCL2000A, KCL2000A-W
			new TxtEna { en0 = true, en1 = false, en2 = false, en3 = false, en4 = false, en5 = false },
			// FLI2000A
			new TxtEna { en0 = true, en1 = true, en2 = false, en3 = false, en4 = false, en5 = false },
			// FLI2000H
			new TxtEna { en0 = true, en1 = true, en2 = false, en3 = false, en4 = false, en5 = false },
			// FLI2000T
			new TxtEna { en0 = true, en1 = true, en2 = true, en3 = false, en4 = false, en5 = false },
			// FLI2000HT
			new TxtEna { en0 = true, en1 = true, en2 = true, en3 = true, en4 = true, en5 = true },
			// LST2000
			new TxtEna { en0 = true, en1 = false, en2 = false, en3 = false, en4 = false, en5 = false }
			// KCL2000AT
        };

        /// <summary>
        /// Rows can differ from svEna: in the second row slot 1 is enabled for set-point but not
        /// for measured.
        /// </summary>
        public static bool Get_PvTxtEna(CommForm.ModelType index, int i)
		{
            int n = (int)index;
            if (i == 0) {
                return pvEna[n].en0;
            }
			else if (i == 1) {
                return pvEna[n].en1;
            }
			else if (i == 2) {
                return pvEna[n].en2;
            }
			else if (i == 3) {
                return pvEna[n].en3;
            }
			else if (i == 4) {
                return pvEna[n].en4;
            }
			else if (i == 5) {
                return pvEna[n].en5;
            }
			else {
                return false;
            }
        }

        /// <summary>
        /// The text box index for each RcvID, or -1 when the model does not display that code. A
        /// set-point code and its measured partner share an index (tt and mm, oo and uu), because
        /// GetTextBox picks the array and then uses the same index. In the six-quantity row the
        /// indices match the prmM slots, for example vv = 4 where idx4 is PrmID.UV.
        /// </summary>
        public static DispIndex[] dispIndices = {
			new DispIndex {	tt = 0,
							mm = 0,
							ll = -1,
							ii = -1,
							oo = 1,
							uu = 1,
							vv = -1,
							ee = -1,
							ff = -1,
							gg = -1,
							hh = -1
							}, // KCL2000A, KCL2000A-W
			new DispIndex {	tt = 0,
							mm = 0,
							ll = 1,
							ii = -1,
							oo = -1,
							uu = -1,
							vv = -1,
							ee = -1,
							ff = -1,
							gg = -1,
							hh = -1
							}, // FLI2000A
			new DispIndex {	tt = 0,
							mm = 0,
							ll = 2,
							ii = -1,
							oo = 1,
							uu = 1,
							vv = -1,
							ee = -1,
							ff = -1,
							gg = -1,
							hh = -1
							}, // FLI2000H
			new DispIndex {	tt = 0,
							mm = 0,
							ll = 1,
							ii = 1,
							oo = -1,
							uu = -1,
							vv = -1,
							ee = -1,
							ff = -1,
							gg = -1,
							hh = -1
							}, // FLI2000T
			new DispIndex {	tt = 0,
							mm = 0,
							ll = 2,
							ii = 2,
							oo = 1,
							uu = 1,
							vv = -1,
							ee = -1,
							ff = -1,
							gg = -1,
							hh = -1
							}, // FLI2000HT
			new DispIndex {	tt = 0,
							mm = 0,
							ll = 2,
							ii = 2,
							oo = 1,
							uu = 1,
							vv = 4,
							ee = 3,
							ff = 3,
							gg = 5,
							hh = 5
							}, // LST2000
			new DispIndex {	tt = 0,
							mm = 0,
							ll = -1,
							ii = -1,
							oo = -1,
							uu = -1,
							vv = -1,
							ee = -1,
							ff = -1,
							gg = -1,
							hh = -1
							}  // KCL2000AT
        };

        // 測定値用TextBox配列のインデックスを返す
        public static int Get_SvPvTextBox_Index(CommForm.ModelType mdl, RcvID rid)
		{
            // RcvIDNum or any unlisted value gives -1, which is not a usable array index.
            int n = (int)mdl;
            if (rid == RcvID.TV) {
                return dispIndices[n].tt;
            }
			else if (rid == RcvID.MV) {
                return dispIndices[n].mm;
            }
			else if (rid == RcvID.LV) {
                return dispIndices[n].ll;
            }
			else if (rid == RcvID.IV) {
                return dispIndices[n].ii;
            }
			else if (rid == RcvID.OV) {
                return dispIndices[n].oo;
            }
			else if (rid == RcvID.UV) {
                return dispIndices[n].uu;
            }
			else if (rid == RcvID.VV) {
                return dispIndices[n].vv;
            }
			else if (rid == RcvID.EV) {
                return dispIndices[n].ee;
            }
			else if (rid == RcvID.FV) {
                return dispIndices[n].ff;
            }
			else if (rid == RcvID.GV) {
                return dispIndices[n].gg;
            }
			else if (rid == RcvID.HV) {
                return dispIndices[n].hh;
            }
			else {
                return -1;
            }
        }

        /// <summary>
        /// Unknown characters count as not measured, so GetTextBox uses the set-point array for
        /// them.
        /// </summary>
        public static bool Is_Pv(char c)
		{
            RcvID n = Get_RcvID(c);
            if (n >= RcvID.RcvIDNum) {
                return false;
            }
            else {
                return prmRcv[(int)n].isPV;
            }
        }

        public static bool Is_Pv(RcvID id)
		{
            if (id >= RcvID.RcvIDNum) {
                return false;
            }
            else {
                return prmRcv[(int)id].isPV;
            }
        }

        /// <summary>
        /// c must be a character in prmRcv, because the RcvIDNum returned for an unknown one is one
        /// past the last entry.
        /// </summary>
        public static string Get_Format(char c)
		{
            return prmRcv[(int)Get_RcvID(c)].frm;
        }

        public static string Get_Format(RcvID id)
		{
            return prmRcv[(int)id].frm;
        }

        /// <summary>
        /// Codes formatted "F2" arrive as hundredths and are divided by 100. Example: 2534 with 'T'
        /// gives "25.34", while 1500 with 'L' (F0) prints "1500". The current culture's decimal
        /// separator is used.
        /// </summary>
        public static string Val_to_String(int val, char c)
     	{
            string ss = Get_Format(c);
            float vv = (ss.Equals("F2")) ? val / 100f : val;

			return vv.ToString(ss);
		}

        /// <summary>
        /// index must be a valid position in the chosen array; a -1 from Get_SvPvTextBox_Index is
        /// not checked here.
        /// </summary>
        public static TextBox GetTextBox(char c, TextBox[] svtb, TextBox[] pvtb, int index)
	 	{
            if (Is_Pv(c)) {
                return pvtb[index];
            } else {
                return svtb[index];
            }
        }

        /// <summary>
        /// Falls back to defC when the slot is empty or i is outside 0..5; Get_PvColor does the
        /// same with pvC.
        /// </summary>
        public static Color Get_SvColor(CommForm.ModelType index, int i, Color defC)
     	{
            int pid = Get_PrmIndex(index, i);
            if (pid < 0) {
                return defC;
            } else {
                return prmDef[pid].svC;
            }
        }

        public static Color Get_PvColor(CommForm.ModelType index, int i, Color defC)
     	{
            int pid = Get_PrmIndex(index, i);
            if (pid < 0) {
                return defC;
            } else {
                return prmDef[pid].pvC;
            }
        }

        /// <summary>
        /// index must be below RcvIDNum.
        /// </summary>
        public static Color Get_LineColor(RcvID index)
	 	{
            return prmRcv[(int)index].lc;
        }

        /// <summary>
        /// Lists each model's RcvIDs for n = 0, 1, ..., giving set-point then measured for each
        /// quantity, with TV and MV first. This is not the RcvID enum order, since OV/UV come
        /// before LV/IV. Positions past a list return RcvIDNum.
        /// </summary>
        public static RcvID Get_PrmID(CommForm.ModelType type, int n)
	 	{
            switch (type) {
                case CommForm.ModelType.KCL2000AW:
                    if (n == 0) { return RcvID.TV; }
                    else if (n == 1) { return RcvID.MV; }
                    else if (n == 2) { return RcvID.OV; }
                    else if (n == 3) { return RcvID.UV; }
                    else { return RcvID.RcvIDNum; }
                case CommForm.ModelType.FLI2000A:
                    if (n == 0) { return RcvID.TV; }
                    else if (n == 1) { return RcvID.MV; }
                    else if (n == 2) { return RcvID.LV; }
                    else { return RcvID.RcvIDNum; }
                case CommForm.ModelType.FLI2000H:
                    if (n == 0) { return RcvID.TV; }
                    else if (n == 1) { return RcvID.MV; }
                    else if (n == 2) { return RcvID.OV; }
                    else if (n == 3) { return RcvID.UV; }
                    else if (n == 4) { return RcvID.LV; }
                    else { return RcvID.RcvIDNum; }
                case CommForm.ModelType.FLI2000T:
                    if (n == 0) { return RcvID.TV; }
                    else if (n == 1) { return RcvID.MV; }
                    else if (n == 2) { return RcvID.LV; }
                    else if (n == 3) { return RcvID.IV; }
                    else { return RcvID.RcvIDNum; }
                case CommForm.ModelType.FLI2000HT:
                    if (n == 0) { return RcvID.TV; }
                    else if (n == 1) { return RcvID.MV; }
                    else if (n == 2) { return RcvID.OV; }
                    else if (n == 3) { return RcvID.UV; }
                    else if (n == 4) { return RcvID.LV; }
                    else if (n == 5) { return RcvID.IV; }
                    else { return RcvID.RcvIDNum; }
                case CommForm.ModelType.LST2000:
                    if (n == 0) { return RcvID.TV; }
                    else if (n == 1) { return RcvID.MV; }
                    else if (n == 2) { return RcvID.OV; }
                    else if (n == 3) { return RcvID.UV; }
                    else if (n == 4) { return RcvID.LV; }
                    else if (n == 5) { return RcvID.IV; }
                    else if (n == 6) { return RcvID.EV; }
                    else if (n == 7) { return RcvID.FV; }
                    else if (n == 8) { return RcvID.VV; }
                    else if (n == 9) { return RcvID.GV; }
                    else if (n == 10) { return RcvID.HV; }
                    else { return RcvID.RcvIDNum; }
                // Any model type not named above gets only TV and MV.
                default:
                    if (n == 0) { return RcvID.TV; }
                    else if (n == 1) { return RcvID.MV; }
                    else { return RcvID.RcvIDNum; }
            }
        }
    }
}
