/*
 * Abstract base that holds a screen position (Left, Top) and reads typed values out of a text
 * buffer. Each reader finds the section marker frm_ss, then the first key comp after it, then the
 * next newline, and converts the text between key and newline. If any marker is missing or the
 * text does not parse, the reader returns initDat. Get_pGen does the same job as the three typed
 * readers, choosing the conversion by T.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace ESMon2018
{
	abstract class FormInfo1
	{
		protected  int   Left ;
		protected  int   Top;
		/// <summary>
		/// Lines must end with Environment.NewLine; on Windows a buffer with bare "\n" endings has
		/// no line end found, so the default is returned.
		/// </summary>
		private    string ss_NewLine = Environment.NewLine;

		//--------------------------------------[FormInfo1]
		// コンストラクタ
		//--------------------------------------[FormInfo1]
		public FormInfo1()
		{
		}


		//-----------------------[FormInfo1]
		// public変数へのアクセス
		//-----------------------[FormInfo1]
		public void   Set_Left( int xx )
		{
			this.Left = xx ;
		}
		public void   Set_Top( int xx )
		{
			this.Top = xx ;
		}


		public int   Get_Left()
		{
			return this.Left ;
		}
		public int   Get_Top()
		{
			return this.Top ;
		}
		//--------------------[FormInfo1]


		
		//------------------------------------------------[FormInfo1]
		// get int  _Integer_
		//------------------------------------------------[FormInfo1]
		public int  Get_pVal(string buff, string frm_ss, string comp, int initDat)
		{
			int pos0, pos1, pos2, len ;

			// Example: buff "[Win]\r\nLeft=120\r\n", frm_ss "[Win]", comp "Left=": pos1 is 7, the
			// value starts at 12, the newline is at 15, so the text is "120" and the result is
			// 120.
			pos0  = buff.IndexOf(frm_ss);
			if (pos0 < 0){ return initDat ; }

			// The key is searched anywhere after the marker, so if the section lacks it a match in
			// a later section is returned.
			pos1  = buff.IndexOf(comp, pos0+1);
			if (pos1 < 0){ return initDat ; }

			pos2  = buff.IndexOf(ss_NewLine, pos1+1);
			if (pos2 < 0){ return initDat ; }

			pos0  = pos1+comp.Length ;
			len   = pos2-pos0 ;

			int wk; 
			// Text such as "12a" fails to parse and gives initDat.
			if(int.TryParse(buff.Substring(pos0, len), out wk))
			{
				return wk ;
			}

			return initDat ;
		}


		//------------------------------------------------[FormInfo1]
		// get float  _RealNumber_
		//------------------------------------------------[FormInfo1]
		public float  Get_pReal(string buff, string frm_ss, string comp, float initDat)
		{
			int pos0, pos1, pos2, len ;

			pos0  = buff.IndexOf(frm_ss);
			if (pos0 < 0){ return initDat ; }

			pos1  = buff.IndexOf(comp, pos0+1);
			if (pos1 < 0){ return initDat ; }

			pos2  = buff.IndexOf(ss_NewLine, pos1+1);
			if (pos2 < 0){ return initDat ; }

			pos0  = pos1+comp.Length ;
			len   = pos2-pos0 ;

			float wk; 
			if(float.TryParse(buff.Substring(pos0, len), out wk))
			{
				return wk ;
			}

			return initDat ;
		}


		//------------------------------------------------[FormInfo1]
		// get string _String_
		//------------------------------------------------[FormInfo1]
		public string  Get_pStr(string buff, string frm_ss, string comp, string initDat)
		{
			int pos0, pos1, pos2, len ;

			pos0  = buff.IndexOf(frm_ss);
			if (pos0 < 0){ return initDat ; }

			pos1  = buff.IndexOf(comp, pos0+1);
			if (pos1 < 0){ return initDat ; }

			pos2  = buff.IndexOf(ss_NewLine, pos1+1);
			if (pos2 < 0){ return initDat ; }

			pos0  = pos1+comp.Length ;
			len   = pos2-pos0 ;

			// Returns the text unparsed and untrimmed; it is empty when the newline follows the
			// key at once.
			return buff.Substring(pos0, len);
		}


		//------------------------------------------------[FormInfo1]
		// get Generics
		//------------------------------------------------[FormInfo1]
		public T  Get_pGen<T>(string buff, string frm_ss, string comp, T initDat)
		{
			int pos0, pos1, pos2, len ;

			pos0  = buff.IndexOf(frm_ss);
			if (pos0 < 0){ return initDat ; }

			pos1  = buff.IndexOf(comp, pos0+1);
			if (pos1 < 0){ return initDat ; }

			pos2  = buff.IndexOf(ss_NewLine, pos1+1);
			if (pos2 < 0){ return initDat ; }

			pos0  = pos1+comp.Length ;
			len   = pos2-pos0 ;

			var  typ = typeof(T);
			string str = buff.Substring(pos0, len);

			// String is returned as is and Single is parsed as float; every other T goes through
			// int parsing and a cast through object.
			if( typ == typeof(System.String) )
			{
				object result = str ;
				return (T)result;
			}
			else if( typ == typeof(System.Single) )
			{
				float flt;
				if(float.TryParse(str, out flt))
				{
				    return (T)(object)flt;
				}
				return initDat ;
			}
			else
			{
				int num;
				if(int.TryParse(str, out num))
				{
				    return (T)(object)num;
				}
				return initDat ;
			}
		}

	}
}
