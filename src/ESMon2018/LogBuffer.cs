/*
 * Records one sample per AddVal call in parallel lists: a run flag, a connection flag, and a value
 * and a flag for each of InfoDisp.GrapLineCnt graph lines. Alongside the lists it keeps counters
 * that Get_RunTime and Get_PassTime format as dd/hh/mm/ss, treating each sample as one second.
 */
using System.Collections.Generic;

namespace ESMon2018
{
    class LogBuffer
    {
        public static string RunTime = "運転時間 ";
        public static string PassTime = "経過時間 ";
        /// <summary>
        /// cnt counts every sample and runCnt counts samples taken while running. runCntKeep is the
        /// value runCnt had at the last sample that was both running and connected.
        /// </summary>
        int cnt;
        int runCnt ;
        int runCntKeep;
        public List<bool> ctrlBuff;
        public List<bool> commBuff;
        public List<int>[] valBuff;
        public List<bool>[] flgBuff;

	    public LogBuffer()
        {
            cnt = 0;
            runCnt = 0;
            runCntKeep = runCnt;
            ctrlBuff = new List<bool>();
            commBuff = new List<bool>();
            valBuff = new List<int>[InfoDisp.GrapLineCnt];
            flgBuff = new List<bool>[InfoDisp.GrapLineCnt];
            for (int i = 0; i < InfoDisp.GrapLineCnt; i++)
            {
                valBuff[i] = new List<int>();
                flgBuff[i] = new List<bool>();
            }
        }
        /// <summary>
        /// val and flag must each hold at least GrapLineCnt entries. Index i of every list refers
        /// to the same sample, so the lists all keep length cnt.
        /// </summary>
        public void AddVal(bool run, bool cnnct, int[] val, bool[] flag)
        {
            ctrlBuff.Add(run);
            commBuff.Add(cnnct);
            for (int i = 0; i < InfoDisp.GrapLineCnt; i++)
            {
                valBuff[i].Add(val[i]);
                flgBuff[i].Add(flag[i]);
            }
            cnt++;
            if (run)
            {
                runCnt++;
                if (cnnct)
                {
                    runCntKeep = runCnt;
                }
            }
        }
        /// <summary>
        /// Index i is a sample number and id selects the line by its integer value. Any i at or
        /// past the sample count gives false instead of reading out of range.
        /// </summary>
        public bool Is_Enable(InfoDisp.RcvID id, int i)
        {
            if (i >= Get_cnt())
            {
                return false;
            }
            else
            {
                return (flgBuff[(int)id][i]);
            }
        }
        public int Get_cnt() { return cnt; }
        public int Get_runCnt() { return runCnt; }
        public int Get_runCntKeep() { return runCntKeep; }
        public string Get_RunTime() 
        { 
            return (RunTime + Get_ddhhmmss(runCntKeep)); 
        }
        public string Get_PassTime() 
        {
            return (PassTime + Get_ddhhmmss(cnt));
        }
        /// <summary>
        /// Splits a count of seconds by 86400, then 3600, then 60. For example, 90061 gives 1 day,
        /// remainder 3661, giving 1 hour, remainder 61, giving 1 minute and 1 second, which is
        /// formatted as "01/01/01/01".
        /// </summary>
        public string Get_ddhhmmss(int cnt)
        {
            int d4 = 24 * 60 * 60;
            int h4 = 60 * 60;
            int m4 = 60;

            int cntd = cnt / d4;
            int l1 = (cnt % d4);
            int cnth = l1 / h4;
            int l2 = l1 % h4;
            int cntm = l2 / m4;
            int cnts = l2 % m4;

            string d = string.Format("{0:D2}", cntd);
            string h = string.Format("{0:D2}", cnth);
            string m = string.Format("{0:D2}", cntm);
            string s = string.Format("{0:D2}", cnts);

            string tm = d + "/" + h + "/" + m + "/" + s;
            return tm;
        }

    }

}
