/*
 * Builds the column layouts of the window's working DataTables and fills them. dtk gets one row
 * per operation record for each day in a window around the date in DPstart, read through
 * lib.LookupUnkou and the Context entity set, or a default row when a day has none. More rows can
 * be appended to dtk from another table or from the single-entry input fields. dthantei gets the
 * judgement columns and one blank dated row per day. All tables are fields shared by these
 * methods, so the Create methods must add columns before rows are filled. DPstart's change handler
 * empties dtk, so a later fill starts from nothing.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;

namespace Adoms
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Adds every judgement column to the shared dthantei field and returns that same instance,
        /// so the caller and the field hold one table. Run it once per table: adding a column name
        /// that already exists makes DataColumnCollection.Add throw DuplicateNameException. Columns
        /// added by name alone are typed string, so times, counts and flags are all stored as text
        /// here.
        /// </summary>
        private DataTable CreateDataHantei()
        {
            dthantei.Columns.Add("日付");
            dthantei.Columns.Add("曜日");
            dthantei.Columns.Add("乗務形態");
            dthantei.Columns.Add("運行");
            dthantei.Columns.Add("始業時刻");
            dthantei.Columns.Add("終業時刻");
            dthantei.Columns.Add("運転時間合計");
            dthantei.Columns.Add("拘束時間W");
            dthantei.Columns.Add("拘束時間Wなし");
            dthantei.Columns.Add("拘束時間Wあり");
            dthantei.Columns.Add("休息期間合計");          // 前日
            dthantei.Columns.Add("休息期間勤務中");
            dthantei.Columns.Add("休息期間勤務直後");
            dthantei.Columns.Add("休憩時間合計");
            dthantei.Columns.Add("フェリー時間合計");       // フェリー時間
            dthantei.Columns.Add("仮眠時間合計");
            dthantei.Columns.Add("運転特定前");
            dthantei.Columns.Add("運転特定");
            dthantei.Columns.Add("拘束15H超");
            dthantei.Columns.Add("拘束Wｶ");
            dthantei.Columns.Add("休息9H未");
            dthantei.Columns.Add("休息分休不足");
            dthantei.Columns.Add("休息分休後不足");
            dthantei.Columns.Add("フェリー減算休息");
            dthantei.Columns.Add("フェリー下船拘束");
            dthantei.Columns.Add("連続運転4H超");
            dthantei.Columns.Add("休息勤務後24");
            dthantei.Columns.Add("分休数");
            dthantei.Columns.Add("運転2平均超");
            dthantei.Columns.Add("フェリー減算休息H");
            dthantei.Columns.Add("フェリー下船拘束H");
            dthantei.Columns.Add("連運外");                 // 連続運転外休憩
            dthantei.Columns.Add("予期ない");               // 予期ない
            dthantei.Columns.Add("宿長日");
            dthantei.Columns.Add("宿長運行");
            dthantei.Columns.Add("理由");
            // Only these three columns are typed int. A value put into them must convert to an
            // integer, or the row assignment throws.
            dthantei.Columns.Add("通算開始分", typeof(int));
            dthantei.Columns.Add("通算終了分", typeof(int));
            dthantei.Columns.Add("通番", typeof(int));
            dthantei.Columns.Add("運転48前");       // 運転４８時間前
            dthantei.Columns.Add("運転48後");       // 運転４８時間後
            dthantei.Columns.Add("除外分");
            dthantei.Columns.Add("基準点");         // 基準点
            dthantei.Columns.Add("宿長NG");         // 宿泊長 NG 宿泊先がない（車掌）
            dthantei.Columns.Add("宿長週");         // 宿泊長 不足 正月１０日間を７日で（車掌）
            dthantei.Columns.Add("宿長帰着");       // 宿泊長 不足 （車掌）
            dthantei.Columns.Add("休息違反数");
            dthantei.Columns.Add("休息期間合計ALL"); 
            dthantei.Columns.Add("出勤形態");        // 所定労働、休日、療養など
            dthantei.Columns.Add("運転以外時間");
            dthantei.Columns.Add("夜間以外休憩時間");
            dthantei.Columns.Add("夜間休憩時間");
            dthantei.Columns.Add("連運数");         // 連続運転する時間の数
            dthantei.Columns.Add("やむ連運数");      // やむを得ずに連続運転する時間の数
            dthantei.Columns.Add("連続運転最大");     // 連運の最大値
            dthantei.Columns.Add("労働時間");         // 労働時間（再計算した値）
            dthantei.Columns.Add("労働時間8H越え");   // 労働時間８時間越え
            dthantei.Columns.Add("労働時間深夜");     // 労働時間 深夜
            dthantei.Columns.Add("労働時間法定休日"); // 労働時間 法定休日
            dthantei.Columns.Add("労働時間14H越え");  // 労働時間 １４時間越え
            dthantei.Columns.Add("出庫時刻");         // 出庫時刻
            dthantei.Columns.Add("帰庫時刻");         // 帰庫時刻
            dthantei.Columns.Add("荷積時間");         // 荷積時間
            dthantei.Columns.Add("荷卸時間");         // 荷卸時間
            dthantei.Columns.Add("荷待時間");         // 荷待時間
            dthantei.Columns.Add("附帯時間");         // 附帯時間
            dthantei.Columns.Add("その他時間");       // その他時間
            dthantei.Columns.Add("運転者ID");        // 運転者のID 
            dthantei.Columns.Add("事業場NO");        // 事業場IDのNO;
            dthantei.Columns.Add("年月");            // 年月;
            dthantei.Columns.Add("運転者名");        // 運転者名

            dthantei.Columns.Add("週");             // 週数
            dthantei.Columns.Add("除外深夜分");     // 除外４時間深夜を分で返す
            dthantei.Columns.Add("除外日中分");     // 除外４時間日中を分で返す

            return dthantei;
        }


        /// <summary>
        /// Sets up the violation table held in dtberror, with string columns only, and returns the
        /// same field instance. As with the judgement table, a second call would add duplicate
        /// names and throw.
        /// </summary>
        private DataTable CreateDataError()
        {
            dtberror.Columns.Add("configno");
            dtberror.Columns.Add("発生日");
            dtberror.Columns.Add("発生時刻");
            dtberror.Columns.Add("違反種別");
            dtberror.Columns.Add("jyoumu");
            dtberror.Columns.Add("種別");
            dtberror.Columns.Add("違反内容");
            dtberror.Columns.Add("違反");
            dtberror.Columns.Add("努力義務");
            dtberror.Columns.Add("連続運転例外");
            dtberror.Columns.Add("予期し得ない事象");
            dtberror.Columns.Add("予期し得ない事象事由");
            dtberror.Columns.Add("項目1");
            dtberror.Columns.Add("項目2");
            dtberror.Columns.Add("symbol");
            dtberror.Columns.Add("運行");
            dtberror.Columns.Add("事業場名");
            dtberror.Columns.Add("運転者名");
            dtberror.Columns.Add("エラー区分");
            dtberror.Columns.Add("運転者ID");       // 運転者のID 
            dtberror.Columns.Add("事業場No");       // 事業場IDのNO;
            dtberror.Columns.Add("発生年度");

            return dtberror;
        }

        /// <summary>
        /// Gives tbJmkei a single string column named key and returns the field itself.
        /// CreateSyubet and CreateJiyuu below build the same one-column shape for their own fields.
        /// </summary>
        private DataTable CreateJmkei()
        {
            tbJmkei.Columns.Add("key");

            return tbJmkei;
        }
        private DataTable CreateSyubet()
        {
            tbSyubet.Columns.Add("key");

            return tbSyubet;
        }
        private DataTable CreateJiyuu()
        {
            tbJiyuu.Columns.Add("key");

            return tbJiyuu;
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("工事中(m001)");

        }

        /// <summary>
        /// Shutdown ends the whole WPF application, not only this window, so any other open windows
        /// close as well.
        /// </summary>
        private void Button_Click_End(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }


        /// <summary>
        /// Runs on every change of the name box text, so each edit triggers a lookup.
        /// lib.LookupUntensyaNM returns a string array whose element 16 must equal strTypeMode for
        /// the driver to be shown. Any other value clears the driver fields and returns before the
        /// defaults and the button invocation below.
        /// </summary>
        private void TBUnm_TextChanged(object sender, TextChangedEventArgs e)
        {
            // 運転者名検索
            string[] wk;
            wk = lib.LookupUntensyaNM(TBUnm.Text);
            if (wk[16] != strTypeMode)
            {     // type判定マスタが守備範囲外
                TBuid.Text = "";
                TBSosikinm.Text = "";
                TBsono.Text = "";
                TBknm.Text = "";
                TBjid.Text = "";
                TBkisanbi.Text = "";
                TBjmtype.Content = "";
                return;

            }
               // Positions 0, 6, 2, 4, 5, 13 and 15 of the lookup result fill the driver fields.
               // The array needs at least 17 elements for the mode check above, or indexing throws
               // IndexOutOfRangeException.
               TBuid.Text = wk[0];
               TBSosikinm.Text = wk[6];
               TBsono.Text = wk[2];
               TBknm.Text = wk[4];
               TBjid.Text = wk[5];
               TBkisanbi.Text = wk[13];
               TBjmtype.Content = wk[15];

            // SetTK runs only in tk mode, and only after the driver fields have been filled.
            if (strTypeMode == "tk")
            {
                SetTK();
            }
            DateTime dt = DateTime.Now;
            // When no start date is chosen yet, today's date fills the picker as year/month/day.
            // Setting the picker text can in turn raise DPstart_SelectedDateChanged, which empties
            // dtk.
            if (DPstart.Text == "")
            {
                DPstart.Text = dt.ToString("yyyy/MM/dd");
            }
            // An empty start-of-period field gets the default 0101. The handler then ends by
            // invoking BUsetone through its automation peer, which raises that button's Click as
            // if the user had pressed it.
            if (TBkisanbi.Text == "")
            {
                TBkisanbi.Text = "0101";
            }
            ((IInvokeProvider)new ButtonAutomationPeer(BUsetone)).Invoke();
        }

        /// <summary>
        /// Any nonempty selection clears the rows of dtk but keeps its columns. AddData only
        /// appends, so without this clear it would stack a second window of rows on top of the
        /// first.
        /// </summary>
        private void DPstart_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DPstart.Text != null && DPstart.Text != "")
            {
                // 明示的に行削除
                dtk.Rows.Clear();
            }
        }

        /// <summary>
        /// Appends rows to dtk for 46 consecutive days without clearing it first. A start date D
        /// gives the days D-7 through D+38. A day without records gets one default row; a day with
        /// records gets one row per record, so the row count can exceed 46.
        /// </summary>
        private DataTable AddData()
        {
            // DPstart must hold a parseable date, or DateTime.Parse throws FormatException before
            // any row is added.
            DateTime dtSt = DateTime.Parse(DPstart.Text);
            DateTime dtPos = dtSt;
            DateTime dt1, dt2;
            // Starts one below the first offset because the loop raises r before using it: i = 1
            // gives r = -7, and i = 46 gives r = 38.
            int r = -8;
            int i = 0;
            // Running counter across the whole window that feeds 勤務No in three-digit form. The
            // third row written gets 003, whichever day it belongs to.
            int kanri = 0;
            string[] wk;
            for (i = 1; i <= 46; i++)
            {
                r++;
                dtPos = dtSt.AddDays(r);
                // The lookup is made per day with the driver ID in TBuid. Only its first element
                // is examined here; the records themselves are read through Context below.
                wk = lib.LookupUnkou(TBuid.Text, dtPos);
                // A null or empty first element is treated as a day without records. That day gets
                // a default row: 所定労働, operation 1, zero minutes and odometer values, and ordering
                // 50.
                if (wk[0] == null || wk[0] == "")
                {
                    DataRow dr = dtk.NewRow();
                    kanri++;
                    dr["日付"] = dtPos.ToString("yyyy/MM/dd");
                    dr["曜日"] = dtPos.ToString("ddd");
                    dr["出勤形態"] = "所定労働";
                    dr["運行"] = "1";
                    dr["勤務No"] = kanri.ToString("000");
                    dr["管理No"] = 0;
                    dr["開始日"] = null;
                    dr["終了日"] = null;
                    dr["開始分"] = 0;
                    dr["終了分"] = 0;
                    dr["ODO開始"] = 0;
                    dr["ODO終了"] = 0;
                    dr["走行距離"] = 0;
                    dr["事由"] = null;
                    dr["並び"] = 50;

                    // The default 乗務形態 depends on the mode. tr and bu always give 1人, and tk maps
                    // the driver's work type label to a short form. A tk label that matches none
                    // of the five, or any other mode, leaves the column unset.
                    switch (strTypeMode)
                    {
                        case "tr":         // 奈良支店
                            dr["乗務形態"] = "1人";
                            break;
                        case "bu":           // 工場支店
                            dr["乗務形態"] = "1人";
                            break;
                        case "tk":           // 京都支店
                            if (TBjmtype.Content.ToString() == "日勤勤務")
                            {
                                dr["乗務形態"] = "日勤";
                            }
                            if (TBjmtype.Content.ToString() == "隔日勤務")
                            {
                                dr["乗務形態"] = "隔勤";
                            }
                            if (TBjmtype.Content.ToString() == "車庫待ち日勤勤務")
                            {
                                dr["乗務形態"] = "車庫待ち日勤";
                            }
                            if (TBjmtype.Content.ToString() == "車庫待ち隔日勤務")
                            {
                                dr["乗務形態"] = "車庫待ち隔勤";
                            }
                            if (TBjmtype.Content.ToString() == "ハイヤー")
                            {
                                dr["乗務形態"] = "ハイヤー";
                            }
                            break;
                    }
                    dtk.Rows.Add(dr);
                }
                else
                {
                    // A fresh Context is opened for each day with records and disposed once that
                    // day's rows are added. The query takes every Unkou record whose Uid equals
                    // TBuid.Text and whose hi equals the day, highest Unkouno first. One day can
                    // yield several rows, and each one uses its own 勤務No.
                    ent = new Context();
                    Unkous = ent.Unkou.Where(t => t.Uid.Equals(TBuid.Text) && t.hi == dtPos)
                            .OrderByDescending(t => t.Unkouno)
                          .ToList();

                    foreach (var dr3 in Unkous)
                    {
                        DataRow dr = dtk.NewRow();
                        kanri++;
                        // 日付 comes from the record's hi while 曜日 comes from dtPos. The query
                        // matched hi to dtPos, so both name the same day.
                        dt1 = DateTime.Parse(dr3.hi.ToString());
                        dr["日付"] = dt1.ToString("yyyy/MM/dd");
                        dr["曜日"] = dtPos.ToString("ddd");
                        // Most nullable fields are stored as an empty string when null, so the row
                        // shows blank text. 通算開始, 通算終了, 連続運転, 休憩積算, 連運おおむね２ and 休積おおむね２ are set
                        // only when not null; otherwise they keep whatever default the column has.
                        if (dr3.skinmu == null)
                        {
                            dr["出勤形態"] = "所定労働";
                        }
                        else
                        {
                            dr["出勤形態"] = dr3.skinmu.ToString();
                        }
                        dr["乗務形態"] = dr3.jmkei.ToString();
                        dr["運行"] = dr3.hino.ToString();
                        dr["種別"] = dr3.syubet.ToString();
                        dr["開始時刻"] = dr3.sthhmm.ToString();
                        dr["終了時刻"] = dr3.edhhmm.ToString();
                        dr["時間"] = dr3.kshhmm.ToString();
                        dr["勤務No"] = kanri.ToString("000");
                        dr["管理No"] = dr3.Unkouno.ToString();
                        if (dr3.sthi == null)
                        {
                            dr["開始日"] = "";
                        }
                        else
                        {
                            dt2 = DateTime.Parse(dr3.sthi.ToString());
                            dr[10] = dt2.ToString("yyyy/MM/dd");
                        }
                        if (dr3.edhi == null)
                        {
                            dr["終了日"] = "";
                        }
                        else
                        {
                            dt2 = DateTime.Parse(dr3.edhi.ToString());
                            dr["終了日"] = dt2.ToString("yyyy/MM/dd");
                        }

                        dr["開始分"] = dr3.stmm.ToString();
                        dr["終了分"] = dr3.edmm.ToString();
                        dr["ODO開始"] = dr3.odost.ToString();
                        dr["ODO終了"] = dr3.odoed.ToString();
                        dr["走行距離"] = dr3.rkm.ToString();
                        if (dr3.jiyuu == null)
                        {
                            dr["事由"] = "";
                        }
                        else
                        {
                            dr["事由"] = dr3.jiyuu.ToString();
                        }
                        if (dr3.syukuhaku == null)
                        {
                            dr["宿泊"] = "";
                        }
                        else
                        {
                            dr["宿泊"] = dr3.syukuhaku.ToString();
                        }
                        if (dr3.syukubasyo == null)
                        {
                            dr["宿泊場所"] = "";
                        }
                        else
                        {
                            dr["宿泊場所"] = dr3.syukubasyo.ToString();
                        }
                        if (dr3.yamuriyuu == null)
                        {
                            dr["やむを得ず理由"] = "";
                        }
                        else
                        {
                            dr["やむを得ず理由"] = dr3.yamuriyuu.ToString();
                        }
                        if (dr3.yokishiriyuu == null)
                        {
                            dr["予期し得ない理由"] = "";
                        }
                        else
                        {
                            dr["予期し得ない理由"] = dr3.yokishiriyuu.ToString();
                        }
                        if (dr3.sonota == null)
                        {
                            dr["その他詳細"] = "";
                        }
                        else
                        {
                            dr["その他詳細"] = dr3.sonota.ToString();
                        }
                        if (dr3.syuust == null)
                        {
                            dr["週開始"] = "";
                        }
                        else
                        {
                            dr["週開始"] = dr3.syuust.ToString();
                        }
                        if (dr3.shakuhist == null)
                        {
                            dr["出発日"] = "";
                        }
                        else
                        {
                            dt2 = DateTime.Parse(dr3.shakuhist.ToString());
                            dr["出発日"] = dt2.ToString("yyyy/MM/dd");
                        }
                        if (dr3.shakuhied == null)
                        {
                            dr["帰着日"] = "";
                        }
                        else
                        {
                            dt2 = DateTime.Parse(dr3.shakuhied.ToString());
                            dr["帰着日"] = dt2.ToString("yyyy/MM/dd");
                        }
                        // A record without narabi gets ordering 5, whereas a default day row built
                        // above gets 50.
                        if (dr3.narabi == null)
                        {
                            dr["並び"] = "5";
                        }
                        else
                        {
                            dr["並び"] = dr3.narabi.ToString();
                        }
                        if (dr3.overchk == null)
                        {
                            dr["超６Ｈ"] = "";
                        }
                        else
                        {
                            dr["超６Ｈ"] = dr3.overchk.ToString();
                        }
                        if (dr3.unixtimest != null)
                        {
                            dr["通算開始"] = dr3.unixtimest.ToString();
                        }
                        if (dr3.unixtimeed != null)
                        {
                            dr["通算終了"] = dr3.unixtimeed.ToString();
                        }
                        if (dr3.renunmm != null)
                        {
                            dr["連続運転"] = dr3.renunmm.ToString();
                        }
                        if (dr3.qusekisanmm != null)
                        {
                            dr["休憩積算"] = dr3.qusekisanmm.ToString();
                        }
                        if (dr3.renunhantei == null)
                        {
                            dr["判定連運"] = "";
                        }
                        else
                        {
                            dr["判定連運"] = dr3.renunhantei.ToString();
                        }
                        if (dr3.qkhiru == null)
                        {
                            dr["休憩通常"] = "";
                        }
                        else
                        {
                            dr["休憩通常"] = dr3.qkhiru.ToString();
                        }
                        if (dr3.qkyoru == null)
                        {
                            dr["休憩夜間"] = "";
                        }
                        else
                        {
                            dr["休憩夜間"] = dr3.qkyoru.ToString();
                        }

                        if (dr3.renunsuu == null)
                        {
                            dr["連運数"] = "";
                        }
                        else
                        {
                            dr["連運数"] = dr3.renunsuu.ToString();
                        }
                        if (dr3.yamuorenun == null)
                        {
                            dr["やむ連運数"] = "";
                        }
                        else
                        {
                            dr["やむ連運数"] = dr3.yamuorenun.ToString();
                        }
                        if (dr3.rddt == null)
                        {
                            dr["日中時間"] = "";
                        }
                        else
                        {
                            dr["日中時間"] = dr3.rddt.ToString();
                        }
                        if (dr3.rddtyoru == null)
                        {
                            dr["深夜時間"] = "";
                        }
                        else
                        {
                            dr["深夜時間"] = dr3.rddtyoru.ToString();
                        }
                        if (dr3.rddthq == null)
                        {
                            dr["法定休日時間"] = "";
                        }
                        else
                        {
                            dr["法定休日時間"] = dr3.rddthq.ToString();
                        }
                        if (dr3.jyogaihm == null)
                        {
                            dr["除外時間"] = "";
                        }
                        else
                        {
                            dr["除外時間"] = dr3.jyogaihm.ToString();
                        }
                        if (dr3.oomune2 == null)
                        {
                            dr["おおむね２"] = "";
                        }
                        else
                        {
                            dr["おおむね２"] = dr3.oomune2.ToString();
                        }
                        if (dr3.oomune2ren != null)
                        {
                            dr["連運おおむね２"] = dr3.oomune2ren.ToString();
                        }
                        if (dr3.oomune2han == null)
                        {
                            dr["判定おおむね２"] = "";
                        }
                        else
                        {
                            dr["判定おおむね２"] = dr3.oomune2han.ToString();
                        }
                        if (dr3.oomune2sekisanmm != null)
                        {
                            dr["休積おおむね２"] = dr3.oomune2sekisanmm.ToString();
                        }
                        if (dr3.jyogaishin == null)
                        {
                            dr["除外深夜"] = "";
                        }
                        else
                        {
                            dr["除外深夜"] = dr3.jyogaishin.ToString();
                        }
                        if (dr3.jyogaini == null)
                        {
                            dr["除外日中"] = "";
                        }
                        else
                        {
                            dr["除外日中"] = dr3.jyogaini.ToString();
                        }
                        if (dr3.jyogaishinmm == null)
                        {
                            dr["除外深夜分"] = "";
                        }
                        else
                        {
                            dr["除外深夜分"] = dr3.jyogaishinmm.ToString();
                        }
                        if (dr3.jyogaihimm == null)
                        {
                            dr["除外日中分"] = "";
                        }
                        else
                        {
                            dr["除外日中分"] = dr3.jyogaihimm.ToString();
                        }

                        dtk.Rows.Add(dr);
                    }
                    ent.Dispose();
                }
            }
            return dtk;
        }

        /// <summary>
        /// Appends one new dtk row per row of dtCopy, without clearing dtk. Rows are taken sorted
        /// by 日付, then 運行, then 開始時刻, and the empty filter selects all of them. Only the first
        /// twelve columns are copied, by position. dtCopy therefore needs at least twelve columns
        /// in the same order as dtk, and the later columns of each new row keep their defaults.
        /// </summary>
        private DataTable AddDataCopy(DataTable dtCopy)
        {
            //   並び替え（日付、運行、開始時刻）
            foreach (DataRow dr in dtCopy.Select("", "日付,運行,開始時刻"))
            {
                DataRow drNew = dtk.NewRow();
                drNew[0] = dr[0];
                drNew[1] = dr[1];
                drNew[2] = dr[2];
                drNew[3] = dr[3];
                drNew[4] = dr[4];
                drNew[5] = dr[5];
                drNew[6] = dr[6];
                drNew[7] = dr[7];
                drNew[8] = dr[8];
                drNew[9] = dr[9];
                drNew[10] = dr[10];
                drNew[11] = dr[11];
                dtk.Rows.Add(drNew);

            }


            return dtk;

        }
        /// <summary>
        /// Appends 33 blank judgement rows to dthantei, one per day. r starts at -2 and is raised
        /// first, so the rows run from the day before dtSt (r = -1) to dtSt plus 31 (r = 31). Only
        /// 日付, 曜日 and 通番 are filled.
        /// </summary>
        private DataTable AddDataT()
        {
            DateTime dtSt = DateTime.Parse(DPstart.Text);
            DateTime dtPos = dtSt;
            int r = -2;
            for (int i = 1; i <= 33; i++)
            {                   //Nコーマ用
                r++;
                DataRow dr = dthantei.NewRow();
                dtPos = dtSt.AddDays(r);
                dr["日付"] = dtPos.ToString("yyyy/MM/dd");
                dr["曜日"] = dtPos.ToString("ddd");
                // Column 通番 receives the row's sequence number, 1 to 33, by name rather
                // than by position.
                dr["通番"] = i;

                dthantei.Rows.Add(dr);
            }
            return dthantei;
        }

        /// <summary>
        /// Adds one zero-length entry to dtk from the input fields, then readies the fields for the
        /// next entry. With no date in Hi, nothing is added and dtk comes back unchanged. Empty
        /// minute, operation, crew and work-type boxes are first filled with 0, 1, 1人 and 所定労働, and
        /// those defaults stay visible in the form.
        /// </summary>
        private DataTable AddData1()
        {
            if (Hi.Text == null || Hi.Text == "")
            {
                return dtk;
            }
            if (Edmm.Text == null || Edmm.Text == "")
            {
                Edmm.Text = "0";
            }
            if (Stmm.Text == null || Stmm.Text == "")
            {
                Stmm.Text = "0";
            }
            if (Unkai.Text == null || Unkai.Text == "")
            {
                Unkai.Text = "1";
            }
            if (Jmkei.Text == null || Jmkei.Text == "")
            {
                Jmkei.Text = "1人";
            }
            if (SKinmu.Text == null || SKinmu.Text == "")
            {
                SKinmu.Text = "所定労働";
            }
            DateTime dtSt = DateTime.Parse(Hi.Text);
            int kanri = 0;
            DataRow drNew;
            // Only the first row of the descending sort is read. kanri becomes the largest
            // existing 勤務No, or stays 0 when dtk is empty, and the new row gets the next number:
            // rows 001 to 012 give 013, and an empty table gives 001. A 勤務No whose text is not a
            // number makes int.Parse throw FormatException.
            DataRow[] drks = dtk.Select("", "勤務No DESC");
            for (int i = 0; i < drks.Length; i++)
            {
                kanri = int.Parse(drks[i]["勤務No"].ToString());
                break;
            }
            kanri++;
            drNew = dtk.NewRow();
            drNew["日付"] = Hi.Text;
            drNew["曜日"] = dtSt.ToString("ddd");
            drNew["出勤形態"] = SKinmu.Text;
            drNew["乗務形態"] = Jmkei.Text;
            drNew["運行"] = Unkai.Text;
            drNew["種別"] = "";
            // An entry of kind 始業 takes both start and end from the start fields; any other kind
            // takes both from the end fields. The chosen side is then copied into the other side's
            // input boxes. After this block the start and end boxes agree, and the row's start
            // equals its end.
            if (Syubet.Text == "始業")
            {
                drNew["開始時刻"] = Sthhmm.Text;
                drNew["終了時刻"] = Sthhmm.Text;
                drNew["開始日"] = Sthi.Text;
                drNew["終了日"] = Sthi.Text;
                drNew["開始分"] = Stmm.Text;
                drNew["終了分"] = Stmm.Text;
                Edhhmm.Text = Sthhmm.Text;
                Edmm.Text = Stmm.Text;
                Edhi.Text = Sthi.Text;
            }
            else
            {
                drNew["開始時刻"] = Edhhmm.Text;
                drNew["終了時刻"] = Edhhmm.Text;
                drNew["開始日"] = Edhi.Text;
                drNew["終了日"] = Edhi.Text;
                drNew["開始分"] = Edmm.Text;
                drNew["終了分"] = Edmm.Text;
                Sthhmm.Text = Edhhmm.Text;
                Stmm.Text = Edmm.Text;
                Sthi.Text = Edhi.Text;
            }
            // Because the boxes now agree, both totals come from the same date and time through
            // lib.GetUnixTime. An empty time gives an empty total instead of a call.
            if (Sthhmm.Text == "")
            {
                drNew["通算開始"] = "";
            }
            else
            {
                drNew["通算開始"] = lib.GetUnixTime(Sthi.Text, Sthhmm.Text).ToString();
            }
            if (Edhhmm.Text == "")
            {
                drNew["通算終了"] = "";
            }
            else
            {
                drNew["通算終了"] = lib.GetUnixTime(Edhi.Text, Edhhmm.Text).ToString();
            }
            drNew["時間"] = "";
            drNew["勤務No"] = kanri.ToString("000");
            drNew["管理No"] = "0";
            drNew["事由"] = "";
            drNew["宿泊"] = "";
            drNew["宿泊場所"] = "";
            drNew["やむを得ず理由"] = "";
            drNew["予期し得ない理由"] = "";
            drNew["その他詳細"] = "";
            drNew["週開始"] = "";
            drNew["並び"] = "5";
            dtk.Rows.Add(drNew);
            // Kno shows the number just used. The kind box is reset to 運転, or to 休憩 in tk mode,
            // and the detail boxes are emptied. The date, time and minute boxes keep their values,
            // so the next entry starts where this one ended.
            Kno.Text = kanri.ToString("000");
            Syubet.Text = "運転";
            if (strTypeMode == "tk")
            {
                Syubet.Text = "休憩";
            }
            ODOst.Text = "";
            ODOed.Text = "";
            Rkm.Text = "";
            Jiyuu.Text = "";
            Syukuhaku.Text = "";
            SBasyo.Text = "";
            SStart.Text = "";
            Yamuriyu.Text = "";
            SStartyoki.Text = "";
            Yokiriyu.Text = "";
            return dtk;

        }


        /// <summary>
        /// When Hi holds a date, DTK_Chk1unkouFinal runs first with that date and the operation
        /// text in Unkai. Oneunkoou then opens as a modal dialog over dtk and the Hi text, whether
        /// or not the check ran. ShowDialog returns only after the dialog closes.
        /// </summary>
        private void ReadData()
        {
            if (Hi.Text != null && Hi.Text != "" && Unkai.Text != null )
            {
                // A Hi text that is not a date makes DateTime.Parse throw FormatException, so
                // neither the check nor the dialog runs.
                DateTime dtSt = DateTime.Parse(Hi.Text);
                DTK_Chk1unkouFinal(dtSt, Unkai.Text);
            }
            Oneunkoou z = new Oneunkoou(dtk, Hi.Text);
            z.ShowDialog();
        }
    }
}
