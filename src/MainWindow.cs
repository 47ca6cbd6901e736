/*
 * Sets up the main WPF window of a compliance-check tool. It stamps the assembly version into the
 * title, builds the DataTables behind the grid and the pick lists, and fills those lists according
 * to the mode string passed to the constructor ("tr", "bu", "tk", or anything else). The
 * table-building calls run before the mode switch, because the switch writes rows by column index
 * into tbJmkei, tbSyubet and tbJiyuu. SetBU and SetTK later refill tbJmkei in place from the label
 * shown in TBjmtype, so the same table instance stays bound. Counters, strings and DataTables are
 * held as window fields and shared across the class's methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Effects;
using System.Printing;
using System.Windows.Documents;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;


namespace Adoms
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The constructor does not assign this, so it is null until some other member of the class
        /// sets it.
        /// </summary>
        Context ent;

        // 共通
        List<Kinmu> Kinmus { get; set; }
        /// <summary>
        /// Like Kinmus above, these list properties have no initializer and the constructor does
        /// not fill them, so each is null until assigned.
        /// </summary>
        List<Unkou> unkou { get; set; }
        List<Unkoukei> unkoukei { get; set; }
        List<Errorlist> errorlist { get; set; }
        List<Kinmugoukei> Kinmugoukeis { get; set; }
        List<Vkinmugoukei> Vkinmugoukeis { get; set; }
        List<Vuntensya> Vuntensyas { get; set; }
        List<Unkou> Unkous { get; set; }
        List<Vunkoukei> Vunkoukeis { get; set; }

        /// <summary>
        /// Unlike the lists above, these single-object properties start as fresh instances through
        /// target-typed new(), so their members can be read right after construction without
        /// hitting null.
        /// </summary>
        Errorlist ErrorlistN { get; set; } = new();
        Kinmu KinmuN { get; set; } = new();
        Kinmugoukei KinmugoukeiN { get; set; } = new();
        Soshiki SoshikiN { get; set; } = new();
        Untensya UntensyaN { get; set; } = new();
        Unkou UnkouN { get; set; } = new();
        Unkoukei UnkoukeiN { get; set; } = new();

        // 遵守判定時
        int intKs0;
        /// <summary>
        /// These int fields live on the window, not in a method, so each starts at 0 and keeps its
        /// value from one call to the next unless it is reset.
        /// </summary>
        int intKs15;
        int intKsW;
        int intQs9;
        int intQs;

        int intBkNaka;
        int intBkGo;

        int intFeQs;
        int intFeGs;

        int intUn4;

        int intKnmuAll;
        int intKnmuBnQ;
        int intU2He9;

        int intUSYU1Go;
        int intUSYU2Go;
        int intUSYUHe;
        int intUSYUHeCHKSuu;
        int intRenUnYamuKen;
        int intYokiKen;

        int intSCSuu;
        int intSCSuuQs;

        /// <summary>
        /// This is public for binding but writable only inside the class; the constructor never
        /// sets it, so it is null until another member assigns a view.
        /// </summary>
        public DataView Dtk { get; private set; }
        /// <summary>
        /// dtk is the grid's table: CreateData adds its columns and returns this same instance.
        /// readonly fixes only the reference, so rows and columns can still change while every
        /// binding keeps seeing one table.
        /// </summary>
        readonly DataTable dtk = new();
        /// <summary>
        /// dtkdel and dtberror are readonly but are reassigned in the constructor, which C# allows
        /// only there. The instances made by these initializers are replaced before any other
        /// method runs.
        /// </summary>
        readonly DataTable dtkdel = new();
        readonly DataTable dthantei = new();
        readonly DataTable dtberror = new();
        /// <summary>
        /// tbJmkei, tbSyubet and tbJiyuu feed the Jmkei, Syubet and Jiyuu controls. The constructor
        /// fills them per mode, and SetBU and SetTK refill tbJmkei in place.
        /// </summary>
        readonly DataTable tbJmkei = new();
        readonly DataTable tbSyubet = new();
        readonly DataTable tbJiyuu = new();

        readonly Lib lib = new();

        string strKnmuBnQCHK = "";
        string strUSYUHeCHK = "";

        int inthakuKen;
        int inthaku1;
        int inthaku1Max;
        int inthakuSt;

        string strRiyuu = "";

        int intKakuErr;

        int intKakuKaminSuu;
        int intKakuKaminKsTm;
        string stKakuYakanErr = "";

        int intKakuYakanSuu;
        int intKakuKousokuTm;
        string strKakuKsTmErr = "";

        string strMK = "";
        string strOK = ".";
        string strNG = "×";
        string strSANKAKU = "△";

        /// <summary>
        /// strYamu, strSyukuhaku and strYoki hold the same text as rows the constructor adds to
        /// tbJiyuu (strYoki also appears in the bus and taxi lists). A string comparison between a
        /// chosen reason and these fields matches only while both spellings stay identical.
        /// </summary>
        string strYamu = "やむを得ず連続運転";
        string strYoki = "予期し得ない事象";
        string strSyukuhaku = "宿泊付き長距離貨物運送";
        /// <summary>
        /// strHakuSt has the same text as the 週開始 column name that CreateData adds to dtk.
        /// </summary>
        string strHakuSt = "週開始";
        string strJsyoGai = "住所地外";
        /// <summary>
        /// The constructor sets this once, after the null/empty default is applied, so it holds
        /// "tr", "bu", "tk" or whatever other string was passed.
        /// </summary>
        string strTypeMode = "";

        /// <summary>
        /// strType picks the vehicle mode. Null and "" both fall back to "tr", while any other
        /// unrecognised value shows モード不明 and leaves the three pick-list tables without rows.
        /// </summary>
        public MainWindow(string strType)
        {
            InitializeComponent();

            FileVersionInfo ver = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            Version v = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            this.Wmain.Title = "遵守状況確認ソフト Ver " + v.Major.ToString() + "." + v.Minor.ToString() + "." + v.Build.ToString() + "." + v.Revision.ToString();

            // Table setup must come before the switch, because the switch writes rows through
            // index [0], which throws unless each target table already has at least one column.
            // dtk's columns are created only here, since adding a duplicate column name to a
            // DataTable throws DuplicateNameException.
            DGkinmu.DataContext = CreateData();
            CreateDataHantei();
            dtkdel = CreateDTKDel();
            dtberror = CreateDataError();
            // These DataContexts hold only until the end of the constructor, where the three
            // controls are rebound to the default collection views of tbJmkei, tbSyubet and
            // tbJiyuu.
            Jmkei.DataContext = CreateJmkei();
            Syubet.DataContext = CreateSyubet();
            Jiyuu.DataContext = CreateJiyuu();

            if (strType == "" || strType == null)
            {
                strType = "tr";
            }

            strTypeMode = strType;

            // Each case fills tbJmkei, tbSyubet and tbJiyuu in a fixed order, and that row order
            // is the order the default views present. Truck mode leaves WPhakutuki, WPhakutuki2
            // and WPyamu as the XAML declares them and only hides WPoomune2h.
            switch (strType)
            {
                case "tr":
                    TBtype.Content = "トラック";

                    WPoomune2h.Visibility = System.Windows.Visibility.Hidden;

                    // Six truck crew patterns: one driver, three two-driver variants and two
                    // alternate-day variants, each told apart by the hour figure in its label.
                    DataRow newRow0;
                    newRow0 = tbJmkei.NewRow();
                    newRow0[0] = "1人";
                    tbJmkei.Rows.Add(newRow0);

                    newRow0 = tbJmkei.NewRow();
                    newRow0[0] = "2人（20H）";
                    tbJmkei.Rows.Add(newRow0);

                    newRow0 = tbJmkei.NewRow();
                    newRow0[0] = "2人（24H）";
                    tbJmkei.Rows.Add(newRow0);

                    newRow0 = tbJmkei.NewRow();
                    newRow0[0] = "2人（28H）";
                    tbJmkei.Rows.Add(newRow0);

                    newRow0 = tbJmkei.NewRow();
                    newRow0[0] = "隔日（21H）";
                    tbJmkei.Rows.Add(newRow0);

                    newRow0 = tbJmkei.NewRow();
                    newRow0[0] = "隔日（24H）";
                    tbJmkei.Rows.Add(newRow0);

                    // The truck activity list covers driving, cargo and rest entries and ends with
                    // an empty-text row after 終業.
                    DataRow newRow1;
                    newRow1 = tbSyubet.NewRow();
                    newRow1[0] = "始業";
                    tbSyubet.Rows.Add(newRow1);

                    newRow1 = tbSyubet.NewRow();
                    newRow1[0] = "点呼等";
                    tbSyubet.Rows.Add(newRow1);

                    newRow1 = tbSyubet.NewRow();
                    newRow1[0] = "出庫";
                    tbSyubet.Rows.Add(newRow1);

                    newRow1 = tbSyubet.NewRow();
                    newRow1[0] = "運転";
                    tbSyubet.Rows.Add(newRow1);

                    newRow1 = tbSyubet.NewRow();
                    newRow1[0] = "休憩";
                    tbSyubet.Rows.Add(newRow1);

                    newRow1 = tbSyubet.NewRow();
                    newRow1[0] = "荷積";
                    tbSyubet.Rows.Add(newRow1);

                    newRow1 = tbSyubet.NewRow();
                    newRow1[0] = "荷卸";
                    tbSyubet.Rows.Add(newRow1);

                    newRow1 = tbSyubet.NewRow();
                    newRow1[0] = "荷待";
                    tbSyubet.Rows.Add(newRow1);

                    newRow1 = tbSyubet.NewRow();
                    newRow1[0] = "附帯";
                    tbSyubet.Rows.Add(newRow1);

                    newRow1 = tbSyubet.NewRow();
                    newRow1[0] = "その他";
                    tbSyubet.Rows.Add(newRow1);

                    newRow1 = tbSyubet.NewRow();
                    newRow1[0] = "分休";
                    tbSyubet.Rows.Add(newRow1);

                    newRow1 = tbSyubet.NewRow();
                    newRow1[0] = "フェリー";
                    tbSyubet.Rows.Add(newRow1);

                    newRow1 = tbSyubet.NewRow();
                    newRow1[0] = "仮眠";
                    tbSyubet.Rows.Add(newRow1);

                    newRow1 = tbSyubet.NewRow();
                    newRow1[0] = "帰庫";
                    tbSyubet.Rows.Add(newRow1);

                    newRow1 = tbSyubet.NewRow();
                    newRow1[0] = "終業";
                    tbSyubet.Rows.Add(newRow1);

                    newRow1 = tbSyubet.NewRow();
                    newRow1[0] = "";
                    tbSyubet.Rows.Add(newRow1);

                    // The reason list opens with a blank row. A second blank row separates the
                    // three reason entries from the two judgement entries, 分休期間の回数判定 and
                    // 隔日勤務の期間判定.
                    DataRow newRow2;
                    newRow2 = tbJiyuu.NewRow();
                    newRow2[0] = "";
                    tbJiyuu.Rows.Add(newRow2);

                    newRow2 = tbJiyuu.NewRow();
                    newRow2[0] = "やむを得ず連続運転";
                    tbJiyuu.Rows.Add(newRow2);

                    newRow2 = tbJiyuu.NewRow();
                    newRow2[0] = "宿泊付き長距離貨物運送";
                    tbJiyuu.Rows.Add(newRow2);

                    newRow2 = tbJiyuu.NewRow();
                    newRow2[0] = "予期し得ない事象";
                    tbJiyuu.Rows.Add(newRow2);

                    newRow2 = tbJiyuu.NewRow();
                    newRow2[0] = "";
                    tbJiyuu.Rows.Add(newRow2);

                    newRow2 = tbJiyuu.NewRow();
                    newRow2[0] = "分休期間の回数判定";
                    tbJiyuu.Rows.Add(newRow2);

                    newRow2 = tbJiyuu.NewRow();
                    newRow2[0] = "隔日勤務の期間判定";
                    tbJiyuu.Rows.Add(newRow2);

                    break;

                // Bus mode reuses the WPhakutuki and WPhakutuki2 panels under new captions. The
                // first is retitled for 分休 periods with start and end dates, its ODO inputs
                // disabled and their side labels hidden; the second keeps only the 所定勤務回数 caption.
                case "bu":
                    TBtype.Content = "バス";

                    WPhakutuki.Visibility = System.Windows.Visibility.Visible;
                    LbSyuku1.Content = "■分休期間と回数";
                    LbSyuku3.Content = "開始日";
                    LbSyuku4.Visibility = System.Windows.Visibility.Hidden;
                    ODOst.IsEnabled = false;
                    LbSyuku5.Content = "終了日";
                    LbSyuku6.Visibility = System.Windows.Visibility.Hidden;
                    ODOed.IsEnabled = false;

                    WPhakutuki2.Visibility = System.Windows.Visibility.Visible;
                    LBWPhakutuki2_1.Content = "";
                    LBWPhakutuki2_2.Content = "所定勤務回数";
                    LBWPhakutuki2_3.Content = "";
                    LBWPhakutuki2_4.Content = "";

                    // WPoomune2h is shown only in this mode; the truck and taxi cases hide it.
                    WPyamu.Visibility = System.Windows.Visibility.Hidden;

                    WPoomune2h.Visibility = System.Windows.Visibility.Visible;

                    // The bus crew list has five rows: it drops the truck's 24H and 28H two-driver
                    // rows and adds a 19H one.
                    DataRow newRow4;
                    newRow4 = tbJmkei.NewRow();
                    newRow4[0] = "1人";
                    tbJmkei.Rows.Add(newRow4);

                    newRow4 = tbJmkei.NewRow();
                    newRow4[0] = "2人（19H）";
                    tbJmkei.Rows.Add(newRow4);

                    newRow4 = tbJmkei.NewRow();
                    newRow4[0] = "2人（20H）";
                    tbJmkei.Rows.Add(newRow4);

                    newRow4 = tbJmkei.NewRow();
                    newRow4[0] = "隔日（21H）";
                    tbJmkei.Rows.Add(newRow4);

                    newRow4 = tbJmkei.NewRow();
                    newRow4[0] = "隔日（24H）";
                    tbJmkei.Rows.Add(newRow4);

                    // The bus activity list drops the truck cargo entries (荷積, 荷卸, 荷待, 附帯), keeps
                    // the rest in the same order, and again ends with a blank row.
                    DataRow newRow5;
                    newRow5 = tbSyubet.NewRow();
                    newRow5[0] = "始業";
                    tbSyubet.Rows.Add(newRow5);

                    newRow5 = tbSyubet.NewRow();
                    newRow5[0] = "点呼等";
                    tbSyubet.Rows.Add(newRow5);

                    newRow5 = tbSyubet.NewRow();
                    newRow5[0] = "出庫";
                    tbSyubet.Rows.Add(newRow5);

                    newRow5 = tbSyubet.NewRow();
                    newRow5[0] = "運転";
                    tbSyubet.Rows.Add(newRow5);

                    newRow5 = tbSyubet.NewRow();
                    newRow5[0] = "休憩";
                    tbSyubet.Rows.Add(newRow5);

                    newRow5 = tbSyubet.NewRow();
                    newRow5[0] = "その他";
                    tbSyubet.Rows.Add(newRow5);

                    newRow5 = tbSyubet.NewRow();
                    newRow5[0] = "分休";
                    tbSyubet.Rows.Add(newRow5);

                    newRow5 = tbSyubet.NewRow();
                    newRow5[0] = "フェリー";
                    tbSyubet.Rows.Add(newRow5);

                    newRow5 = tbSyubet.NewRow();
                    newRow5[0] = "仮眠";
                    tbSyubet.Rows.Add(newRow5);

                    newRow5 = tbSyubet.NewRow();
                    newRow5[0] = "帰庫";
                    tbSyubet.Rows.Add(newRow5);

                    newRow5 = tbSyubet.NewRow();
                    newRow5[0] = "終業";
                    tbSyubet.Rows.Add(newRow5);

                    newRow5 = tbSyubet.NewRow();
                    newRow5[0] = "";
                    tbSyubet.Rows.Add(newRow5);

                    // Bus reasons follow the truck layout of a leading blank, a group, a blank
                    // separator and the same two judgement rows. Here the group holds three range
                    // or setting entries plus 予期し得ない事象, so strYoki has a match in this mode too.
                    DataRow newRow6;
                    newRow6 = tbJiyuu.NewRow();
                    newRow6[0] = "";
                    tbJiyuu.Rows.Add(newRow6);

                    newRow6 = tbJiyuu.NewRow();
                    newRow6[0] = "実車運行区間の範囲設定";
                    tbJiyuu.Rows.Add(newRow6);

                    newRow6 = tbJiyuu.NewRow();
                    newRow6[0] = "夜間長距離運行の範囲設定";
                    tbJiyuu.Rows.Add(newRow6);

                    newRow6 = tbJiyuu.NewRow();
                    newRow6[0] = "軽微な移動の設定";
                    tbJiyuu.Rows.Add(newRow6);

                    newRow6 = tbJiyuu.NewRow();
                    newRow6[0] = "予期し得ない事象";
                    tbJiyuu.Rows.Add(newRow6);

                    newRow6 = tbJiyuu.NewRow();
                    newRow6[0] = "";
                    tbJiyuu.Rows.Add(newRow6);

                    newRow6 = tbJiyuu.NewRow();
                    newRow6[0] = "分休期間の回数判定";
                    tbJiyuu.Rows.Add(newRow6);

                    newRow6 = tbJiyuu.NewRow();
                    newRow6[0] = "隔日勤務の期間判定";
                    tbJiyuu.Rows.Add(newRow6);

                    break;

                // Taxi mode hides every optional panel touched here, including WPoomune2h. It
                // offers taxi activities such as 賃走・実車, 空車 and 回送 in place of the driving and
                // cargo entries.
                case "tk":
                    TBtype.Content = "タクシー";

                    WPhakutuki.Visibility = System.Windows.Visibility.Hidden;
                    WPhakutuki2.Visibility = System.Windows.Visibility.Hidden;
                    WPyamu.Visibility = System.Windows.Visibility.Hidden;

                    WPoomune2h.Visibility = System.Windows.Visibility.Hidden;

                    DataRow newRow7;
                    newRow7 = tbJmkei.NewRow();
                    newRow7[0] = "日勤";
                    tbJmkei.Rows.Add(newRow7);

                    newRow7 = tbJmkei.NewRow();
                    newRow7[0] = "隔勤";
                    tbJmkei.Rows.Add(newRow7);

                    newRow7 = tbJmkei.NewRow();
                    newRow7[0] = "車庫待ち日勤";
                    tbJmkei.Rows.Add(newRow7);

                    newRow7 = tbJmkei.NewRow();
                    newRow7[0] = "車庫待ち隔勤";
                    tbJmkei.Rows.Add(newRow7);

                    newRow7 = tbJmkei.NewRow();
                    newRow7[0] = "ハイヤー";
                    tbJmkei.Rows.Add(newRow7);

                    DataRow newRow8;
                    newRow8 = tbSyubet.NewRow();
                    newRow8[0] = "始業";
                    tbSyubet.Rows.Add(newRow8);

                    newRow8 = tbSyubet.NewRow();
                    newRow8[0] = "点呼等";
                    tbSyubet.Rows.Add(newRow8);

                    newRow8 = tbSyubet.NewRow();
                    newRow8[0] = "出庫";
                    tbSyubet.Rows.Add(newRow8);

                    newRow8 = tbSyubet.NewRow();
                    newRow8[0] = "賃走・実車";
                    tbSyubet.Rows.Add(newRow8);

                    newRow8 = tbSyubet.NewRow();
                    newRow8[0] = "休憩";
                    tbSyubet.Rows.Add(newRow8);

                    newRow8 = tbSyubet.NewRow();
                    newRow8[0] = "空車";
                    tbSyubet.Rows.Add(newRow8);

                    newRow8 = tbSyubet.NewRow();
                    newRow8[0] = "回送";
                    tbSyubet.Rows.Add(newRow8);

                    newRow8 = tbSyubet.NewRow();
                    newRow8[0] = "迎車";
                    tbSyubet.Rows.Add(newRow8);

                    newRow8 = tbSyubet.NewRow();
                    newRow8[0] = "予約";
                    tbSyubet.Rows.Add(newRow8);

                    newRow8 = tbSyubet.NewRow();
                    newRow8[0] = "貸切";
                    tbSyubet.Rows.Add(newRow8);

                    newRow8 = tbSyubet.NewRow();
                    newRow8[0] = "支払";
                    tbSyubet.Rows.Add(newRow8);

                    newRow8 = tbSyubet.NewRow();
                    newRow8[0] = "その他";
                    tbSyubet.Rows.Add(newRow8);

                    newRow8 = tbSyubet.NewRow();
                    newRow8[0] = "仮眠";
                    tbSyubet.Rows.Add(newRow8);

                    newRow8 = tbSyubet.NewRow();
                    newRow8[0] = "帰庫";
                    tbSyubet.Rows.Add(newRow8);

                    newRow8 = tbSyubet.NewRow();
                    newRow8[0] = "終業";
                    tbSyubet.Rows.Add(newRow8);

                    newRow8 = tbSyubet.NewRow();
                    newRow8[0] = "";
                    tbSyubet.Rows.Add(newRow8);

                    // Taxi reasons are only a blank row and 予期し得ない事象, so of the reason fields only
                    // strYoki has a matching entry in this mode.
                    DataRow newRow9;
                    newRow9 = tbJiyuu.NewRow();
                    newRow9[0] = "";
                    tbJiyuu.Rows.Add(newRow9);

                    newRow9 = tbJiyuu.NewRow();
                    newRow9[0] = "予期し得ない事象";
                    tbJiyuu.Rows.Add(newRow9);

                    break;

                // An unrecognised mode changes only the caption. The panels keep their XAML state
                // and the three tables stay empty, though strTypeMode still holds the given
                // string.
                default:
                    TBtype.Content = "モード不明";
                    break;
            }

            // Binding each control to CollectionViewSource's default view of its table replaces
            // the DataContext set before the switch. Later row changes to the same table instance
            // show through this view.
            ICollectionView dvJmkei = CollectionViewSource.GetDefaultView(tbJmkei);
            Jmkei.DataContext = dvJmkei;

            ICollectionView dvSyubet = CollectionViewSource.GetDefaultView(tbSyubet);
            Syubet.DataContext = dvSyubet;

            ICollectionView dvJiyuu = CollectionViewSource.GetDefaultView(tbJiyuu);
            Jiyuu.DataContext = dvJiyuu;
        }

        // 勤務モード
        // バスモード自動移行用
        private void SetBU()
        {
            // Rebuilds tbJmkei from the text shown in TBjmtype: the matching bus type goes first
            // and its paired type second (乗合 with 臨時, 貸切 with 高速). Clearing in place keeps the
            // same table bound, and a label that matches none of the four leaves the table empty.
            // TBjmtype.Content must be non-null, since ToString is called on it.
            tbJmkei.Clear();

            if (TBjmtype.Content.ToString() == "乗合バス")
            {
                DataRow newRow4;
                newRow4 = tbJmkei.NewRow();
                newRow4[0] = "乗合バス";
                tbJmkei.Rows.Add(newRow4);
               
                newRow4 = tbJmkei.NewRow();
                newRow4[0] = "臨時バス";
                tbJmkei.Rows.Add(newRow4);
            }

            if (TBjmtype.Content.ToString() == "臨時バス")
            {
                DataRow newRow4;
                newRow4 = tbJmkei.NewRow();
                newRow4[0] = "臨時バス";
                tbJmkei.Rows.Add(newRow4);

                newRow4 = tbJmkei.NewRow();
                newRow4[0] = "乗合バス";
                tbJmkei.Rows.Add(newRow4);
            }

            if (TBjmtype.Content.ToString() == "貸切バス")
            {
                DataRow newRow4;
                newRow4 = tbJmkei.NewRow();
                newRow4[0] = "貸切バス";
                tbJmkei.Rows.Add(newRow4);
   
                newRow4 = tbJmkei.NewRow();
                newRow4[0] = "高速バス";
                tbJmkei.Rows.Add(newRow4);
            }

            if (TBjmtype.Content.ToString() == "高速バス")
            {
                DataRow newRow4;
                newRow4 = tbJmkei.NewRow();
                newRow4[0] = "高速バス";
                tbJmkei.Rows.Add(newRow4);

                newRow4 = tbJmkei.NewRow();
                newRow4[0] = "貸切バス";
                tbJmkei.Rows.Add(newRow4);
            }
            // Only Syubet is rebound here, to the default view of tbSyubet; Jmkei keeps the
            // binding made in the constructor, which refers to the tbJmkei instance refilled
            // above.
            ICollectionView dv2 = CollectionViewSource.GetDefaultView(tbSyubet);
            Syubet.DataContext = dv2;
        }

        // 勤務モード
        // タクシーモード自動移行用
        private void SetTK()
        {
            // Works like SetBU for taxi labels, which carry a 勤務 suffix the rows lack. For
            // example, "日勤勤務" yields 日勤 then 隔勤, and "隔日勤務" yields the reverse; the garage-waiting
            // pair works the same way, ハイヤー gets a single row, and an unmatched label leaves
            // tbJmkei empty.
            tbJmkei.Clear();

            if (TBjmtype.Content.ToString() == "日勤勤務")
            {
                DataRow newRow0;
                newRow0 = tbJmkei.NewRow();
                newRow0[0] = "日勤";
                tbJmkei.Rows.Add(newRow0);

                newRow0 = tbJmkei.NewRow();
                newRow0[0] = "隔勤";
                tbJmkei.Rows.Add(newRow0);
            }

            if (TBjmtype.Content.ToString() == "隔日勤務")
            {
                DataRow newRow0;
                newRow0 = tbJmkei.NewRow();
                newRow0[0] = "隔勤";
                tbJmkei.Rows.Add(newRow0);

                newRow0 = tbJmkei.NewRow();
                newRow0[0] = "日勤";
                tbJmkei.Rows.Add(newRow0);
            }

            if (TBjmtype.Content.ToString() == "車庫待ち日勤勤務")
            {
                DataRow newRow0;
                newRow0 = tbJmkei.NewRow();
                newRow0[0] = "車庫待ち日勤";
                tbJmkei.Rows.Add(newRow0);

                newRow0 = tbJmkei.NewRow();
                newRow0[0] = "車庫待ち隔勤";
                tbJmkei.Rows.Add(newRow0);
            }

            if (TBjmtype.Content.ToString() == "車庫待ち隔日勤務")
            {
                DataRow newRow0;
                newRow0 = tbJmkei.NewRow();
                newRow0[0] = "車庫待ち隔勤";
                tbJmkei.Rows.Add(newRow0);

                newRow0 = tbJmkei.NewRow();
                newRow0[0] = "車庫待ち日勤";
                tbJmkei.Rows.Add(newRow0);
            }

            if (TBjmtype.Content.ToString() == "ハイヤー")
            {
                DataRow newRow0;
                newRow0 = tbJmkei.NewRow();
                newRow0[0] = "ハイヤー";
                tbJmkei.Rows.Add(newRow0);
            }
            // As in SetBU, the rebind targets Syubet; this method does not change tbSyubet's rows.
            ICollectionView dv1 = CollectionViewSource.GetDefaultView(tbSyubet);
            Syubet.DataContext = dv1;
        }

        private DataTable CreateData()
        {
            // A column added by name alone is a string column, so every column here except 開始分 and
            // 終了分 stores text. The order of these calls fixes the index positions: 日付 is column 0
            // and 終了日 is column 11.
            dtk.Columns.Add("日付");
            dtk.Columns.Add("曜日");
            dtk.Columns.Add("乗務形態");
            dtk.Columns.Add("運行");
            dtk.Columns.Add("種別");
            dtk.Columns.Add("開始時刻");
            dtk.Columns.Add("終了時刻");
            dtk.Columns.Add("時間");
            dtk.Columns.Add("勤務No");
            dtk.Columns.Add("管理No");

            dtk.Columns.Add("開始日");
            dtk.Columns.Add("終了日");

            // String型を指定しない
            dtk.Columns.Add("開始分", typeof(int));
            // As int columns, 開始分 and 終了分 sort and compare numerically, so minutes 60 and 100
            // order as 60, 100; as strings, "100" would sort before "60".
            dtk.Columns.Add("終了分", typeof(int));

            dtk.Columns.Add("ODO開始");
            dtk.Columns.Add("ODO終了");
            dtk.Columns.Add("走行距離");
            dtk.Columns.Add("事由");
            dtk.Columns.Add("宿泊");
            dtk.Columns.Add("宿泊場所");
            dtk.Columns.Add("やむを得ず理由");
            dtk.Columns.Add("予期し得ない理由");
            dtk.Columns.Add("その他詳細");

            dtk.Columns.Add("週開始");
            dtk.Columns.Add("出発日");
            dtk.Columns.Add("帰着日");

            dtk.Columns.Add("連続運転");
            dtk.Columns.Add("休憩積算");
            dtk.Columns.Add("判定連運");
            dtk.Columns.Add("並び");
            dtk.Columns.Add("除外分");
            dtk.Columns.Add("超６Ｈ");
            dtk.Columns.Add("通算開始");
            dtk.Columns.Add("通算終了");
            dtk.Columns.Add("出勤形態");
            dtk.Columns.Add("休憩通常");
            dtk.Columns.Add("休憩夜間");
            dtk.Columns.Add("連運数");
            dtk.Columns.Add("やむ連運数");
            dtk.Columns.Add("日中時間");
            dtk.Columns.Add("深夜時間");
            dtk.Columns.Add("法定休日時間");
            dtk.Columns.Add("除外時間");

            dtk.Columns.Add("おおむね２");
            dtk.Columns.Add("連運おおむね２");
            dtk.Columns.Add("判定おおむね２");
            dtk.Columns.Add("休積おおむね２");

            dtk.Columns.Add("除外日中");
            dtk.Columns.Add("除外深夜");
            dtk.Columns.Add("除外日中分");
            dtk.Columns.Add("除外深夜分");

            // This returns the field itself, so DGkinmu's DataContext and dtk are one object, and
            // rows added to dtk appear in the grid.
            return dtk;
        }
    }
}
