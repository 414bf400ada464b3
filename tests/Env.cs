/*
 * Test helpers that give each test a fresh temporary working folder with an optional ESMon.INI,
 * then build and show MainForm. SerialLine starts socat to create a linked pty pair: the program
 * opens one end as its port, while the test reads and writes the other end. A background thread
 * collects everything the program sends. Keyboard helpers feed window messages to protected
 * methods through reflection. Test parallelization is turned off because the current directory and
 * the list of open forms are shared by the whole process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ESMon2018.Tests
{
    // テスト用: 新しい作業フォルダで MainForm を開く
    static class Env
    {
        public static MainForm Open(string ini = null)
        {
            // 前のテストが失敗して残したフォームを閉じる
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) { f.Close(); }
            // A unique folder per test keeps settings and data files from one test out of the
            // next.
            string dir = Path.Combine(Path.GetTempPath(), "esmon-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            if (ini != null)
            {
                // The INI is written as Shift_JIS with platform line endings before the form is
                // built, because the constructor reads the settings.
                File.WriteAllText("ESMon.INI", ini.Replace("\n", Environment.NewLine), Encoding.GetEncoding("Shift_JIS"));
            }
            MainForm form = new MainForm();
            form.Show();
            // Lets the events raised by Show run before the test acts on the form.
            Application.DoEvents();
            return form;
        }

        // KCL-2000A/W を line につないで通信開始
        public static MainForm Connect(SerialLine line)
        {
            // The INI names the pty end as the port, and the unit is chosen before the start
            // button is clicked.
            MainForm form = Open(line.Ini("KCL-2000A/W"));
            form.myBtn[0].PerformClick();   // 通信開始
            return form;
        }

        public static string Text(string file)
        {
            // Reads data files with the same Shift_JIS encoding that Open_File writes.
            return File.ReadAllText(file, Encoding.GetEncoding("Shift_JIS"));
        }

        // キーボードからのショートカットキー
        public static void Press(Form form, Keys keys)
        {
            Message msg = Message.Create(form.Handle, 0x100, (IntPtr)keys, IntPtr.Zero);   // WM_KEYDOWN
            // ProcessCmdKey is protected, so it is called through reflection; this runs menu
            // shortcuts without real keyboard focus.
            typeof(Form).GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(form, new object[] { msg, keys });
        }

        // キーボードから文字を入力
        public static void Type(Control control, string text)
        {
            foreach (char c in text)
            {
                Message msg = Message.Create(control.Handle, 0x102, (IntPtr)c, IntPtr.Zero);    // WM_CHAR
                // WndProc takes its Message by ref, so it is looked up by that exact signature.
                control.GetType().GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new[] { typeof(Message).MakeByRefType() }, null)
                    .Invoke(control, new object[] { msg });
            }
        }

        // モーダルなフォームが開いたら action を呼ぶ
        public static void WhenOpen<T>(Action<T> action) where T : Form
        {
            // Must be called before the action that opens the modal form, because that action
            // blocks; the timer keeps ticking inside the modal loop, checks every 100 ms, and
            // stops at the first match.
            System.Windows.Forms.Timer tm = new System.Windows.Forms.Timer { Interval = 100 };
            tm.Tick += (s, e) =>
            {
                // The first open form of type T other than the main window.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => !(f is MainForm));
                if (form != null)
                {
                    tm.Stop();
                    action(form);
                }
            };
            tm.Start();
        }
    }

    // socat でつないだ仮想シリアル線。Port がプログラム側、Write/Read が装置側。
    class SerialLine : IDisposable
    {
        public readonly string Port;
        private readonly Process socat;
        private readonly FileStream output;
        private readonly StringBuilder received = new StringBuilder();

        public SerialLine()
        {
            string dir = Path.Combine(Path.GetTempPath(), "esmon-line-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The program side of the line is a link created by socat.
            Port = dir + "/ttyUSB0";
            string far = dir + "/far";
            // Raw mode with echo off passes bytes through unchanged and sends nothing back.
            socat = Process.Start(new ProcessStartInfo("socat",
                "pty,raw,echo=0,link=" + Port + " pty,raw,echo=0,link=" + far) { UseShellExecute = false });
            // Waits up to about 5 seconds for socat to create the far end.
            for (int i = 0; i < 50 && !File.Exists(far); i++) { Thread.Sleep(100); }
            FileStream input = new FileStream(far, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            output = new FileStream(far, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
            // Runs until the stream ends, so requests pile up in received until Read takes them.
            new Thread(() =>
            {
                int b;
                while ((b = input.ReadByte()) >= 0)
                {
                    lock (received) { received.Append((char)b); }
                }
            }) { IsBackground = true }.Start();
        }

        public string Ini(string unit)
        {
            return "[CommForm]\nPort=" + Port + "\nUnit=" + unit + "\n";
        }

        // 装置からの応答 (行は CR 区切り)
        public void Write(string lines)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(lines);
            output.Write(bytes, 0, bytes.Length);
            output.Flush();
            // Gives the bytes time to reach the program's side before the test's next Tm_Tick
            // checks BytesToRead.
            Thread.Sleep(300);
        }

        // last が届くまで待ち、受信した要求をすべて返す
        public string Read(string last)
        {
            // Waits up to about 5 seconds for last, plus a short pause; it then returns and clears
            // everything, so each Read shows only the requests sent since the previous one.
            for (int i = 0; i < 50 && !Received().Contains(last); i++) { Thread.Sleep(100); }
            Thread.Sleep(100);
            lock (received)
            {
                string ss = received.ToString();
                received.Clear();
                return ss;
            }
        }

        private string Received()
        {
            lock (received) { return received.ToString(); }
        }

        public void Dispose()
        {
            // Ending socat removes the pty pair; the temporary folder is left in place.
            socat.Kill();
        }
    }
}
