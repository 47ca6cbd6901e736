/*
 * Code-behind for a WPF settings window whose layout depends on a mode code: "tr", "bu" or "tk"
 * select truck, bus or taxi captions, panel visibility and work-form choices, and any other code
 * shows an unknown-mode caption. The constructor builds three DataTables, wraps each in its
 * default collection view for binding, and loads the organisations of the current mode from the
 * database. Choosing an organisation copies its number into TBsono, fills related fields from a
 * lookup and reloads the driver list for that number. Each database load opens its own context in
 * ent and disposes it before returning.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection.Metadata.Ecma335;
using System.Windows;

namespace ADOMS
{
    /// <summary>
    /// Settei.xaml の相互作用ロジック
    /// </summary>
    public partial class Settei : Window
    {
        /// <summary>
        /// A fresh context is assigned at the start of each load method and disposed at its end, so
        /// this field holds no open context between loads.
        /// </summary>
        Adoms.Context ent = null;
        private List<Adoms.Soshiki>? soshikis { get; set; }
        private List<Adoms.Vuntensya>? vuntensyas { get; set; }
        private List<Adoms.Unkou>? Unkous { get; set; }
        Adoms.Lib lib = new Adoms.Lib();
        private Adoms.Soshiki SoshikiN { get; set; } = new Adoms.Soshiki();
        private Adoms.Untensya UntensyaN { get; set; } = new Adoms.Untensya();
        private Adoms.Unkou UnkouN { get; set; } = new Adoms.Unkou();

        /// <summary>
        /// Organisation rows of the current mode; CreateSoshiki adds the columns, and the table is
        /// bound through its default collection view.
        /// </summary>
        DataTable tbSoshiki = new DataTable();
        DataTable tbUntensya = new DataTable();
        DataTable tbJmkei = new DataTable();
        /// <summary>
        /// Mode code that SetSosiki compares with each organisation's type.
        /// </summary>
        string strTypeMode;
        public string IsRet { get; private set; } = "";

        public Settei(string strType)
        {
            InitializeComponent();
            // Stored before the empty or null default is applied, so the SetSosiki call further
            // down filters with the argument as it was passed; the defaulted value is stored again
            // after the three tables are set up.
            strTypeMode = strType;
            if (strType == "" | strType is null)
            {
                strType = "tr";
            }
            // CreateSoshiki must run before the sort is added, because sorting the view by 会社名
            // needs that column to exist; the DataContext is then replaced by the default view so
            // the sort applies to what the control shows.
            TBSosikinm.DataContext = this.CreateSoshiki();
            var collectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(this.tbSoshiki);
            TBSosikinm.DataContext = collectionView;
            collectionView.SortDescriptions.Add(new System.ComponentModel.SortDescription("会社名", System.ComponentModel.ListSortDirection.Ascending));
            this.SetSosiki();

            LBuntensya.DataContext = this.CreateUntensya();
            var collectionView1 = System.Windows.Data.CollectionViewSource.GetDefaultView(this.tbUntensya);
            LBuntensya.DataContext = collectionView1;
            collectionView1.SortDescriptions.Add(new System.ComponentModel.SortDescription("運転者名", System.ComponentModel.ListSortDirection.Ascending));
            // Returns without loading while TBsono is empty, which leaves the driver table with
            // columns but no rows until an organisation is chosen.
            this.SetUntensya();
            Jmkei.DataContext = this.CreateJmkei();
            var collectionView2 = System.Windows.Data.CollectionViewSource.GetDefaultView(this.tbJmkei);
            Jmkei.DataContext = collectionView2;
            // Emptied before the mode switch adds its fixed rows; this view has no sort, so the
            // rows appear in the order they are added.
            tbJmkei.Clear();
            strTypeMode = strType;
            // Baseline layout for every mode; each case below changes only what differs, and the
            // default case keeps this layout as it is.
            WPjmkeitai.Visibility = Visibility.Hidden;
            PanelBusKs.Visibility = Visibility.Collapsed;
            PanelY1M0.Visibility = Visibility.Visible;
            PanelY1M1_0.Visibility = Visibility.Visible;
            PanelY1M1_1.Visibility = Visibility.Visible;
            PanelY1M1_2.Visibility = Visibility.Visible;
            PanelY1M1_3.Visibility = Visibility.Visible;
            PanelY1M1_4.Visibility = Visibility.Visible;
            PanelY1M1_5.Visibility = Visibility.Visible;
            PanelW52_0.Visibility = Visibility.Collapsed;
            PanelW52_1.Visibility = Visibility.Collapsed;
            PanelW52_2.Visibility = Visibility.Collapsed;
            PanelW52_3.Visibility = Visibility.Collapsed;
            PanelH4_0.Visibility = Visibility.Collapsed;
            PanelH4_1.Visibility = Visibility.Collapsed;
            PanelH4_2.Visibility = Visibility.Collapsed;
            PanelH4_3.Visibility = Visibility.Collapsed;
            PanelH4_4.Visibility = Visibility.Collapsed;
            LBCHksencyo.Content = "拘束時間の月・年の延長協定を締結する　";
            LBPanelY1M1_0.Content = "拘束時間１年・１か月設定";

            switch (strType)
            {
                case "tr":
                    TBtype.Content = "トラック";
                    PanelY1M1_2b.Content = "284H超連続";
                    PanelY1M1_4a.Content = "284H超過の年回数";
                    PanelY1M1_4b.Content = "284H超の連続回数";
                    Lbh284ov12.Content = "3300";
                    PanelY1M1_2b.Visibility = Visibility.Visible;
                    PanelY1M1_2bb.Visibility = Visibility.Collapsed;
                    PanelH4_5.Visibility = Visibility.Collapsed;
                    PanelH4_5b.Visibility = Visibility.Collapsed;
                    PanelY1M1_6.Visibility = Visibility.Collapsed;
                    PanelY1M1_7.Visibility = Visibility.Collapsed;
                    PanelY1M1_8.Visibility = Visibility.Collapsed;
                    PanelY1M1_9.Visibility = Visibility.Collapsed;
                    PanelW52_41.Visibility = Visibility.Collapsed;
                    PanelW52_42.Visibility = Visibility.Collapsed;
                    PanelW52_43.Visibility = Visibility.Collapsed;
                    break;
                case "bu":
                    TBtype.Content = "バス";
                    WPjmkeitai.Visibility = Visibility.Visible;
                    PanelBusKs.Visibility = Visibility.Visible;
                    PanelY1M1_2b.Content = "281H超連続";
                    PanelY1M1_4a.Content = "281H/月の超過は連続４回以内";
                    PanelY1M1_4b.Content = "１か月の拘束時間の延長は、294時間以内";
                    TBmaxtsukioversuu.Visibility = Visibility.Collapsed;
                    Lbh284ov12.Content = "3400";
                    LbhhrtmOv.Content = "2080";
                    PanelY1M1_2b.Visibility = Visibility.Visible;
                    lb7kai.Visibility = Visibility.Collapsed;
                    PanelY1M1_2bb.Visibility = Visibility.Collapsed;
                    PanelY1M1_6.Visibility = Visibility.Collapsed;
                    PanelY1M1_7.Visibility = Visibility.Collapsed;
                    PanelY1M1_8.Visibility = Visibility.Collapsed;
                    PanelY1M1_9.Visibility = Visibility.Collapsed;
                    LBJm.Content = "　バス乗務形態";
                    // Bus work-form choices; column 0 is key and column 1 is 乗務形態, in the order
                    // CreateJmkei added them, and key 0 is a blank first entry.
                    DataRow dr = tbJmkei.NewRow();
                    dr[0] = "0";
                    dr[1] = "";
                    tbJmkei.Rows.Add(dr);
                    dr = tbJmkei.NewRow();
                    dr[0] = "1";
                    dr[1] = "乗合バス";
                    tbJmkei.Rows.Add(dr);
                    dr = tbJmkei.NewRow();
                    dr[0] = "2";
                    dr[1] = "臨時バス";
                    tbJmkei.Rows.Add(dr);
                    dr = tbJmkei.NewRow();
                    dr[0] = "3";
                    dr[1] = "貸切バス";
                    tbJmkei.Rows.Add(dr);
                    dr = tbJmkei.NewRow();
                    dr[0] = "4";
                    dr[1] = "高速バス";
                    tbJmkei.Rows.Add(dr);
                    break;
                // Taxi mode hides PanelY1M1_2, PanelY1M1_4 and PanelY1M1_5 from the baseline and
                // shows PanelY1M1_6 to PanelY1M1_9, which the truck and bus cases keep collapsed.
                case "tk":
                    TBtype.Content = "タクシー";
                    WPjmkeitai.Visibility = Visibility.Visible;
                    LBJm.Content = "　　タクシー乗務形態";
                    PanelY1M1_2.Visibility = Visibility.Collapsed;
                    PanelY1M1_2b.Visibility = Visibility.Visible;
                    PanelY1M1_2bb.Visibility = Visibility.Collapsed;
                    PanelH4_5.Visibility = Visibility.Collapsed;
                    PanelH4_5b.Visibility = Visibility.Collapsed;
                    PanelY1M1_4.Visibility = Visibility.Collapsed;
                    PanelY1M1_5.Visibility = Visibility.Collapsed;
                    PanelY1M1_6.Visibility = Visibility.Visible;
                    PanelY1M1_7.Visibility = Visibility.Visible;
                    PanelY1M1_8.Visibility = Visibility.Visible;
                    PanelY1M1_9.Visibility = Visibility.Visible;
                    PanelW52_41.Visibility = Visibility.Collapsed;
                    PanelW52_42.Visibility = Visibility.Collapsed;
                    PanelW52_43.Visibility = Visibility.Collapsed;
                    DataRow dr0 = tbJmkei.NewRow();
                    dr0[0] = "0";
                    dr0[1] = "";
                    tbJmkei.Rows.Add(dr0);
                    dr0 = tbJmkei.NewRow();
                    dr0[0] = "1";
                    dr0[1] = "日勤勤務";
                    tbJmkei.Rows.Add(dr0);
                    dr0 = tbJmkei.NewRow();
                    dr0[0] = "2";
                    dr0[1] = "隔日勤務";
                    tbJmkei.Rows.Add(dr0);
                    dr0 = tbJmkei.NewRow();
                    dr0[0] = "3";
                    dr0[1] = "車庫待ち日勤勤務";
                    tbJmkei.Rows.Add(dr0);
                    dr0 = tbJmkei.NewRow();
                    dr0[0] = "4";
                    dr0[1] = "車庫待ち隔日勤務";
                    tbJmkei.Rows.Add(dr0);
                    dr0 = tbJmkei.NewRow();
                    dr0[0] = "5";
                    dr0[1] = "ハイヤー";
                    tbJmkei.Rows.Add(dr0);
                    // Checked right after the rows are added, so PanelY1M1_2bb becomes visible
                    // only if the combo box text already reads 車庫待ち隔日勤務 during construction;
                    // otherwise it stays collapsed as set above.
                    if (Jmkei.Text == "車庫待ち隔日勤務")
                    {
                        PanelY1M1_2bb.Visibility = Visibility.Visible;
                    }
                    break;
                default:
                    TBtype.Content = "モード不明";
                    break;
            }
        }
        /// <summary>
        /// Adds the two columns that the mode switch fills by position; a second call would throw
        /// because DataTable rejects duplicate column names.
        /// </summary>
        private DataTable CreateJmkei()
        {
            this.tbJmkei.Columns.Add("key");
            this.tbJmkei.Columns.Add("乗務形態");
            return this.tbJmkei;
        }
        private DataTable CreateSoshiki()
        {
            this.tbSoshiki.Columns.Add("key");
            this.tbSoshiki.Columns.Add("組織番号");
            this.tbSoshiki.Columns.Add("会社名");
            this.tbSoshiki.Columns.Add("会社ID");
            return this.tbSoshiki;
        }
        private DataTable CreateUntensya()
        {
            this.tbUntensya.Columns.Add("uid");
            this.tbUntensya.Columns.Add("運転者名");
            return this.tbUntensya;
        }
        /// <summary>
        /// Reads at most 500 organisations of every type, ordered by knm, and keeps only those
        /// whose type equals strTypeMode, so the table can hold fewer than 500 rows even when more
        /// match. key is a running count of kept rows: if the second of three rows read has another
        /// type, the kept rows get keys 0 and 1. 会社名 joins knm and jnm with one space.
        /// </summary>
        private void SetSosiki()
        {
            tbSoshiki.Clear();
            ent = new Adoms.Context();
            soshikis = ent.Soshiki.OrderBy(t => t.knm).Take(500).ToList();
            int i = 0;
            foreach (var soshiki in soshikis)
            {
                if (soshiki.type == strTypeMode)
                {
                    DataRow dr = tbSoshiki.NewRow();
                    dr["key"] = i;
                    dr["組織番号"] = soshiki.sono;
                    dr["会社名"] = soshiki.knm + " " + soshiki.jnm;
                    dr["会社ID"] = soshiki.kid;
                    tbSoshiki.Rows.Add(dr);
                    i++;
                }
            }
            ent.Dispose();
        }
        /// <summary>
        /// Loads up to 500 drivers whose Sono equals the text of TBsono, ordered by Unm, and
        /// replaces the previous rows; with an empty TBsono it returns before clearing, so the
        /// earlier list stays in place.
        /// </summary>
        private void SetUntensya()
        {
            if (TBsono.Text == "")
            {
                return;
            }
            tbUntensya.Clear();
            ent = new Adoms.Context();
            vuntensyas = ent.Vuntensya.Where(t => t.Sono.Equals(TBsono.Text)).OrderBy(t => t.Unm).Take(500).ToList();
            int i = 0;
            foreach (var untensya in vuntensyas)
            {
                DataRow dr = tbUntensya.NewRow();
                dr["uid"] = untensya.Uid;
                dr["運転者名"] = untensya.Unm;
                tbUntensya.Rows.Add(dr);
                i++;
            }
            ent.Dispose();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs when the organisation selection changes. The selected value becomes the
        /// organisation number in TBsono, and the later steps read that text, so it must be set
        /// first. LookupSosiki's result is read by position: index 4 fills TBjid, 19 the work form
        /// and 21 CBtype, and DPstart is cleared. SetUntensya runs last so that it queries with the
        /// new number.
        /// </summary>
        private void TBSosikinm_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Any exception inside this block ends the remaining steps and is discarded without a
            // message, so fields already assigned keep their new values.
            try
            {
                if (TBSosikinm.SelectedValue != null)
                {
                    TBsono.Text = TBSosikinm.SelectedValue.ToString();
                    GetSoshiki(TBsono.Text);
                    var sosiki = lib.LookupSosiki(TBsono.Text);
                    TBjid.Text = sosiki[4];
                    DPstart.Text = "";
                    Jmkei.Text = sosiki[19];
                    CBtype.Text = sosiki[21];
                    SetUntensya();
                }
            }
            catch { }
        }
    }
}
