/*
 * Builds the per-duty judgement table dthantei from the detail records in dtk, appends rule
 * violations to dtberror, and returns dthantei. A first pass adds one row per duty start (始業) and
 * one per day without a duty. It numbers the rows in 通番 order and gives each duty cumulative
 * minutes counted from the first day. A second pass tags long-distance overnight weeks and trips
 * in the 宿長 columns, and a third clears the week tag wherever a week holds a disqualified row. The
 * main pass totals each row's records, measures rest, restraint and driving from neighbouring rows
 * and per-minute maps, and checks each figure against thresholds from lib.LookupConfig, with
 * strTypeMode "bu" replacing several of them. Closing passes compare rows over blocks of days,
 * consecutive dates and two-day driving averages, while several class fields carry counters
 * between rows and out of the call.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using ClosedXML.Excel;
using Microsoft.Win32;

namespace Adoms
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Fills dthantei and dtberror and returns dthantei. Both tables only gain rows here, so a
        /// caller that runs this twice without clearing them gets every row again. DPstart.Text and
        /// LBenddt.Content must parse as dates, or DateTime.Parse throws before any row is added.
        /// Every 日付 value read from dtk or dthantei must parse as well.
        /// </summary>
        private DataTable DTHANTEI_New()
        {
            var Buid = TBuid.Text;

            // int_limit holds the current limit in minutes for the mode-specific restraint checks.
            // intV is reused: in the main pass it is the split-rest count of one row, and in the
            // closing passes it is each pass's threshold.
            int int_limit = 0;
            int intV = 0;
            // intEnd starts at -1 because it is incremented before use, so the first output row
            // gets 通番 0. intBf counts duty starts whose 運行 is 2, 3 or 4, the extra trips on one
            // date.
            int intEnd = -1;
            int intBf = 0;
            int st = 0;
            int et = 0;
            // stD holds the date of the record or row being worked on. Each pass reassigns it, and
            // in the main pass it is the date of dr_basic.
            DateTime stD = DateTime.Now;
            String[] sMsg;

            // These are class fields cleared on every call. The main pass adds to intKakuErr and
            // intKakuKaminKsTm and sets stKakuYakanErr, so after return their values describe only
            // this period.
            intKakuErr = 0;
            intKakuYakanSuu = 0;
            intKakuKousokuTm = 0;
            stKakuYakanErr = "";
            intKakuKaminKsTm = 0;

            // The chosen start date marks 基準点 "1", the day before it "0", and the date shown in
            // LBenddt "15". Every other date gets "2".
            DateTime dtKijun = DateTime.Parse(DPstart.Text);
            DateTime dtMaeKijun = dtKijun.AddDays(-1);
            DateTime dtLast24 = DateTime.Parse(LBenddt.Content.ToString());


            #region "出力用データテーブルを作成する"
            // The empty filter with sort "日付,開始分" walks every detail record in date order. The 通番
            // values given below therefore follow the calendar and, within a date, the start
            // minute.
            foreach (DataRow dr in dtk.Select("", "日付,開始分"))
            {
                // A record with no 種別 stands for a day without a duty start. It becomes a row with
                // only date, weekday, 通番, 基準点 and 出勤形態, and no cumulative minutes. The main pass
                // tests those empty minute columns to tell idle days from duties.
                if ((dr["種別"].ToString() == "") || (dr["種別"].ToString() == null))
                {
                    DataRow drh = dthantei.NewRow();
                    // Column 0 is read by position as the record's date. Output columns 0 and 1
                    // get the date as yyyy/MM/dd and the abbreviated weekday name of the current
                    // culture.
                    stD = DateTime.Parse(dr[0].ToString());
                    drh[0] = stD.ToString("yyyy/MM/dd");
                    drh[1] = stD.ToString("ddd");
                    intEnd++;
                    drh["通番"] = intEnd;

                    // The three tests run in order and the later ones win. A date equal to both
                    // the start and the LBenddt date ends up "15", and the day before the start
                    // gets "0" instead of the default "2".
                    if (stD == dtKijun)
                    {
                        drh["基準点"] = "1";
                    }
                    else
                    {
                        drh["基準点"] = "2";
                    }
                    if (stD == dtMaeKijun)
                    {
                        drh["基準点"] = "0";
                    }
                    if (stD == dtLast24)
                    {
                        drh["基準点"] = "15";
                    }

                    drh["出勤形態"] = dr["出勤形態"].ToString();
                    dthantei.Rows.Add(drh);
                }
                else
                {
                    switch (dr["種別"].ToString())
                    {
                        // 終業 records make no row; only 始業 opens a duty row. Any other 種別 (運転, 休憩
                        // and so on) matches no case here and is read later by the main pass
                        // through its date and 運行.
                        case "終業":
                            continue;

                        case "始業":
                            // Output columns 2 to 5 are filled by position with 乗務形態, 運行, 開始時刻 and
                            // 終了時刻, so the column order of dthantei must match this layout.
                            DataRow drh = dthantei.NewRow();
                            stD = DateTime.Parse(dr["日付"].ToString());
                            drh[0] = stD.ToString("yyyy/MM/dd");
                            drh[1] = stD.ToString("ddd");
                            drh[2] = dr["乗務形態"].ToString();
                            drh[3] = dr["運行"].ToString();
                            drh[4] = dr["開始時刻"].ToString();
                            drh[5] = dr["終了時刻"].ToString();

                            if (stD == dtKijun)
                            {
                                drh["基準点"] = "1";
                            }
                            else
                            {
                                drh["基準点"] = "2";
                            }
                            if (stD == dtMaeKijun)
                            {
                                drh["基準点"] = "0";
                            }
                            if (stD == dtLast24)
                            {
                                drh["基準点"] = "15";
                            }
                            // The row is added before 通番 and the cumulative minutes are set. The
                            // later writes still reach it because the DataRow stays the same
                            // object once it belongs to the table.
                            dthantei.Rows.Add(drh);

                            // DTK_Yokishinai runs once per duty start, with that date and 運行
                            // value, before the row's cumulative minutes are worked out.
                            DTK_Yokishinai(stD, dr["運行"].ToString());

                            intEnd++;
                            drh["通番"] = intEnd;
                            // 開始分 and 終了分 are minutes within the day. They must be integer text,
                            // because int.Parse throws on an empty or non-numeric value.
                            st = int.Parse(dr["開始分"].ToString());
                            et = int.Parse(dr["終了分"].ToString());

                            // Each second, third or fourth trip on a date raises intBf. That
                            // leaves intEnd - intBf counting only the first trips and idle days
                            // before this one, which is the day index of the row.
                            if (dr["運行"].ToString() == "2")
                            {
                                intBf++;
                            }
                            if (dr["運行"].ToString() == "3")
                            {
                                intBf++;
                            }
                            if (dr["運行"].ToString() == "4")
                            {
                                intBf++;
                            }

                            // Example: trip 1 on the first date (intEnd 0, intBf 0) starting at
                            // 480 gives 480. A second trip that date (intEnd 1, intBf 1) keeps
                            // offset 0. Trip 1 on the next day (intEnd 2, intBf 1) starting at 480
                            // gives 480 + 1440 = 1920.
                            drh["通算開始分"] = st + (1440 * (intEnd - intBf));
                            drh["通算終了分"] = et + (1440 * (intEnd - intBf));
                            drh["出勤形態"] = dr["出勤形態"].ToString();
                            break;
                    }
                }
            }
            #endregion

            #region "計算する"
            DateTime oldD = DateTime.Now;
            DateTime stendD = DateTime.Now;
            int STcount = 0;

            // inthakuSt -1 means no 7-day overnight week is running. inthaku1 counts rows into an
            // overnight trip, and inthaku1Max holds that trip's length in days.
            inthakuSt = -1;
            inthaku1 = 0;

            DateTime DThakuStD = DateTime.Now;
            DateTime DThakuEdD = DateTime.Now;
            // inthakuKen counts completed 7-day weeks and intKakuKaminSuu counts 隔日（24H） rows.
            // Both start at zero on every call.
            inthakuKen = 0;
            intKakuKaminSuu = 0;

            #region "宿長基準点計算"
            // intEnd is reused here. This pass does not read it, and the main pass sets it again
            // from each row's 通番.
            intEnd = 0;
            // Rows are visited in 通番 order because the week and trip counters advance by one per
            // row, not per date. A date with two trips therefore moves them twice.
            foreach (DataRow dr in dthantei.Select("", "通番"))
            {
                oldD = DateTime.Parse(dr["日付"].ToString());
                // The filter is built as text with the date formatted yyyy/MM/dd, so 日付 in dtk
                // must match that text for a row to find its records.
                foreach (DataRow dr_k in dtk.Select("日付 = '" + oldD.ToString("yyyy/MM/dd") + "' and 運行 = '" + dr["運行"].ToString() + "'", "日付,運行,開始分"))
                {
                    if (dr_k["種別"].ToString() == "始業")
                    {
                        // A week starts only at a 始業 record whose 事由 is strSyukuhaku and whose 週開始
                        // equals strHakuSt, and only while no week is running. STcount numbers the
                        // weeks so that rows can be grouped by 宿長週.
                        if (dr_k["事由"].ToString() == strSyukuhaku && dr_k["週開始"].ToString() == strHakuSt && inthakuSt < 0)
                        {
                            DateTime dDate1 = DateTime.Parse(oldD.ToString("yyyy/MM/dd"));
                            DateTime dDate3 = dDate1.AddDays(7);

                            // 日付 was written as yyyy/MM/dd, so oldD has no time part and equals
                            // dDate1. The test therefore holds, inthakuSt moves from -1 to 0, and
                            // just after the record loop it moves to 1.
                            if (oldD.AddDays(7) <= dDate3)
                            {
                                inthakuSt++;
                            }
                            STcount++;
                        }
                        // Only overnight records with both a departure and a return date qualify
                        // as an overnight trip; every other 始業 record marks the row 宿長NG.
                        if (dr_k["事由"].ToString() == strSyukuhaku && dr_k["出発日"].ToString() != "" && dr_k["帰着日"].ToString() != "")
                        {
                            // An empty 走行距離 counts as 0, which falls below 450 and marks the row
                            // 宿長NG. A non-numeric value makes int.Parse throw.
                            int iDis = 0;
                            if (dr_k["走行距離"].ToString() != "")
                                iDis = int.Parse(dr_k["走行距離"].ToString());

                            // A trip of 450 or more with 宿泊 "有" starts a multi-day count only when
                            // 宿泊場所 equals strJsyoGai. With 宿泊 "有" at any other place, neither
                            // inthaku1 nor inthaku1Max changes.
                            if (iDis >= 450)
                            {
                                DThakuStD = DateTime.Parse(dr_k["出発日"].ToString());
                                DThakuEdD = DateTime.Parse(dr_k["帰着日"].ToString());

                                if (dr_k["宿泊"].ToString() == "有")
                                {
                                    if (dr_k["宿泊場所"].ToString() == strJsyoGai)
                                    {
                                        inthaku1 = 1;
                                        double hisjisuu;
                                        // The length in days counts both ends. 出発日 the 5th and 帰着日
                                        // the 7th give TotalDays 2.0, which is cast to 2, plus 1 =
                                        // 3.
                                        hisjisuu = (DThakuEdD - DThakuStD).TotalDays;
                                        inthaku1Max = (int)hisjisuu + 1;
                                    }
                                }
                                else
                                {
                                    // Without a stay the trip is one day long. The branch below
                                    // handles that case by marking the same row as the return.
                                    inthaku1 = 1;
                                    inthaku1Max = 1;
                                }
                            }
                            else
                            {
                                dr["宿長NG"] = "NG";
                            }
                        }
                        else
                        {
                            dr["宿長NG"] = "NG";
                        }
                    }
                }

                // Once a week is running it advances by one per row, so the starting row shows 宿長日
                // "1" and the seventh row "7".
                if (inthakuSt >= 0)
                {
                    inthakuSt++;
                }

                // 宿長日 and 宿長週 are written only while a week is running, so rows outside any week
                // keep both columns empty.
                if (inthakuSt > 0)
                {
                    dr["宿長日"] = inthakuSt.ToString();
                    dr["宿長週"] = STcount.ToString();
                }
                // After the seventh row the week ends. inthakuSt returns to -1 so the next
                // qualifying 始業 can open a new week, and inthakuKen counts the finished one.
                if (inthakuSt == 7)
                {
                    inthakuSt = -1;
                    inthakuKen++;
                }

                // A one-day trip marks only the current row, with 宿長運行 "1" and 宿長帰着 "着". It then
                // clears inthaku1 so the next row is not counted as part of it.
                if (inthaku1Max == 1)
                {
                    if (inthaku1 > 0)
                    {
                        dr["宿長運行"] = inthaku1.ToString();
                        dr["宿長帰着"] = "着";
                    }
                    inthaku1 = 0;
                }
                else
                {
                    // Multi-day trace with inthaku1Max 3: the start row writes 宿長運行 "1" and the
                    // next row "2". The third row writes "3" and 宿長帰着 "着". On the fourth row
                    // inthaku1 is 4, which exceeds the maximum, so the trip ends with inthaku1 -1
                    // and inthaku1Max 0.
                    if ((inthaku1 == inthaku1Max) && (inthaku1Max > 0))
                    {
                        dr["宿長帰着"] = "着";
                    }
                    if (inthaku1 > inthaku1Max)
                    {
                        inthaku1 = -1;
                        inthaku1Max = 0;
                    }
                    if (inthaku1 > 0)
                    {
                        dr["宿長運行"] = inthaku1.ToString();
                    }
                    inthaku1++;

                    // After the increment, any row inside a running trip has inthaku1 above 1.
                    // That clears the 宿長NG set a few lines earlier by this row's own records, so
                    // the order of these two steps decides which value stays.
                    if (inthaku1 > 1)
                    {
                        dr["宿長NG"] = "";
                    }
                }
            }
            #endregion

            // A week with any 宿長NG row loses 宿長日 on every one of its rows. The main pass then
            // treats those rows as ordinary duties, because its 宿長 branch needs 宿長日 to be filled.
            foreach (DataRow dr in dthantei.Select("宿長週 <> '' AND 宿長NG = 'NG'", "通番"))
            {
                // The inner select picks every row with that week number, including rows that come
                // before the NG row.
                foreach (DataRow dr_h in dthantei.Select("宿長週 = '" + dr["宿長週"].ToString() + "'", "通番"))
                {
                    dr_h["宿長日"] = "";
                }
            }


            // Main pass in 通番 order. Each row's own records are totalled first. The next rows by
            // 通番 then supply the following duty's date, start and driving, which feed rest,
            // restraint and the driving maps.
            foreach (DataRow dr_basic in dthantei.Select("", "通番"))
            {
                stD = DateTime.Parse(dr_basic["日付"].ToString());

                // intEnd now holds this row's 通番 and is the base for looking up the rows at 通番 +
                // 1, + 2 and + 3.
                intEnd = int.Parse(dr_basic["通番"].ToString());
                int int1 = 0;
                int int_et = 0;
                int int_brFerryTotal = 0;
                int int_brKaminTotal = 0;
                int int4 = 0;
                int int_st = 0;
                int intSTFeri = 0;
                int int_brTotal = 0;
                int int_brKyuukei = 0;
                int int_brKyuukeiYakan = 0;
                int int_brKyuukeiTuuJyou = 0;
                int int_hj = 0;
                int int_sm = 0;
                int int_hlk = 0;

                // Each array is a minute map indexed from midnight of the row's date, and a cell
                // set to 1 means driving in that minute. Offsets of 1440 and 2880 place the
                // following two days.
                int[] arr1 = new int[100000];
                int[] arr2 = new int[100000];
                int[] arr3 = new int[100000];
                int[] arr2_1 = new int[100000];
                int int_tsukit = 0;
                int int_sppos = 0;
                int href = 0;
                intV = 0;
                int int_brRenUnResult = 0;
                int intRenUnYoki = 0;
                int int_brYamuu = 0;
                strRiyuu = "";
                int st2 = 1;
                int int_brNiTsumi = 0;
                int int_brNiOroshi = 0;
                int int_brNiMachi = 0;
                int int_brFutai = 0;
                int int_brSonohoka = 0;
                String int_brShukko = "";
                String int_brKaiko = "";

                foreach (DataRow dr in dtk.Select("日付 = '" + stD.ToString("yyyy/MM/dd") + "' and 運行 = '" + dr_basic["運行"].ToString() + "'", "日付,運行,開始分"))
                {
                    if (dr["種別"].ToString() == "始業")
                    {
                        // The 始業 record's 時間 is the whole span of the duty in minutes. Split rest
                        // and ferry time are subtracted from it further down to give 拘束時間Wなし.
                        int4 = lib.CalcTPosM(dr["時間"].ToString());
                        int_et = int.Parse(dr["終了分"].ToString());
                        int_st = int.Parse(dr["開始分"].ToString());

                        if (dr["終了日"].ToString() != "")
                        {
                            DateTime startD = DateTime.Parse(dr["終了日"].ToString());
                        }
                        int intunt = int.Parse(dr_basic["運行"].ToString());
                        // 除外分 and its day and night parts are copied from the 始業 record onto the
                        // output row.
                        dr_basic["除外分"] = dr["除外分"].ToString();
                        dr_basic["除外深夜分"] = dr["除外深夜分"].ToString();
                        dr_basic["除外日中分"] = dr["除外日中分"].ToString();
                        // Daytime and night minutes add up over every 始業 record found, while
                        // 法定休日時間 keeps only the last one.
                        int_hj += lib.CalcTPosM(dr["日中時間"].ToString());
                        int_sm += lib.CalcTPosM(dr["深夜時間"].ToString());
                        int_hlk = lib.CalcTPosM(dr["法定休日時間"].ToString());
                    }
                    // Each split-rest record adds its minutes to int_brTotal and counts once in
                    // intV. A count of zero switches off most of the split-rest columns and checks
                    // below.
                    if (dr["種別"].ToString() == "分休")
                    {
                        int_brTotal += lib.CalcTPosM(dr["時間"].ToString());
                        intV++;
                    }
                    if (dr["種別"].ToString() == "フェリー")
                    {
                        int_brFerryTotal += lib.CalcTPosM(dr["時間"].ToString());
                        // Column 13 is read by position; it is the same column that gives the end
                        // minute of a driving record. The last ferry record's value later meets
                        // 終了分 in the post-ferry restraint check.
                        intSTFeri = int.Parse(dr[13].ToString());
                    }
                    if (dr["種別"].ToString() == "仮眠")
                    {
                        int_brKaminTotal += lib.CalcTPosM(dr["時間"].ToString());
                    }
                    if (dr["種別"].ToString() == "運転")
                    {
                        // Driving minutes add into int1, which becomes column 6. Columns 12 and 13
                        // give the minute span to mark, and only 運行 "1" records are marked in
                        // arr1.
                        int1 += lib.CalcTPosM(dr["時間"].ToString());
                        int_tsukit = int.Parse(dr[12].ToString());
                        int_sppos = int.Parse(dr[13].ToString());

                        if (dr["運行"].ToString() == "1")
                        {
                            // The span is half-open: 480 to 600 sets cells 480 to 599, which is
                            // 120 minutes.
                            for (int j = int_tsukit; j < int_sppos; j++)
                            {
                                arr1[j] = 1;
                            }
                        }
                        // Records with the strYamu or strYoki reason are counted, and their reason
                        // texts are appended to strRiyuu, each followed by a space. On a ferry day
                        // with split rest this text is replaced further down.
                        if (dr["事由"].ToString() == strYamu)
                        {
                            int_brYamuu++;
                            strRiyuu = strRiyuu + dr["やむを得ず理由"].ToString() + " ";
                        }

                        if (dr["判定連運"].ToString() == strNG)
                        {
                            int_brRenUnResult++;
                        }
                        if (dr["事由"].ToString() == strYoki)
                        {
                            intRenUnYoki++;
                            strRiyuu = strRiyuu + dr["予期し得ない理由"].ToString() + " " + dr["その他詳細"].ToString() + " ";
                        }
                    }
                    // Break minutes are totalled, and also split into the normal and night parts
                    // taken from their own columns.
                    if (dr["種別"].ToString() == "休憩")
                    {
                        int_brKyuukei += lib.CalcTPosM(dr["時間"].ToString());
                        int_brKyuukeiTuuJyou += lib.CalcTPosM(dr["休憩通常"].ToString());
                        int_brKyuukeiYakan += lib.CalcTPosM(dr["休憩夜間"].ToString());
                    }
                    if (dr["種別"].ToString() == "荷積")
                    {
                        int_brNiTsumi += lib.CalcTPosM(dr["時間"].ToString());
                    }
                    if (dr["種別"].ToString() == "荷卸")
                    {
                        int_brNiOroshi += lib.CalcTPosM(dr["時間"].ToString());
                    }
                    if (dr["種別"].ToString() == "荷待")
                    {
                        int_brNiMachi += lib.CalcTPosM(dr["時間"].ToString());
                    }
                    if (dr["種別"].ToString() == "附帯")
                    {
                        int_brFutai += lib.CalcTPosM(dr["時間"].ToString());
                    }
                    if (dr["種別"].ToString() == "その他")
                    {
                        int_brSonohoka += lib.CalcTPosM(dr["時間"].ToString());
                    }
                    // When a duty has several 出庫 or 帰庫 records, the last one in start order wins.
                    if (dr["種別"].ToString() == "出庫")
                    {
                        int_brShukko = dr["開始時刻"].ToString();
                    }
                    if (dr["種別"].ToString() == "帰庫")
                    {
                        int_brKaiko = dr["開始時刻"].ToString();
                    }
                }

                // The row after this one supplies the next duty's date and 運行. If that row is an
                // idle day with no 運行, the defaults stay: the next calendar day and 運行 1.
                intBf = intEnd + 1;
                st2 = 1;
                DateTime edstD = stD.AddDays(1);
                foreach (DataRow dr_sty in dthantei.Select("通番 = '" + intBf + "'"))
                {
                    if (dr_sty["運行"].ToString() != "")
                    {
                        // The first row at that 通番 with a 運行 decides. An idle day leaves edstD one
                        // day after stD.
                        edstD = DateTime.Parse(dr_sty["日付"].ToString());
                        st2 = int.Parse(dr_sty["運行"].ToString());
                        break;
                    }
                }
                int int5 = 0;
                int int_nextSt = 0;
                // int_nextSt is the next duty's start minute of day, found on its 始業 record. It
                // decides below whether the rest is measured up to the same clock time on the next
                // day.
                if (dr_basic["始業時刻"].ToString() != "")
                {
                    foreach (DataRow dr in dtk.Select("日付 = '" + edstD.ToString("yyyy/MM/dd") + "' and 運行 = '" + st2 + "'"))
                    {
                        if (dr["種別"].ToString() == "始業")
                        {
                            int_nextSt = int.Parse(dr["開始分"].ToString());
                            DateTime j_dkS = DateTime.Parse(dr["開始日"].ToString());
                            int_sppos = int.Parse(dr["終了分"].ToString());
                            break;
                        }
                    }
                }
                // The next duty's driving goes into arr1 at plain minutes when it is on the same
                // date, or into arr2 shifted by 1440 otherwise. arr2 stops at int_st + 2880, so
                // with a start at 480 no cell past 3360 is set.
                foreach (DataRow dr in dtk.Select("日付 = '" + edstD.ToString("yyyy/MM/dd") + "' and 運行 = '" + st2 + "'"))
                {
                    if (dr["種別"].ToString() == "運転")
                    {
                        // stD equals edstD only when the following row is another trip on the same
                        // date.
                        if (stD == edstD)
                        {
                            st = int.Parse(dr["開始分"].ToString());
                            et = int.Parse(dr["終了分"].ToString());
                            for (int j = st; j < et; j++)
                            {
                                arr1[j] = 1;
                            }
                        }
                        else
                        {
                            st = int.Parse(dr["開始分"].ToString()) + 1440;
                            et = int.Parse(dr["終了分"].ToString()) + 1440;
                            for (int j = st; j < et; j++)
                            {
                                if (j <= int_st + 2880)
                                {
                                    arr2[j] = 1;
                                }
                            }
                        }
                    }
                }
                // The row two places on is read the same way. Its default date moves one day
                // beyond the last date used.
                intBf = intEnd + 2;
                st2 = 1;
                edstD = edstD.AddDays(1);
                foreach (DataRow dr_sty in dthantei.Select("通番 = '" + intBf + "'"))
                {
                    if (dr_sty["運行"].ToString() != "")
                    {
                        edstD = DateTime.Parse(dr_sty["日付"].ToString());
                        st2 = int.Parse(dr_sty["運行"].ToString());
                        break;
                    }
                }
                foreach (DataRow dr in dtk.Select("日付 = '" + edstD.ToString("yyyy/MM/dd") + "' and 運行 = '" + st2 + "'"))
                {
                    if (dr["種別"].ToString() == "運転")
                    {
                        // That row counts as the next day only when its date is stD plus one. Any
                        // other date is shifted by 2880, as two days on.
                        if (stD.AddDays(1) == edstD)
                        {
                            st = int.Parse(dr["開始分"].ToString()) + 1440;
                            et = int.Parse(dr["終了分"].ToString()) + 1440;
                            for (int j = st; j < et; j++)
                            {
                                if (j <= int_st + 2880)
                                {
                                    arr2[j] = 1;
                                }
                            }
                        }
                        else
                        {
                            st = int.Parse(dr["開始分"].ToString()) + 2880;
                            et = int.Parse(dr["終了分"].ToString()) + 2880;
                            for (int j = st; j < et; j++)
                            {
                                if (j <= int_st + 2880)
                                {
                                    arr2[j] = 1;
                                }
                            }
                        }
                    }
                }
                // The row three places on adds driving only when it lies exactly two days after
                // this row's date.
                intBf = intEnd + 3;
                st2 = 1;
                edstD = edstD.AddDays(1);
                foreach (DataRow dr_sty in dthantei.Select("通番 = '" + intBf + "'"))
                {
                    if (dr_sty["運行"].ToString() != "")
                    {
                        edstD = DateTime.Parse(dr_sty["日付"].ToString());
                        st2 = int.Parse(dr_sty["運行"].ToString());
                        break;
                    }
                }
                foreach (DataRow dr in dtk.Select("日付 = '" + edstD.ToString("yyyy/MM/dd") + "' and 運行 = '" + st2 + "'"))
                {
                    if (dr["種別"].ToString() == "運転")
                    {
                        if (stD.AddDays(2) == edstD)
                        {
                            st = int.Parse(dr["開始分"].ToString()) + 2880;
                            et = int.Parse(dr["終了分"].ToString()) + 2880;
                            for (int j = st; j < et; j++)
                            {
                                if (j <= int_st + 2880)
                                {
                                    arr2[j] = 1;
                                }
                            }
                        }
                    }
                }


                if (dr_basic["運行"].ToString() == "1")
                {
                    foreach (DataRow dr in dtk.Select("日付 = '" + stendD.ToString("yyyy/MM/dd") + "' and 運行 = '" + dr_basic["運行"].ToString() + "'"))
                    {
                        if (dr["種別"].ToString() == "始業")
                        {
                            href = int.Parse(dr["開始分"].ToString());
                        }
                        if (dr["種別"].ToString() == "運転")
                        {
                            st = int.Parse(dr["開始分"].ToString());
                            et = int.Parse(dr["終了分"].ToString());
                            for (int j = st; j < et; j++)
                            {
                                arr3[j] = 1;
                            }
                        }
                    }
                }

                // arr4_1 maps driving from this row's date over the next two days. For a 運行 "2"
                // row only that trip's records on the date are taken; otherwise every trip of the
                // date counts. stk1 keeps the first 始業 start found on the date.
                int[] arr4_1 = new int[100000];
                int[] arr4_2 = new int[100000];
                int stk1 = 0;
                int stk2 = 0;
                DateTime olddt = DateTime.Now;
                DateTime choi = DateTime.Parse(dr_basic["日付"].ToString());
                DateTime nextD = choi.AddDays(1);
                DateTime nextD2 = choi.AddDays(2);
                string strUnkou = dr_basic["運行"].ToString();
                // Each of these loops reads all of dtk. The sort by date, 運行 and start puts a
                // date's 運行 1 records first, so stk1 comes from the earliest trip unless the row
                // is 運行 2.
                foreach (DataRow drk in dtk.Select("", "日付,運行,開始分"))
                {
                    olddt = DateTime.Parse(drk["日付"].ToString());
                    // olddt is parsed from each record's 日付, and records outside these three dates
                    // add nothing.
                    if (olddt == choi)
                    {
                        if (strUnkou == "2")
                        {
                            if (drk["運行"].ToString() == strUnkou)
                            {
                                if ((drk["種別"].ToString() == "始業") && (stk1 == 0))
                                {
                                    stk1 = int.Parse(drk["開始分"].ToString());
                                }

                                if (drk["種別"].ToString() == "運転")
                                {
                                    int_tsukit = int.Parse(drk[12].ToString());
                                    int_sppos = int.Parse(drk[13].ToString());
                                    if (drk["運行"].ToString() == "2")
                                    {
                                        for (int j = int_tsukit; j < int_sppos; j++)
                                        {
                                            arr4_1[j] = 1;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if ((drk["種別"].ToString() == "始業") && (stk1 == 0))
                            {
                                stk1 = int.Parse(drk["開始分"].ToString());
                            }

                            if (drk["種別"].ToString() == "運転")
                            {
                                int_tsukit = int.Parse(drk[12].ToString());
                                int_sppos = int.Parse(drk[13].ToString());
                                for (int j = int_tsukit; j < int_sppos; j++)
                                {
                                    arr4_1[j] = 1;
                                }
                            }
                        }
                    }
                    // Records on the next day and the day after add every driving record, whatever
                    // their 運行.
                    if (olddt == nextD)
                    {
                        if (drk["種別"].ToString() == "運転")
                        {
                            int_tsukit = int.Parse(drk[12].ToString()) + 1440;
                            int_sppos = int.Parse(drk[13].ToString()) + 1440;
                            for (int j = int_tsukit; j < int_sppos; j++)
                            {
                                arr4_1[j] = 1;
                            }
                        }
                    }
                    if (olddt == nextD2)
                    {
                        if (drk["種別"].ToString() == "運転")
                        {
                            int_tsukit = int.Parse(drk[12].ToString()) + 2880;
                            int_sppos = int.Parse(drk[13].ToString()) + 2880;
                            for (int j = int_tsukit; j < int_sppos; j++)
                            {
                                arr4_1[j] = 1;
                            }
                        }
                    }
                }

                // The same map is built one day earlier in arr4_2, covering the previous date and
                // this row's date. stk2 comes from the previous date's first start.
                choi = choi.AddDays(-1);
                nextD = choi.AddDays(1);
                nextD2 = choi.AddDays(2);
                foreach (DataRow drk in dtk.Select("", "日付,運行,開始分"))
                {
                    olddt = DateTime.Parse(drk["日付"].ToString());
                    if (olddt == choi)
                    {
                        if (strUnkou == "2")
                        {
                            if (drk["運行"].ToString() == strUnkou)
                            {
                                if ((drk["種別"].ToString() == "始業") && (stk2 == 0))
                                {
                                    stk2 = int.Parse(drk["開始分"].ToString());
                                }

                                if (drk["種別"].ToString() == "運転")
                                {
                                    int_tsukit = int.Parse(drk[12].ToString());
                                    int_sppos = int.Parse(drk[13].ToString());
                                    if (drk["運行"].ToString() == "2")
                                    {
                                        for (int j = int_tsukit; j < int_sppos; j++)
                                        {
                                            arr4_2[j] = 1;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if ((drk["種別"].ToString() == "始業") && (stk2 == 0))
                            {
                                stk2 = int.Parse(drk["開始分"].ToString());
                            }

                            if (drk["種別"].ToString() == "運転")
                            {
                                int_tsukit = int.Parse(drk[12].ToString());
                                int_sppos = int.Parse(drk[13].ToString());
                                for (int j = int_tsukit; j < int_sppos; j++)
                                {
                                    arr4_2[j] = 1;
                                }
                            }
                        }
                    }
                    if (olddt == nextD)
                    {
                        if (drk["種別"].ToString() == "運転")
                        {
                            int_tsukit = int.Parse(drk[12].ToString()) + 1440;
                            int_sppos = int.Parse(drk[13].ToString()) + 1440;
                            for (int j = int_tsukit; j < int_sppos; j++)
                            {
                                arr4_2[j] = 1;
                            }
                        }
                    }
                }
                // The counts of excused (strYamu) and unforeseen (strYoki) driving records are
                // written only when nonzero; otherwise the cell keeps its value.
                if (int_brYamuu > 0)
                {
                    dr_basic["連運外"] = int_brYamuu.ToString();
                }
                if (intRenUnYoki > 0)
                {
                    dr_basic["予期ない"] = intRenUnYoki.ToString();
                }

                dr_basic[6] = lib.SetHHMM2(int1);

                // YAS ends up as the minutes between this duty's cumulative end and the next
                // duty's cumulative start. YK is the rest up to the same clock time on the next
                // day.
                int YAS = 0;
                int YK = 0;
                int st1 = 0;
                int IIs = 0;
                int int3_2 = 0;
                int intSpnG1 = 0;
                int intSpnG2 = 0;
                int intSpnG = 0;
                int Aiab1 = 0;
                int Aiab2 = 0;
                int Aiab3A1 = 0;
                int Aiab3 = 0;
                int AiabA1 = 0;
                // Only duty rows have 通算終了分. Idle days skip all rest and restraint arithmetic and
                // keep YAS, YK and int5 at 0.
                if (dr_basic["通算終了分"].ToString() != "")
                {
                    // D2 walks forward through 通番 to the first row with a cumulative start, which
                    // is the next duty.
                    int D2 = int.Parse(dr_basic["通番"].ToString()) + 1;
                    foreach (DataRow dr in dthantei.Select("通番 = " + D2.ToString()))
                    {
                        if (dr["通算開始分"].ToString() != "")
                        {
                            // Example: this duty ends at cumulative 1260 and the next starts at
                            // 1920, so YAS = 660. With a start at 480 and a later next start, YK =
                            // 480 + 1440 - 1260 = 660 as well. When the next duty starts earlier
                            // in the day, YK takes YAS instead.
                            AiabA1 = int.Parse(dr_basic["通算終了分"].ToString());
                            IIs = int.Parse(dr["通算開始分"].ToString());
                            YAS = IIs - AiabA1;
                            if (int_nextSt > int_st)
                            {
                                YK = int_st + 1440 - int_et;
                            }
                            else
                            {
                                YK = YAS;
                            }
                            st1 = 1;
                            break;
                        }
                    }
                    // When the row after is an idle day, YK falls back to the 24-hour figure and
                    // the search moves on to 通番 + 2, then to 通番 + 3.
                    if (st1 == 0)
                    {
                        YK = int_st + 1440 - int_et;
                        D2++;
                        foreach (DataRow dr in dthantei.Select("通番 = " + D2.ToString()))
                        {
                            if (dr["通算開始分"].ToString() != "")
                            {
                                AiabA1 = int.Parse(dr_basic["通算終了分"].ToString());
                                IIs = int.Parse(dr["通算開始分"].ToString());
                                YAS = IIs - AiabA1;
                                if (int_nextSt > int_st)
                                {
                                    YK = int_st + 1440 - int_et;
                                }
                                else
                                {
                                    YK = int_st + 1440 - int_et;
                                }
                                st1 = 1;
                                break;
                            }
                        }
                    }
                    if (st1 == 0)
                    {
                        D2++;
                        foreach (DataRow dr in dthantei.Select("通番 = " + D2.ToString()))
                        {
                            if (dr["通算開始分"].ToString() != "")
                            {
                                AiabA1 = int.Parse(dr_basic["通算終了分"].ToString());
                                IIs = int.Parse(dr["通算開始分"].ToString());
                                YAS = IIs - AiabA1;
                                st1 = 1;
                                break;
                            }
                        }
                    }
                    if (st1 == 0)
                    {
                        // With no duty in the three following rows, the rest is taken as 1800
                        // minutes (30 hours).
                        YAS = 30 * 60;
                    }
                    // int5 is the part of the next duty that falls within 24 hours of this duty's
                    // start (Aiab3). It is reduced by any split rest or ferry of that duty that
                    // starts before Aiab3, clipped at Aiab3.
                    D2 = int.Parse(dr_basic["通番"].ToString()) + 1;
                    st1 = 0;
                    int5 = 0;
                    foreach (DataRow dr in dthantei.Select("通番 = " + D2.ToString()))
                    {
                        if (dr["通算開始分"].ToString() != "")
                        {
                            // Example: this duty starts at cumulative 480, so Aiab3 is 1920. A
                            // next duty from 1800 to 2400 ends past Aiab3 and gives int5 = 1920 -
                            // 1800 = 120 when it has no split rest or ferry.
                            Aiab3 = int.Parse(dr_basic["通算開始分"].ToString()) + 1440;
                            IIs = int.Parse(dr["通算開始分"].ToString());
                            int3_2 = int.Parse(dr["通算終了分"].ToString());
                            foreach (DataRow dr_k in dtk.Select("日付 = '" + dr["日付"].ToString() + "' and 運行 = '" + dr["運行"].ToString() + "'"))
                            {
                                if (dr_k["種別"].ToString() == "分休")
                                {
                                    // With IIs 1800 the day offset is 1440, so a split rest from
                                    // 300 to 420 becomes 1740 to 1860. With Aiab3 at 1920 it is
                                    // taken as 120 minutes.
                                    if (int.Parse(dr_k["開始分"].ToString()) < Aiab3)
                                    {
                                        Aiab1 = int.Parse(dr_k["開始分"].ToString());
                                        // The offset is the neighbour's day in cumulative
                                        // minutes (its 通算開始分 cut to whole days), so extra
                                        // trips earlier in the period do not shift it.
                                        Aiab1 = Aiab1 + (1440 * (IIs / 1440));
                                        Aiab2 = int.Parse(dr_k["終了分"].ToString());
                                        Aiab2 = Aiab2 + (1440 * (IIs / 1440));
                                        // Only the first split-rest record and the first ferry
                                        // record that begin before Aiab3 are taken, since each
                                        // leaves the loop at its break. The clip at Aiab3 keeps
                                        // only the part inside the window.
                                        if (Aiab2 > Aiab3)
                                        {
                                            Aiab2 = Aiab3;
                                        }
                                        if (Aiab1 > Aiab3)
                                        {
                                            Aiab3A1 = 0;
                                            break;
                                        }
                                        else
                                        {
                                            Aiab3A1 = Aiab2 - Aiab1;
                                        }
                                        break;
                                    }
                                }
                                // Ferry records get the same day shift and clip as split rest,
                                // which gives intSpnG.
                                if (dr_k["種別"].ToString() == "フェリー")
                                {
                                    if (int.Parse(dr_k["開始分"].ToString()) < Aiab3)
                                    {
                                        intSpnG1 = int.Parse(dr_k["開始分"].ToString());
                                        intSpnG1 = intSpnG1 + (1440 * (IIs / 1440));
                                        intSpnG2 = int.Parse(dr_k["終了分"].ToString());
                                        intSpnG2 = intSpnG2 + (1440 * (IIs / 1440));
                                        if (intSpnG2 > Aiab3)
                                        {
                                            intSpnG2 = Aiab3;
                                        }
                                        if (intSpnG1 > Aiab3)
                                        {
                                            intSpnG = 0;
                                            break;
                                        }
                                        else
                                        {
                                            intSpnG = intSpnG2 - intSpnG1;
                                        }
                                        break;
                                    }
                                }
                            }
                            // If the next duty starts after Aiab3, the first branch yields a
                            // negative int5, which the later test for int5 above 0 ignores. When
                            // the next duty ends inside the window, st1 stays 0 and the row after
                            // it is checked as well.
                            if (int3_2 > Aiab3)
                            {
                                int5 = Aiab3 - IIs - intSpnG - Aiab3A1;
                                st1 = 1;
                                break;
                            }
                            else
                            {
                                int5 = int3_2 - IIs - intSpnG - Aiab3A1;
                                break;
                            }
                        }
                    }
                    if (st1 == 0)
                    {
                        D2++;
                        foreach (DataRow dr in dthantei.Select("通番 = " + D2.ToString()))
                        {
                            if (dr["通算開始分"].ToString() != "")
                            {
                                Aiab3 = int.Parse(dr_basic["通算開始分"].ToString()) + 1440;
                                IIs = int.Parse(dr["通算開始分"].ToString());
                                int3_2 = int.Parse(dr["通算終了分"].ToString());
                                // That further row adds only the minutes from its start to Aiab3,
                                // and nothing when it starts at or after Aiab3.
                                if (IIs >= Aiab3)
                                {
                                    break;
                                }
                                else
                                {
                                    int5 += Aiab3 - IIs;
                                    break;
                                }
                            }
                        }
                    }
                }
                // The rest columns around split rest are filled only when the duty has split rest.
                // A ferry day fills 休息期間勤務直後 as well.
                if (intV > 0)
                {
                    dr_basic["休息勤務後24"] = lib.SetHHMM2(YK);
                }
                if (intV > 0)
                {
                    dr_basic["休息期間勤務中"] = lib.SetHHMM2(int_brTotal);
                }
                if (intV > 0)
                {
                    dr_basic["休息期間勤務直後"] = lib.SetHHMM2(YAS);
                }
                if (int_brFerryTotal > 0)
                {
                    dr_basic["休息期間勤務直後"] = lib.SetHHMM2(YAS);
                }
                // Both totals start as YAS plus split rest plus ferry, and the split-rest and
                // ferry blocks below rewrite them. Example: YAS 600, split 180 and ferry 0 give
                // 780.
                dr_basic["休息期間合計"] = lib.SetHHMM2(YAS + int_brTotal + int_brFerryTotal);
                dr_basic["休息期間合計ALL"] = lib.SetHHMM2(YAS + int_brTotal + int_brFerryTotal);
                dr_basic["休憩時間合計"] = lib.SetHHMM2(int_brKyuukei);
                dr_basic["夜間以外休憩時間"] = lib.SetHHMM2(int_brKyuukeiTuuJyou);
                dr_basic["夜間休憩時間"] = lib.SetHHMM2(int_brKyuukeiYakan);
                dr_basic["出庫時刻"] = int_brShukko;
                dr_basic["帰庫時刻"] = int_brKaiko;
                dr_basic["荷積時間"] = lib.SetHHMM2(int_brNiTsumi);
                dr_basic["荷卸時間"] = lib.SetHHMM2(int_brNiOroshi);
                dr_basic["荷待時間"] = lib.SetHHMM2(int_brNiMachi);
                dr_basic["附帯時間"] = lib.SetHHMM2(int_brFutai);
                dr_basic["その他時間"] = lib.SetHHMM2(int_brSonohoka);
                dr_basic["フェリー時間合計"] = lib.SetHHMM2(int_brFerryTotal);
                dr_basic["仮眠時間合計"] = lib.SetHHMM2(int_brKaminTotal);
                // Restraint without the next-duty overlap drops split rest and ferry time.
                // Example: a span of 840 with 180 split rest gives 660.
                int4 = int4 - int_brTotal - int_brFerryTotal;

                dr_basic["拘束時間W"] = lib.SetHHMM2(int5);
                dr_basic["拘束時間Wなし"] = lib.SetHHMM2(int4);
                // 拘束時間Wあり adds the overlap only when it is positive, for example 660 + 120 = 780.
                // It is left blank for 隔日 duties and for the last date of the period (基準点 "15"),
                // and the Wあり checks test for a filled value before reading it.
                if (int5 > 0)
                {
                    dr_basic["拘束時間Wあり"] = lib.SetHHMM2(int4 + int5);
                }
                else
                {
                    dr_basic["拘束時間Wあり"] = lib.SetHHMM2(int4);
                }
                if ((dr_basic["乗務形態"].ToString() == "隔日（21H）") || (dr_basic["乗務形態"].ToString() == "隔日（24H）"))
                {
                    dr_basic["拘束時間Wあり"] = "";
                }
                if (dr_basic["基準点"].ToString() == "15")
                {
                    dr_basic["拘束時間Wあり"] = "";
                }
                // Working time is restraint less breaks. Overtime is the part above 480 minutes
                // and is not computed on a 法定休日 row. Example: 660 restraint and 60 break give 600
                // worked and 120 over 8 hours.
                dr_basic["労働時間"] = lib.SetHHMM2(int4 - int_brKyuukei);
                dr_basic["労働時間法定休日"] = lib.SetHHMM2(int_hlk);
                if (dr_basic["出勤形態"].ToString() != "法定休日")
                {
                    dr_basic["労働時間8H越え"] = lib.SetHHMM2(int4 - int_brKyuukei - 480);
                    dr_basic["労働時間深夜"] = lib.SetHHMM2(int_sm);
                }

                // Column 15 of the lookup for TBsono.Text gives the time added to 480 for the
                // 14-hour figure, and an empty value falls back to "06:00". With the fallback, 600
                // worked gives 600 - (480 + 360) = -240.
                String hhmmChoruikei = lib.LookupSosiki(TBsono.Text)[15];
                if (hhmmChoruikei == "")
                {
                    hhmmChoruikei = "06:00";
                }
                dr_basic["労働時間14H越え"] = lib.SetHHMM2(int4 - int_brKyuukei - (480 + lib.CalcTPosM(hhmmChoruikei)));

                int TP = 0;
                int TP1 = 0;
                int TP2 = 0;

                int sa = 0;
                if (dr_basic["除外分"].ToString() != "")
                {
                    sa = int.Parse(dr_basic["除外分"].ToString());
                }

                // TP1 sums this row's own 運行 "1" driving over the first 5000 minutes.
                for (int j = 0; j < 5000; j++)
                {
                    TP1 = TP1 + arr1[j];
                }
                for (int j = 0; j < 5000; j++)
                {
                    TP = TP + arr3[j];
                }
                // The TP totals built here are reset and recomputed just below, so only TP2 from this
                // block is used.
                if (href > 0)
                {
                    for (int j = 0; j < href + 2880; j++)
                    {
                        TP = TP + arr2[j];
                        TP2 = TP2 + arr2[j];
                    }
                }
                else
                {
                    TP = 0;
                    for (int j = 0; j < 5000; j++)
                    {
                        TP2 = TP2 + arr2[j];
                    }
                }
                TP = 0;
                for (int j = 0; j < 5000; j++)
                {
                    TP = TP + arr2[j];
                }
                for (int j = 0; j < int_st; j++)
                {
                    TP = TP + arr2_1[j];
                }

                // hosei halves the two-day driving plus this row's driving, less 除外分. It is
                // assigned again from the 48-hour figure before it is written.
                int hosei = 0;
                hosei = TP2 + TP1 - sa;
                hosei = hosei / 2;
                // The previous-day window runs from midnight of the previous date to its first
                // start plus 2880, that is 48 hours on; with no 始業 that day it ends at 2880. 運転48前
                // keeps the raw minute count and 運転特定前 keeps half of it, the average per day.
                stk2 = stk2 + 2880;

                TP1 = 0;
                for (int j = 0; j < stk2; j++)
                {
                    TP1 = TP1 + arr4_2[j];
                }
                dr_basic["運転48前"] = TP1;

                TP1 = TP1 / 2;
                dr_basic["運転特定前"] = lib.SetHHMM2(TP1);

                // The same is done for this row's date. Example: 540 driving minutes today and 480
                // tomorrow inside the window give 1020 for 運転48後 and 510 for 運転特定.
                stk1 = stk1 + 2880;
                TP2 = 0;
                for (int j = 0; j < stk1; j++)
                {
                    TP2 = TP2 + arr4_1[j];
                }
                hosei = TP2 / 2;
                dr_basic["運転48後"] = TP2;
                dr_basic["運転特定"] = lib.SetHHMM2(hosei);

                // Config rows are string arrays read by position. Index 0 goes to configno, 1 to
                // 違反種別 and 項目1, 2 to 項目2, 3 to 種別, 5 to 違反内容, 6 to 違反, 7 to 努力義務 and 15 to symbol
                // and the row flag. Index 17 holds the numeric limit.
                sMsg = lib.LookupConfig(8);
                int TChou = int.Parse(sMsg[17]);
                String[] ccQs = lib.LookupConfig(1);
                int intKijun = 0;
                // Rows inside a qualifying 宿長 week and trip take this branch with its own limits.
                // Every other row takes the mode-based branch further down.
                if ((dr_basic["宿長日"].ToString() != "") && (dr_basic["宿長運行"].ToString() != ""))
                {
                    TChou = 60 * 16;
                    // The two counters are fields reset on day 1 of each 宿長 week, so days over 16
                    // hours and short rests are counted per week.
                    if (dr_basic["宿長日"].ToString() == "1")
                    {
                        intSCSuu = 0;
                        intSCSuuQs = 0;
                    }
                    strMK = "";
                    // Runs only when 拘束時間Wあり is filled. That column is blanked for 隔日 duties, so
                    // the inner 隔日 test repeats the same guard.
                    if ((dr_basic["拘束時間Wあり"].ToString() != "") && (dr_basic["拘束時間Wあり"].ToString() != null))
                    {
                        strMK = strOK;
                        if ((dr_basic["乗務形態"].ToString() != "隔日（24H）") && (dr_basic["乗務形態"].ToString() != "隔日（21H）"))
                        {
                            strMK = "";
                            ccQs = lib.LookupConfig(12);
                            intKijun = int.Parse(ccQs[17]) * 60;
                            if (lib.CalcTPosM(dr_basic["拘束時間Wあり"].ToString()) > intKijun)
                            {
                                strMK = ccQs[15];
                                // Each violation adds one dtberror row. The config array supplies
                                // the text and symbol fields, the duty row supplies the date and
                                // start time, and エラー区分 is "M". The same layout repeats for every
                                // check below.
                                DataRow dri = dtberror.NewRow();
                                dri["configno"] = ccQs[0];
                                dri["発生日"] = dr_basic["日付"].ToString();
                                dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                dri["違反種別"] = ccQs[1];
                                dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                dri["種別"] = ccQs[3];
                                dri["違反内容"] = ccQs[5];
                                dri["違反"] = ccQs[6];
                                dri["努力義務"] = ccQs[7];
                                dri["連続運転例外"] = "";
                                dri["予期し得ない事象"] = "";
                                dri["予期し得ない事象事由"] = "";
                                dri["項目1"] = ccQs[1];
                                dri["項目2"] = ccQs[2];
                                dri["symbol"] = ccQs[15];
                                dri["エラー区分"] = "M";
                                dtberror.Rows.Add(dri);
                            }
                            // 拘束Wｶ gets strOK or the config 12 symbol. The count check that
                            // follows can change strMK but does not write this column again.
                            dr_basic["拘束Wｶ"] = strMK;
                            // Each 宿長 day over 960 minutes raises intSCSuu. Once the count passes
                            // the config 13 limit, each later row of that week adds an error,
                            // whether or not the row itself is over 960.
                            if (lib.CalcTPosM(dr_basic["拘束時間Wあり"].ToString()) > 960) { intSCSuu++; }
                            ccQs = lib.LookupConfig(13);
                            intKijun = int.Parse(ccQs[17]);
                            if (intSCSuu > intKijun)
                            {
                                strMK = ccQs[15];
                                DataRow dri = dtberror.NewRow();
                                dri["configno"] = ccQs[0];
                                dri["発生日"] = dr_basic["日付"].ToString();
                                dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                dri["違反種別"] = ccQs[1];
                                dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                dri["種別"] = ccQs[3];
                                dri["違反内容"] = ccQs[5];
                                dri["違反"] = ccQs[6];
                                dri["努力義務"] = ccQs[7];
                                dri["連続運転例外"] = "";
                                dri["予期し得ない事象"] = "";
                                dri["予期し得ない事象事由"] = "";
                                dri["項目1"] = ccQs[1];
                                dri["項目2"] = ccQs[2];
                                dri["symbol"] = ccQs[15];
                                dri["エラー区分"] = "M";
                                dtberror.Rows.Add(dri);
                            }
                        }
                    }
                    // Config 14 gives the minimum rest for 宿長 rows, in hours times 60. A lower
                    // 休息期間合計 adds an error but writes no row flag here.
                    strMK = "";
                    if ((dr_basic["休息期間合計"].ToString() != "") && (dr_basic["休息期間合計"].ToString() != null))
                    {
                        ccQs = lib.LookupConfig(14);
                        intKijun = int.Parse(ccQs[17]) * 60;
                        if (lib.CalcTPosM(dr_basic["休息期間合計"].ToString()) < intKijun)
                        {
                            strMK = ccQs[15];
                            DataRow dri = dtberror.NewRow();
                            dri["configno"] = ccQs[0];
                            dri["発生日"] = dr_basic["日付"].ToString();
                            dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                            dri["違反種別"] = ccQs[1];
                            dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                            dri["種別"] = ccQs[3];
                            dri["違反内容"] = ccQs[5];
                            dri["違反"] = ccQs[6];
                            dri["努力義務"] = ccQs[7];
                            dri["連続運転例外"] = "";
                            dri["予期し得ない事象"] = "";
                            dri["予期し得ない事象事由"] = "";
                            dri["項目1"] = ccQs[1];
                            dri["項目2"] = ccQs[2];
                            dri["symbol"] = ccQs[15];
                            dri["エラー区分"] = "M";
                            dtberror.Rows.Add(dri);
                        }
                    }
                    strMK = "";
                    if ((dr_basic["休息期間合計"].ToString() != "") && (dr_basic["休息期間合計"].ToString() != null))
                    {
                        strMK = strOK;
                        // Rests from 480 up to 539 minutes count as short rests for the week; 540
                        // does not.
                        if (lib.CalcTPosM(dr_basic["休息期間合計"].ToString()) >= (8 * 60) &&
                            lib.CalcTPosM(dr_basic["休息期間合計"].ToString()) < (9 * 60))
                        {
                            intSCSuuQs++;
                        }
                        ccQs = lib.LookupConfig(16);
                        // intKijun is read here but the count is compared with the fixed value 2.
                        intKijun = int.Parse(ccQs[17]);
                        if (intSCSuuQs > 2)
                        {
                            strMK = ccQs[15];
                            DataRow dri = dtberror.NewRow();
                            dri["configno"] = ccQs[0];
                            dri["発生日"] = dr_basic["日付"].ToString();
                            dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                            dri["違反種別"] = ccQs[1];
                            dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                            dri["種別"] = ccQs[3];
                            dri["違反内容"] = ccQs[5];
                            dri["違反"] = ccQs[6];
                            dri["努力義務"] = ccQs[7];
                            dri["連続運転例外"] = "";
                            dri["予期し得ない事象"] = "";
                            dri["予期し得ない事象事由"] = "";
                            dri["項目1"] = ccQs[1];
                            dri["項目2"] = ccQs[2];
                            dri["symbol"] = ccQs[15];
                            dri["エラー区分"] = "M";
                            dtberror.Rows.Add(dri);
                        }
                    }

                    // On the return day (着) of a week with at least one short rest, config 15 sets
                    // a further minimum. Only a violation writes 休息9H未, which otherwise keeps its
                    // earlier value.
                    if ((intSCSuuQs > 0) && (dr_basic["宿長帰着"].ToString() == "着") && (dr_basic["休息期間合計"].ToString() != ""))
                    {
                        ccQs = lib.LookupConfig(15);
                        intKijun = int.Parse(ccQs[17]) * 60;
                        if (lib.CalcTPosM(dr_basic["休息期間合計"].ToString()) < intKijun)
                        {
                            strMK = ccQs[15];
                            DataRow dri = dtberror.NewRow();
                            dri["configno"] = ccQs[0];
                            dri["発生日"] = dr_basic["日付"].ToString();
                            dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                            dri["違反種別"] = ccQs[1];
                            dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                            dri["種別"] = ccQs[3];
                            dri["違反内容"] = ccQs[5];
                            dri["違反"] = ccQs[6];
                            dri["努力義務"] = ccQs[7];
                            dri["連続運転例外"] = "";
                            dri["予期し得ない事象"] = "";
                            dri["予期し得ない事象事由"] = "";
                            dri["項目1"] = ccQs[1];
                            dri["項目2"] = ccQs[2];
                            dri["symbol"] = ccQs[15];
                            dri["エラー区分"] = "M";
                            dtberror.Rows.Add(dri);
                            dr_basic["休息9H未"] = strMK;
                        }
                    }
                }
                else
                {
                    // For the two-person modes TChou takes the mode's hours in minutes. Only the
                    // 28H check below reads it, and that check sets it again first.
                    if (dr_basic["乗務形態"].ToString() == "2人（20H）")
                    {
                        TChou = 20 * 60;
                    }
                    if (dr_basic["乗務形態"].ToString() == "2人（24H）")
                    {
                        TChou = 24 * 60;
                    }
                    if (dr_basic["乗務形態"].ToString() == "2人（28H）")
                    {
                        TChou = 28 * 60;
                    }
                    strMK = "";
                    // Restraint checks per 乗務形態. strMK starts as strOK and takes the symbol of the
                    // last check that fails; 拘束15H超 receives it at the end.
                    if ((dr_basic["拘束時間Wなし"].ToString() != "")
                    && (dr_basic["拘束時間Wなし"].ToString() != null))
                    {
                        strMK = strOK;
                        // Single driver: the config 7 limit is in hours, so 13 would give 780, and
                        // a longer restraint adds an error.
                        if (dr_basic["乗務形態"].ToString() == "1人")
                        {
                            sMsg = lib.LookupConfig(7);
                            int_limit = int.Parse(sMsg[17]);
                            int_limit = int_limit * 60;
                            if (lib.CalcTPosM(dr_basic["拘束時間Wなし"].ToString()) > int_limit)
                            {
                                strMK = sMsg[15];
                                DataRow dri = dtberror.NewRow();
                                dri["configno"] = sMsg[0];
                                dri["発生日"] = dr_basic["日付"].ToString();
                                dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                dri["違反種別"] = sMsg[1];
                                dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                dri["種別"] = sMsg[3];
                                dri["違反内容"] = sMsg[5];
                                dri["違反"] = sMsg[6];
                                dri["努力義務"] = sMsg[7];
                                dri["連続運転例外"] = "";
                                dri["予期し得ない事象"] = "";
                                dri["予期し得ない事象事由"] = "";
                                dri["項目1"] = sMsg[1];
                                dri["項目2"] = sMsg[2];
                                dri["symbol"] = sMsg[15];
                                dri["エラー区分"] = "M";
                                dtberror.Rows.Add(dri);
                            }
                        }

                        // Two-person 24H duties are checked only when rest plus split rest plus
                        // ferry reaches 660 minutes (11 hours). Mode "bu" replaces the config 32
                        // limit with 1200.
                        if (((dr_basic["乗務形態"].ToString() == "2人（24H）"))
                            && ((YAS + int_brTotal + int_brFerryTotal) >= 660)
                            )
                        {
                            sMsg = lib.LookupConfig(32);
                            int_limit = int.Parse(sMsg[17]);
                            int_limit = int_limit * 60;
                            if (strTypeMode == "bu")
                            {
                                int_limit = 20 * 60;
                            }
                            if (lib.CalcTPosM(dr_basic["拘束時間Wなし"].ToString()) > int_limit)
                            {
                                strMK = sMsg[15];
                                DataRow dri = dtberror.NewRow();
                                dri["configno"] = sMsg[0];
                                dri["発生日"] = dr_basic["日付"].ToString();
                                dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                dri["違反種別"] = sMsg[1];
                                dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                dri["種別"] = sMsg[3];
                                dri["違反内容"] = sMsg[5];
                                dri["違反"] = sMsg[6];
                                dri["努力義務"] = sMsg[7];
                                dri["連続運転例外"] = "";
                                dri["予期し得ない事象"] = "";
                                dri["予期し得ない事象事由"] = "";
                                dri["項目1"] = sMsg[1];
                                dri["項目2"] = sMsg[2];
                                dri["symbol"] = sMsg[15];
                                dri["エラー区分"] = "M";
                                dtberror.Rows.Add(dri);
                            }
                        }
                        // Two-person 19H uses config 30. Mode "bu" fixes the limit at 1140 and
                        // also overrides the message text.
                        if (dr_basic["乗務形態"].ToString() == "2人（19H）")
                        {
                            sMsg = lib.LookupConfig(30);
                            int_limit = int.Parse(sMsg[17]) * 60;
                            if (strTypeMode == "bu")
                            {
                                int_limit = 19 * 60;
                            }
                            if (lib.CalcTPosM(dr_basic["拘束時間Wなし"].ToString()) > int_limit)
                            {
                                strMK = sMsg[15];
                                DataRow dri = dtberror.NewRow();
                                dri["configno"] = sMsg[0];
                                dri["発生日"] = dr_basic["日付"].ToString();
                                dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                dri["違反種別"] = sMsg[1];
                                dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                dri["種別"] = sMsg[3];
                                dri["違反内容"] = sMsg[5];
                                if (strTypeMode == "bu")
                                {
                                    dri["違反内容"] = "拘束時間19時間超過";
                                }
                                dri["違反"] = sMsg[6];
                                dri["努力義務"] = sMsg[7];
                                dri["連続運転例外"] = "";
                                dri["予期し得ない事象"] = "";
                                dri["予期し得ない事象事由"] = "";
                                dri["項目1"] = sMsg[1];
                                dri["項目2"] = sMsg[2];
                                dri["symbol"] = sMsg[15];
                                dri["エラー区分"] = "M";
                                dtberror.Rows.Add(dri);
                            }
                        }
                        // Two-person 20H has a fixed 1200-minute limit and takes only its texts
                        // from config 32. Mode "bu" also overrides the message and 項目1.
                        if (dr_basic["乗務形態"].ToString() == "2人（20H）")
                        {
                            sMsg = lib.LookupConfig(32);
                            int_limit = 20 * 60;
                            if (lib.CalcTPosM(dr_basic["拘束時間Wなし"].ToString()) > int_limit)
                            {
                                strMK = sMsg[15];
                                DataRow dri = dtberror.NewRow();
                                dri["configno"] = sMsg[0];
                                dri["発生日"] = dr_basic["日付"].ToString();
                                dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                dri["違反種別"] = sMsg[1];
                                dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                dri["種別"] = sMsg[3];
                                dri["違反内容"] = sMsg[5];
                                if (strTypeMode == "bu")
                                {
                                    dri["違反内容"] = "拘束時間20時間超過";
                                }
                                dri["違反"] = sMsg[6];
                                dri["努力義務"] = sMsg[7];
                                dri["連続運転例外"] = "";
                                dri["予期し得ない事象"] = "";
                                dri["予期し得ない事象事由"] = "";
                                dri["項目1"] = sMsg[1];
                                if (strTypeMode == "bu")
                                {
                                    dri["項目1"] = "２人乗務（例外）";
                                }
                                dri["項目2"] = sMsg[2];
                                dri["symbol"] = sMsg[15];
                                dri["エラー区分"] = "M";
                                dtberror.Rows.Add(dri);
                            }
                        }
                        // Two-person 28H is also checked only with at least 660 minutes of rest.
                        // Over 1680 minutes adds a config 33 error. With less than 480 minutes of
                        // 仮眠, a restraint over 1440 also adds a config 34 error, so one duty can
                        // raise both.
                        if ((dr_basic["乗務形態"].ToString() == "2人（28H）")
                            && ((YAS + int_brTotal + int_brFerryTotal) >= 660)
                            )
                        {
                            sMsg = lib.LookupConfig(33);
                            TChou = 28 * 60;
                            // TChou is 1680 here, whatever the mode block above set.
                            if (lib.CalcTPosM(dr_basic["拘束時間Wなし"].ToString()) > TChou)
                            {
                                strMK = sMsg[15];
                                DataRow dri = dtberror.NewRow();
                                dri["configno"] = sMsg[0];
                                dri["発生日"] = dr_basic["日付"].ToString();
                                dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                dri["違反種別"] = sMsg[1];
                                dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                dri["種別"] = sMsg[3];
                                dri["違反内容"] = sMsg[5];
                                dri["違反"] = sMsg[6];
                                dri["努力義務"] = sMsg[7];
                                dri["連続運転例外"] = "";
                                dri["予期し得ない事象"] = "";
                                dri["予期し得ない事象事由"] = "";
                                dri["項目1"] = sMsg[1];
                                dri["項目2"] = sMsg[2];
                                dri["symbol"] = sMsg[15];
                                dri["エラー区分"] = "M";
                                dtberror.Rows.Add(dri);
                            }
                            if (lib.CalcTPosM(dr_basic["仮眠時間合計"].ToString()) < (8 * 60))
                            {
                                sMsg = lib.LookupConfig(34);
                                if (lib.CalcTPosM(dr_basic["拘束時間Wなし"].ToString()) > (24 * 60))
                                {
                                    strMK = sMsg[15];
                                    DataRow dri = dtberror.NewRow();
                                    dri["configno"] = sMsg[0];
                                    dri["発生日"] = dr_basic["日付"].ToString();
                                    dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                    dri["違反種別"] = sMsg[1];
                                    dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                    dri["種別"] = sMsg[3];
                                    dri["違反内容"] = sMsg[5];
                                    dri["違反"] = sMsg[6];
                                    dri["努力義務"] = sMsg[7];
                                    dri["連続運転例外"] = "";
                                    dri["予期し得ない事象"] = "";
                                    dri["予期し得ない事象事由"] = "";
                                    dri["項目1"] = sMsg[1];
                                    dri["項目2"] = sMsg[2];
                                    dri["symbol"] = sMsg[15];
                                    dri["エラー区分"] = "M";
                                    dtberror.Rows.Add(dri);
                                }
                            }
                        }

                        // For 隔日（24H）, at least 240 minutes of 仮眠 allows 1440 (config 38);
                        // otherwise the limit is 1260 (config 36). strMK is reset first, so only
                        // this check decides the 拘束15H超 flag written at its end.
                        if (dr_basic["乗務形態"].ToString() == "隔日（24H）")
                        {
                            strMK = "";
                            if (lib.CalcTPosM(dr_basic["仮眠時間合計"].ToString()) >= (4 * 60))
                            {
                                sMsg = lib.LookupConfig(38);
                                if (lib.CalcTPosM(dr_basic["拘束時間Wなし"].ToString()) > (24 * 60))
                                {
                                    strMK = sMsg[15];
                                    DataRow dri = dtberror.NewRow();
                                    dri["configno"] = sMsg[0];
                                    dri["発生日"] = dr_basic["日付"].ToString();
                                    dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                    dri["違反種別"] = sMsg[1];
                                    dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                    dri["種別"] = sMsg[3];
                                    dri["違反内容"] = sMsg[5];
                                    dri["違反"] = sMsg[6];
                                    dri["努力義務"] = sMsg[7];
                                    dri["連続運転例外"] = "";
                                    dri["予期し得ない事象"] = "";
                                    dri["予期し得ない事象事由"] = "";
                                    dri["項目1"] = sMsg[1];
                                    dri["項目2"] = sMsg[2];
                                    dri["symbol"] = sMsg[15];
                                    dri["エラー区分"] = "M";
                                    dtberror.Rows.Add(dri);
                                }
                            }
                            else
                            {
                                sMsg = lib.LookupConfig(36);
                                if (lib.CalcTPosM(dr_basic["拘束時間Wなし"].ToString()) > (21 * 60))
                                {
                                    strMK = sMsg[15];
                                    DataRow dri = dtberror.NewRow();
                                    dri["configno"] = sMsg[0];
                                    dri["発生日"] = dr_basic["日付"].ToString();
                                    dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                    dri["違反種別"] = sMsg[1];
                                    dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                    dri["種別"] = sMsg[3];
                                    dri["違反内容"] = sMsg[5];
                                    dri["違反"] = sMsg[6];
                                    dri["努力義務"] = sMsg[7];
                                    dri["連続運転例外"] = "";
                                    dri["予期し得ない事象"] = "";
                                    dri["予期し得ない事象事由"] = "";
                                    dri["項目1"] = sMsg[1];
                                    dri["項目2"] = sMsg[2];
                                    dri["symbol"] = sMsg[15];
                                    dri["エラー区分"] = "M";
                                    dtberror.Rows.Add(dri);
                                }
                            }
                            dr_basic["拘束15H超"] = strMK;
                        }

                        // 隔日（21H） uses 1260 minutes with config 36, the same entry as the
                        // short-nap 24H case.
                        if (dr_basic["乗務形態"].ToString() == "隔日（21H）")
                        {
                            strMK = "";

                            sMsg = lib.LookupConfig(36);
                            if (lib.CalcTPosM(dr_basic["拘束時間Wなし"].ToString()) > (21 * 60))
                            {
                                strMK = sMsg[15];
                                DataRow dri = dtberror.NewRow();
                                dri["configno"] = sMsg[0];
                                dri["発生日"] = dr_basic["日付"].ToString();
                                dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                dri["違反種別"] = sMsg[1];
                                dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                dri["種別"] = sMsg[3];
                                dri["違反内容"] = sMsg[5];
                                dri["違反"] = sMsg[6];
                                dri["努力義務"] = sMsg[7];
                                dri["連続運転例外"] = "";
                                dri["予期し得ない事象"] = "";
                                dri["予期し得ない事象事由"] = "";
                                dri["項目1"] = sMsg[1];
                                dri["項目2"] = sMsg[2];
                                dri["symbol"] = sMsg[15];
                                dri["エラー区分"] = "M";
                                dtberror.Rows.Add(dri);
                            }
                        }
                        // Written for every mode, so a 1人 or 2人 row gets strOK or the symbol from
                        // its own checks above.
                        dr_basic["拘束15H超"] = strMK;
                    }
                    strMK = "";
                    if ((dr_basic["休息期間合計"].ToString() != "") && (dr_basic["休息期間合計"].ToString() != null))
                    {
                        // Rest minimums per mode: 19H uses config 31 (mode "bu" 300), 20H and 24H
                        // use config 35 (mode "bu" 240), and 隔日（21H） uses a fixed 1200 with texts
                        // from config 37.
                        if (dr_basic["乗務形態"].ToString() == "2人（19H）")
                        {
                            sMsg = lib.LookupConfig(31);
                            int_limit = int.Parse(sMsg[17]) * 60;
                            if (strTypeMode == "bu")
                            {
                                int_limit = 5 * 60;
                            }
                            if (lib.CalcTPosM(dr_basic["休息期間合計"].ToString()) < int_limit)
                            {
                                strMK = sMsg[15];
                                DataRow dri = dtberror.NewRow();
                                dri["configno"] = sMsg[0];
                                dri["発生日"] = dr_basic["日付"].ToString();
                                dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                dri["違反種別"] = sMsg[1];
                                dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                dri["種別"] = sMsg[3];
                                dri["違反内容"] = sMsg[5];
                                if (strTypeMode == "bu")
                                {
                                    dri["違反内容"] = "休息期間５時間未満";
                                }
                                dri["違反"] = sMsg[6];
                                dri["努力義務"] = sMsg[7];
                                dri["連続運転例外"] = "";
                                dri["予期し得ない事象"] = "";
                                dri["予期し得ない事象事由"] = "";
                                dri["項目1"] = sMsg[1];
                                dri["項目2"] = sMsg[2];
                                dri["symbol"] = sMsg[15];
                                dri["エラー区分"] = "M";
                                dtberror.Rows.Add(dri);
                            }
                        }
                        if (dr_basic["乗務形態"].ToString() == "2人（20H）")
                        {
                            sMsg = lib.LookupConfig(35);
                            int_limit = int.Parse(sMsg[17]) * 60;
                            if (strTypeMode == "bu")
                            {
                                int_limit = 4 * 60;
                            }
                            if (lib.CalcTPosM(dr_basic["休息期間合計"].ToString()) < int_limit)
                            {
                                strMK = sMsg[15];
                                DataRow dri = dtberror.NewRow();
                                dri["configno"] = sMsg[0];
                                dri["発生日"] = dr_basic["日付"].ToString();
                                dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                dri["違反種別"] = sMsg[1];
                                dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                dri["種別"] = sMsg[3];
                                dri["違反内容"] = sMsg[5];
                                if (strTypeMode == "bu")
                                {
                                    dri["違反内容"] = "休息期間連続4時間未満";
                                }
                                dri["違反"] = sMsg[6];
                                dri["努力義務"] = sMsg[7];
                                dri["連続運転例外"] = "";
                                dri["予期し得ない事象"] = "";
                                dri["予期し得ない事象事由"] = "";
                                dri["項目1"] = sMsg[1];
                                if (strTypeMode == "bu")
                                {
                                    dri["項目1"] = "２人乗務（例外）";
                                }
                                dri["項目2"] = sMsg[2];
                                if (strTypeMode == "bu")
                                {
                                    dri["項目2"] = "休息期間連続4時間未満";
                                }
                                dri["symbol"] = sMsg[15];
                                dri["エラー区分"] = "M";
                                dtberror.Rows.Add(dri);
                            }
                        }
                        if (dr_basic["乗務形態"].ToString() == "2人（24H）")
                        {
                            sMsg = lib.LookupConfig(35);
                            int_limit = int.Parse(sMsg[17]) * 60;
                            if (strTypeMode == "bu")
                            {
                                int_limit = 4 * 60;
                            }
                            if (lib.CalcTPosM(dr_basic["休息期間合計"].ToString()) < int_limit)
                            {
                                strMK = sMsg[15];
                                DataRow dri = dtberror.NewRow();
                                dri["configno"] = sMsg[0];
                                dri["発生日"] = dr_basic["日付"].ToString();
                                dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                dri["違反種別"] = sMsg[1];
                                dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                dri["種別"] = sMsg[3];
                                dri["違反内容"] = sMsg[5];

                                if (strTypeMode == "bu")
                                {
                                    dri["違反内容"] = "休息期間連続4時間未満";
                                }
                                dri["違反"] = sMsg[6];
                                dri["努力義務"] = sMsg[7];
                                dri["連続運転例外"] = "";
                                dri["予期し得ない事象"] = "";
                                dri["予期し得ない事象事由"] = "";
                                dri["項目1"] = sMsg[1];
                                if (strTypeMode == "bu")
                                {
                                    dri["項目1"] = "２人乗務（例外）";
                                }
                                dri["項目2"] = sMsg[2];
                                if (strTypeMode == "bu")
                                {
                                    dri["項目2"] = "休息期間連続4時間未満";
                                }
                                dri["symbol"] = sMsg[15];
                                dri["エラー区分"] = "M";
                                dtberror.Rows.Add(dri);
                            }
                        }
                        if (dr_basic["乗務形態"].ToString() == "隔日（21H）")
                        {
                            sMsg = lib.LookupConfig(37);
                            if (lib.CalcTPosM(dr_basic["休息期間合計"].ToString()) < (20 * 60))
                            {
                                strMK = sMsg[15];
                                DataRow dri = dtberror.NewRow();
                                dri["configno"] = sMsg[0];
                                dri["発生日"] = dr_basic["日付"].ToString();
                                dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                dri["違反種別"] = sMsg[1];
                                dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                dri["種別"] = sMsg[3];
                                dri["違反内容"] = sMsg[5];
                                dri["違反"] = sMsg[6];
                                dri["努力義務"] = sMsg[7];
                                dri["連続運転例外"] = "";
                                dri["予期し得ない事象"] = "";
                                dri["予期し得ない事象事由"] = "";
                                dri["項目1"] = sMsg[1];
                                dri["項目2"] = sMsg[2];
                                dri["symbol"] = sMsg[15];
                                dri["エラー区分"] = "M";
                                dtberror.Rows.Add(dri);
                            }
                        }
                        // 休息9H未 takes the last result. A 1人 row gets an empty flag here, and the
                        // closing 1人 rest pass writes it again.
                        dr_basic["休息9H未"] = strMK;
                    }
                }

                sMsg = lib.LookupConfig(1);
                int intBunLimit = 0;
                strMK = "";

                // 休息期間合計
                if (intV > 0)
                {
                    // 休息期間合計ALL keeps the YAS-based total. YAS is then redefined as YK plus split
                    // rest and ferry, and 休息期間合計 shows that figure: YK 600 and split 180 give 780.
                    dr_basic["休息期間合計ALL"] = lib.SetHHMM2(YAS + int_brTotal + int_brFerryTotal);
                    YAS = YK + int_brTotal + int_brFerryTotal;
                    dr_basic["休息期間合計"] = lib.SetHHMM2(YAS);
                    // One split rest uses config 24, or 660 in mode "bu". The first test adds
                    // split rest to YK and the second adds it to the redefined YAS, and each
                    // failing test adds its own error row.
                    if (intV == 1)
                    {
                        sMsg = lib.LookupConfig(24);
                        intBunLimit = int.Parse(sMsg[17]) * 60;
                        if (strTypeMode == "bu")
                        {
                            intBunLimit = 11 * 60;
                        }
                        strMK = strOK;
                        // Example with limit 660: YK 420 and split 180 give 600, so this test
                        // fails. YAS is 600, so the next test sees 780 and passes.
                        if ((int_brTotal + YK) < intBunLimit)
                        {
                            strMK = sMsg[15];
                            DataRow dri = dtberror.NewRow();
                            dri["configno"] = sMsg[0];
                            dri["発生日"] = dr_basic["日付"].ToString();
                            dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                            dri["違反種別"] = sMsg[1];
                            dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                            dri["種別"] = sMsg[3];
                            dri["違反内容"] = sMsg[5];
                            dri["違反"] = sMsg[6];
                            dri["努力義務"] = sMsg[7];
                            dri["連続運転例外"] = "";
                            dri["予期し得ない事象"] = "";
                            dri["予期し得ない事象事由"] = "";
                            dri["項目1"] = sMsg[1];
                            dri["項目2"] = sMsg[2];
                            dri["symbol"] = sMsg[15];
                            dri["エラー区分"] = "M";
                            dtberror.Rows.Add(dri);
                        }
                        if ((int_brTotal + YAS) < intBunLimit)
                        {
                            strMK = sMsg[15];
                            DataRow dri = dtberror.NewRow();
                            dri["configno"] = sMsg[0];
                            dri["発生日"] = dr_basic["日付"].ToString();
                            dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                            dri["違反種別"] = sMsg[1];
                            dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                            dri["種別"] = sMsg[3];
                            dri["違反内容"] = sMsg[5];
                            dri["違反"] = sMsg[6];
                            dri["努力義務"] = sMsg[7];
                            dri["連続運転例外"] = "";
                            dri["予期し得ない事象"] = "";
                            dri["予期し得ない事象事由"] = "";
                            dri["項目1"] = sMsg[1];
                            dri["項目2"] = sMsg[2];
                            dri["symbol"] = sMsg[15];
                            dri["エラー区分"] = "M";
                            dtberror.Rows.Add(dri);
                        }
                    }
                    // Two split rests use config 25. In mode "bu" neither test runs, so only the
                    // count check below can flag the day.
                    if (intV == 2)
                    {
                        sMsg = lib.LookupConfig(25);
                        intBunLimit = int.Parse(sMsg[17]) * 60;
                        strMK = strOK;
                        if ((int_brTotal + YK) < intBunLimit && strTypeMode != "bu")
                        {
                            strMK = sMsg[15];
                            DataRow dri = dtberror.NewRow();
                            dri["configno"] = sMsg[0];
                            dri["発生日"] = dr_basic["日付"].ToString();
                            dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                            dri["違反種別"] = sMsg[1];
                            dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                            dri["種別"] = sMsg[3];
                            dri["違反内容"] = sMsg[5];
                            dri["違反"] = sMsg[6];
                            dri["努力義務"] = sMsg[7];
                            dri["連続運転例外"] = "";
                            dri["予期し得ない事象"] = "";
                            dri["予期し得ない事象事由"] = "";
                            dri["項目1"] = sMsg[1];
                            dri["項目2"] = sMsg[2];
                            dri["symbol"] = sMsg[15];
                            dri["エラー区分"] = "M";
                            dtberror.Rows.Add(dri);
                        }
                        if ((int_brTotal + YAS) < intBunLimit && strTypeMode != "bu")
                        {
                            strMK = sMsg[15];
                            DataRow dri = dtberror.NewRow();
                            dri["configno"] = sMsg[0];
                            dri["発生日"] = dr_basic["日付"].ToString();
                            dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                            dri["違反種別"] = sMsg[1];
                            dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                            dri["種別"] = sMsg[3];
                            dri["違反内容"] = sMsg[5];
                            dri["違反"] = sMsg[6];
                            dri["努力義務"] = sMsg[7];
                            dri["連続運転例外"] = "";
                            dri["予期し得ない事象"] = "";
                            dri["予期し得ない事象事由"] = "";
                            dri["項目1"] = sMsg[1];
                            dri["項目2"] = sMsg[2];
                            dri["symbol"] = sMsg[15];
                            dri["エラー区分"] = "M";
                            dtberror.Rows.Add(dri);
                        }
                    }
                    // More split rests than config 28 allows adds an error. Mode "bu" allows only
                    // 1, so a second split rest already fails.
                    sMsg = lib.LookupConfig(28);
                    intBunLimit = int.Parse(sMsg[17]);
                    if (strTypeMode == "bu")
                    {
                        intBunLimit = 1;
                    }
                    strMK = strOK;
                    if (intV > intBunLimit)
                    {
                        strMK = sMsg[15];
                        DataRow dri = dtberror.NewRow();
                        dri["configno"] = sMsg[0];
                        dri["発生日"] = dr_basic["日付"].ToString();
                        dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                        dri["違反種別"] = sMsg[1];
                        dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                        dri["種別"] = sMsg[3];
                        dri["違反内容"] = sMsg[5];

                        if (strTypeMode == "bu")
                        {
                            dri["違反内容"] = "２分割超過";
                        }
                        dri["違反"] = sMsg[6];
                        dri["努力義務"] = sMsg[7];
                        dri["連続運転例外"] = "";
                        dri["予期し得ない事象"] = "";
                        dri["予期し得ない事象事由"] = "";
                        dri["項目1"] = sMsg[1];
                        dri["項目2"] = sMsg[2];
                        dri["symbol"] = sMsg[15];
                        dri["エラー区分"] = "M";
                        dtberror.Rows.Add(dri);
                    }
                }
                else
                {
                    dr_basic["休息期間勤務中"] = "";
                }
                // Holds strOK, the failing symbol, or "" for a duty without split rest.
                dr_basic["休息分休不足"] = strMK.ToString();
                strMK = "";
                // Config 26 (mode "bu" 240) is the minimum for YK alone on a split-rest day, and
                // the result goes to 休息分休後不足.
                sMsg = lib.LookupConfig(26);
                intBunLimit = int.Parse(sMsg[17]) * 60;
                if (strTypeMode == "bu")
                {
                    intBunLimit = 4 * 60;
                }
                if (intV > 0)
                {
                    strMK = strOK;
                    // Example in mode "bu": YK 200 is under 240 and adds an error; YK 240 passes.
                    if (YK < intBunLimit)
                    {
                        strMK = sMsg[15];
                        DataRow dri = dtberror.NewRow();
                        dri["configno"] = sMsg[0];
                        dri["発生日"] = dr_basic["日付"].ToString();
                        dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                        dri["違反種別"] = sMsg[1];
                        dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                        dri["種別"] = sMsg[3];
                        dri["違反内容"] = sMsg[5];
                        dri["違反"] = sMsg[6];
                        dri["努力義務"] = sMsg[7];
                        dri["連続運転例外"] = "";
                        dri["予期し得ない事象"] = "";
                        dri["予期し得ない事象事由"] = "";
                        dri["項目1"] = sMsg[1];
                        dri["項目2"] = sMsg[2];
                        dri["symbol"] = sMsg[15];
                        dri["エラー区分"] = "M";
                        dtberror.Rows.Add(dri);
                    }
                }
                dr_basic["休息分休後不足"] = strMK.ToString();

                // A ferry day re-adds split rest and ferry time to YAS. YAS has already been reset
                // above when split rest was taken, so the totals differ from the earlier column.
                int feritime = lib.CalcTPosM(dr_basic["フェリー時間合計"].ToString());
                if (feritime > 0)
                {
                    dr_basic["休息期間合計ALL"] = lib.SetHHMM2(YAS + int_brTotal + int_brFerryTotal);
                    YAS = YAS + int_brTotal + int_brFerryTotal;
                    dr_basic["休息期間合計"] = lib.SetHHMM2(YAS);
                    // On a ferry day with split rest, the reason text is replaced rather than
                    // appended, so excuse texts collected earlier for this row do not reach 理由.
                    if (intV > 0)
                    {
                        strRiyuu = "フェリー乗船時に分休の利用は認められません";
                    }
                    // The rest right after the duty plus the ferry minutes gives the figure
                    // checked against the per-mode ferry limits. For example, 420 + 120 = 540 is
                    // written to フェリー減算休息H.
                    int eachGetsuDbn = lib.CalcTPosM(dr_basic["休息期間勤務直後"].ToString());
                    feritime = eachGetsuDbn + feritime;
                    dr_basic["フェリー減算休息H"] = lib.SetHHMM2(feritime);
                    strMK = "";
                    if (feritime > 0)
                    {
                        strMK = strOK;

                        // Column 2 is 乗務形態 by position. Two-person modes use config 43 (mode "bu"
                        // 300), 隔日（21H） config 44 and 1人 config 41; any other value is not
                        // checked.
                        switch (dr_basic[2].ToString())
                        {
                            case "2人（20H）":
                            case "2人（24H）":
                            case "2人（28H）":
                                {
                                    sMsg = lib.LookupConfig(43);
                                    intKijun = int.Parse(sMsg[17]) * 60;
                                    if (strTypeMode == "bu")
                                    {
                                        intKijun = 5 * 60;
                                    }
                                    if (feritime < intKijun)
                                    {
                                        strMK = sMsg[15];
                                        DataRow dri = dtberror.NewRow();
                                        dri["configno"] = sMsg[0];
                                        dri["発生日"] = dr_basic["日付"].ToString();
                                        dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                        dri["違反種別"] = sMsg[1];
                                        dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                        dri["種別"] = sMsg[3];
                                        dri["違反内容"] = sMsg[5];
                                        dri["違反"] = sMsg[6];
                                        dri["努力義務"] = sMsg[7];
                                        dri["連続運転例外"] = "";
                                        dri["予期し得ない事象"] = "";
                                        dri["予期し得ない事象事由"] = "";
                                        dri["項目1"] = sMsg[1];
                                        dri["項目2"] = sMsg[2];
                                        dri["symbol"] = sMsg[15];
                                        dri["エラー区分"] = "M";
                                        dtberror.Rows.Add(dri);
                                    }
                                }
                                break;

                            case "隔日（21H）":
                                {
                                    sMsg = lib.LookupConfig(44);
                                    intKijun = int.Parse(sMsg[17]) * 60;
                                    if (feritime < intKijun)
                                    {
                                        strMK = sMsg[15];
                                        DataRow dri = dtberror.NewRow();
                                        dri["configno"] = sMsg[0];
                                        dri["発生日"] = dr_basic["日付"].ToString();
                                        dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                        dri["違反種別"] = sMsg[1];
                                        dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                        dri["種別"] = sMsg[3];
                                        dri["違反内容"] = sMsg[5];
                                        dri["違反"] = sMsg[6];
                                        dri["努力義務"] = sMsg[7];
                                        dri["連続運転例外"] = "";
                                        dri["予期し得ない事象"] = "";
                                        dri["予期し得ない事象事由"] = "";
                                        dri["項目1"] = sMsg[1];
                                        dri["項目2"] = sMsg[2];
                                        dri["symbol"] = sMsg[15];
                                        dri["エラー区分"] = "M";
                                        dtberror.Rows.Add(dri);
                                    }
                                }
                                break;

                            // 隔日（24H） runs the config 37 test only with at least 240 minutes of
                            // 仮眠, but runs the config 44 test always, so one day can add two
                            // errors.
                            case "隔日（24H）":
                                {
                                    if (lib.CalcTPosM(dr_basic["仮眠時間合計"].ToString()) >= (60 * 4))
                                    {
                                        sMsg = lib.LookupConfig(37);
                                        intKijun = int.Parse(sMsg[17]) * 60;
                                        if (feritime < intKijun)
                                        {
                                            strMK = sMsg[15];
                                            DataRow dri = dtberror.NewRow();
                                            dri["configno"] = sMsg[0];
                                            dri["発生日"] = dr_basic["日付"].ToString();
                                            dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                            dri["違反種別"] = sMsg[1];
                                            dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                            dri["種別"] = sMsg[3];
                                            dri["違反内容"] = sMsg[5];
                                            dri["違反"] = sMsg[6];
                                            dri["努力義務"] = sMsg[7];
                                            dri["連続運転例外"] = "";
                                            dri["予期し得ない事象"] = "";
                                            dri["予期し得ない事象事由"] = "";
                                            dri["項目1"] = sMsg[1];
                                            dri["項目2"] = sMsg[2];
                                            dri["symbol"] = sMsg[15];
                                            dri["エラー区分"] = "M";
                                            dtberror.Rows.Add(dri);
                                        }
                                    }
                                    sMsg = lib.LookupConfig(44);
                                    intKijun = int.Parse(sMsg[17]) * 60;
                                    if (feritime < intKijun)
                                    {
                                        strMK = sMsg[15];
                                        DataRow dri = dtberror.NewRow();
                                        dri["configno"] = sMsg[0];
                                        dri["発生日"] = dr_basic["日付"].ToString();
                                        dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                        dri["違反種別"] = sMsg[1];
                                        dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                        dri["種別"] = sMsg[3];
                                        dri["違反内容"] = sMsg[5];
                                        dri["違反"] = sMsg[6];
                                        dri["努力義務"] = sMsg[7];
                                        dri["連続運転例外"] = "";
                                        dri["予期し得ない事象"] = "";
                                        dri["予期し得ない事象事由"] = "";
                                        dri["項目1"] = sMsg[1];
                                        dri["項目2"] = sMsg[2];
                                        dri["symbol"] = sMsg[15];
                                        dri["エラー区分"] = "M";
                                        dtberror.Rows.Add(dri);
                                    }
                                }
                                break;

                            case "1人":
                                {
                                    sMsg = lib.LookupConfig(41);
                                    intKijun = int.Parse(sMsg[17]) * 60;
                                    if (feritime < intKijun)
                                    {
                                        strMK = sMsg[15];
                                        DataRow dri = dtberror.NewRow();
                                        dri["configno"] = sMsg[0];
                                        dri["発生日"] = dr_basic["日付"].ToString();
                                        dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                        dri["違反種別"] = sMsg[1];
                                        dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                        dri["種別"] = sMsg[3];
                                        dri["違反内容"] = sMsg[5];
                                        dri["違反"] = sMsg[6];
                                        dri["努力義務"] = sMsg[7];
                                        dri["連続運転例外"] = "";
                                        dri["予期し得ない事象"] = "";
                                        dri["予期し得ない事象事由"] = "";
                                        dri["項目1"] = sMsg[1];
                                        dri["項目2"] = sMsg[2];
                                        dri["symbol"] = sMsg[15];
                                        dri["エラー区分"] = "M";
                                        dtberror.Rows.Add(dri);
                                    }
                                }
                                break;
                        }
                    }
                    // Half the gap between the duty's end minute and column 13 of the ferry record
                    // goes to column 30: 1260 and 1080 give 90. A gap of 1 gives 0 by integer
                    // division, and the check below is then skipped.
                    int stehosei = int_et - intSTFeri;
                    stehosei /= 2;
                    dr_basic[30] = lib.SetHHMM2(stehosei);
                    strMK = "";
                    if (stehosei > 0)
                    {
                        strMK = strOK;

                        // Two-person modes get no flag. 隔日（21H） uses config 45 and the other modes
                        // config 42, each failing when the rest right after the duty is shorter
                        // than that half gap.
                        switch (dr_basic[2].ToString())
                        {
                            case "2人（20H）":
                            case "2人（24H）":
                            case "2人（28H）":
                                strMK = "";
                                break;

                            case "隔日（21H）":
                                {
                                    sMsg = lib.LookupConfig(45);
                                    if (eachGetsuDbn < stehosei)
                                    {
                                        strMK = sMsg[15];
                                        DataRow dri = dtberror.NewRow();
                                        dri["configno"] = sMsg[0];
                                        dri["発生日"] = dr_basic["日付"].ToString();
                                        dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                        dri["違反種別"] = sMsg[1];
                                        dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                        dri["種別"] = sMsg[3];
                                        dri["違反内容"] = sMsg[5];
                                        dri["違反"] = sMsg[6];
                                        dri["努力義務"] = sMsg[7];
                                        dri["連続運転例外"] = "";
                                        dri["予期し得ない事象"] = "";
                                        dri["予期し得ない事象事由"] = "";
                                        dri["項目1"] = sMsg[1];
                                        dri["項目2"] = sMsg[2];
                                        dri["symbol"] = sMsg[15];
                                        dri["エラー区分"] = "M";
                                        dtberror.Rows.Add(dri);
                                    }
                                    break;
                                }

                            default:
                                {
                                    sMsg = lib.LookupConfig(42);
                                    if (eachGetsuDbn < stehosei)
                                    {
                                        strMK = sMsg[15];
                                        DataRow dri = dtberror.NewRow();
                                        dri["configno"] = sMsg[0];
                                        dri["発生日"] = dr_basic["日付"].ToString();
                                        dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                                        dri["違反種別"] = sMsg[1];
                                        dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                                        dri["種別"] = sMsg[3];
                                        dri["違反内容"] = sMsg[5];
                                        dri["違反"] = sMsg[6];
                                        dri["努力義務"] = sMsg[7];
                                        dri["連続運転例外"] = "";
                                        dri["予期し得ない事象"] = "";
                                        dri["予期し得ない事象事由"] = "";
                                        dri["項目1"] = sMsg[1];
                                        dri["項目2"] = sMsg[2];
                                        dri["symbol"] = sMsg[15];
                                        dri["エラー区分"] = "M";
                                        dtberror.Rows.Add(dri);
                                    }
                                    break;
                                }
                        }
                    }
                    dr_basic["フェリー下船拘束"] = strMK;
                }
                else
                {
                    // Without ferry time, only 隔日（24H） is checked, against config 37 in hours
                    // times 60.
                    int kyusokuTm = lib.CalcTPosM(dr_basic["休息期間合計"].ToString());
                    strMK = strOK;
                    if (dr_basic[2].ToString() == "隔日（24H）")
                    {
                        sMsg = lib.LookupConfig(37);
                        intKijun = int.Parse(sMsg[17]) * 60;
                        if (kyusokuTm < intKijun)
                        {
                            strMK = sMsg[15];
                            DataRow dri = dtberror.NewRow();
                            dri["configno"] = sMsg[0];
                            dri["発生日"] = dr_basic["日付"].ToString();
                            dri["発生時刻"] = dr_basic["始業時刻"].ToString();
                            dri["違反種別"] = sMsg[1];
                            dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                            dri["種別"] = sMsg[3];
                            dri["違反内容"] = sMsg[5];
                            dri["違反"] = sMsg[6];
                            dri["努力義務"] = sMsg[7];
                            dri["連続運転例外"] = "";
                            dri["予期し得ない事象"] = "";
                            dri["予期し得ない事象事由"] = "";
                            dri["項目1"] = sMsg[1];
                            dri["項目2"] = sMsg[2];
                            dri["symbol"] = sMsg[15];
                            dri["エラー区分"] = "M";
                            dtberror.Rows.Add(dri);
                        }
                    }
                }

                strMK = strOK;
                int intRenunCnt = 0;
                int intRenunMax = 0;
                int intRenunTm = 0;
                // Every driving record flagged strNG or strSANKAKU in 判定連運 adds its own error at
                // the record's start time. It also marks the dtk record with 連運数 1 and counts
                // toward the row total and the longest 連続運転.
                sMsg = lib.LookupConfig(21);
                foreach (DataRow dr in dtk.Select("日付 = '" + stD.ToString("yyyy/MM/dd") + "' and 運行 = '" + dr_basic["運行"].ToString() + "'", "日付,運行,開始分"))
                {
                    if (dr["種別"].ToString() == "運転")
                    {
                        if (dr["判定連運"].ToString() == strNG || dr["判定連運"].ToString() == strSANKAKU)
                        {
                            strMK = strNG;
                            strMK = sMsg[15];
                            DataRow dri = dtberror.NewRow();
                            dri["configno"] = sMsg[0];
                            dri["発生日"] = dr_basic["日付"].ToString();
                            dri["発生時刻"] = dr["開始時刻"].ToString();
                            dri["違反種別"] = sMsg[1];
                            dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                            dri["種別"] = sMsg[3];
                            dri["違反内容"] = sMsg[5];
                            dri["違反"] = sMsg[6];
                            dri["努力義務"] = sMsg[7];
                            dri["連続運転例外"] = "";
                            dri["予期し得ない事象"] = "";
                            dri["予期し得ない事象事由"] = "";
                            dri["項目1"] = sMsg[1];
                            dri["項目2"] = sMsg[2];
                            dri["symbol"] = sMsg[15];
                            dri["エラー区分"] = "M";
                            dtberror.Rows.Add(dri);
                            dr["連運数"] = 1;
                            intRenunCnt++;
                            intRenunTm = int.Parse(dr["連続運転"].ToString());
                            if (intRenunMax < intRenunTm)
                            {
                                intRenunMax = intRenunTm;
                            }
                        }
                    }
                }
                // 連続運転4H超 holds strOK when no record was flagged, otherwise the config 21 symbol.
                dr_basic["連続運転4H超"] = strMK.ToString();
                dr_basic["連運数"] = intRenunCnt.ToString();
                // 連続運転 must be integer text on every flagged record, since int.Parse reads it.
                dr_basic["連続運転最大"] = lib.SetHHMM2(intRenunMax);

                // Counts the row's records whose やむ連運数 is "1".
                int intYamuCnt = 0;
                foreach (DataRow dr in dtk.Select("日付 = '" + stD.ToString("yyyy/MM/dd") + "' and 運行 = '" + dr_basic["運行"].ToString() + "'", "日付,運行,開始分"))
                {
                    if (dr["やむ連運数"].ToString() == "1")
                    {
                        intYamuCnt++;
                    }
                }
                dr_basic["やむ連運数"] = intYamuCnt.ToString();
                // 分休数 holds the split-rest count, which the closing consecutive-date split-rest
                // pass selects on.
                dr_basic["分休数"] = intV.ToString();
                dr_basic["理由"] = strRiyuu.ToString();
                // Restraint minutes of both 隔日 modes add into intKakuKaminKsTm across the whole
                // period.
                if (dr_basic["乗務形態"].ToString() == "隔日（21H）")
                {
                    intKakuKaminKsTm += lib.CalcTPosM(dr_basic["拘束時間Wなし"].ToString());
                }
                // intKakuKaminSuu is cleared before the main pass and only counts up within one call, across all
                // rows of the period.
                if (dr_basic["乗務形態"].ToString() == "隔日（24H）")
                {
                    // Each 隔日（24H） row raises intKakuKaminSuu and first sets stKakuYakanErr to
                    // strOK.
                    intKakuKaminKsTm += lib.CalcTPosM(dr_basic["拘束時間Wなし"].ToString());
                    intKakuKaminSuu++;
                    stKakuYakanErr = strOK;
                    // The fourth 隔日（24H） row of the period adds one error and counts it in
                    // intKakuErr. That error row is filled by position rather than by column name,
                    // so it depends on the column order of dtberror. From then on stKakuYakanErr
                    // ends as strNG for each later 24H row.
                    if (intKakuKaminSuu == 4)
                    {
                        DataRow dri = dtberror.NewRow();
                        dri[0] = "38";
                        dri[1] = dr_basic[0].ToString();
                        dri[2] = dr_basic[4].ToString();
                        dri[3] = "拘束時間";
                        dri[4] = dr_basic[2].ToString();
                        dri[5] = "例外";
                        dri[6] = "夜間仮眠時２週３回以上";
                        dri[7] = "違反";
                        dri[8] = "";
                        dri[9] = "";
                        dri[10] = "";
                        dri[11] = "";
                        dtberror.Rows.Add(dri);
                        intKakuErr++;
                        stKakuYakanErr = strNG;
                    }
                    if (intKakuKaminSuu > 4)
                    {
                        stKakuYakanErr = strNG;
                    }
                }
                // Without split rest, the rest-after-duty column is cleared, even when a ferry
                // record filled it.
                if (intV == 0)
                {
                    dr_basic["休息期間勤務直後"] = "";
                }
                // intQs is a field raised once per row whose rest flags equal strNG. It is not
                // reset in this method, so its value also depends on what ran before.
                if (dr_basic["休息9H未"].ToString() == strNG || dr_basic["休息分休不足"].ToString() == strNG || dr_basic["休息分休後不足"].ToString() == strNG)
                {
                    intQs++;
                }

                // Time other than driving and breaks comes from the formatted columns: 660
                // restraint, 420 driving and 60 break give 180.
                int intKousoku = 0;
                int intUnten = 0;
                int intKyuukei = 0;
                int intIgai = 0;
                if (dr_basic["拘束時間Wなし"] != (object)"")
                {
                    intKousoku = lib.CalcTPosM(dr_basic["拘束時間Wなし"].ToString());
                }
                if (dr_basic["運転時間合計"] != (object)"")
                {
                    intUnten = lib.CalcTPosM(dr_basic["運転時間合計"].ToString());
                }
                if (dr_basic["休憩時間合計"] != (object)"")
                {
                    intKyuukei = lib.CalcTPosM(dr_basic["休憩時間合計"].ToString());
                }
                intIgai = intKousoku - intUnten - intKyuukei;
                dr_basic["運転以外時間"] = lib.SetHHMM2(intIgai);
                // On a 法定休日 row, the holiday work column takes the full working time.
                if (dr_basic["出勤形態"].ToString() == "法定休日" && dr_basic["労働時間"] != (object)"")
                {
                    dr_basic["労働時間法定休日"] = dr_basic["労働時間"].ToString();
                }

                // An 判定おおむね２ flag adds an effort-duty row with configno "121" and symbol
                // strSANKAKU. Only 違反種別, 種別 and the two items come from config 22.
                sMsg = lib.LookupConfig(22);
                foreach (DataRow dr in dtk.Select("日付 = '" + stD.ToString("yyyy/MM/dd") + "' and 運行 = '" + dr_basic["運行"].ToString() + "'", "日付,運行,開始分"))
                {
                    if (dr["種別"].ToString() == "運転")
                    {
                        if (dr["判定おおむね２"].ToString() == strNG || dr["判定おおむね２"].ToString() == strSANKAKU)
                        {
                            strMK = strNG;
                            strMK = sMsg[15];
                            DataRow dri = dtberror.NewRow();
                            dri["configno"] = "121";
                            dri["発生日"] = dr_basic["日付"].ToString();
                            dri["発生時刻"] = dr["開始時刻"].ToString();
                            dri["違反種別"] = sMsg[1];
                            dri["jyoumu"] = dr_basic["乗務形態"].ToString();
                            dri["種別"] = sMsg[3];
                            dri["違反内容"] = "連続運転おおむね２時間超え";
                            dri["違反"] = "";
                            dri["努力義務"] = "努力義務";
                            dri["連続運転例外"] = "";
                            dri["予期し得ない事象"] = "";
                            dri["予期し得ない事象事由"] = "";
                            dri["項目1"] = sMsg[1];
                            dri["項目2"] = sMsg[2];
                            dri["symbol"] = strSANKAKU;
                            dri["エラー区分"] = "M";
                            dtberror.Rows.Add(dri);
                        }
                    }
                }
                // Each split rest shorter than 180 minutes (240 in mode "bu") adds a configno "99"
                // row with the record's own date and start time.
                sMsg = lib.LookupConfig(22);
                foreach (DataRow dr in dtk.Select("日付 = '" + stD.ToString("yyyy/MM/dd") + "' and 運行 = '" + dr_basic["運行"].ToString() + "'", "日付,運行,開始分"))
                {
                    if (dr["種別"].ToString() == "分休")
                    {
                        int_limit = 180;
                        if (strTypeMode == "bu") { int_limit = 4 * 60; }
                        if (lib.CalcTPosM(dr["時間"].ToString()) < int_limit)
                        {
                            strMK = "";
                            DataRow dri = dtberror.NewRow();
                            dri["configno"] = "99";
                            dri["発生日"] = dr["日付"].ToString();
                            dri["発生時刻"] = dr["開始時刻"].ToString();
                            dri["違反種別"] = "分休時間";
                            dri["jyoumu"] = "";
                            dri["種別"] = "";
                            dri["違反内容"] = "分割休息期間の時間を満たしていません";
                            dri["違反"] = "";
                            dri["努力義務"] = "";
                            dri["連続運転例外"] = "";
                            dri["予期し得ない事象"] = "";
                            dri["予期し得ない事象事由"] = "";
                            dri["項目1"] = "分休時間不足";
                            dri["項目2"] = "";
                            dri["symbol"] = "";
                            dri["エラー区分"] = "M";
                            dtberror.Rows.Add(dri);
                        }
                    }
                }

                // A driving record excused with strYamu still adds a config 23 error when 判定連運 is
                // strNG and it runs longer than 270 minutes.
                int intYamuLimit = 270;
                foreach (DataRow dr in dtk.Select("日付 = '" + stD.ToString("yyyy/MM/dd") + "' and 運行 = '" + dr_basic["運行"].ToString() + "'", "日付,運行,開始分"))
                {
                    if (dr["種別"].ToString() == "運転" &&
                        dr["事由"].ToString().Equals(strYamu) &&
                        dr["判定連運"].ToString() == strNG
                        && lib.CalcTPosM(dr["時間"].ToString()) > intYamuLimit
                        )
                    {
                        strMK = strNG;
                        String[] temp = lib.LookupConfig(23);
                        strMK = temp[15];
                        DataRow dri = dtberror.NewRow();
                        dri["configno"] = temp[0];
                        dri["発生日"] = dr["日付"].ToString();
                        dri["発生時刻"] = dr["開始時刻"].ToString();
                        dri["違反種別"] = temp[1];
                        dri["jyoumu"] = dr["乗務形態"].ToString();
                        dri["種別"] = temp[3];
                        dri["違反内容"] = temp[5];
                        dri["違反"] = temp[6];
                        dri["努力義務"] = temp[7];
                        dri["連続運転例外"] = "";
                        dri["予期し得ない事象"] = "";
                        dri["予期し得ない事象事由"] = "";
                        dri["項目1"] = temp[1];
                        dri["項目2"] = temp[2];
                        dri["symbol"] = temp[15];
                        dri["エラー区分"] = "M";
                        dtberror.Rows.Add(dri);
                    }
                }
            }

            sMsg = lib.LookupConfig(1);
            int IT = 0;
            sMsg = lib.LookupConfig(8);
            IT = int.Parse(sMsg[17]) * 60;
            // For 1人 rows outside a 宿長 week or trip with both overlap columns filled, the row is
            // stamped strOK with the driver ID and site number from the window.
            foreach (DataRow dr in dthantei.Select("乗務形態 = '1人'", "通番"))
            {
                if (((dr["宿長日"].ToString() == "") || (dr["宿長運行"].ToString() == "")))
                {
                    stD = DateTime.Parse(dr["日付"].ToString());

                    strMK = "";
                    if ((dr["拘束時間Wあり"].ToString() != "") && (dr["拘束時間Wあり"].ToString() != null)
                        && (dr["拘束時間W"].ToString() != ""))
                    {
                        strMK = strOK;
                        lib.CalcTPosM(dr["拘束時間Wあり"].ToString());
                        dr["拘束Wｶ"] = strMK.ToString();
                        dr["運転者ID"] = TBuid.Text;
                        dr["事業場NO"] = TBsono.Text;
                    }
                }
            }
            // Config 9 gives how many 1人 days over 840 minutes (14 hours) a block may hold; mode
            // "bu" allows 3. intV2 counts 運行 1 rows, and the eighth starts a new block of seven
            // and clears intEnd.
            sMsg = lib.LookupConfig(9);
            intV = int.Parse(sMsg[17]);
            if (strTypeMode == "bu")
            {
                intV = 3;
            }
            intEnd = 0;
            int intV2 = 0;
            int intLimit = 60 * 14;
            int sttmhenka14 = 0;
            DateTime Titluu = DateTime.Now;
            foreach (DataRow dr in dthantei.Select("乗務形態 = '1人'", "通番"))
            {
                if (((dr["宿長日"].ToString() == "") || (dr["宿長運行"].ToString() == "")))
                {
                    if (dr["運行"].ToString() == "1")
                    {
                        intV2++;
                        if (intV2 > 7) { intV2 = 1; intEnd = 0; }
                    }
                    stD = DateTime.Parse(dr["日付"].ToString());
                    if (Titluu == stD)
                    {
                        sttmhenka14 += lib.CalcTPosM(dr["拘束時間Wあり"].ToString());
                    }
                    else
                    {
                        sttmhenka14 = lib.CalcTPosM(dr["拘束時間Wあり"].ToString());
                    }
                    if (sttmhenka14 > intLimit)
                    {
                        intEnd++;
                    }
                    strMK = strOK;
                    // Once intEnd passes the allowance, each later row in the block adds an error,
                    // including rows that are not over 840 themselves. For example, with 2
                    // allowed, the third long day and every row after it add errors until the
                    // block resets.
                    if (intEnd > intV)
                    {
                        strMK = sMsg[15];
                        DataRow dri = dtberror.NewRow();
                        dri["configno"] = sMsg[0];
                        dri["発生日"] = dr["日付"].ToString();
                        dri["発生時刻"] = dr["始業時刻"].ToString();
                        dri["違反種別"] = sMsg[1];
                        dri["jyoumu"] = dr["乗務形態"].ToString();
                        dri["種別"] = sMsg[3];
                        dri["違反内容"] = sMsg[5];
                        dri["違反"] = sMsg[6];
                        dri["努力義務"] = sMsg[7];
                        dri["連続運転例外"] = "";
                        dri["予期し得ない事象"] = "";
                        dri["予期し得ない事象事由"] = "";
                        dri["項目1"] = sMsg[1];
                        dri["項目2"] = sMsg[2];
                        dri["symbol"] = sMsg[15];
                        dri["エラー区分"] = "M";
                        dtberror.Rows.Add(dri);
                    }
                }
            }

            {
                // Config 10 checks consecutive long days. Restraint on a date is totalled over its
                // rows, and a date over 840 minutes that follows a long previous date brings
                // cntComUnTen to 2, which adds an error.
                sMsg = lib.LookupConfig(10);
                intV = int.Parse(sMsg[17]);
                intEnd = 0;
                int cntComUnTen = 0;
                intLimit = 60 * 14;
                sttmhenka14 = 0;
                Titluu = DateTime.Now;
                foreach (DataRow dr in dthantei.Select("乗務形態 = '1人'", "通番"))
                {
                    if (((dr["宿長日"].ToString() == "") || (dr["宿長運行"].ToString() == "")))
                    {
                        stD = DateTime.Parse(dr["日付"].ToString());
                        if (Titluu == stD)
                        {
                            sttmhenka14 += lib.CalcTPosM(dr["拘束時間Wあり"].ToString());
                        }
                        else
                        {
                            sttmhenka14 = lib.CalcTPosM(dr["拘束時間Wあり"].ToString());
                        }
                        // The run resets whenever the last processed date is not the day before.
                        // That also happens on a second row with the same date.
                        if (Titluu != stD.AddDays(-1))
                        {
                            cntComUnTen = 0;
                        }
                        intEnd = 0;
                        if (sttmhenka14 > intLimit)
                        {
                            intEnd++;
                            cntComUnTen += intEnd;
                        }
                        else
                        {
                            cntComUnTen = 0;
                        }
                        strMK = strOK;
                        if (cntComUnTen > 1)
                        {
                            strMK = sMsg[15];
                            DataRow dri = dtberror.NewRow();
                            dri["configno"] = sMsg[0];
                            dri["発生日"] = dr["日付"].ToString();
                            dri["発生時刻"] = dr["始業時刻"].ToString();
                            dri["違反種別"] = sMsg[1];
                            dri["jyoumu"] = dr["乗務形態"].ToString();
                            dri["種別"] = sMsg[3];
                            dri["違反内容"] = sMsg[5];
                            dri["違反"] = sMsg[6];
                            dri["努力義務"] = sMsg[7];
                            dri["連続運転例外"] = "";
                            dri["予期し得ない事象"] = "";
                            dri["予期し得ない事象事由"] = "";
                            dri["項目1"] = sMsg[1];
                            dri["項目2"] = sMsg[2];
                            dri["symbol"] = sMsg[15];
                            dri["エラー区分"] = "M";
                            dtberror.Rows.Add(dri);
                        }
                        // Titluu keeps the date of the last processed row, so the next row can
                        // tell a same-date row from the following day.
                        Titluu = stD;
                    }
                }
            }

            // Config 11 gives the minimum rest for 1人 rows outside 宿長. This rewrites 休息9H未 on
            // those rows with strOK or the failing symbol.
            sMsg = lib.LookupConfig(11);
            intV = int.Parse(sMsg[17]) * 60;
            foreach (DataRow dr in dthantei.Select("乗務形態 = '1人'", "通番"))
            {
                if (((dr["宿長日"].ToString() == "") || (dr["宿長運行"].ToString() == "")))
                {
                    stD = DateTime.Parse(dr["日付"].ToString());
                    strMK = "";
                    if ((dr["休息期間合計"].ToString() != "") && (dr["休息期間合計"].ToString() != null))
                    {
                        strMK = strOK;
                        if (lib.CalcTPosM(dr["休息期間合計"].ToString()) < intV)
                        {
                            strMK = sMsg[15];
                            DataRow dri = dtberror.NewRow();
                            dri["configno"] = sMsg[0];
                            dri["発生日"] = dr["日付"].ToString();
                            dri["発生時刻"] = dr["始業時刻"].ToString();
                            dri["違反種別"] = sMsg[1];
                            dri["jyoumu"] = dr["乗務形態"].ToString();
                            dri["種別"] = sMsg[3];
                            dri["違反内容"] = sMsg[5];
                            dri["違反"] = sMsg[6];
                            dri["努力義務"] = sMsg[7];
                            dri["連続運転例外"] = "";
                            dri["予期し得ない事象"] = "";
                            dri["予期し得ない事象事由"] = "";
                            dri["項目1"] = sMsg[1];
                            dri["項目2"] = sMsg[2];
                            dri["symbol"] = sMsg[15];
                            dri["エラー区分"] = "M";
                            dtberror.Rows.Add(dri);
                        }
                        dr["休息9H未"] = strMK.ToString();
                    }
                }
            }
            // Config 19 compares each row's two-day driving average with the previous row's. When
            // both are above the limit, an error is added. int_bb1 starts at 0, so the first row
            // never fails.
            sMsg = lib.LookupConfig(19);
            intV = int.Parse(sMsg[17]) * 60;
            int int_bb1 = 0;
            int int_cc1 = 0;
            foreach (DataRow dr in dthantei.Select("", "通番"))
            {
                stD = DateTime.Parse(dr["日付"].ToString());
                strMK = "";
                int_cc1 = lib.CalcTPosM(dr["運転特定"].ToString());
                // Example with a limit of 540: a previous 運転特定 of 550 and a current one of 560 add
                // an error on the current row.
                if (int_bb1 > intV && int_cc1 > intV)
                {
                    strMK = sMsg[15];
                    DataRow dri = dtberror.NewRow();
                    dri["configno"] = sMsg[0];
                    dri["発生日"] = dr["日付"].ToString();
                    dri["発生時刻"] = dr["始業時刻"].ToString();
                    dri["違反種別"] = sMsg[1];
                    dri["jyoumu"] = dr["乗務形態"].ToString();
                    dri["種別"] = sMsg[3];
                    dri["違反内容"] = sMsg[5];
                    dri["違反"] = sMsg[6];
                    dri["努力義務"] = sMsg[7];
                    dri["連続運転例外"] = "";
                    dri["予期し得ない事象"] = "";
                    dri["予期し得ない事象事由"] = "";
                    dri["項目1"] = sMsg[1];
                    dri["項目2"] = sMsg[2];
                    dri["symbol"] = sMsg[15];
                    dri["エラー区分"] = "M";
                    dtberror.Rows.Add(dri);
                }
                dr["運転2平均超"] = strMK.ToString();
                int_bb1 = lib.CalcTPosM(dr["運転特定"].ToString());
            }

            // Rows with more than one split rest on consecutive dates add a config 27 error on the
            // later row.
            sMsg = lib.LookupConfig(27);
            intV = int.Parse(sMsg[17]);

            Titluu = DateTime.Now;
            foreach (DataRow dr in dthantei.Select("分休数 > 1", "通番"))
            {
                stD = DateTime.Parse(dr["日付"].ToString());
                // Split-rest rows on the 3rd and the 4th add an error on the 4th; rows on the 3rd
                // and the 5th add none, because Titluu moves to each selected row's date.
                if (Titluu == stD.AddDays(-1))
                {
                    strMK = sMsg[15];
                    DataRow dri = dtberror.NewRow();
                    dri["configno"] = sMsg[0];
                    dri["発生日"] = dr["日付"].ToString();
                    dri["発生時刻"] = dr["始業時刻"].ToString();
                    dri["違反種別"] = sMsg[1];
                    dri["jyoumu"] = dr["乗務形態"].ToString();
                    dri["種別"] = sMsg[3];
                    dri["違反内容"] = sMsg[5];
                    dri["違反"] = sMsg[6];
                    dri["努力義務"] = sMsg[7];
                    dri["連続運転例外"] = "";
                    dri["予期し得ない事象"] = "";
                    dri["予期し得ない事象事由"] = "";
                    dri["項目1"] = sMsg[1];
                    dri["項目2"] = sMsg[2];
                    dri["symbol"] = sMsg[15];
                    dri["エラー区分"] = "M";
                    dtberror.Rows.Add(dri);
                }
                Titluu = stD;
            }

            // Every 隔日（24H） row with less than 240 minutes of 仮眠 adds a configno "99" row,
            // separate from the limits chosen earlier from the same nap figure.
            foreach (DataRow dr in dthantei.Select("乗務形態 = '隔日（24H）'", "通番"))
            {
                if (lib.CalcTPosM(dr["仮眠時間合計"].ToString()) < 60 * 4)
                {
                    strMK = "";
                    DataRow dri = dtberror.NewRow();
                    dri["configno"] = "99";
                    dri["発生日"] = dr["日付"].ToString();
                    dri["発生時刻"] = "";
                    dri["違反種別"] = "仮眠不足";
                    dri["jyoumu"] = "";
                    dri["種別"] = "";
                    dri["違反内容"] = "隔日（24H）の仮眠が不足しています";
                    dri["違反"] = "";
                    dri["努力義務"] = "";
                    dri["連続運転例外"] = "";
                    dri["予期し得ない事象"] = "";
                    dri["予期し得ない事象事由"] = "";
                    dri["項目1"] = "仮眠不足";
                    dri["項目2"] = "";
                    dri["symbol"] = "";
                    dri["エラー区分"] = "M";
                    dtberror.Rows.Add(dri);
                }
            }
            #endregion
            // Returns the dthantei field itself, so callers see the same table that this method
            // filled.
            return dthantei;
        }
    }
}
