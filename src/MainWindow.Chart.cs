/*
 * Draws a four-day timeline of duty records on the CVone canvas and handles the main window's
 * other buttons and fields. GRF_Load clears the canvas and draws headers for the day before, the
 * chosen day and the two days after it. It then passes each matching row of the given table to
 * GRF_Unkou, which cuts the span into up to three per-day pieces and hands them to a drawing
 * routine chosen by the row's 種別. The previous/next-day buttons redraw from the shared table dtk,
 * which the week-start buttons also mark and clear and which the CSV import dialog receives. The
 * remaining handlers open dialogs (judgement, CSV import, settings, manual), move the survey
 * period using the starting day in TBkisanbi, and clear or normalise input fields.
 */
using System;
using System.IO;
using System.Data;
using System.Windows;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows.Controls;
using ADOMS;
using DRABERIX;

namespace Adoms;
public partial class MainWindow : Window
{
    /// <summary>
    /// DTIn rows need 日付 as text, 通算開始 and 通算終了 as integer text, and 種別. strYMD is the target day,
    /// which is drawn in the second panel.
    /// </summary>
    void GRF_Load(DataTable DTIn, String strYMD)
    {
        // intTsusanSt/Ed hold a row's totals after lib.GetMm_UnixTime. intday1, intday, intday2
        // and intday3 hold the same conversion of midnight for each shown day, so subtracting the
        // two gives minutes into that day.
        int intTsusanSt;
        int intTsusanEd;
        int intday;
        int intday2;
        int intday3;

        string strd1 = "";
        string strd2 = "";
        string strd3 = "";

        String strHi1;
        String strHi2;
        String strHi3;

        int intday1;

        intday1 = 0;

        // The neighbouring dates are one day earlier, one day later and two days later than
        // strYMD. DateTime.Parse throws if strYMD is not a date.
        strHi1 = DateTime.Parse(strYMD).AddDays(-1).ToString();
        strHi2 = DateTime.Parse(strYMD).AddDays(1).ToString();
        strHi3 = DateTime.Parse(strYMD).AddDays(2).ToString();

        // 対象日の日付、月のデータ
        strd1 = DateTime.Parse(strHi1).ToString("yyyy/MM/dd");
        // These dates are reformatted as yyyy/MM/dd because the 日付 column is compared as text in
        // the Select filters below.
        strd2 = DateTime.Parse(strHi2).ToString("yyyy/MM/dd");
        strd3 = DateTime.Parse(strHi3).ToString("yyyy/MM/dd");

        // Midnight of each shown day becomes the offset that GRF_Unkou subtracts. A row is
        // measured against the day it is listed under, not against its own timestamp.
        intday1 = lib.GetMm_UnixTime(lib.GetUnixTime(strd1, "00:00"));
        intday = lib.GetMm_UnixTime(lib.GetUnixTime(strYMD, "00:00"));
        intday2 = lib.GetMm_UnixTime(lib.GetUnixTime(strd2, "00:00"));
        intday3 = lib.GetMm_UnixTime(lib.GetUnixTime(strd3, "00:00"));
        // 表の削除

        CVone.Children.Clear();

        // 枠の左縦線
        LineHead(50);
        // The four panels start 150 apart (50, 200, 350, 500). The same 150 step is the intStPos
        // passed to GRF_Unkou for each day (0, 150, 300, 450).
        LineHead(200);
        LineHead(350);
        LineHead(500);

        // 日付表示
        RowHead(15, "前日  " + DateTime.Parse(strHi1).ToString("MM/dd"), 14);
        RowHead(165, "当日  " + DateTime.Parse(strYMD).ToString("MM/dd"), 14);
        RowHead(315, "翌日  " + DateTime.Parse(strHi2).ToString("MM/dd"), 14);
        RowHead(465, "翌々日 " + DateTime.Parse(strHi3).ToString("MM/dd"), 14);

        // 種別表示
        RowHead(60, "拘束", 9);
        // In each panel the type labels sit at 60/90/110/120 from the panel base. That is 10
        // before the 70/100/120/130 where GRF_Unkou draws 始業, 運転, 休憩 and all other rows.
        RowHead(90, "運転", 9);
        RowHead(110, "休憩", 9);
        RowHead(120, "他", 9);

        RowHead(210, "拘束", 9);
        RowHead(240, "運転", 9);
        RowHead(260, "休憩", 9);
        RowHead(270, "他", 9);

        RowHead(360, "拘束", 9);
        RowHead(390, "運転", 9);
        RowHead(410, "休憩", 9);
        RowHead(420, "他", 9);

        RowHead(510, "拘束", 9);
        RowHead(540, "運転", 9);
        RowHead(560, "休憩", 9);
        RowHead(570, "他", 9);

        //　前日の描画
        foreach (DataRow dR in DTIn.Select("日付 = '" + strd1 + "'", "日付,開始分"))
        {
            // The day's rows are sorted by 開始分. A row missing either total is skipped, while a
            // non-numeric total makes int.Parse throw.
            if (dR["通算開始"].ToString() == "" || dR["通算終了"].ToString() == "") continue;
            intTsusanSt = lib.GetMm_UnixTime(int.Parse(dR["通算開始"].ToString()));
            intTsusanEd = lib.GetMm_UnixTime(int.Parse(dR["通算終了"].ToString()));
            // A total that converts to 0 at either end also skips the row.
            if (intTsusanSt != 0 && intTsusanEd != 0)
            {
                GRF_Unkou(intTsusanSt, intTsusanEd, dR["種別"].ToString(), intday1, 0);
            }
        }

        //　当日の描画
        foreach (DataRow dR in DTIn.Select("日付 = '" + strYMD + "'", "日付,開始分"))
        {
            // The target day is matched with strYMD exactly as passed, so callers must supply it
            // in the same yyyy/MM/dd text used in the 日付 column. The previous/next buttons do
            // this.
            if (dR["通算開始"].ToString() == "" || dR["通算終了"].ToString() == "") continue;
            intTsusanSt = lib.GetMm_UnixTime(int.Parse(dR["通算開始"].ToString()));
            intTsusanEd = lib.GetMm_UnixTime(int.Parse(dR["通算終了"].ToString()));
            if (intTsusanSt != 0 && intTsusanEd != 0)
            {
                GRF_Unkou(intTsusanSt, intTsusanEd, dR["種別"].ToString(), intday, 150);
            }
        }

        //　翌日の描画
        foreach (DataRow dR in DTIn.Select("日付 = '" + strd2 + "'", "日付,開始分"))
        {
            if (dR["通算開始"].ToString() == "" || dR["通算終了"].ToString() == "") continue;
            intTsusanSt = lib.GetMm_UnixTime(int.Parse(dR["通算開始"].ToString()));
            intTsusanEd = lib.GetMm_UnixTime(int.Parse(dR["通算終了"].ToString()));
            if (intTsusanSt != 0 && intTsusanEd != 0)
            {
                GRF_Unkou(intTsusanSt, intTsusanEd, dR["種別"].ToString(), intday2, 300);
            }
        }

        //　翌々日の描画
        foreach (DataRow dR in DTIn.Select("日付 = '" + strd3 + "'", "日付,開始分"))
        {
            if (dR["通算開始"].ToString() == "" || dR["通算終了"].ToString() == "") continue;
            intTsusanSt = lib.GetMm_UnixTime(int.Parse(dR["通算開始"].ToString()));
            intTsusanEd = lib.GetMm_UnixTime(int.Parse(dR["通算終了"].ToString()));
            if (intTsusanSt != 0 && intTsusanEd != 0)
            {
                // A row on the last shown day that runs past midnight still yields second and
                // third pieces, drawn at 670 and 820 for 始業. Both lie past the last panel, which
                // starts at 500.
                GRF_Unkou(intTsusanSt, intTsusanEd, dR["種別"].ToString(), intday3, 450);
            }
        }
    }

    //	指定した時間を種別ごとに描画する
    private void GRF_Unkou(int intSt, int intEd, string strSyu, int intDay, int intStPos)
    {
        // The span is cut into three pieces. D1 is the day of intDay, D2 the next day and D3 the
        // day after, each as start/end minutes within its day (0 to 1440). A piece left at 0–0 is
        // still passed to the drawing routine.
        int intStWk;
        int intEdWk;
        int intStD1;
        int intEdD1;
        int intStD2;
        int intEdD2;
        int intStD3;
        int intEdD3;
        int colNo;

        intStD1 = 0;
        intStD2 = 0;
        intStD3 = 0;
        intEdD1 = 0;
        intEdD2 = 0;
        intEdD3 = 0;

        if (intSt.ToString() == "")
        {
            intStWk = 0;
        }
        else
        {
            intStWk = intSt;
        }
        if (intEd.ToString() == "")
        {
            intEdWk = 0;
        }
        else
        {
            intEdWk = intEd;
        }
        // If both ends are 0, nothing is drawn.
        if (intStWk == 0 && intEdWk == 0) return;

        // 開始の位置で配列をわける  
        intStWk = intStWk - intDay;
        intEdWk = intEdWk - intDay;

        // Start on the first day. Example: start 1380, end 1530 gives D1 1380–1440, D2 0–90 and D3
        // 0–0. An end at or beyond 4320 fills all three pieces to 1440.
        if (intStWk < 1 * 60 * 24)
        {
            intStD1 = intStWk;
            intStD2 = 0;
            intStD3 = 0;
            // 終了時間 0-0 とわける
            if (intEdWk < 1 * 60 * 24)
            {
                intEdD1 = intEdWk;
                intEdD2 = 0;
                intEdD3 = 0;
            }
            else if (intEdWk < 2 * 60 * 24)
            {
                intEdD1 = 1 * 60 * 24;
                intEdD2 = intEdWk - (1 * 60 * 24);
                intEdD3 = 0;
            }
            else if (intEdWk < 3 * 60 * 24)
            {
                intEdD1 = 1 * 60 * 24;
                intEdD2 = 1 * 60 * 24;
                intEdD3 = intEdWk - (2 * 60 * 24);
            }
            else
            {
                intEdD1 = 1 * 60 * 24;
                intEdD2 = 1 * 60 * 24;
                intEdD3 = 1 * 60 * 24;
            }

        }
        else if (intStWk < 2 * 60 * 24)
        {
            // Start on the second day, so D1 stays 0–0. An end before 1440 leaves every piece 0–0.
            // An end on day three fills D2 to 1440 and gives D3 0 to end−2880. Example: start
            // 1500, end 3000 gives D2 60–1440 and D3 0–120.
            intStD1 = 0;
            intStD2 = intStWk - (1 * 60 * 24);
            intStD3 = 0;
            // 終了時間 0-0 とわける
            if (intEdWk < 1 * 60 * 24)
            {
                intEdD1 = 0;
                intEdD2 = 0;
                intEdD3 = 0;
            }
            else if (intEdWk < 2 * 60 * 24)
            {
                intEdD1 = 0;
                intEdD2 = intEdWk - (1 * 60 * 24);
                intEdD3 = 0;
            }
            else if (intEdWk < 3 * 60 * 24)
            {
                intEdD1 = 0;
                intEdD2 = 1 * 60 * 24;
                intEdD3 = intEdWk - (2 * 60 * 24);
            }
            else
            {
                intEdD1 = 0;
                intEdD2 = 1 * 60 * 24;
                intEdD3 = 1 * 60 * 24;
            }
        }
        else if (intStWk < 3 * 60 * 24)
        {
            // Start on the third day: only D3 receives the start (start−2880). It ends at end−2880
            // if the end is on that day, or at 1440 if the end is later.
            intStD1 = 0;
            intStD2 = 0;
            intStD3 = intStWk - (2 * 60 * 24);
            // 終了時間 0-0 とわける
            if (intEdWk < 1 * 60 * 24)
            {
                intEdD1 = 0;
                intEdD2 = 0;
                intEdD3 = 0;
            }
            else if (intEdWk < 2 * 60 * 24)
            {
                intEdD1 = 0;
                intEdD2 = intEdWk - (1 * 60 * 24);
                intEdD3 = 0;
            }
            else if (intEdWk < 3 * 60 * 24)
            {
                intEdD1 = 0;
                intEdD2 = 0;
                intEdD3 = intEdWk - (2 * 60 * 24);
            }
            else
            {
                intEdD1 = 0;
                intEdD2 = 0;
                intEdD3 = 1 * 60 * 24;
            }
        }
        else
        {
            // A start 4320 or more minutes after intDay lies outside all three days, so every
            // piece stays 0–0 whatever the end.
            intStD1 = 0;
            intStD2 = 0;
            intStD3 = 0;
            // 終了時間 0-0 とわける
            if (intEdWk < 1 * 60 * 24)
            {
                intEdD1 = 0;
                intEdD2 = 0;
                intEdD3 = 0;
            }
            else if (intEdWk < 2 * 60 * 24)
            {
                intEdD1 = 0;
                intEdD2 = 0;
                intEdD3 = 0;
            }
            else if (intEdWk < 3 * 60 * 24)
            {
                intEdD1 = 0;
                intEdD2 = 0;
                intEdD3 = 0;
            }
            else
            {
                intEdD1 = 0;
                intEdD2 = 0;
                intEdD3 = 0;
            }
        }

        // The 種別 picks the drawing routine and its base position. 終業 maps to 0, which has no case
        // below, so 終業 rows draw nothing. Any unlisted type falls to LineTimeKy.
        colNo = 0;
        switch (strSyu)
        {
            case "始業":
                colNo = 1;
                break;
            case "終業":
                colNo = 0;
                break;
            case "運転":
                colNo = 2;
                break;
            case "休憩":
                colNo = 3;
                break;
            default:
                colNo = 4;
                break;
        }

        switch (colNo)
        {
            // Each piece is drawn 150 further on than the one before, the same step as between day
            // panels, so a span crossing midnight continues into the next day's panel. Example: a
            // target-day 運転 row (intStPos 150) ending after midnight draws at 250, then 400.
            case 1:
                LineTime(intStD1, intEdD1, 70 + intStPos);
                LineTime(intStD2, intEdD2, 220 + intStPos);
                LineTime(intStD3, intEdD3, 370 + intStPos);
                break;
            case 2:
                LineTimeUn(intStD1, intEdD1, 100 + intStPos);
                LineTimeUn(intStD2, intEdD2, 250 + intStPos);
                LineTimeUn(intStD3, intEdD3, 400 + intStPos);
                break;
            case 3:
                LineTimeKy2(intStD1, intEdD1, 120 + intStPos);
                LineTimeKy2(intStD2, intEdD2, 270 + intStPos);
                LineTimeKy2(intStD3, intEdD3, 420 + intStPos);
                break;
            case 4:
                LineTimeKy(intStD1, intEdD1, 130 + intStPos);
                LineTimeKy(intStD2, intEdD2, 280 + intStPos);
                LineTimeKy(intStD3, intEdD3, 430 + intStPos);
                break;
        }
    }

    /// <summary>
    /// Redraws from dtk with the day before Hi's date as the target day, and does nothing when Hi
    /// is empty. Hi.Text is not changed, so repeated clicks redraw the same four days.
    /// </summary>
    private void ButtonMae_Click(object sender, RoutedEventArgs e)
    {
        string strYMD;

        if (Hi.Text == null || Hi.Text == "")
        {
            return;
        }
        else
        {
            // The shifted date is turned into a string and parsed again, then formatted as
            // yyyy/MM/dd to match GRF_Load's 日付 filter.
            strYMD = DateTime.Parse(Hi.Text.ToString()).AddDays(-1).ToString();
        }
        // 明細のグラフ作成
        GRF_Load(dtk, DateTime.Parse(strYMD).ToString("yyyy/MM/dd"));
    }

    /// <summary>
    /// Like ButtonMae_Click, but the target day is one day after the date in Hi.
    /// </summary>
    private void ButtonAto_Click(object sender, RoutedEventArgs e)
    {
        string strYMD;

        if (Hi.Text == null || Hi.Text == "")
        {
            return;
        }
        else
        {
            strYMD = DateTime.Parse(Hi.Text).AddDays(1).ToString();
        }
        // 明細のグラフ作成
        GRF_Load(dtk, DateTime.Parse(strYMD).ToString("yyyy/MM/dd"));
    }

    private void CmbPercent_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // 選んだ倍率（50%～200%）でグラフを拡大・縮小する
        if (CmbPercent.SelectedItem is string strPercent)
        {
            // For example, "150%" trims to 150 and gives a scale of 1.5 on both axes. int.Parse
            // throws if the rest is not a whole number, and a selected item that is not a string
            // changes nothing.
            CVXY.ScaleX = CVXY.ScaleY = int.Parse(strPercent.TrimEnd('%')) / 100.0;
        }
    }

    // 選択終了
    private void CmbPercent_DropDownClosed(object sender, EventArgs e)
    {

    }

    private void WrapPanel_GotFocus(object sender, RoutedEventArgs e)
    {

    }

    private void Stmm_TextChanged(object sender, TextChangedEventArgs e)
    {

    }

    // 「判定処理」　クラスで判定処理を行う
    private void ButtonHantei_Click(object sender, RoutedEventArgs e)
    {
        // 判定処理及び、基数生成フォーム表示
        Hantei frm = new Hantei(
            dthantei, 
            TBUnm.Text, 
            TBSosikinm.Text, 
            DPstart.Text,
            TBsono.Text,
            dtberror , 
            TBkisanbi.Text,
            TBuid.Text,
            strTypeMode);
        // 集計表の集計値は、最後の更新（BRClick）で求めた値を渡す
        frm.intKs0 = intKs0; frm.intUn4 = intUn4; frm.intUSYUHe = intUSYUHe; frm.strUSYUHeCHK = strUSYUHeCHK; frm.intRenUnYamuKen = intRenUnYamuKen;
        frm.intQs = intQs; frm.intU2He9 = intU2He9; frm.intKnmuAll = intKnmuAll; frm.intYokiKen = intYokiKen;
        frm.intUSYUHeCHKSuu = intUSYUHeCHKSuu; frm.intKnmuBnQ = intKnmuBnQ; frm.strKnmuBnQCHK = strKnmuBnQCHK; frm.inthakuKen = inthakuKen;
        frm.intKakuErr = intKakuErr; frm.intKakuKaminSuu = intKakuKaminSuu; frm.stKakuYakanErr = stKakuYakanErr;
        frm.intKakuKaminKsTm = intKakuKaminKsTm; frm.strKakuKsTmErr = strKakuKsTmErr;
        frm.intKs15 = intKs15; frm.intKsW = intKsW; frm.intQs9 = intQs9; frm.intBkNaka = intBkNaka; frm.intBkGo = intBkGo; frm.intFeQs = intFeQs; frm.intFeGs = intFeGs;
        
        // The totals are assigned after the constructor has run, so Hantei can use them once shown
        // but not inside its constructor. ShowDialog blocks until the dialog closes.
        frm.ShowDialog();
    }

    // csv読込取込処理クラスへ移動
    private void ButtonCsv_Click(object sender, RoutedEventArgs e)
    {
        // csv取込処理画面の呼出
        Csvimp frm = new Csvimp(dtk);
        // Csvimp receives the dtk table object itself, the same one the chart and week-start
        // buttons read.
        frm.ShowDialog();
    }

    // 操作マニュアルを起動
    private void BtnHelp_Click(object sender, RoutedEventArgs e)
    {
        String strdir;
        // The doc folder is resolved against the process's current working directory, which need
        // not be the program's folder.
        strdir = Directory.GetCurrentDirectory();
        strdir = strdir + "\\doc";

        var proc = new Process();
        OpenFileDialog Ofd = new OpenFileDialog();
        Ofd.Filter = "PDFファイル (*.pdf)|*.pdf|エクセルファイル (*.xlsx)|*.xlsx";
        Ofd.InitialDirectory = strdir;

        // Cancelling starts nothing. UseShellExecute lets the operating system open the chosen PDF
        // or xlsx with its associated program.
        if (Ofd.ShowDialog() == true)
        {
            string strPath = "";
            strPath = Ofd.FileName;
            proc.StartInfo.FileName = strPath;
            proc.StartInfo.UseShellExecute = true;
            proc.Start();
        }
    }


    // 設定　設定画面へ遷移
    private void BtnSoshiki_Click(object sender, RoutedEventArgs e)
    {
        // 画面表示　運転者情報取得
        Settei frm = new Settei(strTypeMode);
        // Setting Owner ties the modal settings dialog to this window.
        frm.Owner = this;
        frm.ShowDialog();

        // An empty IsRet means no driver was returned. Otherwise it is the id looked up with
        // lib.LookupUntensya, whose result must have at least 16 entries for the indexes read
        // below.
        if (frm.IsRet != "")
        {
            String[] rtnstr;
            rtnstr = lib.LookupUntensya(frm.IsRet.ToString());
            TBuid.Text = frm.IsRet.ToString();
            TBUnm.Text = rtnstr[0];
            TBSosikinm.Text = rtnstr[5];
            TBsono.Text = rtnstr[1];
            TBknm.Text = rtnstr[3];
            TBjid.Text = rtnstr[4];
            // 起算日の変更
            TBkisanbi.Text = rtnstr[13];
            // 分割計算の表示テキスト変更
            TBjmtype.Content = rtnstr[15];   
        }
    }

    // 調査期間の設定
    private void BUsetone_Click(object sender, RoutedEventArgs e)
    {
        // Without a starting day the end label is blanked and the period is left unchanged.
        if (TBkisanbi.Text == "")
        {
            MessageBox.Show(
            "起算日が未設定です(m026)",
            "設定画面で起算日を入力して下さい",
            MessageBoxButton.OK,
            MessageBoxImage.Warning);
            LBenddt.Content = "";
            return;
        }
        // The start is normalised in two lib steps (GetKisanst from the starting day and the
        // current date, then GetKisanmmst), and the end label comes from GetKisanmmed on the new
        // start. Unlike the month buttons, an empty DPstart is not checked here.
        DPstart.Text = lib.GetKisanmmst(lib.GetKisanst(TBkisanbi.Text, DPstart.Text), DPstart.Text);
        LBenddd.Content = " ～";
        LBenddt.Content = lib.GetKisanmmed(DPstart.Text);
    }

    // 調査期間を前の月にする
    private void BUsetmae_Click(object sender, RoutedEventArgs e)
    {

        if (DPstart.Text == "")
        {
            MessageBox.Show(
            "調査開始日を入力して下さい(m027-1)",
            "警告",
            MessageBoxButton.OK,
            MessageBoxImage.Error);
            return;
        }

        if (TBkisanbi.Text == "")
        {
            MessageBox.Show(
            "起算日が未設定です(m027)",
            "設定画面で起算日を入力して下さい",
            MessageBoxButton.OK,
            MessageBoxImage.Warning);
            return;
        }

        DateTime dtItem;
        dtItem = DateTime.Parse(DPstart.Text);

        // AddMonths keeps the day where it can and clamps it to the last day of a shorter month.
        // The same normalisation as BUsetone then moves the start back onto the period boundary.
        DPstart.Text = dtItem.AddMonths(-1).ToString();
        DPstart.Text = lib.GetKisanmmst(lib.GetKisanst(TBkisanbi.Text, DPstart.Text), DPstart.Text);
        LBenddd.Content = " ～";
        LBenddt.Content = lib.GetKisanmmed(DPstart.Text);
    }

    // 調査期間を後の月にする
    private void BUsetato_Click(object sender, RoutedEventArgs e)
    {
        if (DPstart.Text == "")
        {
            MessageBox.Show(
            "調査開始日を入力して下さい(m027-2)",
            "警告",
            MessageBoxButton.OK,
            MessageBoxImage.Error);
            return;
        }

        if (TBkisanbi.Text == "")
        {
            MessageBox.Show(
            "起算日が未設定です(m028)",
            "設定画面で起算日を入力して下さい",
            MessageBoxButton.OK,
            MessageBoxImage.Warning);
            return;
        }

        DateTime dtItem;
        dtItem = DateTime.Parse(DPstart.Text);

        // Same as BUsetmae_Click but one month forward.
        DPstart.Text = dtItem.AddMonths(1).ToString();
        DPstart.Text = lib.GetKisanmmst(lib.GetKisanst(TBkisanbi.Text, DPstart.Text), DPstart.Text);
        LBenddd.Content = " ～";
        LBenddt.Content = lib.GetKisanmmed(DPstart.Text);
    }

    // 週開始のチェックを入れる
    private void BUwstart_Click(object sender, RoutedEventArgs e)
    {
        DataRow[] foundRows;
        DateTime dtfrdd;
        DateTime dtday = System.DateTime.Now;

        // 調査開始の時間の起算時刻を取得
        if (DPstart.Text == null || DPstart.Text == "")
        {
            return;
        }
        // Rows are compared by weekday against the starting-day-normalised date, not against
        // DPstart itself.
        dtfrdd = DateTime.Parse(lib.GetKisanst(TBkisanbi.Text, DPstart.Text));

        // The empty filter selects every row of dtk, sorted by date and start minute.
        foundRows = dtk.Select("", "日付,開始分");

        foreach (DataRow dR in foundRows)
        {

            dtday = DateTime.Parse(dR["日付"].ToString());

            // Only rows with an empty 種別 or with 始業 are marked. Marks are only added here, never
            // removed, so marks from an earlier weekday stay until BUwclear runs.
            if (dR["種別"].ToString() == "" || dR["種別"].ToString() == null)
            {
                // 曜日が一致かどうかで判定
                if (dtday.DayOfWeek == dtfrdd.DayOfWeek)
                {
                    dR["週開始"] = "週開始";
                }
            }
            else
            {
                switch (dR["種別"].ToString())
                {
                    // 始業の場合はチェック　終業の場合はチェックしない
                    case "始業":
                        break;
                    case "終業":
                        continue;
                    default:
                        continue;
                }

                // 曜日が一致かどうかで判定
                if (dtday.DayOfWeek == dtfrdd.DayOfWeek)
                {
                    dR["週開始"] = "週開始";
                }
            }
        }
    }
    // 週開始のクリアを行う
    private void BUwclear_Click(object sender, RoutedEventArgs e)
    {
        DateTime dtfrdd;
        DateTime dtday = System.DateTime.Now;

        // 調査開始日を取得
        if (DPstart.Text == null || DPstart.Text == "")
        {
            return;
        }
        // Clearing uses the raw DPstart date, whereas BUwstart compares against the normalised
        // date.
        dtfrdd = DateTime.Parse(DPstart.Text);

        foreach (DataRow dR in dtk.Select("", "日付,開始分"))
        {

            dtday = DateTime.Parse(dR["日付"].ToString());

            // The same row types as in BUwstart are affected. Rows dated before DPstart keep their
            // 週開始 mark.
            if (dR["種別"].ToString() == "" || dR["種別"].ToString() == null)
            {
                // 的の日付より小さい日付はクリア対象外
                if (dtday >= dtfrdd)
                {
                    dR["週開始"] = "";
                }
            }
            else
            {
                switch (dR["種別"].ToString())
                {
                    // 始業の場合はチェック　終業の場合はチェックしない
                    case "始業":
                        break;
                    case "終業":
                        continue;
                    default:
                        continue;
                }

                // 的の日付より小さい日付はクリア対象外
                if (dtday >= dtfrdd)
                {
                    dR["週開始"] = "";
                }
            }
        }
    }

    // 指定エリアのクリア
    private void ClearInArea()
    {
        // The message label is always cleared.
        LblMsg.Content = "";

        // Both branches clear the same fields, so the result does not depend on SKinmu apart from
        // the early return.
        if (SKinmu.Text == "休暇")
        {
            Unkai.Text = "";
            Jmkei.Text = "";
            Syubet.Text = "";
            Sthi.Text = "";
            Sthhmm.Text = "";
            Edhi.Text = "";
            Edhhmm.Text = "";
            kshhmm.Text = "";
            Jiyuu.Text = "";
            SStart.Text = "";
            Shakuhist.Text = "";
            ODOst.Text = "";
            Shakuhied.Text = "";
            ODOed.Text = "";
            Rkm.Text = "";
            Syukuhaku.Text = "";
            SBasyo.Text = "";
            Yamuriyu.Text = "";
            SStartyoki.Text = "";
            Yokiriyu.Text = "";
            return;
        }

        Unkai.Text = "";
        Jmkei.Text = "";
        Syubet.Text = "";
        Sthi.Text = "";
        Sthhmm.Text = "";
        Edhi.Text = "";
        Edhhmm.Text = "";
        kshhmm.Text = "";
        Jiyuu.Text = "";
        SStart.Text = "";
        Shakuhist.Text = "";
        ODOst.Text = "";
        Shakuhied.Text = "";
        ODOed.Text = "";
        Rkm.Text = "";
        Syukuhaku.Text = "";
        SBasyo.Text = "";
        Yamuriyu.Text = "";
        SStartyoki.Text = "";
        Yokiriyu.Text = "";

    }

    // 勤務種別による初期化処理
    private void SKinmu_LostFocus(object sender, RoutedEventArgs e)
    {
        // 休暇の場合　指定項目をクリアする
        if (SKinmu.Text == "休暇")
        {
            // A 休暇 entry empties the same fields that ClearInArea clears.
            Unkai.Text = "";
            Jmkei.Text = "";
            Syubet.Text = "";
            Sthi.Text = "";
            Sthhmm.Text = "";
            Edhi.Text = "";
            Edhhmm.Text = "";
            kshhmm.Text = "";
            Jiyuu.Text = "";
            SStart.Text = "";
            Shakuhist.Text = "";
            ODOst.Text = "";
            Shakuhied.Text = "";
            ODOed.Text = "";
            Rkm.Text = "";
            Syukuhaku.Text = "";
            SBasyo.Text = "";
            Yamuriyu.Text = "";
            SStartyoki.Text = "";
            Yokiriyu.Text = "";
            return;
        }
        else
        {
            if (Unkai.Text == "")
            {
                Unkai.Text = "";
            }
            // For non-holiday entries only Jmkei receives a default ("1人") when empty. Other
            // fields keep their values.
            if (Jmkei.Text == "")
            {
                Jmkei.Text = "1人";
            }
        }
    }

    private void btnBunQ_Click(object sender, RoutedEventArgs e)
    {
    }

    private void BtnOneSave_Click(object sender, RoutedEventArgs e)
    {

    }

    private void SStartyoki_LostFocus(object sender, RoutedEventArgs e)
    {
        // Null or empty input becomes ""; any other text is replaced by lib.SetHHMM's result.
        if (SStartyoki.Text == null || SStartyoki.Text == "")
        {
            SStartyoki.Text = "";
        }
        else
        {
            // 入力チェック
            SStartyoki.Text = lib.SetHHMM(SStartyoki.Text, 0, 0);
        }
    }


    private void Jiyuu_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Every selection change reruns SetTime.
        SetTime();
        return;
    }


    // 氏名欄をダブルクリックで、指定情報の全表示を行う
    private void LbNo_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        // 列の幅に関係なく全データを表示
        DGkinmu.Columns[16].Width = 50;
        // Columns 16 through 50 (35 columns) get a fixed width of 50 whatever their current width.
        // The grid must have at least 51 columns or the indexer throws.
        DGkinmu.Columns[17].Width = 50;
        DGkinmu.Columns[18].Width = 50;
        DGkinmu.Columns[19].Width = 50;
        DGkinmu.Columns[20].Width = 50;
        DGkinmu.Columns[21].Width = 50;
        DGkinmu.Columns[22].Width = 50;
        DGkinmu.Columns[23].Width = 50;
        DGkinmu.Columns[24].Width = 50;
        DGkinmu.Columns[25].Width = 50;
        DGkinmu.Columns[26].Width = 50;
        DGkinmu.Columns[27].Width = 50;
        DGkinmu.Columns[28].Width = 50;
        DGkinmu.Columns[29].Width = 50;
        DGkinmu.Columns[30].Width = 50;
        DGkinmu.Columns[31].Width = 50;
        DGkinmu.Columns[32].Width = 50;
        DGkinmu.Columns[33].Width = 50;
        DGkinmu.Columns[34].Width = 50;
        DGkinmu.Columns[35].Width = 50;
        DGkinmu.Columns[36].Width = 50;
        DGkinmu.Columns[37].Width = 50;
        DGkinmu.Columns[38].Width = 50;
        DGkinmu.Columns[39].Width = 50;
        DGkinmu.Columns[40].Width = 50;
        DGkinmu.Columns[41].Width = 50;
        DGkinmu.Columns[42].Width = 50;
        DGkinmu.Columns[43].Width = 50;
        DGkinmu.Columns[44].Width = 50;
        DGkinmu.Columns[45].Width = 50;
        DGkinmu.Columns[46].Width = 50;
        DGkinmu.Columns[47].Width = 50;
        DGkinmu.Columns[48].Width = 50;
        DGkinmu.Columns[49].Width = 50;
        DGkinmu.Columns[50].Width = 50;
    }
}
