using System;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using System.Drawing;

namespace ESMon2018
{
    //　ステータス管理クラス
    internal class StatusMangger
    {
        #region ファイルアイコン取得用
        /// <summary>
        /// Sequential layout with fixed 260- and 80-character buffers, so the marshalled size
        /// passed to SHGetFileInfo matches the structure the shell fills in.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct SHFILEINFO
        {
            // アイコンのハンドル
            public IntPtr hIcon;
            // システムイメージリストのインデックス
            public IntPtr iIcon;
            // オブジェクトの属性
            public uint dwAttributes;
            // ファイルの名前
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            // ファイルの種類を表す文字列
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        //ファイルのアイコンなどを取得するAPIを宣言
        [DllImport("shell32.dll")]
        private static extern IntPtr SHGetFileInfo(
            //ファイルの場所
            string pszPath,
            //ファイル属性フラグ
            uint dwFileAttributes,
            //取得したファイル情報が格納されるポインタ
            ref SHFILEINFO psfi,
            //SHFILEINFOの構造体サイズ
            uint cbSizeFileInfo,
            //取得フラグ
            uint uFlags);

        //取得するフラグに付けられているコード
        //アイコン
        private const uint SHGFI_ICON = 0x100;
        //サイズ
        private const uint SHGFI_LARGEICON = 0x0;
        private const uint SHGFI_SMALLICON = 0x000000001;
        #endregion

        // アプリケーションのバージョンを取得する 
        private string Version = Application.ProductVersion;
        // アプリケーションの詳細情報を取得する
        private string ProductName = Application.ProductName;
        // アプリケーションの発行元に関する情報を取得する
        private string appCompanyName = Application.CompanyName;

        // appCopyright: アプリケーションの著作権情報
        private string appCopyright ;
        // アプリケーションICONの取得
        private Icon appIcon ;

        /// <summary>
        /// Fixed texts returned by the static getters; unlike Version and appCopyright, they are
        /// not read from assembly metadata.
        /// </summary>
        const string AppName   = "ESmon2018(JALVORIO Simple Monitor)";
        const string Ver       = "Version 1.00 ";
        const string Co        = "TOKYO VALRAVIA Co,Ltd";
        const string Right     = "Copyright 2018-2020";

        bool File_open;
        bool Connect;
        bool Running;
        bool Recording;

        bool RcvTimeOut;
        bool SvChk;
        bool PvChk;
        int RcvTimeOutCnt;
        /// <summary>
        /// Static, so every instance uses the same threshold of three calls.
        /// </summary>
        static int RcvTimeOutCntrh = 3;

        // ステータス管理クラスコンストラクタ
        public StatusMangger()
        {
            File_open = false;
            Connect = false;
            Running = false;
            Recording = false;

            SvChk = false;
            PvChk = false;
            RcvTimeOut = false;
            RcvTimeOutCnt = 0;

            //.exeのアイコンなどを取得する
            Assembly tmpAssembly;
            //自分自身のAssemblyを取得
            tmpAssembly = Assembly.GetEntryAssembly();

            appCopyright = "-";
            object[] atts = tmpAssembly.GetCustomAttributes(
                typeof(AssemblyCopyrightAttribute), false);
            if (atts != null && atts.Length > 0)
                appCopyright =
                    ((AssemblyCopyrightAttribute)atts[0]).Copyright;
            
            // A nonzero return from SHGetFileInfo means an icon handle was filled in; otherwise
            // the standard application icon is used.
            SHFILEINFO shinfo = new SHFILEINFO();
            //アイコンを取得
            if (SHGetFileInfo(tmpAssembly.Location, 0, ref shinfo,
                (uint)Marshal.SizeOf(shinfo), SHGFI_ICON) != IntPtr.Zero)
            {
                // 取得に成功した時
                appIcon = Icon.FromHandle(shinfo.hIcon);
            }
            else
            {
                // 取得に失敗
                appIcon = SystemIcons.Application;
            }
        }
        // ファイルオープン状態設定
        public void Set_FileOpen(bool xx)
        {File_open = xx;if (!xx) { Recording = false; } }
        // IF監視　通信接続状態
        public void Set_Connect(bool xx)
        { Connect = xx; }
        // プロット監視　運転状態
        public void Set_Running(bool xx)
        { Running = xx; }
        // 記録状態
        public void Set_Recording(bool xx)
        { Recording = xx; }
        /// <summary>
        /// SvChk and PvChk are only written in the code shown here and have no getters.
        /// </summary>
        public void Set_SvChk(bool xx)
        { SvChk = xx; }
        public void Set_PvChk(bool xx)
        { PvChk = xx; }
        /// <summary>
        /// Sets the flag and the counter directly; passing false and 0 starts the timeout count
        /// again.
        /// </summary>
        public void Set_RcvTimeOut(bool xx, int cnt)
        { RcvTimeOut = xx; RcvTimeOutCnt = cnt; }

        // フラグの取得
        public bool Get_FileOpen()
        { return File_open; }
        public bool Get_Connect()
        { return Connect; }
        public bool Get_Running()
        { return Running; }
        public bool Get_Recording()
        { return Recording; }

        public string Get_Version()
        { return Version; }

        public Icon Get_appIcon()
        { return appIcon; }
        public string Get_appCompanyName()
        { return appCompanyName; }

        // アプリケーション名
        public static string Get_AppName()
        { return AppName; }
        public static string Get_Ver()
        { return Ver; }
        public static string Get_Co()
        { return Co; }
        public static string Get_Right()
        { return Right; }

        ///////////////////////////////////////////////////////////////////////////////////
        // フラグのクリア
        // flags  クリア対象のフラグ配列
        public static void Flags_Clear(bool[] flags)
        {
            // Clears every element in place; the caller's array is modified directly.
            int cnt = flags.Length;
            for (int i = 0; i < cnt; i++)
            {
                flags[i] = false;
            }
        }
        /// <summary>
        /// With "SV", only entries whose index cast to InfoDisp.RcvID is not a PV item are cleared,
        /// so array positions must line up with RcvID values. Any other string leaves the array
        /// unchanged.
        /// </summary>
        public static void Flags_Clear(bool[] flags, string ss)
        {
            if (ss.Equals("SV"))
            {
                int cnt = flags.Length;
                for (int i = 0; i < cnt; i++)
                {
                    if (InfoDisp.Is_Pv((InfoDisp.RcvID)i) == false)
                    {
                        flags[i] = false;
                    }
                }
            }
        }
        // 受信タイムアウトの取得+1
        public bool is_RcvTimeOut()
        {
            // Each call counts one missed receive. From a count of 0, the first and second calls
            // return false and the third returns true; the count then stays at 3, so every later
            // call also returns true until Set_RcvTimeOut resets it.
            RcvTimeOutCnt++;
            if (RcvTimeOutCnt >= RcvTimeOutCntrh)
            {
                RcvTimeOutCnt = RcvTimeOutCntrh;
                RcvTimeOut = true;
            }
            else
            {
                RcvTimeOut = false;
            }
            return RcvTimeOut;
        }

        // ステータス文字列取得
        public string Get_ConnectName()
        {
            // A timeout is reported before the connection state, so it shows even while Connect is
            // true.
            if (RcvTimeOut) { return "データを受信できません"; }
            if (Connect == false) { return "未接続"; }
            return "通信中"; 
        }
        public string Get_RunningName()
        {
            // Returns a single space rather than an empty string when the flag is off.
            if (Running == false) { return " "; }
            return "[運転中]";
        }
        public string Get_RecordingName()
        {
            if (Recording == false) { return " "; }
            return "[データ記録中]";
        }
    }
}
