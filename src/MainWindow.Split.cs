/*
 * Splits one duty in the shared work table dtk into two 運行 at a selected その他, 休憩 or フェリー row, and
 * also holds edit-panel event handlers and the timeline drawing helpers. BtnCut_Click checks the
 * selection and then calls DTK_Bunkatu or DTK_Bunkatu_Fe. Both split methods run the same series
 * of DataTable.Select passes over dtk: read the 始業 row and drop 終業 rows, add a new 始業 for the
 * second half, shorten the old 始業, drop the remaining その他/終業 rows, then move later rows to the new
 * date and 運行. Each row they delete that has a nonzero 管理No is recorded in dtkdel, the table
 * shaped by CreateDTKDel. Each split ends by calling DTK_Chk1unkou on the old 運行 and then on the
 * new one. The Line* and RowHead helpers draw onto the canvas CVone, where LineHead places the 24
 * hour ticks 60 units apart.
 */
using ClosedXML.Excel;
using Microsoft.Data.Sqlite;
using System;
using System.Data;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Adoms
{
    public partial class MainWindow : Window
    {
        #region ● 分離 DTK_Bunkatu を二人体制用にコピーし変更
        /// <summary>
        /// 勤務の分離
        /// </summary>
        /// <remarks>
        /// 「日付」「運行」「勤務No」をキーとして対象行を検索。
        /// 対象行の始業～終業を削除する。
        /// 対象行の行内容を始業～分離する手前までに変更して適用する。
        /// 分離する行を終業～をその手前の行の後に追加する。
        /// </remarks>
        private void DTK_Bunkatu(DateTime dtwk, string? stbUnkai, string? strKno)
        {
            //   勤務一覧表 を取る
            string stbfuri = TBuid.Text;

            //   管理 変数
            int intKno = 0;
            int intTPosWk = 0;
            DateTime dtWk = dtwk;
            DateTime dtWk2;
            // intWkUnkai is the 運行 number given to the second half. It starts at 1 and becomes 2
            // only when the split row ends on dtwk itself, so a half that starts on a later date
            // is 運行 1 on that date.
            int intWkUnkai = 1;

            string strKSyubah = "";
            string strKSttimeh = "";
            string strKEdtimeh = "";
            string strKSdayh = "";
            string strKEdayh = "";
            string strKkinmu = "";
            string strKSttime = "";
            string strKEdtime = "";
            string strKSday = "";
            string strKEday = "";
            string strTkei = "";

            // dtedh ends up as the end date of the last qualifying split row. The final pass moves
            // rows to this date.
            DateTime dtedh = dtwk;

            // a first holds the 始業's 通算開始 and is then overwritten with the split row's 開始分; the
            // final pass compares each row's 開始分 against it. If no row of strKno qualifies, a
            // still holds the 通算開始 value.
            int a = 0;
            int b = 0;
            int c = 0;


            //   管理etc          始業・終業削除
            DataRow[] foundRows;
            // Select(filter, sort) returns only current rows, so every row deleted in one pass is
            // absent from all later Selects on dtk.
            foundRows = dtk.Select("日付 = '" + dtwk.ToString("yyyy/MM/dd") + "' AND 運行 = '" + stbUnkai + "'", "日付,開始分,並び");
            foreach (DataRow rows in foundRows)
            {
                switch (rows["種別"].ToString())
                {
                    case "始業":
                        strKSyubah = rows["乗務形態"].ToString();
                        strTkei = rows["運行"].ToString();
                        strKSttimeh = rows["開始時刻"].ToString();
                        strKEdtimeh = rows["終了時刻"].ToString();
                        strKSdayh = rows["開始日"].ToString();
                        strKEdayh = rows["終了日"].ToString();
                        strKkinmu = rows["勤務No"].ToString();
                        a = int.Parse(rows["通算開始"].ToString());
                        b = int.Parse(rows["通算終了"].ToString());
                        break;

                    case "終業":

                        // Rows created in memory get 管理No "0" (see the new 始業 below), so only rows
                        // carrying another number are queued in dtkdel for deletion from storage.
                        if (rows["管理No"].ToString() != "0")
                        {
                            dtkdel.Rows.Add(rows["管理No"].ToString());
                        }
                        rows.Delete();
                        break;
                    default:
                        break;
                }
            }


            //   管理etc
            foundRows = dtk.Select("勤務No = '" + strKno + "'", "日付,開始分,並び");
            // Second pass: each row of the selected 勤務No that has both a start and an end time
            // becomes the split point. 始業, 終業 and blank-type rows are skipped.
            foreach (DataRow rows in foundRows)
            {
                switch (rows["種別"].ToString())
                {
                    case "始業":
                        break;
                    case "終業":
                        break;
                    case "":
                        break;
                    default:
                        if (rows["開始時刻"].ToString() != "" && rows["終了時刻"].ToString() != "")
                        {
                            a = int.Parse(rows["開始分"].ToString());
                            c = int.Parse(rows["終了分"].ToString());
                            DateTime dtSt = DateTime.Parse(rows["開始日"].ToString());
                            DateTime dtED = DateTime.Parse(rows["終了日"].ToString());
                            dtedh = DateTime.Parse(rows["終了日"].ToString());

                            strKSttime = rows["開始時刻"].ToString();
                            strKEdtime = rows["終了時刻"].ToString();
                            strKSday = rows["開始日"].ToString();
                            strKEday = rows["終了日"].ToString();
                            // These parses keep no value, but they throw FormatException when a 通算
                            // field is blank or not an integer, and that happens before the row is
                            // deleted.
                            int.Parse(rows["通算開始"].ToString());
                            int.Parse(rows["通算終了"].ToString());

                            // Sorting all rows by 勤務No in descending order and taking the first
                            // gives the highest number in use. It is incremented before being
                            // assigned, e.g. 041 becomes 042.
                            DataRow[] foundRowsMax = dtk.Select("", "勤務No DESC");
                            foreach (DataRow rowMax in foundRowsMax)
                            {
                                intKno = int.Parse(rowMax["勤務No"].ToString());
                                break;
                            }

                            intTPosWk = lib.CalcTPosM(strKEdtime);

                            dtWk = dtED;

                            int intTt2 = lib.CalcTPosM(strKEdtimeh);
                            DateTime dtWk2E = DateTime.Parse(strKEdayh);

                            // day is 0 here because dtWk is subtracted from itself, so intTt1 is
                            // the split row's end position with no day offset. intTt2 adds 1440
                            // for each day from that end date to the old shift's end date.
                            // Example: end positions 630 and 300, with the old end one day later,
                            // give intTt1 630, intTt2 1740 and 時間 from SetHHMM2(1110).
                            int day = (dtWk - dtWk).Days;
                            int intTt1 = intTPosWk + day * 1440;

                            day = (dtWk2E - dtWk).Days;
                            intTt2 = intTt2 + day * 1440;

                            string strTimeSpan = lib.SetHHMM2(intTt2 - intTt1);

                            // The split row itself is removed; its span is covered by the two
                            // halves.
                            if (rows["管理No"].ToString() != "0")
                            {
                                dtkdel.Rows.Add(rows["管理No"].ToString());
                            }
                            rows.Delete();

                            // When the split row ends on dtwk, the second half is numbered 運行 2 of
                            // the same date; otherwise it keeps 運行 1 on dtedh.
                            if (dtwk != null && dtwk == dtedh)
                            {
                                intWkUnkai++;
                            }

                            // The new 始業 runs from the split row's end to the old 始業's end. 並び 1
                            // sets its place when rows share a 開始分 in the 日付,開始分,並び sort.
                            DataRow dataRow;
                            dataRow = dtk.NewRow();

                            intKno++;
                            dataRow["日付"] = dtedh.ToString("yyyy/MM/dd");
                            dataRow["曜日"] = dtedh.ToString("ddd");
                            dataRow["乗務形態"] = strKSyubah;
                            dataRow["運行"] = intWkUnkai.ToString();
                            dataRow["種別"] = "始業";
                            dataRow["勤務No"] = intKno.ToString("000");
                            dataRow["管理No"] = "0";
                            dataRow["並び"] = "1";

                            // Start fields come from the split row's end; end fields come from the
                            // old 始業 row captured in the first pass.
                            dataRow["開始時刻"] = strKEdtime;
                            dataRow["終了時刻"] = strKEdtimeh;
                            dataRow["時間"] = strTimeSpan;
                            dataRow["開始日"] = strKEday;
                            dataRow["終了日"] = strKEdayh;
                            dataRow["開始分"] = intTt1.ToString();
                            dataRow["終了分"] = intTt2.ToString();

                            // 新規登録時は通番にnullを
                            if (dataRow["開始分"].ToString() == "")
                            {
                                dataRow["通算開始"] = null;
                            }
                            else
                            {
                                // 通算開始 and 通算終了 are filled by lib.GetUnixTime from this row's own
                                // day and time strings.
                                dataRow["通算開始"] = lib.GetUnixTime(dataRow["開始日"].ToString(), dataRow["開始時刻"].ToString());
                            }

                            // 新規登録時は通番にnullを
                            if (dataRow["終了分"].ToString() == "")
                            {
                                dataRow["通算終了"] = null;
                            }
                            else
                            {
                                dataRow["通算終了"] = lib.GetUnixTime(dataRow["終了日"].ToString(), dataRow["終了時刻"].ToString());
                            }

                            // Added with date dtedh and 運行 intWkUnkai, so the row is visible to
                            // later Selects on dtk.
                            dtk.Rows.Add(dataRow);

                        }
                        break;
                }
            }

            // Third pass: the original 始業, found by its 勤務No strKkinmu, is cut back so it ends
            // where the split row started, and its 時間 is recomputed.
            foundRows = dtk.Select("勤務No = '" + strKkinmu + "'", "日付,開始分,並び");
            foreach (DataRow rows in foundRows)
            {
                if (rows["種別"].ToString() == "始業")
                {
                    rows["終了時刻"] = strKSttime;
                    rows["終了日"] = strKSday;

                    int intTt1h = lib.CalcTPosM(rows["開始時刻"].ToString());
                    DateTime dtWk2S = DateTime.Parse(rows["開始日"].ToString());
                    int intTt2h = lib.CalcTPosM(strKSttime);

                    // Only a positive day difference is added. Example: a 始業 starting at 1320 with
                    // the split row starting at 60 on the next day gives 60 + 1440 − 1320 = 180.
                    TimeSpan timeSpan = DateTime.Parse(strKSday) - dtWk2S;
                    int day = 0;
                    day = timeSpan.Days;
                    if (day > 0)
                    {
                        intTt2h = intTt2h + day * 1440;
                    }

                    string strTimeSpanh = lib.SetHHMM2(intTt2h - intTt1h);
                    rows["時間"] = strTimeSpanh;
                }
            }


            //   管理etc
            foundRows = dtk.Select("日付 = '" + dtwk.ToString("yyyy/MM/dd") + "' AND 運行 = '" + stbUnkai + "'", "日付,開始分,並び");
            // Fourth pass: all remaining その他 and 終業 rows of the original 運行 are deleted. Other
            // types, such as 始業, 休憩 and フェリー, stay for the final pass.
            foreach (DataRow rows in foundRows)
            {
                switch (rows["種別"].ToString())
                {
                    case "その他":
                        if (rows["管理No"].ToString() != "0")
                        {
                            dtkdel.Rows.Add(rows["管理No"].ToString());
                        }
                        rows.Delete();
                        break;
                    case "終業":
                        if (rows["管理No"].ToString() != "0")
                        {
                            dtkdel.Rows.Add(rows["管理No"].ToString());
                        }
                        rows.Delete();
                        break;
                    default:
                        break;
                }
            }


            // Final pass: rows still in the original 運行 whose 開始分 is at or after a are moved to
            // dtedh and to 運行 intWkUnkai. Their 開始分 and 終了分 are rebased so that day offsets count
            // from dtedh.
            foundRows = dtk.Select("日付 = '" + dtwk.ToString("yyyy/MM/dd") + "' AND 運行 = '" + stbUnkai + "'", "日付,開始分,並び");
            foreach (DataRow rows in foundRows)
            {
                DateTime.Parse(rows["開始日"].ToString());
                if (int.Parse(rows["開始分"].ToString()) >= a)
                {

                    rows["日付"] = dtedh.ToString("yyyy/MM/dd");
                    rows["曜日"] = dtedh.ToString("ddd");

                    DateTime dtWk2S = DateTime.Parse(rows["開始日"].ToString());
                    dtWk2 = DateTime.Parse(rows["終了日"].ToString());

                    // Example: a row starting at 120 one day after dtedh gets 開始分 120 + 1440 =
                    // 1560; a row dated before dtedh gets a negative offset.
                    int day = (dtWk2S - dtedh).Days;
                    int intTt1 = lib.CalcTPosM(rows["開始時刻"].ToString()) + day * 1440;
                    day = (dtWk2 - dtedh).Days;
                    int intTt2 = lib.CalcTPosM(rows["終了時刻"].ToString()) + day * 1440;

                    rows["開始分"] = intTt1;
                    rows["終了分"] = intTt2;
                    rows["運行"] = intWkUnkai.ToString();
                }
            }


            // The check runs for the original 運行 on dtwk and then for the new one on dtedh.
            DTK_Chk1unkou(dtwk, stbUnkai);
            DTK_Chk1unkou(dtedh, intWkUnkai.ToString());
        }
        #endregion

        #region ● 分離 DTK_Bunkatu_Fe を二人体制用にする関数＆ 「フェリー」区切りに対応するためコピー
        /// <summary>
        /// 勤務の分離
        /// </summary>
        /// <remarks>
        /// 「日付」「運行」「勤務No」をキーとして対象行を検索。
        /// 対象行の始業～終業を削除する。
        /// 対象行の行内容を始業～分離する手前までに変更して適用する。
        /// 分離する行を終業～をその手前の行の後に追加する。
        /// </remarks>
        private void DTK_Bunkatu_Fe(DateTime dtwk, string? stbUnkai, string? strKno)
        {
            //   勤務一覧表 を取る
            string stbfuri = TBuid.Text;

            //   管理 変数
            int intKno = 0;
            DateTime dtWk = dtwk;
            DateTime dtWk2;
            // 1 unless the ferry ends on dtwk; in that case the ferry row takes 2 and the second
            // half takes 3.
            int intWkUnkai = 1;

            string strKSyubah = "";
            string strKSttimeh = "";
            string strKEdtimeh = "";
            string strKSdayh = "";
            string strKEdayh = "";
            string strKkinmu = "";
            string strKSttime = "";
            string strKEdtime = "";
            string strKSday = "";
            string strKEday = "";
            string strTkei = "";

            DateTime dtedh = dtwk;

            int a = 0;
            int b = 0;
            int c = 0;

            //202204
            int intTt1 = 0;
            int intTt2 = 0;
            string strTimeSpan;
            // intSyuryoRow and intTargetRow are 1-based positions, in the sorted rows of the
            // original 運行, of the 終業 row and of the row whose 勤務No is strKno. intUnkouKugiri, 1 by
            // default, decides whether a new 始業 is created.
            int intSyuryoRow = 0;
            int intTargetRow = 0;
            int intDtkRowNo = 0;
            int intUnkouKugiri = 1;

            //   管理etc          始業・終業削除
            DataRow[] foundRows;
            foundRows = dtk.Select("日付 = '" + dtwk.ToString("yyyy/MM/dd") + "' AND 運行 = '" + stbUnkai + "'", "日付,開始分,並び");
            foreach (DataRow rows in foundRows)
            {
                // The counter advances for every row, 始業 and 終業 included, so positions match the
                // sort order.
                intDtkRowNo = intDtkRowNo + 1;
                switch (rows["種別"].ToString())
                {
                    case "始業":
                        strKSyubah = rows["乗務形態"].ToString();
                        strTkei = rows["運行"].ToString();
                        strKSttimeh = rows["開始時刻"].ToString();
                        strKEdtimeh = rows["終了時刻"].ToString();
                        strKSdayh = rows["開始日"].ToString();
                        strKEdayh = rows["終了日"].ToString();
                        strKkinmu = rows["勤務No"].ToString();
                        a = int.Parse(rows["通算開始"].ToString());
                        b = int.Parse(rows["通算終了"].ToString());
                        break;

                    case "終業":

                        if (rows["管理No"].ToString() != "0")
                        {
                            dtkdel.Rows.Add(rows["管理No"].ToString());
                        }
                        rows.Delete();
                        // If several 終業 rows exist, the last one's position is kept.
                        intSyuryoRow = intDtkRowNo;
                        break;

                    default:
                        if (strKno == rows["勤務No"].ToString())
                        {
                            intTargetRow = intDtkRowNo;
                        }
                        break;
                }
            }

            //202204
            if (strKSttimeh == "")
            {
                // Without a 始業 row in this 運行, the split stops here with error f002.
                MessageBox.Show("始業～終業の行が正しく入力されていません(f002)", "分離出来ません", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            //202204
            if (intTargetRow + 1 == intSyuryoRow)
            {
                //週をまたぐフェリーの時は、運行区切りをしない
                intUnkouKugiri = 0;
            }

            //   管理etc
            foundRows = dtk.Select("勤務No = '" + strKno + "'", "日付,開始分,並び");
            // Second pass, as in DTK_Bunkatu, except that the ferry row is kept rather than
            // deleted.
            foreach (DataRow rows in foundRows)
            {
                switch (rows["種別"].ToString())
                {
                    case "始業":
                        break;
                    case "終業":
                        break;
                    case "":
                        break;
                    default:
                        if (rows["開始時刻"].ToString() != "" && rows["終了時刻"].ToString() != "")
                        {
                            a = int.Parse(rows["開始分"].ToString());
                            c = int.Parse(rows["終了分"].ToString());
                            DateTime dtSt = DateTime.Parse(rows["開始日"].ToString());
                            DateTime dtED = DateTime.Parse(rows["終了日"].ToString());
                            dtedh = DateTime.Parse(rows["終了日"].ToString());

                            strKSttime = rows["開始時刻"].ToString();
                            strKEdtime = rows["終了時刻"].ToString();
                            strKSday = rows["開始日"].ToString();
                            strKEday = rows["終了日"].ToString();
                            int.Parse(rows["通算開始"].ToString());
                            int.Parse(rows["通算終了"].ToString());

                            DataRow[] foundRowsMax = dtk.Select("", "勤務No DESC");
                            foreach (DataRow rowMax in foundRowsMax)
                            {
                                intKno = int.Parse(rowMax["勤務No"].ToString());
                                break;
                            }

                            // Here the day count starts from the ferry's start date. intTt1 is the
                            // ferry's start position; intTt2 is the old end plus 1440 per day.
                            // Example: ferry starting at 1200, old end at 480 two days later,
                            // gives intTt2 = 480 + 2880 = 3360 and 時間 from SetHHMM2(2160).
                            dtWk = dtSt;

                            intTt1 = lib.CalcTPosM(strKSttime);
                            intTt2 = lib.CalcTPosM(strKEdtimeh);
                            DateTime dtWk2E = DateTime.Parse(strKEdayh);

                            int day = (dtWk - dtWk).Days;
                            intTt1 = intTt1 + day * 1440;

                            day = (dtWk2E - dtWk).Days;
                            intTt2 = intTt2 + day * 1440;

                            strTimeSpan = lib.SetHHMM2(intTt2 - intTt1);

                            // When the ferry ends on dtwk, the ferry row is moved to its own 運行
                            // (2) and the half after it gets the next number (3).
                            if (dtwk != null && dtwk == dtedh)
                            {
                                intWkUnkai++;
                                rows["運行"] = intWkUnkai.ToString();
                                intWkUnkai++;
                            }

                            // intUnkouKugiri is 0 when the ferry row sits directly before 終業 (e.g.
                            // 始業 at 1, ferry at 3, 終業 at 4, and 3 + 1 = 4). In that case no new 始業
                            // is added and ButtonRun is pressed instead.
                            if (intUnkouKugiri == 1)
                            {
                                DataRow dataRow;
                                dataRow = dtk.NewRow();

                                intKno++;
                                dataRow["日付"] = dtedh.ToString("yyyy/MM/dd");
                                dataRow["曜日"] = dtedh.ToString("ddd");
                                dataRow["乗務形態"] = strKSyubah;
                                dataRow["運行"] = intWkUnkai.ToString();
                                dataRow["種別"] = "始業";
                                dataRow["勤務No"] = intKno.ToString("000");
                                dataRow["管理No"] = "0";
                                dataRow["並び"] = "1";

                                dataRow["開始時刻"] = strKEdtime;
                                dataRow["終了時刻"] = strKEdtimeh;
                                dataRow["時間"] = strTimeSpan;
                                dataRow["開始日"] = strKEday;
                                dataRow["終了日"] = strKEdayh;
                                // 開始分 of the new 始業 is the ferry's end position on its end date;
                                // 終了分 is set to intTt2, the old shift's end position.
                                dataRow["開始分"] = lib.CalcTPosM(strKEdtime).ToString();
                                dataRow["終了分"] = intTt2.ToString();

                                // 新規登録時は通番にnullを
                                if (dataRow["開始分"].ToString() == "")
                                {
                                    dataRow["通算開始"] = null;
                                }
                                else
                                {
                                    dataRow["通算開始"] = lib.GetUnixTime(dataRow["開始日"].ToString(), dataRow["開始時刻"].ToString());
                                }

                                // 新規登録時は通番にnullを
                                if (dataRow["終了分"].ToString() == "")
                                {
                                    dataRow["通算終了"] = null;
                                }
                                else
                                {
                                    dataRow["通算終了"] = lib.GetUnixTime(dataRow["終了日"].ToString(), dataRow["終了時刻"].ToString());
                                }

                                dtk.Rows.Add(dataRow);
                            }
                            else
                            {
                                //202204
                                //ここに来るのは、フェリーを週の終わりまで累加の場合
                                ArgumentNullException.ThrowIfNull(ButtonRun);
                                // Invoke on the button's automation peer raises ButtonRun's Click
                                // through UI Automation, the same path a user press takes.
                                IInvokeProvider invokeProvider = (IInvokeProvider)new ButtonAutomationPeer(ButtonRun);
                                invokeProvider.Invoke();
                            }
                        }
                        break;
                }
            }

            // Same shortening of the original 始業 as in DTK_Bunkatu. intTt1, intTt2 and strTimeSpan
            // are reused, so the ferry-pass values are gone after this loop.
            foundRows = dtk.Select("勤務No = '" + strKkinmu + "'", "日付,開始分,並び");
            foreach (DataRow rows in foundRows)
            {
                if (rows["種別"].ToString() == "始業")
                {
                    rows["終了時刻"] = strKSttime;
                    rows["終了日"] = strKSday;

                    intTt1 = lib.CalcTPosM(rows["開始時刻"].ToString());
                    DateTime dtWk2S = DateTime.Parse(rows["開始日"].ToString());
                    intTt2 = lib.CalcTPosM(strKSttime);

                    TimeSpan timeSpan = DateTime.Parse(strKSday) - dtWk2S;
                    int day = 0;
                    day = timeSpan.Days;
                    if (day > 0)
                    {
                        intTt2 = intTt2 + day * 1440;
                    }

                    strTimeSpan = lib.SetHHMM2(intTt2 - intTt1);
                    rows["時間"] = strTimeSpan;
                }
            }


            //   管理etc
            foundRows = dtk.Select("日付 = '" + dtwk.ToString("yyyy/MM/dd") + "' AND 運行 = '" + stbUnkai + "'", "日付,開始分,並び");
            // Fourth pass: remaining その他 and 終業 rows of the original 運行 are deleted.
            foreach (DataRow rows in foundRows)
            {
                switch (rows["種別"].ToString())
                {
                    case "その他":
                        if (rows["管理No"].ToString() != "0")
                        {
                            dtkdel.Rows.Add(rows["管理No"].ToString());
                        }
                        rows.Delete();
                        break;
                    case "終業":
                        if (rows["管理No"].ToString() != "0")
                        {
                            dtkdel.Rows.Add(rows["管理No"].ToString());
                        }
                        rows.Delete();
                        break;
                    default:
                        break;
                }
            }


            //   管理etc
            foundRows = dtk.Select("日付 = '" + dtwk.ToString("yyyy/MM/dd") + "' AND 運行 = '" + stbUnkai + "'", "日付,開始分,並び");
            // Final pass: if the ferry row is still in the original 運行 (because it ends on another
            // date), its own 開始分 equals a, so it is moved along with the later rows.
            foreach (DataRow rows in foundRows)
            {
                DateTime.Parse(rows["開始日"].ToString());
                if (int.Parse(rows["開始分"].ToString()) >= a)
                {
                    rows["日付"] = dtedh.ToString("yyyy/MM/dd");
                    rows["曜日"] = dtedh.ToString("ddd");

                    DateTime dtWk2S = DateTime.Parse(rows["開始日"].ToString());
                    dtWk2 = DateTime.Parse(rows["終了日"].ToString());

                    int day = (dtWk2S - dtedh).Days;
                    intTt1 = lib.CalcTPosM(rows["開始時刻"].ToString()) + day * 1440;
                    day = (dtWk2 - dtedh).Days;
                    intTt2 = lib.CalcTPosM(rows["終了時刻"].ToString()) + day * 1440;

                    rows["開始分"] = intTt1;
                    rows["終了分"] = intTt2;
                    rows["運行"] = intWkUnkai.ToString();
                }
            }

            // The check runs on the original 運行 and then on the one numbered intWkUnkai on dtedh.
            DTK_Chk1unkou(dtwk, stbUnkai);
            DTK_Chk1unkou(dtedh, intWkUnkai.ToString());
        }
        #endregion

        #region ● 運行チェック

        /// <summary>
        /// 運行チェック
        /// ・始業～終業間の時間入力のチェック
        /// </summary>
        /// <param name="dtwk"></param>
        /// <param name="stbUnkai"></param>
        private void DTK_Chk1unkouFinal(DateTime dtwk, string? stbUnkai)
        {
            // One message fragment, with a leading space, is appended for each missing time, and
            // all fragments are shown in a single m024 warning. Nothing is shown when every
            // checked row has both times.
            string strret = "";

            DataRow[] foundRows;
            foundRows = dtk.Select("日付 = '" + dtwk.ToString("yyyy/MM/dd") + "' AND 運行 = '" + stbUnkai + "'", "日付,運行,開始日,開始時刻");
            foreach (DataRow rows in foundRows)
            {
                // Columns are read by index, so dtk must keep 種別, 開始時刻 and 終了時刻 at indexes 4, 5
                // and 6. 終業 rows are not checked.
                switch (rows[4].ToString())               // 種別
                {
                    case "始業":
                        if (rows[5].ToString() == "")       // 開始時刻
                        {
                            strret = strret + " 始業は開始時間を入力して下さい";
                        }

                        if (rows[6].ToString() == "")       // 終了時刻
                        {
                            strret = strret + " 始業は終了時間も入力して下さい";
                        }

                        break;
                    case "終業":

                        break;

                    default:

                        if (rows[5].ToString() == "")       // 開始時刻
                        {
                            strret = strret + " 開始時間を入力して下さい";
                        }

                        if (rows[6].ToString() == "")       // 終了時刻
                        {
                            strret = strret + " 終了時間も入力して下さい";
                        }

                        break;
                }
            }

            if (strret != "")
            {
                MessageBox.Show(strret, "注意(m024)", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        #endregion

        #region ● DTK for work table clear

        private void dtkReset()
        {
            // The copy is taken before Clear, so the grid is bound to a table that AddDataCopy
            // builds from the old rows, while dtk itself is emptied. Rows.Clear removes rows
            // without marking them deleted, so nothing is queued in dtkdel.
            DataTable dtkLocal = dtk.Copy();
            dtk.Rows.Clear();
            DGkinmu.DataContext = AddDataCopy(dtkLocal);
        }

        #endregion

        #region ● 日付選択によるクラスリセット

        /// <summary>
        /// 日付選択時のクラスリセット
        /// </summary>
        private void Hi_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // All edit fields are emptied so that values from a row of the previously chosen date
            // do not stay in the panel.
            Kno.Text = "";
            Jmkei.Text = "";
            Unkai.Text = "";
            Syubet.Text = "";
            Sthhmm.Text = "";
            Edhhmm.Text = "";
            kshhmm.Text = "";
            Sthi.Text = "";
            Edhi.Text = "";
        }

        #endregion

        #region ● dtk for delete

        private DataTable CreateDTKDel()
        {
            // 削除用テーブルの作成
            DataTable dtkdel = new DataTable();
            // The only column is an Int32 "no". The split methods add each deleted row's 管理No to
            // it as the single value of a new row.
            dtkdel.Columns.Add("no", typeof(Int32));
            return dtkdel;
        }
        #endregion

        #region ● 時間の検証(時刻入力/継続日数計算/分への変換）

        /// <summary>
        /// 集計始時刻を変更したときに「終業」までの時間の計算をする
        /// </summary>
        private void Sthi_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Sthhmm is normalized first, so the duration in kshhmm and the position in Stmm are
            // both computed from the normalized text.
            Sthhmm.Text = lib.SetHHMM(Sthhmm.Text, 0, 0);
            kshhmm.Text = lib.CalcKousokuTM(Sthhmm.Text, Edhhmm.Text, "00:00", "0", "0");
            Stmm.Text = lib.CalcTPosM(Sthhmm.Text).ToString();
        }

        /// <summary>
        /// 集計始時刻日付
        /// </summary>
        private void Sthi_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both date pickers recompute through SetTime.
            SetTime();
        }

        /// <summary>
        /// 集計終了時刻
        /// </summary>
        private void Edhi_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            SetTime();
        }

        private void ODOst_LostFocus(object sender, RoutedEventArgs e)
        {
            // The three distance fields share ODO_CNG on losing focus.
            ODO_CNG();
        }

        private void ODOed_LostFocus(object sender, RoutedEventArgs e)
        {
            ODO_CNG();
        }

        private void SStart_LostFocus(object sender, RoutedEventArgs e)
        {
            // Blank input becomes empty text. The literal 週開始 is kept unchanged; anything else is
            // normalized by lib.SetHHMM.
            if (SStart.Text == null || SStart.Text == "")
            {
                SStart.Text = "";
                return;
            }

            if (SStart.Text != "週開始")
            {
                SStart.Text = lib.SetHHMM(SStart.Text, 0, 0);
            }
        }

        private void Rkm_LostFocus(object sender, RoutedEventArgs e)
        {
            ODO_CNG();
        }
        #endregion

        #region ● 勤務No取得

        private void Get_KNo()
        {
            if (DGkinmu.SelectedItem != null)
            {
                try
                {
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion

        #region ● 勤務一覧表クリック -> DGkinmu_SelectedCellsChanged
        /// <summary>
        /// 選行：右側に表示
        /// </summary>
        private void DGkinmu_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            //勤務一覧表の選択行の内容により、領域に内容を表示する処理
            if (DGkinmu.SelectedItem != null)
            {
                try
                {

                    // DTK_Update runs before GRF_Load, so the graph is drawn from dtk after the
                    // update. Any exception from either call is caught here and not reported.
                    DTK_Update();

                    GRF_Load(dtk, Hi.Text);

                }
                catch (Exception eup)
                {
                }
            }
        }

        #endregion

        #region ● 改修→ 管理画面オープン

        private void BtnKanri_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks this handler until the Kanri window closes.
            Window owner = new Kanri();
            owner.ShowDialog();
        }

        #endregion

        private void BtnCut_Click(object sender, RoutedEventArgs e)
        {
            // A split needs a selected 勤務No and 種別. Only その他, 休憩 and フェリー rows can be split;
            // anything else gets warning m025a.
            if (Kno.Text == null || Kno.Text == "")
            {
                return;
            }

            if (Syubet.Text == null || Syubet.Text == "")
            {
                return;
            }

            if (Syubet.Text != "その他" && Syubet.Text != "休憩" && Syubet.Text != "フェリー")
            {
                MessageBox.Show("分離できる業務種別は「その他、休憩、フェリー」のみです(m025a)", "注意", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            //選択行の勤務Noが「始業」直後の「その他」の時は
            //運行区切りを行わない処理

            DateTime dtwk = DateTime.Parse(Hi.Text);
            // 1-based positions, in the sorted rows of the selected date and 運行, of the 始業 row and
            // of the selected 勤務No.
            int intRowCnt = 0;
            int intRowShigyo = 0;
            int intRowTarChk = 0;
            DataRow[] foundRows;
            foundRows = dtk.Select("日付 = '" + dtwk.ToString("yyyy/MM/dd") + "' AND 運行 = '" + Unkai.Text + "'", "日付,開始分,並び");
            foreach (DataRow rows in foundRows)
            {
                intRowCnt = intRowCnt + 1;
                switch (rows["種別"].ToString())
                {
                    case "終業":

                        break;

                    case "始業":
                        intRowShigyo = intRowCnt;

                        break;
                    default:
                        if (Kno.Text == rows["勤務No"].ToString())
                        {
                            intRowTarChk = intRowCnt;
                        }
                        break;
                }
            }

            // Example: 始業 at 1 and the selected row at 2 gives 1 == 2 − 1, so the split is
            // refused. With no 始業 and the selected row first, 0 == 0 also refuses. If the 勤務No is
            // not in this 運行, intRowTarChk stays 0 and the check passes.
            if (intRowShigyo == intRowTarChk - 1)
            {
                MessageBox.Show("直前に始業または終業があります。(b001)", "分離できません", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (Hi.Text != null && Unkai.Text != null)
            {
                DateTime dtwkBC1 = DateTime.Parse(Hi.Text);
                // その他 and 休憩 both use DTK_Bunkatu; フェリー uses DTK_Bunkatu_Fe, which can skip
                // creating the new 始業.
                if (Syubet.Text == "その他")
                {
                    DTK_Bunkatu(dtwkBC1, Unkai.Text, Kno.Text);
                }

                if (Syubet.Text == "休憩")
                {
                    DTK_Bunkatu(dtwkBC1, Unkai.Text, Kno.Text);
                }

                if (Syubet.Text == "フェリー")
                {
                    DTK_Bunkatu_Fe(dtwkBC1, Unkai.Text, Kno.Text);
                }
            }
        }

        /// <summary>
        /// Reads the selected item's cell in column 5 as a TextBlock. A 終業 row is refused with
        /// m025, and any other row goes to DTK_Update.
        /// </summary>
        private void BtnDPSelect_Click(object sender, RoutedEventArgs e)
        {
            //始業行でのみ時間変更可能とする
            if (((TextBlock)DGkinmu.Columns[5].GetCellContent(DGkinmu.SelectedItem))?.Text == "終業")
            {
                MessageBox.Show("終業時間は始業の行で変更して下さい(m025)", "お願い", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            DTK_Update();
        }

        #region ● グラフ描画

        /// <summary>
        /// Draws a LightSteelBlue bar, 20 thick, from intST to intED, shifted right by the 20-unit
        /// margin; a row position of 0 falls back to 70. Example: 480 to 1020 on row 0 draws from X
        /// 500 to X 1040 at Y 70.
        /// </summary>
        private void LineTime(int intST, int intED, int intGyoPos)
        {
            int intMar = 20;

            if (intGyoPos == 0)
            {
                intGyoPos = 70;
            }

            Line MyLine = new Line();
            MyLine.X1 = intST + intMar;
            MyLine.X2 = intED + intMar;
            MyLine.Y1 = intGyoPos;
            MyLine.Y2 = intGyoPos;
            MyLine.Stroke = Brushes.LightSteelBlue;
            MyLine.StrokeThickness = 20;

            CVone.Children.Add(MyLine);
        }

        /// <summary>
        /// Same geometry as LineTime, drawn in PaleGoldenrod.
        /// </summary>
        private void LineTimeUn(int intST, int intED, int intGyoPos)
        {
            int intMar = 20;

            if (intGyoPos == 0)
            {
                intGyoPos = 70;
            }

            Line MyLine = new Line();
            MyLine.X1 = intST + intMar;
            MyLine.X2 = intED + intMar;
            MyLine.Y1 = intGyoPos;
            MyLine.Y2 = intGyoPos;
            MyLine.Stroke = Brushes.PaleGoldenrod;
            MyLine.StrokeThickness = 20;
            CVone.Children.Add(MyLine);
        }

        /// <summary>
        /// Same geometry as LineTime, drawn in Green.
        /// </summary>
        private void LineTimeKy(int intST, int intED, int intGyoPos)
        {
            int intMar = 20;

            if (intGyoPos == 0)
            {
                intGyoPos = 70;
            }

            Line MyLine = new Line();
            MyLine.X1 = intST + intMar;
            MyLine.X2 = intED + intMar;
            MyLine.Y1 = intGyoPos;
            MyLine.Y2 = intGyoPos;
            MyLine.Stroke = Brushes.Green;
            MyLine.StrokeThickness = 20;
            CVone.Children.Add(MyLine);
        }

        /// <summary>
        /// Same geometry as LineTime, but Blue and half as thick (10).
        /// </summary>
        private void LineTimeKy2(int intST, int intED, int intGyoPos)
        {
            int intMar = 20;

            if (intGyoPos == 0)
            {
                intGyoPos = 70;
            }

            Line MyLine = new Line();
            MyLine.X1 = intST + intMar;
            MyLine.X2 = intED + intMar;
            MyLine.Y1 = intGyoPos;
            MyLine.Y2 = intGyoPos;
            MyLine.Stroke = Brushes.Blue;
            MyLine.StrokeThickness = 10;
            CVone.Children.Add(MyLine);
        }


        /// <summary>
        /// Draws a black axis 1440 units long starting at X 20, with 25 ticks for hours 0 to 24
        /// every 60 units. Each tick runs from 20 above to 100 below the axis, and its label sits 5
        /// units to its right. A row position of 0 falls back to 50. Example: the hour-10 tick is
        /// at X 620.
        /// </summary>
        private void LineHead(int intGyoPos)
        {
            int intWkSt = 0;
            int intWkED = 1440;
            int intMar = 20;

            if (intGyoPos == 0)
            {
                intGyoPos = 50;
            }

            Line MyLine = new Line();
            MyLine.X1 = intWkSt + intMar;
            MyLine.X2 = intWkED + intMar;
            MyLine.Y1 = intGyoPos;
            MyLine.Y2 = intGyoPos;
            MyLine.Stroke = Brushes.Black;
            MyLine.StrokeThickness = 2;
            CVone.Children.Add(MyLine);

            for (int iCnt = 0; iCnt <= 24; iCnt++)
            {
                Line MyLine2 = new Line();
                MyLine2.X1 = intWkSt + intMar + (60 * iCnt);
                MyLine2.X2 = intWkSt + intMar + (60 * iCnt);
                MyLine2.Y1 = intGyoPos - 20;
                MyLine2.Y2 = intGyoPos + 100;
                MyLine2.Stroke = Brushes.Black;
                MyLine2.StrokeThickness = 1;
                CVone.Children.Add(MyLine2);

                TextBlock t = new TextBlock();
                t.Text = iCnt.ToString();
                Canvas.SetTop(t, intGyoPos - 20);
                Canvas.SetLeft(t, 5 + intWkSt + intMar + (60 * iCnt));
                CVone.Children.Add(t);
            }
        }

        /// <summary>
        /// Places a row title at the canvas's left edge, at intGyoPos, using the given font size.
        /// </summary>
        private void RowHead(int intGyoPos, string strTaitol, int intFont)
        {
            TextBlock t = new TextBlock();
            t.FontSize = intFont;
            t.Text = strTaitol.ToString();
            Canvas.SetTop(t, intGyoPos);
            Canvas.SetLeft(t, 0);
            CVone.Children.Add(t);
        }
        #endregion
    }
}
