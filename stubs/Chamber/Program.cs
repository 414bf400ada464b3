// 恒温恒湿器・インキュベーター (チャンバー) のスタンドイン。
// 本物の装置ファームウェアではなく、ESMon2018 をこの装置なしで動かすための簡単な代役。
// README の通信プロトコル (1行 CR 区切りの ASCII) に答える:
//   "T" 等の1文字 -> その文字 + 値 (F2 の項目は 1/100 単位の整数)
//   "T3000" 等    -> 設定値 (T O L E G) を変え、同じ行を返す
//   "RUN" / "STOP" -> 運転・停止し、同じ行を返す
//   "A"           -> "A" + アラームコード (なければ "A" のみ)
// 1秒毎に計測値が目標へ 1/10 ずつ近づく (運転中は設定値、停止中は室温 20.00℃ 50.00%RH 0)。
// 標準入力の1行でそのアラームコードを発生させ、空行で解除する。
// 使い方: mono Chamber.exe <シリアル線 (pty) のパス>
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace Chamber
{
    class Program
    {
        static readonly object sync = new object();
        static readonly Dictionary<char, double> val = new Dictionary<char, double>
        {
            { 'T', 2500 }, { 'O', 6000 }, { 'L', 10000 }, { 'E', 0 }, { 'G', 0 },
            { 'M', 2000 }, { 'U', 5000 }, { 'I', 0 }, { 'V', 0 }, { 'F', 0 }, { 'H', 0 },
        };
        static bool running;
        static string alarm = "";

        static void Main(string[] args)
        {
            FileStream input = new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            FileStream output = new FileStream(args[0], FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
            new Thread(Step) { IsBackground = true }.Start();
            new Thread(ReadAlarm) { IsBackground = true }.Start();
            Console.WriteLine("chamber on " + args[0]);

            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = input.ReadByte()) >= 0)
            {
                if (b != '\r')
                {
                    sb.Append((char)b);
                    continue;
                }
                string answer = Answer(sb.ToString().Trim());
                sb.Clear();
                if (answer != null)
                {
                    byte[] bytes = Encoding.ASCII.GetBytes(answer + "\r");
                    output.Write(bytes, 0, bytes.Length);
                    output.Flush();
                }
            }
        }

        static string Answer(string req)
        {
            lock (sync)
            {
                if (req == "RUN" || req == "STOP")
                {
                    running = (req == "RUN");
                    return req;
                }
                if (req == "A")
                {
                    return "A" + alarm;
                }
                if (req.Length == 1 && val.ContainsKey(req[0]))
                {
                    return req + Math.Round(val[req[0]]).ToString();
                }
                int v;
                if (req.Length > 1 && "TOLEG".IndexOf(req[0]) >= 0 && int.TryParse(req.Substring(1), out v))
                {
                    val[req[0]] = v;
                    return req;
                }
                return null;
            }
        }

        // 1秒毎に計測値を動かす
        static void Step()
        {
            while (true)
            {
                Thread.Sleep(1000);
                lock (sync)
                {
                    Approach('M', running ? val['T'] : 2000);
                    Approach('U', running ? val['O'] : 5000);
                    Approach('I', running ? val['L'] : 0);
                    Approach('V', running ? 150 : 0);
                    if (running)
                    {   // 積算: 照度 [lx] -> klx h, UV [1/100 mW/cm2] -> 1/100 mW/cm2 h
                        val['F'] += val['I'] / 1000 / 3600;
                        val['H'] += val['V'] / 3600;
                    }
                }
            }
        }

        static void Approach(char c, double target)
        {
            val[c] += (target - val[c]) / 10;
        }

        // 標準入力: アラームコード (空行で解除)
        static void ReadAlarm()
        {
            string ss;
            while ((ss = Console.ReadLine()) != null)
            {
                lock (sync)
                {
                    alarm = ss.Trim();
                }
                Console.WriteLine(alarm.Length > 0 ? "alarm " + alarm : "alarm cleared");
            }
        }
    }
}
