/*
 * Entry point: enables visual styles, sets GDI+ text rendering off by default and runs MainForm.
 * Any exception is shown in a message box.
 */
using System;
using System.Windows.Forms;

namespace ESMon2018
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // errCode counts the completed steps; for example, a trailing 2 means the failure
            // happened inside Application.Run.
            int errCode = 0;
            try
            {
                Application.EnableVisualStyles();
                errCode++;
                Application.SetCompatibleTextRenderingDefault(false);
                errCode++;
                Application.Run(new MainForm());
                errCode++;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + errCode.ToString());
            }
        }
    }
}
