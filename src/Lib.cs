/*
 * Gathers helpers for a WPF data-entry program: next-number allocation for several tables, parsing
 * and formatting of clock and duration strings, period-boundary date arithmetic, record lookups,
 * and writes to the error-list and config tables. Time values travel as strings such as "HH:MM",
 * where hours may pass 23 to mean the next day, or as "d.HH:MM" with a one-digit day count before
 * the dot. Most calculators parse these into minutes or TimeSpan values and format the result
 * back, returning an empty string when there is nothing to show. Database methods open a Context
 * in the shared field ent, run LINQ queries, copy results into fixed-size string arrays and
 * dispose the Context before returning. InsertErrorlist calls LookupConfig and NextErrorlistno
 * before its own insert, which is why it writes through the separate field ent2.
 */
using ClosedXML.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using static System.DateTime;
namespace Adoms
{
    /// <summary>
    /// The list fields are scratch slots filled by whichever method is running. ErrorlistN and
    /// ConfigN are created once per Lib and refilled by each insert.
    /// </summary>
    public class Lib
    {
        /// <summary>
        /// Database methods assign a new Context to ent and dispose it before returning, so a
        /// nested call replaces it. ent2 lets InsertErrorlist keep its insert Context open while
        /// the helpers it calls reuse ent.
        /// </summary>
        private Context ent, ent2;
        /// <summary>
        /// One Errorlist instance per Lib. InsertErrorlist overwrites its properties and adds it on
        /// every call, so after a second call it holds the second row's values.
        /// </summary>
        private Errorlist ErrorlistN { get; set; } = new Errorlist();
        /// <summary>
        /// Each list holds the result of the most recent query that assigned it.
        /// </summary>
        private List<Config> Configs { get; set; }
        /// <summary>
        /// Like ErrorlistN, this is one Config instance refilled by every InsertConfig call.
        /// Properties that InsertConfig doesn't set keep whatever Config's constructor gave them.
        /// </summary>
        private Config ConfigN { get; set; } = new Config();
        private List<Errorlist> Errorlists { get; set; }
        private List<Kinmu> Kinmus { get; set; }
        private List<Kinmugoukei> Kinmugoukeis { get; set; }
        private List<Soshiki> Soshikis { get; set; }
        private List<Vuntensya> Vuntensyas { get; set; }
        private List<Untensya> Untensyas { get; set; }
        private List<Unkou> Unkous { get; set; } 
        private List<Unkoukei> Unkoukeis { get; set; } 
        private List<Vunkoukei> Vunkoukeis { get; set; } 
        //----------------------------------
        //新規該当番号取得
        //----------------------------------
        public int NextKno()
        {
            // Returns one more than the highest kno in Kinmu, or 1 for an empty table.
            // OrderByDescending with Take(1) fetches at most one row, so the loop body runs zero
            // or one time. Example: a highest kno of 41 gives 42. A highest value of 0 or below is
            // treated as 1 and gives 2.
            int ino = 1;
            ent = new Context();
            // Only the top row is materialised; the sort and limit are part of the query rather
            // than applied to the whole table in memory.
            Kinmus = ent.Kinmu.OrderByDescending(t => t.kno).Take(1).ToList();
            foreach (var Col in Kinmus)
            {
                if (Col.kno < 1) { ino = 1; } else { ino = Col.kno; }
                ino += 1;
            }
            ent.Dispose();
            return ino;
        }
        public int NextKgno()
        {
            // Same scheme as NextKno over Kinmugoukei.kgno: the highest value plus one, 1 on an
            // empty table, and 2 when the highest value is below 1.
            int ino = 1;
            ent = new Context();
            Kinmugoukeis = ent.Kinmugoukei.OrderByDescending(t => t.kgno).Take(1).ToList();
            foreach (var Col in Kinmugoukeis)
            {
                if (Col.kgno < 1) { ino = 1; } else { ino = Col.kgno; }
                ino += 1;
            }
            ent.Dispose();
            return ino;
        }
        public int NextSono()
        {
            // Same scheme over Soshiki.sono; for example, a highest sono of 7 returns 8.
            int ino = 1;
            ent = new Context();
            Soshikis = ent.Soshiki.OrderByDescending(t => t.sono).Take(1).ToList();
            foreach (var Col in Soshikis)
            {
                if (Col.sono < 1) { ino = 1; } else { ino = Col.sono; }
                ino += 1;
            }
            ent.Dispose();
            return ino;
        }
        public int NextUno()
        {
            // Same scheme over Untensya.Uno, which can be null. A null or sub-1 top value is
            // treated as 1, so the result is 2. An empty table gives 1.
            int ino = 1;
            int utmp = 0;
            ent = new Context();
            Untensyas = ent.Untensya.OrderByDescending(t => t.Uno).Take(1).ToList();
            foreach (var Col in Untensyas)
            {
                // The value is converted through its text form before the range check, and a null
                // top value is treated like 0.
                if (Col.Uno == null) { utmp = 0; } else { utmp= int.Parse(Col.Uno.ToString()); }
                if (utmp < 1) { ino = 1; } else { ino = utmp; }
                ino += 1;
            }
            ent.Dispose();
            return ino;
        }
        public int NextUnkouno()
        {
            // Same scheme over Unkou.Unkouno, with the same handling of null.
            int ino = 1;
            int utmp = 0;
            ent = new Context();
            Unkous = ent.Unkou.OrderByDescending(t => t.Unkouno).Take(1).ToList();
            foreach (var Col in Unkous)
            {
                if (Col.Unkouno == null) { utmp = 0; } else { utmp = int.Parse(Col.Unkouno.ToString()); }
                if (utmp < 1) { ino = 1; } else { ino = utmp; }
                ino += 1;
            }
            ent.Dispose();
            return ino;
        }
        public int NextUnkoukeino()
        {
            // Same scheme over Unkoukei.ukeino, with the same handling of null.
            int ino = 1;
            int utmp = 0;
            ent = new Context();
            Unkoukeis = ent.Unkoukei.OrderByDescending(t => t.ukeino).Take(1).ToList();
            foreach (var Col in Unkoukeis)
            {
                if (Col.ukeino == null) { utmp = 0; } else { utmp = int.Parse(Col.ukeino.ToString()); }
                if (utmp < 1) { ino = 1; } else { ino = utmp; }
                ino += 1;
            }
            ent.Dispose();
            return ino;
        }
        public int NextErrorlistno()
        {
            // Same scheme over Errorlist.erlistno. InsertErrorlist calls this to number each new
            // error row.
            int ino = 1;
            int utmp = 0;
            ent = new Context();
            Errorlists = ent.Errorlist.OrderByDescending(t => t.erlistno).Take(1).ToList();
            foreach (var Col in Errorlists)
            {
                if (Col.erlistno == null) { utmp = 0; } else { utmp = int.Parse(Col.erlistno.ToString()); }
                if (utmp < 1) { ino = 1; } else { ino = utmp; }
                ino += 1;
            }
            ent.Dispose();
            return ino;
        }
        //-------------------------------------
        //数値、HH:MM、日付
        //-------------------------------------
        public string SetNumStr(string strIn)
        {
            string strOut;
            // Returns the input unchanged when it consists only of ASCII digits, and "" for null,
            // empty or anything else. For example, "0123" stays "0123", while "12a", "-5" and
            // "1.5" all give "". No trimming or conversion takes place.
            strOut = ""; if (strIn == null) { return ""; }
            try
            {
                if (strIn != null && strIn != "")
                {
                    // The pattern also matches an empty string, but empty input never reaches this
                    // test and falls through to the "" result.
                    if (System.Text.RegularExpressions.Regex.IsMatch(strIn, "^[0-9]*$") == false) { return strOut; }
                    else
                    {
                        return strIn;
                    }
                }
            }
            catch
            {
                MessageBox.Show("Input Error!");
            }
            return strOut;
        }
        public string SetHHMM(string strIn, int intMaxH = 0, int intZeroNO = 0)
        {
            // Normalises a typed time to "HH:MM", or to "d.HH:MM" when a day-count prefix is
            // present. Accepted shapes are "H:MM" split at the colon, three or more digits where
            // the last two are minutes, and one or two digits taken as minutes only. Examples:
            // "930" gives "09:30"; "75" is 75 minutes, which carries to "01:15"; with a nonzero
            // intMaxH, "1.0530" gives "1.05:30". Text with characters other than digits, ':' and
            // '.' returns "".
            string strOut;
            int intHH ;
            int intMI ;
            int intHHdiv ;
            int iSign;
            strOut = "";
            intHH = 0;intMI = 0; intHHdiv = 0;iSign = 0;
            if (strIn == null) { return ""; }
            try
            {
                // intMaxH acts only as a switch here. A value of 0 rejects any input containing
                // '.', and any other value allows the day prefix.
                if (intMaxH == 0 && strIn.Contains(".")) { return strOut; }
                if (strIn != null && strIn != "")
                {
                    if (System.Text.RegularExpressions.Regex.IsMatch(strIn, "^[.:0-9]*$") == false) { return strOut; }
                    if (strIn.Contains("."))
                    {
                        // The day count is read from before the first dot, and the remainder is
                        // taken from index 2 onward, that is, after a one-digit count and its dot.
                        // For example, "2.2210" yields a count of 2 and the text "2210".
                        iSign = int.Parse(strIn.ToString().Split(".")[0].ToString());
                        strIn = strIn.Substring(2, strIn.Length - 2);
                    }
                    if (strIn.Contains(":"))
                    {
                        // Only the first two colon-separated parts are read, so "9:05" gives 9
                        // hours and 5 minutes. An empty part, as in ":30", fails int.Parse and
                        // ends in the catch.
                        string[] strTemp = strIn.ToString().Split(":");
                        intHH = int.Parse(strTemp[0].ToString());
                        intMI = int.Parse(strTemp[1].ToString());
                    }
                    else
                    {
                        // The last two digits are minutes and everything before them is hours.
                        // "1230" is 12:30, and "12345" is 123 hours 45 minutes before the carry
                        // and wrap below.
                        if (strIn.Length >= 3)
                        {
                            intMI = int.Parse(strIn.ToString().Substring(strIn.Length - 2, 2));
                            intHH = int.Parse(strIn.ToString().Substring(0, strIn.Length - 2));
                        }
                        else
                        {
                            intMI = int.Parse(strIn.ToString());
                            intHH = 0;
                        }
                    }
                    // Minutes of 60 or more are carried into hours; for example, 9 hours 75
                    // minutes becomes 10 hours 15 minutes.
                    if (intMI >= 60)
                    {
                        intHHdiv = intMI / 60;
                        intMI = intMI - (60 * intHHdiv);
                        intHH = intHH + intHHdiv;
                    }
                    // A single 24 is subtracted, so 25:10 becomes 01:10. Any day prefix is left as
                    // typed.
                    if (intHH >= 24) { intHH -= 24; }
                    // A prefix of 0, as in "0.0930", is dropped from the output because only a
                    // positive count is printed.
                    if (iSign > 0) { strOut = iSign.ToString("0") + "." + intHH.ToString("00") + ":" + intMI.ToString("00"); }
                    else { strOut = intHH.ToString("00") + ":" + intMI.ToString("00"); }
                    // With a nonzero intZeroNO, an exact zero time is reported as empty rather
                    // than "00:00".
                    if (intZeroNO != 0)
                    {
                        if (strOut == "00:00") { strOut = ""; }
                    }
                }
            }
            catch
            {
                // int.Parse failures end up here. The message is shown and "" is returned, because
                // strOut is assigned only after all parsing has succeeded.
                MessageBox.Show("Error!");
            }
            return strOut;
        }
        //**********************
        //HH:MM
        //**********************
        public string SetHHMM3(string strIn)
        {
            // Parses input the same way as SetHHMM, but without the day prefix or the 24-hour
            // wrap, so it reads durations. For example, "2530" gives "25:30", "90" gives "1:30",
            // and "0:45" gives "0:45".
            string strOut;
            int intHH;
            int intMI;
            int intHHdiv;
            strOut = "";
            intHH = 0;intMI = 0; intHHdiv = 0;
            if (strIn == null) { return ""; }
            try
            {
                if (strIn != null && strIn != "")
                {
                    // Dots are not allowed here, so "1.0930" returns "".
                    if (System.Text.RegularExpressions.Regex.IsMatch(strIn, "^[:0-9]*$") == false) { return strOut; }
                    if (strIn.Contains(":"))
                    {
                        string[] strTemp = strIn.ToString().Split(":");
                        intHH = int.Parse(strTemp[0].ToString());
                        intMI = int.Parse(strTemp[1].ToString());
                    }
                    else
                    {
                        if (strIn.Length >= 3)
                        {
                            intMI = int.Parse(strIn.ToString().Substring(strIn.Length - 2, 2));
                            intHH = int.Parse(strIn.ToString().Substring(0, strIn.Length - 2));
                        }
                        else
                        {
                            intMI = int.Parse(strIn.ToString());
                            intHH = 0;
                        }
                    }
                    if (intMI >= 60)
                    {
                        intHHdiv = intMI / 60;
                        intMI = intMI - (60 * intHHdiv);
                        intHH = intHH + intHHdiv;
                    }
                // Hours are written without padding while minutes are padded to two digits, so one
                // hour and five minutes prints as "1:05".
                strOut = intHH.ToString()+ ":" + intMI.ToString("00") ;
                }
            }
            catch
            {
                // Parse failures, for example "1::", show the message and return "".
                MessageBox.Show("Error!");
            }
            return strOut;
        }
        //************************
        //HHH:MM
        //************************
        public string SetHHMM2(int intIn)
        {
            // Formats a minute count as "HH:MM": 1505 gives "25:05" and 6000 gives "100:00". Zero
            // and negative counts return "".
            string strOut;
            int intHH;
            int intMI;
            int intHHdiv;
            strOut = "";
            intHH = 0; intMI = 0; intHHdiv = 0;
            try
            {
                if (intIn == 0) { return strOut; }
                if (intIn > 0)
                {
                    intMI = intIn;
                        // Integer division splits the total into whole hours and leftover minutes;
                        // 125 gives 2 hours and 5 minutes.
                        intHHdiv = intMI / 60;
                        intMI = intMI - (60 * intHHdiv);
                        intHH = intHHdiv;
                    if (intHH > 99) { strOut = intHH.ToString() + ":" + intMI.ToString("00"); }
                    else { strOut = intHH.ToString("00") + ":" + intMI.ToString("00"); }
                }
            }
            catch
            {
                MessageBox.Show("Error!");
            }
            return strOut;
        }

        public string SetMM(string strIn, int intM = 30)
        {
            // Adds intM minutes (30 by default) to a "HH:MM" or "d.HH:MM" time and returns it in
            // the same shape. Example: "23:45" plus 30 gives 75 minutes, which carries to 24:15
            // and wraps to "00:15". With a prefix, "1.23:45" becomes 47:45, then 48:15 after the
            // addition; the day count is recomputed from the hours as 2, giving "2.00:15". Null,
            // empty, or text with other characters returns "".
            string strOut;
            int intHH;
            int intMI;
            int intHHdiv;
            int iSign;
            strOut = "";
            intHH = 0; intMI = 0; intHHdiv = 0; iSign = 0;
            try
            {
                if (strIn != null && strIn != "")
                {
                    if (System.Text.RegularExpressions.Regex.IsMatch(strIn, "^[.:0-9]*$") == false) { return strOut; }
                    if (strIn.Contains("."))
                    {
                        iSign = int.Parse(strIn.ToString().Split(".")[0].ToString());
                        strIn = strIn.Substring(2, strIn.Length - 2);
                    }
                    // Input without a colon leaves hours and minutes at zero. With the default
                    // intM, "930" is therefore treated as 00:00 and returns "00:30".
                    if (strIn.Contains(":"))
                    {
                        string[] strTemp = strIn.ToString().Split(":");
                        intHH = int.Parse(strTemp[0].ToString());
                        intMI = int.Parse(strTemp[1].ToString());
                    }
                    // The day count is folded into the hours before adding and taken back out of
                    // the hours afterwards, so the prefix printed follows the result.
                    intHH += iSign * 24;
                    intMI += intM;
                    if (intMI < 0)
                    {
                        intMI = 59;
                        intHH--;
                    }
                    // Hours below zero after the borrow are set to 23, so stepping back from the
                    // first minutes after midnight lands in the previous day's last hour.
                    if (intHH < 0)
                    {
                        intHH = 23;
                    }
                    if (intMI >= 60)
                    {
                        intHHdiv = intMI / 60;
                        intMI = intMI - (60 * intHHdiv);
                        intHH = intHH + intHHdiv;
                    }
                    // When a positive prefix was given, the whole hour count is split back into
                    // days and hours. Otherwise only one 24 is removed, so "23:45" plus 30 returns
                    // "00:15" with no prefix.
                    if (iSign > 0) { iSign = intHH / 24; intHH -= iSign * 24; }
                    else if (intHH >= 24) { intHH -= 24; }
                    if (iSign > 0)
                    {
                        strOut = iSign.ToString("0") + "." + intHH.ToString("00") + ":" + intMI.ToString("00");
                    }
                    else
                    {
                        strOut = intHH.ToString("00") + ":" + intMI.ToString("00");
                    }
                }
            }
            catch
            {
                // Parse failures show the message, and strOut is still "" at that point.
                MessageBox.Show("Error!");
            }
            return strOut;
        }
        public string[] setKisanbi(string strKisanbi)
        {
            // Parses a month-day entry and returns five strings. [0] is "0" on success or "ERROR"
            // otherwise, [1] is "MM/DD", [2] is the day without padding, and [3] and [4] stay "".
            // Accepted forms are "M/D", one digit (a month, day 1), two digits up to 12 (a month,
            // day 1), and four digits read as MMDD. Examples: "4" gives "04/01"; "0415" gives
            // "04/15" with [2] set to "15"; "13" and "415" give ERROR.
            int utsThMM;
            int utsThDD;
            string[] strOut= new string[5];
            strOut[0] = "ERROR"; strOut[1] = ""; strOut[2] = ""; strOut[3] = ""; strOut[4] = ""; 
            if (strKisanbi == null || strKisanbi == "") { return strOut; }
            // Only digits and '/' pass this check; anything else returns the ERROR array.
            if (System.Text.RegularExpressions.Regex.IsMatch(strKisanbi, "^[/0-9]*$") == false) { return strOut; }
            if (strKisanbi != null && strKisanbi != "")
            {
                if (strKisanbi.Contains("/"))
                {
                    // Only the first two slash-separated parts are read. "4/" fails int.Parse on
                    // the empty part and throws, because this method has no catch.
                    string[] strTemp = strKisanbi.ToString().Split("/");
                    utsThMM = int.Parse(strTemp[0].ToString());
                    utsThDD = int.Parse(strTemp[1].ToString());
                }
                else
                {
                    // Three digits, or five or more, fall to the default case and return ERROR.
                    switch (strKisanbi.Length)
                    {
                        case 0:
                            return strOut;
                        case 1:
                            utsThMM = int.Parse(strKisanbi.ToString());
                            utsThDD = 1;
                            break;
                        case 2:
                            // Two digits count as a month only when the value is at most 12. "00"
                            // passes this check but is then rejected by the date parse below.
                            if (int.Parse(strKisanbi.ToString()) <= 12)
                            {
                                utsThMM = int.Parse(strKisanbi.ToString());
                                utsThDD = 1;
                            }
                            else
                            {
                                return strOut;
                            }
                            break;
                        case 4:
                            utsThMM = int.Parse(strKisanbi.ToString().Substring(0, 2));
                            utsThDD = int.Parse(strKisanbi.ToString().Substring(2, 2));
                            break;
                        default:
                            return strOut;
                    }
                }
                DateTime dtNow = DateTime.Now;
                DateTime dtVal;
                // The date is checked against the current year, so "0229" succeeds only when the
                // current year is a leap year. TryParse follows the current culture's date rules.
                if (DateTime.TryParse(dtNow.Year.ToString() + "/" + utsThMM.ToString() + "/" + utsThDD.ToString(), out dtVal))
                {
                    strOut[0] = "0";
                    strOut[1] = utsThMM.ToString("00") + "/" + utsThDD.ToString("00");
                    strOut[2] = utsThDD.ToString();
                }
                else
                {
                    return strOut;
                }
            }
            return strOut;
        }
        //年度と年度パラメーター
        public string[] setNenYYYYMM(string strIn)
        {
            // Builds the twelve month keys of a period that starts at the "YYYYMM" in strIn; only
            // the first six characters are read. [1] to [11] hold the start month and the ten
            // months after it, [12] and [14] both hold the twelfth month, [13] holds the start
            // month, and [0] keeps its initial value. Example with start Y04: [1] is Y04, [9] is
            // Y12, [10] is (Y+1)01, [11] is (Y+1)02, and [12] is (Y+1)03.
            string[] strOut = new string[15];
            strOut[0] = "ERROR"; strOut[1] = ""; strOut[2] = ""; strOut[3] = ""; strOut[4] = ""; strOut[5] = ""; 
            strOut[6] = ""; strOut[7] = ""; strOut[8] = ""; strOut[9] = ""; strOut[10] = "";  
            strOut[11] = "";  strOut[12] = ""; strOut[13] = "0"; strOut[14] = "0"; 
            int NP_yyyy;
            int NP_mm;
            int NP_NextYear = 0;
            int NP_NextMonth = 0;
            int NP_mmtmp = 0;
            int NP_yyyytmp = 0;
            string NP_ymd = "";
            string NP_ymdNext = "";
            NP_yyyy = int.Parse(strIn.ToString().Substring(0, 4));
            NP_mm = int.Parse(strIn.ToString().Substring(4, 2));
            // The twelfth month is the month before the start. A January start ends in December of
            // the same year, and every other start ends in the previous month of the next year. A
            // month outside 1 to 12 matches no case and leaves year and month at 0, giving
            // "000000".
            switch (NP_mm)
            {
                case 1:
                    NP_NextMonth = 12;
                    NP_NextYear = NP_yyyy;
                    break;
                case 2:
                    NP_NextMonth = 1;
                    NP_NextYear = NP_yyyy + 1;
                    break;
                case 3:
                    NP_NextMonth = 2;
                    NP_NextYear = NP_yyyy + 1;
                    break;
                case 4:
                    NP_NextMonth = 3;
                    NP_NextYear = NP_yyyy + 1;
                    break;
                case 5:
                    NP_NextMonth = 4;
                    NP_NextYear = NP_yyyy + 1;
                    break;
                case 6:
                    NP_NextMonth = 5;
                    NP_NextYear = NP_yyyy + 1;
                    break;
                case 7:
                    NP_NextMonth = 6;
                    NP_NextYear = NP_yyyy + 1;
                    break;
                case 8:
                    NP_NextMonth = 7;
                    NP_NextYear = NP_yyyy + 1;
                    break;
                case 9:
                    NP_NextMonth = 8;
                    NP_NextYear = NP_yyyy + 1;
                    break;
                case 10:
                    NP_NextMonth = 9;
                    NP_NextYear = NP_yyyy + 1;
                    break;
                case 11:
                    NP_NextMonth = 10;
                    NP_NextYear = NP_yyyy + 1;
                    break;
                case 12:
                    NP_NextMonth = 11;
                    NP_NextYear = NP_yyyy + 1;
                    break;
            }
            NP_ymd = NP_yyyy.ToString("0000") + NP_mm.ToString("00");
            NP_ymdNext = NP_NextYear.ToString("0000") + NP_NextMonth.ToString("00");
            int iNP_ymd = int.Parse(NP_ymd);
            int iNP_ymdNext = int.Parse(NP_ymdNext);
            strOut[13] = NP_ymd;
            strOut[14] = NP_ymdNext;
            NP_mmtmp = NP_mm;
            NP_yyyytmp = NP_yyyy;
            strOut[1] = NP_ymd;
            NP_mmtmp = NP_mmtmp + 1;
            // After rolling past 12, the month restarts at 1 and the year becomes NP_NextYear. Ten
            // steps from any valid start cross at most one year boundary, so this single rule
            // covers every position.
            if (NP_mmtmp >= 13)
            {
                NP_mmtmp = 1;
                NP_yyyytmp = NP_NextYear;
            }
            strOut[2] = NP_yyyytmp.ToString("0000") + NP_mmtmp.ToString("00");
            NP_mmtmp = NP_mmtmp + 1;
            if (NP_mmtmp >= 13)
            {
                NP_mmtmp = 1;
                NP_yyyytmp = NP_NextYear;
            }
            strOut[3] = NP_yyyytmp.ToString("0000") + NP_mmtmp.ToString("00");
            NP_mmtmp = NP_mmtmp + 1;
            if (NP_mmtmp >= 13)
            {
                NP_mmtmp = 1;
                NP_yyyytmp = NP_NextYear;
            }
            strOut[4] = NP_yyyytmp.ToString("0000") + NP_mmtmp.ToString("00");
            NP_mmtmp = NP_mmtmp + 1;
            if (NP_mmtmp >= 13)
            {
                NP_mmtmp = 1;
                NP_yyyytmp = NP_NextYear;
            }
            strOut[5] = NP_yyyytmp.ToString("0000") + NP_mmtmp.ToString("00");
            NP_mmtmp = NP_mmtmp + 1;
            if (NP_mmtmp >= 13)
            {
                NP_mmtmp = 1;
                NP_yyyytmp = NP_NextYear;
            }
            strOut[6] = NP_yyyytmp.ToString("0000") + NP_mmtmp.ToString("00");
            NP_mmtmp = NP_mmtmp + 1;
            if (NP_mmtmp >= 13)
            {
                NP_mmtmp = 1;
                NP_yyyytmp = NP_NextYear;
            }
            strOut[7] = NP_yyyytmp.ToString("0000") + NP_mmtmp.ToString("00");
            NP_mmtmp = NP_mmtmp + 1;
            if (NP_mmtmp >= 13)
            {
                NP_mmtmp = 1;
                NP_yyyytmp = NP_NextYear;
            }
            strOut[8] = NP_yyyytmp.ToString("0000") + NP_mmtmp.ToString("00");
            NP_mmtmp = NP_mmtmp + 1;
            if (NP_mmtmp >= 13)
            {
                NP_mmtmp = 1;
                NP_yyyytmp = NP_NextYear;
            }
            strOut[9] = NP_yyyytmp.ToString("0000") + NP_mmtmp.ToString("00");
            NP_mmtmp = NP_mmtmp + 1;
            if (NP_mmtmp >= 13)
            {
                NP_mmtmp = 1;
                NP_yyyytmp = NP_NextYear;
            }
            strOut[10] = NP_yyyytmp.ToString("0000") + NP_mmtmp.ToString("00");
            NP_mmtmp = NP_mmtmp + 1;
            if (NP_mmtmp >= 13)
            {
                NP_mmtmp = 1;
                NP_yyyytmp = NP_NextYear;
            }
            strOut[11] = NP_yyyytmp.ToString("0000") + NP_mmtmp.ToString("00");
            strOut[12] = NP_ymdNext;
            return strOut;
        }
        //********************
        //Excel出力列テキスト
        //********************
        public string SetCell(int intCell)
        {
            // Maps a 1-based column number to its spreadsheet letters: 1 gives "A", 26 gives "Z",
            // 27 gives "AA", and so on up to 59, which gives "BG". Any other number, including 0,
            // negatives and 60 or above, returns "A".
            string strcell;
            strcell = "";
            switch (intCell)
            {
                case 1:
                    strcell = "A";
                    break;
                case 2:
                    strcell = "B";
                    break;
                case 3:
                    strcell = "C";
                    break;
                case 4:
                    strcell = "D";
                    break;
                case 5:
                    strcell = "E";
                    break;
                case 6:
                    strcell = "F";
                    break;
                case 7:
                    strcell = "G";
                    break;
                case 8:
                    strcell = "H";
                    break;
                case 9:
                    strcell = "I";
                    break;
                case 10:
                    strcell = "J";
                    break;
                case 11:
                    strcell = "K";
                    break;
                case 12:
                    strcell = "L";
                    break;
                case 13:
                    strcell = "M";
                    break;
                case 14:
                    strcell = "N";
                    break;
                case 15:
                    strcell = "O";
                    break;
                case 16:
                    strcell = "P";
                    break;
                case 17:
                    strcell = "Q";
                    break;
                case 18:
                    strcell = "R";
                    break;
                case 19:
                    strcell = "S";
                    break;
                case 20:
                    strcell = "T";
                    break;
                case 21:
                    strcell = "U";
                    break;
                case 22:
                    strcell = "V";
                    break;
                case 23:
                    strcell = "W";
                    break;
                case 24:
                    strcell = "X";
                    break;
                case 25:
                    strcell = "Y";
                    break;
                case 26:
                    strcell = "Z";
                    break;
                case 27:
                    strcell = "AA";
                    break;
                case 28:
                    strcell = "AB";
                    break;
                case 29:
                    strcell = "AC";
                    break;
                case 30:
                    strcell = "AD";
                    break;
                case 31:
                    strcell = "AE";
                    break;
                case 32:
                    strcell = "AF";
                    break;
                case 33:
                    strcell = "AG";
                    break;
                case 34:
                    strcell = "AH";
                    break;
                case 35:
                    strcell = "AI";
                    break;
                case 36:
                    strcell = "AJ";
                    break;
                case 37:
                    strcell = "AK";
                    break;
                case 38:
                    strcell = "AL";
                    break;
                case 39:
                    strcell = "AM";
                    break;
                case 40:
                    strcell = "AN";
                    break;
                case 41:
                    strcell = "AO";
                    break;
                case 42:
                    strcell = "AP";
                    break;
                case 43:
                    strcell = "AQ";
                    break;
                case 44:
                    strcell = "AR";
                    break;
                case 45:
                    strcell = "AS";
                    break;
                case 46:
                    strcell = "AT";
                    break;
                case 47:
                    strcell = "AU";
                    break;
                case 48:
                    strcell = "AV";
                    break;
                case 49:
                    strcell = "AW";
                    break;
                case 50:
                    strcell = "AX";
                    break;
                case 51:
                    strcell = "AY";
                    break;
                case 52:
                    strcell = "AZ";
                    break;
                case 53:
                    strcell = "BA";
                    break;
                case 54:
                    strcell = "BB";
                    break;
                case 55:
                    strcell = "BC";
                    break;
                case 56:
                    strcell = "BD";
                    break;
                case 57:
                    strcell = "BE";
                    break;
                case 58:
                    strcell = "BF";
                    break;
                case 59:
                    strcell = "BG";
                    break;
                default:
                    strcell = "A";
                    break;
            }
            return strcell;
        }
        public string SetZenHan(string strIn)
        {
            return "";
        }
        //全角 -> 半角
        public string Set2Bto1B(string strIn)
        {
            // Converts full-width digits and the full-width colon to ASCII, then removes every
            // character that is not an ASCII digit or ':'. Null or empty input is treated as "0".
            // Example: " １２：３０ " becomes "12:30". Text with no digits or colon, such as "ab",
            // becomes "", even though empty input gives "0".
            string s_tmp;
            if (strIn == null) { strIn = "0"; }
            if (strIn == "") { strIn = "0"; }
            s_tmp = strIn.Trim();
            s_tmp = s_tmp.Replace("１", "1");
            s_tmp = s_tmp.Replace("２", "2");
            s_tmp = s_tmp.Replace("３", "3");
            s_tmp = s_tmp.Replace("４", "4");
            s_tmp = s_tmp.Replace("５", "5");
            s_tmp = s_tmp.Replace("６", "6");
            s_tmp = s_tmp.Replace("７", "7");
            s_tmp = s_tmp.Replace("８", "8");
            s_tmp = s_tmp.Replace("９", "9");
            s_tmp = s_tmp.Replace("０", "0");
            s_tmp = s_tmp.Replace("：", ":");
            // The filter runs after the replacements so that converted full-width characters are
            // kept; if it ran first, it would strip them.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"[^0-9:]");
            return regex.Replace(s_tmp, "");
        }
        //拘束時間
        //strST : 開始年月日 strED : 終了年月日 strTOKU : 特休時間(Nullable)
        //strSTHI : 開始起算日における日 strEDHI : 終了起算日における日(Nullable)
        //起算日をまたぐときはstrTOKUは使えないというのが前提仕様
        public string CalcKousokuTM(string strST, string strED, string strTOKU, string strSTHI, string strEDHI)
        {
            // Returns end minus start minus strTOKU as "HH:MM", adding whole days from a "d."
            // prefix on strED and from strEDHI minus strSTHI. Both times are parsed as clock times
            // on the same calendar day, so only their difference matters. Example: strST "08:00",
            // strED "1.10:30", strTOKU "1:00" and no day numbers. The end moves one day later, the
            // gap is 1 day 2:30, and subtracting 1:00 leaves 1 day 1:30, printed as "25:30".
            string strZan;
            strZan = "";
            DateTime dtTo;
            DateTime dtFrom;
            TimeSpan tsUp, tsDn;
            TimeSpan tsHi;
            int iTo;
            int iTmp;
            int iKyu;
            int iHH, iMI;
            int iDiffHi;
            iTmp = 0;
            iKyu = 0;
            iHH = 0; iMI = 0;
            // A missing start day number, or one of "0", counts as 0.
            if (strSTHI == null || strSTHI == "" || strSTHI == "0")
            {
                iTmp = 0;
            }
            else
            {
                // The day-number parses sit outside the try block, so non-numeric day numbers
                // throw to the caller.
                iTmp = int.Parse(strSTHI);
            }
            if (strEDHI == null || strEDHI == "" || strEDHI == "0")
            {
                iKyu = 0;
            }
            else
            {
                // The difference of the two day numbers is added as whole days: strSTHI "28" and
                // strEDHI "30" add 2 days, or 48 hours, to the printed total. When strEDHI is
                // empty or "0", no days are added even if strSTHI is set.
                iKyu = int.Parse(strEDHI) - iTmp;//起算日補正分
            }
            try
            {
                if (strTOKU != null && strTOKU != "")
                {
                    // A break without a colon is ignored and counts as zero.
                    if (strTOKU.Contains(":"))
                    {
                        string[] strTemp = strTOKU.ToString().Split(":");
                        iHH = int.Parse(strTemp[0].ToString());
                        iMI = int.Parse(strTemp[1].ToString());
                        tsHi = new TimeSpan(0, iHH, iMI, 0);
                    }
                    else
                    {
                        tsHi = new TimeSpan(0, 0, 0, 0);
                    }
                }
                else
                {
                    tsHi = new TimeSpan(0, 0, 0, 0);
                }
                if (strST != null && strST != "")
                {
                    dtTo = DateTime.Parse(strST);
                }
                else
                {
                    return strZan;
                }
                if (strED != null && strED != "")
                {
                    iTo = 0;
                    // The day count comes from before the dot and the time from index 2 onward, so
                    // only a one-digit count fits this layout.
                    if (strED.Contains("."))
                    {
                        iTo = int.Parse(strED.ToString().Split(".")[0].ToString());
                        strED = strED.Substring(2, strED.Length - 2);
                    }
                    dtFrom = DateTime.Parse(strED);
                    if (iTo > 0)
                    {
                        dtFrom = dtFrom.AddDays(iTo);
                    }
                }
                else
                {
                    return strZan;
                }
                // If the end has no day prefix and the start string sorts after it, the end is
                // taken as the next day, e.g. "22:00" to "06:00" gives 8 hours. This is an ordinal
                // string comparison, so it relies on zero-padded "HH:MM".
                if (iTo == 0 && string.Compare(strST.ToString(), strED.ToString()) == 1)
                {
                    tsUp = dtFrom.AddDays(1) - dtTo;
                }
                else
                {
                    tsUp = dtFrom - dtTo;
                }
                // The break is subtracted before the days are read, so a break can pull a total
                // just over 24 hours back under a day.
                tsUp -= tsHi;
                iTo = tsUp.Days + iKyu;
                // When whole days are present, the hours are rebuilt as days × 24 plus the
                // remaining hours, giving totals like "25:30". Below one day, the TimeSpan text is
                // parsed as a clock time to print it.
                if (iTo > 0)
                {
                    DateTime dtOut = DateTime.Parse(tsUp.Hours.ToString() + ":" + tsUp.Minutes.ToString());
                    iHH = (iTo * 24) + dtOut.Hour;
                    strZan = iHH.ToString("00") + ":" + dtOut.ToString("mm");
                }
                else
                {
                    DateTime dtOut = DateTime.Parse(tsUp.ToString());
                    strZan = dtOut.ToString("HH") + ":" + dtOut.ToString("mm");
                }
            }
            catch
            {
                // Unparseable dates or times show the message and return "", because strZan is
                // assigned only after the final parse.
                MessageBox.Show("Error!");
            }
            return strZan;
        }
        //連続運転時間
        public string CalcRdTM(string strKousoku, string strKyukei, string strShinKyukei)
        {
            // Subtracts the two break durations from strKousoku and prints the remainder as
            // "HH:MM". Hours go above 23 when a day or more remains, and the result is "00:00"
            // when the breaks exceed the total. Example: "26:15" minus "1:00" and "0:30" is 1 day
            // 0:45, printed "24:45"; "09:00" minus "1:00" gives "08:00". An empty strKousoku
            // returns "", and empty breaks count as zero. This method has no catch, so parse
            // errors go to the caller.
            string strZan;
            strZan = "";
            TimeSpan tsUp, tsKyu, tsShin;
            TimeSpan tsChk;
            int iTo;
            int iHH, iMI;
            if (strKousoku != null && strKousoku != "")
            {
                // strKousoku needs two-digit hours with the minutes at index 3, as in "09:00".
                // Hours of 24 or more are built as one day plus the rest, because TimeSpan.Parse
                // rejects an hour value of 24 or above in "h:mm" text.
                iHH = int.Parse(strKousoku.ToString().Substring(0, 2));
                if (iHH >= 24)
                {
                    iHH -= 24;
                    tsUp = new TimeSpan(1, iHH, int.Parse(strKousoku.ToString().Substring(3, 2)), 0);
                }
                else
                {
                    tsUp = TimeSpan.Parse(strKousoku);
                }
            }else
            {
                return strZan; 
            }
            if (strKyukei != null && strKyukei != "")
            {
                // The break strings go straight to TimeSpan.Parse, so they must stay below 24
                // hours.
                tsKyu =  TimeSpan.Parse(strKyukei);
            }
            else
            {
                tsKyu = TimeSpan.Parse("0:00");
            }
            if (strShinKyukei != null && strShinKyukei != "")
            {
                tsShin = TimeSpan.Parse(strShinKyukei);
            }
            else
            {
                tsShin = TimeSpan.Parse("0:00");
            }
            tsKyu = tsKyu + tsShin;
            tsChk = tsUp - tsKyu ;
            iTo = tsChk.Days;
            if (iTo > 0)
            {
                DateTime dtOut = DateTime.Parse(tsChk.Hours.ToString() + ":" + tsChk.Minutes.ToString());
                iHH = (iTo * 24) + dtOut.Hour;
                strZan = iHH.ToString("00") + ":" + dtOut.ToString("mm");
            }
            else
            {
                // A negative remainder is clamped to zero and prints "00:00". Unlike most other
                // methods here, a zero result is not turned into "".
                if (tsChk < TimeSpan.Zero) { tsChk = TimeSpan.Parse("0:00"); }
                DateTime dtOut = DateTime.Parse(tsChk.ToString());
                strZan = dtOut.ToString("HH") + ":" + dtOut.ToString("mm");
            }
            return strZan;
        }
        //分割時間
        public string CalcBunkuTM(string strbunk1, string strbunk2, string strferi1, string strferi2)
        {
            // Sums up to four durations into "HH:MM" and returns "" for a zero total. The first
            // two count only when their hour component is 4 or more. They are discarded whenever
            // either of the last two is given, so only the last two then contribute. Examples:
            // "04:00" and "02:00" with nothing else give "04:00"; "04:00" with a third value of
            // "01:30" gives "01:30".
            string strZan;
            strZan = "";
            TimeSpan tsKyu1, tsKyu2, tsKei1, tsKei2;
            TimeSpan tsOut;
            int iHH;
            if (strbunk1 != null && strbunk1 != "" )
            {
                // Hours must be the first two characters. A value of 24 or more is built as one
                // day plus the remaining hours so that TimeSpan accepts it.
                iHH = int.Parse(strbunk1.ToString().Substring(0, 2));
                if (iHH >= 24)
                {
                    iHH -= 24;
                    tsKyu1 = new TimeSpan(1, iHH, int.Parse(strbunk1.ToString().Substring(3, 2)), 0);
                }
                else
                {
                    tsKyu1 = TimeSpan.Parse(strbunk1);
                }
                // The test reads the Hours component rather than the total, so "03:59" is dropped
                // and "04:00" is kept.
                if (tsKyu1.Hours < 4)
                {
                    tsKyu1 = new TimeSpan(0, 0, 0, 0);
                }
            }
            else
            {
                tsKyu1 = new TimeSpan(0, 0, 0, 0);
            }
            if (strbunk2 != null && strbunk2 != "" )
            {
                iHH = int.Parse(strbunk2.ToString().Substring(0, 2));
                if (iHH >= 24)
                {
                    iHH -= 24;
                    tsKyu2 = new TimeSpan(1, iHH, int.Parse(strbunk2.ToString().Substring(3, 2)), 0);
                }
                else
                {
                    tsKyu2 = TimeSpan.Parse(strbunk2);
                }
                if (tsKyu2.Hours < 4)
                {
                    tsKyu2 = new TimeSpan(0, 0, 0, 0);
                }
            }
            else
            {
                tsKyu2 = new TimeSpan(0, 0, 0, 0);
            }
            if (strferi1 != null && strferi1 != "")
            {
                iHH = int.Parse(strferi1.ToString().Substring(0, 2));
                if (iHH >= 24)
                {
                    iHH -= 24;
                    tsKei1 = new TimeSpan(1, iHH, int.Parse(strferi1.ToString().Substring(3, 2)), 0);
                }
                else
                {
                    tsKei1 = TimeSpan.Parse(strferi1);
                }
            }
            else
            {
                tsKei1 = new TimeSpan(0, 0, 0, 0);
            }
            if (strferi2 != null && strferi2 != "")
            {
                iHH = int.Parse(strferi2.ToString().Substring(0, 2));
                if (iHH >= 24)
                {
                    iHH -= 24;
                    tsKei2 = new TimeSpan(1, iHH, int.Parse(strferi2.ToString().Substring(3, 2)), 0);
                }
                else
                {
                    tsKei2 = TimeSpan.Parse(strferi2);
                }
            }
            else
            {
                tsKei2 = new TimeSpan(0, 0, 0, 0);
            }
            // The zeroing needs both conditions: a first or second value was typed, and a third or
            // fourth value was typed.
            if ((strbunk1 != null && strbunk1 != "") || (strbunk2 != null && strbunk2 != "") )
            {
                if ((strferi1 != null && strferi1 != "") || (strferi2 != null && strferi2 != ""))
                {
                    tsKyu1 = new TimeSpan(0, 0, 0, 0);
                    tsKyu2 = new TimeSpan(0, 0, 0, 0);
                }
            }
            tsOut = tsKyu1 + tsKyu2 + tsKei1 + tsKei2;
            // TotalHours keeps whole days in the hour figure, so 30 hours prints as "30:00".
            strZan = ((int)tsOut.TotalHours).ToString("00") + ":" + tsOut.Minutes.ToString("00");
            if (strZan == "00:00") { strZan = ""; }
            return strZan;
        }
        //繰越時間
        public string CalcHTZanTM(string strInstrd_hhmm, string strIn19, string strInhtrd_hhmm)
        {
            // Parses three clock values, A (strInstrd_hhmm), B (strInhtrd_hhmm) and C (strIn19);
            // hours of 24 or more are built as one day plus the rest. The result is (C − A) −
            // max(C − B, 0), so when B is at least A it equals min(C, B) − A. Example: A 13:00, B
            // 16:00 and C 15:00 give "02:00"; with C at 17:00 the result is "03:00". A zero result
            // returns "".
            string strZan;
            strZan = "";
            TimeSpan tsA, tsB, tsC;
            TimeSpan tsSa, tsZan;
            int iHH;
            if (strInstrd_hhmm != null && strInstrd_hhmm != "")
            {
                iHH = int.Parse(strInstrd_hhmm.ToString().Substring(0, 2));
                if (iHH >= 24)
                {
                    iHH -= 24;
                    tsA = new TimeSpan(1, iHH, int.Parse(strInstrd_hhmm.ToString().Substring(3, 2)), 0);
                }
                else
                {
                    tsA = TimeSpan.Parse(strInstrd_hhmm);
                }
            }
            else
            {
                tsA = new TimeSpan(0, 0, 0, 0);
            }
            if (strInhtrd_hhmm != null && strInhtrd_hhmm != "")
            {
                iHH = int.Parse(strInhtrd_hhmm.ToString().Substring(0, 2));
                if (iHH >= 24)
                {
                    iHH -= 24;
                    tsB = new TimeSpan(1, iHH, int.Parse(strInhtrd_hhmm.ToString().Substring(3, 2)), 0);
                }
                else
                {
                    tsB = TimeSpan.Parse(strInhtrd_hhmm);
                }
            }
            else
            {
                tsB = new TimeSpan(0, 0, 0, 0);
            }
            if (strIn19 != null && strIn19 != "")
            {
                iHH = int.Parse(strIn19.ToString().Substring(0, 2));
                if (iHH >= 24)
                {
                    iHH -= 24;
                    tsC = new TimeSpan(1, iHH, int.Parse(strIn19.ToString().Substring(3, 2)), 0);
                }
                else
                {
                    tsC = TimeSpan.Parse(strIn19);
                }
            }
            else
            {
                tsC = new TimeSpan(0, 0, 0, 0);
            }
            tsSa = tsC - tsA;
            // When C is before A there is nothing to carry, so the method stops with "".
            if (tsSa < TimeSpan.Zero) {
                strZan = "";
                return strZan;
                }
            tsZan = tsC - tsB;
            if (tsZan < TimeSpan.Zero) { tsZan = new TimeSpan(0, 0, 0, 0); }
            tsSa -= tsZan;
            // The span's text is parsed as a clock time of day so that it can be formatted with HH
            // and mm.
            DateTime dtOut = DateTime.Parse(tsSa.ToString());
            strZan = dtOut.ToString("HH") + ":" + dtOut.ToString("mm");
            if (strZan == "00:00") { strZan = ""; }
            return strZan;
        }
        //206 始業繰越
        public string CalcSTZanTM(string strInstrd_hhmm, string strIn19)
        {
            // Returns C − A as "HH:MM", where A is strInstrd_hhmm and C is strIn19, both parsed as
            // in CalcHTZanTM. Example: A 13:00 and C 15:30 give "02:30". A negative or zero
            // difference returns "".
            string strZan;
            strZan = "";
            TimeSpan tsA, tsC;
            TimeSpan tsSa;
            int iHH;
            if (strInstrd_hhmm != null && strInstrd_hhmm != "")
            {
                iHH = int.Parse(strInstrd_hhmm.ToString().Substring(0, 2));
                if (iHH >= 24)
                {
                    iHH -= 24;
                    tsA = new TimeSpan(1, iHH, int.Parse(strInstrd_hhmm.ToString().Substring(3, 2)), 0);
                }
                else
                {
                    tsA = TimeSpan.Parse(strInstrd_hhmm);
                }
            }
            else
            {
                tsA = new TimeSpan(0, 0, 0, 0);
            }
            if (strIn19 != null && strIn19 != "")
            {
                iHH = int.Parse(strIn19.ToString().Substring(0, 2));
                if (iHH >= 24)
                {
                    iHH -= 24;
                    tsC = new TimeSpan(1, iHH, int.Parse(strIn19.ToString().Substring(3, 2)), 0);
                }
                else
                {
                    tsC = TimeSpan.Parse(strIn19);
                }
            }
            else
            {
                tsC = new TimeSpan(0, 0, 0, 0);
            }
            tsSa = tsC - tsA;
            if (tsSa < TimeSpan.Zero) {
                strZan = "";
                return strZan;
                }
            strZan = tsSa.Hours.ToString("00") + ":" + tsSa.Minutes.ToString("00");
            if (strZan == "00:00") { strZan = ""; }
            return strZan;
        }
        //303 深夜時間
        public string CalcSinya(string strIn07, string strIn08, string strIn10)
        {
            // Converts the start, the end and a deduction to minutes on a clock that runs past
            // 24:00. It then counts the minutes of the span [start, end) that fall in [0, 300) or
            // [1320, 1740), which is 00:00–05:00 and 22:00–29:00 on that extended clock. The
            // deduction is subtracted and the rest printed as "HH:MM". Example: start "21:00" and
            // end "06:00" become 1260 to 1800, capped at 1740, giving 420 minutes in the second
            // range and "07:00". With a deduction of "01:00", the result is "06:00".
            string strOut;
            strOut = "";
            TimeSpan tsIN07, tsIN08;
            TimeSpan tsINMax3, tsINMin5, tsINMiTsui3;
            int iHHA, iMIA, iHHTo;
            int iHHB, iMIB;
            int iHHC, iMIC;
            int iHH2TSUI;
            int iHH2TSUITo;
            int iHH22C, iMI22C;
            int iHH17C, iMI17C;
            int iHH02C, iMI02C;
            int iHHTp;
            int iMITp;
            int iHHTt;
            int iMITt;
            int intOUT;
            int intinTo;
            int intinADD;
            int intinADD0;
            int intinST217;
            int intinST2;
            int intin;
            int intsin;
            int intUpBn = 300;
            int intSt03 = 1320;
            int intEd04 = 1740;
            intOUT = 0;
            // A missing start or end returns "", and a missing deduction counts as zero.
            if (strIn07 == null || strIn07 == "") { strOut = ""; return strOut; }
            if (strIn08 == null || strIn08 == "") { strOut = ""; return strOut; }
            if (strIn10 == null || strIn10 == "") { strIn10 = "00:00"; }
            iHHA = int.Parse(strIn07.ToString().Substring(0, 2));
            // Hours are read from the first two characters and minutes from index 3, so times must
            // be zero-padded "HH:MM". Hours may be 24 or more; for example, "25:00" is minute
            // 1500.
            int utsAtmp = iHHA * 60; iMIA = int.Parse(strIn07.ToString().Substring(3, 2)); intinST217 = (utsAtmp + iMIA);
            if (iHHA >= 24)
            {
                iHHA = iHHA - 24;
                tsIN07 = new TimeSpan(1, iHHA, int.Parse(strIn07.ToString().Substring(3, 2)), 0);
            }
            else
            {
                tsIN07 = new TimeSpan(0, iHHA, int.Parse(strIn07.ToString().Substring(3, 2)), 0);
            }
            intinTo = 0;
            if (strIn08.Contains("."))
            {
                // A "d." prefix on the end adds d × 24 hours, so "1.06:00" becomes minute 1800.
                intinTo = int.Parse(strIn08.ToString().Split(".")[0].ToString());
                strIn08 = strIn08.Substring(2, strIn08.Length - 2);
            }
            iHHB = int.Parse(strIn08.ToString().Substring(0, 2));
            iHHB += intinTo*24;//通算日数
            int utsBtmp = iHHB * 60; iMIB = int.Parse(strIn08.ToString().Substring(3, 2)); intinST2 = (utsBtmp + iMIB);
            // An end at or before the start is taken as the next day, so "06:00" after "21:00"
            // becomes 360 + 1440 = 1800.
            if (intinST217 >= intinST2) { intinST2 += 1440; }
            // The end is capped at 1740 because no counted minute lies beyond it.
            if (intinST2 > intEd04) { intinST2 = intEd04; }
            if (iHHB >= 24)
            {
                iHHB = iHHB - 24;
                tsIN08 = new TimeSpan(1, iHHB, int.Parse(strIn08.ToString().Substring(3, 2)), 0);
            }
            else
            {
                tsIN08 = new TimeSpan(0, iHHB, int.Parse(strIn08.ToString().Substring(3, 2)), 0);
            }
            iHHC = int.Parse(strIn10.ToString().Substring(0, 2));
            int utsCtmp = iHHC * 60; iMIC = int.Parse(strIn10.ToString().Substring(3, 2)); intin = (utsCtmp + iMIC);
            intsin = 0;
            // Each loop tests every minute of one range against the span, so each count equals the
            // length of the overlap. For example, a span of "03:00" to "08:00" gives 120 minutes
            // from the first range.
            for (int intTmp = 0; intTmp < intUpBn; intTmp++)
            {
                if (intinST217 <= intTmp && intinST2 > intTmp)
                {
                    intsin += 1;
                }
            }
            intinADD0 = 0;
            for (int intTmp = intSt03; intTmp < intEd04; intTmp++)
            {
                if (intinST217 <= intTmp && intinST2 > intTmp) { intinADD0 += 1; }
            }
            intOUT = intsin + intinADD0;
            // A deduction that exactly uses up a non-zero count is reported as "ZERO". Callers can
            // tell this apart from the "" returned when there was nothing to count or the
            // deduction exceeds it.
            if (intOUT == intin && intin > 0) { strOut = "ZERO"; return strOut; }
            intOUT = intOUT - intin;
            // Results at or below zero return "".
            if (intOUT <= 0) { strOut = ""; return strOut; }
            iHH2TSUITo = intOUT / 60;
            iHH2TSUI = intOUT - (iHH2TSUITo * 60);
            strOut = iHH2TSUITo.ToString("00") + ":" + iHH2TSUI.ToString("00");
            if (strOut == "00:00") { strOut = ""; }
            return strOut;
        }
        //301 休憩時間
        public string CalcKyukei(string strIn07, string strIn08, string strIn09)
        {
            // Uses the same minute scale as CalcSinya but counts the span's minutes in [300, 1320)
            // and [1740, 2760), which is 05:00–22:00 and 29:00–46:00. These are the ranges
            // CalcSinya does not count, up to 46:00. strIn09 is then subtracted. Example: "08:00"
            // to "17:00" is 480 to 1020, or 540 minutes; less "01:00" gives "08:00", while less
            // "10:00" gives "OVER".
            string strOut;
            strOut = "";
            TimeSpan tsIN07, tsIN08;
            TimeSpan tsINMax3, tsINMin5, tsINMiTsui3;
            int iHHA, iMIA, iHHTo;
            int iHHB, iMIB;
            int iHHC, iMIC;
            int iHH22TMP, iHH17TMP;
            int iHH2Ktmp;
            int iHH2K;
            int iHH3K;
            int iHH2TSUI;
            int iHH2TSUITo;
            int iHH22B, iMI22B;
            int iHH17B, iMI17B;
            int iHH02B, iMI02B;
            int iHH22C, iMI22C;
            int iHH17C, iMI17C;
            int iHH02C, iMI02C;
            int iHHTp;
            int iMITp;
            int iHHTt;
            int iMITt;
            int intOUT;
            int intinTo;
            int intinADD;
            int intinADD0;
            int intinST217;
            int intinST2;
            int intin;
            int intksn;
            int intUpBn = 300;
            int intSt03 = 1320;
            int intEd04 = 1740;
            int intEd05 = 2760;
            intOUT = 0;
            if (strIn07 == null || strIn07 == "") { strOut = ""; return strOut; }
            if (strIn08 == null || strIn08 == "") { strOut = ""; return strOut; }
            // A missing deduction counts as zero.
            if (strIn09 == null || strIn09 == "") { strIn09 = "00:00"; }
            iHHA = int.Parse(strIn07.ToString().Substring(0, 2));
            int utsAtmp = iHHA * 60; iMIA = int.Parse(strIn07.ToString().Substring(3, 2)); intinST217 = (utsAtmp + iMIA);
            if (iHHA >= 24)
            {
                iHHA = iHHA - 24;
                tsIN07 = new TimeSpan(1, iHHA, int.Parse(strIn07.ToString().Substring(3, 2)), 0);
            }
            else
            {
                tsIN07 = new TimeSpan(0, iHHA, int.Parse(strIn07.ToString().Substring(3, 2)), 0);
            }
            // Unlike CalcSinya, the end is read without a "d." prefix and without a cap, so it
            // must be a plain zero-padded "HH:MM".
            iHHB = int.Parse(strIn08.ToString().Substring(0, 2));
            int utsBtmp = iHHB * 60; iMIB = int.Parse(strIn08.ToString().Substring(3, 2)); intinST2 = (utsBtmp + iMIB);
            // An end at or before the start moves one day later, as in CalcSinya.
            if (intinST217 >= intinST2) { intinST2 += 1440; }
            if (iHHB >= 24)
            {
                iHHB = iHHB - 24;
                tsIN08 = new TimeSpan(1, iHHB, int.Parse(strIn08.ToString().Substring(3, 2)), 0);
            }
            else
            {
                tsIN08 = new TimeSpan(0, iHHB, int.Parse(strIn08.ToString().Substring(3, 2)), 0);
            }
            iHHC = int.Parse(strIn09.ToString().Substring(0, 2));
            int utsCtmp = iHHC * 60; iMIC = int.Parse(strIn09.ToString().Substring(3, 2)); intin = (utsCtmp + iMIC);

            intksn = 0;
            for (int intTmp = intUpBn; intTmp < intSt03; intTmp++)
            {
                if (intinST217 <= intTmp && intinST2 > intTmp)
                {
                    intksn += 1;
                }
            }
            intinADD0 = 0;
            for (int intTmp = intEd04; intTmp < intEd05; intTmp++)
            {
                if (intinST217 <= intTmp && intinST2 > intTmp) { intinADD0 += 1; }
            }

            intOUT = intksn + intinADD0;
            intOUT = intOUT - intin;
            // A deduction larger than the counted minutes returns "OVER". An exact match prints
            // "00:00", which is then turned into "".
            if (intOUT < 0) { strOut = "OVER"; return strOut; }

            iHH2TSUITo = intOUT / 60;
            iHH2TSUI = intOUT - (iHH2TSUITo *   60);
            strOut = iHH2TSUITo.ToString("00") + ":" + iHH2TSUI.ToString("00");
            if (strOut == "00:00") { strOut = ""; }
            return strOut;
        }
        //--------------------------
        //時分 -> 分 変換
        //--------------------------
        public int CalcTPosM(string strHM)
        {
            TimeSpan tsIN07, tsIN08;
            TimeSpan tsINMax3, tsINMin5, tsINMiTsui3;
            int iHHA, iMIA, iHHTo;
            int iHHB, iMIB;
            int iHHC, iMIC;
            int iHH2TSUI;
            int iHH2TSUITo;
            int iHH22C, iMI22C;
            int iHH17C, iMI17C;
            int iHH02C, iMI02C;
            int iHHTp;
            int iMITp;
            int iHHTt;
            int iMITt;
            int intOUT;
            int intinTo;
            int intinADD;
            int intinADD0;
            int intinST217;
            int intinST2;
            int intTmp;
            intOUT = 0;
            // Converts "H:MM" to total minutes with no upper limit on hours: "26:30" gives 1590
            // and "9:05" gives 545. Null or empty returns 0. The text must contain a colon,
            // because the minutes are read from the second element of the split.
            if (strHM == null || strHM == "")
            {
                return 0;
            }
            string[] strTemp = strHM.Split(":");
            iHHA = int.Parse(strTemp[0].ToString());
            iMIA = int.Parse(strTemp[1].ToString());
            return (iHHA * 60) + iMIA;
        }
        //---------------------------------------------
        //時間 + 時間
        //日まで＞０の時は日加算し表示するように変更
        //日数×24時間＋時間：分　01=24時間＋1時間を24:00＋1:00で返す
        //---------------------------------------------
        public string CalcTimeSum(string strIn, string strMoto)
        {
            // Adds two "H:MM" durations whose hours may exceed 23. Totals of a day or more print
            // as days × 24 plus hours; for example, "20:30" plus "5:45" gives "26:15". Smaller
            // totals print Hours and Minutes with plain ToString; for example, "1:05" plus "2:10"
            // gives "3:15". An empty strIn returns strMoto as given, and an empty strMoto counts
            // as zero.
            string strout;
            strout = "";
            TimeSpan tsOut = new TimeSpan(0, 0, 0, 0);
            TimeSpan tsMoto = new TimeSpan(0, 0, 0, 0);
            TimeSpan tsAdd;
            int iHH, iMI;
            int iDayhh;
            DateTime dtOut;
            if (strIn == null || strIn == "")
            {
                strout = strMoto;
                return strout;
            }
            string[] strTemp = strIn.ToString().Split(":");
            iHH = int.Parse(strTemp[0].ToString());
            iMI = int.Parse(strTemp[1].ToString());
            // Hours of 24 or more are split into days and remaining hours before the TimeSpan is
            // built.
            if (iHH >= 24)
            {
                int iH = iHH / 24;
                iHH = iHH - (iH * 24);
                tsOut = new TimeSpan(iH, iHH, iMI, 0);
            }else
            {
                tsOut = new TimeSpan(0, iHH, iMI, 0);
            }
            if (strMoto == null || strMoto == "")
            {
                tsMoto = new TimeSpan(0, 0, 0, 0);
            }
            else
            {
                strTemp = strMoto.ToString().Split(":");
                iHH = int.Parse(strTemp[0].ToString());
                iMI = int.Parse(strTemp[1].ToString());
                if (iHH >= 24)
                {
                    int iH = iHH / 24;
                    iHH = iHH - (iH * 24);
                    tsMoto = new TimeSpan(iH, iHH, iMI, 0);
                }
                else
                {
                    tsMoto = new TimeSpan(0, iHH, iMI, 0);
                }
            }
            tsAdd = tsOut + tsMoto;
            // A minus sign in either input, as in "-3:00", can make the sum negative, which
            // returns "".
            if (tsAdd < TimeSpan.Zero)
            {
                strout = "";
                return strout;
            }
            iDayhh = tsAdd.Days;
            if (iDayhh > 0)
            {
                dtOut = DateTime.Parse(tsAdd.Hours.ToString() + ":" + tsAdd.Minutes.ToString());
                iHH = (iDayhh * 24) + dtOut.Hour;
                strout = iHH.ToString("00") + ":" + dtOut.ToString("mm");
            }
            else
            {
                if (tsAdd < TimeSpan.Zero) { tsAdd = TimeSpan.Parse("0:00"); }
                strout = tsAdd.Hours.ToString() + ":" + tsAdd.Minutes.ToString();
            }
            return strout;
        }

        public string CalcTimeAve(string strIn, string strSuu)
        {
            // Divides one "H:MM" duration by strSuu, or by 12 when strSuu is empty, and formats
            // the result like CalcTimeSum. "30:00" over 12 gives "2:30", and "300:00" over 12
            // gives "25:00".
            string strout;
            strout = "";
            TimeSpan tsOut = new TimeSpan(0, 0, 0, 0);
            TimeSpan tsAdd;
            int iSuu = 12;
            int iHH, iMI;
            int iDayhh;
            DateTime dtOut;
            if (strIn == null || strIn == "")
            {
                strout = "";
                return strout;
            }
            string[] strTemp = strIn.ToString().Split(":");
            iHH = int.Parse(strTemp[0].ToString());
            iMI = int.Parse(strTemp[1].ToString());
            if (iHH >= 24)
            {
                int iH = iHH / 24;
                iHH = iHH - (iH * 24);
                tsOut = new TimeSpan(iH, iHH, iMI, 0);
            }
            else
            {
                tsOut = new TimeSpan(0, iHH, iMI, 0);
            }
            if (strSuu == null || strSuu == "")
            {
                iSuu = 12;
            }
            else
            {
                iSuu = int.Parse(strSuu);
            }
            // TimeSpan division keeps fractions below a minute in the ticks, but only whole
            // minutes are printed. For example, 10:00 over 7 is about 85.7 minutes and prints as
            // "1:25".
            tsAdd = tsOut / iSuu;
            if (tsAdd < TimeSpan.Zero)
            {
                strout = "";
                return strout;
            }
            iDayhh = tsAdd.Days;
            if (iDayhh > 0)
            {
                dtOut = DateTime.Parse(tsAdd.Hours.ToString() + ":" + tsAdd.Minutes.ToString());
                iHH = (iDayhh * 24) + dtOut.Hour;
                strout = iHH.ToString("00") + ":" + dtOut.ToString("mm");
            }
            else
            {
                if (tsAdd < TimeSpan.Zero) { tsAdd = TimeSpan.Parse("0:00"); }
                strout = tsAdd.Hours.ToString() + ":" + tsAdd.Minutes.ToString();
            }
            return strout;
        }
        public string[] LookupConfig(int intCno)
        {
            // Reads the Config row whose configno equals intCno and returns its columns as 19
            // strings, in the order assigned below, with "" for null columns. When there is no
            // match, all 19 slots stay "". InsertErrorlist takes the names from [1] and [2], the
            // error text from [5], and the values in [6] and [7] from this result.
            string[] strRtn = new string[19];
            strRtn[0] = ""; strRtn[1] = ""; strRtn[2] = ""; strRtn[3] = ""; strRtn[4] = ""; strRtn[5] = ""; strRtn[6] = "";
            strRtn[7] = ""; strRtn[8] = ""; strRtn[9] = ""; strRtn[10] = ""; strRtn[11] = ""; strRtn[12] = "";
            strRtn[13] = ""; strRtn[14] = ""; strRtn[15] = ""; strRtn[16] = ""; strRtn[17] = ""; strRtn[18] = "";
            ent = new Context();
            // Take(1) caps the result at one row, so the loop copies at most one record.
            Configs = ent.Config.Where(t => t.configno.Equals(intCno)).OrderByDescending(t => t.configno).Take(1).ToList();

            foreach (var getdata in Configs)
            {
                strRtn[0] = getdata.configno.ToString(); 
                if (getdata.nm1 == null) { strRtn[1] = ""; } else { strRtn[1] = getdata.nm1.ToString(); }
                if (getdata.nm2 == null) { strRtn[2] = ""; } else { strRtn[2] = getdata.nm2.ToString(); }
                if (getdata.syubetsu == null) { strRtn[3] = ""; } else { strRtn[3] = getdata.syubetsu.ToString(); }
                if (getdata.kikan == null) { strRtn[4] = ""; } else { strRtn[4] = getdata.kikan.ToString(); }
                if (getdata.errornm == null) { strRtn[5] = ""; } else { strRtn[5] = getdata.errornm.ToString(); }
                if (getdata.ihan == null) { strRtn[6] = ""; } else { strRtn[6] = getdata.ihan.ToString(); }
                if (getdata.doryoku == null) { strRtn[7] = ""; } else { strRtn[7] = getdata.doryoku.ToString(); }
                if (getdata.ihanbiko == null) { strRtn[8] = ""; } else { strRtn[8] = getdata.ihanbiko.ToString(); }
                if (getdata.typedate == null) { strRtn[9] = ""; } else { strRtn[9] = getdata.typedate.ToString(); }
                if (getdata.typetime == null) { strRtn[10] = ""; } else { strRtn[10] = getdata.typetime.ToString(); }
                if (getdata.reigai == null) { strRtn[11] = ""; } else { strRtn[11] = getdata.reigai.ToString(); }
                if (getdata.jisyou == null) { strRtn[12] = ""; } else { strRtn[12] = getdata.jisyou.ToString(); }
                if (getdata.jiyuu == null) { strRtn[13] = ""; } else { strRtn[13] = getdata.jiyuu.ToString(); }
                if (getdata.jyoumu == null) { strRtn[14] = ""; } else { strRtn[14] = getdata.jyoumu.ToString(); }
                if (getdata.symbol == null) { strRtn[15] = ""; } else { strRtn[15] = getdata.symbol.ToString(); }
                if (getdata.tani == null) { strRtn[16] = ""; } else { strRtn[16] = getdata.tani.ToString(); }
                if (getdata.kijyun == null) { strRtn[17] = ""; } else { strRtn[17] = getdata.kijyun.ToString(); }
                if (getdata.jyouken == null) { strRtn[18] = ""; } else { strRtn[18] = getdata.jyouken.ToString(); }
            }
            ent.Dispose();
            return strRtn;
        }
        public string[] LookupUntensya(string strUid)
        {
            // Reads one Vuntensya row by Uid into 16 strings. Slots filled through "?." hold null
            // rather than "" when the column is null, while [14] and [15] are turned into "". [12]
            // and [13] both carry kisanbi. When there is no match, every slot stays "".
            string[] strRtn = new string[16];
            strRtn[0] = ""; strRtn[1] = ""; strRtn[2] = ""; strRtn[3] = ""; strRtn[4] = ""; strRtn[5] = ""; strRtn[6] = "";
            strRtn[7] = ""; strRtn[8] = ""; strRtn[9] = ""; strRtn[10] = ""; strRtn[11] = ""; strRtn[12] = "";
            strRtn[13] = ""; strRtn[14] = ""; strRtn[15] = "";
            ent = new Context();
            Vuntensyas = ent.Vuntensya.Where(t => t.Uid.Equals(strUid)).OrderByDescending(t => t.Uid).Take(1).ToList();
            foreach (var getdata in Vuntensyas)
            {
                strRtn[0] = getdata.Unm.ToString();
                strRtn[1] = getdata.Sono.ToString();
                strRtn[2] = getdata.kid?.ToString();
                strRtn[3] = getdata.knm?.ToString();
                strRtn[4] = getdata.jid?.ToString();
                strRtn[5] = getdata.jnm?.ToString();
                strRtn[6] = getdata.bid?.ToString();
                strRtn[7] = getdata.bnm?.ToString();
                strRtn[8] = getdata.htrd_hhmm?.ToString();
                strRtn[9] = getdata.strd_hhmm?.ToString();
                strRtn[10] = getdata.bunkyu?.ToString();
                strRtn[11] = getdata.ferry?.ToString();
                strRtn[12] = getdata.kisanbi?.ToString();
                strRtn[13] = getdata.kisanbi?.ToString();
                if (getdata.type== null) { strRtn[14] = ""; } else { strRtn[14] = getdata.type.ToString(); }
                if (getdata.jmkei == null) { strRtn[15] = ""; } else { strRtn[15] = getdata.jmkei.ToString(); }
            }
            ent.Dispose();
            return strRtn;
        }
        public string[] LookupUntensyaNM(string strUnm)
        {
            // Looks up rows by name and fetches up to ten of them. Each row overwrites the array,
            // so the result describes the last row read. All candidates share the same Unm, so the
            // sort gives no order among them. [14] and [16] both carry type.
            string[] strRtn = new string[17];
            strRtn[0] = ""; strRtn[1] = ""; strRtn[2] = ""; strRtn[3] = ""; strRtn[4] = ""; strRtn[5] = ""; strRtn[6] = "";
            strRtn[7] = ""; strRtn[8] = ""; strRtn[9] = ""; strRtn[10] = ""; strRtn[11] = ""; strRtn[12] = "";
            strRtn[13] = ""; strRtn[14] = ""; strRtn[15] = ""; strRtn[16] = "";
            ent = new Context();
            Vuntensyas = ent.Vuntensya.Where(t => t.Unm.Equals(strUnm)).OrderByDescending(t => t.Unm).Take(10).ToList();
            foreach (var getdata in Vuntensyas)
            {
                strRtn[0] = getdata.Uid.ToString();
                strRtn[1] = getdata.Unm.ToString();
                strRtn[2] = getdata.Sono.ToString();
                strRtn[3] = getdata.kid?.ToString();
                strRtn[4] = getdata.knm?.ToString();
                strRtn[5] = getdata.jid?.ToString();
                strRtn[6] = getdata.jnm?.ToString();
                strRtn[7] = getdata.bid?.ToString();
                strRtn[8] = getdata.bnm?.ToString();
                strRtn[9] = getdata.htrd_hhmm?.ToString();
                strRtn[10] = getdata.strd_hhmm?.ToString();
                strRtn[11] = getdata.bunkyu?.ToString();
                strRtn[12] = getdata.ferry?.ToString();
                strRtn[13] = getdata.kisanbi?.ToString();
                if (getdata.type == null) { strRtn[14] = ""; } else { strRtn[14] = getdata.type.ToString(); }
                if (getdata.jmkei == null) { strRtn[15] = ""; } else { strRtn[15] = getdata.jmkei.ToString(); }
                if (getdata.type == null) { strRtn[16] = ""; } else { strRtn[16] = getdata.type.ToString(); }

            }
            ent.Dispose();
            return strRtn;
        }
        public string[] LookupUnkou(string strUid, DateTime dtHi)
        {
            // Reads one Unkou row whose Uid matches and whose hi equals dtHi exactly, time part
            // included, into 10 strings in the order below. When there is no match, all slots stay
            // "".
            string[] strRtn = new string[10];
            strRtn[0] = ""; strRtn[1] = ""; strRtn[2] = ""; strRtn[3] = ""; strRtn[4] = ""; strRtn[5] = ""; strRtn[6] = "";
            strRtn[7] = ""; strRtn[8] = ""; strRtn[9] = "";
            ent = new Context();
            Unkous = ent.Unkou.Where(t => t.Uid.Equals(strUid) && t.hi == dtHi ).OrderByDescending(t => t.Uid).Take(1).ToList();
            foreach (var getdata in Unkous)
            {
                strRtn[0] = getdata.Unkouno.ToString();
                strRtn[1] = getdata.Uid.ToString();
                // hi is converted with the current culture's default DateTime format, so callers
                // that parse [2] depend on that culture.
                strRtn[2] = getdata.hi.ToString();
                strRtn[3] = getdata.yyyymmdd;
                strRtn[4] = getdata.hino.ToString();
                strRtn[5] = getdata.sthhmm.ToString();
                strRtn[6] = getdata.edhhmm.ToString();
                strRtn[7] = getdata.kshhmm.ToString();
                strRtn[8] = getdata.jmkei.ToString();
                strRtn[9] = getdata.syubet.ToString();
            }
            ent.Dispose();
            return strRtn;
        }
        public int LookupUnkouNo(int intUnkono)
        {
            // Returns the Unkouno of the Unkou row with that number, or 0 when there is none, so a
            // non-zero result confirms that the number exists.
            int intRtn=0;
            string[] strRtn= new string[10];
            strRtn[0] = ""; strRtn[1] = ""; strRtn[2] = ""; strRtn[3] = ""; strRtn[4] = ""; strRtn[5] = ""; strRtn[6] = "";
            strRtn[7] = ""; strRtn[8] = ""; strRtn[9] = "";
            ent = new Context();
            Unkous = ent.Unkou.Where(t => t.Unkouno.Equals(intUnkono)).OrderByDescending(t => t.Uid).Take(1).ToList();
            foreach (var getdata in Unkous)
            {
                strRtn[0] = getdata.Unkouno.ToString();
                strRtn[1] = getdata.Uid.ToString();
                strRtn[2] = getdata.hi.ToString();
                strRtn[3] = getdata.yyyymmdd;
                strRtn[4] = getdata.hino.ToString();
                strRtn[5] = getdata.sthhmm.ToString();
                strRtn[6] = getdata.edhhmm.ToString();
                strRtn[7] = getdata.kshhmm.ToString();
                strRtn[8] = getdata.jmkei.ToString();
                strRtn[9] = getdata.syubet.ToString();
                intRtn= int.Parse(getdata.Unkouno.ToString());
            }
            ent.Dispose();
            return intRtn;
        }
        public string[] LookupUnkoukei(string strUid, DateTime dtHi,int intHino)
        {
            // Runs the same Unkou query by Uid and exact day as LookupUnkou and returns the same
            // 10-slot layout.
            string[] strRtn = new string[10];
            strRtn[0] = ""; strRtn[1] = ""; strRtn[2] = ""; strRtn[3] = ""; strRtn[4] = ""; strRtn[5] = ""; strRtn[6] = "";
            strRtn[7] = ""; strRtn[8] = ""; strRtn[9] = "";
            ent = new Context();
            Unkous = ent.Unkou.Where(t => t.Uid.Equals(strUid) && t.hi == dtHi ).OrderByDescending(t => t.Uid).Take(1).ToList();
            foreach (var getdata in Unkous)
            {
                strRtn[0] = getdata.Unkouno.ToString();
                strRtn[1] = getdata.Uid.ToString();
                strRtn[2] = getdata.hi.ToString();
                strRtn[3] = getdata.yyyymmdd;
                strRtn[4] = getdata.hino.ToString();
                strRtn[5] = getdata.sthhmm.ToString();
                strRtn[6] = getdata.edhhmm.ToString();
                strRtn[7] = getdata.kshhmm.ToString();
                strRtn[8] = getdata.jmkei.ToString();
                strRtn[9] = getdata.syubet.ToString();
            }
            ent.Dispose();
            return strRtn;
        }
        public string[] LookupUnkoukeiKs(string strUid, DateTime dtHi,string strOpt)
        {
            // Finds one neighbouring Unkoukei row for the same uid whose kswarihhmm is non-empty
            // and whose jmkei is one of the two listed values. "前", which is also chosen for an
            // empty strOpt, takes the latest row before dtHi; "後" takes the earliest row after it.
            // The row fills 11 strings, with jmkei in both [3] and [8]. When there is no match,
            // all slots stay "".
            string[] strRtn = new string[11];
            strRtn[0] = ""; strRtn[1] = ""; strRtn[2] = ""; strRtn[3] = ""; strRtn[4] = ""; strRtn[5] = ""; strRtn[6] = "";
            strRtn[7] = ""; strRtn[8] = ""; strRtn[9] = ""; strRtn[10] = "";
            if (strOpt == "") { strOpt = "前"; }
            ent = new Context();

            if (strOpt == "前")
            {
                Unkoukeis = ent.Unkoukei.Where(t => t.uid.Equals(strUid) && t.hi < dtHi && t.kswarihhmm != ""&& (t.jmkei.Equals("車庫待ち隔勤")|| t.jmkei.Equals("隔勤"))).OrderByDescending(t => t.hi).Take(1).ToList();
            }
            if (strOpt=="後")
            {
                Unkoukeis = ent.Unkoukei.Where(t => t.uid.Equals(strUid) && t.hi > dtHi && t.kswarihhmm != "" && (t.jmkei.Equals("車庫待ち隔勤") || t.jmkei.Equals("隔勤"))).OrderBy(t => t.hi).Take(1).ToList();
            }
            foreach (var getdata in Unkoukeis)
            {
                strRtn[0] = getdata.ukeino.ToString();
                strRtn[1] = getdata.uid.ToString();
                strRtn[2] = getdata.hi.ToString();
                strRtn[3] = getdata.jmkei.ToString();
                strRtn[4] = getdata.hino.ToString();
                strRtn[5] = getdata.sthhmm.ToString();
                strRtn[6] = getdata.edhhmm.ToString();
                strRtn[7] = getdata.kswhhmm.ToString();
                strRtn[8] = getdata.jmkei.ToString();
                strRtn[9] = getdata.kswarihhmm.ToString();
                strRtn[10] = getdata.kswnasihhmm.ToString();
            }
            ent.Dispose();
            return strRtn;
        }
        public string[] LookupSosiki(string strSono)
        {
            // Reads the Soshiki row for a numeric sono into 26 strings. [0] and [1] both hold
            // sono, [18] and [21] both hold type, and [24] and [25] stay "". Input that is empty
            // after trimming, or that contains characters other than digits and '.', returns all
            // "".
            string[] strRtn = new string[26];
            strRtn[0] = ""; strRtn[1] = ""; strRtn[2] = ""; strRtn[3] = ""; strRtn[4] = ""; strRtn[5] = ""; strRtn[6] = "";
            strRtn[7] = ""; strRtn[8] = ""; strRtn[9] = ""; strRtn[10] = ""; strRtn[11] = ""; strRtn[12] = "";
            strRtn[13] = ""; strRtn[14] = ""; strRtn[15] = ""; strRtn[16] = ""; strRtn[17] = ""; strRtn[18] = "";
            strRtn[19] = ""; strRtn[20] = ""; strRtn[21] = ""; strRtn[22] = ""; strRtn[23] = ""; strRtn[24] = ""; strRtn[25] = "";
            strSono = strSono.Trim();
            if (strSono == "" || strSono == null) { return strRtn; }
            if (System.Text.RegularExpressions.Regex.IsMatch(strSono, "^[.0-9]*$") == false) { return strRtn; }
            int intSono=0;
            intSono = int.Parse(strSono);
            ent = new Context();
            Soshikis = ent.Soshiki.Where(t => t.sono.Equals(intSono)).Take(1).ToList();
            foreach (var getdata in Soshikis)
            {
                strRtn[0] = getdata.sono.ToString(); 
                strRtn[1] = getdata.sono.ToString(); 
                if (getdata.kid == null) { strRtn[2] = ""; } else { strRtn[2] = getdata.kid.ToString(); }
                if (getdata.knm == null) { strRtn[3] = ""; } else { strRtn[3] = getdata.knm.ToString(); }
                if (getdata.jid == null) { strRtn[4] = ""; } else { strRtn[4] = getdata.jid.ToString(); }
                if (getdata.jnm == null) { strRtn[5] = ""; } else { strRtn[5] = getdata.jnm.ToString(); }
                if (getdata.bid == null) { strRtn[6] = ""; } else { strRtn[6] = getdata.bid.ToString(); }
                if (getdata.bnm == null) { strRtn[7] = ""; } else { strRtn[7] = getdata.bnm.ToString(); }
                if (getdata.kisanbi == null) { strRtn[8] = ""; } else { strRtn[8] = getdata.kisanbi.ToString(); }
                if (getdata.htrd_hhmm == null) { strRtn[9] = ""; } else { strRtn[9] = getdata.htrd_hhmm.ToString(); }
                if (getdata.strd_hhmm == null) { strRtn[10] = ""; } else { strRtn[10] = getdata.strd_hhmm.ToString(); }
                if (getdata.bunkyu == null) { strRtn[11] = ""; } else { strRtn[11] = getdata.bunkyu.ToString(); }
                if (getdata.ferry == null) { strRtn[12] = ""; } else { strRtn[12] = getdata.ferry.ToString(); }
                if (getdata.syotei1d == null) { strRtn[13] = ""; } else { strRtn[13] = getdata.syotei1d.ToString(); }
                if (getdata.syotei1w == null) { strRtn[14] = ""; } else { strRtn[14] = getdata.syotei1w.ToString(); }
                if (getdata.kyoutei1d == null) { strRtn[15] = ""; } else { strRtn[15] = getdata.kyoutei1d.ToString(); }
                if (getdata.kyoutei1m== null) { strRtn[16] = ""; } else { strRtn[16] = getdata.kyoutei1m.ToString(); }
                if (getdata.kyoutei36 == null) { strRtn[17] = ""; } else { strRtn[17] = getdata.kyoutei36.ToString(); }
                if (getdata.type == null) { strRtn[18] = ""; } else { strRtn[18] = getdata.type.ToString(); }
                if (getdata.jmkei == null) { strRtn[19] = ""; } else { strRtn[19] = getdata.jmkei.ToString(); }
                if (getdata.smachisuu == null) { strRtn[20] = ""; } else { strRtn[20] = getdata.smachisuu.ToString(); }
                if (getdata.type == null) { strRtn[21] = ""; } else { strRtn[21] = getdata.type.ToString(); }
                if (getdata.ksencyo == null) { strRtn[22] = ""; } else { strRtn[22] = getdata.ksencyo.ToString(); }
                if (getdata.busknr == null) { strRtn[23] = ""; } else { strRtn[23] = getdata.busknr.ToString(); }
            }
            ent.Dispose();
            return strRtn;
        }
        public string[] LookupSosikiNM(string strJnm)
        {
            // Reads the first Soshiki row whose jnm equals the trimmed name into 13 strings. [0]
            // and [3] both hold knm, and "?." leaves null for null columns. An empty name returns
            // all "".
            string[] strRtn = new string[13];
            strRtn[0] = ""; strRtn[1] = ""; strRtn[2] = ""; strRtn[3] = ""; strRtn[4] = ""; strRtn[5] = ""; strRtn[6] = "";
            strRtn[7] = ""; strRtn[8] = ""; strRtn[9] = ""; strRtn[10] = ""; strRtn[11] = ""; strRtn[12] = "";
            strJnm = strJnm.Trim();
            if (strJnm == "" || strJnm == null) { return strRtn; }
            ent = new Context();
            Soshikis = ent.Soshiki.Where(t => t.jnm.Equals(strJnm)).Take(1).ToList();
            foreach (var getdata in Soshikis)
            {
                strRtn[0] = getdata.knm?.ToString(); 
                strRtn[1] = getdata.sono.ToString();
                strRtn[2] = getdata.kid?.ToString();
                strRtn[3] = getdata.knm?.ToString();
                strRtn[4] = getdata.jid?.ToString();
                strRtn[5] = getdata.jnm?.ToString();
                strRtn[6] = getdata.bid?.ToString();
                strRtn[7] = getdata.bnm?.ToString();
                strRtn[8] = getdata.kisanbi?.ToString();
                strRtn[9] = getdata.htrd_hhmm?.ToString();
                strRtn[10] = getdata.strd_hhmm?.ToString();
                strRtn[11] = getdata.bunkyu?.ToString();
                strRtn[12] = getdata.ferry?.ToString();
            }
            ent.Dispose();
            return strRtn;
        }
        public int GetUnixTime(string strDT,string strTM)
        {
            // Turns a date string plus an "H:MM" time, whose hours may run past 23, into seconds
            // since the Unix epoch. The local clock value is treated as if it were UTC, with no
            // zone shift. Example: a date D with "25:30" gives 1530 minutes, which is one day, 1
            // hour and 30 minutes, so the result is the value for D+1 at 01:30. An empty date or
            // time returns 0.
            DateTime dtA,dtB;
            DateTime dtOriginUtc = new DateTime(1970, 1, 1, 0, 0, 0);
            if (strDT == "") { return 0; }
            if (strTM == "") { return 0; }
            dtA = DateTime.Parse(strDT + " 00:00:00"); 
            int intTM = CalcTPosM(strTM);
            int intMM,intHH, intMI;
            int intOut=0;
            // Times under 1440 minutes are valid clock times and are parsed directly together with
            // the date.
            if (intTM < 1440)
            {
                dtA = DateTime.Parse(strDT + " "+strTM+ ":00");
            }
            else
            {
                //日を超える場合
                intHH = (int)(intTM / 1440);
                // Here intHH counts whole days and intMM whole hours of what remains, so 1530
                // splits into 1 day, 1 hour and 30 minutes.
                intMI = intTM - (intHH * 1440);
                intMM = (int)(intMI / 60);
                intMI = intMI - (intMM * 60);

                dtA = DateTime.Parse(strDT + " 00:00:00");
                dtA = dtA.AddDays(intHH);
                dtA = dtA.AddHours(intMM);
                dtA = dtA.AddMinutes(intMI);
            }
            // The seconds are cast to int, so the value must fit in a 32-bit signed integer.
            intOut= (int)( dtA.Subtract(dtOriginUtc).TotalSeconds);
            return intOut;
        }

        public DateTime GetYMDHM_UnixTime(int intIn)
        {
            DateTime dtRtn;
            // FromUnixTimeSeconds(...).DateTime gives the UTC clock value with Kind Unspecified.
            // This mirrors the zone-free arithmetic in GetUnixTime, so a round trip returns the
            // same wall-clock time.
            dtRtn = DateTimeOffset.FromUnixTimeSeconds(intIn).DateTime;
            return dtRtn;
        }
        public int GetMm_UnixTime(int intIn)
        {
            int intOut;
            // Converts seconds to whole minutes with integer division, which truncates toward
            // zero: 125 gives 2 and -125 gives -2.
            if (intIn == 0)
            {
                intOut = 0;
            }
            else
            {
                intOut = (int)(intIn / 60);
            }
            return intOut;
        }
        public int GetMmPos_UnixTime(string strDT, int intIn)
        {
            int intOut,intMM,intStart,intHH, intMI;
            DateTime dtStart = DateTime.Parse(strDT);
            // Returns the minutes from midnight of strDT's day to the instant intIn, both on the
            // zone-free scale of GetUnixTime. With intIn from GetUnixTime(D, "25:30") and strDT
            // set to D, the result is 1530. An intIn of 0 returns 0.
            if (intIn == 0)
            {
                intOut = 0;
            }
            else
            {
                // The date is rendered with "yyyy/MM/dd" and fed back through GetUnixTime with
                // "00:00" to get the start of that day in seconds.
                intStart = GetUnixTime(dtStart.ToString("yyyy/MM/dd"), "00:00");
                intOut= GetMm_UnixTime(intIn - intStart);
            }
            return intOut;
        }
        public string GetSinya_UnixTime(int intSt,int intEd)
        {
            int intSin, intUpTo, iHH2TSUI;
            intSin = 0;
            int intSHH, intEHH, intTmp, intDt, intTmpDt;
            string strLog = "";
            DateTime dtSt, dtEd,dtTmpSt,dtTmpEd;
            strLog = "";

            intSHH = GetMm_UnixTime(intSt);
            intEHH = GetMm_UnixTime(intEd);
            DateTime dtStart = GetYMDHM_UnixTime(intSt);
            dtStart = GetYMDHM_UnixTime(intSt);
            dtEd = GetYMDHM_UnixTime(intEd);


            intTmp = intSt;
            // Walks from intSt to intEd in 60-second steps and counts each step whose wall-clock
            // hour is 22, 23 or 0–4, then prints the count as "HH:MM". Each step stands for the
            // minute that begins at i, so a trailing partial minute is counted. Example: 21:30 to
            // 23:00 on one day visits 90 minutes, of which 22:00–22:59 count, giving "01:00". An
            // end at or before the start returns "00:00".
            for (int i = intTmp; i < intEd; i+=60)
            {
                dtTmpSt = GetYMDHM_UnixTime(i);
                if (dtTmpSt.Hour > 21)
                {
                    intSin++;
                }
                if (dtTmpSt.Hour < 5)
                {
                    intSin++;
                }
            }
            intUpTo = (int)(intSin / 60);
            iHH2TSUI = intSin - (intUpTo * 60);
            return intUpTo.ToString("00") + ":" + iHH2TSUI.ToString("00");
        }

        //出勤から最大日数チェック
        public int GetDayMax(string strSt, string strEd,int intMaxDay)
        {
            // Returns 1 when strEd is later than strSt plus intMaxDay days and 0 otherwise. It
            // returns 9 when either string is empty or intMaxDay is 0. Example: start D 08:00, a
            // maximum of 2, and end D+2 09:00 give 1, while an end of exactly D+2 08:00 gives 0.
            int intOut = 9;
            if (strSt == "") { return intOut; }
            if (strEd == "") { return intOut; }
            if(intMaxDay == 0) { return intOut; }
            DateTime dtStart = DateTime.Parse(strSt);
            DateTime dtEd = DateTime.Parse(strEd);
            DateTime dtEd2 = dtStart.AddDays(intMaxDay);
            intOut = 0;
            // The comparison keeps the time of day, so an end one minute past the limit already
            // returns 1.
            if (dtEd2 < dtEd)
            {
                intOut = 1;
            }
            return intOut;
        }
        //********************************************
        //起算日検査
        //********************************************
        public string GetKisan(string strKisan)
        {
            // Checks an "MMDD" start day. It returns "0" when the day is valid, "1" after showing
            // a warning, and "" for null or empty input. The first four characters must be digits,
            // because they go to int.Parse without a catch; any further characters are ignored.
            string strOut = "1";
            DateTime dtTime = DateTime.Now;
            DateTime dtTemp = DateTime.Now;
            int iYear;
            int iMonth;
            int iDay;
            if (strKisan == null || strKisan == "")
            {
                strOut = "";
                return strOut;
            }
            if (strKisan.Length < 4)
            {
                System.Windows.MessageBox.Show("桁数が足りません", "MMDDの書式で入力して下さい", MessageBoxButton.OK, MessageBoxImage.Warning);
                return strOut;
            }
            // "0229" is refused regardless of the year; other days are checked against the current
            // year below.
            if (strKisan == "0229")
            {
                System.Windows.MessageBox.Show("起算日にうるう日は設定できません\n0228に変更して下さい", "正常な処理が出来ません", MessageBoxButton.OK, MessageBoxImage.Warning);
                return strOut;
            }
            iYear = dtTime.Year;
            iMonth = int.Parse(strKisan.Substring(0, 2));
            iDay = int.Parse(strKisan.Substring(2, 2));
            // TryParse follows the current culture. For example, "1332" fails here and shows the
            // settings-error warning.
            if (DateTime.TryParse(iYear.ToString() + "/" + iMonth.ToString() + "/" + iDay.ToString(), out dtTemp) == false)
            {
                System.Windows.MessageBox.Show("起算日の設定に誤りがあります", "正常な処理が出来ません", MessageBoxButton.OK, MessageBoxImage.Warning);
                return strOut;
            }
            strOut = "0";
            return strOut;
        }


        //********************************************
        //起算日開始日取得
        //********************************************
        public string GetKisanst(string strKisan, string strPos)
        {
            // Returns, as "yyyy/MM/dd", the most recent occurrence of the "MMDD" day in strKisan
            // that is not after strPos. The day is first placed in strPos's year. If that date
            // doesn't exist, the day is reduced by one, so 0229 in a non-leap year becomes 02/28.
            // Example with "0401": a strPos of Y/03/15 gives (Y−1)/04/01, and Y/05/01 gives
            // Y/04/01.
            DateTime dtPos = DateTime.Now;
            DateTime dtSt = DateTime.Now;
            int intMonth;
            int intDay;
            if (strPos == null || strPos == "") { return ""; }
            if (strKisan == null || strKisan == "") { return ""; }
            intMonth = int.Parse(strKisan.Substring(0, 2));
            intDay = int.Parse(strKisan.Substring(2, 2));
            dtPos = DateTime.Parse(strPos);
            if (DateTime.TryParse(dtPos.ToString("yyyy") + "/" + intMonth.ToString() + "/" + intDay.ToString(), out dtSt) == false)
            {
                intDay -= 1;
                dtSt = DateTime.Parse(dtPos.ToString("yyyy") + "/" + intMonth.ToString() + "/" + intDay.ToString());
            }
            // The comparison includes strPos's time of day, and the start date itself counts as
            // inside its own period.
            if (dtPos < dtSt) { dtSt = dtSt.AddYears(-1); }
            return dtSt.ToString("yyyy/MM/dd");
        }

        //年度起算日の終了日
        public string GetKisaned(string strKisanst)
        {
            // Returns the day before the same date one year later; for example, a start of Y/04/01
            // ends on (Y+1)/03/31.
            DateTime dtSt = DateTime.Now;
            if (strKisanst == null || strKisanst == "") { return ""; }
            dtSt = DateTime.Parse(strKisanst);
            dtSt = dtSt.AddYears(1);
            dtSt = dtSt.AddDays(-1);
            return dtSt.ToString("yyyy/MM/dd");
        }
        //月度起算日
        public string GetKisanmmst(string strKisanst, string strPos)
        {
            // Only the day number of strKisanst is used, and strPos supplies the year and month.
            // Example: a start day of 20 and a strPos of Y/06/10 give Y/06/20.
            DateTime dtSt = DateTime.Now;
            DateTime dtOut = DateTime.Now;
            DateTime dtPos = DateTime.Now;
            if (strPos == null || strPos == "") { return ""; }
            if (strKisanst == null || strKisanst == "") { return ""; }
            dtSt = DateTime.Parse(strKisanst);
            dtPos = DateTime.Parse(strPos);
            // The start day of the month is applied to strPos's month. A day that month lacks
            // (e.g. 31) is moved to the last day of that month.
            dtOut= DateTime.Parse(dtPos.ToString("yyyy") + "/" + dtPos.ToString("MM") + "/" + Math.Min(dtSt.Day, DateTime.DaysInMonth(dtPos.Year, dtPos.Month)).ToString("00"));
            return dtOut.ToString("yyyy/MM/dd");
        }
        //月度起算日
        public string GetKisanmmym(string strKisanst, string strPos)
        {
            // Places the day the same way as GetKisanmmst but returns only the year and month as
            // "yyyyMM", for example "Y06", for use as a month key.
            DateTime dtSt = DateTime.Now;
            DateTime dtOut = DateTime.Now;
            DateTime dtPos = DateTime.Now;
            if (strPos == null || strPos == "") { return ""; }
            if (strKisanst == null || strKisanst == "") { return ""; }
            dtSt = DateTime.Parse(strKisanst);
            dtPos = DateTime.Parse(strPos);
            dtOut = DateTime.Parse(dtPos.ToString("yyyy") + "/" + dtPos.ToString("MM") + "/" + Math.Min(dtSt.Day, DateTime.DaysInMonth(dtPos.Year, dtPos.Month)).ToString("00"));
            return dtOut.ToString("yyyyMM");
        }
        public string GetKisanmmed(string strKisanst)
        {
            // Returns one month later minus one day; for example, Y/04/15 ends on Y/05/14.
            // AddMonths clamps to the end of a shorter month, so a Y/01/31 start gives the day
            // before the last day of February.
            DateTime dtSt = DateTime.Now;
            DateTime dtOut = DateTime.Now;
            if (strKisanst == null || strKisanst == "") { return ""; }
            dtSt = DateTime.Parse(strKisanst);
            dtOut = dtSt.AddMonths(1);
            dtOut = dtOut.AddDays(-1);
            return dtOut.ToString("yyyy/MM/dd");
        }
        //週１起算日
        public string GetKisanw1st(string strKisanst, string strPos)
        {
            // Returns the start of the 7-day block, counted from strKisanst, that contains strPos.
            // Example: with start Y/04/01 and strPos Y/04/16, the dates 04/08 and 04/15 are not
            // after strPos but 04/22 is, so the result is Y/04/15. A strPos before the end of the
            // first block returns strKisanst itself, even if strPos is earlier than it. The loop
            // steps one block at a time.
            DateTime dtSt = DateTime.Now;
            DateTime dtOut = DateTime.Now;
            DateTime dtTemp = DateTime.Now;
            DateTime dtPos = DateTime.Now;
            if(strPos == null || strPos == "") { return ""; }
            if (strKisanst == null || strKisanst == "") { return ""; }
            dtSt = DateTime.Parse(strKisanst);
            dtPos = DateTime.Parse(strPos);
            dtTemp = dtSt.AddDays(7);
            for(; dtTemp <= dtPos; )
            {
                dtTemp = dtTemp.AddDays(7);
            }
            dtOut = dtTemp.AddDays(-7);
            return dtOut.ToString("yyyy/MM/dd");
        }
        public string GetKisanw1ed(string strWst)
        {
            DateTime dtSt = DateTime.Now;
            DateTime dtOut = DateTime.Now;
            if (strWst == null || strWst == "") { return ""; }
            dtSt = DateTime.Parse(strWst);
            // A block spans seven days, so it ends six days after its start.
            dtOut = dtSt.AddDays(6);
            return dtOut.ToString("yyyy/MM/dd");
        }
        //週２起算日
        public string GetKisanw2st(string strKisanst, string strPos)
        {
            // Works like GetKisanw1st with 14-day blocks: a start of Y/04/01 and a strPos of
            // Y/04/20 give Y/04/15.
            DateTime dtSt = DateTime.Now;
            DateTime dtOut = DateTime.Now;
            DateTime dtTemp = DateTime.Now;
            DateTime dtPos = DateTime.Now;
            if (strPos == null || strPos == "") { return ""; }
            if (strKisanst == null || strKisanst == "") { return ""; }
            dtSt = DateTime.Parse(strKisanst);
            dtPos = DateTime.Parse(strPos);
            dtTemp = dtSt.AddDays(14);
            for (; dtTemp <= dtPos;)
            {
                dtTemp = dtTemp.AddDays(14);
            }
            dtOut = dtTemp.AddDays(-14);
            return dtOut.ToString("yyyy/MM/dd");
        }
        public string GetKisanw2ed(string strWst)
        {
            DateTime dtSt = DateTime.Now;
            DateTime dtOut = DateTime.Now;
            if (strWst == null || strWst == "") { return ""; }
            dtSt = DateTime.Parse(strWst);
            // Returns the last day of a 14-day block.
            dtOut = dtSt.AddDays(13);
            return dtOut.ToString("yyyy/MM/dd");
        }
        //週４起算日
        public (String,String) GetKisanw4st(string strKisanst, string strPos)
        {
            // Uses the same stepping with 28-day blocks and also returns the 1-based block number.
            // Example: a start of Y/04/01 and a strPos of Y/05/10 give ("Y/04/29", "2"). A strPos
            // before Y/04/29 gives the start and "1".
            int intKai = 0;
            DateTime dtSt = DateTime.Now;
            DateTime dtOut = DateTime.Now;
            DateTime dtTemp = DateTime.Now;
            DateTime dtPos = DateTime.Now;
            string strOut;
            string strKaiOut;
            if (strPos == null || strPos == "") { return ("",""); }
            if (strKisanst == null || strKisanst == "") { return ("",""); }
            dtSt = DateTime.Parse(strKisanst);
            dtPos = DateTime.Parse(strPos);
            dtTemp = dtSt.AddDays(28);
            intKai = 1;
            for (; dtTemp <= dtPos; )
            {
                dtTemp = dtTemp.AddDays(28);
                intKai += 1;
            }
            dtOut = dtTemp.AddDays(-28);
            strOut = dtOut.ToString("yyyy/MM/dd");
            strKaiOut= intKai.ToString();
            return (strOut, strKaiOut);
        }
        public string GetKisanw4ed(string strWst)
        {
            DateTime dtSt = DateTime.Now;
            DateTime dtOut = DateTime.Now;
            if (strWst == null || strWst == "") { return ""; }
            dtSt = DateTime.Parse(strWst);
            // Returns the last day of a 28-day block.
            dtOut = dtSt.AddDays(27);
            return dtOut.ToString("yyyy/MM/dd");
        }
        //エラー登録
        public int InsertErrorlist(string strERkbn,string strUid, DateTime dtHi, string strNendo, int configno, string strSono,int inthino, string symbol, string ww
            ,string Sosikinm, string Unm ,string kisanbi,string strSt,string strENM)
        {
            //エラー削除
            if (strERkbn == "M")
            {
                // Kind "M" replaces earlier rows with the same day, configno, uid and kind, so
                // repeated checks for one day leave a single row.
                ent = new Context();
                Errorlists = ent.Errorlist.Where(t => t.hi.Equals(dtHi) && t.configno.Equals(configno) && t.uid.Equals(strUid) && t.errkbn.Equals(strERkbn)).ToList();
                ent.RemoveRange(Errorlists);
                ent.SaveChanges();
                ent.Dispose();
            }
            //車庫待ち隔勤は1回のみ
            if (strERkbn == "Y")
            {
                // For kind "Y", confignos 2, 20 and 120 are replaced per day, like "M". Every
                // other configno is replaced per nendo, so calls to this method leave at most one
                // such row per nendo, configno and uid. Other kinds delete nothing and add a row
                // on every call.
                if (configno == 2 || configno == 20 || configno == 120)
                {
                    ent = new Context();
                    Errorlists = ent.Errorlist.Where(t => t.hi.Equals(dtHi) && t.configno.Equals(configno) && t.uid.Equals(strUid) && t.errkbn.Equals(strERkbn)).ToList();
                    ent.RemoveRange(Errorlists);
                    ent.SaveChanges();
                    ent.Dispose();
                }
                else
                {
                    ent = new Context();
                    Errorlists = ent.Errorlist.Where(t => t.nendo.Equals(strNendo) && t.configno.Equals(configno) && t.uid.Equals(strUid) && t.errkbn.Equals(strERkbn)).ToList();
                    ent.RemoveRange(Errorlists);
                    ent.SaveChanges();
                    ent.Dispose();
                }
            }

            string[] strConfig = new string[20];
            // The names and texts for the row come from the Config record; an unknown configno
            // leaves them as "".
            strConfig = LookupConfig(configno);
            // The insert uses ent2 because NextErrorlistno, called next, assigns and disposes ent.
            // A Context kept in ent here would be replaced and disposed before Add.
            ent2 = new Context();
            int intno = 0;
            // The number is the current highest erlistno plus one, read in a separate Context just
            // before this insert.
            intno = NextErrorlistno();
            ErrorlistN.erlistno = intno;
            ErrorlistN.uid = strUid;
            ErrorlistN.hi = dtHi;
            ErrorlistN.hino = inthino;
            ErrorlistN.configno = int.Parse(configno.ToString());
            ErrorlistN.nm1 = strConfig[1];
            ErrorlistN.nm2 = strConfig[2];
            // Confignos 1 and 3 get a fixed nm2 text instead of the Config value.
            if (configno == 1 || configno == 3)
            {
                ErrorlistN.nm2 = "1年または52週";
            }
            ErrorlistN.symbol = symbol;
            ErrorlistN.ww = ww;
            // An empty strENM falls back to the Config error text, while null is stored as given.
            if (strENM == "")
            {
                ErrorlistN.errornm = strConfig[5];
            }
            else
            {
                ErrorlistN.errornm = strENM;
            }
            ErrorlistN.ihan = strConfig[6];
            ErrorlistN.doryoku = strConfig[7];
            ErrorlistN.jnm = Sosikinm;
            ErrorlistN.unm = Unm;
            ErrorlistN.kisanbi = kisanbi;
            ErrorlistN.sthhmm = strSt;
            ErrorlistN.errkbn = strERkbn;
            // strSono must be numeric text. Otherwise int.Parse throws, after any deletions above
            // have already been saved.
            ErrorlistN.Sono = int.Parse(strSono);
            ErrorlistN.nendo = strNendo;

            ent2.Add( ErrorlistN);
            ent2.SaveChanges();
            ent2.Dispose();
            // Returns 0 on every path that completes; failures surface as exceptions.
            return 0;
        }

        ////------------------------------
        //種別マスタ登録
        ////------------------------------
        public int InsertConfig(int configno, string nm1, string nm2, string syubetsu, string kikan, string errornm,
             string ihan, string doryoku, string ihanbiko, string jyoumu, string symbol, int kijyun)
        {

            // Replaces the Config row for configno. All rows with that number are deleted and
            // saved first, then ConfigN is filled and added in a fresh Context. Because the two
            // saves are separate, a failure in the insert leaves that number with no row. Columns
            // not passed in, such as typedate or jyouken, keep ConfigN's values.
            ent = new Context();
            Configs = ent.Config.Where(t => t.configno.Equals(configno)).ToList();
            ent.RemoveRange(Configs);
            ent.SaveChanges();
            ent.Dispose();
            ent = new Context();
            ConfigN.configno = configno;
            ConfigN.nm1 = nm1;
            ConfigN.nm2 = nm2;
            ConfigN.syubetsu = syubetsu;
            ConfigN.kikan = kikan;
            ConfigN.errornm = errornm;
            ConfigN.ihan = ihan;
            ConfigN.doryoku = doryoku;
            ConfigN.ihanbiko = ihanbiko;
            ConfigN.jyoumu = jyoumu;
            ConfigN.symbol = symbol;
            ConfigN.kijyun = kijyun;
            ent.Add( ConfigN);
            ent.SaveChanges();
            ent.Dispose();
            // Returns 0 whenever the method completes.
            return 0;

        }
    }
}
