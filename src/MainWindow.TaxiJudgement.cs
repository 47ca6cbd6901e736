/*
 * Checks a driver's duty records in dthantei against working-time limits and adds one row to
 * dtberror for each breach found. A first pass over the rows dated inside the chosen period builds
 * counts and neighbour averages for the two garage-wait duty forms. A second pass over every row
 * then applies the checks for each duty form, and some of those checks read the counts from the
 * first pass. Each check takes its limit from element 17 of a record returned by lib.LookupConfig,
 * and other elements of that record fill the labels of the error row. Values from lib.CalcTPosM
 * are compared with hour limits multiplied by 60, so they are treated as minutes.
 */
using System;
using System.Data;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Net.Mail;
using System.Net.Sockets;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using ClosedXML.Excel;
using System.Windows.Automation;
using System.Runtime.CompilerServices;


namespace Adoms
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Reads DPstart.Text and TBuid.Text, and for one duty form TBsono.Text. DateTime.Parse
        /// throws if the start text is not a date. Nothing is returned: results only accumulate in
        /// dtberror, and strMK ends up holding the symbol of the last breach added. The method only
        /// appends, so running it twice adds the same breaches twice.
        /// </summary>
        private void calcHantei_tk()
        {
            // Holds each limit in minutes, as configured hours times 60, except for the config 205
            // check, where it holds a plain count.
            int bufhmin = 0;

            string[] lbuf;
            lbuf = lib.LookupConfig(1);
            DateTime w_date;
            DateTime w_dateb;
            DateTime w_dated;
            DateTime startDate = DateTime.Parse(DPstart.Text);
            // The period ends on the date that lib.GetKisanmmed derives from the start text. The
            // first pass treats both bounds as inclusive.
            DateTime endDate = DateTime.Parse(lib.GetKisanmmed(DPstart.Text));
            // Counts garage-wait alternate-day duties over 22 hours, plus those whose averages
            // with both neighbouring duties are over 21 hours, so one duty can add 2. Example: a
            // 23-hour duty (1380) with 22-hour neighbours (1320) adds 1 for being over 22 hours,
            // and its average (1320+1380)/2 = 1350 > 1260 adds another 1.
            int w_chk1 = 0;
            // Counts only the averaging part of w_chk1, while w_itihi counts only the over-22-hour
            // part, so w_chk1 always equals w_itihi + w_chk2.
            int w_chk2 = 0;
            int w_itihi = 0;
            // Counts garage-wait day duties over 16 hours inside the period. The second pass
            // compares this count with 7.
            int w_tasu16 = 0;
            // After the first pass these hold the last averages computed. The report at config 223
            // replaces them from w_tasu_ary when it finds the row's date there, and otherwise
            // prints these leftover values.
            int w_mae = 0;
            int w_ato = 0;
            // Each used row holds a date as a yyyyMMdd integer and the before and after averages
            // in minutes. The index is raised before each write, so row 0 stays all zeros and
            // entries occupy rows 1 to 99.
            int[,] w_tasu_ary = new int[100, 3];
            int w_tasu_ary_idx = 0;
            // The first pass only counts, so the totals are complete before the second pass
            // reports anything. Rows outside startDate..endDate are skipped here, which means the
            // counts cover the chosen period only.
            foreach (DataRow dr in dthantei.Select("", "日付,運行"))
            {
                // DateTime.Parse throws if 日付 cannot be read as a date, which stops the whole
                // judgement.
                w_date = DateTime.Parse(dr["日付"].ToString());
                if (startDate <= w_date && endDate >= w_date)
                {
                    //車庫待ち日勤で拘束時間16H以上　回数合算
                    if (dr["乗務形態"].ToString() == "車庫待ち日勤" && lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) > 16 * 60)
                    {
                        w_tasu16++;
                    }

                    //車庫待ち隔勤で拘束時間22H以上の回数確認
                    //合算
                    if (dr["乗務形態"].ToString() == "車庫待ち隔勤")
                    {

                        // The test is strictly greater, so a duty of exactly 22:00 (1320 minutes)
                        // is not counted.
                        if (lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) > 22 * 60)
                        {
                            //車庫待ち隔勤回数合算１日
                            w_chk1++;
                            w_itihi++;
                        }
                        //合算判定用
                        int wrkPositionw_mae_ks;
                        int wrkPositionwds_tr_ks;
                        int wrkPositionw_ato_ks;
                        int w_plushalf_mae;
                        int w_plushalf_ato;
                        string[] w_buf = new string[0];
                        // The 前 and 後 lookups fetch records for the driver in TBuid.Text relative
                        // to this date, and element 9 of each record is read as minutes. A missing
                        // record (first element null or empty) or an empty element 9 counts as 0.
                        w_buf = lib.LookupUnkoukeiKs(TBuid.Text, w_date, "前");
                        if (w_buf[0] == null || w_buf[0] == "")
                        {
                            wrkPositionw_mae_ks = 0;
                        }
                        else
                        {
                            if (w_buf[9] == "")
                            {
                                wrkPositionw_mae_ks = 0;
                            }
                            else
                            {
                                wrkPositionw_mae_ks = lib.CalcTPosM(w_buf[9]);
                            }
                        }
                        w_buf = lib.LookupUnkoukeiKs(TBuid.Text, w_date, "後");
                        if (w_buf[0] == null || w_buf[0] == "")
                        {
                            wrkPositionw_ato_ks = 0;
                        }
                        else
                        {
                            if (w_buf[9] == "")
                            {
                                wrkPositionw_ato_ks = 0;
                            }
                            else
                            {
                                wrkPositionw_ato_ks = lib.CalcTPosM(w_buf[9]);
                            }
                        }
                        // Averages this duty with each neighbour using integer division, so odd
                        // sums lose half a minute. Example: 1321 + 1380 = 2701, and 2701 / 2 =
                        // 1350.
                        wrkPositionwds_tr_ks = lib.CalcTPosM(dr["拘束時間Wなし"].ToString());

                        w_plushalf_mae = (wrkPositionw_mae_ks + wrkPositionwds_tr_ks) / 2;
                        w_plushalf_ato = (wrkPositionw_ato_ks + wrkPositionwds_tr_ks) / 2;
                        // Both averages must be strictly above 1260 minutes. A missing neighbour
                        // counts as 0, which halves the average: 0 with 1380 gives 690, so the
                        // duty is not counted.
                        bufhmin = 21 * 60;
                        if (w_plushalf_mae > bufhmin && w_plushalf_ato > bufhmin)
                        {
                            //車庫待ち隔勤回数合算21H以上
                            w_chk1++;
                            w_chk2++;
                        }
                        w_mae = w_plushalf_mae;
                        w_ato = w_plushalf_ato;
                        // The index is raised before the write, which is why slot 0 is never
                        // filled.
                        w_tasu_ary_idx++;

                        // The yyyyMMdd form fits in an int. A date with two garage-wait
                        // alternate-day rows gets two entries, and the later search takes the
                        // first one.
                        w_tasu_ary[w_tasu_ary_idx, 0] = int.Parse(w_date.ToString("yyyyMMdd"));
                        w_tasu_ary[w_tasu_ary_idx, 1] = w_plushalf_mae;
                        w_tasu_ary[w_tasu_ary_idx, 2] = w_plushalf_ato;
                    }
                }
            }

            // This pass has no date filter, so rows outside startDate..endDate are judged too. The
            // counts it reads still come only from in-period rows. Rows run in 日付 then 運行 order,
            // which sets the order of the error rows.
            foreach (DataRow dr in dthantei.Select("", "日付,運行"))
            {
                //判定
                w_date = DateTime.Parse(dr["日付"].ToString());
                // The four duty-form blocks are separate ifs. Each compares the same 乗務形態 value
                // with a different string, so a row enters at most one block.
                if (dr["乗務形態"].ToString() == "日勤")
                {
                    // Config 202 limits 拘束時間Wなし. This check and the 203 check leave 発生時刻 blank,
                    // while the later checks copy 始業時刻.
                    lbuf = lib.LookupConfig(202);
                    bufhmin = int.Parse(lbuf[17]);
                    bufhmin = bufhmin * 60;
                    if (lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) > bufhmin)
                    {
                        strMK = lbuf[15];

                        // Every error row follows this shape: config elements 0, 1, 2, 3, 5, 6, 7
                        // and 15, the row's date and duty form, 項目1 repeating element 1, blank
                        // exception fields, and エラー区分 set to MTK.
                        DataRow newRow = dtberror.NewRow();

                        newRow["configno"] = lbuf[0];
                        newRow["発生日"] = dr["日付"].ToString();
                        newRow["発生時刻"] = "";
                        newRow["違反種別"] = lbuf[1];
                        newRow["jyoumu"] = dr["乗務形態"].ToString();
                        newRow["種別"] = lbuf[3];
                        newRow["違反内容"] = lbuf[5];
                        newRow["違反"] = lbuf[6];
                        newRow["努力義務"] = lbuf[7];
                        newRow["連続運転例外"] = "";
                        newRow["予期し得ない事象"] = "";
                        newRow["予期し得ない事象事由"] = "";
                        newRow["項目1"] = lbuf[1];
                        newRow["項目2"] = lbuf[2];
                        newRow["symbol"] = lbuf[15];
                        newRow["エラー区分"] = "MTK";
                        dtberror.Rows.Add(newRow);

                    }
                    // Config 203 applies the same test to 拘束時間Wあり. Both 202 and 203 can fire for
                    // the same row.
                    lbuf = lib.LookupConfig(203);
                    bufhmin = int.Parse(lbuf[17]);
                    bufhmin = bufhmin * 60;
                    if (lib.CalcTPosM(dr["拘束時間Wあり"].ToString()) > bufhmin)
                    {
                        strMK = lbuf[15];

                        DataRow newRow = dtberror.NewRow();

                        newRow["configno"] = lbuf[0];
                        newRow["発生日"] = dr["日付"].ToString();
                        newRow["発生時刻"] = "";
                        newRow["違反種別"] = lbuf[1];
                        newRow["jyoumu"] = dr["乗務形態"].ToString();
                        newRow["種別"] = lbuf[3];
                        newRow["違反内容"] = lbuf[5];
                        newRow["違反"] = lbuf[6];
                        newRow["努力義務"] = lbuf[7];
                        newRow["連続運転例外"] = "";
                        newRow["予期し得ない事象"] = "";
                        newRow["予期し得ない事象事由"] = "";
                        newRow["項目1"] = lbuf[1];
                        newRow["項目2"] = lbuf[2];
                        newRow["symbol"] = lbuf[15];
                        newRow["エラー区分"] = "MTK";
                        dtberror.Rows.Add(newRow);
                    }
                    int chk0;
                    chk0 = 0;
                    // Counts duties over 14 hours in a three-day window: two days before, the day
                    // before, and this row. A day's rows match only when 日付 compares equal to the
                    // yyyy/MM/dd text, and each matching row adds 1, so a day with several runs
                    // can add more than 1.
                    w_dateb = w_date.AddDays(-2);
                    foreach (DataRow dr2 in dthantei.Select("日付 = '" + w_dateb.ToString("yyyy/MM/dd") + "'", "日付,運行"))
                    {
                        if (lib.CalcTPosM(dr2["拘束時間Wあり"].ToString()) > 14 * 60)
                        {
                            chk0++;
                        }
                    }
                    w_dated = w_date.AddDays(-1);
                    foreach (DataRow dr2 in dthantei.Select("日付 = '" + w_dated.ToString("yyyy/MM/dd") + "'", "日付,運行"))
                    {
                        if (lib.CalcTPosM(dr2["拘束時間Wあり"].ToString()) > 14 * 60)
                        {
                            chk0++;
                        }
                    }
                    if (lib.CalcTPosM(dr["拘束時間Wあり"].ToString()) > 14 * 60)
                    {
                        chk0++;
                    }
                    lbuf = lib.LookupConfig(205);
                    bufhmin = int.Parse(lbuf[17]);
                    // The config 205 limit is a count and is not multiplied by 60. Example: with a
                    // limit of 2, three consecutive days over 14 hours give chk0 = 3 > 2, so an
                    // error is added.
                    if (chk0 > bufhmin)
                    {
                        strMK = lbuf[15];


                        DataRow newRow = dtberror.NewRow();

                        newRow["configno"] = lbuf[0];
                        newRow["発生日"] = dr["日付"].ToString();
                        newRow["発生時刻"] = dr["始業時刻"].ToString();
                        newRow["違反種別"] = lbuf[1];
                        newRow["jyoumu"] = dr["乗務形態"].ToString();
                        newRow["種別"] = lbuf[3];
                        newRow["違反内容"] = lbuf[5];
                        newRow["違反"] = lbuf[6];
                        newRow["努力義務"] = lbuf[7];
                        newRow["連続運転例外"] = "";
                        newRow["予期し得ない事象"] = "";
                        newRow["予期し得ない事象事由"] = "";
                        newRow["項目1"] = lbuf[1];
                        newRow["項目2"] = lbuf[2];
                        newRow["symbol"] = lbuf[15];
                        newRow["エラー区分"] = "MTK";
                        dtberror.Rows.Add(newRow);
                    }
                    int chk1;
                    chk1 = 0;
                    // A non-blank, positive 除外分 selects rest limit 228. A blank, zero or negative
                    // value selects 206. A non-blank, non-numeric value makes int.Parse throw.
                    if (dr["除外分"].ToString() != "" && int.Parse(dr["除外分"].ToString()) > 0)
                    {
                        chk1 = 1;
                    }
                    if (chk1 == 1)
                    {
                        lbuf = lib.LookupConfig(228);
                        bufhmin = int.Parse(lbuf[17]);
                        bufhmin = bufhmin * 60;
                        // The rest total must be strictly below the limit to count as a breach, so
                        // a total equal to the limit passes.
                        if (lib.CalcTPosM(dr["休息期間合計"].ToString()) < bufhmin)
                        {
                            strMK = lbuf[15];


                            DataRow newRow = dtberror.NewRow();

                            newRow["configno"] = lbuf[0];
                            newRow["発生日"] = dr["日付"].ToString();
                            newRow["発生時刻"] = dr["始業時刻"].ToString();
                            newRow["違反種別"] = lbuf[1];
                            newRow["jyoumu"] = dr["乗務形態"].ToString();
                            newRow["種別"] = lbuf[3];
                            newRow["違反内容"] = lbuf[5];
                            newRow["違反"] = lbuf[6];
                            newRow["努力義務"] = lbuf[7];
                            newRow["連続運転例外"] = "";
                            newRow["予期し得ない事象"] = "";
                            newRow["予期し得ない事象事由"] = "";
                            newRow["項目1"] = lbuf[1];
                            newRow["項目2"] = lbuf[2];
                            newRow["symbol"] = lbuf[15];
                            newRow["エラー区分"] = "MTK";
                            dtberror.Rows.Add(newRow);
                        }
                    }
                    else
                    {
                        lbuf = lib.LookupConfig(206);
                        bufhmin = int.Parse(lbuf[17]);
                        bufhmin = bufhmin * 60;
                        if (lib.CalcTPosM(dr["休息期間合計"].ToString()) < bufhmin)
                        {
                            strMK = lbuf[15];

                            DataRow newRow = dtberror.NewRow();

                            newRow["configno"] = lbuf[0];
                            newRow["発生日"] = dr["日付"].ToString();
                            newRow["発生時刻"] = dr["始業時刻"].ToString();
                            newRow["違反種別"] = lbuf[1];
                            newRow["jyoumu"] = dr["乗務形態"].ToString();
                            newRow["種別"] = lbuf[3];
                            newRow["違反内容"] = lbuf[5];
                            newRow["違反"] = lbuf[6];
                            newRow["努力義務"] = lbuf[7];
                            newRow["連続運転例外"] = "";
                            newRow["予期し得ない事象"] = "";
                            newRow["予期し得ない事象事由"] = "";
                            newRow["項目1"] = lbuf[1];
                            newRow["項目2"] = lbuf[2];
                            newRow["symbol"] = lbuf[15];
                            newRow["エラー区分"] = "MTK";
                            dtberror.Rows.Add(newRow);
                        }
                    }

                }

                // Plain alternate-day duties: config 210 limits 拘束時間Wなし, and then the neighbour
                // averages are tested.
                if (dr["乗務形態"].ToString() == "隔勤")
                {
                    lbuf = lib.LookupConfig(210);
                    bufhmin = int.Parse(lbuf[17]);
                    bufhmin = bufhmin * 60;
                    if (lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) > bufhmin)
                    {
                        strMK = lbuf[15];

                        DataRow newRow = dtberror.NewRow();

                        newRow["configno"] = lbuf[0];
                        newRow["発生日"] = dr["日付"].ToString();
                        newRow["発生時刻"] = dr["始業時刻"].ToString();
                        newRow["違反種別"] = lbuf[1];
                        newRow["jyoumu"] = dr["乗務形態"].ToString();
                        newRow["種別"] = lbuf[3];
                        newRow["違反内容"] = lbuf[5];
                        newRow["違反"] = lbuf[6];
                        newRow["努力義務"] = lbuf[7];
                        newRow["連続運転例外"] = "";
                        newRow["予期し得ない事象"] = "";
                        newRow["予期し得ない事象事由"] = "";
                        newRow["項目1"] = lbuf[1];
                        newRow["項目2"] = lbuf[2];
                        newRow["symbol"] = lbuf[15];
                        newRow["エラー区分"] = "MTK";
                        dtberror.Rows.Add(newRow);
                    }
                    int wrkPositionw_mae;
                    int wrkPositionwds_tr;
                    int wrkPositionw_ato;
                    int w_plushalf_mae;
                    int w_plushalf_ato;
                    string[] w_buf = new string[0];
                    // Uses the same neighbour averaging as the first pass, but runs for every 隔勤
                    // row whatever its date. The limit comes from config 211 instead of a fixed 21
                    // hours.
                    w_buf = lib.LookupUnkoukeiKs(TBuid.Text, w_date, "前");
                    if (w_buf[0] == null || w_buf[0] == "")
                    {
                        wrkPositionw_mae = 0;
                    }
                    else
                    {
                        if (w_buf[9] == "")
                        {
                            wrkPositionw_mae = 0;
                        }
                        else
                        {
                            wrkPositionw_mae = lib.CalcTPosM(w_buf[9]);
                        }
                    }
                    w_buf = lib.LookupUnkoukeiKs(TBuid.Text, w_date, "後");
                    if (w_buf[0] == null || w_buf[0] == "")
                    {
                        wrkPositionw_ato = 0;
                    }
                    else
                    {
                        if (w_buf[9] == "")
                        {
                            wrkPositionw_ato = 0;
                        }
                        else
                        {
                            wrkPositionw_ato = lib.CalcTPosM(w_buf[9]);
                        }
                    }
                    wrkPositionwds_tr = lib.CalcTPosM(dr["拘束時間Wなし"].ToString());

                    w_plushalf_mae = (wrkPositionw_mae + wrkPositionwds_tr) / 2;
                    w_plushalf_ato = (wrkPositionw_ato + wrkPositionwds_tr) / 2;

                    lbuf = lib.LookupConfig(211);
                    bufhmin = int.Parse(lbuf[17]);
                    bufhmin = bufhmin * 60;
                    // The error is added only when the averages on both sides exceed the limit. A
                    // missing neighbour at 0 usually keeps its side below the limit.
                    if (w_plushalf_mae > bufhmin && w_plushalf_ato > bufhmin)
                    {
                        strMK = lbuf[15];

                        DataRow newRow = dtberror.NewRow();

                        newRow["configno"] = lbuf[0];
                        newRow["発生日"] = dr["日付"].ToString();
                        newRow["発生時刻"] = dr["始業時刻"].ToString();
                        newRow["違反種別"] = lbuf[1];
                        newRow["jyoumu"] = dr["乗務形態"].ToString();
                        newRow["種別"] = lbuf[3];
                        newRow["違反内容"] = lbuf[5];
                        newRow["違反"] = lbuf[6];
                        newRow["努力義務"] = lbuf[7];
                        newRow["連続運転例外"] = "";
                        newRow["予期し得ない事象"] = "";
                        newRow["予期し得ない事象事由"] = "";
                        newRow["項目1"] = lbuf[1];
                        newRow["項目2"] = lbuf[2];
                        newRow["symbol"] = lbuf[15];
                        newRow["エラー区分"] = "MTK";
                        dtberror.Rows.Add(newRow);
                    }
                    int chk1;
                    chk1 = 0;
                    // Chooses the rest limit the same way as the 日勤 block: config 229 when 除外分 is
                    // positive, otherwise 212.
                    if (dr["除外分"].ToString() != "" && int.Parse(dr["除外分"].ToString()) > 0)
                    {
                        chk1 = 1;
                    }
                    if (chk1 == 1)
                    {
                        lbuf = lib.LookupConfig(229);
                        bufhmin = int.Parse(lbuf[17]);
                        bufhmin = bufhmin * 60;
                        if (lib.CalcTPosM(dr["休息期間合計"].ToString()) < bufhmin)
                        {
                            strMK = lbuf[15];

                            DataRow newRow = dtberror.NewRow();

                            newRow["configno"] = lbuf[0];
                            newRow["発生日"] = dr["日付"].ToString();
                            newRow["発生時刻"] = dr["始業時刻"].ToString();
                            newRow["違反種別"] = lbuf[1];
                            newRow["jyoumu"] = dr["乗務形態"].ToString();
                            newRow["種別"] = lbuf[3];
                            newRow["違反内容"] = lbuf[5];
                            newRow["違反"] = lbuf[6];
                            newRow["努力義務"] = lbuf[7];
                            newRow["連続運転例外"] = "";
                            newRow["予期し得ない事象"] = "";
                            newRow["予期し得ない事象事由"] = "";
                            newRow["項目1"] = lbuf[1];
                            newRow["項目2"] = lbuf[2];
                            newRow["symbol"] = lbuf[15];
                            newRow["エラー区分"] = "MTK";
                            dtberror.Rows.Add(newRow);
                        }
                    }
                    else
                    {
                        lbuf = lib.LookupConfig(212);
                        bufhmin = int.Parse(lbuf[17]);
                        bufhmin = bufhmin * 60;
                        if (lib.CalcTPosM(dr["休息期間合計"].ToString()) < bufhmin)
                        {
                            strMK = lbuf[15];

                            DataRow newRow = dtberror.NewRow();

                            newRow["configno"] = lbuf[0];
                            newRow["発生日"] = dr["日付"].ToString();
                            newRow["発生時刻"] = dr["始業時刻"].ToString();
                            newRow["違反種別"] = lbuf[1];
                            newRow["jyoumu"] = dr["乗務形態"].ToString();
                            newRow["種別"] = lbuf[3];
                            newRow["違反内容"] = lbuf[5];
                            newRow["違反"] = lbuf[6];
                            newRow["努力義務"] = lbuf[7];
                            newRow["連続運転例外"] = "";
                            newRow["予期し得ない事象"] = "";
                            newRow["予期し得ない事象事由"] = "";
                            newRow["項目1"] = lbuf[1];
                            newRow["項目2"] = lbuf[2];
                            newRow["symbol"] = lbuf[15];
                            newRow["エラー区分"] = "MTK";
                            dtberror.Rows.Add(newRow);
                        }
                    }
                }

                // Splits the duty into bands by 拘束時間Wなし: up to 15h, over 15 to 16h, over 16 to
                // 18h, over 18 to 24h, and over 24h. The bands do not overlap, so only one band
                // runs per row. Example: 17 hours (1020 minutes) falls only in the over-16-to-18h
                // band.
                if (dr["乗務形態"].ToString() == "車庫待ち日勤")
                {
                    if (lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) <= 15 * 60)
                    {
                        //休息期間は９時間
                        lbuf = lib.LookupConfig(217);
                        // This band takes its labels from config 217 but uses a fixed 9 hours (540
                        // minutes) as the rest limit, not element 17.
                        bufhmin = 9;
                        bufhmin = bufhmin * 60;
                        if (lib.CalcTPosM(dr["休息期間合計"].ToString()) < bufhmin)
                        {
                            strMK = lbuf[15];

                            DataRow newRow = dtberror.NewRow();

                            newRow["configno"] = lbuf[0];
                            newRow["発生日"] = dr["日付"].ToString();
                            newRow["発生時刻"] = dr["始業時刻"].ToString();
                            newRow["違反種別"] = lbuf[1];
                            newRow["jyoumu"] = dr["乗務形態"].ToString();
                            newRow["種別"] = lbuf[3];
                            newRow["違反内容"] = lbuf[5];
                            newRow["違反"] = lbuf[6];
                            newRow["努力義務"] = lbuf[7];
                            newRow["連続運転例外"] = "";
                            newRow["予期し得ない事象"] = "";
                            newRow["予期し得ない事象事由"] = "";
                            newRow["項目1"] = lbuf[1];
                            newRow["項目2"] = lbuf[2];
                            newRow["symbol"] = lbuf[15];
                            newRow["エラー区分"] = "MTK";
                            dtberror.Rows.Add(newRow);
                        }
                    }
                    if (lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) > 15 * 60 && lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) <= 16 * 60)
                    {
                        // The three middle bands all read element 17 of config 217, so they share
                        // one rest limit.
                        lbuf = lib.LookupConfig(217);
                        bufhmin = int.Parse(lbuf[17]);
                        bufhmin = bufhmin * 60;
                        if (lib.CalcTPosM(dr["休息期間合計"].ToString()) < bufhmin)
                        {
                            strMK = lbuf[15];

                            DataRow newRow = dtberror.NewRow();

                            newRow["configno"] = lbuf[0];
                            newRow["発生日"] = dr["日付"].ToString();
                            newRow["発生時刻"] = dr["始業時刻"].ToString();
                            newRow["違反種別"] = lbuf[1];
                            newRow["jyoumu"] = dr["乗務形態"].ToString();
                            newRow["種別"] = lbuf[3];
                            newRow["違反内容"] = lbuf[5];
                            newRow["違反"] = lbuf[6];
                            newRow["努力義務"] = lbuf[7];
                            newRow["連続運転例外"] = "";
                            newRow["予期し得ない事象"] = "";
                            newRow["予期し得ない事象事由"] = "";
                            newRow["項目1"] = lbuf[1];
                            newRow["項目2"] = lbuf[2];
                            newRow["symbol"] = lbuf[15];
                            newRow["エラー区分"] = "MTK";
                            dtberror.Rows.Add(newRow);
                        }
                    }
                    if (lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) > 16 * 60 && lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) <= 18 * 60)
                    {
                        lbuf = lib.LookupConfig(217);
                        bufhmin = int.Parse(lbuf[17]);
                        bufhmin = bufhmin * 60;
                        if (lib.CalcTPosM(dr["休息期間合計"].ToString()) < bufhmin)
                        {
                            strMK = lbuf[15];


                            DataRow newRow = dtberror.NewRow();

                            newRow["configno"] = lbuf[0];
                            newRow["発生日"] = dr["日付"].ToString();
                            newRow["発生時刻"] = dr["始業時刻"].ToString();
                            newRow["違反種別"] = lbuf[1];
                            newRow["jyoumu"] = dr["乗務形態"].ToString();
                            newRow["種別"] = lbuf[3];
                            newRow["違反内容"] = lbuf[5];
                            newRow["違反"] = lbuf[6];
                            newRow["努力義務"] = lbuf[7];
                            newRow["連続運転例外"] = "";
                            newRow["予期し得ない事象"] = "";
                            newRow["予期し得ない事象事由"] = "";
                            newRow["項目1"] = lbuf[1];
                            newRow["項目2"] = lbuf[2];
                            newRow["symbol"] = lbuf[15];
                            newRow["エラー区分"] = "MTK";
                            dtberror.Rows.Add(newRow);
                        }
                        else if (w_tasu16 > 7)
                        {
                            //１６時間超は７回迄です
                            lbuf = lib.LookupConfig(216);
                            strMK = lbuf[15];

                            DataRow newRow = dtberror.NewRow();

                            newRow["configno"] = lbuf[0];
                            newRow["発生日"] = dr["日付"].ToString();
                            newRow["発生時刻"] = dr["始業時刻"].ToString();
                            newRow["違反種別"] = lbuf[1];
                            newRow["jyoumu"] = dr["乗務形態"].ToString();
                            newRow["種別"] = lbuf[3];
                            newRow["違反内容"] = "延長条件（16H超過回数）回数超過";
                            newRow["違反"] = lbuf[6];
                            newRow["努力義務"] = lbuf[7];
                            newRow["連続運転例外"] = "";
                            newRow["予期し得ない事象"] = "";
                            newRow["予期し得ない事象事由"] = "";
                            newRow["項目1"] = lbuf[1];
                            newRow["項目2"] = lbuf[2];
                            newRow["symbol"] = lbuf[15];
                            newRow["エラー区分"] = "MTK";
                            dtberror.Rows.Add(newRow);
                        }
                    }
                    if (lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) > 18 * 60 && lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) <= 24 * 60)
                    {
                        lbuf = lib.LookupConfig(217);
                        bufhmin = int.Parse(lbuf[17]);
                        bufhmin = bufhmin * 60;
                        if (lib.CalcTPosM(dr["休息期間合計"].ToString()) < bufhmin)
                        {
                            strMK = lbuf[15];

                            DataRow newRow = dtberror.NewRow();

                            newRow["configno"] = lbuf[0];
                            newRow["発生日"] = dr["日付"].ToString();
                            newRow["発生時刻"] = dr["始業時刻"].ToString();
                            newRow["違反種別"] = lbuf[1];
                            newRow["jyoumu"] = dr["乗務形態"].ToString();
                            newRow["種別"] = lbuf[3];
                            newRow["違反内容"] = lbuf[5];
                            newRow["違反"] = lbuf[6];
                            newRow["努力義務"] = lbuf[7];
                            newRow["連続運転例外"] = "";
                            newRow["予期し得ない事象"] = "";
                            newRow["予期し得ない事象事由"] = "";
                            newRow["項目1"] = lbuf[1];
                            newRow["項目2"] = lbuf[2];
                            newRow["symbol"] = lbuf[15];
                            newRow["エラー区分"] = "MTK";
                            dtberror.Rows.Add(newRow);
                        }
                        else if (w_tasu16 > 7)
                        {
                            //１６時間超は７回迄です
                            lbuf = lib.LookupConfig(216);
                            strMK = lbuf[15];

                            DataRow newRow = dtberror.NewRow();

                            newRow["configno"] = lbuf[0];
                            newRow["発生日"] = dr["日付"].ToString();
                            newRow["発生時刻"] = dr["始業時刻"].ToString();
                            newRow["違反種別"] = lbuf[1];
                            newRow["jyoumu"] = dr["乗務形態"].ToString();
                            newRow["種別"] = lbuf[3];
                            newRow["違反内容"] = "延長条件（16H超過回数）回数超過";
                            newRow["違反"] = lbuf[6];
                            newRow["努力義務"] = lbuf[7];
                            newRow["連続運転例外"] = "";
                            newRow["予期し得ない事象"] = "";
                            newRow["予期し得ない事象事由"] = "";
                            newRow["項目1"] = lbuf[1];
                            newRow["項目2"] = lbuf[2];
                            newRow["symbol"] = lbuf[15];
                            newRow["エラー区分"] = "MTK";
                            dtberror.Rows.Add(newRow);
                        }
                        else if (lib.CalcTPosM(dr["仮眠時間合計"].ToString()) < 4 * 60)
                        {
                            //仮眠時間が４時間ない
                            lbuf = lib.LookupConfig(216);
                            strMK = lbuf[15];

                            DataRow newRow = dtberror.NewRow();

                            newRow["configno"] = lbuf[0];
                            newRow["発生日"] = dr["日付"].ToString();
                            newRow["発生時刻"] = dr["始業時刻"].ToString();
                            newRow["違反種別"] = lbuf[1];
                            newRow["jyoumu"] = dr["乗務形態"].ToString();
                            newRow["種別"] = lbuf[3];
                            newRow["違反内容"] = "延長条件（夜間仮眠時間4H）不足";
                            newRow["違反"] = lbuf[6];
                            newRow["努力義務"] = lbuf[7];
                            newRow["連続運転例外"] = "";
                            newRow["予期し得ない事象"] = "";
                            newRow["予期し得ない事象事由"] = "";
                            newRow["項目1"] = lbuf[1];
                            newRow["項目2"] = lbuf[2];
                            newRow["symbol"] = lbuf[15];
                            newRow["エラー区分"] = "MTK";
                            dtberror.Rows.Add(newRow);
                        }
                    }
                    // Any duty over 24 hours is flagged with config 215, with no further
                    // conditions.
                    if (lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) > 24 * 60)
                    {
                        lbuf = lib.LookupConfig(215);
                        strMK = lbuf[15];

                        DataRow newRow = dtberror.NewRow();

                        newRow["configno"] = lbuf[0];
                        newRow["発生日"] = dr["日付"].ToString();
                        newRow["発生時刻"] = dr["始業時刻"].ToString();
                        newRow["違反種別"] = lbuf[1];
                        newRow["jyoumu"] = dr["乗務形態"].ToString();
                        newRow["種別"] = lbuf[3];
                        newRow["違反内容"] = lbuf[5];
                        newRow["違反"] = lbuf[6];
                        newRow["努力義務"] = lbuf[7];
                        newRow["連続運転例外"] = "";
                        newRow["予期し得ない事象"] = "";
                        newRow["予期し得ない事象事由"] = "";
                        newRow["項目1"] = lbuf[1];
                        newRow["項目2"] = lbuf[2];
                        newRow["symbol"] = lbuf[15];
                        newRow["エラー区分"] = "MTK";
                        dtberror.Rows.Add(newRow);
                    }
                }
                // Garage-wait alternate-day duties use a count limit from element 20 of
                // lib.LookupSosiki(TBsono.Text), or 7 when that element is empty.
                if (dr["乗務形態"].ToString() == "車庫待ち隔勤")
                {
                    int w_kaisuuOver;
                    w_kaisuuOver = 0;
                    string[] w_buf = new string[0];
                    w_buf = lib.LookupSosiki(TBsono.Text);
                    int w_kaisuuJougen;
                    if (w_buf[20] == "")
                    {
                        w_kaisuuJougen = 7;
                    }
                    else
                    {
                        // int.Parse throws on a non-numeric value. A limit of 0 or below skips the
                        // tests below, leaving w_kaisuuOver at 0 so the config 223 error cannot
                        // fire. Example: with a limit of 7, w_itihi = 3 and w_chk1 = 8 make
                        // w_kaisuuOver 1.
                        w_kaisuuJougen = int.Parse(w_buf[20]);
                    }
                    // w_kaisuuOver becomes positive when either the over-22H count or the combined
                    // count exceeds the limit.
                    if (w_kaisuuJougen > 0)
                    {
                        if (w_itihi > w_kaisuuJougen)
                        {
                            w_kaisuuOver++;
                        }
                        if (w_chk1 > w_kaisuuJougen)
                        {
                            w_kaisuuOver++;
                        }

                    }
                    // Only duties over 22 and up to 24 hours are checked here. The nap shortfall
                    // is tested first, so an over-limit count is reported only when the nap total
                    // is at least 4 hours.
                    if (lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) > 22 * 60 && lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) <= 24 * 60)
                    {
                        if (lib.CalcTPosM(dr["仮眠時間合計"].ToString()) < 4 * 60)
                        {
                            //仮眠時間が４時間ない
                            lbuf = lib.LookupConfig(216);
                            strMK = lbuf[15];

                            DataRow newRow = dtberror.NewRow();

                            newRow["configno"] = lbuf[0];
                            newRow["発生日"] = dr["日付"].ToString();
                            newRow["発生時刻"] = dr["始業時刻"].ToString();
                            newRow["違反種別"] = lbuf[1];
                            newRow["jyoumu"] = dr["乗務形態"].ToString();
                            newRow["種別"] = lbuf[3];
                            newRow["違反内容"] = "延長条件（夜間仮眠時間4H）不足";
                            newRow["違反"] = lbuf[6];
                            newRow["努力義務"] = lbuf[7];
                            newRow["連続運転例外"] = "";
                            newRow["予期し得ない事象"] = "";
                            newRow["予期し得ない事象事由"] = "";
                            newRow["項目1"] = lbuf[1];
                            newRow["項目2"] = lbuf[2];
                            newRow["symbol"] = lbuf[15];
                            newRow["エラー区分"] = "MTK";
                            dtberror.Rows.Add(newRow);
                        }
                        else if (w_kaisuuOver > 0)
                        {
                            lbuf = lib.LookupConfig(223);
                            bufhmin = int.Parse(lbuf[17]);
                            // Element 17 is still parsed, so a non-numeric value throws, but the
                            // limit used is a fixed 22 hours. Because this band already requires
                            // more than 22 hours, this test passes whenever it is reached.
                            bufhmin = 22 * 60;
                            if (lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) > bufhmin)
                            {
                                // Searches for this row's date. Slot 0 holds 0 and never matches a
                                // real date. If no entry matches, for example because the row lies
                                // outside the period, w_mae and w_ato keep their values from the
                                // first pass. When a date appears twice, the first entry wins.
                                for (int wrkIdx = 0; wrkIdx < 100; wrkIdx++)
                                {
                                    if (w_tasu_ary[wrkIdx, 0] == int.Parse(w_date.ToString("yyyyMMdd")))
                                    {
                                        w_mae = w_tasu_ary[wrkIdx, 1];
                                        w_ato = w_tasu_ary[wrkIdx, 2];
                                        break;
                                    }
                                }

                                strMK = lbuf[15];

                                DataRow newRow = dtberror.NewRow();

                                newRow["configno"] = lbuf[0];
                                newRow["発生日"] = dr["日付"].ToString();
                                newRow["発生時刻"] = dr["始業時刻"].ToString();
                                newRow["違反種別"] = lbuf[1];
                                newRow["jyoumu"] = dr["乗務形態"].ToString();
                                newRow["種別"] = lbuf[3];
                                newRow["違反内容"] = lbuf[5];
                                newRow["違反"] = lbuf[6];
                                newRow["努力義務"] = lbuf[7];
                                newRow["連続運転例外"] = "";
                                newRow["予期し得ない事象"] = "";
                                // The reason text lists the over-22-hour count, the averaging
                                // count, the limit, the nap total, and both averages formatted by
                                // lib.SetHHMM2, with \r\n separating the lines.
                                newRow["予期し得ない事象事由"] = "22H超＝" + w_itihi.ToString() + "、平均21H超＝" + w_chk2.ToString() + "　設定値＝" + w_kaisuuJougen.ToString() + "回\r\n"
                                            + "仮眠時間＝" + dr["仮眠時間合計"].ToString() + "\r\n"
                                            + "前の隔日勤務平均＝" + lib.SetHHMM2(w_mae) + "、次の隔日勤務平均＝" + lib.SetHHMM2(w_ato);
                                newRow["項目1"] = lbuf[1];
                                newRow["項目2"] = lbuf[2];
                                newRow["symbol"] = lbuf[15];
                                newRow["エラー区分"] = "MTK";
                                dtberror.Rows.Add(newRow);
                            }
                        }
                    }
                    // Over 24 hours is always flagged with config 215, matching the 車庫待ち日勤 block.
                    if (lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) > 24 * 60)
                    {
                        lbuf = lib.LookupConfig(215);
                        strMK = lbuf[15];

                        DataRow newRow = dtberror.NewRow();

                        newRow["configno"] = lbuf[0];
                        newRow["発生日"] = dr["日付"].ToString();
                        newRow["発生時刻"] = dr["始業時刻"].ToString();
                        newRow["違反種別"] = lbuf[1];
                        newRow["jyoumu"] = dr["乗務形態"].ToString();
                        newRow["種別"] = lbuf[3];
                        newRow["違反内容"] = lbuf[5];
                        newRow["違反"] = lbuf[6];
                        newRow["努力義務"] = lbuf[7];
                        newRow["連続運転例外"] = "";
                        newRow["予期し得ない事象"] = "";
                        newRow["予期し得ない事象事由"] = "";
                        newRow["項目1"] = lbuf[1];
                        newRow["項目2"] = lbuf[2];
                        newRow["symbol"] = lbuf[15];
                        newRow["エラー区分"] = "MTK";
                        dtberror.Rows.Add(newRow);
                    }
                }
            }
        }
    }
}
