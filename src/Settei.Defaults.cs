/*
 * Holds two handlers of the Settei window. One runs when a new start date is picked: it writes the
 * date's month and day to TBkisanbi and, when lib.GetKisan returns "0" for that text, labels LA01
 * to LA12 with twelve consecutive month numbers starting from the chosen month. The other fills
 * the per-month text boxes with fixed default figures chosen by strTypeMode and the CHksencyo
 * check box. It then calls SetNentotal once, after every monthly box for that mode has been
 * written.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Adoms;

namespace ADOMS
{
    /// <summary>
    /// Settei.xaml の相互作用ロジック
    /// </summary>
    public partial class Settei : Window
    {
        /// <summary>
        /// 表示開始日が変更されたら月の表示をずらす
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DPstart_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime dt = DateTime.Now;
            int intck = 0;

            // An empty date box ends the handler here and leaves TBkisanbi and the labels
            // unchanged. Non-empty text that DateTime.Parse cannot read under the current culture
            // throws instead.
            if (DPstart.Text == "") return;

            dt = DateTime.Parse(DPstart.Text);

            // TBkisanbi is always rewritten as four digits, so 4 April gives "0404", even when the
            // labels below are not updated.
            TBkisanbi.Text = dt.ToString("MMdd");

            // The labels are relabelled only when lib.GetKisan returns the string "0". Any other
            // result leaves them showing their earlier months.
            if (lib.GetKisan(TBkisanbi.Text) == "0")
            {
                // Counting starts at the chosen month and adds one per label, wrapping 13 back to
                // 1. A November start gives LA01 to LA12 the values 11, 12, 1, 2 … 10, stored as
                // ints.
                intck = int.Parse(dt.ToString("MM"));
                LA01.Content = intck;
                intck += 1; if (intck == 13) { intck = 1; }
                LA02.Content = intck;
                intck += 1; if (intck == 13) { intck = 1; }
                LA03.Content = intck;
                intck += 1; if (intck == 13) { intck = 1; }
                LA04.Content = intck;
                intck += 1; if (intck == 13) { intck = 1; }
                LA05.Content = intck;
                intck += 1; if (intck == 13) { intck = 1; }
                LA06.Content = intck;
                intck += 1; if (intck == 13) { intck = 1; }
                LA07.Content = intck;
                intck += 1; if (intck == 13) { intck = 1; }
                LA08.Content = intck;
                intck += 1; if (intck == 13) { intck = 1; }
                LA09.Content = intck;
                intck += 1; if (intck == 13) { intck = 1; }
                LA10.Content = intck;
                intck += 1; if (intck == 13) { intck = 1; }
                LA11.Content = intck;
                intck += 1; if (intck == 13) { intck = 1; }
                LA12.Content = intck;
            }
        }
        /// <summary>
        /// 種別ごとの既定値を設定する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BU284_Click(object sender, RoutedEventArgs e)
        {
            // A new white brush is built on each click but is used only in the tr branch when
            // CHksencyo is unchecked.
            System.Windows.Media.Brush brWhite = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            // strTypeMode selects the defaults. Any value other than "tr", "bu" or "tk" falls
            // through to default and changes nothing.
            switch (strTypeMode)
            {
                case "tr":
                    // Both branches write the same twelve values. Only the unchecked branch also
                    // sets TBhrtm to "3300" and resets its background to white, so a checked box
                    // leaves TBhrtm's text and colour as they were.
                    if (CHksencyo.IsChecked == true) {
                        TBhrtm01.Text = "284";
                        TBhrtm02.Text = "284";
                        TBhrtm03.Text = "284";
                        TBhrtm04.Text = "284";
                        TBhrtm05.Text = "284";
                        TBhrtm06.Text = "284";
                        TBhrtm07.Text = "284";
                        TBhrtm08.Text = "284";
                        TBhrtm09.Text = "284";
                        TBhrtm10.Text = "284";
                        TBhrtm11.Text = "284";
                        TBhrtm12.Text = "284";
                        SetNentotal();
                    }
                    else
                    {
                        TBhrtm01.Text = "284";
                        TBhrtm02.Text = "284";
                        TBhrtm03.Text = "284";
                        TBhrtm04.Text = "284";
                        TBhrtm05.Text = "284";
                        TBhrtm06.Text = "284";
                        TBhrtm07.Text = "284";
                        TBhrtm08.Text = "284";
                        TBhrtm09.Text = "284";
                        TBhrtm10.Text = "284";
                        TBhrtm11.Text = "284";
                        TBhrtm12.Text = "284";
                        SetNentotal();
                        TBhrtm.Text = "3300";
                        TBhrtm.Background = brWhite;
                    }
                    break;
                case "bu":
                    // Both branches are identical, so CHksencyo does not change the result in this
                    // mode, and TBhrtm is left untouched.
                    if (CHksencyo.IsChecked == true)
                    {
                        TBhrtm01.Text = "281";
                        TBhrtm02.Text = "281";
                        TBhrtm03.Text = "281";
                        TBhrtm04.Text = "281";
                        TBhrtm05.Text = "281";
                        TBhrtm06.Text = "281";
                        TBhrtm07.Text = "281";
                        TBhrtm08.Text = "281";
                        TBhrtm09.Text = "281";
                        TBhrtm10.Text = "281";
                        TBhrtm11.Text = "281";
                        TBhrtm12.Text = "281";
                    }
                    else
                    {
                        TBhrtm01.Text = "281";
                        TBhrtm02.Text = "281";
                        TBhrtm03.Text = "281";
                        TBhrtm04.Text = "281";
                        TBhrtm05.Text = "281";
                        TBhrtm06.Text = "281";
                        TBhrtm07.Text = "281";
                        TBhrtm08.Text = "281";
                        TBhrtm09.Text = "281";
                        TBhrtm10.Text = "281";
                        TBhrtm11.Text = "281";
                        TBhrtm12.Text = "281";
                    }

                    // The TBwhrtm and TBhhrtm series each have a thirteenth box. All thirteen of
                    // each are filled before the single SetNentotal call.
                    TBwhrtm01.Text = "65";
                    TBwhrtm02.Text = "65";
                    TBwhrtm03.Text = "65";
                    TBwhrtm04.Text = "65";
                    TBwhrtm05.Text = "65";
                    TBwhrtm06.Text = "65";
                    TBwhrtm07.Text = "65";
                    TBwhrtm08.Text = "65";
                    TBwhrtm09.Text = "65";
                    TBwhrtm10.Text = "65";
                    TBwhrtm11.Text = "65";
                    TBwhrtm12.Text = "65";
                    TBwhrtm13.Text = "65";

                    TBhhrtm01.Text = "40";
                    TBhhrtm02.Text = "40";
                    TBhhrtm03.Text = "40";
                    TBhhrtm04.Text = "40";
                    TBhhrtm05.Text = "40";
                    TBhhrtm06.Text = "40";
                    TBhhrtm07.Text = "40";
                    TBhhrtm08.Text = "40";
                    TBhhrtm09.Text = "40";
                    TBhhrtm10.Text = "40";
                    TBhhrtm11.Text = "40";
                    TBhhrtm12.Text = "40";
                    TBhhrtm13.Text = "40";
                    SetNentotal();
                    break;
                case "tk":
                    // No figures are set directly here. TkJmkei_CNG runs first and SetNentotal
                    // follows it.
                    TkJmkei_CNG();
                    SetNentotal();
                    break;
                default:
                    break;
            } 
        }
    }
}
