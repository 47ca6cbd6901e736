/*
 * Runs per-day, per-run checks over the shared dtk work table and backs the window's buttons for
 * loading, editing and deleting its rows. Each check selects one date and 運行, walks the rows in
 * time order and writes its results back into columns of the same rows; DTK_Renzoku_bu also adds
 * violation rows to dtberror. DTK_Renzoku_bu rewrites 時間, 除外深夜 and 除外日中, which DTK_oomune,
 * DTK_6HCHK and DTK_Yokishinai then read, so it should run first for the same day and run. Deleted
 * rows that carry a 管理No are queued in dtkdel, and Del_Comitt reads that queue. The checks share
 * the strMK field as scratch space for each row's mark.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Threading;
using DataRowView = System.Data.DataRowView;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using static System.Net.Mime.MediaTypeNames;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Automation.Provider;
using System.ComponentModel;
using Application = System.Windows.Application;
using TextBox = System.Windows.Controls.TextBox;
using MessageBox = System.Windows.MessageBox;
using ClosedXML.Excel;
using Label = System.Windows.Controls.Label;

namespace Adoms
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{

		#region "連運チェック"

		/// <summary>
		/// Computes the running continuous-driving total for one day and run, marks each row OK, NG
		/// or △ in 判定連運, and adds violation rows to dtberror. The normal limit is 240 minutes; a
		/// row whose 事由 equals strYamu raises it to 270 until the next qualifying 30-minute break
		/// restores 240.
		/// </summary>
		private void DTK_Renzoku_bu(DateTime dtwk, string stbUnkai)
		{
			int intMinR = 0;
			int intMinSuuR = 0;
			int intMinKyuR = 0;

			int intMinTN = 0;
			int intwk2 = 0;

			int intHanteiR9 = 0;
			int intHanteiR9kai = 0;
			int intHanteiR3 = 0;
			// Current continuous-driving limit in minutes; it changes as the loop runs, unlike the
			// fixed values around it.
			int intHanteiR1 = 240;
			int intHanteiRNa = 270;
			int intHanteiRNb = 240;
			// Cap, in minutes, on how much 軽微な移動 driving may be left out of the continuous total.
			int intHanteiLimit = 30;
			string strwk1 = "";

			// The filter picks one date and run, and sorting by 開始分 keeps the running totals in
			// time order.
			foreach (DataRow dr in dtk.Select("日付 = '" + dtwk.ToString("yyyy/MM/dd") + "' AND 運行 = '" + stbUnkai + "'", "日付,開始分"))
			{

				intMinTN = lib.CalcTPosM(dr["除外時間"].ToString());
				// Net minutes = end minute minus start minute minus excluded minutes. For example,
				// 600 - 480 - 15 = 105, which is stored as HH:MM and then read back into intwk2.
				intMinR = int.Parse(dr["終了分"].ToString()) - int.Parse(dr["開始分"].ToString());
				intMinR = intMinR - intMinTN;
				dr["時間"] = lib.SetHHMM2(intMinR);
				intwk2 = lib.CalcTPosM(dr["時間"].ToString());
				// 通算開始 is used as a seconds value, so the excluded minutes are multiplied by 60 to
				// get the end of the excluded span before its night-time share is taken.
				dr["除外深夜"] = lib.GetSinya_UnixTime(int.Parse(dr["通算開始"].ToString()), int.Parse(dr["通算開始"].ToString()) + intMinTN * 60);//通算深夜
				// The daytime share is whatever part of the exclusion is not night-time.
				dr["除外日中"] = lib.SetHHMM2(lib.CalcTPosM(dr["除外時間"].ToString()) - lib.CalcTPosM(dr["除外深夜"].ToString()));//通算日中

				if (dr["種別"].ToString() == "運転")
				{
					// Counts driving rows; break minutes only start to add up after the first one.
					intHanteiR9kai++;
					if (dr["事由"].ToString() == "" || dr["事由"].ToString() == "実車運行区間の範囲設定" || dr["事由"].ToString() == "夜間長距離運行の範囲設定")
					{
						dr["除外分"] = "";
					}
					// A minor move is left out of the total until 30 minutes of allowance are
					// used. With 20 minutes used and a 15-minute move, 35 > 30, so 10 minutes are
					// absorbed, 5 count as driving, and intHanteiR3 becomes 50, which closes the
					// allowance.
					if (dr["事由"].ToString() == "軽微な移動の設定" && intHanteiR3 < intHanteiLimit)
					{
						if ((intHanteiR3 + intwk2) <= intHanteiLimit)
						{
							intHanteiR3 += intwk2;
							intwk2 = 0;
						}
						else
						{
							intwk2 -= intHanteiLimit - intHanteiR3;
							intHanteiR3 = intHanteiR3 + 30;
						}
						strwk1 = lib.SetHHMM2(intwk2);
						// Formatting zero can give an empty string, so the row shows 00:00 instead
						// of a blank.
						if (strwk1 == "") { strwk1 = "00:00"; }
						dr["時間"] = strwk1;
						dr["除外分"] = intHanteiR3.ToString();
					}
					// Only the minutes left after the minor-move allowance are added to the
					// continuous total.
					intMinSuuR += intwk2;
				}
				else
				{
					// Stops at 終業, so neither that row nor any later one is written.
					if (dr["種別"].ToString() == "終業") break;
					if (intHanteiR9kai > 0)
					{
						// Breaks of exactly 9 minutes count only up to two in a row, and the third
						// adds 0. Breaks over 9 minutes always count and restart that sequence.
						// Breaks under 9 minutes add nothing.
						if (intwk2 == 9)
						{
							intHanteiR9++;
							if (intHanteiR9 > 2) { intwk2 = 0; }
							intMinKyuR += intwk2;
						}
						else
						{
							if (intwk2 > 9)
							{
								intMinKyuR += intwk2;
								intHanteiR9 = 0;
							}
						}
						// Once breaks add up to 30 minutes, driving and break totals start over
						// and the limit returns to 240. For example, 9 + 9 + 12 = 30 resets, while
						// 9 + 9 + 9 gives only 18.
						if (intMinKyuR >= 30)
						{
							intMinKyuR = 0;
							intMinSuuR = 0;
							intHanteiR1 = intHanteiRNb;
							intHanteiR9 = 0;
						}
					}
				}
				dr["連続運転"] = intMinSuuR.ToString();
				dr["休憩積算"] = intMinKyuR.ToString();
				strMK = strOK;
				// Exceeding the limit gives NG. Only a row whose 事由 is strYamu can soften that to
				// △, and doing so raises the limit to 270 for the rest of the run.
				if (intMinSuuR > intHanteiR1)
				{
					strMK = strNG;
					if (dr["事由"].ToString().Equals(strYamu))
					{
						strMK = strSANKAKU;
						intHanteiR1 = intHanteiRNa;
						if (intMinSuuR > intHanteiR1)
						{
							strMK = strNG;
							// Over 270 even with the strYamu reason: config 23 supplies the error
							// text and symbol, and the row is flagged in やむ連運数.
							string[] strwk = lib.LookupConfig(23);
							strMK = strwk[15];
							DataRow drb = dtberror.NewRow();
							drb["configno"] = strwk[0];
							drb["発生日"] = dr["日付"].ToString();
							drb["発生時刻"] = dr["開始時刻"].ToString();
							drb["違反種別"] = strwk[1];
							drb["jyoumu"] = dr["乗務形態"].ToString();
							drb["種別"] = strwk[3];
							drb["違反内容"] = strwk[5];
							drb["違反"] = strwk[6];
							drb["努力義務"] = strwk[7];
							drb["連続運転例外"] = "";
							drb["予期し得ない事象"] = "";
							drb["予期し得ない事象事由"] = "";
							drb["項目1"] = strwk[1];
							drb["項目2"] = strwk[2];
							drb["symbol"] = strwk[15];
							drb["エラー区分"] = "M";
							dtberror.Rows.Add(drb);
							dr["やむ連運数"] = 1;
						}
						else
						{
							// Between 240 and 270 with the strYamu reason, only a driving row
							// records a config 22 error with the △ symbol.
							if (dr["種別"].ToString() == "運転")
							{
								string[] strwk = lib.LookupConfig(22);
								strMK = strwk[15];
								DataRow drb = dtberror.NewRow();
								drb["configno"] = strwk[0];
								drb["発生日"] = dr["日付"].ToString();
								drb["発生時刻"] = dr["開始時刻"].ToString();
								drb["違反種別"] = strwk[1];
								drb["jyoumu"] = dr["乗務形態"].ToString();
								drb["種別"] = strwk[3];
								drb["違反内容"] = strwk[5];
								drb["違反"] = strwk[6];
								drb["努力義務"] = strwk[7];
								drb["連続運転例外"] = "";
								drb["予期し得ない事象"] = "";
								drb["予期し得ない事象事由"] = "";
								drb["項目1"] = strwk[1];
								drb["項目2"] = strwk[2];
								drb["symbol"] = strSANKAKU;
								drb["エラー区分"] = "M";
								dtberror.Rows.Add(drb);
							}
						}
					}
				}
				dr["判定連運"] = strMK;
			}
		}

		#endregion

		#region "連運チェックおおむね２"
		/// <summary>
		/// Checks continuous driving inside ranges opened by a 開始 marker on a 実車運行区間 or 夜間長距離運行
		/// range-setting row and closed by a 終了 marker, against a 120-minute limit. It reads 時間 as
		/// DTK_Renzoku_bu left it and uses the same 9-minute break rule and 30-minute reset.
		/// </summary>
		private void DTK_oomune(DateTime dtwk, string stbUnkai)
		{
			int intMinOSuu = 0;
			int intMinOKyu = 0;

			int intwk2 = 0;

			int intHanteiO9 = 0;
			int intHanteiO9kai = 0;
			int intHanteiO6 = 0;
			int intHanteiOO1 = 120;
			int intHanteiOONb = 120;

			foreach (DataRow dr in dtk.Select("日付 = '" + dtwk.ToString("yyyy/MM/dd") + "' AND 運行 = '" + stbUnkai + "'", "日付,開始分"))
			{
				DateTime day = DateTime.Parse(dr["日付"].ToString());
				intwk2 = lib.CalcTPosM(dr["時間"].ToString());

				if (dr["種別"].ToString() == "運転")
				{
					if (dr["事由"].ToString() == "実車運行区間の範囲設定" && dr["おおむね２"].ToString() == "開始")
					{
						intHanteiO9kai++;
					}
					if (dr["事由"].ToString() == "夜間長距離運行の範囲設定" && dr["おおむね２"].ToString() == "開始")
					{
						intHanteiO9kai++;
					}
					// Driving minutes add up only after a range has been opened.
					if (intHanteiO9kai > 0)
					{
						intMinOSuu += intwk2;
					}
					// A 終了 marker closes the range after this row has been judged.
					if (dr["おおむね２"].ToString() == "終了")
					{
						intHanteiO6++;
					}
				}
				else
				{
					if (dr["種別"].ToString() == "終業") break;
					if (intHanteiO9kai > 0)
					{
						if (intwk2 == 9)
						{
							intHanteiO9++;
							if (intHanteiO9 > 2) { intwk2 = 0; }
							intMinOKyu += intwk2;
						}
						else
						{
							if (intwk2 > 9)
							{
								intMinOKyu += intwk2;
								intHanteiO9 = 0;
							}
						}

						if (intMinOKyu >= 30)
						{
							intMinOKyu = 0;
							intMinOSuu = 0;
							intHanteiOO1 = intHanteiOONb;
							intHanteiO9 = 0;
						}
					}
				}

				// Cleared first, so rows outside any range end up with no mark.
				dr["判定おおむね２"] = "";
				// Rows are written only while a range is open, and the closing row itself is still
				// judged.
				if (intHanteiO6 <= 1 && intHanteiO9kai >= 1)
				{
					dr["連運おおむね２"] = intMinOSuu.ToString();
					dr["休積おおむね２"] = intMinOKyu.ToString();
					strMK = strOK;
					if (intMinOSuu > intHanteiOO1)
					{
						strMK = strNG;
					}
					dr["判定おおむね２"] = strMK;
				}
				// After the closing row both counters go back to zero, so later rows stay unjudged
				// until a new 開始 marker appears.
				if (intHanteiO6 == 1)
				{
					intHanteiO6 = 0;
					intHanteiO9kai = 0;
				}

			}
		}

		#endregion

		#region "運転開始から6時間未満運転無し"

		/// <summary>
		/// Marks 超６Ｈ with * on a その他 or 休憩 row whose 時間 is 360 minutes or more, and clears the mark
		/// on every other row, using the 時間 value already stored.
		/// </summary>
		private void DTK_6HCHK(DateTime dtwk, string stbUnkai)
		{
			int intMinTNO = 0;
			int intHanteiO1 = 360;
			foreach (DataRow dr in dtk.Select("日付 = '" + dtwk.ToString("yyyy/MM/dd") + "' AND 運行 = '" + stbUnkai + "'", "日付,開始分"))
			{
				dr["超６Ｈ"] = "";
				intMinTNO = lib.CalcTPosM(dr["時間"].ToString());
				if (dr["種別"].ToString() == "その他" || dr["種別"].ToString() == "休憩")
				{
					if (intMinTNO >= intHanteiO1)
					{
						dr["超６Ｈ"] = "*";
					}
				}
				// 出庫 and 帰庫 rows always end up blank.
				if (dr["種別"].ToString() == "出庫" || dr["種別"].ToString() == "帰庫")
				{
					dr["超６Ｈ"] = "";
				}
			}
		}
        #endregion

        #region "予期しない渋滞等"

        /// <summary>
        /// Recomputes 時間 on rows whose 事由 is strYoki, then subtracts the excluded minutes from the
        /// 始業 row's span and records them there. It reads 除外深夜 and 除外日中 as DTK_Renzoku_bu wrote
        /// them.
        /// </summary>
        private void DTK_Yokishinai(DateTime dtwk, string stbUnkai)
		{
			int intMinTNO = 0;
			int intMinOSuu = 0;

			int intMinOSuuFK = 0;
			int intMinOSuuFS = 0;

			int intMinOSuuTN = 0;

			foreach (DataRow dr in dtk.Select("日付 = '" + dtwk.ToString("yyyy/MM/dd") + "' AND 運行 = '" + stbUnkai + "'", "日付,開始分"))
			{
				// 始業, 終業, 出庫 and 帰庫 rows are skipped; only working rows can carry this reason.
				if (dr["種別"].ToString() != "始業" && dr["種別"].ToString() != "終業" && dr["種別"].ToString() != "出庫" && dr["種別"].ToString() != "帰庫")
				{
					if (dr["事由"].ToString() == strYoki)
					{
						// With several strYoki rows, each one overwrites these variables, so only
						// the last row's values reach 始業.
						intMinTNO = lib.CalcTPosM(dr["除外時間"].ToString());
						intMinOSuu = int.Parse(dr["終了分"].ToString()) - int.Parse(dr["開始分"].ToString());
						intMinOSuu = intMinOSuu - intMinTNO;
						dr["時間"] = lib.SetHHMM2(intMinOSuu);
						intMinOSuuFS = lib.CalcTPosM(dr["除外深夜"].ToString());
						intMinOSuuFK = lib.CalcTPosM(dr["除外日中"].ToString());
					}
				}
			}
			// Second pass: by now the exclusion is known, and it is moved onto the 始業 row whatever
			// that row's position in the order. With no strYoki row the exclusion is 0 and 時間 is
			// the full span.
			foreach (DataRow dr in dtk.Select("日付 = '" + dtwk.ToString("yyyy/MM/dd") + "' AND 運行 = '" + stbUnkai + "'", "日付,開始分"))
			{
				if (dr["種別"].ToString() == "始業")
				{
					intMinOSuuTN = int.Parse(dr["終了分"].ToString()) - int.Parse(dr["開始分"].ToString());
					intMinOSuuTN = intMinOSuuTN - intMinTNO;
					dr["時間"] = lib.SetHHMM2(intMinOSuuTN);
					dr["除外分"] = intMinTNO.ToString();
					dr["除外深夜分"] = intMinOSuuFS.ToString();
					dr["除外日中分"] = intMinOSuuFK.ToString();
				}
			}
		}

		#endregion

		#region "給油時間開始ボタン"
        private void Sthhmm_LostFocus(object sender, RoutedEventArgs e)
        {
			SetTime();
        }
        #endregion

        #region "調査開始ボタン"
        /// <summary>
        /// Checks the three required inputs, then empties the work tables and deletes every stored
        /// Errorlist row. It creates a 組織 record and a driver record when their number boxes are
        /// empty, loads past data, binds the grid and scrolls to the start date.
        /// </summary>
        private void ButtonRead_Click(object sender, RoutedEventArgs e)
        {
            int intSono;
            if (TBUnm.Text == "")
            {
                MessageBox.Show("運転者を入力して下さい(m021)", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (TBSosikinm.Text == "")
            {
                MessageBox.Show("事業所名を入力して下さい(m022)", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (DPstart.Text == "")
            {
                MessageBox.Show("調査開始日を入力して下さい(m023)", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            dtk.Rows.Clear();
            dthantei.Clear();
            dtberror.Clear();
            
            // Each database step uses its own short-lived Context, which is disposed right after
            // SaveChanges.
            ent = new Context();
            errorlist = ent.Errorlist.ToList<Errorlist>();
            ent.RemoveRange(errorlist);
            ent.SaveChanges();
            ent.Dispose();

            // An empty TBsono means TBSosikinm_TextChanged found no match, so a new number is
            // assigned and saved.
            if (TBsono.Text == "")
            {
                int intNo = 0;
                intNo = lib.NextSono();
                TBsono.Text = intNo.ToString();
                intSono = intNo;
                //会社作成
                ent = new Context();
                SoshikiN.sono = intNo;
                SoshikiN.jnm = TBSosikinm.Text;
                SoshikiN.kisanbi = TBkisanbi.Text;
                SoshikiN.knm = TBknm.Text;
                SoshikiN.type = strTypeMode;
                ent.Add(SoshikiN);
                ent.SaveChanges();
                ent.Dispose();
            }
            else
            {
                intSono = int.Parse(TBsono.Text);
            }
            if (TBuid.Text == "")
            {
                int intNo = 0;
                intNo = lib.NextUno();
                TBuid.Text = intNo.ToString();

                ent = new Context();
                UntensyaN.Uid = intNo.ToString();
                UntensyaN.Unm = TBUnm.Text;
                // The new driver is linked to the 組織 number chosen just above, so this block has
                // to come after it.
                UntensyaN.Sono = intSono;
                UntensyaN.Uno = intNo;
                ent.Add(UntensyaN);
                ent.SaveChanges();
                ent.Dispose();
            }

            AddData();          //過去データの読込
            Hi.Text = "";

            var view = System.Windows.Data.CollectionViewSource.GetDefaultView(dtk);
            DGkinmu.DataContext = view;
            // Display order is date, run, start minute, 並び, then end minute descending. This sorts
            // only the view, not dtk itself.
            view.SortDescriptions.Add(new SortDescription("日付", ListSortDirection.Ascending));
            view.SortDescriptions.Add(new SortDescription("運行", ListSortDirection.Ascending));
            view.SortDescriptions.Add(new SortDescription("開始分", ListSortDirection.Ascending));
            view.SortDescriptions.Add(new SortDescription("並び", ListSortDirection.Ascending));
            view.SortDescriptions.Add(new SortDescription("終了分", ListSortDirection.Descending));

            // Counts the rows before the first one on the start date. If the date is never found,
            // intf ends up as the index of the last row.
            int intf = -1;
            DateTime dt = DateTime.Parse(DPstart.Text);
            foreach (DataRow dr in dtk.Select("", "日付,開始分"))
            {
                intf++;
                if (dr["日付"].ToString() == dt.ToString("yyyy/MM/dd")) { break; }
            }

            // Reaches the grid's ScrollViewer through its visual tree, which exists only after the
            // grid has been rendered. Otherwise the null checks just skip scrolling.
            Decorator border = VisualTreeHelper.GetChild(DGkinmu, 0) as Decorator;
            if (border != null)
            {
                ScrollViewer scrollViewer = border.Child as ScrollViewer;
                if (scrollViewer != null)
                {
                    // One LineDown per preceding row. For example, a start date first appearing at
                    // index 5 scrolls down 5 lines.
                    for (int i = 1; i <= intf; i++)
                    {
                        scrollViewer.LineDown();
                    }
                }
            }
        }
        #endregion
        #region "給油時間終了ボタン"
        private void Edhhmm_LostFocus(object sender, RoutedEventArgs e)
        {
			SetTime();
        }
        #endregion
        #region "追加ボタン"
        private void BtnGAdd_Click(object sender, RoutedEventArgs e)
        {
            AddData1();
            DGkinmu.Items.Refresh();
        }
       #endregion


        #region "ボタン制御"
        /// <summary>
        /// Each of these buttons changes the start or end time with lib.SetMM (step 30, 1 or -1)
        /// and then recomputes kshhmm from both fields so it stays in step with them.
        /// </summary>
        private void BtnSthhmm30_Click(object sender, RoutedEventArgs e)
        {
            Sthhmm.Text = lib.SetMM(Sthhmm.Text, 30);
            kshhmm.Text = lib.CalcKousokuTM(Sthhmm.Text, Edhhmm.Text, "00:00", "0", "0");
        }
        private void BtnSthhmmAdd_Click(object sender, RoutedEventArgs e)
        {
            Sthhmm.Text = lib.SetMM(Sthhmm.Text, 1);
            kshhmm.Text = lib.CalcKousokuTM(Sthhmm.Text, Edhhmm.Text, "00:00", "0", "0");
        }
        private void BtnSthhmmDel_Click(object sender, RoutedEventArgs e)
        {
            Sthhmm.Text = lib.SetMM(Sthhmm.Text, -1);
            kshhmm.Text = lib.CalcKousokuTM(Sthhmm.Text, Edhhmm.Text, "00:00", "0", "0");
        }
        private void BtnEdhhmm30_Click(object sender, RoutedEventArgs e)
        {
            Edhhmm.Text = lib.SetMM(Edhhmm.Text, 30);
            kshhmm.Text = lib.CalcKousokuTM(Sthhmm.Text, Edhhmm.Text, "00:00", "0", "0");
        }
        private void BtnEdhhmmAdd_Click(object sender, RoutedEventArgs e)
        {
            Edhhmm.Text = lib.SetMM(Edhhmm.Text, 1);
            kshhmm.Text = lib.CalcKousokuTM(Sthhmm.Text, Edhhmm.Text, "00:00", "0", "0");
        }
        private void BtnEdhhmmDel_Click(object sender, RoutedEventArgs e)
        {
            Edhhmm.Text = lib.SetMM(Edhhmm.Text, -1);
            kshhmm.Text = lib.CalcKousokuTM(Sthhmm.Text, Edhhmm.Text, "00:00", "0", "0");
        }
        #endregion

        #region "日タイム　データ表示"

        /// <summary>
        /// Fills the edit fields from the selected grid row by column position. Each cell must be a
        /// TextBlock, and the indexes must match the grid's column order.
        /// </summary>
        private void DTK_Out()
        {
            Hi.Text = ((TextBlock)DGkinmu.Columns[1].GetCellContent(DGkinmu.SelectedItem)).Text;
            Unkai.Text = ((TextBlock)DGkinmu.Columns[3].GetCellContent(DGkinmu.SelectedItem)).Text;
            Jmkei.Text = ((TextBlock)DGkinmu.Columns[4].GetCellContent(DGkinmu.SelectedItem)).Text;
            Syubet.Text = ((TextBlock)DGkinmu.Columns[5].GetCellContent(DGkinmu.SelectedItem)).Text;
            Sthi.Text = ((TextBlock)DGkinmu.Columns[6].GetCellContent(DGkinmu.SelectedItem)).Text;
            Sthhmm.Text = ((TextBlock)DGkinmu.Columns[7].GetCellContent(DGkinmu.SelectedItem)).Text;
            Edhi.Text = ((TextBlock)DGkinmu.Columns[8].GetCellContent(DGkinmu.SelectedItem)).Text;
            Edhhmm.Text = ((TextBlock)DGkinmu.Columns[9].GetCellContent(DGkinmu.SelectedItem)).Text;
            kshhmm.Text = ((TextBlock)DGkinmu.Columns[10].GetCellContent(DGkinmu.SelectedItem)).Text;
            Kno.Text = ((TextBlock)DGkinmu.Columns[11].GetCellContent(DGkinmu.SelectedItem)).Text;
        }
        #endregion

        #region "クリアー処理"
        /// <summary>
        /// Empties the row edit fields so a new row can be entered.
        /// </summary>
        private void DTK_Clear()
        {
            Kno.Text = "";
            Hi.Text = "";
            Jmkei.Text = "";
            Unkai.Text = "";
            Syubet.Text = "";
            Sthhmm.Text = "";
            Edhhmm.Text = "";
            Sthi.Text = "";
            Edhi.Text = "";
            kshhmm.Text = "";
            Jiyuu.Text = "";
            SStart.Text = "";
            Shakuhist.Text = "";
            Shakuhied.Text = "";
            ODOst.Text = "";
            ODOed.Text = "";
            Rkm.Text = "";
            Syukuhaku.Text = "";
            SBasyo.Text = "";
            Yamuriyu.Text = "";
            Yokiriyu.Text = "";
            SKinmu.Text = "";

        }
        #endregion

        #region "１件削除"
        /// <summary>
        /// Deletes the row whose number is in Kno. A 始業 row takes its whole day and run with it,
        /// and a placeholder row is put back in its place. Any other row is deleted on its own.
        /// </summary>
        private void BtnDel_Click(object sender, RoutedEventArgs e)
        {
            if (Kno.Text == null || Kno.Text == "")
            {
                return;
            }
            // Hi must hold a parseable date whenever Kno is filled, or Parse throws.
            DateTime dt = DateTime.Parse(Hi.Text);

            // Select returns an array, so rows can be deleted inside the loop without breaking the
            // enumeration.
            foreach (DataRow dr in dtk.Select("勤務No = '" + Kno.Text + "'"))
            {
                if (dr["種別"].ToString() == "始業")
                {
                    foreach (DataRow dr2 in dtk.Select("日付 = '" + dt.ToString("yyyy/MM/dd") + "' AND 運行 = '" + dr["運行"].ToString() + "'", "日付,開始分,並び"))
                    {
                        // Only rows with a nonzero 管理No are queued in dtkdel, by their column 9
                        // value, for Del_Comitt.
                        if (dr2["管理No"].ToString() != "0")
                        {
                            dtkdel.Rows.Add(dr2[9].ToString());
                        }
                        dr2.Delete();
                    }
                    Syubet.Text = "";
                    ODOst.Text = "";
                    ODOed.Text = "";
                    Rkm.Text = "";
                    Jiyuu.Text = "";
                    Syukuhaku.Text = "";
                    SBasyo.Text = "";
                    SStart.Text = "";
                    Yamuriyu.Text = "";
                    Yokiriyu.Text = "";
                    SStartyoki.Text = "";
                    Jmkei.Text = "";
                    Syubet.Text = "";
                    Sthi.Text = "";
                    Edhi.Text = "";
                    Sthhmm.Text = "";
                    Edhhmm.Text = "";
                    Shakuhist.Text = "";
                    Shakuhied.Text = "";
                    SKinmu.Text = "";

                    // Select skips rows marked deleted, so the highest remaining 勤務No is taken.
                    // For example, 041 gives 042, and an empty table gives 001.
                    var dtPk = dtk.Select("", "勤務No DESC");
                    int intNo = 0;
					for (int i = 0; i < dtPk.Length; i++)
					{
                        intNo = int.Parse(dtPk[i]["勤務No"].ToString());
						break;
					}
					intNo++;
                    // The placeholder keeps the date visible in the grid with run 1 and no times.
                    // DTK_Chk1unkou deletes such rows when their 種別 is empty and 出勤形態 is 所定労働.
                    DataRow dwk = dtk.NewRow();
                    dwk["日付"] = dt.ToString("yyyy/MM/dd");
                    dwk["曜日"] = dt.ToString("ddd");
                    dwk["出勤形態"] = "所定労働";
                    dwk["乗務形態"] = "1人";
                    dwk["運行"] = "1";
                    dwk["勤務No"] = intNo.ToString("000");
                    dwk["管理No"] = 0;
                    dwk["開始日"] = null;
                    dwk["終了日"] = null;
                    dwk["開始分"] = 0;
                    dwk["終了分"] = 0;
                    dwk["ODO開始"] = 0;
                    dwk["ODO終了"] = 0;
                    dwk["走行距離"] = 0;
                    dwk["事由"] = null;
                    dwk["並び"] = 50;
                    dtk.Rows.Add(dwk);
                    DGkinmu.Items.Refresh();
                    break;
                }
                else
                {
                    if (dr["管理No"].ToString() != "0")
                    {
                        dtkdel.Rows.Add(dr[9].ToString());
                    }
                    dr.Delete();
                    break;
                }
            }
            // Runs even when no row matched, so the queue is processed every time.
            Del_Comitt();
        }
        #endregion

        #region "給油時間"
        /// <summary>
        /// Copies start to end, giving a zero-length span that is then recalculated.
        /// </summary>
        private void BtnEdhhmmSt_Click(object sender, RoutedEventArgs e)
        {
            Edhi.Text = Sthi.Text;
            Edhhmm.Text = Sthhmm.Text;
            kshhmm.Text = lib.CalcKousokuTM(Sthhmm.Text, Edhhmm.Text, "00:00", "0", "0");
        }
        private void BtnEdhhmmEd_Click(object sender, RoutedEventArgs e)
        {
            // Moves the end time into the start and clears the end, ready for the next entry.
            Sthhmm.Text = Edhhmm.Text;
            Edhhmm.Text = "";
            kshhmm.Text = lib.CalcKousokuTM(Sthhmm.Text, Edhhmm.Text, "00:00", "0", "0");
        }
        #endregion

        #region "処理ルーチン"

        /// <summary>
        /// Looks up the 組織 on every text change; ButtonRead_Click reads the resulting TBsono to
        /// decide whether to create a new 組織.
        /// </summary>
        private void TBSosikinm_TextChanged(object sender, TextChangedEventArgs e)
        {
            string[] strwk;
            strwk = lib.LookupSosikiNM(TBSosikinm.Text);
            TBsono.Text = strwk[1];
        }

		private void AddRowButton_Click(object sender, RoutedEventArgs e)
		{

		}

	    private void CBjk_LostFocus(object sender, RoutedEventArgs e)
		{

		}
        #endregion

        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            ReadData();
        }

        private void ButtonTest_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(lib.NextUnkouno().ToString());
        }

        #region "データチェック"


        /// <summary>
        /// Validates one day and run, rebuilds its 終業 row from the 始業 row, and puts all problems
        /// found into LblMsg. Cells are often reached by column position, so changing dtk's column
        /// order would break this method.
        /// </summary>
        private void DTK_Chk1unkou(DateTime dtwk,string stbUnkai)
        {
            string errst = "";

            string uid = TBuid.Text;
            string jmkeiO = "";
            string unkouO = "";
            string syubet1 = "";
            string sthhmm1 = "";
            string edhhmm1 = "";
            string jikan1 = "";
            string sthi1 = "";
            string edhi1 = "";
            int st = 0, ed = 0, edwk = 0;
            int intJyourei = 0; int intvlu=0;

            foreach (DataRow dr in dtk.Select("日付 = '" + dtwk.ToString("yyyy/MM/dd") + "' AND 運行 = '" + stbUnkai + "'", "日付,開始分,並び"))
            {
                switch (dr["種別"].ToString())
                {
                    // 出庫 and 帰庫 rows are not checked.
                    case "出庫": continue; ;
                    case "帰庫": continue;
                    case "始業":
                        if (dr[5].ToString() == "")
                        {
                            errst += " 始業は開始時間を入力して下さい";
                        }
                        else
                        {
                            if (dr[6].ToString() == "")
                            {
                                errst += " 始業は終了時間も入力して下さい";
                            }
                            else
                            {
                                // A complete 始業 row supplies the values for the 終業 row created
                                // below, and its 終了分 becomes the limit every other row must fit
                                // within.
                                jmkeiO = dr[2].ToString();
                                unkouO = dr[3].ToString();
                                syubet1 = "終業";
                                sthhmm1 = dr[6].ToString();
                                edhhmm1 = dr[6].ToString();
                                jikan1 = "";
                                sthi1 = dr[11].ToString();
                                edhi1 = dr[11].ToString();
                                intJyourei = int.Parse(dr["終了分"].ToString());
                            }
                        }
                        break;
                    // The existing 終業 row is always deleted and rebuilt, so repeated checks never
                    // leave duplicates.
                    case "終業":
                        if (dr["管理No"].ToString() != "0")
                        {
                            dtkdel.Rows.Add(dr[9].ToString());
                        }
                        dr.Delete();
                        break;
                    // Placeholder rows with no 種別 are removed when 出勤形態 is 所定労働.
                    case "":
                        if (dr["出勤形態"].ToString() == "所定労働")
                        {
                            if (dr["管理No"].ToString() != "0")
                            {
                                dtkdel.Rows.Add(dr[9].ToString());
                            }
                            dr.Delete();
                        }
                        break;
                    default:
                        if (dr["開始時刻"].ToString() == "")
                        {
                            errst += " 開始時間を入力して下さい";
                        }
                        else
                        {
                            if (dr["終了時刻"].ToString() == "")
                            {
                                errst += " 終了時間も入力して下さい";
                            }
                            else
                            {
                                st = int.Parse(dr["開始分"].ToString());
                                ed = int.Parse(dr["終了分"].ToString());
                                // Zero-length rows are deleted instead of reported.
                                if (st == ed)
                                {
                                    dr.Delete();
                                }
                                else
                                {
                                    // edwk holds the end of the last row that did not overlap. For
                                    // example, 480–600 followed by a start at 570 is reported,
                                    // because 570 < 600.
                                    if (st < edwk)
                                    {
                                        errst = errst + " " + dr[4].ToString() + "の時間が重なっています";
                                    }
                                    else
                                    {
                                        edwk = ed;
                                    }
                                }
                            }
                        }
                        break;

                }
            }
            // Runs only when a complete 始業 row was found. The new row gets the next 勤務No and
            // starts and ends at the 始業 end time.
            if (syubet1 == "終業")
            {
                var dtPk = dtk.Select("", "勤務No DESC");
                int intNo = 0;
				for (int i = 0; i < dtPk.Length; i++)
				{
                    intNo = int.Parse(dtPk[i]["勤務No"].ToString());
					break;
				}
				DataRow dwk = dtk.NewRow();
                intNo=intNo+1;
                dwk[0] = dtwk.ToString("yyyy/MM/dd");
                dwk[1] = dtwk.ToString("ddd");
                dwk[2] = jmkeiO;
                dwk[3] = unkouO;
                dwk[4] = syubet1;
                dwk[5] = sthhmm1;
                dwk[6] = edhhmm1;
                dwk[7] = jikan1;
                dwk[8] = intNo.ToString("000");
                dwk[9] = "0";
                dwk[10] = sthi1;
                dwk[11] = edhi1;
                dwk[12] = "99999";
                dwk[13] = "0";
                dwk[29] = "9";
                dtk.Rows.Add(dwk);
            }

            // Second pass over the rebuilt set, once all deletions are done.
            foreach (DataRow dr in dtk.Select("日付 = '" + dtwk.ToString("yyyy/MM/dd") + "' AND 運行 = '" + stbUnkai + "'", "日付,開始分,並び"))
            {
                switch (dr["種別"].ToString())
                {
                    case "終業":
                        break;
                    case "":  break;
                    case "始業":
                        intvlu = int.Parse(dr["終了分"].ToString()) - int.Parse(dr["開始分"].ToString());
                        // Only a 1人 shift is held to the 1440-minute (24-hour) limit.
                        if (intvlu > 1440 && dr["乗務形態"].ToString() == "1人")
                        {
                            errst += " 日の拘束時間が２４時間超えています";
                        }
                        break;
                    default:
                        // Every working row takes the 乗務形態 of the 始業 row.
                        dr["乗務形態"] = jmkeiO;
                        ed = int.Parse(dr["終了分"].ToString());
                        // Without a complete 始業 row intJyourei stays 0, so any row ending after
                        // minute 0 is reported.
                        if (intJyourei < ed)
                        {
                            errst = errst + " " + dr[4].ToString() + "の時間が終業時間を超えています";
                        }
                        break;
                }
            }

            // When nothing was found, the label keeps whatever message it already showed.
            if (errst != "")
            {
                LblMsg.Content = errst;
            }

        }
        #endregion

    }
}
