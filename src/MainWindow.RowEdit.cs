/*
 * Loads the selected row of the DGkinmu grid into the edit fields, recomputes times from what the
 * user typed, writes the result back into the dtk table and reruns the checks for that date and
 * 運行. DTK_Update fills the text boxes from the grid. SetTime turns the date and clock fields into
 * minute offsets, a duration and a distance. DTK_UpdateSet copies the fields into the dtk row that
 * has the same 勤務No. The Add and Update click handlers validate first, then call SetTime before
 * DTK_UpdateSet, because DTK_UpdateSet stores the dates, duration and offsets that SetTime fills
 * in. BtnUpdate_Click also clears dtberror, inserts gap rows (DTK_Bun1unkou), runs the
 * continuous-driving checks and then clicks ButtonRun programmatically.
 */
using System;
using System.Data;
using System.Net.Mail;
using System.Windows;

namespace Adoms
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 運行明細Update
        /// </summary>
        private void DTK_Update()
        {
            // Runs before any field is filled, so every field assigned below ends up holding the
            // selected row's cell text, not the previous edit.
            ClearInArea();

            // Any exception ends the copy silently, for example a column index beyond the grid's
            // column count or a cell whose content is not a TextBlock. Fields assigned before the
            // failure keep their new text and the rest keep their old text.
            try
            {
                // Each field reads the displayed cell text by a fixed column index, so these
                // indices must follow DGkinmu's column order. Columns not listed here (0, 2, 11,
                // 12, 17 and others) are never loaded. If GetCellContent returns null, the
                // null-conditional gives the field a null Text instead of throwing.
                Hi.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[1].GetCellContent(DGkinmu.SelectedItem))?.Text;
                Unkai.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[3].GetCellContent(DGkinmu.SelectedItem))?.Text;
                Jmkei.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[4].GetCellContent(DGkinmu.SelectedItem))?.Text;
                Syubet.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[5].GetCellContent(DGkinmu.SelectedItem))?.Text;
                Sthi.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[6].GetCellContent(DGkinmu.SelectedItem))?.Text;
                // Start and end clock text pass through lib.SetHHMM, the same normalisation
                // SetTime applies, so a row loaded here and one recalculated later use the same
                // form.
                Sthhmm.Text = lib.SetHHMM(((System.Windows.Controls.TextBlock)DGkinmu.Columns[7].GetCellContent(DGkinmu.SelectedItem))?.Text);
                Edhi.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[8].GetCellContent(DGkinmu.SelectedItem))?.Text;
                Edhhmm.Text = lib.SetHHMM(((System.Windows.Controls.TextBlock)DGkinmu.Columns[9].GetCellContent(DGkinmu.SelectedItem))?.Text);
                kshhmm.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[10].GetCellContent(DGkinmu.SelectedItem))?.Text;
                SStart.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[13].GetCellContent(DGkinmu.SelectedItem))?.Text;
                Shakuhist.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[14].GetCellContent(DGkinmu.SelectedItem))?.Text;
                Shakuhied.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[15].GetCellContent(DGkinmu.SelectedItem))?.Text;
                Kno.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[16].GetCellContent(DGkinmu.SelectedItem))?.Text;
                Stmm.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[18].GetCellContent(DGkinmu.SelectedItem))?.Text;
                Edmm.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[19].GetCellContent(DGkinmu.SelectedItem))?.Text;
                ODOst.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[20].GetCellContent(DGkinmu.SelectedItem))?.Text;
                ODOed.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[21].GetCellContent(DGkinmu.SelectedItem))?.Text;
                Rkm.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[22].GetCellContent(DGkinmu.SelectedItem))?.Text;
                Jiyuu.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[23].GetCellContent(DGkinmu.SelectedItem))?.Text;
                Syukuhaku.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[24].GetCellContent(DGkinmu.SelectedItem))?.Text;
                SBasyo.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[25].GetCellContent(DGkinmu.SelectedItem))?.Text;
                Yamuriyu.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[26].GetCellContent(DGkinmu.SelectedItem))?.Text;
                Yokiriyu.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[27].GetCellContent(DGkinmu.SelectedItem))?.Text;
                SKinmu.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[34].GetCellContent(DGkinmu.SelectedItem))?.Text;
                SStartyoki.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[42].GetCellContent(DGkinmu.SelectedItem))?.Text;
                CBoomune.Text = ((System.Windows.Controls.TextBlock)DGkinmu.Columns[43].GetCellContent(DGkinmu.SelectedItem))?.Text;

                // The grid may show 通常, but the checks here and in both click handlers test only
                // for 所定労働. Mapping the value first keeps those tests matching.
                if (SKinmu.Text == "通常")
                {
                    SKinmu.Text = "所定労働";
                }
                // 出退勤データの作成です。
                if (SKinmu.Text == "" || SKinmu.Text == "所定労働" || SKinmu.Text == "所定休日" || SKinmu.Text == "法定休日")
                {
                    // A default is chosen only for a row with no 種別, and only when its attendance
                    // type is blank or a working or holiday type.
                    if (Syubet.Text == "")
                    {
                        // 始業チェック
                        int kensu = 0;
                        // The filter joins Hi exactly as the grid displays it. A match therefore
                        // needs the 日付 column to hold the date in the same text form.
                        foreach (DataRow dr in dtk.Select("日付 = '" + Hi.Text + "' and 運行 = '" + Unkai.Text + "'"))
                        {
                            if (dr["種別"].ToString() == "始業")
                            {
                                kensu++;
                            }
                        }
                        if (kensu == 0)
                        {
                            // 始業が無ければ始業として表示
                            Syubet.Text = "始業";
                            // With no 始業 yet for this date and operation, the row becomes the
                            // operation's start: 運行 is forced to "1" and Jmkei is set from
                            // strTypeMode. Modes tr and bu give 1人. Mode tk maps the caption of
                            // TBjmtype to a short form. Any other mode or caption leaves Jmkei as
                            // it was loaded.
                            Unkai.Text = "1";
                            switch (strTypeMode)
                            {
                                case "tr": Jmkei.Text = "1人"; break;
                                case "bu": Jmkei.Text = "1人"; break;
                                case "tk":
                                    if (TBjmtype.Content.ToString() == "日勤勤務")
                                    {
                                        Jmkei.Text = "日勤";
                                    }
                                    if (TBjmtype.Content.ToString() == "隔日勤務")
                                    {
                                        Jmkei.Text = "隔勤";
                                    }
                                    if (TBjmtype.Content.ToString() == "車庫待ち日勤勤務")
                                    {
                                        Jmkei.Text = "車庫待ち日勤";
                                    }
                                    if (TBjmtype.Content.ToString() == "車庫待ち隔日勤務")
                                    {
                                        Jmkei.Text = "車庫待ち隔勤";
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// ADDボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnUpGAdd_Click(object sender, RoutedEventArgs e)
        {
            // The checks run in order and stop at the first failure. A row must be selected (Hi
            // non-empty). For a blank, working or holiday attendance type, both start and end
            // times must be present. A 休暇 row cannot take entries.
            if (Hi.Text == null && Unkai.Text == null)
            {
                MessageBox.Show("運行明細の行を選択して下さい(m013)", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (Hi.Text == null || Hi.Text == "")
            {
                MessageBox.Show("運行明細の行を選択して下さい(m0205)", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (SKinmu.Text == "所定労働" || SKinmu.Text == "" || SKinmu.Text == "所定休日" || SKinmu.Text == "法定休日")
            {
                if (Sthhmm.Text == null || Sthhmm.Text == "")
                {
                    MessageBox.Show("開始時間を入力して下さい(m0203)", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (Edhhmm.Text == null || Edhhmm.Text == "")
                {
                    MessageBox.Show("終了時間を入力して下さい(m0204)", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            if (SKinmu.Text == "休暇")
            {
                MessageBox.Show("休暇で明細入力はできません", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // SetTime must run before the driving check and the write. It fills Sthi and Edhi,
            // which GetDayMax reads, and it fills 時間, 開始分 and 終了分, which DTK_UpdateSet copies.
            SetTime();
            if (Syubet.Text == "運転")
            {
                // A 運転 row is rejected before anything is written when lib.GetDayMax returns 1 for
                // its start and end dates with argument 3.
                if (lib.GetDayMax(Sthi.Text, Edhi.Text, 3) == 1)
                {
                    MessageBox.Show("実現不可能な運転時間が入力されています(m206)", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            {
                // The write happens first, then the single-operation check and AddData1 on the
                // updated table, and only then does the grid redraw. Unlike the Update button,
                // this path does not clear dtberror, insert gap rows or run the continuous-driving
                // checks.
                DTK_UpdateSet();

                if (Hi.Text != null && Unkai.Text != null)
                {
                    // DateTime.Parse is outside any try here, so an unparseable Hi throws out of
                    // the click handler.
                    DateTime dtwk = DateTime.Parse(Hi.Text);
                    DTK_Chk1unkou(dtwk, Unkai.Text);
                    AddData1();
                    DGkinmu.Items.Refresh();
                }
            }
        }

        /// <summary>
        /// ODO改変時
        /// </summary>
        private void ODO_CNG()
        {
            // An empty start or end odometer clears the distance. If both are "0", or either holds
            // characters other than digits, '.' and ':', Rkm is left exactly as it was.
            if (ODOst.Text == "")
            {
                Rkm.Text = "";
                return;
            }
            if (ODOed.Text == "")
            {
                Rkm.Text = "";
                return;
            }
            if (ODOst.Text == "0" && ODOed.Text == "0")
            {
                return;
            }
            if (!System.Text.RegularExpressions.Regex.IsMatch(ODOst.Text, "^[.:0-9]*$"))
            {
                return;
            }
            if (!System.Text.RegularExpressions.Regex.IsMatch(ODOed.Text, "^[.:0-9]*$"))
            {
                return;
            }
            // The distance is end minus start, clamped at zero. For example, start 12000 and end
            // 12150 give 150, and start 12150 and end 12000 give 0. int.Parse accepts only whole
            // integers, so a value containing '.' or ':' throws here. When ODO_CNG is called from
            // SetTime, that exception lands in SetTime's handler.
            int distst = int.Parse(ODOst.Text);
            int disted = int.Parse(ODOed.Text) - distst;
            if (disted < 0)
            {
                disted = 0;
            }
            Rkm.Text = disted.ToString();
        }

        /// <summary>
        /// 時間計算
        /// </summary>
        private void SetTime()
        {
            int intSthhmmUnix = 0;
            int intEdhhmmUnix = 0;
            int intHi = 0;

            try
            {
                // The message label is reset on every recalculation, and each check below appends
                // its own line to it.
                LblMsg.Content = "";
                // Both clocks are normalised before anything else so that the emptiness tests and
                // lib.CalcTPosM see the same form that is stored.
                Sthhmm.Text = lib.SetHHMM(Sthhmm.Text);
                Edhhmm.Text = lib.SetHHMM(Edhhmm.Text);
                // If the date or either clock is missing, the method stops early: the duration is
                // cleared, but Stmm, Edmm and the dates keep their previous values.
                if (Hi.Text == null || Hi.Text == "")
                {
                    Hi.Text = "";
                    return;
                }
                if (Sthhmm.Text == null || Sthhmm.Text == "")
                {
                    kshhmm.Text = "";
                    return;
                }
                if (Edhhmm.Text == null || Edhhmm.Text == "")
                {
                    kshhmm.Text = "";
                    return;
                }
                DateTime dt0hi = DateTime.Parse(Hi.Text);
                // 出庫 and 帰庫 are single points in time. Their end clock is forced to the start
                // clock, and their duration is overwritten with 00:00 further down.
                if (Syubet.Text == "出庫" || Syubet.Text == "帰庫")
                {
                    Edhhmm.Text = Sthhmm.Text;
                }

                DateTime dt2hi;
                // An empty start date defaults to the base day Hi. The dt2hi set here is only a
                // placeholder, because the end-date branch reparses Sthi.
                if (Sthi.Text == null || Sthi.Text == "")
                {
                    Sthi.Text = Hi.Text;
                    dt2hi = DateTime.Parse(Sthi.Text);
                }
                // An empty end date is derived from the start date. If the start clock is later
                // than the end clock, the entry crosses midnight and ends the next day. For
                // example, 22:00 to 05:00 gives an end date one day after the start date.
                if (Edhi.Text == null || Edhi.Text == "")
                {
                    dt2hi = DateTime.Parse(Sthi.Text);
                    if (lib.CalcTPosM(Sthhmm.Text) > lib.CalcTPosM(Edhhmm.Text))
                    {
                        dt2hi = dt2hi.AddDays(1);
                    }
                    Edhi.Text = dt2hi.ToString("yyyy/MM/dd");
                }

                DateTime dtsthi1 = DateTime.Parse(Sthi.Text);
                DateTime dtedhi1 = DateTime.Parse(Edhi.Text);

                // Both ends become offsets from midnight of Hi: each whole day between Hi and the
                // entry's date adds 1440 to the clock value from lib.CalcTPosM. For example, start
                // 22:00 on Hi gives 1320, and end 05:00 on the next day gives 300 + 1440 = 1740.
                // The duration is then 1740 − 1320 = 420 minutes.
                intHi = (dtsthi1 - dt0hi).Days;
                intSthhmmUnix = (lib.CalcTPosM(Sthhmm.Text)) + (intHi * 1440);

                intHi = (dtedhi1 - dt0hi).Days;
                intEdhhmmUnix = (lib.CalcTPosM(Edhhmm.Text)) + (intHi * 1440);

                if (Hi.Text == null || Hi.Text == "")
                {
                    kshhmm.Text = "";
                    Stmm.Text = "";
                    Edmm.Text = "";
                    return;
                }
                // The duration is the plain difference of the offsets. If the end comes before the
                // start, the difference is negative, and the check below reports the reversal.
                kshhmm.Text = lib.SetHHMM2(intEdhhmmUnix - intSthhmmUnix);
                if (Syubet.Text == "出庫" || Syubet.Text == "帰庫")
                {
                    kshhmm.Text = "00:00";
                }
                // Stmm and Edmm store the offsets as text. DTK_UpdateSet copies them to 開始分 and
                // 終了分, and DTK_Bun1unkou and DTK_Renzoku sort rows by 開始分.
                Stmm.Text = intSthhmmUnix.ToString();
                Edmm.Text = intEdhhmmUnix.ToString();
                // The odometer distance is recomputed on every time recalculation, so Rkm is
                // refreshed whenever the Add or Update buttons run.
                ODO_CNG();
                // チェック開始
                if (intSthhmmUnix > intEdhhmmUnix)
                {
                    LblMsg.Content = LblMsg.Content?.ToString() + "始業時刻と終業時刻が逆転しています\r\n";
                }
                int intTime = lib.CalcTPosM(kshhmm.Text);
                // A split rest (分休) must last at least 180 minutes, or 240 in bu mode. A positive
                // but shorter duration adds a message and, once the dialog returns OK, changes the
                // type to その他. For example, a 150-minute 分休 in tr mode shows the ３-hour message. A
                // zero duration is not checked.
                if (Syubet.Text == "分休")
                {
                    int intBunkyuH = 180;
                    string strBunkyuN = "３";                       
                    if(strTypeMode == "bu")
                    {
                        intBunkyuH = 240;
                        strBunkyuN = "４";
                    }
                    if (intTime < intBunkyuH && intTime > 0)
                    {
                        LblMsg.Content = LblMsg.Content?.ToString() + "分休は" + strBunkyuN.ToString() + "時間以上必要です\r\n";
                        if (MessageBox.Show("分割休息の要件を満たさない為、その他に変更します(m014)",
                            "分休は" + strBunkyuN.ToString() + "時間以上必要です", MessageBoxButton.OK, MessageBoxImage.Question) == MessageBoxResult.OK)
                        {
                            Syubet.Text = "その他";
                        }
                    }
                }
                // チェック終了

            }
            catch (Exception er)
            {
                // Any exception, such as DateTime.Parse on a malformed date, is shown with code
                // m015. Fields assigned before the failure keep their new values.
                MessageBox.Show(er.Message, "予期しない障害　(m015)", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 運行明細Update取り込み時
        /// </summary>
        private void DTK_UpdateSet()
        {
            // The target row is found by 勤務No, so without one there is nothing to update.
            if (Kno.Text == null || Kno.Text == "")
            {
                return;
            }
            // Empty dates become "0". This makes the date tests in the nested block below always
            // pass, and if the write goes ahead, "0" is what gets stored in 開始日 and 終了日.
            if (Sthi.Text == null || Sthi.Text == "")
            {
                Sthi.Text = "0";
            }
            if (Edhi.Text == null || Edhi.Text == "")
            {
                Edhi.Text = "0";
            }

            // イレギュラーの場合
            if (SKinmu.Text == "休暇")
            {
                Syubet.Text = "";
            }
            // For any non-empty 種別 other than 終業, an empty duration ends the method without
            // writing anything. Since both dates were made non-empty above, only the duration
            // decides this.
            if (Syubet.Text != "終業")
            {
                if (Syubet.Text != "")
                {
                    if (Syubet.Text != null)
                    {
                        if (Sthi.Text != "")
                        {
                            if (Edhi.Text != "")
                            {
                                if (kshhmm.Text == "")
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            System.Data.DataRow[] dworow;

            // 日付に変換して、1日計算に反映
            try
            {
                DateTime dtwk = DateTime.Parse(Hi.Text);
                // Every non-empty 種別 other than 始業 needs an existing 始業 row for the same date and
                // 運行. Otherwise m017 is shown and nothing is written.
                if (Syubet.Text != "始業")
                {
                    if (Syubet.Text != "")
                    {
                        if (Syubet.Text != null)
                        {
                            int kensu = 0;
                            foreach (DataRow dr1 in dtk.Select("日付 = '" + dtwk.ToString("yyyy/MM/dd") + "' and 運行 = '" + Unkai.Text + "'"))
                            {
                                if (dr1["種別"].ToString() == "始業")
                                {
                                    kensu++;
                                }
                            }
                            if (kensu == 0)
                            {
                                MessageBox.Show("始業・終業の入力がありません(m017)", "先に入力して下さい", MessageBoxButton.OK, MessageBoxImage.Error);
                                return;
                            }
                        }
                    }
                }

                // Rows are matched on 勤務No, and the break at the end of the loop means only the
                // first match is updated. If nothing matches, no row changes, but GRF_Load still
                // runs.
                dworow = dtk.Select("勤務No = '" + Kno.Text + "'");
                for (int dtint = 0; dtint < dworow.Length; dtint++)
                {
                    DataRow dr2 = dworow[dtint];
                    dr2["日付"] = dtwk.ToString("yyyy/MM/dd");
                    dr2["出勤形態"] = SKinmu.Text;
                    dr2["乗務形態"] = Jmkei.Text;
                    dr2["運行"] = Unkai.Text;
                    // A 始業 without a start time is stored with an empty 種別, so its sort key below
                    // becomes 5 rather than 1.
                    if (Syubet.Text == "始業")
                    {
                        if (Sthhmm.Text == "")
                        {
                            Syubet.Text = "";
                        }
                    }
                    dr2["種別"] = Syubet.Text;
                    dr2["開始時刻"] = Sthhmm.Text;
                    dr2["終了時刻"] = Edhhmm.Text;
                    dr2["時間"] = kshhmm.Text;
                    dr2["勤務No"] = Kno.Text;
                    dr2["開始日"] = Sthi.Text;
                    dr2["終了日"] = Edhi.Text;
                    dr2["開始分"] = Stmm.Text;
                    dr2["終了分"] = Edmm.Text;
                    dr2["ODO開始"] = ODOst.Text;
                    dr2["ODO終了"] = ODOed.Text;
                    dr2["走行距離"] = Rkm.Text;
                    dr2["事由"] = Jiyuu.Text;
                    dr2["宿泊"] = Syukuhaku.Text;
                    dr2["宿泊場所"] = SBasyo.Text;
                    dr2["やむを得ず理由"] = Yamuriyu.Text;
                    dr2["予期し得ない理由"] = Yokiriyu.Text;
                    dr2["除外時間"] = SStartyoki.Text;
                    dr2["週開始"] = SStart.Text;

                    dr2["出発日"] = Shakuhist.Text;
                    dr2["帰着日"] = Shakuhied.Text;

                    // 並び is the sort key: 1 for 始業, 4 for 出庫 and 帰庫, 5 for everything else.
                    // DTK_Bun1unkou sorts by date, then 開始分, then 並び, so at the same start minute
                    // 始業 comes first and ordinary entries come after 出庫 or 帰庫.
                    if (Syubet.Text == "始業")
                    {
                        dr2["並び"] = "1";
                    }
                    else
                    {
                        dr2["並び"] = "5";
                    }
                    // 出庫、帰庫
                    if (Syubet.Text == "出庫")
                    {
                        dr2["並び"] = "4";
                    }
                    if (Syubet.Text == "帰庫")
                    {
                        dr2["並び"] = "4";
                    }

                    // 通算開始 and 通算終了 are absolute timestamps from lib.GetUnixTime of each date and
                    // clock. An empty clock stores an empty string, which the night-time
                    // calculations below test for.
                    if (Sthhmm.Text == "")
                    {
                        dr2["通算開始"] = "";
                    }
                    else
                    {
                        dr2["通算開始"] = lib.GetUnixTime(Sthi.Text, Sthhmm.Text).ToString();
                    }
                    if (Edhhmm.Text == "")
                    {
                        dr2["通算終了"] = "";
                    }
                    else
                    {
                        dr2["通算終了"] = lib.GetUnixTime(Edhi.Text, Edhhmm.Text).ToString();
                    }

                    // 通常の再計算
                    int intwk = 0;
                    int intwk2 = 0;

                    // 休憩欄対応
                    if (Syubet.Text == "休憩" && dr2["通算開始"] != "" && dr2["通算終了"] != "")
                    {
                        dr2["休憩夜間"] = lib.GetSinya_UnixTime(int.Parse(dr2["通算開始"].ToString()), int.Parse(dr2["通算終了"].ToString()));
                        if (dr2["休憩夜間"] != "" && dr2["休憩夜間"] != "00:00")
                        {
                            int intKsTime = lib.CalcTPosM(kshhmm.Text);
                            intwk = lib.CalcTPosM(dr2["休憩夜間"].ToString());
                            intwk2 = intKsTime - intwk;
                            dr2["休憩通常"] = lib.SetHHMM2(intwk2);
                        }
                    }

                    // 日中時間 is the row's duration minus 深夜時間. For example, 420 minutes with 300
                    // night minutes gives 120. When either timestamp is empty, 深夜時間 is not
                    // recomputed, and its existing value is subtracted instead.
                    if (dr2["通算開始"] != "" && dr2["通算終了"] != "")
                    {
                        dr2["深夜時間"] = lib.GetSinya_UnixTime(int.Parse(dr2["通算開始"].ToString()), int.Parse(dr2["通算終了"].ToString()));
                    }
                    int ptime = lib.CalcTPosM(dr2["時間"].ToString());
                    intwk = lib.CalcTPosM(dr2["深夜時間"].ToString());
                    intwk2 = ptime - intwk;
                    dr2["日中時間"] = lib.SetHHMM2(intwk2);
                    // Only 法定休日 rows get 法定休日時間 set to the duration. Other types leave the column
                    // as it was.
                    if (SKinmu.Text == "法定休日")
                    {
                        dr2["法定休日時間"] = kshhmm.Text;
                    }
                    // The selected value is stored, and the three derived おおむね２ columns are
                    // cleared on every write.
                    dr2["おおむね２"] = CBoomune.Text;
                    dr2["連運おおむね２"] = "";
                    dr2["判定おおむね２"] = "";
                    dr2["休積おおむね２"] = "";

                    break;
                }
                // GRF_Load is called outside the loop with the whole table and the day's date, so
                // it runs even when no row matched 勤務No.
                GRF_Load(dtk, Hi.Text);
            }
            catch (Exception er1)
            {
                // An exception partway through the loop leaves the row partly written, with the
                // columns before the failing one already updated.
                MessageBox.Show(er1.Message, "予期しない障害　(m018)", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //更新からButtonRunを押す時は、連続運転などのチェックで追加したエラーを消さない
        bool blnKeepErr = false;

        /// <summary>
        /// Updateボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnUpdate_Click(object sender, RoutedEventArgs e)
        {
            // The selection checks are the same as for Add. Here, though, start and end times are
            // required only for 所定労働, and 休暇 is not blocked.
            if (Hi.Text == null && Unkai.Text == null)
            {
                MessageBox.Show("運行明細の行を選択して下さい(m019)", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (Hi.Text == null || Hi.Text == "")
            {
                MessageBox.Show("運行明細の行を選択して下さい(m020)", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The same impossible-driving-time check as Add runs before any state changes,
            // including the dtberror clear.
            if (Syubet.Text == "運転")
            {
                if (lib.GetDayMax(Sthi.Text, Edhi.Text, 3) == 1)
                {
                    MessageBox.Show("実現不可能な運転時間が入力されています(m206)", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            // A UI Automation peer for ButtonRun is prepared up front. Calling Invoke on it at the
            // end raises ButtonRun's Click just as a user press would. A null ButtonRun throws
            // here, before anything is cleared or written.
            var peer = new System.Windows.Automation.Peers.ButtonAutomationPeer(ButtonRun ??
                throw new ArgumentNullException("ButtonRun"));
            var provider = (System.Windows.Automation.Provider.IInvokeProvider)peer;

            // The error table is emptied before the checks, so after this click it holds only the
            // rows that DTK_Renzoku and the other checks add now.
            dtberror.Clear();  // クリアー

            // SetTime runs first because it normalises Sthhmm and Edhhmm, and the required-time
            // test must see the normalised values.
            SetTime();
            // 所定労働なら開始終了時間が入力必須（表に書き込む前に確かめる）
            if (SKinmu.Text == "所定労働")
            {
                if (Sthhmm.Text == null || Sthhmm.Text == "")
                {
                    MessageBox.Show("開始時間を入力して下さい(m0201)", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (Edhhmm.Text == null || Edhhmm.Text == "")
                {
                    MessageBox.Show("終了時間を入力して下さい(m0202)", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            DTK_UpdateSet();

            // 出退勤データの作成です。
            if (SKinmu.Text == "所定労働" || SKinmu.Text == "" || SKinmu.Text == "所定休日" || SKinmu.Text == "法定休日")
            {
                // The checks run in a fixed order after the write. First the single-operation
                // check, then gap filling, then the unforeseeable-event check. After that, tr mode
                // runs DTK_Renzoku, and every other mode runs DTK_Renzoku_bu plus DTK_oomune.
                // DTK_6HCHK runs in all modes.
                if (Hi.Text != null && Unkai.Text != null)
                {
                    DateTime dtwk = DateTime.Parse(Hi.Text);
                    DTK_Chk1unkou(dtwk, Unkai.Text);
                    DTK_Bun1unkou(dtwk, Unkai.Text);
                    DTK_Yokishinai(dtwk, Unkai.Text);
                    // ここで運行通常チェック
                    if (strTypeMode == "tr")
                    {
                        DTK_Renzoku(dtwk, Unkai.Text);
                    }
                    else
                    {
                        DTK_Renzoku_bu(dtwk, Unkai.Text);
                        DTK_oomune(dtwk, Unkai.Text);
                    }
                    DTK_6HCHK(dtwk, Unkai.Text);
                }
            }
            // The flag is set before Invoke, so the ButtonRun click raised here already sees it
            // set.
            blnKeepErr = true;
            provider.Invoke();
        }

        /// <summary>
        /// 分休チェック
        /// </summary>
        /// <param name="dtwk"></param>
        /// <param name="stbUnkai"></param>
        private void DTK_Bun1unkou(DateTime dtwk, string stbUnkai)
        {
            int intwk1s = 0;
            int intwk1e = 0;
            int intwk2s = 0;
            int intwk = 0;

            int intblank = 0;
            int cntBlank = 0;
            DateTime dt3Hi = DateTime.Now;
            DateTime dt3Hi2 = DateTime.Now;
            int blankmm = 0;
            int blankesu = 0;

            // Walks one date and 運行 in date, start-minute and sort-key order. It inserts その他 rows
            // to fill gaps between consecutive entries. Select returns an array, so rows added
            // during the walk are never revisited. The 通算 values are timestamps whose difference
            // is divided by 60 to get minutes.
            foreach (DataRow ss1 in dtk.Select("日付 = '" + dtwk.ToString("yyyy/MM/dd") + "' AND 運行 = '" + stbUnkai + "'", "日付,開始分,並び"))
            {
                if (ss1["種別"].ToString() == "始業")
                {
                    // 始業 sets the cursor intwk1s to the shift start and keeps the shift end in
                    // intwk1e. cntBlank marks that a 始業 has been seen.
                    intwk1s = int.Parse(ss1["通算開始"].ToString());
                    intwk1e = int.Parse(ss1["通算終了"].ToString());
                    cntBlank = 1;
                }
                else
                {
                    // An entry without a start timestamp is given the shift end as its start, and
                    // that value is written back into the row itself.
                    if (ss1["通算開始"].ToString() == "")
                    {
                        ss1["通算開始"] = intwk1e;
                    }
                    intwk2s = int.Parse(ss1["通算開始"].ToString());

                    if (ss1["種別"].ToString() == "終業")
                    {
                        // At 終業, if the last entry's end (intblank) is before the shift end, a
                        // filler row covers the span from the cursor to the shift end.
                        if (intblank < intwk1e)
                        {
                            // ここで空白行を挿入
                            var rows = dtk.Select("", "勤務No DESC");
                            for (int ss2 = 0; ss2 < rows.Length; ss2++)
                            {
                                intwk = int.Parse(rows[ss2]["勤務No"].ToString());
                                break;
                            }

                            DataRow dr = dtk.NewRow();
                            intwk++;
                            dr["日付"] = ss1["日付"].ToString();
                            dr["曜日"] = ss1["曜日"].ToString();
                            dr["乗務形態"] = ss1["乗務形態"].ToString();
                            dr["運行"] = ss1["運行"].ToString();
                            dr["種別"] = "その他";
                            // Each filler row takes its clock and date text from
                            // lib.GetYMDHM_UnixTime of the timestamps. Its duration is the
                            // difference divided by 60, so 1800 seconds between the ends becomes
                            // 30 minutes.
                            dt3Hi = lib.GetYMDHM_UnixTime(intwk1s);
                            dr["開始時刻"] = dt3Hi.ToString("HH:mm");
                            dr["開始日"] = dt3Hi.ToString("yyyy/MM/dd");
                            blankmm = intwk1s / 60;
                            dt3Hi2 = lib.GetYMDHM_UnixTime(intwk1e);
                            dr["終了時刻"] = dt3Hi2.ToString("HH:mm");
                            dr["終了日"] = dt3Hi2.ToString("yyyy/MM/dd");
                            blankesu = intwk1e / 60;
                            dr["時間"] = lib.SetHHMM2(blankesu - blankmm);
                            dr["勤務No"] = intwk.ToString("000");
                            dr["管理No"] = "0";
                            dr["開始分"] = lib.GetMmPos_UnixTime(dtwk.ToString("yyyy/MM/dd"), intwk1s);
                            dr["終了分"] = lib.GetMmPos_UnixTime(dtwk.ToString("yyyy/MM/dd"), intwk1e);
                            dr["並び"] = "5";
                            dr["通算開始"] = lib.GetUnixTime(dr["開始日"].ToString(), dr["開始時刻"].ToString());
                            dr["通算終了"] = lib.GetUnixTime(dr["終了日"].ToString(), dr["終了時刻"].ToString());
                            dtk.Rows.Add(dr);
                        }
                    }
                    else
                    {
                        // 出庫 and 帰庫 never create a gap row, but they still move the cursor to
                        // their end below.
                        if (ss1["種別"].ToString() == "出庫" || ss1["種別"].ToString() == "帰庫")
                        {
                        }
                        else
                        {
                            // If the next entry starts after the cursor, the gap between them is
                            // filled. For example, one entry ending at 36000 followed by another
                            // starting at 37800 yields a 30-minute その他 row.
                            if (intwk1s < intwk2s)
                            {
                                // 2月15日追加
                                if (cntBlank == 0) { if (ss1["種別"].ToString() == "フェリー") { continue; } }

                                // ここで空白行を挿入
                                var rows = dtk.Select("", "勤務No DESC");
                                for (int ss2 = 0; ss2 < rows.Length; ss2++)
                                {
                                    intwk = int.Parse(rows[ss2]["勤務No"].ToString());
                                    break;
                                }

                                DataRow dr = dtk.NewRow();
                                intwk++;
                                dr["日付"] = ss1["日付"].ToString();
                                dr["曜日"] = ss1["曜日"].ToString();
                                dr["乗務形態"] = ss1["乗務形態"].ToString();
                                dr["運行"] = ss1["運行"].ToString();
                                dr["種別"] = "その他";
                                dt3Hi = lib.GetYMDHM_UnixTime(intwk1s);
                                dr["開始時刻"] = dt3Hi.ToString("HH:mm");
                                dr["開始日"] = dt3Hi.ToString("yyyy/MM/dd");
                                blankmm = intwk1s / 60;
                                dt3Hi2 = lib.GetYMDHM_UnixTime(intwk2s);
                                dr["終了時刻"] = dt3Hi2.ToString("HH:mm");
                                dr["終了日"] = dt3Hi2.ToString("yyyy/MM/dd");
                                blankesu = intwk2s / 60;
                                dr["時間"] = lib.SetHHMM2(blankesu - blankmm);
                                dr["勤務No"] = intwk.ToString("000");
                                dr["管理No"] = "0";
                                dr["開始分"] = lib.GetMmPos_UnixTime(dtwk.ToString("yyyy/MM/dd"), intwk1s);
                                dr["終了分"] = lib.GetMmPos_UnixTime(dtwk.ToString("yyyy/MM/dd"), intwk2s);
                                dr["並び"] = "5";
                                // 最終チェック
                                if (dr["開始時刻"] == "")
                                {
                                    dr["開始時刻"] = "00:00";
                                }
                                if (dr["終了時刻"] == "")
                                {
                                    dr["終了時刻"] = "00:00";
                                }
                                // ここまで
                                if (dr["開始分"].ToString() == "")
                                {
                                    dr["通算開始"] = null;
                                }
                                else
                                {
                                    dr["通算開始"] = lib.GetUnixTime(dr["開始日"].ToString(), dr["開始時刻"].ToString());
                                }

                                if (dr["終了分"].ToString() == "")
                                {
                                    dr["通算終了"] = null;
                                }
                                else
                                {
                                    dr["通算終了"] = lib.GetUnixTime(dr["終了日"].ToString(), dr["終了時刻"].ToString());
                                }
                                dtk.Rows.Add(dr);
                            }
                        }
                        // The cursor and intblank move to this entry's end. An empty end resets
                        // both to 0.
                        if (ss1["通算終了"].ToString() == "")
                        {
                            intwk1s = 0;
                            intblank = 0;
                        }
                        else
                        {
                            intwk1s = int.Parse(ss1["通算終了"].ToString());
                            intblank = int.Parse(ss1["通算終了"].ToString());
                        }
                        // An entry with an empty end date stops the walk, so later rows of the
                        // operation get no gap rows.
                        if (ss1["終了日"].ToString() == "")
                                break;
                        else
                          DateTime.Parse(ss1["終了日"].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// TR専用 連運チェック
        /// </summary>
        /// <param name="dtwk"></param>
        /// <param name="stbUnkai"></param>
        private void DTK_Renzoku(DateTime dtwk, string stbUnkai)
        {
            int rtimew = 0;
            int rtimed = 0;
            int kyuukei = 0;
            int icnt = 0;
            int jcnt = 0;
            int intKyuu = 240;
            int intKyuu1 = 240;
            int intKyuu2 = 270;

            // Rows are walked by date and start minute only, without 並び. rtimew sums consecutive
            // 運転 minutes. jcnt sums break minutes, but only after driving has started (icnt > 0).
            foreach (DataRow dr1 in dtk.Select("日付 = '" + dtwk.ToString("yyyy/MM/dd") + "' AND 運行 = '" + stbUnkai + "'", "日付,開始分"))
            {
                rtimed = lib.CalcTPosM(dr1["時間"].ToString());

                if (dr1["種別"].ToString() == "運転")
                {
                    rtimew = rtimew + rtimed;
                    icnt++;
                }
                else
                {
                    if (dr1["種別"].ToString() == "終業")
                    {
                        // 終業 ends the walk before its own row is written, so the 終業 row and any
                        // rows after it keep their previous 連続運転 and 判定連運 values.
                        return;
                    }
                    if (icnt > 0)
                    {
                        // 通常時
                        if (rtimed == 9)
                        {
                            kyuukei++;
                            if (kyuukei > 2)
                            {
                                rtimed = 0;
                            }
                            jcnt = jcnt + rtimed;
                        }
                        if (rtimed > 9)
                        {
                            jcnt = jcnt + rtimed;
                            kyuukei = 0;
                        }
                        // Once breaks reach 30 minutes, driving time and break time restart from
                        // zero and the limit returns to 240. For example, breaks of 9, 9 and 12
                        // reach 30 and reset the count on the 12-minute row.
                        if (jcnt >= 30)
                        {
                            jcnt = 0;
                            rtimew = 0;
                            intKyuu = intKyuu1;
                            kyuukei = 0;
                        }
                    }
                }
                dr1["連続運転"] = rtimew.ToString();
                dr1["休憩積算"] = jcnt.ToString();
                // strMK is shared state and is reset to the OK mark on every row. Driving above
                // the limit marks NG. For example, 150 + 100 minutes of driving separated by a
                // 9-minute break gives 250 > 240.
                strMK = strOK;
                if (rtimew > intKyuu)
                {
                    strMK = strNG;
                    if (dr1["事由"].ToString().Equals(strYamu))
                    {
                        // やむを得ず理由は範囲外許容 270分
                        // The raised limit stays in force for later rows until a 30-minute break
                        // resets it.
                        intKyuu = intKyuu2;
                        // Within the raised 270-minute limit, the mark becomes the triangle
                        // symbol. On a 運転 row it is replaced by field 15 of config 22, and a
                        // report row built from that config is added to dtberror.
                        if (rtimew <= intKyuu)
                        {
                            strMK = strSANKAKU;
                            if (dr1["種別"].ToString() == "運転")
                            {
                                // 連続運転違反報告書作成
                                string[] s = lib.LookupConfig(22);    // 情報取得
                                strMK = s[15];

                                DataRow dr = dtberror.NewRow();
                                dr["configno"] = s[0];
                                dr["発生日"] = dr1["日付"].ToString();
                                dr["発生時刻"] = dr1["開始時刻"].ToString();
                                dr["違反種別"] = s[1];
                                dr["jyoumu"] = dr1["乗務形態"].ToString();
                                dr["種別"] = s[3];
                                dr["違反内容"] = s[5];
                                dr["違反"] = s[6];
                                dr["努力義務"] = s[7];
                                dr["連続運転例外"] = "";
                                dr["予期し得ない事象"] = "";
                                dr["予期し得ない事象事由"] = "";
                                dr["項目1"] = s[1];
                                dr["項目2"] = s[2];
                                dr["symbol"] = strSANKAKU;
                                dr["エラー区分"] = "M";
                                dtberror.Rows.Add(dr);
                                // Marks the row as having used the やむを得ず allowance. This is set
                                // only when a report row was added for a 運転 row.
                                dr1["やむ連運数"] = 1;
                            }
                        }
                    }
                }
                // Every row reached before 終業 gets its mark: OK, NG, the triangle, or the config
                // text set for a reported 運転 row.
                dr1["判定連運"] = strMK;
            }
            return;
        }
    }
}
