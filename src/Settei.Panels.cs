/*
 * Part of the Settei window. It switches the settings panels between Visible and Collapsed
 * according to the CBknrihoho selection, the Jmkei selection and the mode string held in
 * strTypeMode ("bu" or "tk"). It also deletes drivers and organisational units, checks a daily
 * time entry and hands a chosen driver back to an owner window. When CBknrihoho changes, the
 * handler first applies a base layout for that method and then calls JmkeiSelect, whose category
 * settings overwrite many of the same panels. Each delete opens a fresh Context in the shared ent
 * field, saves and disposes it, then reloads the affected list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.EntityFrameworkCore;
using Adoms;

namespace ADOMS
{
    /// <summary>
    /// Settei.xaml の相互作用ロジック
    /// </summary>
    public partial class Settei : Window
    {
        /// <summary>
        /// Rebuilds panel visibility from the current selections. The text after the first colon in
        /// CBknrihoho's value is trimmed and used as the method name, so a value such as "1:
        /// 1年・１か月" yields "1年・１か月". A value with no colon makes Split(":")[1] throw
        /// IndexOutOfRangeException, and this method does not catch it. Panels that a case does not
        /// mention keep whatever state an earlier call left them in.
        /// </summary>
        private void JmkeiSelect() {
            // In "bu" mode nothing changes unless both CBknrihoho and Jmkei have a selection; with
            // either one null the whole block is skipped.
            if (strTypeMode == "bu" && CBknrihoho.SelectedValue != null)
            {
                var strknrihohomei = CBknrihoho.SelectedValue.ToString().Split(":")[1].ToString().Trim();
                if (Jmkei.SelectedValue != null)
                {
                    string strJmkei = "";
                    strJmkei = Jmkei.SelectedValue.ToString();
                    switch (strJmkei)
                    {
                        // 乗合バス hides every Y1M1, W52 and H4 panel named in this file and clears
                        // the extension note. The method selection does not matter for this
                        // category.
                        case "乗合バス":
                            PanelY1M0.Visibility = Visibility.Collapsed;
                            PanelY1M1_2bb.Visibility = Visibility.Collapsed;
                            PanelY1M1_0.Visibility = Visibility.Collapsed;
                            PanelY1M1_1.Visibility = Visibility.Collapsed;
                            PanelY1M1_2.Visibility = Visibility.Collapsed;
                            PanelY1M1_3.Visibility = Visibility.Collapsed;
                            PanelY1M1_4.Visibility = Visibility.Collapsed;
                            PanelY1M1_5.Visibility = Visibility.Collapsed;
                            PanelY1M1_6.Visibility = Visibility.Collapsed;
                            PanelY1M1_7.Visibility = Visibility.Collapsed;
                            PanelY1M1_8.Visibility = Visibility.Collapsed;
                            PanelY1M1_9.Visibility = Visibility.Collapsed;
                            LbKsencyo.Content = "";
                            PanelW52_0.Visibility = Visibility.Collapsed;
                            PanelW52_1.Visibility = Visibility.Collapsed;
                            PanelW52_2.Visibility = Visibility.Collapsed;
                            PanelW52_3.Visibility = Visibility.Collapsed;
                            PanelW52_41.Visibility = Visibility.Collapsed;
                            PanelW52_42.Visibility = Visibility.Collapsed;
                            PanelW52_43.Visibility = Visibility.Collapsed;
                            PanelH4_0.Visibility = Visibility.Collapsed;
                            PanelH4_1.Visibility = Visibility.Collapsed;
                            PanelH4_2.Visibility = Visibility.Collapsed;
                            PanelH4_3.Visibility = Visibility.Collapsed;
                            PanelH4_4.Visibility = Visibility.Collapsed;
                            PanelH4_5.Visibility = Visibility.Collapsed;
                            PanelH4_5b.Visibility = Visibility.Collapsed;
                            PanelY1M1_5b.Visibility = Visibility.Collapsed;
                            break;
                        // These three categories share one layout, which is then chosen by the
                        // method name. If the name matches neither string below, this case changes
                        // nothing and the earlier visibility stays.
                        case "臨時バス":
                        case "貸切バス":
                        case "高速バス":
                            // Shows the Y1M1_0 to _5, _5b and H4_0 to _4 panels and hides all W52
                            // panels. It also relabels PanelY1M1_2b and _4a, and shows _4b and
                            // TBmaxtsukioversuu. PanelY1M1_2bb, _6 to _9, H4_5 and H4_5b are not
                            // touched here, so they keep their previous state.
                            if (strknrihohomei == "1年・１か月")
                            {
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
                                PanelW52_41.Visibility = Visibility.Collapsed;
                                PanelW52_42.Visibility = Visibility.Collapsed;
                                PanelW52_43.Visibility = Visibility.Collapsed;
                                PanelH4_0.Visibility = Visibility.Visible;
                                PanelH4_1.Visibility = Visibility.Visible;
                                PanelH4_2.Visibility = Visibility.Visible;
                                PanelH4_3.Visibility = Visibility.Visible;
                                PanelH4_4.Visibility = Visibility.Visible;
                                PanelY1M1_5b.Visibility = Visibility.Visible;
                                PanelY1M1_2b.Content = "281H超回数";
                                PanelY1M1_4a.Content = "281H超過の年回数";
                                PanelY1M1_4b.Visibility = Visibility.Visible;
                                PanelY1M1_4b.Content = "　281H超の連続回数は連続４回まで";
                                TBmaxtsukioversuu.Visibility = Visibility.Visible;
                                LbKsencyo.Content = "※　１か月の拘束時間の延長は、294時間以内";
                            }
                            // Hides the Y1M1 rows and shows the W52 panels, including _41 to _43,
                            // which the CBknrihoho handler never sets. The label texts and
                            // LbKsencyo are left as the previous layout set them.
                            if (strknrihohomei == "52週・４週平均１週")
                            {
                                PanelY1M0.Visibility = Visibility.Visible;
                                PanelY1M1_0.Visibility = Visibility.Collapsed;
                                PanelY1M1_1.Visibility = Visibility.Collapsed;
                                PanelY1M1_2.Visibility = Visibility.Collapsed;
                                PanelY1M1_3.Visibility = Visibility.Collapsed;
                                PanelY1M1_4.Visibility = Visibility.Collapsed;
                                PanelY1M1_5.Visibility = Visibility.Collapsed;
                                PanelY1M1_5b.Visibility = Visibility.Collapsed;
                                PanelW52_0.Visibility = Visibility.Visible;
                                PanelW52_1.Visibility = Visibility.Visible;
                                LBPanelW52_1_1.Content = "４週";
                                PanelW52_2.Visibility = Visibility.Visible;
                                PanelW52_3.Visibility = Visibility.Visible;
                                PanelW52_41.Visibility = Visibility.Visible;
                                PanelW52_42.Visibility = Visibility.Visible;
                                PanelW52_43.Visibility = Visibility.Visible;
                                PanelH4_0.Visibility = Visibility.Visible;
                                PanelH4_1.Visibility = Visibility.Visible;
                                PanelH4_2.Visibility = Visibility.Visible;
                                PanelH4_3.Visibility = Visibility.Visible;
                                PanelH4_4.Visibility = Visibility.Visible;
                            }
                            break;
                        // Unlisted categories in "bu" mode hide only the Y1M panels and clear the
                        // note. The W52 and H4 panels are left as they were.
                        default:
                            PanelY1M0.Visibility = Visibility.Collapsed;
                            PanelY1M1_2bb.Visibility = Visibility.Collapsed;
                            PanelY1M1_0.Visibility = Visibility.Collapsed;
                            PanelY1M1_1.Visibility = Visibility.Collapsed;
                            PanelY1M1_2.Visibility = Visibility.Collapsed;
                            PanelY1M1_3.Visibility = Visibility.Collapsed;
                            PanelY1M1_4.Visibility = Visibility.Collapsed;
                            PanelY1M1_5.Visibility = Visibility.Collapsed;
                            PanelY1M1_6.Visibility = Visibility.Collapsed;
                            PanelY1M1_7.Visibility = Visibility.Collapsed;
                            PanelY1M1_8.Visibility = Visibility.Collapsed;
                            PanelY1M1_9.Visibility = Visibility.Collapsed;
                            LbKsencyo.Content = "";
                            break;
                    }
                }
            }
            // "tk" mode works from Jmkei alone and never reads CBknrihoho. This check is separate
            // from the "bu" one above, and strTypeMode can equal only one of the two strings, so
            // at most one branch runs per call.
            if (strTypeMode == "tk" && Jmkei.SelectedValue != null)
            {
                string strJmkei = "";
                strJmkei = Jmkei.SelectedValue.ToString();
                switch (strJmkei)
                {
                    // 日勤勤務 hides the Y1M, W52_0 to _3 and H4 panels and clears the note. W52_41 to
                    // _43 are not listed here and keep their state.
                    case "日勤勤務":
                        PanelY1M0.Visibility = Visibility.Collapsed;
                        PanelY1M1_2bb.Visibility = Visibility.Collapsed;
                        PanelY1M1_0.Visibility = Visibility.Collapsed;
                        PanelY1M1_1.Visibility = Visibility.Collapsed;
                        PanelY1M1_2.Visibility = Visibility.Collapsed;
                        PanelY1M1_3.Visibility = Visibility.Collapsed;
                        PanelY1M1_4.Visibility = Visibility.Collapsed;
                        PanelY1M1_5.Visibility = Visibility.Collapsed;
                        PanelY1M1_5b.Visibility = Visibility.Collapsed;
                        PanelY1M1_6.Visibility = Visibility.Collapsed;
                        PanelY1M1_7.Visibility = Visibility.Collapsed;
                        PanelY1M1_8.Visibility = Visibility.Collapsed;
                        PanelY1M1_9.Visibility = Visibility.Collapsed;
                        PanelW52_0.Visibility = Visibility.Collapsed;
                        PanelW52_1.Visibility = Visibility.Collapsed;
                        PanelW52_2.Visibility = Visibility.Collapsed;
                        PanelW52_3.Visibility = Visibility.Collapsed;
                        PanelH4_0.Visibility = Visibility.Collapsed;
                        PanelH4_1.Visibility = Visibility.Collapsed;
                        PanelH4_2.Visibility = Visibility.Collapsed;
                        PanelH4_3.Visibility = Visibility.Collapsed;
                        PanelH4_4.Visibility = Visibility.Collapsed;
                        PanelH4_5.Visibility = Visibility.Collapsed;
                        PanelH4_5b.Visibility = Visibility.Collapsed;
                        PanelY1M1_5b.Visibility = Visibility.Collapsed;
                        LbKsencyo.Content = "";
                        break;
                    // 隔日勤務 shows Y1M0, Y1M1_0 to _4 and _6, and sets its own labels on _2b and
                    // _4a. PanelY1M1_4b is made visible but given empty content. TBmaxtsukioversuu
                    // is hidden, so the count box shown by the "bu" layouts does not carry over.
                    case "隔日勤務":
                        PanelY1M0.Visibility = Visibility.Visible;
                        PanelY1M1_2bb.Visibility = Visibility.Collapsed;
                        PanelY1M1_0.Visibility = Visibility.Visible;
                        PanelY1M1_1.Visibility = Visibility.Visible;
                        PanelY1M1_2.Visibility = Visibility.Visible;
                        PanelY1M1_3.Visibility = Visibility.Visible;
                        PanelY1M1_4.Visibility = Visibility.Visible;
                        PanelY1M1_5.Visibility = Visibility.Collapsed;
                        PanelY1M1_5b.Visibility = Visibility.Collapsed;
                        PanelY1M1_6.Visibility = Visibility.Visible;
                        PanelY1M1_7.Visibility = Visibility.Collapsed;
                        PanelY1M1_8.Visibility = Visibility.Collapsed;
                        PanelY1M1_9.Visibility = Visibility.Collapsed;
                        PanelY1M1_2b.Content = "262H超連続";
                        PanelY1M1_4a.Content = "262H/月の超過は連続６回以内";
                        PanelY1M1_4b.Visibility = Visibility.Visible;
                        TBmaxtsukioversuu.Visibility = Visibility.Collapsed;
                        PanelY1M1_4b.Content = "";
                        LbKsencyo.Content = "";
                        break;
                    // 車庫待ち日勤勤務 hides rows _2 and _4 as well as the _4b text, but it does not set
                    // PanelY1M1_2bb. That panel therefore keeps whatever the previous category
                    // left.
                    case "車庫待ち日勤勤務":
                        PanelY1M0.Visibility = Visibility.Visible;
                        PanelY1M1_0.Visibility = Visibility.Visible;
                        PanelY1M1_1.Visibility = Visibility.Visible;
                        PanelY1M1_2.Visibility = Visibility.Collapsed;
                        PanelY1M1_3.Visibility = Visibility.Visible;
                        PanelY1M1_4.Visibility = Visibility.Collapsed;
                        PanelY1M1_5.Visibility = Visibility.Collapsed;
                        PanelY1M1_5b.Visibility = Visibility.Collapsed;
                        PanelY1M1_6.Visibility = Visibility.Visible;
                        PanelY1M1_7.Visibility = Visibility.Collapsed;
                        PanelY1M1_8.Visibility = Visibility.Collapsed;
                        PanelY1M1_9.Visibility = Visibility.Collapsed;
                        PanelY1M1_4b.Visibility = Visibility.Collapsed;
                        PanelY1M1_4b.Content = "";
                        LbKsencyo.Content = "※　１か月の拘束時間の延長は、300時間以内";
                        break;
                    // This is the only case that shows PanelY1M1_2bb and rows _7 to _9. It does
                    // not set PanelY1M1_4b or TBmaxtsukioversuu, so those keep their earlier
                    // visibility.
                    case "車庫待ち隔日勤務":
                        PanelY1M0.Visibility = Visibility.Visible;
                        PanelY1M1_2bb.Visibility = Visibility.Visible;
                        PanelY1M1_0.Visibility = Visibility.Visible;
                        PanelY1M1_1.Visibility = Visibility.Visible;
                        PanelY1M1_2.Visibility = Visibility.Collapsed;
                        PanelY1M1_3.Visibility = Visibility.Visible;
                        PanelY1M1_4.Visibility = Visibility.Collapsed;
                        PanelY1M1_5.Visibility = Visibility.Collapsed;
                        PanelY1M1_5b.Visibility = Visibility.Collapsed;
                        PanelY1M1_6.Visibility = Visibility.Visible;
                        PanelY1M1_7.Visibility = Visibility.Visible;
                        PanelY1M1_8.Visibility = Visibility.Visible;
                        PanelY1M1_9.Visibility = Visibility.Visible;
                        LbKsencyo.Content = "拘束時間の延長 隔日勤務 270時間まで";
                        break;
                    // Unknown "tk" categories hide the Y1M panels and clear the note. W52 and H4
                    // panels are not changed.
                    default:
                        PanelY1M0.Visibility = Visibility.Collapsed;
                        PanelY1M1_2bb.Visibility = Visibility.Collapsed;
                        PanelY1M1_0.Visibility = Visibility.Collapsed;
                        PanelY1M1_1.Visibility = Visibility.Collapsed;
                        PanelY1M1_2.Visibility = Visibility.Collapsed;
                        PanelY1M1_3.Visibility = Visibility.Collapsed;
                        PanelY1M1_4.Visibility = Visibility.Collapsed;
                        PanelY1M1_5.Visibility = Visibility.Collapsed;
                        PanelY1M1_5b.Visibility = Visibility.Collapsed;
                        PanelY1M1_6.Visibility = Visibility.Collapsed;
                        PanelY1M1_7.Visibility = Visibility.Collapsed;
                        PanelY1M1_8.Visibility = Visibility.Collapsed;
                        PanelY1M1_9.Visibility = Visibility.Collapsed;
                        LbKsencyo.Content = "";
                        break;

                }
            }
        }

        /// <summary>
        /// Applies the base layout for the newly selected method and then lets JmkeiSelect refine
        /// it. Any exception is swallowed by the empty catch, including the one Split(":")[1]
        /// throws on a value without a colon. In that case the panels keep their previous state.
        /// </summary>
        private void CBknrihoho_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try  {
                if (CBknrihoho.SelectedValue != null)
                {
                    var t = CBknrihoho.SelectedValue.ToString().Split(":")[1].ToString().Trim();
                    // This switch does not check strTypeMode, so it runs in both modes. In "tk"
                    // mode JmkeiSelect then overwrites the Y1M panels according to the category.
                    switch (t)
                    {
                        case "1年・１か月":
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
                            PanelH4_0.Visibility = Visibility.Visible;
                            PanelH4_1.Visibility = Visibility.Visible;
                            PanelH4_2.Visibility = Visibility.Visible;
                            PanelH4_3.Visibility = Visibility.Visible;
                            PanelH4_4.Visibility = Visibility.Visible;
                            break;
                        case "52週・４週平均１週":
                            PanelY1M0.Visibility = Visibility.Visible;
                            PanelY1M1_0.Visibility = Visibility.Collapsed;
                            PanelY1M1_1.Visibility = Visibility.Collapsed;
                            PanelY1M1_2.Visibility = Visibility.Collapsed;
                            PanelY1M1_3.Visibility = Visibility.Collapsed;
                            PanelY1M1_4.Visibility = Visibility.Collapsed;
                            PanelY1M1_5.Visibility = Visibility.Collapsed;
                            PanelW52_0.Visibility = Visibility.Visible;
                            PanelW52_1.Visibility = Visibility.Visible;
                            PanelW52_2.Visibility = Visibility.Visible;
                            PanelW52_3.Visibility = Visibility.Visible;
                            PanelH4_0.Visibility = Visibility.Visible;
                            PanelH4_1.Visibility = Visibility.Visible;
                            PanelH4_2.Visibility = Visibility.Visible;
                            PanelH4_3.Visibility = Visibility.Visible;
                            PanelH4_4.Visibility = Visibility.Visible;
                            break;
                        // An unrecognised method hides the Y1M1, W52 and H4 rows but leaves
                        // PanelY1M0 as it was.
                        default:
                            PanelY1M1_0.Visibility = Visibility.Collapsed;
                            PanelY1M1_1.Visibility = Visibility.Collapsed;
                            PanelY1M1_2.Visibility = Visibility.Collapsed;
                            PanelY1M1_3.Visibility = Visibility.Collapsed;
                            PanelY1M1_4.Visibility = Visibility.Collapsed;
                            PanelY1M1_5.Visibility = Visibility.Collapsed;
                            PanelW52_0.Visibility = Visibility.Collapsed;
                            PanelW52_1.Visibility = Visibility.Collapsed;
                            PanelW52_2.Visibility = Visibility.Collapsed;
                            PanelW52_3.Visibility = Visibility.Collapsed;
                            PanelH4_0.Visibility = Visibility.Collapsed;
                            PanelH4_1.Visibility = Visibility.Collapsed;
                            PanelH4_2.Visibility = Visibility.Collapsed;
                            PanelH4_3.Visibility = Visibility.Collapsed;
                            PanelH4_4.Visibility = Visibility.Collapsed;
                            break;
                    }
                    // This call must come after the switch so that the category rules win. For
                    // example, in "bu" mode with 乗合バス and 1年・１か月, the switch first shows
                    // PanelY1M1_0 and JmkeiSelect then collapses it again.
                    JmkeiSelect();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Deletes the selected driver together with that driver's Unkou rows, after a warning and
        /// a Yes/No confirmation, then reloads the driver list.
        /// </summary>
        private void BtnUDel_Click(object sender, RoutedEventArgs e)
        {

            if (LBuntensya.SelectedValue == null)
            {
                MessageBox.Show("削除する運転者を選択して下さい(s001)", "注意", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // int.Parse throws FormatException if the selected value is not an integer. That
            // happens before the confirmation dialog. The comparisons below use the string form,
            // strUid.
            int Uid = int.Parse(LBuntensya.SelectedValue.ToString());
            string strUid = LBuntensya.SelectedValue.ToString();
            if (MessageBox.Show("この運転者に関連するデータを削除しますか？", "確認", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                // The Unkou rows are removed and committed in their own context before the driver
                // is looked up. If the second step throws, the Unkou deletion is already saved.
                ent = new Context();
                Unkous = ent.Unkou.Where(t => t.Uid.Equals(strUid)).ToList();
                ent.RemoveRange(Unkous);
                ent.SaveChanges();
                ent.Dispose();
                ent = new Context();
                // Single throws InvalidOperationException when no Untensya row, or more than one,
                // has this Uid.
                UntensyaN = ent.Untensya.Single(t => t.Uid.Equals(strUid));
                ent.Remove(UntensyaN);
                ent.SaveChanges();
                ent.Dispose();
                // Refreshes LBuntensya so the deleted driver no longer appears.
                SetUntensya();
            }
        }

        /// <summary>
        /// Deletes the organisational unit whose number is in TBsono. It refuses while any driver
        /// is still listed, and it needs a Yes/No confirmation.
        /// </summary>
        private void BTdel_Click(object sender, RoutedEventArgs e)
        {

            // An empty TBsono means no unit is selected. The method warns and returns before
            // int.Parse can throw on the empty text.
            if (TBsono.Text == "")
            {
                MessageBox.Show("削除する所属を選択して下さい", "削除できません", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // Any non-empty text that is not an integer throws FormatException here. Nothing
            // catches it in this handler.
            int intSono = int.Parse(TBsono.Text);
            // The guard uses the number of items currently in LBuntensya, not a database query. It
            // is only as accurate as the list's last refresh.
            if (LBuntensya.Items.Count > 0)
            {
                MessageBox.Show("所属する運転者が残っています", "削除できません", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (MessageBox.Show("この事業場を削除しますか？", "確認", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                ent = new Context();
                // Single throws if no Soshiki row, or more than one, has this sono.
                SoshikiN = ent.Soshiki.Single(t => t.sono.Equals(intSono));
                ent.Remove(SoshikiN);
                ent.SaveChanges();
                ent.Dispose();
                // SetSosiki reloads the unit list before the selection is assigned. The assignment
                // that follows uses TBsono.Text, which still holds the deleted number at this
                // point because ClearSettei runs afterwards.
                SetSosiki();
                TBSosikinm.SelectedValue = TBsono.Text;
                ClearSettei();
            }
        }

        /// <summary>
        /// Normalises the daily time text when the box loses focus, limits it to the 1440 cap and
        /// then recomputes the totals.
        /// </summary>
        private void TBsyotei1d_LostFocus_1(object sender, RoutedEventArgs e)
        {
            // Both lib conversions run in this order before the limit check, so the check always
            // sees their combined result rather than the raw input.
            TBsyotei1d.Text = lib.Set2Bto1B(TBsyotei1d.Text);
            TBsyotei1d.Text = lib.SetHHMM3(TBsyotei1d.Text);
            // Empty text skips the check. A value whose CalcTPosM result is above 1440 is replaced
            // with "24:00". Counted in minutes, that cap equals 24 × 60, which matches the
            // fallback value.
            if (TBsyotei1d.Text != "" && lib.CalcTPosM(TBsyotei1d.Text) > 1440)
            {
                System.Windows.MessageBox.Show("上限を超えました　再入力して下さい");
                TBsyotei1d.Text = "24:00";
            }
            // SetNentotal runs on every focus loss, including after a reset to "24:00", so the
            // totals always reflect the final text.
            SetNentotal();
        }

        /// <summary>
        /// Passes the selected driver's value back through IsRet and closes the window. Nothing
        /// happens if the window has no Owner or no driver is selected.
        /// </summary>
        private void LBuntensya_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.Owner != null && LBuntensya.SelectedValue != null)
            {
                IsRet = LBuntensya.SelectedValue.ToString();
                this.Close();
            }
        }
    }
}
