/*
 * Writes two kinds of log: comma-separated data rows to a StreamWriter the caller supplies, and
 * timestamped event lines appended to a fixed history file in Shift_JIS. For data rows,
 * Write_Label writes the header once, then Added is called each tick and, every intr calls, passes
 * a computed timestamp to Add_File, which formats one value per parameter in the same column
 * order. runStartTime, addTime and intrCnt are the state shared by those calls, and
 * Set_runStartTime resets them for a new run. The event methods build a message and send it
 * through Write_History, taking alarm text from Get_AlarmMsg.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace ESMon2018
{
	class FileWriter
	{
		/// <summary>
		/// Relative path, so the history file is resolved against the process's current working
		/// directory.
		/// </summary>
		private const string fileName = "ESMonLog.txt";

		private const string UntenKaishi   = "運転開始";
		private const string UntenTeishi   = "運転停止";
		private const string AlarmKaijyo   = "アラーム解除";

		/// <summary>
		/// Sentinel that Get_AlarmMsg returns for an unknown code or model; Write_AlarmOccur
		/// compares against it to skip logging.
		/// </summary>
		private const string ssNon        = " ";

		/// <summary>
		/// Base time for data-row timestamps; each row is stamped this value plus addTime seconds.
		/// </summary>
		private DateTime  runStartTime;
		private int		  addTime;
		/// <summary>
		/// Number of Added calls since the last reset; decides which calls produce a row.
		/// </summary>
		private int       intrCnt;

		public FileWriter()
		{
            addTime = 0 ;
			runStartTime = DateTime.Now;
			intrCnt		 = 0;
		}

		/// <summary>
		/// Restarts the data-row clock from now, so the next run's timestamps do not continue from
		/// the previous run.
		/// </summary>
		public void Set_runStartTime()
		{
			addTime      = 0;
			runStartTime = DateTime.Now;
			intrCnt      = 0;
		}

		/// <summary>
		/// Header row: a date-time column, then one column per parameter name, in the order
		/// InfoDisp gives for this model; a null logger writes nothing.
		/// </summary>
		public void Write_Label( StreamWriter logger, CommForm.ModelType type )
		{
			if (logger == null){ return; }
			string buff = "年月日 時刻" ;

			InfoDisp.RcvID rcv;
			int cnt = InfoDisp.Get_RcvPrmCnt(type);
			for (int ii=0; ii<cnt ;ii++)
			{
				rcv = InfoDisp.Get_PrmID(type, ii);
				// RcvIDNum ends the list early; Add_File stops at the same point, so header and
				// data columns stay aligned.
				if (rcv == InfoDisp.RcvID.RcvIDNum){ break; }
				buff += ",";
				buff += InfoDisp.prmRcv[(int)rcv].ss;
			}

			buff += "\r\n";
			logger.Write(buff);
		}


		/// <summary>
		/// Appends to the timestamp ss one field per parameter, indexed into val and ena by RcvID;
		/// a disabled parameter still gets an empty field so later columns keep their position.
		/// </summary>
		private void Add_File(string ss, StreamWriter logger, CommForm.ModelType type, int[] val, bool[] ena )
		{
			if (logger == null){ return; }

			InfoDisp.RcvID rcv;
			int    dat;
			string ff;
			float  fl ;
			int cnt = InfoDisp.Get_RcvPrmCnt(type);
			for (int ii=0; ii<cnt; ii++)
			{
				rcv = InfoDisp.Get_PrmID(type, ii);
				if (rcv == InfoDisp.RcvID.RcvIDNum){ break; }

				if (ena[(int)rcv])
				{
					dat  = val[(int)rcv];
					ff   = InfoDisp.prmRcv[(int)rcv].frm;
					// An "F2" format means the raw integer is hundredths: dat 2534 becomes 25.34
					// and prints "25.34"; any other format prints the integer unscaled.
					fl   = (ff.Equals("F2")) ? dat/100.0f : dat;
					ss  += ", ";
					ss  += fl.ToString(ff);
				}
				else
				{
					ss  += ",  ";
				}
			}

			ss += "\r\n";

			logger.Write(ss);
		}

		/// <summary>
		/// Writes a row only when intrCnt is a multiple of intr. With intr 5, calls 0, 5 and 10
		/// write, and addTime becomes 5, 10 and 15, so the first row is stamped start + 5 s. The
		/// time comes from the call count, not the clock.
		/// </summary>
		public void Added(int intr, StreamWriter logger, CommForm.ModelType type, int[] val, bool[] ena )
		{
			if ((intrCnt % intr) == 0)
			{
				addTime += intr;
				string ss = runStartTime.AddSeconds(addTime).ToString();
				Add_File(ss, logger, type, val, ena);
			}
			intrCnt++;
		}

		/// <summary>
		/// Opens the file for each entry, appending if it exists and creating it otherwise, and
		/// writes the current time, a space and str. Any exception is shown in a message box rather
		/// than passed to the caller.
		/// </summary>
		public void Write_History(string str)
		{
			try
			{
				bool    exists = File.Exists(fileName);
				Encoding enc = Encoding.GetEncoding("shift_jis");
				StreamWriter logger = new StreamWriter(fileName, exists, enc);

				string buff  = DateTime.Now.ToString();
				buff += " " ;
                buff += str ;
				buff += "\r\n";
				logger.Write(buff);
				logger.Close();
			}
			catch(Exception ee)
			{
				MessageBox.Show(ee.Message);
            }
		}

		public void Write_RunningStart()
		{
			Write_History(UntenKaishi);
		}

		public void Write_RunningStop()
		{
			Write_History(UntenTeishi);
		}

		/// <summary>
		/// Logs a setpoint change as label, value and bracketed unit; the value uses the display
		/// format of the received parameter that the setpoint's CId points to.
		/// </summary>
		public void Write_ChangeSV( int sid, float d)
		{
			int       cid = InfoDisp.svPrms[sid].CId;
			string    ss  = InfoDisp.svPrms[sid].ss;
			string    frm = InfoDisp.prmRcv[cid].frm;

			ss += " ";
			ss += d.ToString(frm);
			ss += "  [" ;
			ss += InfoDisp.svPrms[sid].ssUnit;
			ss += "]";

			Write_History(ss);
		}


        // ESMon2018 V1.1 -- FLI2000 湿度調節データ単位表示修正
		public void Write_ChangeSV( CommForm.ModelType mdl, int sid, float d )
		{
			int       cid = InfoDisp.svPrms[sid].CId;
			string    ss  = InfoDisp.svPrms[sid].ss;
			string    frm = InfoDisp.prmRcv[cid].frm;

			ss += " ";
			ss += d.ToString(frm);
			ss += "  [" ;
            // Only for the Lx setpoint on the two model types checked, the unit is written as
            // "Level" instead of the unit stored in svPrms.
            if( sid == (int)InfoDisp.Sid.Lx )
            {
                if( mdl == CommForm.ModelType.FLI2000A || mdl == CommForm.ModelType.FLI2000H )
                {
                    ss +=  "Level";
                }
                else
                {
                    ss +=  InfoDisp.svPrms[sid].ssUnit;
                }
            }
            else
            {
                ss +=  InfoDisp.svPrms[sid].ssUnit;
            }
			ss += "]";

			Write_History(ss);
		}


		/// <summary>
		/// A code that has no text for this model yields ssNon, and then nothing is logged;
		/// otherwise the line is the text followed by the code in brackets.
		/// </summary>
		public void Write_AlarmOccur(CommForm.ModelType md, string alm )
		{
			string ss = Get_AlarmMsg(md, alm) ;

			if (!(ss.Equals(ssNon)))
			{
				ss  += " [ ";
				ss  += alm ;
				ss  += " ] ";

				Write_History(ss);
			}
		}

		/// <summary>
		/// The message is taken as given, with no table lookup, so it is logged even for codes
		/// Get_AlarmMsg does not know.
		/// </summary>
		public void Write_AlarmOccur(CommForm.ModelType md, string msg, string alm )
		{
			string ss = msg ;
			ss  += " [ ";
			ss  += alm ;
			ss  += " ] ";

			Write_History(ss);
		}


		public void Write_AlarmClr()
		{
			Write_History(AlarmKaijyo);
		}


		/// <summary>
		/// Same layout as the alarm-occurrence line, with the alarm-clear text put in front of the
		/// message.
		/// </summary>
		public void Write_AlarmClr( CommForm.ModelType md,  string msg, string alm)
		{
			string ss = "アラーム解除 " + msg ;
			ss  += " [ ";
			ss  += alm ;
			ss  += " ] ";

			Write_History(ss);
		}


		//------------------------------------------------[FileWriter]
		// 異常メッセージ取得
		//------------------------------------------------[FileWriter]

		public static string Get_AlarmMsg( CommForm.ModelType md, string ss )
		{
			// Each branch is one model group. Codes are matched exactly and with case, and the
			// same code can give different text per group, such as COL. An unknown model or code
			// gives ssNon.
			if( md == CommForm.ModelType.KCL2000AW )
			{
				if( ss.Equals("TH"  )) return "庫内過昇";
				if( ss.Equals("TH1" )) return "加湿ヒータ上過昇";
				if( ss.Equals("TH2" )) return "加湿ヒータ下過昇";
				if( ss.Equals("OLR" )) return "冷凍機過負荷運転";
				if( ss.Equals("SSR" )) return "温調ヒータ用SSR不良";
				if( ss.Equals("HSSR")) return "加熱ヒータ上・下用SSR不良";
				if( ss.Equals("HTR" )) return "温調ヒータ断線";
				if( ss.Equals("HHTR")) return "加湿ヒータ上・下断線";
				if( ss.Equals("SNS1")) return "乾球温度センサー不良";
				if( ss.Equals("SNS2")) return "湿球温度センサー不良";
				if( ss.Equals("TANK")) return "給水タンク水位低下";
				if( ss.Equals("TKSN")) return "給水タンクレベルセンサー異常";
				if( ss.Equals("FLW" )) return "給水異常";
				if( ss.Equals("DTK" )) return "ドレインタンク満水";
				if( ss.Equals("HU2" )) return "湿度上限不良";
				if( ss.Equals("OVR" )) return "オーバーヒート";
				if( ss.Equals("OVC" )) return "オーバークール";
				if( ss.Equals("OFF" )) return "停電";
				if( ss.Equals("HU1" )) return "湿度制御不良";
				if( ss.Equals("COL" )) return "冷却不良";
				if( ss.Equals("PRG" )) return "温度勾配不良";
				if( ss.Equals("DOOR")) return "ドアオープン";
				if( ss.Equals("HP"  )) return "冷凍機高圧圧力異常";

				return ssNon ;
			}
			else if( md == CommForm.ModelType.FLI2000A || md == CommForm.ModelType.FLI2000H || 
				     md == CommForm.ModelType.FLI2000T || md == CommForm.ModelType.FLI2000HT )
			{
				if( ss.Equals("TH"  )) return "庫内過昇";
                if( ss.Equals("TL")) return "庫内過冷";
                if (ss.Equals("OLR")) return "冷凍機過負荷運転";
                if (ss.Equals("SSR")) return "温調ヒータ用SSR不良";
                if (ss.Equals("HTR")) return "温調ヒータ断線";
                if (ss.Equals("SNS1")) return "温度センサ不良";
				if( ss.Equals("OVR" )) return "オーバーヒート";
				if( ss.Equals("OVC" )) return "オーバークール";
				if( ss.Equals("OFF" )) return "停電";
				if( ss.Equals("HUM" )) return "湿度制御不能";
				if( ss.Equals("COL" )) return "冷却不良";
				if( ss.Equals("PRG" )) return "温度勾配不良";
				if( ss.Equals("HP"  )) return "冷凍機高圧圧力異常";
				if( ss.Equals("LIGH")) return "照度制御不良";
				if( ss.Equals("SNS2")) return "湿度センサ不良";
				if( ss.Equals("EMP" )) return "加湿器渇水";
				if( ss.Equals("WAT" )) return "加湿器水質劣化";

				return ssNon ;
			}
			else if( md == CommForm.ModelType.LST2000 )
			{
				if( ss.Equals("TH"  )) return "庫内過昇";
				if( ss.Equals("TL"  )) return "庫内過冷";
				if( ss.Equals("OLR" )) return "冷凍機過負荷運転";
				if( ss.Equals("SSR" )) return "温調ヒータ用SSR不良";
				if( ss.Equals("HTR" )) return "温調ヒータ断線";
				if( ss.Equals("SNS1")) return "温度センサ不良";
				if( ss.Equals("OVR" )) return "オーバーヒート";
				if( ss.Equals("OVC" )) return "オーバークール";
				if( ss.Equals("OFF" )) return "停電";
				if( ss.Equals("HUM" )) return "湿度制御不能";
				if( ss.Equals("COL" )) return "冷却不良";
				if( ss.Equals("PRG" )) return "温度勾配不良";
				if( ss.Equals("HP"  )) return "冷凍機高圧圧力異常";
				if( ss.Equals("LIGH1")) return "照度制御不良";
				if( ss.Equals("LIGH2")) return "近紫外線センサ不良";
				if( ss.Equals("SNS2")) return "湿度センサ不良";
				if( ss.Equals("EMP" )) return "加湿器水位低下";
				if( ss.Equals("WAT" )) return "加湿器水質劣化";
				if( ss.Equals("OLH" )) return "加湿器負荷";

				return ssNon ;
			}
			else if( md == CommForm.ModelType.NCB_NTB_PCC )
			{
				if( ss.Equals("LVL"  )) return "水位低下";
				if( ss.Equals("SNSR" )) return "温度センサ不良";
				if( ss.Equals("HTR" )) return "ヒータ断線";
				if( ss.Equals("SSR" )) return "無接点リレー不良";
				if( ss.Equals("OVR"  )) return "オーバーヒート";
				if( ss.Equals("OFF" )) return "停電";
				if( ss.Equals("PRG" )) return "勾配制御不良";
				if( ss.Equals("COL" )) return "冷凍機不良";

				return ssNon ;
			}
			else
			{
				return ssNon ;
			}

		}

		/// <summary>
		/// Lets callers compare a Get_AlarmMsg result against the sentinel.
		/// </summary>
		public static string Get_ssNon()
		{
			return ssNon ;
		}
	}
}
