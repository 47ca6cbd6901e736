/*
 * Code-behind for a WPF window that shows the settings used for one judgement run. The constructor
 * copies the two passed-in tables, fills the header text boxes, and reads the organisation's rule
 * settings through Lib.LookupSosiki into text boxes and check boxes. It then stores the type mode,
 * calls DPstart_CHG when the start date and the other date are both filled in, and adds the
 * driver-table columns. Last, it shows or hides controls by mode: "tr" is truck, "bu" is bus and
 * "tk" is taxi. The int and string fields default to zero and empty until code sets them.
 */
using System.Collections.Generic;
using System.Data;
using Microsoft.EntityFrameworkCore;
using Adoms;
using System.Windows;
using System.Windows.Controls;
using Microsoft.CSharp;
using ClosedXML.Excel;
using Color = System.Drawing.Color;

namespace ADOMS
{
    /// <summary>
    /// Hantei.xaml の相互作用ロジック
    /// </summary>
    public partial class Hantei : Window
    {
        /// <summary>
        /// Every parameter is used only inside the constructor. A null DTIn or DTIn2 throws at the
        /// Copy calls, before any control is filled in.
        /// </summary>
        public Hantei(
        DataTable DTIn,
        string TBUnmIn,
        string TBSosikinmIn,
        string DPstartIn,
        string TBsonoIn,
        DataTable DTIn2,
        string TBkisanbiIn,
        string TBuidIn,
        string strType
        )
        {
            InitializeComponent();
            // DataTable.Copy copies both the structure and the rows, so edits made in this window
            // never reach the caller's tables.
            dthantei = DTIn.Copy();     // 判定用元テーブル
            dtberror = DTIn2.Copy();    // エラー選択用テーブル
            TBUnm.Text = TBUnmIn;
            TBSosikinm.Text = TBSosikinmIn;
            DPstart.Text = DPstartIn;
            TBsono.Text = TBsonoIn;
            // 出力先の初期値はダウンロードフォルダー
            TBoutdir.Text = strDownPath;
            TBkisanbi.Text = TBkisanbiIn;
            TBuid.Text = TBuidIn;
            //2段休息基準・乗務４週間最大値計算式・拘束時間計算規則
            var tmpret = lib.LookupSosiki(TBsonoIn);
            TBsyotei1d.Text = tmpret[13];   //2段休息基準１日
            TBsyotei1w.Text = tmpret[14];   //2段休息基準１週
            TBkyoutei1d.Text = tmpret[15];  //拘束時間基準１日
            TBkyoutei1m.Text = tmpret[16];  //拘束時間基準１カ月
            TBjmtype.Content = tmpret[19];//乗務距離区分

            // Only null or "0" leaves the box unchecked. Any other value checks it: for example
            // "1" checks it, and so does an empty string, because it is neither null nor "0".
            if (tmpret[22] == null)     //8/27
            {
                CHksencyo.IsChecked = false;    // 休息時間計算規則
            }
            else if (tmpret[22] == "0")
            {
                CHksencyo.IsChecked = false;    // 休息時間計算規則
            }
            else
            {
                CHksencyo.IsChecked = true;    // 休息時間計算規則
            }

            // This follows the same rule as index 22. Null or "0" means unchecked and anything
            // else means checked.
            if (tmpret[17] == null)     //8/27
            {
                CHkyoutei36.IsChecked = false;  // 拘束時間計算規則
            }
            else if (tmpret[17] == "0")
            {
                CHkyoutei36.IsChecked = false;  // 拘束時間計算規則
            }
            else
            {
                CHkyoutei36.IsChecked = true;  // 拘束時間計算規則
            }
            // Setting Text on the combo box puts in the stored value as it is. Nothing here checks
            // it against the combo box's items.
            CBknrihoho.Text = tmpret[23];   //拘束時間の休息の取り方

            strTypeMode = strType;

            //判定を再処理するために必要な変数に元データから値をセットする。
            if (DPstart.Text != "" && TBkisanbi.Text != "")
            {
                // This runs after all the text boxes above are filled, so DPstart_CHG can read
                // them. It is skipped when either date box is empty.
                DPstart_CHG();
            }

            // The returned table is ignored here. The columns go into the dtuntensya field, which
            // the rest of the window uses.
            CreateDataUntensya();

            //乗務区分による画面調整
            switch (strTypeMode)
            {
                // Truck mode hides DPw4 and the bus panel and leaves every other control as it is
                // in the XAML.
                case "tr":
                    TBtype.Content = "トラック";
                    DPw4.Visibility = Visibility.Collapsed;
                    PanelBusKs.Visibility = Visibility.Collapsed;
                    break;
                // The detail check boxes are unchecked before they are hidden, so their options
                // stay off even though the user can no longer see them.
                case "bu":
                    TBtype.Content =  "バス";
                    DPw4.Visibility = Visibility.Visible;
                    PanelBusKs.Visibility = Visibility.Visible;
                    CHrjmeisaiw.IsChecked = false;
                    CHrjmeisaiw.Visibility = Visibility.Collapsed;
                    COrjmeisaiw.Visibility = Visibility.Collapsed;
                    CHrjmeisai.IsChecked = false;
                    CHrjmeisai.Visibility = Visibility.Collapsed;
                    Bbrjmeisai.Visibility = Visibility.Collapsed;
                    break;
                // Taxi mode also unchecks and hides CHerrorY and its label, along with the detail
                // options.
                case "tk":
                    TBtype.Content = "タクシー";
                    DPw4.Visibility = Visibility.Collapsed;
                    CHrjmeisai.IsChecked = false;
                    CHrjmeisai.Visibility = Visibility.Collapsed;
                    Bbrjmeisai.Visibility = Visibility.Collapsed;
                    BbrjmeisaiSP.Visibility = Visibility.Collapsed;
                    PanelBusKs.Visibility = Visibility.Collapsed;
                    CHerrorY.IsChecked = false;
                    CHerrorY.Visibility = Visibility.Collapsed;
                    LBerrorY.Visibility = Visibility.Collapsed;
                    break;
                // Any other mode string leaves TBtype and every control's visibility as the XAML
                // sets them.
                default:
                    break;

            }
        }
        //拘束時間情報テーブル作成
        /// <summary>
        /// 拘束時間情報テーブル作成
        /// </summary>
        /// <returns></returns>
        private DataTable CreateDataUntensya()
        {
            // Columns are added to a table that already exists. A second call would try to add a
            // name that is already there, and DataTable throws DuplicateNameException for that, so
            // this method must run only once per window.
            dtuntensya.Columns.Add("運転者ID");
            dtuntensya.Columns.Add("運転者名");
            dtuntensya.Columns.Add("事業場NO");
            dtuntensya.Columns.Add("会社ID");
            dtuntensya.Columns.Add("会社名");
            dtuntensya.Columns.Add("事業場ID");
            dtuntensya.Columns.Add("事業場名");
            dtuntensya.Columns.Add("年総拘束時間");
            return dtuntensya;
        }

        /// <summary>
        /// Each search and print method sets it to a new Context before it reads the database.
        /// </summary>
        Adoms.Context ent;
        DataTable dthantei = new DataTable();
        DataTable dtberror = new DataTable();
        Lib lib = new Lib();
        List<Vunkoukei> Vunkoukeis { get; set; }
        List<Vuntensya> Vuntensyas { get; set; }
        List<Errorlist> Errorlists { get; set; }
        DataTable dtuntensya = new DataTable();

        internal int intKs0;
        internal int intKs15;
        internal int intKsW;
        internal int intQs9; //休憩
        internal int intQs; //拘束
        internal int intBkNaka; //拘束８，５
        internal int intBkGo;   //拘束１２，９
        internal int intFeQs;
        internal int intFeGs;
        internal int intUn4;
        internal string strKnmuBnQCHK = "";
        internal int intKnmuAll;
        internal int intKnmuBnQ;
        internal int intU2He9;
        internal string strUSYUHeCHK = "";
        int intUSYU1Go;
        int intUSYU2Go;
        internal int intUSYUHe;
        internal int intUSYUHeCHKSuu;
        internal int intRenUnYamuKen;
        internal int intYokiKen;
        internal int inthakuKen;
        int inthakuSt;
        int inthaku1;
        int inthaku1Max;
        internal int intKakuErr;
        string strRiyuu = "";
        internal int intKakuKaminSuu;
        internal int intKakuKaminKsTm;
        int intKakuYakanSuu;
        internal string stKakuYakanErr = "";
        int intKakuKousokuTm;
        internal string strKakuKsTmErr = "";

        /// <summary>
        /// Field initializers run before the constructor body, so this path is ready when TBoutdir
        /// is set. The trailing backslash lets a file name be added straight onto the end.
        /// </summary>
        string strDownPath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\Downloads\\";

        int intSCSuu;
        int intSCSuuQs;

        /// <summary>
        /// This is set from strType before the switch reads it, and it holds the same value that
        /// the switch compares.
        /// </summary>
        string strTypeMode;
    }
}
