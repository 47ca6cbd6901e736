/*
 * Builds the main window's controls in code: a menu row, driver fields, a period row, a
 * work-record grid, edit and update panels, a status row and a graph canvas, stacked inside a
 * vertically scrolling panel. Handlers from other parts of the class are attached as each control
 * is created, so control fields stay null until InitializeComponent has run.
 */
using ClosedXML.Excel;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;

namespace Adoms
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // Must run before any handler or field access, since every control field is assigned
            // there.
            InitializeComponent();
        }

        //画面の部品
        private bool _contentLoaded;
        internal MainWindow Wmain;
        internal Button ButtonClose, ButtonRead, ButtonHantei, ButtonCsv, ButtonRun, ButtonTest, BtnPrev, BtnBlnk2,
            BtnSoshiki, BtnKanri, BtnHelp, BUsetmae, BUsetone, BUsetato, BUwstart, BUwclear, btnBunQ, BtnDel, BtnCut,
            BtnEdhhmmEd, BtnSthhmm30, BtnSthhmmAdd, BtnSthhmmDel, BtnEdhhmmSt, BtnEdhhmm30, BtnEdhhmmAdd,
            BtnEdhhmmDel, BtnUpdate, BtnUpGAdd;
        internal Label TBtype, TBjmtype, LBenddd, LBenddt, LbNo, LbSyuku1, LbSyuku2, LbSyuku3, LbSyuku4, LbSyuku5,
            LbSyuku6, LBWPhakutuki2_1, LBWPhakutuki2_2, LBWPhakutuki2_3, LBWPhakutuki2_4, LblMsg;
        internal TextBox TBUnm, TBuid, TBSosikinm, TBknm, TBjid, TBsono, TBkisanbi, Kno, Hi, kshhmm, Stmm, Edmm,
            ODOst, ODOed, Rkm, Yamuriyu;
        internal ComboBox CBbunsuu, SKinmu, Unkai, Jmkei, Syubet, Sthhmm, Edhhmm, Jiyuu, SStart, Syukuhaku, SBasyo,
            CBoomune, SStartyoki, Yokiriyu, CmbPercent;
        internal DatePicker DPstart, Sthi, Edhi, Shakuhist, Shakuhied;
        internal DataGrid DGkinmu;
        /// <summary>
        /// Taken from DGkinmu.Columns by index; Columns[0] is the select-button column, so
        /// Columns[4] is 乗務形態 and Columns[20] to [23] are ODO開始 to 事由.
        /// </summary>
        internal DataGridTextColumn DGTjm, odost, odoed, rkm, jiyuu;
        internal WrapPanel WPhakutuki, WPhakutuki2, WPoomune2h, WPyamu;
        internal Canvas CVone;
        /// <summary>
        /// Set as the canvas LayoutTransform, so changing its scale also changes the size the
        /// scroll viewer lays out.
        /// </summary>
        internal ScaleTransform CVXY;

        //画面の構築
        private void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;

            Wmain = this;
            Name = "Wmain";

            var root = new StackPanel();

            //メニューボタン
            var menuPanel = new WrapPanel();
            ButtonClose = new Button { Name = "ButtonClose", Content = "終了" };
            ButtonClose.Click += Button_Click_End;
            menuPanel.Children.Add(ButtonClose);
            ButtonRead = new Button { Name = "ButtonRead", Content = "調査開始" };
            ButtonRead.Click += ButtonRead_Click;
            menuPanel.Children.Add(ButtonRead);
            ButtonHantei = new Button { Name = "ButtonHantei", Content = "判定結果" };
            ButtonHantei.Click += ButtonHantei_Click;
            menuPanel.Children.Add(ButtonHantei);
            ButtonCsv = new Button { Name = "ButtonCsv", Content = "CSV入出力" };
            ButtonCsv.Click += ButtonCsv_Click;
            menuPanel.Children.Add(ButtonCsv);
            ButtonRun = new Button { Name = "ButtonRun", Content = "判定・保存" };
            ButtonRun.Click += BRClick;
            menuPanel.Children.Add(ButtonRun);
            ButtonTest = new Button { Name = "ButtonTest", Content = "テスト" };
            ButtonTest.Click += ButtonTest_Click;
            menuPanel.Children.Add(ButtonTest);
            BtnPrev = new Button { Name = "BtnPrev", Content = "3日間グラフ" };
            BtnPrev.Click += BtnPrev_Click;
            menuPanel.Children.Add(BtnPrev);
            BtnBlnk2 = new Button { Name = "BtnBlnk2" };
            menuPanel.Children.Add(BtnBlnk2);
            BtnSoshiki = new Button { Name = "BtnSoshiki", Content = "設定" };
            BtnSoshiki.Click += BtnSoshiki_Click;
            menuPanel.Children.Add(BtnSoshiki);
            BtnKanri = new Button { Name = "BtnKanri", Content = "管理" };
            BtnKanri.Click += BtnKanri_Click;
            menuPanel.Children.Add(BtnKanri);
            BtnHelp = new Button { Name = "BtnHelp", Content = "マニュアル" };
            BtnHelp.Click += BtnHelp_Click;
            menuPanel.Children.Add(BtnHelp);
            root.Children.Add(menuPanel);

            //運転者情報
            var headPanel = new WrapPanel();
            TBtype = new Label { Name = "TBtype" };
            headPanel.Children.Add(TBtype);
            TBjmtype = new Label { Name = "TBjmtype" };
            headPanel.Children.Add(TBjmtype);
            headPanel.Children.Add(new Label { Content = "運転者" });
            TBUnm = new TextBox { Name = "TBUnm", Width = 120 };
            TBUnm.TextChanged += TBUnm_TextChanged;
            headPanel.Children.Add(TBUnm);
            headPanel.Children.Add(new Label { Content = "運転者ID" });
            TBuid = new TextBox { Name = "TBuid", Width = 80 };
            headPanel.Children.Add(TBuid);
            headPanel.Children.Add(new Label { Content = "会社名" });
            TBSosikinm = new TextBox { Name = "TBSosikinm", Width = 160 };
            TBSosikinm.TextChanged += TBSosikinm_TextChanged;
            headPanel.Children.Add(TBSosikinm);
            headPanel.Children.Add(new Label { Content = "事業場名" });
            TBknm = new TextBox { Name = "TBknm", Width = 160 };
            TBknm.TextChanged += TBSosikinm_TextChanged;
            headPanel.Children.Add(TBknm);
            headPanel.Children.Add(new Label { Content = "事業場ID" });
            TBjid = new TextBox { Name = "TBjid", Width = 60 };
            headPanel.Children.Add(TBjid);
            headPanel.Children.Add(new Label { Content = "組織番号" });
            TBsono = new TextBox { Name = "TBsono", Width = 60 };
            headPanel.Children.Add(TBsono);
            headPanel.Children.Add(new Label { Content = "起算日" });
            TBkisanbi = new TextBox { Name = "TBkisanbi", Width = 80 };
            headPanel.Children.Add(TBkisanbi);
            root.Children.Add(headPanel);

            //期間指定
            var datePanel = new WrapPanel();
            datePanel.Children.Add(new Label { Content = "調査開始日" });
            DPstart = new DatePicker { Name = "DPstart", Width = 120 };
            DPstart.SelectedDateChanged += DPstart_SelectedDateChanged;
            datePanel.Children.Add(DPstart);
            LBenddd = new Label { Name = "LBenddd", Content = " ～" };
            datePanel.Children.Add(LBenddd);
            LBenddt = new Label { Name = "LBenddt", Content = "", Width = 90 };
            datePanel.Children.Add(LBenddt);
            BUsetmae = new Button { Name = "BUsetmae", Content = "前月" };
            BUsetmae.Click += BUsetmae_Click;
            datePanel.Children.Add(BUsetmae);
            BUsetone = new Button { Name = "BUsetone", Content = "期間設定" };
            BUsetone.Click += BUsetone_Click;
            datePanel.Children.Add(BUsetone);
            BUsetato = new Button { Name = "BUsetato", Content = "翌月" };
            BUsetato.Click += BUsetato_Click;
            datePanel.Children.Add(BUsetato);
            BUwstart = new Button { Name = "BUwstart", Content = "週開始設定" };
            BUwstart.Click += BUwstart_Click;
            datePanel.Children.Add(BUwstart);
            BUwclear = new Button { Name = "BUwclear", Content = "週開始クリア" };
            BUwclear.Click += BUwclear_Click;
            datePanel.Children.Add(BUwclear);
            btnBunQ = new Button { Name = "btnBunQ" };
            btnBunQ.Click += btnBunQ_Click;
            datePanel.Children.Add(btnBunQ);
            CBbunsuu = new ComboBox { Name = "CBbunsuu", Width = 60 };
            datePanel.Children.Add(CBbunsuu);
            root.Children.Add(datePanel);

            //勤務一覧（高さを決めて一覧の中でスクロールさせる）
            DGkinmu = new DataGrid { Name = "DGkinmu", AutoGenerateColumns = false, IsReadOnly = true, Height = 300 };
            DGkinmu.SetBinding(ItemsControl.ItemsSourceProperty, new Binding());
            DGkinmu.SelectedCellsChanged += DGkinmu_SelectedCellsChanged;
            var selectButton = new FrameworkElementFactory(typeof(Button));
            selectButton.SetValue(ContentControl.ContentProperty, "選択");
            selectButton.AddHandler(Button.ClickEvent, new RoutedEventHandler(BtnDPSelect_Click));
            DGkinmu.Columns.Add(new DataGridTemplateColumn { CellTemplate = new DataTemplate { VisualTree = selectButton } });
            // dtkの全51列。並びはDTK_Updateが番号で読む位置（1 日付, 3 運行, 4 乗務形態 … 43 おおむね２）に合わせる
            foreach (var colName in new[] { "日付", "曜日", "運行", "乗務形態", "種別", "開始日", "開始時刻", "終了日",
                "終了時刻", "時間", "連続運転", "休憩積算", "週開始", "出発日", "帰着日", "勤務No", "管理No", "開始分", "終了分",
                "ODO開始", "ODO終了", "走行距離", "事由", "宿泊", "宿泊場所", "やむを得ず理由", "予期し得ない理由", "判定連運",
                "並び", "除外分", "超６Ｈ", "通算開始", "通算終了", "出勤形態", "休憩通常", "休憩夜間", "連運数", "やむ連運数",
                "日中時間", "深夜時間", "法定休日時間", "除外時間", "おおむね２", "連運おおむね２", "判定おおむね２",
                "休積おおむね２", "除外日中", "除外深夜", "除外日中分", "除外深夜分", "その他詳細" })
            {
                DGkinmu.Columns.Add(new DataGridTextColumn { Header = colName, Binding = new Binding(colName) });
            }
            DGTjm = (DataGridTextColumn)DGkinmu.Columns[4];
            odost = (DataGridTextColumn)DGkinmu.Columns[20];
            odoed = (DataGridTextColumn)DGkinmu.Columns[21];
            rkm = (DataGridTextColumn)DGkinmu.Columns[22];
            jiyuu = (DataGridTextColumn)DGkinmu.Columns[23];
            root.Children.Add(DGkinmu);

            //勤務の編集
            var editPanel = new WrapPanel();
            editPanel.GotFocus += WrapPanel_GotFocus;
            LbNo = new Label { Name = "LbNo", Content = "勤務No" };
            LbNo.MouseDoubleClick += LbNo_MouseDoubleClick;
            editPanel.Children.Add(LbNo);
            Kno = new TextBox { Name = "Kno", Width = 50 };
            editPanel.Children.Add(Kno);
            BtnDel = new Button { Name = "BtnDel", Content = "削除" };
            BtnDel.Click += BtnDel_Click;
            editPanel.Children.Add(BtnDel);
            BtnCut = new Button { Name = "BtnCut", Content = "分離" };
            BtnCut.Click += BtnCut_Click;
            editPanel.Children.Add(BtnCut);
            editPanel.Children.Add(new Label { Content = "日付" });
            Hi = new TextBox { Name = "Hi", Width = 90 };
            editPanel.Children.Add(Hi);
            editPanel.Children.Add(new Label { Content = "勤務" });
            SKinmu = new ComboBox { Name = "SKinmu", Width = 90, ItemsSource = new[] { "所定労働", "所定休日", "法定休日", "休暇" } };
            SKinmu.LostFocus += SKinmu_LostFocus;
            editPanel.Children.Add(SKinmu);
            editPanel.Children.Add(new Label { Content = "運行" });
            Unkai = new ComboBox { Name = "Unkai", Width = 50, IsEditable = true };
            editPanel.Children.Add(Unkai);
            editPanel.Children.Add(new Label { Content = "乗務形態" });
            Jmkei = new ComboBox { Name = "Jmkei", Width = 90, DisplayMemberPath = "key" };
            Jmkei.SetBinding(ItemsControl.ItemsSourceProperty, new Binding());
            editPanel.Children.Add(Jmkei);
            editPanel.Children.Add(new Label { Content = "種別" });
            Syubet = new ComboBox { Name = "Syubet", Width = 90, DisplayMemberPath = "key" };
            Syubet.SetBinding(ItemsControl.ItemsSourceProperty, new Binding());
            editPanel.Children.Add(Syubet);
            editPanel.Children.Add(new Label { Content = "開始" });
            Sthi = new DatePicker { Name = "Sthi", Width = 120 };
            Sthi.SelectedDateChanged += Sthi_SelectedDateChanged;
            editPanel.Children.Add(Sthi);
            Sthhmm = new ComboBox { Name = "Sthhmm", Width = 70, IsEditable = true };
            Sthhmm.LostFocus += Sthhmm_LostFocus;
            editPanel.Children.Add(Sthhmm);
            BtnEdhhmmEd = new Button { Name = "BtnEdhhmmEd", Content = "←終了" };
            BtnEdhhmmEd.Click += BtnEdhhmmEd_Click;
            editPanel.Children.Add(BtnEdhhmmEd);
            BtnSthhmm30 = new Button { Name = "BtnSthhmm30", Content = "+30分" };
            BtnSthhmm30.Click += BtnSthhmm30_Click;
            editPanel.Children.Add(BtnSthhmm30);
            BtnSthhmmAdd = new Button { Name = "BtnSthhmmAdd", Content = "+1分" };
            BtnSthhmmAdd.Click += BtnSthhmmAdd_Click;
            editPanel.Children.Add(BtnSthhmmAdd);
            BtnSthhmmDel = new Button { Name = "BtnSthhmmDel", Content = "-1分" };
            BtnSthhmmDel.Click += BtnSthhmmDel_Click;
            editPanel.Children.Add(BtnSthhmmDel);
            editPanel.Children.Add(new Label { Content = "終了" });
            Edhi = new DatePicker { Name = "Edhi", Width = 120 };
            Edhi.SelectedDateChanged += Edhi_SelectedDateChanged;
            editPanel.Children.Add(Edhi);
            Edhhmm = new ComboBox { Name = "Edhhmm", Width = 70, IsEditable = true };
            Edhhmm.LostFocus += Edhhmm_LostFocus;
            editPanel.Children.Add(Edhhmm);
            BtnEdhhmmSt = new Button { Name = "BtnEdhhmmSt", Content = "←開始" };
            BtnEdhhmmSt.Click += BtnEdhhmmSt_Click;
            editPanel.Children.Add(BtnEdhhmmSt);
            BtnEdhhmm30 = new Button { Name = "BtnEdhhmm30", Content = "+30分" };
            BtnEdhhmm30.Click += BtnEdhhmm30_Click;
            editPanel.Children.Add(BtnEdhhmm30);
            BtnEdhhmmAdd = new Button { Name = "BtnEdhhmmAdd", Content = "+1分" };
            BtnEdhhmmAdd.Click += BtnEdhhmmAdd_Click;
            editPanel.Children.Add(BtnEdhhmmAdd);
            BtnEdhhmmDel = new Button { Name = "BtnEdhhmmDel", Content = "-1分" };
            BtnEdhhmmDel.Click += BtnEdhhmmDel_Click;
            editPanel.Children.Add(BtnEdhhmmDel);
            editPanel.Children.Add(new Label { Content = "時間" });
            kshhmm = new TextBox { Name = "kshhmm", Width = 60 };
            editPanel.Children.Add(kshhmm);
            editPanel.Children.Add(new Label { Content = "開始分" });
            Stmm = new TextBox { Name = "Stmm", Width = 60 };
            editPanel.Children.Add(Stmm);
            editPanel.Children.Add(new Label { Content = "終了分" });
            Edmm = new TextBox { Name = "Edmm", Width = 60 };
            editPanel.Children.Add(Edmm);
            root.Children.Add(editPanel);

            //更新・付帯情報
            var updatePanel = new WrapPanel();
            updatePanel.GotFocus += WrapPanel_GotFocus;
            BtnUpdate = new Button { Name = "BtnUpdate", Content = "更新" };
            BtnUpdate.Click += BtnUpdate_Click;
            updatePanel.Children.Add(BtnUpdate);
            BtnUpGAdd = new Button { Name = "BtnUpGAdd", Content = "追加" };
            BtnUpGAdd.Click += BtnUpGAdd_Click;
            updatePanel.Children.Add(BtnUpGAdd);
            updatePanel.Children.Add(new Label { Content = "事由" });
            Jiyuu = new ComboBox { Name = "Jiyuu", Width = 120, DisplayMemberPath = "key" };
            Jiyuu.SetBinding(ItemsControl.ItemsSourceProperty, new Binding());
            Jiyuu.SelectionChanged += Jiyuu_SelectionChanged;
            updatePanel.Children.Add(Jiyuu);

            WPhakutuki = new WrapPanel { Name = "WPhakutuki" };
            LbSyuku1 = new Label { Name = "LbSyuku1", Content = "■宿泊付き長距離" };
            WPhakutuki.Children.Add(LbSyuku1);
            LbSyuku2 = new Label { Name = "LbSyuku2", Content = "週開始" };
            WPhakutuki.Children.Add(LbSyuku2);
            SStart = new ComboBox { Name = "SStart", Width = 80, IsEditable = true, ItemsSource = new[] { "週開始" } };
            SStart.LostFocus += SStart_LostFocus;
            WPhakutuki.Children.Add(SStart);
            LbSyuku3 = new Label { Name = "LbSyuku3", Content = "出発日" };
            WPhakutuki.Children.Add(LbSyuku3);
            Shakuhist = new DatePicker { Name = "Shakuhist", Width = 120 };
            WPhakutuki.Children.Add(Shakuhist);
            LbSyuku4 = new Label { Name = "LbSyuku4", Content = "ODO" };
            WPhakutuki.Children.Add(LbSyuku4);
            ODOst = new TextBox { Name = "ODOst", Width = 80 };
            ODOst.LostFocus += ODOst_LostFocus;
            WPhakutuki.Children.Add(ODOst);
            LbSyuku5 = new Label { Name = "LbSyuku5", Content = "帰着日" };
            WPhakutuki.Children.Add(LbSyuku5);
            Shakuhied = new DatePicker { Name = "Shakuhied", Width = 120 };
            WPhakutuki.Children.Add(Shakuhied);
            LbSyuku6 = new Label { Name = "LbSyuku6", Content = "ODO" };
            WPhakutuki.Children.Add(LbSyuku6);
            ODOed = new TextBox { Name = "ODOed", Width = 80 };
            ODOed.LostFocus += ODOed_LostFocus;
            WPhakutuki.Children.Add(ODOed);
            updatePanel.Children.Add(WPhakutuki);

            WPhakutuki2 = new WrapPanel { Name = "WPhakutuki2" };
            LBWPhakutuki2_1 = new Label { Name = "LBWPhakutuki2_1", Content = "■運行" };
            WPhakutuki2.Children.Add(LBWPhakutuki2_1);
            LBWPhakutuki2_2 = new Label { Name = "LBWPhakutuki2_2", Content = "走行距離" };
            WPhakutuki2.Children.Add(LBWPhakutuki2_2);
            Rkm = new TextBox { Name = "Rkm", Width = 70 };
            Rkm.LostFocus += Rkm_LostFocus;
            WPhakutuki2.Children.Add(Rkm);
            LBWPhakutuki2_3 = new Label { Name = "LBWPhakutuki2_3", Content = "宿泊" };
            WPhakutuki2.Children.Add(LBWPhakutuki2_3);
            Syukuhaku = new ComboBox { Name = "Syukuhaku", Width = 50, ItemsSource = new[] { "", "有" } };
            WPhakutuki2.Children.Add(Syukuhaku);
            LBWPhakutuki2_4 = new Label { Name = "LBWPhakutuki2_4", Content = "宿泊場所" };
            WPhakutuki2.Children.Add(LBWPhakutuki2_4);
            SBasyo = new ComboBox { Name = "SBasyo", Width = 90, ItemsSource = new[] { "", "住所地外" } };
            WPhakutuki2.Children.Add(SBasyo);
            updatePanel.Children.Add(WPhakutuki2);

            WPoomune2h = new WrapPanel { Name = "WPoomune2h" };
            WPoomune2h.Children.Add(new Label { Content = "おおむね２時間" });
            CBoomune = new ComboBox { Name = "CBoomune", Width = 70, ItemsSource = new[] { "", "開始", "終了" } };
            WPoomune2h.Children.Add(CBoomune);
            updatePanel.Children.Add(WPoomune2h);

            WPyamu = new WrapPanel { Name = "WPyamu" };
            WPyamu.Children.Add(new Label { Content = "やむを得ず理由" });
            Yamuriyu = new TextBox { Name = "Yamuriyu", Width = 200 };
            WPyamu.Children.Add(Yamuriyu);
            updatePanel.Children.Add(WPyamu);

            updatePanel.Children.Add(new Label { Content = "予期し得ない事象" });
            SStartyoki = new ComboBox { Name = "SStartyoki", Width = 70, IsEditable = true };
            SStartyoki.LostFocus += SStartyoki_LostFocus;
            updatePanel.Children.Add(SStartyoki);
            updatePanel.Children.Add(new Label { Content = "理由" });
            Yokiriyu = new ComboBox { Name = "Yokiriyu", Width = 200, IsEditable = true };
            updatePanel.Children.Add(Yokiriyu);
            root.Children.Add(updatePanel);

            //メッセージ・表示倍率
            var statusPanel = new WrapPanel();
            LblMsg = new Label { Name = "LblMsg" };
            statusPanel.Children.Add(LblMsg);
            CmbPercent = new ComboBox { Name = "CmbPercent", Width = 70, ItemsSource = new[] { "50%", "75%", "100%", "125%", "150%", "200%" }, SelectedIndex = 2 };
            CmbPercent.SelectionChanged += CmbPercent_SelectionChanged;
            CmbPercent.DropDownClosed += CmbPercent_DropDownClosed;
            statusPanel.Children.Add(CmbPercent);
            var buttonMae = new Button { Name = "ButtonMae", Content = "前日" };
            buttonMae.Click += ButtonMae_Click;
            statusPanel.Children.Add(buttonMae);
            var buttonAto = new Button { Name = "ButtonAto", Content = "翌日" };
            buttonAto.Click += ButtonAto_Click;
            statusPanel.Children.Add(buttonAto);
            root.Children.Add(statusPanel);

            CVXY = new ScaleTransform();
            //グラフは4日分（縦620・横1480）の大きさを持たせ、横は自身のスクロールで、縦は画面のスクロールで見る
            CVone = new Canvas { Name = "CVone", LayoutTransform = CVXY, Width = 1480, Height = 620, HorizontalAlignment = HorizontalAlignment.Left };
            root.Children.Add(new ScrollViewer { Content = CVone, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, VerticalScrollBarVisibility = ScrollBarVisibility.Disabled });

            Content = new ScrollViewer { Content = root, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }
    }
}
