/*
 * Runs a maintenance window for the SQLite database adomsdb.sqlite3 in the current working
 * directory. It has three cascading lists: organizations, then the drivers of the selected
 * organization, then the distinct judgment dates of the selected driver. Each list is backed by a
 * DataTable whose "key" column holds the row's load position, and a list's SelectedIndex is looked
 * up against that column. Picking a date fills strYYYYMMDD and strUid, which the delete button
 * then uses. Other buttons back up, restore or upgrade the database file, and create desktop
 * shortcuts. Every query opens a new Context and disposes it when the load finishes.
 */
using ClosedXML.Excel;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Adoms;

/// <summary>
/// Kanri.xaml の相互作用ロジック
/// </summary>
public partial class Kanri : Window
{
    /// <summary>
    /// Reassigned with a new Context at the start of each load or delete and disposed at its end,
    /// so no context is kept between handlers.
    /// </summary>
    private Context ent;
    private List<Kinmu> Kinmus { get; set; }
    private List<Unkou> unkou { get; set; }
    private List<Config> configs { get; set; }
    /// <summary>
    /// Last query result for each list; each reload overwrites it and reads it only while refilling
    /// the matching DataTable.
    /// </summary>
    private List<Soshiki> soshikis { get; set; }
    private List<Vuntensya> vuntensyas { get; set; }
    /// <summary>
    /// Used here only by btnNewdb_Click to insert configuration rows.
    /// </summary>
    Lib lib = new();

    /// <summary>
    /// Holds the tracked entity that btnHanDel_Click fetches just before removing it.
    /// </summary>
    private Unkou UnkouN { get; set; } = new();
    private Config ConfigN { get; set; } = new();


    /// <summary>
    /// The three tables behind LB1, LB2 and LB3. Columns are added without a type, so they hold
    /// strings, and "key" holds the load position as text, e.g. "0", "1", "2".
    /// </summary>
    DataTable tbSoshiki = new();
    DataTable tbVuntensya = new();
    DataTable tbUnkou = new();
    /// <summary>
    /// Adds the columns to the shared field table. This runs once, from the constructor; adding the
    /// same column names again to a DataTable throws DuplicateNameException.
    /// </summary>
    private DataTable CreateSoshiki()
    {
        tbSoshiki.Columns.Add("key");
        tbSoshiki.Columns.Add("組織番号");
        tbSoshiki.Columns.Add("事業場名");
        return tbSoshiki;
    }
    private DataTable CreateVuntensya()
    {
        tbVuntensya.Columns.Add("key");
        tbVuntensya.Columns.Add("運転者ID");
        tbVuntensya.Columns.Add("運転者名");
        return tbVuntensya;
    }
    private DataTable CreateUnkou()
    {
        tbUnkou.Columns.Add("key");
        tbUnkou.Columns.Add("判定日");
        tbUnkou.Columns.Add("運転者ID");
        return tbUnkou;
    }

    /// <summary>
    /// Judgment date of the selected LB3 row, in the yyyymmdd form stored in Unkou. Together with
    /// strUid it limits what btnHanDel_Click deletes.
    /// </summary>
    string strYYYYMMDD = "";

    /// <summary>
    /// Driver ID of the selected LB3 row. While it is empty, btnHanDel_Click deletes nothing; it is
    /// set by LB3_SelectionChanged and reset after each delete.
    /// </summary>
    string strUid = "";


    /// <summary>
    /// Columns must exist before any rows are added, so each Create call comes before its table is
    /// filled. Only the organization list is loaded here; the other two fill as selections are
    /// made.
    /// </summary>
    public Kanri()
    {
        InitializeComponent();

        //組織  データグリッドの設定
        LB1.DataContext = CreateSoshiki();
        // 一覧は読込順（問合せの名前順）のまま表示する。SelectedIndex を key（読込順）で引くので、
        // 画面側で並べ替えない（カルチャ順の並べ替えは SQLite の順と異なり、別の行を引いてしまう）
        System.ComponentModel.ICollectionView cbSoshiki = CollectionViewSource.GetDefaultView(tbSoshiki);
        // The view wraps the same table, so later Clear and Rows.Add calls on tbSoshiki show up in
        // LB1 without rebinding.
        LB1.DataContext = cbSoshiki;
        // Loads the organization rows now that the table has its columns.
        LB1_SelectionChanged_Run();

        //運転者  データグリッドの設定
        tbVuntensya.Clear();
        // Columns are added after the Clear above, so the table starts empty with its three
        // columns.
        LB2.DataContext = CreateVuntensya();
        System.ComponentModel.ICollectionView cbVuntensya = CollectionViewSource.GetDefaultView(tbVuntensya);
        LB2.DataContext = cbVuntensya;

        //運行  データグリッドの設定
        tbUnkou.Clear();
        // Columns are added here for the same reason as the driver table above.
        LB3.DataContext = CreateUnkou();
        System.ComponentModel.ICollectionView cbUnkou = CollectionViewSource.GetDefaultView(tbUnkou);
        LB3.DataContext = cbUnkou;
        // Rows are added in the ascending yyyymmdd order of the query. For date strings that sort
        // the same way here, view position stays equal to "key", so SelectedIndex still finds the
        // right row.
        cbUnkou.SortDescriptions.Add(new System.ComponentModel.SortDescription("判定日", System.ComponentModel.ListSortDirection.Ascending));

    }

    private void ButtonClose_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Maps the chosen position to its organization number and loads that organization's drivers.
    /// For example, picking the third entry gives index 2, which matches the row with key "2". When
    /// nothing is selected the index is -1, no row matches, and strSono stays empty for the query.
    /// </summary>
    private void LB1_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        int index = LB1.SelectedIndex;

        string strSono = "";
        strYYYYMMDD = "";

        // "key" is a string column, so the index is compared as quoted text.
        DataRow[] dr = tbSoshiki.Select("key = '" + index + "'");
        foreach (DataRow item in dr)
        {
            strSono = item["組織番号"].ToString();
            // Keys are unique within one load, so only the first match is used.
            break;
        }

        //運転者
        tbVuntensya.Clear();
        ent = new();
        // Loads at most 500 drivers, ordered by name. Their keys restart at 0 so they line up with
        // LB2 positions.
        vuntensyas = ent.Vuntensya
                .Where(t => t.Sono.Equals(strSono))
                .OrderBy(t => t.Unm)
                .Take(500)
                .ToList();
        int icount = 0;

        foreach (var dr0 in vuntensyas)
        {
            DataRow dr2 = tbVuntensya.NewRow();
            dr2["key"] = icount;
            dr2["運転者ID"] = dr0.Uid;
            dr2["運転者名"] = dr0.Unm;
            tbVuntensya.Rows.Add(dr2);
            icount += 1;
        }

        // リソースを解放する
        ent.Dispose();

        //運転者がクリアされるので　運行をクリアする
        tbUnkou.Clear();
    }

    /// <summary>
    /// Delegates to LB2_SelectionChanged_Run so that btnHanDel_Click can refresh the date list the
    /// same way.
    /// </summary>
    private void LB2_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        LB2_SelectionChanged_Run();
    }


    //判定履歴行削除
    private void btnHanDel_Click(object sender, RoutedEventArgs e)
    {
        // Proceeds only after a date row has been picked in LB3. It loads every Unkou row for that
        // driver and date (at most 5000), removes each one, and commits them together.
        if (strUid != "")
        {
            //データがない場合の対応
            ent = new();
            unkou = ent.Unkou
                .Where(t => t.Uid.Equals(strUid) && t.yyyymmdd.Equals(strYYYYMMDD))
                .OrderBy(t => t.yyyymmdd)
                .Take(5000)
                .ToList();
            foreach (var u in unkou)
            {
                // Re-reads each row by Unkouno through the context. Single throws
                // InvalidOperationException when no row, or more than one, has that number; that
                // exception is not caught here.
                UnkouN = ent.Unkou.Single(t => t.Unkouno.Equals(u.Unkouno));
                //データベースから削除
                ent.Remove(UnkouN);

            }
            // One SaveChanges writes all the removals queued in the loop.
            ent.SaveChanges();

            // リソースを解放する
            ent.Dispose();
        }

        // Cleared so that a second click deletes nothing until another date is picked.
        strYYYYMMDD = "";
        strUid = "";

        // 運行をクリアする
        LB2_SelectionChanged_Run();

    }

    /// <summary>
    /// Clears both values first, so an index with no matching row, such as -1 after the table is
    /// cleared, leaves them empty and disables delete.
    /// </summary>
    private void LB3_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        int index = LB3.SelectedIndex;

        strYYYYMMDD = "";
        strUid = "";

        DataRow[] dr = tbUnkou.Select("key = '" + index + "'");
        foreach (DataRow item in dr)
        {
            strYYYYMMDD = item["判定日"].ToString();
            strUid = item["運転者ID"].ToString();
            break;
        }
    }

    /// <summary>
    /// Reloads at most 500 organizations, ordered by knm, with keys counting up from 0. Any
    /// exception from the query or the fill is shown under a title asking for the database to be
    /// brought up to date, and the table stays cleared or partly filled.
    /// </summary>
    private void LB1_SelectionChanged_Run()
    {
        try
        {
            //組織
            tbSoshiki.Clear();

            ent = new();
            soshikis = ent.Soshiki
                .OrderBy(t => t.knm)
                .Take(500)
                .ToList();


            int icount = 0;
            foreach (var dr0 in soshikis)
            {
                DataRow dr2 = tbSoshiki.NewRow();
                dr2["key"] = icount;
                dr2["組織番号"] = dr0.sono;
                dr2["事業場名"] = dr0.knm;
                tbSoshiki.Rows.Add(dr2);
                icount++;
            }

            // リソースを解放する
            ent.Dispose();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "DBを最新化して下さい(k001)", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    /// <summary>
    /// Finds the driver ID of the selected LB2 row and lists that driver's distinct Unkou dates in
    /// LB3, with keys 0, 1, 2 and so on.
    /// </summary>
    private void LB2_SelectionChanged_Run()
    {
        int index2 = LB2.SelectedIndex;

        // This local hides the field of the same name, so the lookups below read and change only
        // the local.
        string strUid = "";
        strYYYYMMDD = "";
        strUid = "";

        DataRow[] dr1 = tbVuntensya.Select("key = '" + index2 + "'");
        foreach (DataRow item in dr1)
        {
            strUid = item["運転者ID"].ToString();
            break;
        }

        //運行
        tbUnkou.Clear();

        ent = new();
        // The ascending yyyymmdd order is what makes the adjacent-duplicate check below enough to
        // drop repeats.
        unkou = ent.Unkou
            .Where(t => t.Uid.Equals(strUid))
            .OrderBy(t => t.yyyymmdd)
            .Take(5000)
            .ToList();

        int icount = 0;
        string str2date = "";
        foreach (var dr0 in unkou)
        {
            // Equal dates arrive next to each other, so only the first row of each run is added.
            // For dates A, A, B this gives two table rows, with keys 0 and 1.
            if (str2date != dr0.yyyymmdd)
            {
                DataRow dr2 = tbUnkou.NewRow();
                dr2["key"] = icount;
                dr2["判定日"] = dr0.yyyymmdd;
                dr2["運転者ID"] = dr0.Uid;
                tbUnkou.Rows.Add(dr2);
                icount += 1;

                //日付が同じデータは重複にならないようにする
                str2date = dr0.yyyymmdd;
            }
        }

        // リソースを解放する
        ent.Dispose();

    }

    /// <summary>
    /// Only fills TBInFile; btnRestore_Click reads the path from there.
    /// </summary>
    private void btnInFile_Click(object sender, RoutedEventArgs e)
    {
        Microsoft.Win32.OpenFileDialog dialog = new()
        {
            Filter = "DBファイル (*.sqlite3)|*.sqlite3"
        };
        bool? result = dialog.ShowDialog();
        if (result == true)
        {
            TBInFile.Text = dialog.FileName;
        }

    }

    /// <summary>
    /// Copies the database file from the current directory into the chosen folder, naming the copy
    /// "backup" followed by the 14-digit time stamp and ".sqlite3". Errors from the copy, such as a
    /// folder that does not exist, are shown in a message.
    /// </summary>
    private void BtnBackup_Click(object sender, RoutedEventArgs e)
    {
        DateTime dateTime = DateTime.Now;
        if (TBoutdir.Text == "")
        {
            System.Windows.MessageBox.Show("出力先を指定して下さい(k001)", "入力して下さい", MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }
        string curDir = Directory.GetCurrentDirectory();
        string dataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\datatec";
        string sourcePath = curDir + @"\adomsdb.sqlite3";
        if (!File.Exists(sourcePath)) // ファイルの存在を確認
        {
            System.Windows.MessageBox.Show("DBが見つかりません", "セットアップして下さい", MessageBoxButton.OK, MessageBoxImage.Error);
            sourcePath = curDir + @"\adomsdb.sqlite3";
            return;
        }


        try
        {
            // 時間をファイル名に付加する
            var outfileName = TBoutdir.Text + @"\backup" + dateTime.ToString("yyyyMMddHHmmss") + ".sqlite3";
            // Overwrite only matters if two backups are taken within the same second.
            File.Copy(sourcePath, outfileName, true);
            System.Windows.MessageBox.Show("保存しました。 " + outfileName, "お知らせ", MessageBoxButton.OK, MessageBoxImage.Information);
        }
        catch (Exception ex)
        {

            System.Windows.MessageBox.Show(ex.Message, "バックアップ失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);

        }
    }

    /// <summary>
    /// Copies the chosen file over adomsdb.sqlite3 in the current directory, then reloads the
    /// organization list from the restored data.
    /// </summary>
    private void btnRestore_Click(object sender, RoutedEventArgs e)
    {
        string sourcePath = TBInFile.Text;
        // 実行パスを取得
        string curDir = Directory.GetCurrentDirectory();
        string dataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\datatec";

        // ファイルの存在を確認
        string path = curDir + @"\adomsdb.sqlite3";

        // An empty or mistyped path also fails this check, so the restore stops with a message.
        if (!File.Exists(sourcePath))
        {
            System.Windows.MessageBox.Show("DBが見つかりません", "指定して下さい", MessageBoxButton.OK, MessageBoxImage.Error);
            return;
        }

        try
        {
            // Overwrite is true, so the current database is replaced without a copy of it being
            // kept.
            // 接続プールが開いたままのファイルは上書きできないので、先にプールを閉じる
            SqliteConnection.ClearAllPools();
            File.Copy(sourcePath, path, true);
            System.Windows.MessageBox.Show("復元しました。 ", "お知らせ", MessageBoxButton.OK, MessageBoxImage.Information);

            //設定値を持っているので　組織選択のrunを復元して
            LB1_SelectionChanged_Run();

        }
        catch (Exception ex)
        {

            System.Windows.MessageBox.Show(ex.Message, "復元に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);

        }
    }

    //ショートカットを作成
    private void ButtonShortcut_Click(object sender, RoutedEventArgs e)
    {

        //ショートカットを作成    
        //指定ディレクトリも取得する
        var pwd = System.IO.Directory.GetCurrentDirectory();
        // On Yes, creates three desktop shortcuts. Each points to adoms.exe in the current
        // directory and passes a different argument: "tr", "bu" and "tk". The shell object is
        // created from a COM CLSID, and its members are called by name through InvokeMember.
        if (MessageBox.Show
            ("デスクトップにショートカットを作成しますか？", " ソフトの実行が成功しました",
            MessageBoxButton.YesNo) == MessageBoxResult.Yes
            )
        {

            // Resolves the COM class from its CLSID; the created object must provide
            // CreateShortcut.
            Type t = Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"));
            dynamic shell = Activator.CreateInstance(t);
            var tmpdir = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            string path = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + @"\遵守状況トラック.lnk";
            string targetPath = System.Reflection.Assembly.GetEntryAssembly().Location;

            // Overrides the entry assembly location, so the shortcut targets adoms.exe in the
            // working directory.
            targetPath = pwd + @"\adoms.exe";

            // CreateShortcut returns an object for the .lnk path; the properties set below reach
            // the file only when Save is called.
            object shortcut = t.InvokeMember("CreateShortcut", BindingFlags.InvokeMethod, null, shell, new object[] { path });
            t.InvokeMember("TargetPath", BindingFlags.SetProperty, null, shortcut, new object[] { targetPath });
            t.InvokeMember("Arguments", BindingFlags.SetProperty, null, shortcut, new object[] { "tr" });
            // ",0" selects the first icon in the executable.
            t.InvokeMember("IconLocation", BindingFlags.SetProperty, null, shortcut, new object[] { targetPath + ",0" });
            t.InvokeMember("WorkingDirectory", BindingFlags.SetProperty, null, shortcut, new object[] { pwd }); //作業ディレクトリ
            t.InvokeMember("Save", BindingFlags.InvokeMethod, null, shortcut, null);
            // Releases both COM objects now rather than waiting for garbage collection.
            Marshal.FinalReleaseComObject(shortcut);
            Marshal.FinalReleaseComObject(shell);

            // -------------


            Type t2 = Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"));
            // Repeats the same steps for the second shortcut, which passes "bu".
            dynamic shell2 = Activator.CreateInstance(t2);
            var tmpdir2 = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            string path2 = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + @"\遵守状況バス.lnk";
            string targetPath2 = System.Reflection.Assembly.GetEntryAssembly().Location;

            targetPath2 = pwd + @"\adoms.exe";

            object shortcut2 = t2.InvokeMember("CreateShortcut", BindingFlags.InvokeMethod, null, shell2, new object[] { path2 });
            t2.InvokeMember("TargetPath", BindingFlags.SetProperty, null, shortcut2, new object[] { targetPath2 });
            t2.InvokeMember("Arguments", BindingFlags.SetProperty, null, shortcut2, new object[] { "bu" });
            t2.InvokeMember("IconLocation", BindingFlags.SetProperty, null, shortcut2, new object[] { targetPath2 + ",0" });
            t2.InvokeMember("WorkingDirectory", BindingFlags.SetProperty, null, shortcut2, new object[] { pwd }); //作業ディレクトリ
            t2.InvokeMember("Save", BindingFlags.InvokeMethod, null, shortcut2, null);
            Marshal.FinalReleaseComObject(shortcut2);
            Marshal.FinalReleaseComObject(shell2);

            // -------------


            Type t3 = Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"));
            // Repeats the same steps for the third shortcut, which passes "tk".
            dynamic shell3 = Activator.CreateInstance(t3);
            var tmpdir3 = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            string path3 = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + @"\遵守状況タクシー.lnk";
            string targetPath3 = System.Reflection.Assembly.GetEntryAssembly().Location;

            targetPath3 = pwd + @"\adoms.exe";

            object shortcut3 = t3.InvokeMember("CreateShortcut", BindingFlags.InvokeMethod, null, shell3, new object[] { path3 });
            t3.InvokeMember("TargetPath", BindingFlags.SetProperty, null, shortcut3, new object[] { targetPath3 });
            t3.InvokeMember("Arguments", BindingFlags.SetProperty, null, shortcut3, new object[] { "tk" });
            t3.InvokeMember("IconLocation", BindingFlags.SetProperty, null, shortcut3, new object[] { targetPath3 + ",0" });
            t3.InvokeMember("WorkingDirectory", BindingFlags.SetProperty, null, shortcut3, new object[] { pwd }); //作業ディレクトリ
            t3.InvokeMember("Save", BindingFlags.InvokeMethod, null, shortcut3, null);
            Marshal.FinalReleaseComObject(shortcut3);
            Marshal.FinalReleaseComObject(shell3);
        }
    }

    /// <summary>
    /// Upgrades the schema in place. It adds columns one statement at a time, rebuilds the
    /// vunkoukei view, and then inserts configuration rows.
    /// </summary>
    private void btnNewdb_Click(object sender, RoutedEventArgs e)
    {
        // ファイルパスを作る
        string curDir = Directory.GetCurrentDirectory();
        string dataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\datatec";
        // ファイルの存在を確認
        if (!File.Exists(curDir + @"\adomsdb.sqlite3"))
        {
            System.Windows.MessageBox.Show("DBが見つかりません", "セットアップして下さい", MessageBoxButton.OK, MessageBoxImage.Error);
            @curDir = curDir + @"\adomsdb.sqlite3";
            return;
        }
        //--------------------------------------------
        // 類似項目
        DbSql("ALTER TABLE soshiki ADD COLUMN smachisuu[INTEGER];");
        // Each statement runs on its own connection through DbSql, which discards errors. On a
        // database that already has a column, that ALTER fails quietly and the rest still run, so
        // this button can be pressed more than once.
        DbSql("ALTER TABLE soshiki ADD COLUMN busknr[TEXT];");
        DbSql("ALTER TABLE soshiki ADD COLUMN encyo4w[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hh284ov01[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hh284ov02[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hh284ov03[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hh284ov04[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hh284ov05[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hh284ov06[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hh284ov07[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hh284ov08[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hh284ov09[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hh284ov10[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hh284ov11[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hh284ov12[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hh284ov13[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hhrtm01[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hhrtm02[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hhrtm03[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hhrtm04[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hhrtm05[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hhrtm06[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hhrtm07[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hhrtm08[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hhrtm09[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hhrtm10[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hhrtm11[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hhrtm12[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN hhrtm13[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN jmkei[TEXT];");
        DbSql("ALTER TABLE soshiki ADD COLUMN type[TEXT];");
        DbSql("ALTER TABLE soshiki ADD COLUMN wh284ov01[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN wh284ov02[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN wh284ov03[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN wh284ov04[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN wh284ov05[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN wh284ov06[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN wh284ov07[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN wh284ov08[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN wh284ov09[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN wh284ov10[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN wh284ov11[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN wh284ov12[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN wh284ov13[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN whrtm01[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN whrtm02[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN whrtm03[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN whrtm04[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN whrtm05[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN whrtm06[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN whrtm07[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN whrtm08[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN whrtm09[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN whrtm10[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN whrtm11[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN whrtm12[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN whrtm13[INTEGER];");
        DbSql("ALTER TABLE soshiki ADD COLUMN yobi1[TEXT];");
        DbSql("ALTER TABLE soshiki ADD COLUMN yobi2[TEXT];");
        DbSql("ALTER TABLE soshiki ADD COLUMN yobi3[TEXT];");
        DbSql("ALTER TABLE soshiki ADD COLUMN yobi4[TEXT];");
        DbSql("ALTER TABLE soshiki ADD COLUMN yobi5[TEXT];");

        // 類似項目
        DbSql("ALTER TABLE unkou ADD COLUMN oomune2sekisanmm[INTEGER];");
        DbSql("ALTER TABLE unkou ADD COLUMN oomune2han[TEXT];");
        DbSql("ALTER TABLE unkou ADD COLUMN oomune2ren[INTEGER];");
        DbSql("ALTER TABLE unkou ADD COLUMN oomune2[TEXT];");

        //19以上割り
        DbSql("ALTER TABLE unkou ADD COLUMN jyogaishin[TEXT];");
        DbSql("ALTER TABLE unkou ADD COLUMN jyogaini[TEXT];");

        //両方入れる
        DbSql("ALTER TABLE unkou ADD COLUMN jyogaishinmm[TEXT];");
        DbSql("ALTER TABLE unkou ADD COLUMN jyogaihimm[TEXT];");

        // unkoukei gets the same two columns as unkou; the view below selects them from unkoukei.
        DbSql("ALTER TABLE unkoukei ADD COLUMN jyogaishinmm[TEXT];");
        DbSql("ALTER TABLE unkoukei ADD COLUMN jyogaihimm[TEXT];");


        // vunkoukeiビュー
        DbSql("DROP VIEW vunkoukei;");

        // The drop comes first because CREATE VIEW fails if the view exists; if there is no view,
        // the drop error is discarded. This must run after the unkoukei ALTERs above, because the
        // view names jyogaishinmm and jyogaihimm, and a create that fails is silent here.
        DbSql(@"CREATE VIEW ""vunkoukei"" AS 
SELECT 
[unkoukei].[ukeino] AS [ukeino],
[unkoukei].[uid] AS [uid],
[unkoukei].[hi] AS [hi],
[unkoukei].[hino] AS [hino],
[unkoukei].[jmkei] AS [jmkei],
[unkoukei].[sthhmm] AS [sthhmm],
[unkoukei].[edhhmm] AS [edhhmm],
[unkoukei].[unhhmm] AS [unhhmm],
[unkoukei].[kswhhmm] AS [kswhhmm],
[unkoukei].[kswarihhmm] AS [kswarihhmm],
[unkoukei].[kswnasihhmm] AS [kswnasihhmm],
[unkoukei].[kyusokuhhmm] AS [kyusokuhhmm],
[unkoukei].[kyusokunakahhmm] AS [kyusokunakahhmm],
[unkoukei].[kyusokugohhmm] AS [kyusokugohhmm],
[unkoukei].[kyukeihhmm] AS [kyukeihhmm],
[unkoukei].[ferihhmm] AS [ferihhmm],
[unkoukei].[kaminhhmm] AS [kaminhhmm],
[unkoukei].[untokumaehhmm] AS [untokumaehhmm],
[unkoukei].[untokugohhmm] AS [untokugohhmm],
[unkoukei].[chkkshhhmm] AS [chkkshhhmm],
[unkoukei].[chkkswhhmm] AS [chkkswhhmm],
[unkoukei].[chkqs9h] AS [chkqs9h],
[unkoukei].[chkqsbun] AS [chkqsbun],
[unkoukei].[chkqsbungo] AS [chkqsbungo],
[unkoukei].[chkfelqs] AS [chkfelqs],
[unkoukei].[chkfelgesen] AS [chkfelgesen],
[unkoukei].[chkrenun4h] AS [chkrenun4h],
[unkoukei].[qsgo24h] AS [qsgo24h],
[unkoukei].[bunqsuu] AS [bunqsuu],
[unkoukei].[chkun2heikoe] AS [chkun2heikoe],
[vuntensya].[unm] AS [vuntensya_unm],
[vuntensya].[sono] AS [sono],
[vuntensya].[kid] AS [kid],
[vuntensya].[knm] AS [knm],
[unkoukei].[flgenqhh] AS [flgenqhh],
[unkoukei].[flgesankousokuhh] AS [flgesankousokuhh],
[unkoukei].[renunngai] AS [renunngai],
[unkoukei].[yokinai] AS [yokinai],
[unkoukei].[syukucyoubi] AS [syukucyoubi],
[unkoukei].[syukucyouunkou] AS [syukucyouunkou],
[unkoukei].[riyu] AS [riyu],
[unkoukei].[tsusanstmm] AS [tsusanstmm],
[unkoukei].[tsusanedmm] AS [tsusanedmm],
[unkoukei].[renban] AS [renban],
[unkoukei].[unko48mae] AS [unko48mae],
[unkoukei].[unko48ato] AS [unko48ato],
[unkoukei].[jyogaimm] AS [jyogaimm],
[unkoukei].[kijyunten] AS [kijyunten],
[unkoukei].[syukucyoung] AS [syukucyoung],
[unkoukei].[syukucyousyuu] AS [syukucyousyuu],
[unkoukei].[syukucyoucyaku] AS [syukucyoucyaku],
[unkoukei].[qkihansuu] AS [qkihansuu],
[unkoukei].[qkkikangoukei] AS [qkkikangoukei],
[unkoukei].[skinmu] AS [skinmu],
[unkoukei].[ungai] AS [ungai],
[unkoukei].[ygaiqk] AS [ygaiqk],
[unkoukei].[yakanqk] AS [yakanqk],
[unkoukei].[renunsuu] AS [renunsuu],
[unkoukei].[yamuorenun] AS [yamuorenun],
[unkoukei].[renunmax] AS [renunmax],
[unkoukei].[rddt] AS [rddt],
[unkoukei].[rddt8ov] AS [rddt8ov],
[unkoukei].[rddtyoru] AS [rddtyoru],
[unkoukei].[rddthq] AS [rddthq],
[unkoukei].[rddt14ov] AS [rddt14ov],
[unkoukei].[syukko] AS [syukko],
[unkoukei].[kiko] AS [kiko],
[unkoukei].[nizumi] AS [nizumi],
[unkoukei].[nioroshi] AS [nioroshi],
[unkoukei].[nimachi] AS [nimachi],
[unkoukei].[futai] AS [futai],
[unkoukei].[sonota] AS [sonota],
[unkoukei].[jyogaishinmm] AS [jyogaishinmm],
[unkoukei].[jyogaihimm] AS [jyogaihimm]
FROM
[unkoukei]
INNER JOIN [vuntensya] ON [vuntensya].[uid] = [unkoukei].[uid];");

        //特例データを投入する
        lib.InsertConfig(121, "運転時間", "52週", "例外", "52週", "44時間以内の延長は、2,080時間/年で", "違反", "", "", "全て", "×", 2080);
        // The final number repeats the limit given in the description text: 2080 hours per year, 4
        // times, 22 hours and 21 hours.
        lib.InsertConfig(122, "運転時間", "52週", "例外", "52週", "44時間以内の延長は、4回まで", "違反", "", "", "全て", "×", 4);
        lib.InsertConfig(225, "２暦日の拘束時間", "", "特例", "", "22時間超過", "違反", "", "", "全て", "×", 22);
        lib.InsertConfig(226, "２暦日の拘束時間", "", "特例", "", "２回平均１回あたり21時間超過", "違反", "", "", "全て", "×", 21);

        // Shown even if statements failed, because DbSql reports no result.
        System.Windows.MessageBox.Show("最新化が完了しました", "お知らせ", MessageBoxButton.OK, MessageBoxImage.Information);

    }
    /// <summary>
    /// Runs one SQL statement against adomsdb.sqlite3 in the current directory on a new connection.
    /// The file is checked on every call. Any exception is caught and dropped, and the using
    /// declaration closes the connection when the try block ends.
    /// </summary>
    private void DbSql(string strSql)
    {
        var now = DateTime.Now;
        string targetPath;

        string curDir = Directory.GetCurrentDirectory();
        string dataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\datatec";

        // ファイルの存在を確認
        targetPath = curDir + @"\adomsdb.sqlite3";
        if (!File.Exists(targetPath))
        {
            System.Windows.MessageBox.Show("DBが見つかりません", "セットアップして下さい", MessageBoxButton.OK, MessageBoxImage.Error);
            targetPath = curDir + @"\adomsdb.sqlite3";
            return;
        }

        try
        {
            //--------------------------------------------
            using SqliteConnection dbcon = new("Data Source=" + targetPath);
            dbcon.Open();

            // The row count returned by ExecuteNonQuery is not used.
            DbCommand cmDel = (DbCommand)dbcon.CreateCommand();
            cmDel.CommandText = strSql;
            cmDel.ExecuteNonQuery();
            //--------------------------------------------    
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Uses a file dialog as a folder picker. With CheckFileExists off, the user opens a folder and
    /// accepts the placeholder name "SelectFolder", and only the folder part is kept.
    /// </summary>
    private void BtnOutKensaku_Click(object sender, RoutedEventArgs e)
    {
        // フォルダ選択ダイアログを作成
        Microsoft.Win32.OpenFileDialog dialog = new()
        {
            // ダイアログのタイトルを指定　
            Title = "フォルダを選択してください。",

            //「ファイル名」欄に表示される初期値
            FileName = "SelectFolder",

            // ファイル作成ダイアログと、ファイル参照ダイアログを開く
            Filter = "Folder|.",
            CheckFileExists = false,
        };
        bool? result = dialog.ShowDialog();
        if (result == true)
        {
            // For example, "out\SelectFolder" becomes "out".
            TBoutdir.Text = System.IO.Path.GetDirectoryName(dialog.FileName);
        }

    }
}
