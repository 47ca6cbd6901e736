/*
 * Validates the driver, office and survey date fields, then recomputes violation counters and
 * period-level violation rows for one driver and saves everything. The per-day judgement table
 * dthantei feeds the counters. The detail table dtk feeds the split-rest, alternate-day and
 * two-week checks. Each finding becomes a row in dtberror, built from a lib.LookupConfig record.
 * Saving then runs in a fixed order: every dtk row is inserted into or updated in Unkou, Unkoukei
 * rows for each dthantei date are deleted and reinserted, and Errorlist rows for those dates are
 * deleted and refilled from dtberror.
 */
using ClosedXML.Excel;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.EntityFrameworkCore;
using System.Data.SqlTypes;
using static System.Net.Mime.MediaTypeNames;
using System.Windows.Interop;

namespace Adoms
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Handles the judge-and-save click. When a required field is blank it shows a warning and
        /// returns before touching any table. Otherwise it runs every check and writes to the
        /// database. Each SaveChanges below commits on its own Context, so an exception partway
        /// through leaves the earlier writes in place.
        /// </summary>
        private void BRClick(object sender, RoutedEventArgs e)
        {
            // blnKeepErr is read once and cleared at once, so it applies to this click only. It is
            // used up even when a validation check below returns early. When it was set, rows
            // already in dtberror survive and the new findings are appended to them.
            bool blnKeep = blnKeepErr;
            blnKeepErr = false;
            //記録開始日、運転者が未入力なら処理を中断する
            //一旦、開始日は必須にする
            if (TBUnm.Text == "")
            {
                // The checks run in the order driver, office, start date, end date, and only the
                // first blank field is reported.
                MessageBox.Show("運転者を入力して下さい(m003)", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (TBSosikinm.Text == "")
            {
                MessageBox.Show("事業所名を入力して下さい(m004)", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (DPstart.Text == "")
            {
                MessageBox.Show("調査開始日を入力して下さい(m005)", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The end date comes from the LBenddt label rather than a picker, so both a null
            // Content and an empty string are rejected.
            if (LBenddt.Content == null || LBenddt.Content.ToString() == "")
            {
                MessageBox.Show("調査終了日を決めて下さい(m006)", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            //エラーと判定の両方をクリアする
            if (!blnKeep) dtberror.Clear();
            // dthantei is emptied on every run, unlike dtberror. The counting loop below reads
            // only the rows present after DTHANTEI_New runs.
            dthantei.Clear();

            /**********************************************************************************************************計算開始*/
            //集計値を０設定

            intKs0 = 0;
            // These counters are not declared in this method and are not local, so they are zeroed
            // here on every run to keep counts from piling up across clicks.
            intKs15 = 0;
            intKsW = 0;
            intQs = 0;
            intQs9 = 0;
            intBkNaka = 0;
            intBkGo = 0;
            intFeQs = 0;
            intFeGs = 0;
            intUn4 = 0;
            intKnmuAll = 0;
            intKnmuBnQ = 0;
            strKnmuBnQCHK = "";
            intRenUnYamuKen = 0;
            intYokiKen = 0;
            // Runs after the counters are reset and before the counting loop, which iterates
            // whatever rows dthantei then holds.
            DTHANTEI_New();

            //運行計算
            //２週間における運転時間の合計値を405以内にしなければならない。(b011)
            //2023/9/20

            intU2He9 = 0;

            //加算対象データ
            intUSYU1Go = 0;
            intUSYU2Go = 0;
            intUSYUHe = 0;
            strUSYUHeCHK = "";
            intUSYUHeCHKSuu = 0;

            DateTime GetYMD = DateTime.Now;
            DateTime StYMD, StYMDchk, EdYMD;
            // DPstart.Text is parsed with the current culture. An unparseable value throws here,
            // after the counters have already been zeroed.
            StYMD = DateTime.Parse(DPstart.Text);
            // StYMDchk is the day before the survey start, and EdYMD ends up as the date in
            // LBenddt. Rows dated on either of those two days are left out of the violation
            // counts. With a start on the 10th, for example, rows on the 9th and rows on the end
            // date are skipped.
            StYMDchk = StYMD.AddDays(-1);
            EdYMD = StYMD.AddDays(7);

            EdYMD = DateTime.Parse(LBenddt.Content.ToString());

            // dr[0] is parsed as the row's date, so the first column of dthantei must hold a
            // parseable date.
            foreach (DataRow dr in dthantei.Rows)
            {
                GetYMD = DateTime.Parse(dr[0].ToString());
                if (GetYMD != StYMDchk && GetYMD != EdYMD)
                {
                    if (dr["拘束15H超"].ToString() == strNG) { intKs15 = intKs15 + 1; }
                    if (dr["拘束Wｶ"].ToString() == strNG) { intKsW = intKsW + 1; }
                    // intKs0 counts days with either restraint flag. A day that trips both flags
                    // adds one to intKs15, one to intKsW and only one to intKs0.
                    if (dr["拘束15H超"].ToString() == strNG || dr["拘束Wｶ"].ToString() == strNG) { intKs0 = intKs0 + 1; }
                    if (dr["休息9H未"].ToString() == strNG) { intQs9 = intQs9 + 1; }
                    if (dr["休息分休不足"].ToString() == strNG) { intBkNaka = intBkNaka + 1; }
                    if (dr["休息分休後不足"].ToString() == strNG) { intBkGo = intBkGo + 1; }
                    if (dr["フェリー減算休息"].ToString() == strNG) { intFeQs = intFeQs + 1; }
                    if (dr["フェリー下船拘束"].ToString() == strNG) { intFeGs = intFeGs + 1; }
                    if (dr["連続運転4H超"].ToString() == strNG) { intUn4 = intUn4 + 1; }
                    // A triangle mark in the continuous-driving column adds to intUn4 exactly as
                    // an NG mark does.
                    if (dr["連続運転4H超"].ToString() == strSANKAKU) { intUn4 = intUn4 + 1; }//20241213やむを得ない場合
                    if (dr["運転2平均超"].ToString() == strNG) { intU2He9 = intU2He9 + 1; }
                }
                // This is a provisional count of days that carry a split-rest mark. It is replaced
                // further down when a split-rest period marker row exists.
                if (GetYMD != StYMDchk && GetYMD != EdYMD && dr["休息分休不足"].ToString() != "") { intKnmuBnQ = intKnmuBnQ + 1; }
                // This count and the unforeseen-event check below run for every row, including the
                // excluded boundary days. A non-empty value must parse as an integer, or int.Parse
                // throws.
                if (dr["連運外"].ToString() != "" && int.Parse(dr["連運外"].ToString()) > 0) { intRenUnYamuKen = intRenUnYamuKen + 1; }
                if (dr["予期ない"].ToString() != "" && int.Parse(dr["予期ない"].ToString()) > 0)
                {
                    intYokiKen = intYokiKen + 1;
                    // Each day with a positive unforeseen-event value gets its own error row from
                    // config record 47. Index 0 is the config number, 1 and 2 the item labels, 3,
                    // 5, 6 and 7 the type, content, violation and effort texts, and 15 the symbol,
                    // which also lands in strMK. The period checks below fill their rows with the
                    // same layout.
                    string[] get = lib.LookupConfig(47); strMK = get[15];
                    DataRow drnew = dtberror.NewRow();
                    drnew["configno"] = get[0];
                    drnew["発生日"] = dr["日付"].ToString();
                    // Unlike the period-level rows below, this row carries the day's own date,
                    // start time and duty type.
                    drnew["発生時刻"] = dr["始業時刻"].ToString();
                    drnew["違反種別"] = get[1];
                    drnew["jyoumu"] = dr["乗務形態"].ToString();
                    drnew["種別"] = get[3];
                    drnew["違反内容"] = get[5];
                    drnew["違反"] = get[6];
                    drnew["努力義務"] = get[7];
                    drnew["連続運転例外"] = "";
                    drnew["予期し得ない事象"] = "";
                    drnew["予期し得ない事象事由"] = "";
                    drnew["項目1"] = get[1];
                    drnew["項目2"] = get[2];
                    drnew["symbol"] = get[15];
                    drnew["エラー区分"] = "M";
                    dtberror.Rows.Add(drnew);
                }

            }

            ////期間内の分割休息の集計
            strKnmuBnQCHK = "";
            DateTime dtStYMD;
            DateTime dtEdYMD;
            int intKnmuHi = 0;
            int intKnmuDays = 0;
            dtStYMD = DateTime.Now;
            dtEdYMD = DateTime.Now;
            // Scans dtk in date, run and start-minute order for start rows carrying the split-rest
            // period marker. Each complete marker overwrites the previous one, so only the last
            // marker in that order sets the range and the day count. The 走行距離 column of that row
            // is read as the number of days.
            foreach (DataRow dr in dtk.Select("", "日付,運行,開始分"))
            {
                if (dr["種別"].ToString() == "始業" && dr["事由"].ToString() == "分休期間の回数判定")
                {
                    if (dr["出発日"].ToString() != "" && dr["帰着日"].ToString() != "" && dr["走行距離"].ToString() != "")
                    {
                        intKnmuHi++;
                        dtStYMD = DateTime.Parse(dr["出発日"].ToString());
                        dtEdYMD = DateTime.Parse(dr["帰着日"].ToString());
                        intKnmuDays = int.Parse(dr["走行距離"].ToString());
                    }
                }
            }

            DateTime GetAfYMD = DateTime.Now;
            int intGetQ = 0;
            // Without a marker, the provisional intKnmuBnQ from the counting loop stands and no
            // split-rest error is raised.
            if (intKnmuHi > 0)
            {
                // Counts 分休 rows of dtk whose date lies within the marker's range, with both ends
                // inclusive.
                foreach (DataRow dr in dtk.Select("", "日付,運行,開始分"))
                {
                    GetAfYMD = DateTime.Parse(dr["日付"].ToString());
                    if (GetAfYMD >= dtStYMD && GetAfYMD <= dtEdYMD && dr["種別"].ToString() == "分休")
                    {
                        intGetQ = intGetQ + 1;
                    }
                }

                // The marker's day count and the in-range split-rest count replace the values from
                // the counting loop.
                intKnmuAll = intKnmuDays;
                intKnmuBnQ = intGetQ;

                if (intKnmuAll > 0 && intKnmuBnQ > 0)
                {
                    strMK = strNG;
                    // This uses integer division. With 7 days, 7 / 2 is 3, so 4 or more split-rest
                    // rows raise config 29 and 3 do not. With 10 days the limit is 5, and 6 rows
                    // raise the error.
                    if ((intKnmuAll / 2) < intKnmuBnQ)
                    {
                        strMK = strNG;
                        strKnmuBnQCHK = strMK;
                        string[] get = lib.LookupConfig(29); strMK = get[15];
                        DataRow drnew = dtberror.NewRow();
                        drnew["configno"] = get[0];
                        // Period-level errors are dated with the full DateTime.ToString form of
                        // the range end, which the save loop parses back. No start time or duty
                        // type is set.
                        drnew["発生日"] = dtEdYMD.ToString();
                        drnew["発生時刻"] = "";
                        drnew["違反種別"] = get[1];
                        drnew["jyoumu"] = "";
                        drnew["種別"] = get[3];
                        drnew["違反内容"] = get[5];
                        drnew["違反"] = get[6];
                        drnew["努力義務"] = get[7];
                        drnew["連続運転例外"] = "";
                        drnew["予期し得ない事象"] = "";
                        drnew["予期し得ない事象事由"] = "";
                        drnew["項目1"] = get[1];
                        // The second item text records the range and both counts, so the saved
                        // error shows how the result was reached.
                        drnew["項目2"] = get[2] + "範囲" + dtStYMD.ToString("yyyy/MM/dd") + "-" + dtEdYMD.ToString("yyyy/MM/dd") + " 日数" + intKnmuAll.ToString() + " 分数" + intKnmuBnQ.ToString();
                        drnew["symbol"] = get[15];
                        drnew["エラー区分"] = "M";
                        dtberror.Rows.Add(drnew);
                    }
                }
            }

            ////１３日＋２９日無休間の、通算拘束時間のチェックと隔日連続勤務後の休日の集計
            strKakuKsTmErr = strOK;
            DateTime dtStYMDKaku;
            DateTime dtEdYMDKaku;
            int intSelKaku = 0;
            int intGetKaku = 0;
            // This is the limit on alternate-day (24H) rows in the window. A fourth such row makes
            // the count exceed it.
            int intKakukd = 3;
            dtStYMDKaku = DateTime.Now;
            dtEdYMDKaku = DateTime.Now;
            // As with the split-rest marker, the last matching start row with a departure date
            // wins. The window runs from that date through the date 14 days later, inclusive, so a
            // start on the 1st covers the 1st to the 15th.
            foreach (DataRow dr in dtk.Select("", "日付,運行,開始分"))
            {
                if (dr["種別"].ToString() == "始業" && dr["事由"].ToString() == "隔日勤務の期間判定")
                {
                    if (dr["出発日"].ToString() != "")
                    {
                        intSelKaku++;
                        dtStYMDKaku = DateTime.Parse(dr["出発日"].ToString());
                        dtEdYMDKaku = dtStYMDKaku.AddDays(14);
                    }
                }
            }

            GetAfYMD = DateTime.Now;
            if (intSelKaku > 0)
            {
                foreach (DataRow dr in dtk.Select("", "日付,運行,開始分"))
                {
                    GetAfYMD = DateTime.Parse(dr["日付"].ToString());
                    // Counts dtk rows in the window whose duty type equals the 24-hour
                    // alternate-day label exactly. Several such rows on one date each count.
                    if (GetAfYMD >= dtStYMDKaku && GetAfYMD <= dtEdYMDKaku && dr["乗務形態"].ToString() == "隔日（24H）")
                    {
                        intGetKaku = intGetKaku + 1;
                    }
                }
                if (intGetKaku > intKakukd)
                {
                    strMK = strNG;
                    // This error also sets strKnmuBnQCHK to NG, so that value can come from either
                    // this check or the split-rest check.
                    strKnmuBnQCHK = strMK;
                    string[] get = lib.LookupConfig(39); strMK = get[15];
                    DataRow drnew = dtberror.NewRow();
                    drnew["configno"] = get[0];
                    drnew["発生日"] = dtEdYMDKaku.ToString();
                    drnew["発生時刻"] = "";
                    drnew["違反種別"] = get[1];
                    drnew["jyoumu"] = "";
                    drnew["種別"] = get[3];
                    drnew["違反内容"] = get[5];
                    drnew["違反"] = get[6];
                    drnew["努力義務"] = get[7];
                    drnew["連続運転例外"] = "";
                    drnew["予期し得ない事象"] = "";
                    drnew["予期し得ない事象事由"] = "";
                    drnew["項目1"] = get[1];
                    drnew["項目2"] = get[2] + "範囲" + dtStYMDKaku.ToString("yyyy/MM/dd") + "-" + dtEdYMDKaku.ToString("yyyy/MM/dd") + " 回数" + intGetKaku.ToString();
                    drnew["symbol"] = get[15];
                    drnew["エラー区分"] = "M";
                    dtberror.Rows.Add(drnew);
                }

                //通算拘束時間が13日間無休確定しだいに加える。20220914
                int intTSumKs = 0;
                // Sums 拘束時間Wなし through lib.CalcTPosM over dthantei rows in the same 15-day window.
                // The sum runs whenever the marker exists, whatever the outcome of the count check
                // above.
                foreach (DataRow dr in dthantei.Select("", "日付,運行"))
                {
                    GetYMD = DateTime.Parse(dr["日付"].ToString());
                    if (GetYMD >= dtStYMDKaku && GetYMD <= dtEdYMDKaku)
                    {
                        intTSumKs += lib.CalcTPosM(dr["拘束時間Wなし"].ToString());
                    }
                }

                // Above 7560, the config 40 error is added with the total formatted by
                // lib.SetHHMM2. intKakuErr is incremented, and this method never resets it.
                if (intTSumKs > 7560)
                {
                    strMK = strNG;
                    string[] get = lib.LookupConfig(40); strMK = get[15];
                    DataRow drnew = dtberror.NewRow();
                    drnew["configno"] = get[0];
                    drnew["発生日"] = dtEdYMDKaku.ToString();
                    drnew["発生時刻"] = "";
                    drnew["違反種別"] = get[1];
                    drnew["jyoumu"] = "";
                    drnew["種別"] = get[3];
                    drnew["違反内容"] = get[5];
                    drnew["違反"] = get[6];
                    drnew["努力義務"] = get[7];
                    drnew["連続運転例外"] = "";
                    drnew["予期し得ない事象"] = "";
                    drnew["予期し得ない事象事由"] = "";
                    drnew["項目1"] = get[1];
                    drnew["項目2"] = get[2] + "範囲" + dtStYMDKaku.ToString("yyyy/MM/dd") + "-" + dtEdYMDKaku.ToString("yyyy/MM/dd") + " 拘束時間" + lib.SetHHMM2(intTSumKs);
                    drnew["symbol"] = get[15];
                    drnew["エラー区分"] = "M";
                    dtberror.Rows.Add(drnew);
                    intKakuErr = intKakuErr + 1;
                    strKakuKsTmErr = strNG;
                }

            }


            ////８号あるいは９号の運転者で出勤形態が「休日」「店休」「連休」に該当する運行
            ////(法第27条及び労基法第35条)の存在から始まる２週間のうちに、処理対象となっている
            ////運行で、大臣認定の隔日勤務の場合を除き、継続8時間以上の休息期間が２日以上存在し
            ////ない場合、違反は正規対象へ送られるが、違反対象日には１４日目の日付が入る。
            //2021/11/30
            DateTime gtStYMDKaisu;
            DateTime gtEdYMDKaisu;
            // The first two-week window starts on the survey start date and ends 13 days later,
            // which gives 14 days inclusive.
            gtStYMDKaisu = DateTime.Parse(DPstart.Text);
            gtEdYMDKaisu = gtStYMDKaisu.AddDays(13);
            int intGtQKaisu = 0;
            // Rows are read in date and run order, so the row on a window's last day is reached
            // after all earlier rows of that window.
            foreach (DataRow dr in dthantei.Select("", "日付,運行"))
            {
                GetYMD = DateTime.Parse(dr["日付"].ToString());
                if (GetYMD >= gtStYMDKaisu && GetYMD <= gtEdYMDKaisu)
                {
                    //処理対象の日付範囲にあるなら、特定の区分のKを探す
                    if (dr["出勤形態"].ToString() == "法定休日" && lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) > 0)
                    {
                        intGtQKaisu++;
                    }
                }
                // A window closes only on a row dated exactly on its last day. There, two or more
                // counted days produce an error dated on that day; the counter then resets and the
                // next window starts the following day. Further rows on that same date fall before
                // the new window and are not counted. If no row falls on the last day, the window
                // never closes and later rows keep adding to the same count.
                if (GetYMD == gtEdYMDKaisu)
                {
                    if (intGtQKaisu >= 2)
                    {
                        strMK = strNG;
                        //８号、９号の運転者
                        if (strTypeMode == "tr")
                        {
                            string[] get = lib.LookupConfig(46); strMK = get[15];
                            DataRow drnew = dtberror.NewRow();
                            drnew["configno"] = get[0];
                            drnew["発生日"] = gtEdYMDKaisu.ToString();
                            drnew["発生時刻"] = "";
                            drnew["違反種別"] = get[1];
                            drnew["jyoumu"] = "";
                            drnew["種別"] = get[3];
                            drnew["違反内容"] = get[5];
                            drnew["違反"] = get[6];
                            drnew["努力義務"] = get[7];
                            drnew["連続運転例外"] = "";
                            drnew["予期し得ない事象"] = "";
                            drnew["予期し得ない事象事由"] = "";
                            drnew["項目1"] = get[1];
                            drnew["項目2"] = get[2] + "範囲" + gtStYMDKaisu.ToString("yyyy/MM/dd") + "-" + gtEdYMDKaisu.ToString("yyyy/MM/dd");
                            drnew["symbol"] = get[15];
                            drnew["エラー区分"] = "M";
                            dtberror.Rows.Add(drnew);
                        }
                        //１０号の運転者
                        if (strTypeMode == "bu")
                        {
                            string[] get = lib.LookupConfig(46); strMK = get[15];
                            DataRow drnew = dtberror.NewRow();
                            drnew["configno"] = get[0];
                            drnew["発生日"] = gtEdYMDKaisu.ToString();
                            drnew["発生時刻"] = "";
                            drnew["違反種別"] = get[1];
                            drnew["jyoumu"] = "";
                            drnew["種別"] = get[3];
                            drnew["違反内容"] = get[5];
                            drnew["違反"] = get[6];
                            drnew["努力義務"] = get[7];
                            drnew["連続運転例外"] = "";
                            drnew["予期し得ない事象"] = "";
                            drnew["予期し得ない事象事由"] = "";
                            drnew["項目1"] = get[1];
                            drnew["項目2"] = get[2] + "範囲" + gtStYMDKaisu.ToString("yyyy/MM/dd") + "-" + gtEdYMDKaisu.ToString("yyyy/MM/dd");
                            drnew["symbol"] = get[15];
                            drnew["エラー区分"] = "M";
                            dtberror.Rows.Add(drnew);
                        }
                        //貨物軽自動車
                        if (strTypeMode == "tk")
                        {
                            string[] get = lib.LookupConfig(231); strMK = get[15];
                            DataRow drnew = dtberror.NewRow();
                            drnew["configno"] = get[0];
                            drnew["発生日"] = gtEdYMDKaisu.ToString();
                            drnew["発生時刻"] = "";
                            drnew["違反種別"] = get[1];
                            drnew["jyoumu"] = "";
                            drnew["種別"] = get[3];
                            drnew["違反内容"] = get[5];
                            drnew["違反"] = get[6];
                            drnew["努力義務"] = get[7];
                            drnew["連続運転例外"] = "";
                            drnew["予期し得ない事象"] = "";
                            drnew["予期し得ない事象事由"] = "";
                            drnew["項目1"] = get[1];
                            drnew["項目2"] = get[2] + "範囲" + gtStYMDKaisu.ToString("yyyy/MM/dd") + "-" + gtEdYMDKaisu.ToString("yyyy/MM/dd");
                            drnew["symbol"] = get[15];
                            drnew["エラー区分"] = "MTK";
                            dtberror.Rows.Add(drnew);
                        }
                    }
                    intGtQKaisu = 0;
                    gtStYMDKaisu = GetYMD.AddDays(1);
                    gtEdYMDKaisu = gtStYMDKaisu.AddDays(13);
                }
            }

            //拘束時間が該当の１号チェック
            if (strTypeMode == "tk") { calcHantei_tk(); }

            ////ここまで

            ////明細、運行、エラー、色付けまでの処理を行う
            ////数値を合計値を下記画像、一覧に反映する

            /**********************************************************************************************************計算終了*/

            //管理Noが切れているデータを管理No順にして補充する。
            //HIの小さい順に順々に、管理Noが未定義のデータに管理がないものを入力する。
            int intUnkono = 0;
            // These nullable dates hold the row's start, end, departure and return dates. They are
            // reset for every row, so a blank cell never inherits the previous row's value.
            DateTime? sthi = null;
            DateTime? edhi = null;
            DateTime? shakuhist = null;
            DateTime? shakuhied = null;

            // GstHI, the survey start date, is stored as yyyyMMdd on every Unkou record written
            // below, whatever the row's own date is.
            DateTime GstHI = DateTime.Parse(DPstart.Text); ;
            foreach (DataRow dr in dtk.Rows)
            {
                GetYMD = DateTime.Parse(dr["日付"].ToString());
                sthi = null;
                edhi = null;
                shakuhist = null;
                shakuhied = null;

                // A cell value of "0" or an empty string means no date. Anything else must parse,
                // or DateTime.Parse throws.
                if (dr["開始日"].ToString() != "0" && dr["開始日"].ToString() != null && dr["開始日"].ToString() != "") { sthi = DateTime.Parse(dr["開始日"].ToString()); }
                if (dr["終了日"].ToString() != "0" && dr["終了日"].ToString() != null && dr["終了日"].ToString() != "") { edhi = DateTime.Parse(dr["終了日"].ToString()); }
                if (dr["出発日"].ToString() != "0" && dr["出発日"].ToString() != null && dr["出発日"].ToString() != "") { shakuhist = DateTime.Parse(dr["出発日"].ToString()); }
                if (dr["帰着日"].ToString() != "0" && dr["帰着日"].ToString() != null && dr["帰着日"].ToString() != "") { shakuhied = DateTime.Parse(dr["帰着日"].ToString()); }

                //もし日付の変更がないなら、管理Noの再割り付けを行う
                lib.LookupUnkou(TBuid.Text, GetYMD);
                // A 管理No of "0" marks a row that has never been saved: it receives the next number
                // from lib.NextUnkouno and is inserted. Any other value is treated as an existing
                // Unkouno and that record is updated.
                if (dr["管理No"].ToString() == null || dr["管理No"].ToString() == "0")
                {
                    intUnkono = lib.NextUnkouno();//運行基本
                    // A fresh Context is opened for each row and disposed right after its
                    // SaveChanges, so each row commits separately. UnkouN is a single instance
                    // reused for every insert.
                    ent = new Context();
                    UnkouN.Unkouno = intUnkono;
                    UnkouN.Uid = TBuid.Text;
                    UnkouN.hi = GetYMD;
                    UnkouN.yyyymmdd = GstHI.ToString("yyyyMMdd");
                    UnkouN.skinmu = dr["出勤形態"].ToString();
                    UnkouN.jmkei = dr["乗務形態"].ToString();
                    // An empty run number is stored as null rather than zero.
                    if (dr["運行"].ToString() == "") { UnkouN.hino = null; } else { UnkouN.hino = int.Parse(dr["運行"].ToString()); }
                    UnkouN.syubet = dr["種別"].ToString();
                    UnkouN.sthhmm = dr["開始時刻"].ToString();
                    UnkouN.edhhmm = dr["終了時刻"].ToString();
                    UnkouN.kshhmm = dr["時間"].ToString();
                    UnkouN.sthi = sthi;
                    UnkouN.edhi = edhi;
                    UnkouN.stmm = dr["開始分"].ToString() == "" ? 0 : int.Parse(dr["開始分"].ToString());
                    UnkouN.edmm = dr["終了分"].ToString() == "" ? 0 : int.Parse(dr["終了分"].ToString());
                    // Blank numeric cells are written back into the dtk row as "0" before
                    // conversion, so the in-memory table changes as well as the record.
                    if (dr["ODO開始"].ToString() == "") { dr["ODO開始"] = "0"; }
                    UnkouN.odost = Convert.ToInt32(dr["ODO開始"].ToString());
                    if (dr["ODO終了"].ToString() == "") { dr["ODO終了"] = "0"; }
                    UnkouN.odoed = Convert.ToInt32(dr["ODO終了"].ToString());
                    if (dr["走行距離"].ToString() == "") { dr["走行距離"] = "0"; }
                    UnkouN.rkm = Convert.ToInt32(dr["走行距離"].ToString());
                    UnkouN.jiyuu = dr["事由"].ToString();
                    UnkouN.syukuhaku = dr["宿泊"].ToString();
                    UnkouN.syukubasyo = dr["宿泊場所"].ToString();
                    UnkouN.yamuriyuu = dr["やむを得ず理由"].ToString();
                    UnkouN.yokishiriyuu = dr["予期し得ない理由"].ToString();
                    UnkouN.sonota = dr["その他詳細"].ToString();
                    UnkouN.syuust = dr["週開始"].ToString();
                    UnkouN.shakuhist = shakuhist;
                    UnkouN.shakuhied = shakuhied;
                    // 並び has no blank fallback and must hold an integer.
                    UnkouN.narabi = int.Parse(dr["並び"].ToString());
                    UnkouN.overchk = dr["超６Ｈ"].ToString();
                    // A Unix time is stored only when the minute column is filled. It is built by
                    // lib.GetUnixTime from the date and time text columns, not from the minute
                    // value.
                    if (dr["開始分"].ToString() == "")
                    {
                        UnkouN.unixtimest = null;
                    }
                    else
                    {
                        UnkouN.unixtimest = lib.GetUnixTime(dr["開始日"].ToString(), dr["開始時刻"].ToString());
                    }

                    if (dr["終了分"].ToString() == "")
                    {
                        UnkouN.unixtimeed = null;
                    }
                    else
                    {
                        UnkouN.unixtimeed = lib.GetUnixTime(dr["終了日"].ToString(), dr["終了時刻"].ToString());
                    }

                    if (dr["連続運転"].ToString() == "") { dr["連続運転"] = "0"; }
                    UnkouN.renunmm = Convert.ToInt32(dr["連続運転"].ToString());
                    if (dr["休憩積算"].ToString() == "") { dr["休憩積算"] = "0"; }
                    UnkouN.qusekisanmm = Convert.ToInt32(dr["休憩積算"].ToString());
                    UnkouN.renunhantei = dr["判定連運"].ToString();
                    UnkouN.qkhiru = dr["休憩通常"].ToString();
                    UnkouN.qkyoru = dr["休憩夜間"].ToString();
                    if (dr["連運数"].ToString() == "") { dr["連運数"] = "0"; }
                    UnkouN.renunsuu = Convert.ToInt32(dr["連運数"].ToString());
                    if (dr["やむ連運数"].ToString() == "") { dr["やむ連運数"] = "0"; }
                    UnkouN.yamuorenun = Convert.ToInt32(dr["やむ連運数"].ToString());
                    UnkouN.rddt = dr["日中時間"].ToString();
                    UnkouN.rddtyoru = dr["深夜時間"].ToString();
                    UnkouN.rddthq = dr["法定休日時間"].ToString();
                    UnkouN.jyogaihm = dr["除外時間"].ToString();
                    UnkouN.oomune2 = dr["おおむね２"].ToString();
                    if (dr["連運おおむね２"].ToString() == "") { dr["連運おおむね２"] = "0"; }
                    UnkouN.oomune2ren = int.Parse(dr["連運おおむね２"].ToString());
                    UnkouN.oomune2han = dr["判定おおむね２"].ToString();
                    if (dr["休積おおむね２"].ToString() == "") { dr["休積おおむね２"] = "0"; }
                    UnkouN.oomune2sekisanmm = int.Parse(dr["休積おおむね２"].ToString());
                    UnkouN.jyogaishin = dr["除外深夜"].ToString();
                    UnkouN.jyogaini = dr["除外日中"].ToString();
                    UnkouN.jyogaishinmm = dr["除外深夜分"].ToString();
                    UnkouN.jyogaihimm = dr["除外日中分"].ToString();

                    ent.Add(UnkouN);
                    ent.SaveChanges();
                    ent.Dispose();

                    // Writing the new number back into dtk makes a second save of the same table
                    // take the update branch instead of inserting the record again.
                    dr["管理No"] = intUnkono.ToString();
                }
                else
                {
                    intUnkono = int.Parse(dr["管理No"].ToString());
                    ent = new Context();
                    // Looks up the record by Unkouno. If none exists, the loop body never runs and
                    // SaveChanges writes nothing for this row.
                    Unkous = ent.Unkou.Where(t => t.Unkouno.Equals(intUnkono)).OrderByDescending(t => t.Unkouno).Take(1).ToList();
                    foreach (var upddata in Unkous)
                    {
                        // The update overwrites every mapped column from the dtk row, including
                        // the date, but leaves Unkouno and Uid as stored.
                        upddata.hi = GetYMD;
                        upddata.yyyymmdd = GstHI.ToString("yyyyMMdd");
                        upddata.skinmu = dr["出勤形態"].ToString();
                        upddata.jmkei = dr["乗務形態"].ToString();
                        if (dr["運行"].ToString() == "") { upddata.hino = null; } else { upddata.hino = int.Parse(dr["運行"].ToString()); }
                        upddata.syubet = dr["種別"].ToString();
                        upddata.sthhmm = dr["開始時刻"].ToString();
                        upddata.edhhmm = dr["終了時刻"].ToString();
                        upddata.kshhmm = dr["時間"].ToString();
                        upddata.sthi = sthi;
                        upddata.edhi = edhi;
                        upddata.stmm = dr["開始分"].ToString() == "" ? 0 : int.Parse(dr["開始分"].ToString());
                        upddata.edmm = dr["終了分"].ToString() == "" ? 0 : int.Parse(dr["終了分"].ToString());
                        if (dr["ODO開始"].ToString() == "") { dr["ODO開始"] = "0"; }
                        upddata.odost = Convert.ToInt32(dr["ODO開始"].ToString());
                        if (dr["ODO終了"].ToString() == "") { dr["ODO終了"] = "0"; }
                        upddata.odoed = Convert.ToInt32(dr["ODO終了"].ToString());
                        if (dr["走行距離"].ToString() == "") { dr["走行距離"] = "0"; }
                        upddata.rkm = Convert.ToInt32(dr["走行距離"].ToString());
                        upddata.jiyuu = dr["事由"].ToString();
                        upddata.syukuhaku = dr["宿泊"].ToString();
                        upddata.syukubasyo = dr["宿泊場所"].ToString();
                        upddata.yamuriyuu = dr["やむを得ず理由"].ToString();
                        upddata.yokishiriyuu = dr["予期し得ない理由"].ToString();
                        upddata.sonota = dr["その他詳細"].ToString();
                        upddata.syuust = dr["週開始"].ToString();
                        upddata.shakuhist = shakuhist;
                        upddata.shakuhied = shakuhied;
                        upddata.narabi = int.Parse(dr["並び"].ToString());
                        upddata.overchk = dr["超６Ｈ"].ToString();

                        if (dr["開始分"].ToString() == "")
                        {
                            upddata.unixtimest = null;
                        }
                        else
                        {
                            upddata.unixtimest = lib.GetUnixTime(dr["開始日"].ToString(), dr["開始時刻"].ToString());
                        }

                        if (dr["終了分"].ToString() == "")
                        {
                            upddata.unixtimeed = null;
                        }
                        else
                        {
                            upddata.unixtimeed = lib.GetUnixTime(dr["終了日"].ToString(), dr["終了時刻"].ToString());
                        }

                        if (dr["連続運転"].ToString() == "") { dr["連続運転"] = "0"; }
                        upddata.renunmm = int.Parse(dr["連続運転"].ToString());
                        if (dr["休憩積算"].ToString() == "") { dr["休憩積算"] = "0"; }
                        upddata.qusekisanmm = int.Parse(dr["休憩積算"].ToString());
                        upddata.renunhantei = dr["判定連運"].ToString();
                        upddata.qkhiru = dr["休憩通常"].ToString();
                        upddata.qkyoru = dr["休憩夜間"].ToString();
                        if (dr["連運数"].ToString() == "") { dr["連運数"] = "0"; }
                        upddata.renunsuu = Convert.ToInt32(dr["連運数"].ToString());
                        if (dr["やむ連運数"].ToString() == "") { dr["やむ連運数"] = "0"; }
                        upddata.yamuorenun = Convert.ToInt32(dr["やむ連運数"].ToString());
                        upddata.rddt = dr["日中時間"].ToString();
                        upddata.rddtyoru = dr["深夜時間"].ToString();
                        upddata.rddthq = dr["法定休日時間"].ToString();
                        upddata.jyogaihm = dr["除外時間"].ToString();
                        upddata.oomune2 = dr["おおむね２"].ToString();
                        if (dr["連運おおむね２"].ToString() == "") { dr["連運おおむね２"] = "0"; }
                        upddata.oomune2ren = int.Parse(dr["連運おおむね２"].ToString());
                        upddata.oomune2han = dr["判定おおむね２"].ToString();
                        if (dr["休積おおむね２"].ToString() == "") { dr["休積おおむね２"] = "0"; }
                        upddata.oomune2sekisanmm = int.Parse(dr["休積おおむね２"].ToString());
                        upddata.jyogaishin = dr["除外深夜"].ToString();
                        upddata.jyogaini = dr["除外日中"].ToString();
                        upddata.jyogaishinmm = dr["除外深夜分"].ToString();
                        upddata.jyogaihimm = dr["除外日中分"].ToString();

                    }
                    ent.SaveChanges();
                    ent.Dispose();
                }

            }

            //警告・違反・努力義務データ（日の丸付）
            DateTime dtwkhi;
            dtwkhi = DateTime.Now;
            // Del_Comitt is called once, before the Unkoukei rows for the judged days are
            // rewritten.
            Del_Comitt();
            // All Unkoukei rows for this user on each dthantei date are deleted in a pass of their
            // own before any insert. Deleting inside the insert loop would remove rows just
            // inserted whenever two dthantei rows share a date. The run number parsed here plays
            // no part in the delete filter.
            foreach (DataRow dr in dthantei.Rows)
            {
                dtwkhi = DateTime.Parse(dr[0].ToString());
                int intHino = 0;
                if (dr[3].ToString() == "")
                {
                    intHino = 0;
                }
                else
                {
                    intHino = int.Parse(dr[3].ToString());
                }


                ent = new Context();
                unkoukei = ent.Unkoukei.Where(t => t.hi.Equals(dtwkhi) && t.uid.Equals(TBuid.Text)).ToList();
                ent.RemoveRange(unkoukei);
                ent.SaveChanges();
                ent.Dispose();
            }
            // Each dthantei row becomes one new Unkoukei record numbered by lib.NextUnkoukeino. An
            // empty run column is saved as 1.
            foreach (DataRow dr in dthantei.Rows)
            {
                dtwkhi = DateTime.Parse(dr[0].ToString());
                int intHino = 0;
                if (dr[3].ToString() == "")
                {
                    intHino = 1;
                }
                else
                {
                    intHino = int.Parse(dr[3].ToString());
                }

                intUnkono = lib.NextUnkoukeino();
                int intErno = lib.NextUnkouno();
                

                ent = new Context();
                // UnkoukeiN is a single instance reused for every insert, each time added to a new
                // Context.
                UnkoukeiN.ukeino = intUnkono;
                UnkoukeiN.uid = TBuid.Text;
                UnkoukeiN.hi = dtwkhi;
                UnkoukeiN.jmkei = dr["乗務形態"].ToString();
                UnkoukeiN.hino = intHino;
                UnkoukeiN.sthhmm = dr["始業時刻"].ToString();
                UnkoukeiN.edhhmm = dr["終業時刻"].ToString();
                UnkoukeiN.unhhmm = dr["運転時間合計"].ToString();
                UnkoukeiN.kswhhmm = dr["拘束時間W"].ToString();
                UnkoukeiN.kswarihhmm = dr["拘束時間Wなし"].ToString();
                UnkoukeiN.kswnasihhmm = dr["拘束時間Wあり"].ToString();
                UnkoukeiN.kyusokuhhmm = dr["休息期間合計"].ToString();
                UnkoukeiN.kyusokunakahhmm = dr["休息期間勤務中"].ToString();
                UnkoukeiN.kyusokugohhmm = dr["休息期間勤務直後"].ToString();
                UnkoukeiN.kyukeihhmm = dr["休憩時間合計"].ToString();
                UnkoukeiN.ferihhmm = dr["フェリー時間合計"].ToString();
                UnkoukeiN.kaminhhmm = dr["仮眠時間合計"].ToString();
                UnkoukeiN.untokumaehhmm = dr["運転特定前"].ToString();
                UnkoukeiN.untokugohhmm = dr["運転特定"].ToString();
                UnkoukeiN.chkkshhhmm = dr["拘束15H超"].ToString();
                UnkoukeiN.chkkswhhmm = dr["拘束Wｶ"].ToString();
                UnkoukeiN.chkqs9h = dr["休息9H未"].ToString();
                UnkoukeiN.chkqsbun = dr["休息分休不足"].ToString();
                UnkoukeiN.chkqsbungo = dr["休息分休後不足"].ToString();
                UnkoukeiN.chkfelqs = dr["フェリー減算休息"].ToString();
                UnkoukeiN.chkfelgesen = dr["フェリー下船拘束"].ToString();
                UnkoukeiN.chkrenun4h = dr["連続運転4H超"].ToString();
                UnkoukeiN.qsgo24h = dr["休息勤務後24"].ToString();
                UnkoukeiN.bunqsuu = dr["分休数"].ToString();
                UnkoukeiN.chkun2heikoe = dr["運転2平均超"].ToString();
                UnkoukeiN.flgenqhh = dr["フェリー減算休息H"].ToString();
                UnkoukeiN.flgesankousokuhh = dr["フェリー下船拘束H"].ToString();
                UnkoukeiN.renunngai = dr["連運外"].ToString();
                UnkoukeiN.yokinai = dr["予期ない"].ToString();
                UnkoukeiN.syukucyoubi = dr["宿長日"].ToString();
                UnkoukeiN.syukucyouunkou = dr["宿長運行"].ToString();
                UnkoukeiN.riyu = dr["理由"].ToString();
                UnkoukeiN.tsusanstmm = dr["通算開始分"].ToString();
                UnkoukeiN.tsusanedmm = dr["通算終了分"].ToString();
                UnkoukeiN.renban = dr["通番"].ToString();
                UnkoukeiN.unko48mae = dr["運転48前"].ToString();
                UnkoukeiN.unko48ato = dr["運転48後"].ToString();
                UnkoukeiN.jyogaimm = dr["除外分"].ToString();
                UnkoukeiN.kijyunten = dr["基準点"].ToString();
                UnkoukeiN.syukucyoung = dr["宿長NG"].ToString();
                UnkoukeiN.syukucyousyuu = dr["宿長週"].ToString();
                UnkoukeiN.syukucyoucyaku = dr["宿長帰着"].ToString();
                UnkoukeiN.qkihansuu = dr["休息違反数"].ToString();
                UnkoukeiN.qkkikangoukei = dr["休息期間合計ALL"].ToString();
                UnkoukeiN.skinmu = dr["出勤形態"].ToString();
                UnkoukeiN.ungai = dr["運転以外時間"].ToString();
                UnkoukeiN.ygaiqk = dr["夜間以外休憩時間"].ToString();
                UnkoukeiN.yakanqk = dr["夜間休憩時間"].ToString();
                UnkoukeiN.renunsuu = dr["連運数"].ToString();
                UnkoukeiN.yamuorenun = dr["やむ連運数"].ToString();
                UnkoukeiN.renunmax = dr["連続運転最大"].ToString();
                UnkoukeiN.rddt = dr["労働時間"].ToString();
                UnkoukeiN.rddt8ov = dr["労働時間8H越え"].ToString();
                UnkoukeiN.rddtyoru = dr["労働時間深夜"].ToString();
                UnkoukeiN.rddthq = dr["労働時間法定休日"].ToString();
                UnkoukeiN.rddt14ov = dr["労働時間14H越え"].ToString();
                UnkoukeiN.syukko = dr["出庫時刻"].ToString();
                UnkoukeiN.kiko = dr["帰庫時刻"].ToString();
                UnkoukeiN.nizumi = dr["荷積時間"].ToString();
                UnkoukeiN.nioroshi = dr["荷卸時間"].ToString();
                UnkoukeiN.nimachi = dr["荷待時間"].ToString();
                UnkoukeiN.futai = dr["附帯時間"].ToString();
                UnkoukeiN.sonota = dr["その他時間"].ToString();
                UnkoukeiN.jyogaishinmm = dr["除外深夜分"].ToString();
                UnkoukeiN.jyogaihimm = dr["除外日中分"].ToString();
                

                ent.Add(UnkoukeiN);
                ent.SaveChanges();
                ent.Dispose();

            }

            // Errorlist rows are deleted for the same dthantei dates before dtberror is written,
            // so errors on those dates are replaced rather than duplicated. Stored errors on other
            // dates are left as they are.
            foreach (DataRow dr in dthantei.Rows)
            {
                dtwkhi = DateTime.Parse(dr[0].ToString());
                ent = new Context();
                errorlist = ent.Errorlist.Where(t => t.hi.Equals(dtwkhi) && t.uid.Equals(TBuid.Text)).ToList();
                ent.RemoveRange(errorlist);
                ent.SaveChanges();
                ent.Dispose();
            }

            //こちらで更新保存
            int intErno2 = 0;
            string strTemp;
            // Every row of dtberror is saved, including any kept from before this click when
            // blnKeepErr was set, each under a number from lib.NextErrorlistno.
            foreach (DataRow dr in dtberror.Rows)
            {
                strTemp = dr["発生日"].ToString();
                // A dtberror row with an empty date ends the whole handler at once, so neither it
                // nor any later row is saved.
                if (strTemp == "")
                {
                    return;
                }
                // 発生日 holds either a day's date text or the DateTime.ToString form written by the
                // period checks, and both forms are parsed back here.
                dtwkhi = DateTime.Parse(dr["発生日"].ToString());
                intErno2 = lib.NextErrorlistno();
                ent = new Context();
                ErrorlistN.erlistno = intErno2;
                ErrorlistN.uid = TBuid.Text;
                ErrorlistN.hi = dtwkhi;
                // An empty run number is written back into the dtberror row as 1 before parsing.
                if (dr["運行"].ToString() == null || dr["運行"].ToString() == "") { dr["運行"] = 1; }
                ErrorlistN.hino = int.Parse(dr["運行"].ToString());
                ErrorlistN.configno = int.Parse(dr["configno"].ToString());
                ErrorlistN.nm1 = dr["項目1"].ToString();
                ErrorlistN.nm2 = dr["項目2"].ToString();
                ErrorlistN.symbol = dr["symbol"].ToString();
                ErrorlistN.ww = dr["予期し得ない事象事由"].ToString();
                ErrorlistN.errornm = dr["違反内容"].ToString();
                ErrorlistN.ihan = dr["違反"].ToString();
                ErrorlistN.doryoku = dr["努力義務"].ToString();
                ErrorlistN.jnm = TBSosikinm.Text;
                ErrorlistN.unm = TBUnm.Text;
                ErrorlistN.kisanbi = TBkisanbi.Text;
                ErrorlistN.sthhmm = dr["発生時刻"].ToString();
                ErrorlistN.errkbn = dr["エラー区分"].ToString();
                // TBsono must hold an integer. If it does not, int.Parse throws on the first error
                // row and nothing from dtberror is saved.
                ErrorlistN.Sono = int.Parse(TBsono.Text);
                // 発生年度 is read from the row as it stands. The rows added in this method never set
                // it.
                ErrorlistN.nendo = dr["発生年度"].ToString();

                ent.Add(ErrorlistN);
                ent.SaveChanges();
                ent.Dispose();
            }




        }
    }
}
