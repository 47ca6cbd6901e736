/*
 * Opens one of three main-window modes ("tr" for trucks, "bu" for buses, "tk" for taxis) as
 * Adoms.MainWindow, either straight from the command line or from menu buttons. At construction,
 * all arguments after the program path are joined and matched against the three codes. A match
 * opens that mode and closes the menu; otherwise the menu stays open. The three shortcut buttons
 * each write a desktop .lnk file whose argument is one of those codes, so launching the shortcut
 * takes the command-line path and skips the menu.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Shell;
using System.Windows.Controls;
using ClosedXML.Excel;
namespace ADOMS
{
/// <summary>
/// Startmenu.xaml の相互作用ロジック
/// </summary>
    public partial class Startmenu : Window
    {
        /// <summary>
        /// Element 0 is the program path, so user arguments begin at index 1.
        /// </summary>
        string[] strCommandArr = System.Environment.GetCommandLineArgs(); //スタートアップにコマンドライン引数を設定する。
        string strCommand = ""; //コマンドラインの引数の値
        public Startmenu()
        {
            InitializeComponent();
            Wmenu.Title = "遵守状況確認ソフト";
            // Default when no argument is given; it matches no switch case, so the menu stays
            // visible.
            strCommand = "menu";
            if (1 < strCommandArr.Length)   //2つ目のコマンドライン引数がある場合
            {
                // Joins every argument after the program path with spaces. For example,
                // ["adoms.exe","tr"] gives "tr", but ["adoms.exe","tr","x"] gives "tr x", which
                // matches no case and leaves the menu open.
                strCommand = String.Join(" ", strCommandArr, 1, (strCommandArr.Length - 1)).Trim(); //全てのコマンドのパラメーターを連結して取得
            }
            // Only the exact strings "tr", "bu" and "tk" open a window here; any other value falls
            // through with no action.
            switch (strCommand)
            {
                case "tr":  //トラック管理ソフトを開始する場合
                    Adoms.MainWindow window = new Adoms.MainWindow("tr");
                    window.Show();
                    // The new window is shown before the menu closes, so only the chosen mode's
                    // window remains on screen.
                    this.Close();
                    break;
                case "bu":  //バス管理ソフトを開始する場合
                    Adoms.MainWindow windowBS = new Adoms.MainWindow("bu");
                    windowBS.Show();
                    this.Close();
                    break;
                case "tk":  //タクシー管理ソフトを開始する場合
                    Adoms.MainWindow windowTK = new Adoms.MainWindow("tk");
                    windowTK.Show();
                    this.Close();
                    break;
            }
        }

        /// <summary>
        /// Passes the same "tr" code the command line uses, so the button and a "tr" argument open
        /// the same mode.
        /// </summary>
        private void BtnTR_Click(object sender, RoutedEventArgs e)
        {
            Adoms.MainWindow window = new Adoms.MainWindow("tr");
            window.Show();
            this.Close();
        }

        private void BtnEnd_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BtnBS_Click(object sender, RoutedEventArgs e)
        {
            Adoms.MainWindow window = new Adoms.MainWindow("bu");
            window.Show();
            this.Close();
        }

        private void BtnTK_Click(object sender, RoutedEventArgs e)
        {
            Adoms.MainWindow window = new Adoms.MainWindow("tk");
            window.Show();
            this.Close();
        }
        /// <summary>
        /// Writes a desktop shortcut named 遵守状況トラック.lnk that runs adoms.exe with the argument "tr",
        /// so the shortcut opens the truck mode directly through the constructor's switch.
        /// </summary>
        private void BtnKanri_Click(object sender, RoutedEventArgs e)
        {
            // Read once per click; both the shortcut target and its working directory come from
            // this value.
            String strCurrentPath = System.IO.Directory.GetCurrentDirectory(); //カレントディレクトリ

            // Choosing No writes nothing to the desktop.
            if (MessageBox.Show("デスクトップにショートカットを作成しますか？", " 確認", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                //ショートカットファイルの作成
                Type shellType = Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"));
                // The COM object is late-bound, so its members below are reached by name through
                // InvokeMember rather than through a typed interface.
                dynamic shell = Activator.CreateInstance(shellType);

                //ショートカットの出力場所を取得する
                var outDir = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

                //ショートカットファイルのパスを選択したファイル名に変更する
                var linkFilePath = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\遵守状況トラック.lnk";

                // ショートカット作成
                var targetExepath = System.Reflection.Assembly.GetEntryAssembly().Location;

                // The target becomes adoms.exe inside the current directory, so the shortcut
                // depends on the directory the process was started in.
                targetExepath = strCurrentPath + "\\adoms.exe";

                // Returns the shortcut object for linkFilePath; the property setters below change
                // that object in memory.
                dynamic link = shellType.InvokeMember("CreateShortcut", System.Reflection.BindingFlags.InvokeMethod, null, shell,
                    new object[] { linkFilePath });
                shellType.InvokeMember("TargetPath", System.Reflection.BindingFlags.SetProperty, null, link,
                    new object[] { targetExepath });
                // This argument string must equal one of the constructor's switch cases, or the
                // shortcut only opens the menu.
                shellType.InvokeMember("Arguments", System.Reflection.BindingFlags.SetProperty, null, link,
                    new object[] { "tr" });
                // The ",0" suffix selects the first icon resource inside the target executable.
                shellType.InvokeMember("IconLocation", System.Reflection.BindingFlags.SetProperty, null, link
                    , new object[] { targetExepath + ",0" });
                // Runs the shortcut in the same directory used to build the target path, so
                // adoms.exe starts with that directory as its current directory.
                shellType.InvokeMember("WorkingDirectory", System.Reflection.BindingFlags.SetProperty, null, link
                    , new object[] { strCurrentPath });
                // Writes the .lnk file to disk; every property must be set before this call to be
                // stored.
                shellType.InvokeMember("Save", System.Reflection.BindingFlags.InvokeMethod, null, link, null);

                // Releases the shortcut object first, then the shell object that created it.
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(link);

                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(shell);
            }
        }

        /// <summary>
        /// Same steps as the truck shortcut, except for the file name 遵守状況バス.lnk and the argument
        /// "bu".
        /// </summary>
        private void BtnKanriBS_Click(object sender, RoutedEventArgs e)
        {
            String strCurrentPath = System.IO.Directory.GetCurrentDirectory(); //カレントディレクトリ

            if (MessageBox.Show("デスクトップにショートカットを作成しますか？", " 確認", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                //ショートカットファイルの作成
                Type shellType = Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"));
                dynamic shell = Activator.CreateInstance(shellType);

                //ショートカットの出力場所を取得する
                var outDir = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

                //ショートカットファイルのパスを選択したファイル名に変更する
                var linkFilePath = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\遵守状況バス.lnk";

                // ショートカット作成
                var targetExepath = System.Reflection.Assembly.GetEntryAssembly().Location;

                targetExepath = strCurrentPath + "\\adoms.exe";

                dynamic link = shellType.InvokeMember("CreateShortcut", System.Reflection.BindingFlags.InvokeMethod, null, shell,
                    new object[] { linkFilePath });
                shellType.InvokeMember("TargetPath", System.Reflection.BindingFlags.SetProperty, null, link,
                    new object[] { targetExepath });
                // "bu" must match the constructor's bus case for the shortcut to skip the menu.
                shellType.InvokeMember("Arguments", System.Reflection.BindingFlags.SetProperty, null, link,
                    new object[] { "bu" });
                shellType.InvokeMember("IconLocation", System.Reflection.BindingFlags.SetProperty, null, link
                    , new object[] { targetExepath + ",0" });
                shellType.InvokeMember("WorkingDirectory", System.Reflection.BindingFlags.SetProperty, null, link
                    , new object[] { strCurrentPath });
                shellType.InvokeMember("Save", System.Reflection.BindingFlags.InvokeMethod, null, link, null);

                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(link);
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(shell);
            }
        }

        /// <summary>
        /// Same steps as the truck shortcut, except for the file name 遵守状況タクシー.lnk and the argument
        /// "tk".
        /// </summary>
        private void BtnKanriTK_Click(object sender, RoutedEventArgs e)
        {
            String strCurrentPath = System.IO.Directory.GetCurrentDirectory(); //カレントディレクトリ

            if (MessageBox.Show("デスクトップにショートカットを作成しますか？", " 確認", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                //ショートカットファイルの作成
                Type shellType = Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"));
                dynamic shell = Activator.CreateInstance(shellType);

                //ショートカットの出力場所を取得する
                var outDir = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

                //ショートカットファイルのパスを選択したファイル名に変更する
                var linkFilePath = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\遵守状況タクシー.lnk";

                // ショートカット作成
                var targetExepath = System.Reflection.Assembly.GetEntryAssembly().Location;

                targetExepath = strCurrentPath + "\\adoms.exe";

                dynamic link = shellType.InvokeMember("CreateShortcut", System.Reflection.BindingFlags.InvokeMethod, null, shell,
                    new object[] { linkFilePath });
                shellType.InvokeMember("TargetPath", System.Reflection.BindingFlags.SetProperty, null, link,
                    new object[] { targetExepath });
                // "tk" must match the constructor's taxi case for the shortcut to skip the menu.
                shellType.InvokeMember("Arguments", System.Reflection.BindingFlags.SetProperty, null, link,
                    new object[] { "tk" });
                shellType.InvokeMember("IconLocation", System.Reflection.BindingFlags.SetProperty, null, link
                    , new object[] { targetExepath + ",0" });
                shellType.InvokeMember("WorkingDirectory", System.Reflection.BindingFlags.SetProperty, null, link
                    , new object[] { strCurrentPath });
                shellType.InvokeMember("Save", System.Reflection.BindingFlags.InvokeMethod, null, link, null);

                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(link);
                // Both COM references are released in every Yes path, so no shell object stays
                // alive after the click.
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(shell);
            }
        }
    }
}
