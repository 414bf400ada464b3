/*
 * Holds the window positions, serial settings and graph scale settings kept in ESMon.INI in the
 * working directory, and loads and saves them as Shift_JIS text. The IniFile constructor reads the
 * whole file once and hands the same text to each nested info class, together with its section
 * header, so each class pulls out its own keys. When the file is absent, each class uses its own
 * built-in defaults instead. save rewrites the whole file from the live main window and the
 * current info objects, so any setter changes made since loading are kept.
 */
using System.Text;
using System.IO;


namespace ESMon2018
{
    /// <summary>
    /// Owns one info object per window, and each is filled in by the constructor. The info classes
    /// are nested inside IniFile so they can use its private ss_ key and section constants.
    /// </summary>
    class IniFile
    {
        /// <summary>
        /// Relative path, so the file is looked up in the process's current working directory
        /// rather than beside the executable.
        /// </summary>
        const string fileName = "ESMon.INI";
        /// <summary>
        /// Section headers include the brackets and key constants include the trailing '=', so save
        /// can write a line as header or key plus value with no further formatting.
        /// </summary>
        const string ss_MainForm = "[MainForm]";
        const string ss_CommForm = "[CommForm]";
        const string ss_SetGrapForm = "[SetGrapForm]";
        const string ss_SettingForm = "[SetValue]";
        const string ss_Width = "Width=";
        const string ss_Height = "Height=";
        const string ss_Left = "Left=";
        const string ss_Top = "Top=";
        const string ss_Int = "Interval=";

        const string ss_BaudRate = "BaudRate=";
        const string ss_Port = "Port=";
        const string ss_Unit = "Unit=";

        const string ss_TRange = "TRange=";
        const string ss_TempMax = "TempMax=";
        const string ss_TempMin = "TempMin=";
        const string ss_HumiMax = "HumiMax=";
        const string ss_HumiMin = "HumiMin=";
        const string ss_LightStageMax = "LightStageMax=";
        const string ss_LightStageMin = "LightStageMin=";
        const string ss_LightMax = "LightMax=";
        const string ss_LightMin = "LightMin=";
        const string ss_UVMax = "UVMax=";
        const string ss_UVMin = "UVMin=";

        const string ss_TempSV = "TempSV=";
        const string ss_TempPV = "TempPV=";
        const string ss_HumiSV = "HumiSV=";
        const string ss_HumiPV = "HumiPV=";
        const string ss_LightSV = "LightSV=";
        const string ss_LightPV = "LightPV=";
        const string ss_UVPV = "UVPV=";
        /// <summary>
        /// These are public and used directly by other code. versionFormInfo is created in both
        /// constructor branches but is never read from or written to the file.
        /// </summary>
        public MainFormInfo mainFormInfo;
	    public CommFormInfo commFormInfo;
	    public GrapFormInfo grapFormInfo;
        public VesionFomInfo versionFormInfo;
        public SettingFormInfo settingFormInfo;
        string readBuff = string.Empty;

	    /// <summary>
	    /// Reads the file only if it exists and chooses between the parsing constructors and the
	    /// default constructors. All four persisted infos come from the same branch, so a file that
	    /// exists but lacks a section still goes through the parsing constructor for that section.
	    /// </summary>
	    public IniFile() {
            string buff = string.Empty;
            if (File.Exists(fileName))
            {
                // The encoding must match the one used in save, or non-ASCII text in values such
                // as the unit name would not round-trip.
                StreamReader sr = new StreamReader(fileName, Encoding.GetEncoding("Shift_JIS"));
                buff = sr.ReadToEnd();
                sr.Close();
                // Every info class gets the entire file text and only its own header. Per-section
                // parsing is done inside Get_pGen, which also takes the key and a default for each
                // call.
                mainFormInfo = new MainFormInfo(buff, ss_MainForm);
                commFormInfo = new CommFormInfo(buff, ss_CommForm);
                grapFormInfo = new GrapFormInfo(buff, ss_SetGrapForm);
                settingFormInfo = new SettingFormInfo(buff, ss_SettingForm);

            }
            else {
                // No file yet, for example on first run: every info takes its hard-coded Def
                // values.
                mainFormInfo = new MainFormInfo();
                commFormInfo = new CommFormInfo();
                grapFormInfo = new GrapFormInfo();
                settingFormInfo = new SettingFormInfo();
            }
            // Not persisted; always starts from the -1 positions set in its constructor.
            versionFormInfo = new VesionFomInfo();
        }
    /// <summary>
    /// Writes all four sections in a fixed order. The main window section is taken from the form
    /// passed in, not from mainFormInfo, and inv is written as its Interval. The other sections
    /// come from the stored info objects, so callers must push edits through their setters first.
    /// </summary>
    public void save( MainForm form, int inv) {
            // The append flag is false, so the file is truncated and fully rewritten each time.
            // Keys that are not written here disappear from the file.
            StreamWriter sw = new StreamWriter(fileName, false
               , Encoding.GetEncoding("Shift_JIS"));
            int w, h, l, t;

            // Read at save time, so the saved size and position are whatever the form has at that
            // moment.
            w = form.Width;
            h = form.Height;
            l = form.Left;
            t = form.Top;

            sw.WriteLine(ss_MainForm);
            sw.WriteLine(ss_Width + w.ToString());
            sw.WriteLine(ss_Height + h.ToString());
            sw.WriteLine(ss_Left + l.ToString());
            sw.WriteLine(ss_Top + t.ToString());
            sw.WriteLine(ss_Int + inv.ToString());

            // Comm section: Port and Unit are strings written as-is; BaudRate is an integer.
            sw.WriteLine(ss_CommForm);
            sw.WriteLine(ss_Left + commFormInfo.Get_Left().ToString());
            sw.WriteLine(ss_Top + commFormInfo.Get_Top().ToString());
            sw.WriteLine(ss_Port + commFormInfo.Get_Port());
            sw.WriteLine(ss_BaudRate + commFormInfo.Get_Baud().ToString());
            sw.WriteLine(ss_Unit + commFormInfo.Get_Unit());

            sw.WriteLine(ss_SetGrapForm);
            sw.WriteLine(ss_Left + grapFormInfo.Get_Left().ToString());
            sw.WriteLine(ss_Top + grapFormInfo.Get_Top().ToString());
            sw.WriteLine(ss_TRange + grapFormInfo.Get_TRange().ToString());
            // Range limits are written with one decimal place, for example 50 as "50.0".
            // LightStage and Light limits below use the default float format instead, for example
            // 25000 as "25000".
            sw.WriteLine(ss_TempMax + grapFormInfo.Get_TempMax().ToString("F1"));
            sw.WriteLine(ss_TempMin + grapFormInfo.Get_TempMin().ToString("F1"));
            sw.WriteLine(ss_HumiMax + grapFormInfo.Get_HumiMax().ToString("F1"));
            sw.WriteLine(ss_HumiMin + grapFormInfo.Get_HumiMin().ToString("F1"));
            sw.WriteLine(ss_LightStageMax + grapFormInfo.Get_LightStageMax().ToString());
            sw.WriteLine(ss_LightStageMin + grapFormInfo.Get_LightStageMin().ToString());
            sw.WriteLine(ss_LightMax + grapFormInfo.Get_LightMax().ToString());
            sw.WriteLine(ss_LightMin + grapFormInfo.Get_LightMin().ToString());
            sw.WriteLine(ss_UVMax + grapFormInfo.Get_UVMax().ToString("F1"));
            sw.WriteLine(ss_UVMin + grapFormInfo.Get_UVMin().ToString("F1"));
            // The SV and PV entries are integers written after the limits. The parsing constructor
            // reads them back by key, not by position.
            sw.WriteLine(ss_TempSV + grapFormInfo.Get_TempSV().ToString());
            sw.WriteLine(ss_TempPV + grapFormInfo.Get_TempPV().ToString());
            sw.WriteLine(ss_HumiSV + grapFormInfo.Get_HumiSV().ToString());
            sw.WriteLine(ss_HumiPV + grapFormInfo.Get_HumiPV().ToString());
            sw.WriteLine(ss_LightSV + grapFormInfo.Get_LightSV().ToString());
            sw.WriteLine(ss_LightPV + grapFormInfo.Get_LightPV().ToString());
            sw.WriteLine(ss_UVPV + grapFormInfo.Get_UVPV().ToString());

            // Only the position is stored for the settings window.
            sw.WriteLine(ss_SettingForm);
            sw.WriteLine(ss_Left + settingFormInfo.Get_Left().ToString());
            sw.WriteLine(ss_Top + settingFormInfo.Get_Top().ToString());

            // Closing flushes the buffered writer; without it the file could be left empty or cut
            // short.
            sw.Close();
        }
    /**
     * サブ・クラス
     */
    public class MainFormInfo : FormInfo1
    {
        /// <summary>
        /// Used both by the default constructor and as the fallback arguments in the parsing
        /// constructor, and exposed through the static Get_Def getters.
        /// </summary>
        const int DefWidth = 600;
        const int DefHeight = 500;
        const int DefLeft = 30;
	    const int DefTop = 30;
        const int DefInr = 10;
        int Width;
        int Height;
        int Intr;

        public MainFormInfo() {
            Width = DefWidth;
            Height = DefHeight;
            Left = DefLeft;
            Top = DefTop;
            Intr = DefInr;
        }
        /// <summary>
        /// Left and Top are inherited from FormInfo1 and are filled the same way as the class's own
        /// fields. Intr comes from the Interval= key that save writes from its inv argument.
        /// </summary>
        public MainFormInfo(string buff, string lab) 
        {
            Width = Get_pGen<int>(buff, lab, ss_Width, DefWidth);
            Height = Get_pGen<int>(buff, lab, ss_Height, DefHeight);
            Left = Get_pGen<int>(buff, lab, ss_Left, DefLeft);
            Top = Get_pGen<int>(buff, lab, ss_Top, DefTop);
            Intr = Get_pGen<int>(buff, lab, ss_Int, DefInr);
        }
        public int Get_Width() { return Width; }
        public int Get_Height() { return Height; }
        public int Get_Intr() { return Intr; }

        public static int Get_DefWidth() { return DefWidth; }
        public static int Get_DefHeig() { return DefHeight; }
        public static int Get_DefIntr() { return DefInr; }
    }

    /// <summary>
    /// Serial link settings and the comm window position. Port, baud and unit have setters, and
    /// save writes them back from here.
    /// </summary>
    public class CommFormInfo : FormInfo1
    {
        const int DefLeft = 200;
        const int DefTop = 100;
        const string DefPort = "COM1";
        const int DefBaud = 9600;
        const string DefUnit = "KCL-2000A/W";
        string Port;
        int Baud;
        string Unit;

        public CommFormInfo() {
            Left = DefLeft;
            Top = DefTop;
            Port = DefPort;
            Baud = DefBaud;
            Unit = DefUnit;
        }

        /// <summary>
        /// Port and Unit are read as strings through the string form of Get_pGen; Baud goes through
        /// the int form.
        /// </summary>
        public CommFormInfo(string buff, string lab) 
        {
            Left = Get_pGen<int>(buff, lab, ss_Left, DefLeft);
            Top = Get_pGen<int>(buff, lab, ss_Top, DefTop);
            Port = Get_pGen<string>(buff, lab, ss_Port, DefPort);
            Baud = Get_pGen<int>(buff, lab, ss_BaudRate, DefBaud);
            Unit = Get_pGen<string>(buff, lab, ss_Unit, DefUnit);
        }
        /// <summary>
        /// No validation here: the values are stored as given and written unchanged by the next
        /// save.
        /// </summary>
        public void Set_Port(string xx) { Port = xx; }
        public void Set_Baud(int xx) { Baud = xx; }
        public void Set_Unit(string xx) { Unit = xx; }

        public string Get_Port()    { return Port; }
        public int Get_Baud()       { return Baud; }
        public string Get_Unit()    { return Unit; }
        
        public static int Get_DefLeft() { return DefLeft; }
	    public static int Get_DefTop() { return DefTop; }
    }
    /**
    * バー・グラフ設定
    */
    public class GrapFormInfo : FormInfo1
    {
        /// <summary>
        /// Defaults used when the graph section is absent. The float limits give each graph's
        /// vertical range, for example temperature 0.0 to 50.0.
        /// </summary>
        const int defLeft = 450;
        const int defTop = 100;
        const int defTRange = 60;
        const float defTempMax = 50.0F;
        const float defTempMin = 0.0F;
        const float defHumiMax = 100.0F;
        const float defHumiMin = 0.0F;
        const float defLightStageMax = 5.0F;
        const float defLightStageMin = 0.0F;
        const float defLightMax = 25000;
        const float defLightMin = 0.0F;
        const float defUVMax = 10.0F;
        const float defUVMin = 0.0F;
        /// <summary>
        /// The SV and PV values all default to 1 and are stored as plain integers.
        /// </summary>
        const int defTempSV = 1;
        const int defTempPV = 1;
        const int defHumiSV = 1;
        const int defHumiPV = 1;
        const int defLightSV = 1;
        const int defLightPV = 1;
        const int defUVPV = 1;

        int TRange;
        float TempMax;
        float TempMin;
        float HumiMax;
        float HumiMin;
        float LightStageMax;
        float LightStageMin;
        float LightMax;
	    float LightMin;
        float UVMax;
        float UVMin;
        int TempSV;
        int TempPV;
        int HumiSV;
        int HumiPV;
        int LightSV;
        int LightPV;
        int UVPV;

        public GrapFormInfo() {
            Left = defLeft;
            Top = defTop;
            TRange = defTRange;
            TempMax = defTempMax;
            TempMin = defTempMin;
            HumiMax = defHumiMax;
            HumiMin = defHumiMin;
            LightStageMax = defLightStageMax;
            LightStageMin = defLightStageMin;
            LightMax = defLightMax;
            LightMin = defLightMin;
            UVMax = defUVMax;
            UVMin = defUVMin;

            TempSV = defTempSV;
            TempPV = defTempPV;
            HumiSV = defHumiSV;
            HumiPV = defHumiPV;
            LightSV = defLightSV;
            LightPV = defLightPV;
            UVPV = defUVPV;
        }

        /// <summary>
        /// The int and float forms of Get_pGen match the field types, so for example TempMax is
        /// parsed as a float while TRange is parsed as an int.
        /// </summary>
        public GrapFormInfo(string buff, string lab) 
        {
            Left = Get_pGen<int>(buff, lab, ss_Left, defLeft );
            Top = Get_pGen<int>(buff, lab, ss_Top, defTop);
            TRange = Get_pGen<int>(buff, lab, ss_TRange, defTRange);
            TempMax = Get_pGen<float>(buff, lab, ss_TempMax, defTempMax);
            TempMin = Get_pGen<float>(buff, lab, ss_TempMin, defTempMin );
            HumiMax = Get_pGen<float>(buff, lab, ss_HumiMax, defHumiMax);
            HumiMin = Get_pGen<float>(buff, lab, ss_HumiMin, defHumiMin );
            LightStageMax = Get_pGen<float>(buff, lab, ss_LightStageMax, defLightStageMax );
            LightStageMin = Get_pGen<float>(buff, lab, ss_LightStageMin, defLightStageMin );
            LightMax = Get_pGen<float>(buff, lab, ss_LightMax, defLightMax);
            LightMin = Get_pGen<float>(buff, lab, ss_LightMin, defLightMin );
            UVMax = Get_pGen<float>(buff, lab, ss_UVMax, defUVMax);
            UVMin = Get_pGen<float>(buff, lab, ss_UVMin, defUVMin );

            TempSV = Get_pGen<int>(buff, lab, ss_TempSV, defTempSV );
            TempPV = Get_pGen<int>(buff, lab, ss_TempPV, defTempPV );
            HumiSV = Get_pGen<int>(buff, lab, ss_HumiSV, defHumiSV );
            HumiPV = Get_pGen<int>(buff, lab, ss_HumiPV, defHumiPV );
            LightSV = Get_pGen<int>(buff, lab, ss_LightSV, defLightSV );
            LightPV = Get_pGen<int>(buff, lab, ss_LightPV, defLightPV );
            UVPV = Get_pGen<int>(buff, lab, ss_UVPV, defUVPV );
        }

        public int Get_TRange() { return TRange; }
        public float Get_TempMax() { return TempMax; }
        public float Get_TempMin() { return TempMin; }
        public float Get_HumiMax() { return HumiMax; }
        public float Get_HumiMin() { return HumiMin; }
        public float Get_LightStageMax() { return LightStageMax; }
        public float Get_LightStageMin() { return LightStageMin; }
        public float Get_LightMax() { return LightMax; }
        public float Get_LightMin() { return LightMin; }
        public float Get_UVMax() { return UVMax; }
        public float Get_UVMin() { return UVMin; }
        public int Get_TempSV() { return TempSV; }
        public int Get_TempPV() { return TempPV; }
        public int Get_HumiSV() { return HumiSV; }
        public int Get_HumiPV() { return HumiPV; }
        public int Get_LightSV() { return LightSV; }
        public int Get_LightPV() { return LightPV; }
        public int Get_UVPV() { return UVPV; }

        /// <summary>
        /// Maps a receive ID to the upper limit of its graph scale. TV and MV share the temperature
        /// limit, OV and UV the humidity limit, EV and FV the light limit, and VV, GV and HV the UV
        /// limit. LV and IV depend on the model, and any other ID returns 0.0.
        /// </summary>
        public float Get_Max(InfoDisp.RcvID id, CommForm.ModelType mdl)
        {
            if (id == InfoDisp.RcvID.TV || id == InfoDisp.RcvID.MV)
            {
                return (Get_TempMax());
            }
            if (id == InfoDisp.RcvID.LV || id == InfoDisp.RcvID.IV)
            {
                // For LV or IV with FLI2000A or FLI2000H the stage limit is used (default 5.0);
                // for any other model the plain light limit is used (default 25000).
                if (mdl == CommForm.ModelType.FLI2000A || mdl == CommForm.ModelType.FLI2000H)
                {
                    return (Get_LightStageMax());
                }
                else
                {
                    return (Get_LightMax());
                }
            }
            if (id == InfoDisp.RcvID.OV || id == InfoDisp.RcvID.UV)
            {
                return (Get_HumiMax());
            }
            if (id == InfoDisp.RcvID.VV)
            {
                return (Get_UVMax());
            }
            if (id == InfoDisp.RcvID.EV || id == InfoDisp.RcvID.FV)
            {
                return (Get_LightMax());
            }
            if (id == InfoDisp.RcvID.GV || id == InfoDisp.RcvID.HV)
            {
                return (Get_UVMax());
            }
            // An ID matched by none of the branches yields 0, which Get_Min also returns for the
            // same ID, giving a zero-width range.
            return 0.0F;
        }

        /// <summary>
        /// Mirrors Get_Max branch for branch, so each ID gets a minimum and a maximum from the same
        /// pair of fields. Any change to the mapping has to be made in both methods.
        /// </summary>
        public float Get_Min(InfoDisp.RcvID id, CommForm.ModelType mdl)
        {
            if (id == InfoDisp.RcvID.TV || id == InfoDisp.RcvID.MV)
            {
                return (Get_TempMin());
            }
            if (id == InfoDisp.RcvID.LV || id == InfoDisp.RcvID.IV)
            {
                if (mdl == CommForm.ModelType.FLI2000A || mdl == CommForm.ModelType.FLI2000H)
                {
                    return (Get_LightStageMin());
                }
                else
                {
                    return (Get_LightMin());
                }
            }
            if (id == InfoDisp.RcvID.OV || id == InfoDisp.RcvID.UV)
            {
                return (Get_HumiMin());
            }
            if (id == InfoDisp.RcvID.VV)
            {
                return (Get_UVMin());
            }
            if (id == InfoDisp.RcvID.EV || id == InfoDisp.RcvID.FV)
            {
                return (Get_LightMin());
            }
            if (id == InfoDisp.RcvID.GV || id == InfoDisp.RcvID.HV)
            {
                return (Get_UVMin());
            }
            return 0.0F;
        }
        /// <summary>
        /// Static, so callers can read the default position without an instance.
        /// </summary>
        public static int Get_DefLeft() { return defLeft; }
        public static int Get_DefTop() { return defTop; }

        /// <summary>
        /// Range setters store values as given. Nothing here checks that a minimum stays below its
        /// maximum.
        /// </summary>
        public void Set_TRange(int xx) { TRange = xx; }
        public void Set_TempMax(float xx) { TempMax = xx; }
        public void Set_TempMin(float xx) { TempMin = xx; }
        public void Set_HumiMax(float xx) { HumiMax = xx; }
        public void Set_HumiMin(float xx) { HumiMin = xx; }
        public void Set_LightMax(float xx) { LightMax = xx; }
        public void Set_LightMin(float xx) { LightMin = xx; }
        public void Set_LightStageMax(float xx) { LightStageMax = xx; }
        public void Set_LightStageMin(float xx) { LightStageMin = xx; }
        public void Set_UVMax(float xx) { UVMax = xx; }
        public void Set_UVMin(float xx) { UVMin = xx; }
        public void Set_TempSV(int xx) { TempSV = xx; }
        public void Set_TempPV(int xx) { TempPV = xx; }
        public void Set_HumiSV(int xx) { HumiSV = xx; }
        public void Set_HumiPV(int xx) { HumiPV = xx; }
        public void Set_LightSV(int xx) { LightSV = xx; }
        public void Set_LightPV(int xx) { LightPV = xx; }
        public void Set_UVPV(int xx) { UVPV = xx; }
    }

    /// <summary>
    /// Only fixes Left and Top at -1. The object is never loaded from or saved to the file.
    /// </summary>
    public class VesionFomInfo : FormInfo1
    {

        public VesionFomInfo()
        {
            Left = -1;
            Top = -1;
        }
    }

    /// <summary>
    /// Settings window position. It has the same default coordinates as CommFormInfo and is written
    /// as the last section by save.
    /// </summary>
    public class SettingFormInfo : FormInfo1
    {
        const int DefLeft = 200;
        const int DefTop = 100;

        public SettingFormInfo()
        {
            Left = DefLeft; Top = DefTop;
        }
        public SettingFormInfo(string buff, string lab)
        {
            Left = Get_pGen<int>(buff, lab, ss_Left, DefLeft);

            Top = Get_pGen<int>(buff, lab, ss_Top, DefTop);
        }
        public static int Get_DefLeft() { return DefLeft; }
        public static int Get_DefTop() { return DefTop; }
    }
}
}
