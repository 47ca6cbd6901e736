/*
 * Loads, judges and prints drivers' working-hour records for a chosen period in this window.
 * Changing the start date derives year, month and four-week ranges into text boxes through lib.
 * The buttons pass those ranges to HanteiSet, which works on one driver by uid, or to HanteiSetY,
 * which works on a whole site by sono. HanteiSet fills the shared dthantei and dtberror tables
 * from the Vunkoukei and Errorlist queries, filtered by strTypeMode. HanteiSetY fills dthantei,
 * deletes the year's earlier "Y" errors and logs new ones through lib.InsertErrorlist. The print
 * handlers reload the period first and then call the print routines chosen by strTypeMode and the
 * check boxes.
 */
using ClosedXML.Excel;
using Microsoft.Win32;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ADOMS
{

    public partial class Hantei : Window
    {
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Forwards the click to ButtonHyou1_Click, which takes no sender or event arguments.
        /// </summary>
        private void BtnOut1w_Click(object sender, RoutedEventArgs e)
        {
            ButtonHyou1_Click();
        }

        /// <summary>
        /// Uses a file dialog as a folder picker. The placeholder file name and CheckFileExists =
        /// false let the user confirm while only a folder is open, and only the directory part of
        /// the returned path is kept.
        /// </summary>
        private void BtnOutKensaku_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "フォルダを選択してください。";
            dlg.FileName = @"SelectFolder";
            dlg.Filter = "Folder|.";
            dlg.CheckFileExists = false;

            // On cancel TBoutdir keeps its previous text.
            if (dlg.ShowDialog() == true)
            {
                //選択したファイルのフォルダを取得
                TBoutdir.Text = System.IO.Path.GetDirectoryName(dlg.FileName);
            }
        }

        /// <summary>
        /// Every date change in DPstart recomputes the derived ranges.
        /// </summary>
        private void DPstart_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DPstart_CHG();
        }

        /// <summary>
        /// Recomputes the period bounds only when lib.GetKisan returns "0" for the text in
        /// TBkisanbi; otherwise every range box keeps its old value. Order matters because each
        /// step reads boxes set by the steps before it. The year end and month start come from
        /// TByst, the month end from TBmst, and the four-week end from TBw4st.
        /// </summary>
        private void DPstart_CHG()
        {
            if (lib.GetKisan(TBkisanbi.Text) == "0")
            {

                TByst.Text = lib.GetKisanst(TBkisanbi.Text, DPstart.Text);
                TByed.Text = lib.GetKisaned(TByst.Text);
                TBmst.Text = lib.GetKisanmmst(TByst.Text, DPstart.Text);
                TBmed.Text = lib.GetKisanmmed(TBmst.Text);
                // GetKisanw4st returns a pair. Item1 is the four-week start, and Item2 comes from
                // a second identical call and goes to TBw4pos.
                TBw4st.Text = lib.GetKisanw4st(TByst.Text, DPstart.Text).Item1;
                TBw4ed.Text = lib.GetKisanw4ed(TBw4st.Text);
                TBw4pos.Text = lib.GetKisanw4st(TByst.Text, DPstart.Text).Item2;
            }
        }

        /// <summary>
        /// Loads only the four-week range for the driver in TBuid, without printing.
        /// </summary>
        private void btn4w_Click(object sender, RoutedEventArgs e)
        {
            HanteiSet(TBw4st.Text, TBw4ed.Text, TBuid.Text);
        }

        /// <summary>
        /// Output needs a target folder, so the click stops with a warning when TBoutdir is empty,
        /// before any data is loaded.
        /// </summary>
        private void BUprint4w_Click(object sender, RoutedEventArgs e)
        {
            if (TBoutdir.Text == "")
            {
                MessageBox.Show("出力先を指定して下さい(h001)", "入力して下さい", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Reloads dthantei and dtberror for the four-week range before any print routine runs.
            // If the start box is empty, HanteiSet shows its warning and returns, but the print
            // calls below still run.
            HanteiSet(TBw4st.Text, TBw4ed.Text, TBuid.Text);

            string strTypeP = "4w";

            // strTypeMode picks which check boxes and print routines are used; for any other value
            // nothing is printed. In "bu" mode the w-suffixed boxes are read. In "tk" mode this
            // four-week path has no PrintKaizen call and errors go through PrintErrorMG_tk.
            switch (strTypeMode)
            {
                case "tr":
                    if (CHkaizen.IsChecked == true)
                    {
                        PrintKaizen(strTypeP);
                    }
                    if (CHerror.IsChecked == true)
                    {
                        // In every branch PrintError runs before the matching PrintErrorMG variant
                        // when the error box is checked.
                        PrintError();
                        PrintErrorMG();
                    }
                    if (CHroudoujikan.IsChecked == true)
                    {
                        PrintRJhantei();
                    }
                    if (CHrjmeisai.IsChecked == true)
                    {
                        PrintRJmeisai();
                    }
                    break;
                case "bu":
                    if (CHkaizenw.IsChecked == true)
                    {
                        PrintKaizen(strTypeP);
                    }
                    if (CHerrorw.IsChecked == true)
                    {
                        PrintError();
                        PrintErrorMG();
                    }
                    if (CHroudoujikanw.IsChecked == true)
                    {
                        PrintRJhantei();
                    }
                    if (CHrjmeisaiw.IsChecked == true)
                    {
                        PrintRJmeisai();
                    }
                    break;
                case "tk":
                    if (CHerror.IsChecked == true)
                    {
                        PrintError();
                        PrintErrorMG_tk();
                    }
                    if (CHroudoujikan.IsChecked == true)
                    {
                        PrintRJhantei();
                    }
                    if (CHrjmeisai.IsChecked == true)
                    {
                        PrintRJmeisai();
                    }
                    break;
            }
        }
        /// <summary>
        /// Loads the month range for one driver without printing.
        /// </summary>
        private void btn1m_Click(object sender, RoutedEventArgs e)
        {
            HanteiSet(TBmst.Text, TBmed.Text, TBuid.Text);
        }

        /// <summary>
        /// Year judgement passes the site number from TBsono instead of a driver id, so it covers
        /// every driver of the site.
        /// </summary>
        private void btn1y_Click(object sender, RoutedEventArgs e)
        {
            HanteiSetY(TByst.Text, TByed.Text, TBsono.Text);
        }

        /// <summary>
        /// Fills dthantei with one row per Vunkoukei record of driver strUid dated from strSt to
        /// strEd inclusive. It then fills dtberror with that driver's Errorlist entries for the
        /// same dates. Only strSt is checked for empty; strEd is parsed directly and must hold a
        /// date.
        /// </summary>
        private void HanteiSet(string strSt, string strEd, string strUid)
        {
            if (strSt == "")
            {
                MessageBox.Show("調査開始日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Clearing here makes a rerun replace rows instead of appending. On an empty start the
            // method returns before this point, so the grid keeps its old data.
            dthantei.Clear();
            DateTime dtWkStMae = DateTime.Parse(strSt);
            DateTime dtWkStAto = DateTime.Parse(strEd);


            // A new context is created for this load and kept in the shared ent field.
            ent = new Adoms.Context();

            // Rows are sorted by driver name, then date, then hino, and are added to the table in
            // that order.
            Vunkoukeis = ent.Vunkoukei
            .Where(t => t.uid.Equals(strUid) && t.hi >= dtWkStMae && t.hi <= dtWkStAto)
            .OrderBy(t => t.vuntensya_unm).ThenBy(t => t.hi).ThenBy(t => t.hino)
            .ToList();

            foreach (Adoms.Vunkoukei entr in Vunkoukeis)
            {
                DataRow WRrow = dthantei.NewRow();
                // hi is turned to text and parsed back to get a DateTime for formatting; "ddd"
                // gives the current culture's abbreviated day name.
                DateTime WkHi = DateTime.Parse(entr.hi.ToString());
                WRrow["日付"] = WkHi.ToString("yyyy/MM/dd");
                WRrow["曜日"] = WkHi.ToString("ddd");

                WRrow["乗務形態"] = entr.jmkei;
                WRrow["運行"] = entr.hino;
                WRrow["始業時刻"] = entr.sthhmm;
                WRrow["終業時刻"] = entr.edhhmm;
                WRrow["運転時間合計"] = entr.unhhmm;
                WRrow["拘束時間W"] = entr.kswhhmm;
                WRrow["拘束時間Wなし"] = entr.kswarihhmm;
                WRrow["拘束時間Wあり"] = entr.kswnasihhmm;
                WRrow["休息期間合計"] = entr.kyusokuhhmm;
                WRrow["休息期間勤務中"] = entr.kyusokunakahhmm;
                WRrow["休息期間勤務直後"] = entr.kyusokugohhmm;
                WRrow["休憩時間合計"] = entr.kyukeihhmm;
                WRrow["フェリー時間合計"] = entr.ferihhmm;
                WRrow["仮眠時間合計"] = entr.kaminhhmm;
                WRrow["運転特定前"] = entr.untokumaehhmm;
                WRrow["運転特定"] = entr.untokugohhmm;
                WRrow["拘束15H超"] = entr.chkkshhhmm;
                WRrow["拘束Wｶ"] = entr.chkkswhhmm;
                WRrow["休息9H未"] = entr.chkqs9h;
                WRrow["休息分休不足"] = entr.chkqsbun;
                WRrow["休息分休後不足"] = entr.chkqsbungo;
                WRrow["フェリー減算休息"] = entr.chkfelqs;
                WRrow["フェリー下船拘束"] = entr.chkfelgesen;
                WRrow["連続運転4H超"] = entr.chkrenun4h;
                WRrow["休息勤務後24"] = entr.qsgo24h;
                WRrow["分休数"] = entr.bunqsuu;
                WRrow["運転2平均超"] = entr.chkun2heikoe;
                WRrow["フェリー減算休息H"] = entr.flgenqhh;
                WRrow["フェリー下船拘束H"] = entr.flgesankousokuhh;
                WRrow["連運外"] = entr.renunngai;
                WRrow["予期ない"] = entr.yokinai;
                WRrow["宿長日"] = entr.syukucyoubi;
                WRrow["宿長運行"] = entr.syukucyouunkou;
                WRrow["理由"] = entr.riyu;
                // Empty text in each of the three counters below is stored as 0; any other value
                // goes in as its text.
                if (entr.tsusanstmm == "")
                {
                    WRrow["通算開始分"] = 0;
                }
                else
                {
                    WRrow["通算開始分"] = entr.tsusanstmm.ToString();
                }
                if (entr.tsusanedmm == "")
                {
                    WRrow["通算終了分"] = 0;
                }
                else
                {
                    WRrow["通算終了分"] = entr.tsusanedmm.ToString();
                }

                if (entr.renban == "")
                {
                    WRrow["通番"] = 0;
                }
                else
                {
                    WRrow["通番"] = entr.renban.ToString();
                }

                WRrow["運転48前"] = entr.unko48mae;
                WRrow["運転48後"] = entr.unko48ato;
                WRrow["除外分"] = entr.jyogaimm;
                WRrow["基準点"] = entr.kijyunten;
                WRrow["宿長NG"] = entr.syukucyoung;
                WRrow["宿長週"] = entr.syukucyousyuu;
                WRrow["宿長帰着"] = entr.syukucyoucyaku;
                WRrow["休息違反数"] = entr.qkihansuu;
                WRrow["休息期間合計ALL"] = entr.qkkikangoukei;
                WRrow["出勤形態"] = entr.skinmu;
                WRrow["運転以外時間"] = entr.ungai;
                WRrow["夜間以外休憩時間"] = entr.ygaiqk;
                WRrow["夜間休憩時間"] = entr.yakanqk;
                WRrow["連運数"] = entr.renunsuu;
                WRrow["やむ連運数"] = entr.yamuorenun;
                WRrow["連続運転最大"] = entr.renunmax;
                WRrow["労働時間"] = entr.rddt;
                WRrow["労働時間8H越え"] = entr.rddt8ov;
                WRrow["労働時間深夜"] = entr.rddtyoru;
                WRrow["労働時間法定休日"] = entr.rddthq;
                WRrow["労働時間14H越え"] = entr.rddt14ov;
                WRrow["出庫時刻"] = entr.syukko;
                WRrow["帰庫時刻"] = entr.kiko;
                WRrow["荷積時間"] = entr.nizumi;
                WRrow["荷卸時間"] = entr.nioroshi;
                WRrow["荷待時間"] = entr.nimachi;
                WRrow["附帯時間"] = entr.futai;
                WRrow["その他時間"] = entr.sonota;
                WRrow["除外深夜分"] = entr.jyogaishinmm;
                WRrow["除外日中分"] = entr.jyogaihimm;
                dthantei.Rows.Add(WRrow);
            }

            // The grid is bound to the refreshed table before the error list is loaded.
            DGhantei.DataContext = dthantei;

            // For a mode other than tr, bu or tk no query runs, and the loop below rebuilds
            // dtberror from whatever Errorlists already holds.
            dtberror.Clear();

            // tr and bu both read errkbn "M" entries and tk reads "MTK" entries, each for the same
            // driver and dates, ordered by date and hino.
            switch (strTypeMode)
            {
                case "tr":
                    ent = new Adoms.Context();

                    Errorlists = ent.Errorlist
                        .Where(t => t.uid.Equals(strUid) && t.hi >= dtWkStMae &&
                                     t.hi <= dtWkStAto && t.errkbn.Equals("M")
                                    )
                        .OrderBy(t => t.hi).ThenBy(t => t.hino)
                        .ToList();
                    break;
                case "bu":
                    ent = new Adoms.Context();

                    Errorlists = ent.Errorlist
                        .Where(t => t.uid.Equals(strUid) && t.hi >= dtWkStMae &&
                                     t.hi <= dtWkStAto && t.errkbn.Equals("M")
                                    )
                        .OrderBy(t => t.hi).ThenBy(t => t.hino)
                        .ToList();
                    break;
                case "tk":
                    ent = new Adoms.Context();

                    Errorlists = ent.Errorlist
                        .Where(t => t.uid.Equals(strUid) && t.hi >= dtWkStMae &&
                                     t.hi <= dtWkStAto && t.errkbn.Equals("MTK")
                                    )
                        .OrderBy(t => t.hi).ThenBy(t => t.hino)
                        .ToList();
                    break;
            }

            // Each error entry becomes one row of dtberror, with configno and symbol copied beside
            // the shown fields.
            foreach (Adoms.Errorlist entr in Errorlists)
            {
                DataRow WRrow = dtberror.NewRow();
                DateTime WkHi = DateTime.Parse(entr.hi.ToString());
                WRrow["configno"] = entr.configno;
                WRrow["発生日"] = WkHi.ToString("yyyy/MM/dd");
                WRrow["発生時刻"] = entr.sthhmm;
                WRrow["違反内容"] = entr.errornm;
                WRrow["違反"] = entr.ihan;
                WRrow["努力義務"] = entr.doryoku;
                WRrow["予期し得ない事象事由"] = entr.ww;
                WRrow["項目1"] = entr.nm1;
                WRrow["項目2"] = entr.nm2;
                WRrow["symbol"] = entr.symbol;
                WRrow["運行"] = entr.hino;
                dtberror.Rows.Add(WRrow);
            }
        }

        /// <summary>
        /// Year judgement for a whole site. It removes the site's earlier "Y" errors for the
        /// business year, reloads every driver's records for the range and tags each row with its
        /// month. It then runs a two-week driving-average check in every mode except "bu", and in
        /// "bu" mode four-week driving and restraint checks. Each breach is logged through
        /// lib.InsertErrorlist with "Y" as the first argument.
        /// </summary>
        private void HanteiSetY(string strSt, string strEd, string strSono)
        {
            string strNendo = "";
            if (strSt == "")
            {
                MessageBox.Show("調査開始日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The business year is the first four characters of TByst, not of strSt, so TByst must
            // hold date text that starts with the year.
            strNendo = TByst.Text.Substring(0, 4);
            //チェック事項１　１年ひとまとめ
            //今年のエラー削除
            dtberror.Clear();
            ent = new Adoms.Context();

            // The earlier "Y" entries for this site and year are deleted and saved before any new
            // entry is written, so each run replaces the year's results instead of adding
            // duplicates. strSono is parsed as an int here but compared as text on Vunkoukei
            // below, so it must be numeric.
            Errorlists = ent.Errorlist
            .Where(t => t.Sono.Equals(int.Parse(strSono)) && t.nendo.Equals(strNendo) && t.errkbn.Equals("Y"))
            .ToList();

            ent.RemoveRange(Errorlists);
            ent.SaveChanges();

            // The deleting context is disposed, and a new one is created for the read.
            ent.Dispose();
            dthantei.Clear();
            DateTime dtWkStMae = DateTime.Parse(strSt);
            DateTime dtWkStAto = DateTime.Parse(strEd);


            ent = new Adoms.Context();

            // Unlike HanteiSet, this reads every driver of the site, so each row also carries
            // driver id, site number and name for the per-row error entries.
            Vunkoukeis = ent.Vunkoukei
            .Where(t => t.sono.Equals(strSono) && t.hi >= dtWkStMae && t.hi <= dtWkStAto)
            .OrderBy(t => t.vuntensya_unm).ThenBy(t => t.hi).ThenBy(t => t.hino)
            .ToList();

            foreach (Adoms.Vunkoukei entr in Vunkoukeis)
            {
                DataRow WRrow = dthantei.NewRow();
                DateTime WkHi = DateTime.Parse(entr.hi.ToString());
                WRrow["日付"] = WkHi.ToString("yyyy/MM/dd");
                WRrow["曜日"] = WkHi.ToString("ddd");

                WRrow["乗務形態"] = entr.jmkei;
                WRrow["運行"] = entr.hino;
                WRrow["始業時刻"] = entr.sthhmm;
                WRrow["終業時刻"] = entr.edhhmm;
                WRrow["運転時間合計"] = entr.unhhmm;
                WRrow["拘束時間W"] = entr.kswhhmm;
                WRrow["拘束時間Wなし"] = entr.kswarihhmm;
                WRrow["拘束時間Wあり"] = entr.kswnasihhmm;
                WRrow["休息期間合計"] = entr.kyusokuhhmm;
                WRrow["休息期間勤務中"] = entr.kyusokunakahhmm;
                WRrow["休息期間勤務直後"] = entr.kyusokugohhmm;
                WRrow["休憩時間合計"] = entr.kyukeihhmm;
                WRrow["フェリー時間合計"] = entr.ferihhmm;
                WRrow["仮眠時間合計"] = entr.kaminhhmm;
                WRrow["運転特定前"] = entr.untokumaehhmm;
                WRrow["運転特定"] = entr.untokugohhmm;
                WRrow["拘束15H超"] = entr.chkkshhhmm;
                WRrow["拘束Wｶ"] = entr.chkkswhhmm;
                WRrow["休息9H未"] = entr.chkqs9h;
                WRrow["休息分休不足"] = entr.chkqsbun;
                WRrow["休息分休後不足"] = entr.chkqsbungo;
                WRrow["フェリー減算休息"] = entr.chkfelqs;
                WRrow["フェリー下船拘束"] = entr.chkfelgesen;
                WRrow["連続運転4H超"] = entr.chkrenun4h;
                WRrow["休息勤務後24"] = entr.qsgo24h;
                WRrow["分休数"] = entr.bunqsuu;
                WRrow["運転2平均超"] = entr.chkun2heikoe;
                WRrow["フェリー減算休息H"] = entr.flgenqhh;
                WRrow["フェリー下船拘束H"] = entr.flgesankousokuhh;
                WRrow["連運外"] = entr.renunngai;
                WRrow["予期ない"] = entr.yokinai;
                WRrow["宿長日"] = entr.syukucyoubi;
                WRrow["宿長運行"] = entr.syukucyouunkou;
                WRrow["理由"] = entr.riyu;
                if (entr.tsusanstmm == "")
                {
                    WRrow["通算開始分"] = 0;
                }
                else
                {
                    WRrow["通算開始分"] = entr.tsusanstmm.ToString();
                }
                if (entr.tsusanedmm == "")
                {
                    WRrow["通算終了分"] = 0;
                }
                else
                {
                    WRrow["通算終了分"] = entr.tsusanedmm.ToString();
                }

                if (entr.renban == "")
                {
                    WRrow["通番"] = 0;
                }
                else
                {
                    WRrow["通番"] = entr.renban.ToString();
                }

                WRrow["運転48前"] = entr.unko48mae;
                WRrow["運転48後"] = entr.unko48ato;
                WRrow["除外分"] = entr.jyogaimm;
                WRrow["基準点"] = entr.kijyunten;
                WRrow["宿長NG"] = entr.syukucyoung;
                WRrow["宿長週"] = entr.syukucyousyuu;
                WRrow["宿長帰着"] = entr.syukucyoucyaku;
                WRrow["休息違反数"] = entr.qkihansuu;
                WRrow["休息期間合計ALL"] = entr.qkkikangoukei;
                WRrow["出勤形態"] = entr.skinmu;
                WRrow["運転以外時間"] = entr.ungai;
                WRrow["夜間以外休憩時間"] = entr.ygaiqk;
                WRrow["夜間休憩時間"] = entr.yakanqk;
                WRrow["連運数"] = entr.renunsuu;
                WRrow["やむ連運数"] = entr.yamuorenun;
                WRrow["連続運転最大"] = entr.renunmax;
                WRrow["労働時間"] = entr.rddt;
                WRrow["労働時間8H越え"] = entr.rddt8ov;
                WRrow["労働時間深夜"] = entr.rddtyoru;
                WRrow["労働時間法定休日"] = entr.rddthq;
                WRrow["労働時間14H越え"] = entr.rddt14ov;
                WRrow["出庫時刻"] = entr.syukko;
                WRrow["帰庫時刻"] = entr.kiko;
                WRrow["荷積時間"] = entr.nizumi;
                WRrow["荷卸時間"] = entr.nioroshi;
                WRrow["荷待時間"] = entr.nimachi;
                WRrow["附帯時間"] = entr.futai;
                WRrow["その他時間"] = entr.sonota;
                WRrow["運転者ID"] = entr.uid;
                WRrow["事業場NO"] = entr.sono;
                WRrow["運転者名"] = entr.vuntensya_unm;
                dthantei.Rows.Add(WRrow);
            }

            // An empty filter selects every row. Sorting by 日付 then 運行 follows date order because
            // the dates are zero-padded yyyy/MM/dd text.
            foreach (DataRow WRdr1 in dthantei.Select("", "日付,運行"))
            {
                // 年月 is derived by lib.GetKisanmmym from the year start and the row's date.
                WRdr1["年月"] = lib.GetKisanmmym(TByst.Text, WRdr1["日付"].ToString());
            }

            // The two-week check is skipped in "bu" mode, which uses the four-week checks below
            // instead.
            if (strTypeMode != "bu")
            {
                // Each window runs from its start through WkEx, 14 days in all (start plus 13).
                // WkEx1w splits the first window into two weeks, but only h4 + h4x is ever tested,
                // so the split does not change the result; WkEx1w is not moved when the window
                // moves.
                DateTime WkSt = dtWkStMae;
                DateTime WkEx = dtWkStMae.AddDays(13);
                DateTime WkEx1w = WkSt.AddDays(6);
                int h4 = 0;
                int h4x = 0;
                DateTime dt1 = dtWkStMae;
                // Config 20, item 17, is read as whole hours and turned into minutes; for example
                // 40 gives 2,400.
                int iKijunH = int.Parse(lib.LookupConfig(20)[17]) * 60;

                foreach (DataRow WRdr1 in dthantei.Select("", "日付,運行"))
                {
                    dt1 = DateTime.Parse(WRdr1["日付"].ToString());
                    if (dt1 <= WkEx)
                    {
                        if (dt1 <= WkEx1w)
                        {
                            // Driving time is summed through lib.CalcTPosM, in the same minute
                            // units as iKijunH.
                            h4 += lib.CalcTPosM(WRdr1["運転時間合計"].ToString());
                        }
                        else
                        {
                            h4x += lib.CalcTPosM(WRdr1["運転時間合計"].ToString());
                        }
                    }
                    else
                    {
                        // Each two-week block closes when a row dated after it turns up, and the
                        // check is logged against the first row of the next block. The last block
                        // is checked after the loop. Integer division truncates: 1,201 + 1,200
                        // minutes gives 2,401 / 2 = 1,200.
                        if ((h4 + h4x) / 2 > iKijunH)
                        {
                            lib.InsertErrorlist("Y", WRdr1["運転者ID"].ToString(), dt1, strNendo, 20, TBsono.Text,
                                        1, "×", "", TBSosikinm.Text, WRdr1["運転者名"].ToString(), TBkisanbi.Text, "", "");
                        }
                        // The next window starts the day after the closed one ends, and the row
                        // that closed it seeds the new sum.
                        WkSt = WkEx.AddDays(1);
                        WkEx = WkSt.AddDays(13);
                        h4 = lib.CalcTPosM(WRdr1["運転時間合計"].ToString());
                        h4x = 0;
                    }
                }
                // No later row closes the last block, so it is checked here on the last row's date.
                if ((h4 + h4x) / 2 > iKijunH)
                {
                    // The final entry takes driver id and name from the window's text boxes, while
                    // entries inside the loop take them from the closing row.
                    lib.InsertErrorlist("Y", TBuid.Text, dt1, strNendo, 20, TBsono.Text,
                                1, "×", "", TBSosikinm.Text, TBUnm.Text, TBkisanbi.Text, "", "");
                }
            }

            // Four-week windows span 28 days (start plus 27), split into weeks ending on days 6,
            // 13 and 20. As in the two-week check, the week bounds stay fixed at the first window,
            // and only the four-week sum is judged.
            DateTime WkSt2 = dtWkStMae;
            DateTime WkEx2 = dtWkStMae.AddDays(27);
            DateTime WkEx1w2 = WkSt2.AddDays(6);
            DateTime WkEx2w2 = WkSt2.AddDays(13);
            DateTime WkEx3w2 = WkSt2.AddDays(20);
            int h42 = 0;
            int h4x2 = 0;
            int h4x24 = 0;
            int h4x34 = 0;
            int iTotal44 = 0;
            DateTime dt12 = dtWkStMae;
            int iRoudou = 0;
            // Restraint limit in minutes per week: 3,900 (65 hours) for 乗合バス and 4,080 (68 hours)
            // for any other TBjmtype content. It is compared with iRoudou / 4 below.
            int iKijyun = 3900;
            if (TBjmtype.Content.ToString() == "乗合バス")
            {
                iKijyun = 3900;
            }
            else
            {
                iKijyun = 4080;
            }


            if (strTypeMode == "bu")
            {
                iTotal44 = 0;
                // shu numbers the four-week windows from 1 and is written to each row's 週 column.
                // A row that closes a window gets the new window's number; for example, the first
                // row after day 28 gets 2.
                int shu = 1;
                string[] strCnfg = lib.LookupConfig(120);
                // ichk is the weekly driving limit in minutes from config 120, item 17. ichk44
                // keeps that configured value even when CHkyoutei36 raises ichk to 44 hours (2,640
                // minutes) and changes the message text.
                int ichk = int.Parse(strCnfg[17]) * 60;
                int ichk44 = ichk;
                // ict44 counts windows whose weekly average exceeds the configured limit; iTotal44
                // sums driving minutes over all windows.
                int ict44 = 0;
                string sKjn = strCnfg[17];
                if (CHkyoutei36.IsChecked == true)
                {
                    ichk = 44 * 60;
                    sKjn = "44";
                }
                foreach (DataRow WRdr1 in dthantei.Select("", "日付,運行"))
                {
                    dt12 = DateTime.Parse(WRdr1["日付"].ToString());
                    if (dt12 <= WkEx2)
                    {
                        if (dt12 <= WkEx1w2)
                        {
                            h42 += lib.CalcTPosM(WRdr1["運転時間合計"].ToString());
                        }

                        if (dt12 <= WkEx2w2 && dt12 > WkEx1w2)
                        {
                            h4x2 += lib.CalcTPosM(WRdr1["運転時間合計"].ToString());
                        }

                        if (dt12 <= WkEx3w2 && dt12 > WkEx2w2)
                        {
                            h4x24 += lib.CalcTPosM(WRdr1["運転時間合計"].ToString());
                        }

                        if (dt12 > WkEx3w2)
                        {
                            h4x34 += lib.CalcTPosM(WRdr1["運転時間合計"].ToString());
                        }

                        // iRoudou collects 拘束時間Wなし minutes for the whole window, whatever its
                        // week.
                        iRoudou += lib.CalcTPosM(WRdr1["拘束時間Wなし"].ToString());
                    }
                    else
                    {
                        // Same closing rule as the two-week check: a row past the window end closes
                        // it, and the last window is judged after the loop.
                        int hchk = (h42 + h4x2 + h4x24 + h4x34) / 4;
                        iTotal44 += h42 + h4x2 + h4x24 + h4x34;
                        if (hchk > ichk)
                        {
                            lib.InsertErrorlist("Y", WRdr1["運転者ID"].ToString(), dt12, strNendo, 120, TBsono.Text,
                                        1, "×", "", TBSosikinm.Text, WRdr1["運転者名"].ToString(), TBkisanbi.Text, "", "４週平均１週" + sKjn + "時間超過");
                        }

                        if (hchk > ichk44)
                        {
                            ict44 += 1;
                        }

                        // iRoudou / 4 is the weekly restraint average; above iKijyun it logs code
                        // 150.
                        if (iRoudou / 4 > iKijyun)
                        {
                            lib.InsertErrorlist("Y", WRdr1["運転者ID"].ToString(), dt12, strNendo, 150, TBsono.Text,
                                        1, "×", "", TBSosikinm.Text, WRdr1["運転者名"].ToString(), TBkisanbi.Text, "", "");
                        }
                        shu += 1;
                        WkSt2 = WkEx2.AddDays(1);
                        WkEx2 = WkSt2.AddDays(27);
                        // The closing row seeds both the driving and the restraint sums of the new
                        // window.
                        h42 = lib.CalcTPosM(WRdr1["運転時間合計"].ToString());
                        h4x2 = 0;
                        h4x24 = 0;
                        h4x34 = 0;
                        iRoudou = lib.CalcTPosM(WRdr1["拘束時間Wなし"].ToString());
                    }
                    WRdr1["週"] = shu.ToString();
                }
                // No later row closes the last window, so it is judged here on the last row's date.
                int hchkLast = (h42 + h4x2 + h4x24 + h4x34) / 4;
                // The last window's minutes are added so that iTotal44 covers the whole range.
                iTotal44 += h42 + h4x2 + h4x24 + h4x34;
                if (hchkLast > ichk)
                {
                    lib.InsertErrorlist("Y", TBuid.Text, dt12, strNendo, 120, TBsono.Text,
                                1, "×", "", TBSosikinm.Text, TBUnm.Text, TBkisanbi.Text, "", "４週平均１週" + sKjn + "時間超過");
                }

                if (hchkLast > ichk44)
                {
                    ict44 += 1;
                }

                if (iRoudou / 4 > iKijyun)
                {
                    lib.InsertErrorlist("Y", TBuid.Text, dt12, strNendo, 150, TBsono.Text,
                                1, "×", "", TBSosikinm.Text, TBUnm.Text, TBkisanbi.Text, "", "");
                }
                // These yearly checks run only when CHkyoutei36 is checked and are logged once, on
                // the last row's date. Code 121 fires when the total exceeds 2,080 hours (124,800
                // minutes).
                if (CHkyoutei36.IsChecked == true)
                {
                    //44時間超の全運転時間
                    if (iTotal44 > 2080 * 60)
                    {
                        lib.InsertErrorlist("Y", TBuid.Text, dt12, strNendo, 121, TBsono.Text,
                                1, "×", "", TBSosikinm.Text, TBUnm.Text, TBkisanbi.Text, "", "44時間以内の延長は、2,080時間/年");
                    }

                    // More than four windows over the normal weekly limit log code 122.
                    if (ict44 > 4)
                    {
                        lib.InsertErrorlist("Y", TBuid.Text, dt12, strNendo, 122, TBsono.Text,
                                    1, "×", "", TBSosikinm.Text, TBUnm.Text, TBkisanbi.Text, "", "44時間以内の延長は、4回まで");
                    }
                }
            }

            // The grid is rebound after the derived 年月 and 週 columns are filled.
            DGhantei.DataContext = dthantei;
        }


        /// <summary>
        /// Month version of the four-week print, with the same empty-folder guard. It loads the
        /// month range first, reads the unsuffixed check boxes in every mode including "bu", and in
        /// "tk" mode prints through PrintKaizen_tk.
        /// </summary>
        private void BUprintm_Click(object sender, RoutedEventArgs e)
        {
            if (TBoutdir.Text == "")
            {
                MessageBox.Show("出力先を指定して下さい(h001)", "入力して下さい", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // As in the four-week print, the print calls below still run when HanteiSet returns
            // early on an empty start.
            HanteiSet(TBmst.Text, TBmed.Text, TBuid.Text);

            string strTypeP = "1m";

            switch (strTypeMode)
            {
                case "tr":
                    if (CHkaizen.IsChecked == true)
                    {
                        PrintKaizen(strTypeP);
                    }
                    if (CHerror.IsChecked == true)
                    {
                        PrintError();
                        PrintErrorMG();
                    }
                    if (CHroudoujikan.IsChecked == true)
                    {
                        PrintRJhantei();
                    }
                    if (CHrjmeisai.IsChecked == true)
                    {
                        PrintRJmeisai();
                    }
                    break;
                case "bu":
                    if (CHkaizen.IsChecked == true)
                    {
                        PrintKaizen(strTypeP);
                    }
                    if (CHerror.IsChecked == true)
                    {
                        PrintError();
                        PrintErrorMG();
                    }
                    if (CHroudoujikan.IsChecked == true)
                    {
                        PrintRJhantei();
                    }
                    if (CHrjmeisai.IsChecked == true)
                    {
                        PrintRJmeisai();
                    }
                    break;
                case "tk":
                    if (CHkaizen.IsChecked == true)
                    {
                        PrintKaizen_tk();
                    }
                    if (CHerror.IsChecked == true)
                    {
                        PrintError();
                        PrintErrorMG_tk();
                    }
                    if (CHroudoujikan.IsChecked == true)
                    {
                        PrintRJhantei();
                    }
                    if (CHrjmeisai.IsChecked == true)
                    {
                        PrintRJmeisai();
                    }
                    break;
            }
        }
    }
}
