/*
 * Handles input events for a WPF settings window. Most edits to the twelve monthly time boxes, the
 * limit fields and the special-case checkbox call SetNentotal, so the computed total is redone
 * whenever an input changes. ClearSettei resets every field, writes the default limits, then
 * recalculates once. The limit LostFocus handlers tidy the typed text into hours:minutes through
 * lib, convert it to minutes with CalcTPosM and compare it to a cap. ButtonUadd_Click checks the
 * required fields and duplicates, takes the next number from lib, and saves a record through a new
 * Context.
 */
using Adoms;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ADOMS;

public partial class Settei : Window
{
    #region 時間変更

    /// <summary>
    /// Each of the twelve monthly time boxes only triggers a recalculation; the handler does no
    /// parsing or validation itself.
    /// </summary>
    private void TBhrtm01_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm02_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm03_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        SetNentotal();
    }

    /// <summary>
    /// Box 04 is bound through TextInput here, which runs on text composition rather than on every
    /// text change, and it also has the TextChanged and LostFocus handlers below.
    /// </summary>
    private void TBhrtm04_TextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm05_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm06_TextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm07_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm08_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm09_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm10_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm11_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm12_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        SetNentotal();
    }

    #endregion 時間変更

    private void BUcopy_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        MessageBox.Show("工事中");
    }

    private void BUpaste_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        MessageBox.Show("工事中");
    }

    private void BUnew_Click(object sender, System.Windows.RoutedEventArgs e)
    {

        // The new-entry button does only a full form reset.
        ClearSettei();

    }


    /// <summary>
    /// Resets the form to an empty entry. It clears the text boxes, sets the month labels back to
    /// "01" to "12", unchecks the checkboxes and restores the four limit defaults. Its last step
    /// recalculates the total from that cleared state.
    /// </summary>
    private void ClearSettei()
    {
        TBsono.Clear();
        TBkid.Clear();
        TBknm.Clear();
        TBjid.Clear();
        TBjnm.Clear();
        TBkisanbi.Clear();
        DPstart.Text = "";
        TBSosikinm.Text = "";
        // The type combo is not cleared but set to the current strTypeMode string.
        CBtype.Text = strTypeMode;
        tbUntensya.Clear();

        CHksencyo.IsChecked = false;
        TBhrtm01.Clear();
        TBhrtm02.Clear();
        TBhrtm03.Clear();
        TBhrtm04.Clear();
        TBhrtm05.Clear();
        TBhrtm06.Clear();
        TBhrtm07.Clear();
        TBhrtm08.Clear();
        TBhrtm09.Clear();
        TBhrtm10.Clear();
        TBhrtm11.Clear();
        TBhrtm12.Clear();
        TBh284ov01.Clear();
        TBh284ov02.Clear();
        TBh284ov03.Clear();
        TBh284ov04.Clear();
        TBh284ov05.Clear();
        TBh284ov06.Clear();
        TBh284ov07.Clear();
        TBh284ov08.Clear();
        TBh284ov09.Clear();
        TBh284ov10.Clear();
        TBh284ov11.Clear();
        TBh284ov12.Clear();

        LA01.Content = "01";
        LA02.Content = "02";
        LA03.Content = "03";
        LA04.Content = "04";
        LA05.Content = "05";
        LA06.Content = "06";
        LA07.Content = "07";
        LA08.Content = "08";
        LA09.Content = "09";
        LA10.Content = "10";
        LA11.Content = "11";
        LA12.Content = "12";
        TBhrtm.Clear();
        TBmaxtsukioversuu.Clear();
        CHkyoutei36.IsChecked = false;
        TBsyotei1d.Clear();
        TBsyotei1w.Clear();
        TBkyoutei1d.Clear();
        TBkyoutei1m.Clear();

        // The defaults go in after the Clear calls above, so these boxes end up holding 8 h per
        // day, 40 h per week, 6 h per day and 75 h per month, not blanks.
        TBsyotei1d.Text = "08:00";
        TBsyotei1w.Text = "40:00";
        TBkyoutei1d.Text = "06:00";
        TBkyoutei1m.Text = "75:00";

        // If this changes the index, it raises Jmkei_SelectionChanged, which runs JmkeiSelect
        // unless strTypeMode is "tr".
        Jmkei.SelectedIndex = 0;

        TBwhrtm01.Clear();
        TBwhrtm02.Clear();
        TBwhrtm03.Clear();
        TBwhrtm04.Clear();
        TBwhrtm05.Clear();
        TBwhrtm06.Clear();
        TBwhrtm07.Clear();
        TBwhrtm08.Clear();
        TBwhrtm09.Clear();
        TBwhrtm10.Clear();
        TBwhrtm11.Clear();
        TBwhrtm12.Clear();
        TBwhrtm13.Clear();
        TBwh284ov01.Clear();
        TBwh284ov02.Clear();
        TBwh284ov03.Clear();
        TBwh284ov04.Clear();
        TBwh284ov05.Clear();
        TBwh284ov06.Clear();
        TBwh284ov07.Clear();
        TBwh284ov08.Clear();
        TBwh284ov09.Clear();
        TBwh284ov10.Clear();
        TBwh284ov11.Clear();
        TBwh284ov12.Clear();
        TBwh284ov13.Clear();

        TBhhrtm01.Clear();
        TBhhrtm02.Clear();
        TBhhrtm03.Clear();
        TBhhrtm04.Clear();
        TBhhrtm05.Clear();
        TBhhrtm06.Clear();
        TBhhrtm07.Clear();
        TBhhrtm08.Clear();
        TBhhrtm09.Clear();
        TBhhrtm10.Clear();
        TBhhrtm11.Clear();
        TBhhrtm12.Clear();
        TBhhrtm13.Clear();
        TBhh284ov01.Clear();
        TBhh284ov02.Clear();
        TBhh284ov03.Clear();
        TBhh284ov04.Clear();
        TBhh284ov05.Clear();
        TBhh284ov06.Clear();
        TBhh284ov07.Clear();
        TBhh284ov08.Clear();
        TBhh284ov09.Clear();
        TBhh284ov10.Clear();
        TBhh284ov11.Clear();
        TBhh284ov12.Clear();
        TBhh284ov13.Clear();
        CHhksencyo.IsChecked = false;

        // Runs only after every field, default and checkbox is set, so the total reflects the
        // finished reset state.
        SetNentotal();
    }

    private void TBhrtm06_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm04_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        SetNentotal();
    }

    #region 原則文字時間（所定評価お気に入り）

    private void TBsyotei1d_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
        // Unlike the other three limit boxes, this one goes through SetHHMM with two zero
        // arguments and no Set2Bto1B step. It is blanked rather than capped on overflow, and it
        // does not refresh the total.
        TBsyotei1d.Text = lib.SetHHMM(TBsyotei1d.Text, 0, 0);

        //上限チェック
        if (TBsyotei1d.Text != "")
        {
            // CalcTPosM yields minutes, as the caps show: 1440 = 24 × 60, a full day. The check is
            // skipped when formatting left the box empty.
            if (lib.CalcTPosM(TBsyotei1d.Text) > 1440)
            {
                MessageBox.Show("上限を超えました　再入力して下さい");
                TBsyotei1d.Text = "";
            }
        }
    }

    private void TBsyotei1w_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
        // Set2Bto1B runs first, and its output is what SetHHMM3 formats.
        TBsyotei1w.Text = lib.Set2Bto1B(TBsyotei1w.Text);
        TBsyotei1w.Text = lib.SetHHMM3(TBsyotei1w.Text);

        //上限チェック
        if (TBsyotei1w.Text != "")
        {
            // 10080 = 168 × 60, the minutes in a 7-day week. Anything above it is replaced by the
            // cap "168:00" rather than cleared.
            if (lib.CalcTPosM(TBsyotei1w.Text) > 10080)
            {
                MessageBox.Show("上限を超えました　再入力して下さい");
                TBsyotei1w.Text = "168:00";
            }
        }
        SetNentotal();
    }

    private void TBkyoutei1d_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
        TBkyoutei1d.Text = lib.Set2Bto1B(TBkyoutei1d.Text);
        TBkyoutei1d.Text = lib.SetHHMM3(TBkyoutei1d.Text);

        //上限チェック
        if (TBkyoutei1d.Text != "")
        {
            // A value over 1440 minutes is clamped to "24:00".
            if (lib.CalcTPosM(TBkyoutei1d.Text) > 1440)
            {
                MessageBox.Show("上限を超えました　再入力して下さい");
                TBkyoutei1d.Text = "24:00";
            }
        }
        SetNentotal();
    }

    private void TBkyoutei1m_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
        TBkyoutei1m.Text = lib.Set2Bto1B(TBkyoutei1m.Text);
        TBkyoutei1m.Text = lib.SetHHMM3(TBkyoutei1m.Text);

        //上限チェック
        if (TBkyoutei1m.Text != "")
        {
            // 44640 = 744 × 60, and 744 h = 31 days × 24 h. An overflow is clamped to that longest
            // month.
            if (lib.CalcTPosM(TBkyoutei1m.Text) > 44640)
            {
                MessageBox.Show("上限を超えました　再入力して下さい");
                TBkyoutei1m.Text = "744:00";
            }
        }
        SetNentotal();
    }


    #endregion 原則文字時間（所定評価お気に入り）

    #region 拘束計算特例

    /// <summary>
    /// Checked fires only when the box becomes checked. Click also covers unchecking, so checking
    /// runs SetNentotal twice, which only repeats the same recalculation.
    /// </summary>
    private void CHksencyo_Checked(object sender, System.Windows.RoutedEventArgs e)
    {
        SetNentotal();
    }

    private void CHksencyo_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        SetNentotal();
    }
    #endregion 拘束計算特例

    private void ButtonUadd_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        //入力チェック
        //運転者氏名
        if (TBUnm.Text == "")
        {
            // The checks run in order: driver name, office name, office number, organization. The
            // first one that fails shows its message and returns before anything is numbered or
            // saved.
            MessageBox.Show("運転者を入力して下さい(m003)", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
            return;
        }
        //事業所名
        if (TBjnm.Text == "")
        {
            MessageBox.Show("事業所名を入力して下さい(m004)", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
            return;
        }

        if (TBsono.Text == "")
        {
            MessageBox.Show("存在する事業所を選択して下さい(m0xx)", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
            return;
        }

        if (TBSosikinm.Text == "")
        {
            MessageBox.Show("所属する事業所を選択して下さい(m0xx)", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
            return;
        }

        //登録済チェック
        if (lib.LookupUntensyaNM(TBUnm.Text)[2] == TBsono.Text)
        {
            MessageBox.Show("登録済みです(s001)", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
            return;
        }

        int pno = 0;
        // The same number from NextUno becomes both the string Uid and the integer Uno of the new
        // record.
        pno = lib.NextUno();

        TBuid.Text = pno.ToString();

        //Untensyaへ書き込み（運転者氏名、事業所番号）

        ent = new Context();
        // Fills the shared UntensyaN field rather than a new local object. TBsono must hold an
        // integer text by now, since Convert.ToInt32 throws on anything else and the checks above
        // only rule out empty.
        UntensyaN.Uid = pno.ToString();
        UntensyaN.Unm = TBUnm.Text;
        UntensyaN.Sono = Convert.ToInt32(TBsono.Text);
        UntensyaN.Uno = pno;
        // Add queues the record and SaveChanges writes it. The context is then disposed, so every
        // click works with its own new Context.
        ent.Add(UntensyaN);
        ent.SaveChanges();
        ent.Dispose();

        //表示クリア
        TBUnm.Text = "";

        // TBuid is blank again by this point. Setting TBUnm to an empty string raises
        // TBUnm_TextChanged, which clears the number written above.
        SetUntensya();
    }
    private void TBUnm_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        // Any edit to the name drops the shown number, so it never sits beside a name it was not
        // issued for.
        TBuid.Text = "";
    }

    #region  時間変更

    /// <summary>
    /// Box 01 has a second handler with RoutedEventArgs, and boxes 02 to 12 recalculate again when
    /// focus leaves, in addition to their TextChanged handlers.
    /// </summary>
    private void TBhrtm01_TextChanged(object sender, System.Windows.RoutedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm02_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm03_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm04_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm05_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm06_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm07_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm08_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm09_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm10_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm11_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
        SetNentotal();
    }

    private void TBhrtm12_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
        SetNentotal();
    }
    #endregion  時間変更

    private void Jmkei_LostFocus(object sender, RoutedEventArgs e)
    {

    }

    private void Jmkei_Selected(object sender, RoutedEventArgs e)
    {


    }

    private void Jmkei_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Any exception from JmkeiSelect is caught and dropped, so a selection change never shows
        // an error to the user.
        try
        {
            // In "tr" mode a selection change does nothing, so JmkeiSelect is skipped.
            if (strTypeMode == "tr")
            {
                return;
            }

            JmkeiSelect();
        }
        catch (Exception)
        {
        }
    }
}
