/*
 * Fills twelve monthly limit boxes from the work pattern chosen in Jmkei, and refreshes totals
 * when certain boxes lose focus. TkJmkei_CNG first restores two label captions, then acts only
 * when strTypeMode is "tk" and a pattern is selected. It writes one fixed figure into
 * TBhrtm01–TBhrtm12, and for one garage-waiting pattern also into TBh284ov01b–TBh284ov12b. It then
 * calls SetNentotal and sets the LbKsencyo caption. The LostFocus handlers call the shared
 * SetNentotal or lib.Set2Bto1B whenever the user leaves a box.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ADOMS
{
    public partial class Settei : Window
    {
        /// <summary>
        /// Applies the monthly figures for the pattern selected in Jmkei. Every exception inside is
        /// caught and discarded, so a failure part-way can leave some month boxes holding new
        /// values and others their old ones, with no message shown.
        /// </summary>
        private void TkJmkei_CNG()
        {
            try
            {
                // Both captions are reset on every call, before the mode check. A pattern that
                // changes them, such as the garage-waiting day-shift case, therefore has its
                // wording undone when the user picks another pattern or leaves "tk" mode.
                LBCHksencyo.Content = "拘束時間の月・年の延長協定を締結する　";
                LBPanelY1M1_0.Content = "拘束時間１年・１か月設定";
                // Outside "tk" mode the method stops here, so the month boxes and LbKsencyo keep
                // whatever they held before.
                if (strTypeMode != "tk") return;
                // With no selection nothing beyond the caption reset happens. The boxes are not
                // cleared, unlike the default case below.
                if (Jmkei.SelectedValue != null)
                {
                    string wk = "";
                    wk = Jmkei.SelectedValue.ToString();
                    // The selected value is matched as text against four pattern names. Any other
                    // string, including an empty one, falls to the default case.
                    switch (wk)
                    {
                        case "日勤勤務":
                            // Both branches of this check assign the same figure to all twelve
                            // months, so the checkbox state does not change the values written
                            // here.
                            if (CHksencyo.IsChecked == true)
                            {
                                TBhrtm01.Text = "288";
                                TBhrtm02.Text = "288";
                                TBhrtm03.Text = "288";
                                TBhrtm04.Text = "288";
                                TBhrtm05.Text = "288";
                                TBhrtm06.Text = "288";
                                TBhrtm07.Text = "288";
                                TBhrtm08.Text = "288";
                                TBhrtm09.Text = "288";
                                TBhrtm10.Text = "288";
                                TBhrtm11.Text = "288";
                                TBhrtm12.Text = "288";
                            }
                            else
                            {
                                TBhrtm01.Text = "288";
                                TBhrtm02.Text = "288";
                                TBhrtm03.Text = "288";
                                TBhrtm04.Text = "288";
                                TBhrtm05.Text = "288";
                                TBhrtm06.Text = "288";
                                TBhrtm07.Text = "288";
                                TBhrtm08.Text = "288";
                                TBhrtm09.Text = "288";
                                TBhrtm10.Text = "288";
                                TBhrtm11.Text = "288";
                                TBhrtm12.Text = "288";
                            }
                            // SetNentotal is called after all twelve assignments, so any use it
                            // makes of these boxes sees the full set of new values rather than a
                            // partial update.
                            SetNentotal();
                            // Plain day and alternate-day patterns clear the extension note, so a
                            // note left by a garage-waiting pattern does not remain.
                            LbKsencyo.Content = "";
                            break;
                        case "隔日勤務":
                            if (CHksencyo.IsChecked == true)
                            {
                                TBhrtm01.Text = "262";
                                TBhrtm02.Text = "262";
                                TBhrtm03.Text = "262";
                                TBhrtm04.Text = "262";
                                TBhrtm05.Text = "262";
                                TBhrtm06.Text = "262";
                                TBhrtm07.Text = "262";
                                TBhrtm08.Text = "262";
                                TBhrtm09.Text = "262";
                                TBhrtm10.Text = "262";
                                TBhrtm11.Text = "262";
                                TBhrtm12.Text = "262";
                            }
                            else
                            {
                                TBhrtm01.Text = "262";
                                TBhrtm02.Text = "262";
                                TBhrtm03.Text = "262";
                                TBhrtm04.Text = "262";
                                TBhrtm05.Text = "262";
                                TBhrtm06.Text = "262";
                                TBhrtm07.Text = "262";
                                TBhrtm08.Text = "262";
                                TBhrtm09.Text = "262";
                                TBhrtm10.Text = "262";
                                TBhrtm11.Text = "262";
                                TBhrtm12.Text = "262";
                            }
                            SetNentotal();
                            LbKsencyo.Content = "";
                            break;
                        case "車庫待ち日勤勤務":
                            // This pattern replaces the two captions just reset at the top of the
                            // method. The new wording stays only until the next call.
                            LBCHksencyo.Content = "拘束時間の月の延長協定を締結する　";
                            LBPanelY1M1_0.Content = "拘束時間１か月設定";
                            if (CHksencyo.IsChecked == true)
                            {
                                TBhrtm01.Text = "288";
                                TBhrtm02.Text = "288";
                                TBhrtm03.Text = "288";
                                TBhrtm04.Text = "288";
                                TBhrtm05.Text = "288";
                                TBhrtm06.Text = "288";
                                TBhrtm07.Text = "288";
                                TBhrtm08.Text = "288";
                                TBhrtm09.Text = "288";
                                TBhrtm10.Text = "288";
                                TBhrtm11.Text = "288";
                                TBhrtm12.Text = "288";
                            }
                            else
                            {
                                TBhrtm01.Text = "288";
                                TBhrtm02.Text = "288";
                                TBhrtm03.Text = "288";
                                TBhrtm04.Text = "288";
                                TBhrtm05.Text = "288";
                                TBhrtm06.Text = "288";
                                TBhrtm07.Text = "288";
                                TBhrtm08.Text = "288";
                                TBhrtm09.Text = "288";
                                TBhrtm10.Text = "288";
                                TBhrtm11.Text = "288";
                                TBhrtm12.Text = "288";
                            }
                            SetNentotal();
                            // Unlike the plain patterns, the garage-waiting patterns leave a note
                            // in LbKsencyo after the total is refreshed.
                            LbKsencyo.Content = "拘束時間の延長 車庫待日勤 300時間まで";
                            break;
                        case "車庫待ち隔日勤務":
                            // This is the only case that also fills the TBh284ov..b boxes, with
                            // 272 for every month. The other cases leave those boxes unchanged, so
                            // values from an earlier choice of this pattern stay in them.
                            if (CHksencyo.IsChecked == true)
                            {
                                TBhrtm01.Text = "262";
                                TBhrtm02.Text = "262";
                                TBhrtm03.Text = "262";
                                TBhrtm04.Text = "262";
                                TBhrtm05.Text = "262";
                                TBhrtm06.Text = "262";
                                TBhrtm07.Text = "262";
                                TBhrtm08.Text = "262";
                                TBhrtm09.Text = "262";
                                TBhrtm10.Text = "262";
                                TBhrtm11.Text = "262";
                                TBhrtm12.Text = "262";
                                TBh284ov01b.Text = "272";
                                TBh284ov02b.Text = "272";
                                TBh284ov03b.Text = "272";
                                TBh284ov04b.Text = "272";
                                TBh284ov05b.Text = "272";
                                TBh284ov06b.Text = "272";
                                TBh284ov07b.Text = "272";
                                TBh284ov08b.Text = "272";
                                TBh284ov09b.Text = "272";
                                TBh284ov10b.Text = "272";
                                TBh284ov11b.Text = "272";
                                TBh284ov12b.Text = "272";
                            }
                            else
                            {
                                TBhrtm01.Text = "262";
                                TBhrtm02.Text = "262";
                                TBhrtm03.Text = "262";
                                TBhrtm04.Text = "262";
                                TBhrtm05.Text = "262";
                                TBhrtm06.Text = "262";
                                TBhrtm07.Text = "262";
                                TBhrtm08.Text = "262";
                                TBhrtm09.Text = "262";
                                TBhrtm10.Text = "262";
                                TBhrtm11.Text = "262";
                                TBhrtm12.Text = "262";
                                TBh284ov01b.Text = "272";
                                TBh284ov02b.Text = "272";
                                TBh284ov03b.Text = "272";
                                TBh284ov04b.Text = "272";
                                TBh284ov05b.Text = "272";
                                TBh284ov06b.Text = "272";
                                TBh284ov07b.Text = "272";
                                TBh284ov08b.Text = "272";
                                TBh284ov09b.Text = "272";
                                TBh284ov10b.Text = "272";
                                TBh284ov11b.Text = "272";
                                TBh284ov12b.Text = "272";
                            }
                            SetNentotal();
                            LbKsencyo.Content = "拘束時間の延長 車庫待隔勤 270時間まで";
                            break;
                        // Any unmatched pattern zeroes all twelve months and clears the note. For
                        // example, a value other than the four names gives "0" in
                        // TBhrtm01–TBhrtm12 before SetNentotal runs.
                        default:
                            TBhrtm01.Text = "0";
                            TBhrtm02.Text = "0";
                            TBhrtm03.Text = "0";
                            TBhrtm04.Text = "0";
                            TBhrtm05.Text = "0";
                            TBhrtm06.Text = "0";
                            TBhrtm07.Text = "0";
                            TBhrtm08.Text = "0";
                            TBhrtm09.Text = "0";
                            TBhrtm10.Text = "0";
                            TBhrtm11.Text = "0";
                            TBhrtm12.Text = "0";
                            SetNentotal();
                            LbKsencyo.Content = "";
                            break;
                    }
                }

            }
            catch (Exception) { }
        }

        /// <summary>
        /// When the user leaves TBsmachisuu, its text is replaced with the result of lib.Set2Bto1B
        /// applied to it. No total is recalculated from this box.
        /// </summary>
        private void TBsmachisuu_LostFocus(object sender, RoutedEventArgs e)
        {
            TBsmachisuu.Text = lib.Set2Bto1B(TBsmachisuu.Text);
        }

        /// <summary>
        /// Leaving this box triggers SetNentotal, so an edit here is folded into the total as soon
        /// as focus moves on.
        /// </summary>
        private void TBwhrtm12_LostFocus(object sender, RoutedEventArgs e)
        {
            SetNentotal();
        }

        /// <summary>
        /// Like the handler above, this refreshes the total whenever focus leaves the box, whether
        /// or not the text changed.
        /// </summary>
        private void TBwhrtm13_LostFocus(object sender, RoutedEventArgs e)
        {
            SetNentotal();
        }

        /// <summary>
        /// Calls SetNentotal on losing focus, just as the TBwhrtm handlers do.
        /// </summary>
        private void TBhhrtm12_LostFocus(object sender, RoutedEventArgs e)
        {
            SetNentotal();
        }

        /// <summary>
        /// Calls SetNentotal on losing focus, the same as the other total-refresh handlers.
        /// </summary>
        private void TBhhrtm13_LostFocus(object sender, RoutedEventArgs e)
        {
            SetNentotal();
        }

        /// <summary>
        /// Leaving this month box recalculates through SetNentotal. A hand-edited month therefore
        /// updates the total without re-running TkJmkei_CNG, and the edit stays until the pattern
        /// selection is applied again.
        /// </summary>
        private void TBhrtm12_LostFocus_1(object sender, RoutedEventArgs e)
        {
            SetNentotal();
        }
    }
}
