/*
 * Builds one Soshiki record from the values on the settings window and writes it through an
 * Adoms.Context. It inserts a new row when no sono is shown and updates the matching row
 * otherwise. BTsave_Click first runs the screen-level checks on the start date and, in tk mode,
 * the extension count. It then copies every field from text boxes, check boxes, labels and combo
 * boxes, and calls SaveChanges only after the last field is set. The handler shares the window
 * fields ent, SoshikiN, soshikis, strTypeMode and lib with the rest of the partial class, and it
 * may rewrite TBsmachisuu, CBtype and TBsono along the way. After a successful write, SetSosiki
 * reloads the list, and the record is reselected from the text in TBsono, so that box must hold
 * the saved number before the reload.
 */
using Adoms;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ADOMS
{
    public partial class Settei : Window
    {
        /// <summary>
        /// Saves the settings on screen. An empty TBsono means a new record, and anything else
        /// updates the record with that sono. The list is reloaded afterwards and the saved record
        /// is selected again.
        /// </summary>
        private void BTsave_Click(object sender, RoutedEventArgs e)
        {
            // intSono gets its value in both branches before it is used: from NextSono when
            // inserting and from the parsed TBsono text when updating. The compiler's
            // definite-assignment rule therefore holds without an initial value.
            int intSono;
            // intTmp is one scratch slot reused by every numeric field. Each block overwrites it
            // before the assignment that reads it, so no value can carry from one field into the
            // next, even when a box is empty.
            int intTmp = 0;

            // A number box that does not hold a whole number stops the save at the catch below.
            try
            {
                // The start date is the only field that must be filled in. Without it nothing is
                // checked or saved.
                if (TBkisanbi.Text == "")
                {
                    // The test is an exact comparison with the empty string, so any other text,
                    // spaces included, passes and is later stored as typed. No control has been
                    // changed yet when this warning shows, so the screen keeps exactly what the
                    // user entered.
                    MessageBox.Show("起算日の設定に誤りがあります", "正常な処理が出来ません", MessageBoxButton.OK, MessageBoxImage.Warning);
                    // Returning here also skips SetSosiki and the reselect at the end, so the list
                    // on screen and its current selection stay as they were.
                    return;
                }

                // The extension check applies only in "tk" mode, when extension is ticked and the work
                // pattern is 車庫待ち隔日勤務.
                if (strTypeMode == "tk")
                {
                    // Both conditions must hold. An unticked or indeterminate CHksencyo, or any
                    // Jmkei text other than that exact string, skips the whole count check. In
                    // that case TBsmachisuu is first parsed further down, where it is stored
                    // without this upper limit.
                    if ((CHksencyo.IsChecked == true) && Jmkei.Text == "車庫待ち隔日勤務")
                    {
                        // An empty count becomes 7, the highest value this check accepts. That 7 is
                        // the value stored in smachisuu further down.
                        if (TBsmachisuu.Text == "")
                        {
                            // Writing 7 into the box changes what the user sees. The box keeps
                            // that 7 even if a later field fails to parse and nothing is saved, so
                            // the next click starts from 7 rather than from empty.
                            TBsmachisuu.Text = "7";
                        }
                        // A count of zero shows a warning but does not stop the save. Only a count
                        // above 7 returns early.
                        if (TBsmachisuu.Text == "0")
                        {
                            // Example: with "0" the message shows, then int.Parse gives 0, which
                            // is not above 7, so the save goes on and smachisuu is later stored as
                            // 0.
                            MessageBox.Show("2回平均１回が21時間を超える回数が０回です", "延長出来ません", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        // Non-numeric text here makes int.Parse throw before any record is built or
                        // saved, and the catch below shows a warning.
                        if (int.Parse(TBsmachisuu.Text) > 7)
                        {
                            // Example: "8" parses to 8, which is above 7, so this warning shows
                            // and the click ends with TBsmachisuu still holding "8" and no record
                            // changed. "7" parses to 7 and passes. Only the upper bound is tested
                            // here, so any value up to 7 continues.
                            MessageBox.Show("2回平均１回が21時間を超える回数は７回までです", "延長出来ません（保存できません）", MessageBoxButton.OK, MessageBoxImage.Warning);
                            // Like the start-date check, this return happens before any context is
                            // created or any field of SoshikiN is touched.
                            return;
                        }
                    }
                }

                // An empty type falls back to the current mode, so type is never saved empty from this
                // screen.
                if (CBtype.Text == "")
                {
                    // The combo box itself is rewritten, so after the click the screen shows the
                    // mode that was stored. This runs before the branch split, so insert and
                    // update both read the filled-in value from CBtype.Text.
                    CBtype.Text = strTypeMode;
                }

                // Empty sono: insert a new record under the next number from lib.NextSono.
                if (TBsono.Text == "")
                {
                    // tmp keeps the new number apart from intSono because it is written back into
                    // TBsono only after SaveChanges succeeds. On a failed save TBsono stays empty
                    // and the next click asks for a number again.
                    var tmp = 0;
                    // NextSono is called before any numeric field is parsed. If a later parse
                    // throws, the number it returned lives only in tmp, intSono and SoshikiN.sono,
                    // and this method writes it nowhere else.
                    tmp = lib.NextSono();
                    // intSono and tmp hold the same value from here on. intSono feeds the record
                    // and tmp feeds the text box.
                    intSono = tmp;
                    // A new context is opened for each save and disposed after SaveChanges.
                    ent = new Adoms.Context();
                    // SoshikiN is a field of the window, not a local. The values assigned below
                    // stay on that object after the method returns, and it is this object that
                    // ent.Add receives.
                    SoshikiN.sono = intSono;
                    // The identifier and name fields kid, knm, jid and jnm are plain text copies
                    // with no empty check. An empty box stores an empty string, and nothing here
                    // compares kid with jid or the names with each other.
                    SoshikiN.kid = TBkid.Text;
                    SoshikiN.knm = TBknm.Text;
                    SoshikiN.jid = TBjid.Text;
                    SoshikiN.jnm = TBjnm.Text;
                    // The start date is stored as the raw text from the box.
                    SoshikiN.kisanbi = TBkisanbi.Text;
                    // Numeric fields share one rule: empty text is stored as 0, otherwise the value
                    // goes through int.Parse. Text that is not a whole number throws, and the record
                    // is then neither added nor saved, and TBsono stays empty.
                    if (TBhrtm01.Text == "")
                    {
                        // The empty check is the only route to 0 that skips parsing. A box holding
                        // "0" goes through int.Parse and also stores 0, so both cases are stored
                        // the same way.
                        intTmp = 0;
                    }
                    else
                    {
                        // int.Parse accepts a leading sign and surrounding white space, so " 12 "
                        // gives 12 and "-3" gives -3. "1.5", "1,000", "12h" and full-width digits
                        // such as "１２" throw FormatException. "3000000000" is beyond Int32 and
                        // throws OverflowException. Both exceptions land in the catch at the end.
                        intTmp = int.Parse(TBhrtm01.Text);
                    }
                    // The boxes TBhrtm01 to TBhrtm12 map one to one onto hrtm01 to hrtm12 on the
                    // record. The number in each box name is the number of the property it fills.
                    SoshikiN.hrtm01 = intTmp;

                    if (TBhrtm02.Text == "")
                    {
                        // An empty second box gives 0 for hrtm02 whatever hrtm01 held, because
                        // intTmp is overwritten here before use.
                        intTmp = 0;
                    }
                    else
                    {
                        // If this parse throws, hrtm01 has already been assigned on SoshikiN while
                        // hrtm02 onward keep their earlier values. Control then jumps straight to
                        // the catch, so ent.Add is never reached.
                        intTmp = int.Parse(TBhrtm02.Text);
                    }
                    // Each block ends by copying intTmp into the property. The parse and the
                    // assignment are separate statements, so a failed parse never writes a partial
                    // value.
                    SoshikiN.hrtm02 = intTmp;

                    if (TBhrtm03.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        // Example: "80" gives 80 for hrtm03, while "８０" in full-width digits
                        // throws and stops the save here.
                        intTmp = int.Parse(TBhrtm03.Text);
                    }
                    SoshikiN.hrtm03 = intTmp;

                    if (TBhrtm04.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        // The boxes are read in the order 01 to 12, so the first bad box in that
                        // order is the one that stops the save. The warning does not say which box
                        // it was.
                        intTmp = int.Parse(TBhrtm04.Text);
                    }
                    SoshikiN.hrtm04 = intTmp;

                    if (TBhrtm05.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        // Same step for hrtm05: an empty box gives 0 and "-10" gives -10, because
                        // no lower bound is checked in this method.
                        intTmp = int.Parse(TBhrtm05.Text);
                    }
                    SoshikiN.hrtm05 = intTmp;

                    if (TBhrtm06.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        // hrtm06 follows the same rule. A value such as "999999" parses fine
                        // because only the Int32 range limits it.
                        intTmp = int.Parse(TBhrtm06.Text);
                    }
                    SoshikiN.hrtm06 = intTmp;

                    if (TBhrtm07.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        // hrtm07 is read from TBhrtm07 with the same empty-or-parse step.
                        intTmp = int.Parse(TBhrtm07.Text);
                    }
                    SoshikiN.hrtm07 = intTmp;

                    if (TBhrtm08.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        // hrtm08 follows the same rule. Surrounding spaces are ignored by the
                        // parse, so " 40" and "40" store the same number.
                        intTmp = int.Parse(TBhrtm08.Text);
                    }
                    SoshikiN.hrtm08 = intTmp;

                    if (TBhrtm09.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        // hrtm09 uses the same step. A box showing only a sign, such as "-", is
                        // not empty and throws FormatException.
                        intTmp = int.Parse(TBhrtm09.Text);
                    }
                    SoshikiN.hrtm09 = intTmp;

                    if (TBhrtm10.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        // hrtm10 follows the same rule and is independent of the boxes before it.
                        // Nothing here sums or compares the months.
                        intTmp = int.Parse(TBhrtm10.Text);
                    }
                    SoshikiN.hrtm10 = intTmp;

                    if (TBhrtm11.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhrtm11.Text);
                    }
                    // hrtm11 is read the same way from TBhrtm11.
                    SoshikiN.hrtm11 = intTmp;

                    if (TBhrtm12.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhrtm12.Text);
                    }
                    // hrtm12 is the last of its set. Twelve boxes feed twelve properties here,
                    // while the weekly and hh sets below run to thirteen.
                    SoshikiN.hrtm12 = intTmp;
                    // Check boxes are stored as 1 when ticked and 0 otherwise. An unset (null) state
                    // counts as unticked.
                    if (CHksencyo.IsChecked == true)
                    {
                        SoshikiN.ksencyo = 1;
                    }
                    else
                    {
                        SoshikiN.ksencyo = 0;
                    }
                    // CHkyoutei36 is read the same way as CHksencyo. It plays no part in the
                    // extension check near the top, which looks only at CHksencyo.
                    if (CHkyoutei36.IsChecked == true)
                    {
                        SoshikiN.kyoutei36 = 1;
                    }
                    else
                    {
                        SoshikiN.kyoutei36 = 0;
                    }
                    // The h284ov set starts here: twelve boxes, TBh284ov01 to TBh284ov12, feed
                    // h284ov01 to h284ov12 under the same empty-as-zero rule as the hrtm set.
                    if (TBh284ov01.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        // Example: "3" stores 3 and an empty box stores 0. "3回" throws
                        // FormatException because the parse accepts only digits, a sign and
                        // surrounding white space.
                        intTmp = int.Parse(TBh284ov01.Text);
                    }
                    // h284ov01 is set only after its parse succeeds, so a failure here leaves the
                    // property with its earlier value.
                    SoshikiN.h284ov01 = intTmp;

                    if (TBh284ov02.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBh284ov02.Text);
                    }
                    // h284ov02 follows the same pattern.
                    SoshikiN.h284ov02 = intTmp;

                    if (TBh284ov03.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBh284ov03.Text);
                    }
                    // h284ov03 follows the same pattern.
                    SoshikiN.h284ov03 = intTmp;

                    if (TBh284ov04.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBh284ov04.Text);
                    }
                    // h284ov04 uses the same step. Nothing compares it with TBmaxtsukioversuu or
                    // any other limit in this method.
                    SoshikiN.h284ov04 = intTmp;

                    if (TBh284ov05.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBh284ov05.Text);
                    }
                    // h284ov05 is read the same way from TBh284ov05.
                    SoshikiN.h284ov05 = intTmp;

                    if (TBh284ov06.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBh284ov06.Text);
                    }
                    // h284ov06 follows the same rule.
                    SoshikiN.h284ov06 = intTmp;

                    if (TBh284ov07.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBh284ov07.Text);
                    }
                    // h284ov07 follows the same rule.
                    SoshikiN.h284ov07 = intTmp;

                    if (TBh284ov08.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBh284ov08.Text);
                    }
                    // h284ov08 follows the same rule.
                    SoshikiN.h284ov08 = intTmp;

                    if (TBh284ov09.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBh284ov09.Text);
                    }
                    // h284ov09 follows the same rule.
                    SoshikiN.h284ov09 = intTmp;

                    if (TBh284ov10.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBh284ov10.Text);
                    }
                    // h284ov10 follows the same rule.
                    SoshikiN.h284ov10 = intTmp;

                    if (TBh284ov11.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBh284ov11.Text);
                    }
                    // h284ov11 follows the same rule.
                    SoshikiN.h284ov11 = intTmp;

                    if (TBh284ov12.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBh284ov12.Text);
                    }
                    // h284ov12 closes the twelve-entry set. The weekly and hh counterparts further
                    // down run to thirteen.
                    SoshikiN.h284ov12 = intTmp;

                    // These four limits are stored as text, exactly as typed, with no numeric check.
                    SoshikiN.syotei1d = TBsyotei1d.Text;
                    // syotei1w, kyoutei1d and kyoutei1m are copied the same way as syotei1d, as
                    // raw text. "8" and "8.0" are stored as different strings, and an empty box
                    // stores an empty string rather than 0.
                    SoshikiN.syotei1w = TBsyotei1w.Text;
                    SoshikiN.kyoutei1d = TBkyoutei1d.Text;
                    SoshikiN.kyoutei1m = TBkyoutei1m.Text;
                    // TBhrtm feeds the property hrtmgokei, whose name differs from its box. It is
                    // parsed on its own, and this method does not compute it from hrtm01 to
                    // hrtm12, so the total and the months can disagree.
                    if (TBhrtm.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhrtm.Text);
                    }
                    SoshikiN.hrtmgokei = intTmp;

                    // TBmaxtsukioversuu goes through the same empty-or-parse step. Nothing here
                    // checks it against the twelve h284ov values.
                    if (TBmaxtsukioversuu.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBmaxtsukioversuu.Text);
                    }
                    SoshikiN.maxtsukioversuu = intTmp;

                    // The hrhd values come from labels, not text boxes. Empty content is stored as
                    // null rather than 0, unlike the text-box fields. Other content must parse as an
                    // integer.
                    if (Convert.ToString(LA01.Content) != "")
                    {
                        // Label Content is an object, and ToString on it gives the text to parse.
                        // Content "45" stores 45, while "4:30" throws FormatException and stops
                        // the save just as a bad text box does.
                        SoshikiN.hrhd01 = int.Parse(LA01.Content.ToString());
                    }
                    else
                    {
                        // Convert.ToString returns an empty string for null, so a label with no
                        // content at all also comes here and stores null. The null in the property
                        // is what marks the missing value, unlike the 0 used for empty text boxes.
                        SoshikiN.hrhd01 = null;
                    }

                    // LA02 feeds hrhd02 by the same pattern. Each label number matches the hrhd
                    // property with the same number.
                    if (Convert.ToString(LA02.Content) != "")
                    {
                        SoshikiN.hrhd02 = int.Parse(LA02.Content.ToString());
                    }
                    else
                    {
                        SoshikiN.hrhd02 = null;
                    }
                    // LA03 into hrhd03: content "0" parses and stores 0, which is distinct from
                    // the null stored for empty content.
                    if (Convert.ToString(LA03.Content) != "")
                    {
                        SoshikiN.hrhd03 = int.Parse(LA03.Content.ToString());
                    }
                    else
                    {
                        SoshikiN.hrhd03 = null;
                    }
                    // LA04 into hrhd04 follows the same pattern.
                    if (Convert.ToString(LA04.Content) != "")
                    {
                        SoshikiN.hrhd04 = int.Parse(LA04.Content.ToString());
                    }
                    else
                    {
                        SoshikiN.hrhd04 = null;
                    }
                    // LA05 into hrhd05 follows the same pattern.
                    if (Convert.ToString(LA05.Content) != "")
                    {
                        SoshikiN.hrhd05 = int.Parse(LA05.Content.ToString());
                    }
                    else
                    {
                        SoshikiN.hrhd05 = null;
                    }
                    // LA06 into hrhd06 follows the same pattern.
                    if (Convert.ToString(LA06.Content) != "")
                    {
                        SoshikiN.hrhd06 = int.Parse(LA06.Content.ToString());
                    }
                    else
                    {
                        SoshikiN.hrhd06 = null;
                    }
                    // LA07 into hrhd07 follows the same pattern.
                    if (Convert.ToString(LA07.Content) != "")
                    {
                        SoshikiN.hrhd07 = int.Parse(LA07.Content.ToString());
                    }
                    else
                    {
                        SoshikiN.hrhd07 = null;
                    }
                    // LA08 into hrhd08 follows the same pattern.
                    if (Convert.ToString(LA08.Content) != "")
                    {
                        SoshikiN.hrhd08 = int.Parse(LA08.Content.ToString());
                    }
                    else
                    {
                        SoshikiN.hrhd08 = null;
                    }
                    // LA09 into hrhd09 follows the same pattern.
                    if (Convert.ToString(LA09.Content) != "")
                    {
                        SoshikiN.hrhd09 = int.Parse(LA09.Content.ToString());
                    }
                    else
                    {
                        SoshikiN.hrhd09 = null;
                    }
                    // LA10 into hrhd10 follows the same pattern.
                    if (Convert.ToString(LA10.Content) != "")
                    {
                        SoshikiN.hrhd10 = int.Parse(LA10.Content.ToString());
                    }
                    else
                    {
                        SoshikiN.hrhd10 = null;
                    }
                    // LA11 into hrhd11 follows the same pattern.
                    if (Convert.ToString(LA11.Content) != "")
                    {
                        SoshikiN.hrhd11 = int.Parse(LA11.Content.ToString());
                    }
                    else
                    {
                        SoshikiN.hrhd11 = null;
                    }
                    // LA12 into hrhd12 ends the label set, twelve entries like hrtm and h284ov.
                    if (Convert.ToString(LA12.Content) != "")
                    {
                        SoshikiN.hrhd12 = int.Parse(LA12.Content.ToString());
                    }
                    else
                    {
                        SoshikiN.hrhd12 = null;
                    }

                    // Type is already non-empty at this point because of the fallback near the top.
                    SoshikiN.type = CBtype.Text;
                    // jmkei stores the same Jmkei text that the extension check compared against,
                    // so a record saved with that exact text had its count checked on this click
                    // when tk mode and CHksencyo also applied.
                    SoshikiN.jmkei = Jmkei.Text;

                    // The weekly and hh sets run to 13 entries (01–13), while hrtm, h284ov and hrhd
                    // run to 12.
                    if (TBwhrtm01.Text == "")
                    {
                        // The whrtm set starts here: TBwhrtm01 to TBwhrtm13 feed whrtm01 to
                        // whrtm13, and an empty box stores 0.
                        intTmp = 0;
                    }
                    else
                    {
                        // Example: "38" stores 38. "38.5" throws FormatException and leaves
                        // whrtm01 and every later field unassigned on SoshikiN for this click.
                        intTmp = int.Parse(TBwhrtm01.Text);
                    }
                    // whrtm01 is written only after its parse has succeeded.
                    SoshikiN.whrtm01 = intTmp;

                    if (TBwhrtm02.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwhrtm02.Text);
                    }
                    // whrtm02 follows the same rule.
                    SoshikiN.whrtm02 = intTmp;

                    if (TBwhrtm03.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwhrtm03.Text);
                    }
                    // whrtm03 follows the same rule.
                    SoshikiN.whrtm03 = intTmp;

                    if (TBwhrtm04.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwhrtm04.Text);
                    }
                    // whrtm04 follows the same rule.
                    SoshikiN.whrtm04 = intTmp;

                    if (TBwhrtm05.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwhrtm05.Text);
                    }
                    // whrtm05 follows the same rule.
                    SoshikiN.whrtm05 = intTmp;

                    if (TBwhrtm06.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwhrtm06.Text);
                    }
                    // whrtm06 follows the same rule.
                    SoshikiN.whrtm06 = intTmp;

                    if (TBwhrtm07.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwhrtm07.Text);
                    }
                    // whrtm07 follows the same rule.
                    SoshikiN.whrtm07 = intTmp;

                    if (TBwhrtm08.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwhrtm08.Text);
                    }
                    // whrtm08 follows the same rule.
                    SoshikiN.whrtm08 = intTmp;

                    if (TBwhrtm09.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwhrtm09.Text);
                    }
                    // whrtm09 follows the same rule.
                    SoshikiN.whrtm09 = intTmp;

                    if (TBwhrtm10.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwhrtm10.Text);
                    }
                    // whrtm10 follows the same rule.
                    SoshikiN.whrtm10 = intTmp;

                    if (TBwhrtm11.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwhrtm11.Text);
                    }
                    // whrtm11 follows the same rule.
                    SoshikiN.whrtm11 = intTmp;

                    if (TBwhrtm12.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwhrtm12.Text);
                    }
                    // whrtm12 follows the same rule, and unlike the hrtm set this one does not
                    // stop at 12.
                    SoshikiN.whrtm12 = intTmp;

                    if (TBwhrtm13.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwhrtm13.Text);
                    }
                    // whrtm13 is the thirteenth entry of the weekly set. It has no counterpart
                    // among hrtm, h284ov or hrhd.
                    SoshikiN.whrtm13 = intTmp;

                    // The wh284ov set, TBwh284ov01 to TBwh284ov13, follows with the same
                    // empty-as-zero rule and thirteen entries.
                    if (TBwh284ov01.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        // Example: an empty TBwh284ov01 stores 0, while "+2" parses to 2 because a
                        // leading plus sign is accepted.
                        intTmp = int.Parse(TBwh284ov01.Text);
                    }
                    // wh284ov01 is assigned only after a successful parse.
                    SoshikiN.wh284ov01 = intTmp;

                    if (TBwh284ov02.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwh284ov02.Text);
                    }
                    // wh284ov02 follows the same rule.
                    SoshikiN.wh284ov02 = intTmp;

                    if (TBwh284ov03.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwh284ov03.Text);
                    }
                    // wh284ov03 follows the same rule.
                    SoshikiN.wh284ov03 = intTmp;

                    if (TBwh284ov04.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwh284ov04.Text);
                    }
                    // wh284ov04 follows the same rule.
                    SoshikiN.wh284ov04 = intTmp;

                    if (TBwh284ov05.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwh284ov05.Text);
                    }
                    // wh284ov05 follows the same rule.
                    SoshikiN.wh284ov05 = intTmp;

                    if (TBwh284ov06.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwh284ov06.Text);
                    }
                    // wh284ov06 follows the same rule.
                    SoshikiN.wh284ov06 = intTmp;

                    if (TBwh284ov07.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwh284ov07.Text);
                    }
                    // wh284ov07 follows the same rule.
                    SoshikiN.wh284ov07 = intTmp;

                    if (TBwh284ov08.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwh284ov08.Text);
                    }
                    // wh284ov08 follows the same rule.
                    SoshikiN.wh284ov08 = intTmp;

                    if (TBwh284ov09.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwh284ov09.Text);
                    }
                    // wh284ov09 follows the same rule.
                    SoshikiN.wh284ov09 = intTmp;

                    if (TBwh284ov10.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwh284ov10.Text);
                    }
                    // wh284ov10 follows the same rule.
                    SoshikiN.wh284ov10 = intTmp;

                    if (TBwh284ov11.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwh284ov11.Text);
                    }
                    // wh284ov11 follows the same rule.
                    SoshikiN.wh284ov11 = intTmp;

                    if (TBwh284ov12.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwh284ov12.Text);
                    }
                    // wh284ov12 follows the same rule.
                    SoshikiN.wh284ov12 = intTmp;

                    if (TBwh284ov13.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBwh284ov13.Text);
                    }
                    // wh284ov13 closes the thirteen-entry weekly overrun set.
                    SoshikiN.wh284ov13 = intTmp;

                    // The hhrtm set, TBhhrtm01 to TBhhrtm13, follows, again thirteen entries with
                    // an empty box stored as 0.
                    if (TBhhrtm01.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        // Example: "16" stores 16. A value like "16時間" throws FormatException at
                        // this box and the catch shows the numeric-input warning.
                        intTmp = int.Parse(TBhhrtm01.Text);
                    }
                    // hhrtm01 is set only once its parse has succeeded.
                    SoshikiN.hhrtm01 = intTmp;

                    if (TBhhrtm02.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhhrtm02.Text);
                    }
                    // hhrtm02 follows the same rule.
                    SoshikiN.hhrtm02 = intTmp;

                    if (TBhhrtm03.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhhrtm03.Text);
                    }
                    // hhrtm03 follows the same rule.
                    SoshikiN.hhrtm03 = intTmp;

                    if (TBhhrtm04.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhhrtm04.Text);
                    }
                    // hhrtm04 follows the same rule.
                    SoshikiN.hhrtm04 = intTmp;

                    if (TBhhrtm05.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhhrtm05.Text);
                    }
                    // hhrtm05 follows the same rule.
                    SoshikiN.hhrtm05 = intTmp;

                    if (TBhhrtm06.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhhrtm06.Text);
                    }
                    // hhrtm06 follows the same rule.
                    SoshikiN.hhrtm06 = intTmp;


                    // The blank line above has no effect; hhrtm07 continues the same set in order.
                    if (TBhhrtm07.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhhrtm07.Text);
                    }
                    // hhrtm07 follows the same rule.
                    SoshikiN.hhrtm07 = intTmp;

                    if (TBhhrtm08.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhhrtm08.Text);
                    }
                    // hhrtm08 follows the same rule.
                    SoshikiN.hhrtm08 = intTmp;

                    if (TBhhrtm09.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhhrtm09.Text);
                    }
                    // hhrtm09 follows the same rule.
                    SoshikiN.hhrtm09 = intTmp;

                    if (TBhhrtm10.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhhrtm10.Text);
                    }
                    // hhrtm10 follows the same rule.
                    SoshikiN.hhrtm10 = intTmp;

                    if (TBhhrtm11.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhhrtm11.Text);
                    }
                    // hhrtm11 follows the same rule.
                    SoshikiN.hhrtm11 = intTmp;

                    if (TBhhrtm12.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhhrtm12.Text);
                    }
                    // hhrtm12 follows the same rule.
                    SoshikiN.hhrtm12 = intTmp;

                    if (TBhhrtm13.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhhrtm13.Text);
                    }
                    // hhrtm13 closes the hhrtm set.
                    SoshikiN.hhrtm13 = intTmp;

                    // The hh284ov set, TBhh284ov01 to TBhh284ov13, is the last of the
                    // thirteen-entry groups and uses the same empty-as-zero rule.
                    if (TBhh284ov01.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        // Example: "1" stores 1. An overlong value such as "99999999999" throws
                        // OverflowException, which the catch treats the same as bad text.
                        intTmp = int.Parse(TBhh284ov01.Text);
                    }
                    // hh284ov01 is set only after a successful parse.
                    SoshikiN.hh284ov01 = intTmp;

                    if (TBhh284ov02.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhh284ov02.Text);
                    }
                    // hh284ov02 follows the same rule.
                    SoshikiN.hh284ov02 = intTmp;

                    if (TBhh284ov03.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhh284ov03.Text);
                    }
                    // hh284ov03 follows the same rule.
                    SoshikiN.hh284ov03 = intTmp;

                    if (TBhh284ov04.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhh284ov04.Text);
                    }
                    // hh284ov04 follows the same rule.
                    SoshikiN.hh284ov04 = intTmp;

                    if (TBhh284ov05.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhh284ov05.Text);
                    }
                    // hh284ov05 follows the same rule.
                    SoshikiN.hh284ov05 = intTmp;

                    if (TBhh284ov06.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhh284ov06.Text);
                    }
                    // hh284ov06 follows the same rule.
                    SoshikiN.hh284ov06 = intTmp;

                    if (TBhh284ov07.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhh284ov07.Text);
                    }
                    // hh284ov07 follows the same rule.
                    SoshikiN.hh284ov07 = intTmp;

                    if (TBhh284ov08.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhh284ov08.Text);
                    }
                    // hh284ov08 follows the same rule.
                    SoshikiN.hh284ov08 = intTmp;

                    if (TBhh284ov09.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhh284ov09.Text);
                    }
                    // hh284ov09 follows the same rule.
                    SoshikiN.hh284ov09 = intTmp;

                    if (TBhh284ov10.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhh284ov10.Text);
                    }
                    // hh284ov10 follows the same rule.
                    SoshikiN.hh284ov10 = intTmp;

                    if (TBhh284ov11.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhh284ov11.Text);
                    }
                    // hh284ov11 follows the same rule.
                    SoshikiN.hh284ov11 = intTmp;

                    if (TBhh284ov12.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhh284ov12.Text);
                    }
                    // hh284ov12 follows the same rule.
                    SoshikiN.hh284ov12 = intTmp;

                    if (TBhh284ov13.Text == "")
                    {
                        intTmp = 0;
                    }
                    else
                    {
                        intTmp = int.Parse(TBhh284ov13.Text);
                    }
                    // hh284ov13 ends the hh284ov set. Only smachisuu, busknr and encyo4w remain
                    // before the record is added.
                    SoshikiN.hh284ov13 = intTmp;

                    // smachisuu may already have been set to 7 by the extension check above.
                    if (TBsmachisuu.Text == "")
                    {
                        // An empty box can reach this line only when the extension check was
                        // skipped, because that check fills an empty box with 7 first.
                        intTmp = 0;
                    }
                    else
                    {
                        // In the tk extension case this text has already parsed once and is at
                        // most 7. In every other case it is parsed here for the first time, so
                        // "12" is stored as 12 and "abc" throws.
                        intTmp = int.Parse(TBsmachisuu.Text);
                    }
                    SoshikiN.smachisuu = intTmp;

                    // busknr takes the combo box's Text, so the stored value is the displayed text
                    // rather than a SelectedValue. An empty combo box stores an empty string.
                    SoshikiN.busknr = CBknrihoho.Text;

                    // encyo4w comes from CHhksencyo, a different check box from CHksencyo, which
                    // drives ksencyo and the extension check. Ticking one does not affect the
                    // other here.
                    if (CHhksencyo.IsChecked == true)
                    {
                        SoshikiN.encyo4w = 1;
                    }
                    else
                    {
                        SoshikiN.encyo4w = 0;
                    }


                    // Add marks the record for insertion, and SaveChanges writes it.
                    ent.Add(SoshikiN);
                    // SaveChanges runs only after every field above has been set, so a parse
                    // failure never reaches it on this path. Exceptions of other kinds raised here
                    // are not format or overflow errors and are not handled by the catch below.
                    ent.SaveChanges();
                    // Dispose comes after SaveChanges, so the context is released only once the
                    // write has returned.
                    ent.Dispose();
                    // The new number is written back to TBsono once saved. The reselect after
                    // SetSosiki reads the number from this box.
                    TBsono.Text = tmp.ToString();
                }
                else
                {
                    // Existing sono: the text must parse as an integer.
                    intSono = int.Parse(TBsono.Text);
                    // A fresh context for each update means the loaded entity is tracked only for
                    // this one save, and no changes from an earlier click can be written with it.
                    ent = new Adoms.Context();
                    // Take(1) loads at most one record with this sono. If none matches, the loop does
                    // nothing and SaveChanges writes no changes.
                    soshikis = ent.Soshiki
                        .Where(t => t.sono.Equals(intSono))
                        .Take(1)
                        .ToList();
                    // The loaded entity is tracked by ent, so assigning its properties is enough for
                    // SaveChanges to update it.
                    foreach (var t in soshikis)
                    {
                        // Updates overwrite every listed field from the screen. An empty box
                        // replaces the stored value with 0, an empty string or null instead of
                        // keeping it, so a stored hrtm05 of 160 with an empty TBhrtm05 becomes 0.
                        // The sono itself is not reassigned.
                        t.kid = TBkid.Text;
                        t.knm = TBknm.Text;
                        t.jid = TBjid.Text;
                        t.jnm = TBjnm.Text;
                        // Same mapping as the insert branch, field for field. A change to one branch
                        // needs the same change in the other.
                        t.kisanbi = TBkisanbi.Text;
                        // From here the hrtm set is read exactly as on insert, TBhrtm01 to
                        // TBhrtm12 into hrtm01 to hrtm12 of the tracked entity.
                        if (TBhrtm01.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            // As on insert, " 12 " gives 12 and "12h" throws. A throw here leaves
                            // the tracked entity partly changed, but that context is never saved,
                            // so the database row keeps its old values.
                            intTmp = int.Parse(TBhrtm01.Text);
                        }
                        // Assigning to t only changes the tracked object. The row changes only
                        // when SaveChanges runs after the loop.
                        t.hrtm01 = intTmp;

                        if (TBhrtm02.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhrtm02.Text);
                        }
                        // hrtm02 follows the same rule.
                        t.hrtm02 = intTmp;

                        if (TBhrtm03.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhrtm03.Text);
                        }
                        // hrtm03 follows the same rule.
                        t.hrtm03 = intTmp;

                        if (TBhrtm04.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhrtm04.Text);
                        }
                        // hrtm04 follows the same rule.
                        t.hrtm04 = intTmp;

                        if (TBhrtm05.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhrtm05.Text);
                        }
                        // hrtm05 follows the same rule.
                        t.hrtm05 = intTmp;

                        if (TBhrtm06.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhrtm06.Text);
                        }
                        // hrtm06 follows the same rule.
                        t.hrtm06 = intTmp;

                        if (TBhrtm07.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhrtm07.Text);
                        }
                        // hrtm07 follows the same rule.
                        t.hrtm07 = intTmp;

                        if (TBhrtm08.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhrtm08.Text);
                        }
                        // hrtm08 follows the same rule.
                        t.hrtm08 = intTmp;

                        if (TBhrtm09.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhrtm09.Text);
                        }
                        // hrtm09 follows the same rule.
                        t.hrtm09 = intTmp;

                        if (TBhrtm10.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhrtm10.Text);
                        }
                        // hrtm10 follows the same rule.
                        t.hrtm10 = intTmp;

                        if (TBhrtm11.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhrtm11.Text);
                        }
                        // hrtm11 follows the same rule.
                        t.hrtm11 = intTmp;

                        if (TBhrtm12.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhrtm12.Text);
                        }
                        // hrtm12 ends the monthly set on update as it does on insert.
                        t.hrtm12 = intTmp;

                        // Flags are rewritten on every update, so unticking CHksencyo turns a
                        // stored 1 into 0.
                        if (CHksencyo.IsChecked == true)
                        {
                            t.ksencyo = 1;
                        }
                        else
                        {
                            t.ksencyo = 0;
                        }
                        // kyoutei36 is rewritten the same way from CHkyoutei36.
                        if (CHkyoutei36.IsChecked == true)
                        {
                            t.kyoutei36 = 1;
                        }
                        else
                        {
                            t.kyoutei36 = 0;
                        }
                        // The h284ov set on update mirrors the insert branch: twelve boxes into
                        // h284ov01 to h284ov12.
                        if (TBh284ov01.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBh284ov01.Text);
                        }
                        // h284ov01 is assigned after its parse succeeds.
                        t.h284ov01 = intTmp;

                        if (TBh284ov02.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBh284ov02.Text);
                        }
                        // h284ov02 follows the same rule.
                        t.h284ov02 = intTmp;

                        if (TBh284ov03.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBh284ov03.Text);
                        }
                        // h284ov03 follows the same rule.
                        t.h284ov03 = intTmp;

                        if (TBh284ov04.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBh284ov04.Text);
                        }
                        // h284ov04 follows the same rule.
                        t.h284ov04 = intTmp;

                        if (TBh284ov05.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBh284ov05.Text);
                        }
                        // h284ov05 follows the same rule.
                        t.h284ov05 = intTmp;

                        if (TBh284ov06.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBh284ov06.Text);
                        }
                        // h284ov06 follows the same rule.
                        t.h284ov06 = intTmp;

                        if (TBh284ov07.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBh284ov07.Text);
                        }
                        // h284ov07 follows the same rule.
                        t.h284ov07 = intTmp;

                        if (TBh284ov08.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBh284ov08.Text);
                        }
                        // h284ov08 follows the same rule.
                        t.h284ov08 = intTmp;

                        if (TBh284ov09.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBh284ov09.Text);
                        }
                        // h284ov09 follows the same rule.
                        t.h284ov09 = intTmp;

                        if (TBh284ov10.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBh284ov10.Text);
                        }
                        // h284ov10 follows the same rule.
                        t.h284ov10 = intTmp;

                        if (TBh284ov11.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBh284ov11.Text);
                        }
                        // h284ov11 follows the same rule.
                        t.h284ov11 = intTmp;

                        if (TBh284ov12.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBh284ov12.Text);
                        }
                        // h284ov12 closes the set.
                        t.h284ov12 = intTmp;

                        // The four limit strings are overwritten as typed. Clearing one of these
                        // boxes stores an empty string, not 0.
                        t.syotei1d = TBsyotei1d.Text;
                        t.syotei1w = TBsyotei1w.Text;
                        t.kyoutei1d = TBkyoutei1d.Text;
                        t.kyoutei1m = TBkyoutei1m.Text;
                        // hrtmgokei is taken from TBhrtm again, not recomputed from the monthly
                        // values just written.
                        if (TBhrtm.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhrtm.Text);
                        }
                        t.hrtmgokei = intTmp;

                        // maxtsukioversuu is rewritten from its box and uses the same
                        // empty-as-zero rule.
                        if (TBmaxtsukioversuu.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBmaxtsukioversuu.Text);
                        }
                        t.maxtsukioversuu = intTmp;

                        // As on insert, empty label content clears the stored value to null.
                        if (Convert.ToString(LA01.Content) != "")
                        {
                            // Label content "45" stores 45. Empty content replaces any stored
                            // hrhd01 with null, so a value held earlier is lost when the label is
                            // blank.
                            t.hrhd01 = int.Parse(LA01.Content.ToString());
                        }
                        else
                        {
                            t.hrhd01 = null;
                        }
                        if (Convert.ToString(LA02.Content) != "")
                        {
                            // hrhd02 follows the same label rule.
                            t.hrhd02 = int.Parse(LA02.Content.ToString());
                        }
                        else
                        {
                            t.hrhd02 = null;
                        }
                        if (Convert.ToString(LA03.Content) != "")
                        {
                            // hrhd03 follows the same label rule.
                            t.hrhd03 = int.Parse(LA03.Content.ToString());
                        }
                        else
                        {
                            t.hrhd03 = null;
                        }
                        if (Convert.ToString(LA04.Content) != "")
                        {
                            // hrhd04 follows the same label rule.
                            t.hrhd04 = int.Parse(LA04.Content.ToString());
                        }
                        else
                        {
                            t.hrhd04 = null;
                        }
                        if (Convert.ToString(LA05.Content) != "")
                        {
                            // hrhd05 follows the same label rule.
                            t.hrhd05 = int.Parse(LA05.Content.ToString());
                        }
                        else
                        {
                            t.hrhd05 = null;
                        }
                        if (Convert.ToString(LA06.Content) != "")
                        {
                            // hrhd06 follows the same label rule.
                            t.hrhd06 = int.Parse(LA06.Content.ToString());
                        }
                        else
                        {
                            t.hrhd06 = null;
                        }
                        if (Convert.ToString(LA07.Content) != "")
                        {
                            // hrhd07 follows the same label rule.
                            t.hrhd07 = int.Parse(LA07.Content.ToString());
                        }
                        else
                        {
                            t.hrhd07 = null;
                        }
                        if (Convert.ToString(LA08.Content) != "")
                        {
                            // hrhd08 follows the same label rule.
                            t.hrhd08 = int.Parse(LA08.Content.ToString());
                        }
                        else
                        {
                            t.hrhd08 = null;
                        }
                        if (Convert.ToString(LA09.Content) != "")
                        {
                            // hrhd09 follows the same label rule.
                            t.hrhd09 = int.Parse(LA09.Content.ToString());
                        }
                        else
                        {
                            t.hrhd09 = null;
                        }
                        if (Convert.ToString(LA10.Content) != "")
                        {
                            // hrhd10 follows the same label rule.
                            t.hrhd10 = int.Parse(LA10.Content.ToString());
                        }
                        else
                        {
                            t.hrhd10 = null;
                        }
                        if (Convert.ToString(LA11.Content) != "")
                        {
                            // hrhd11 follows the same label rule.
                            t.hrhd11 = int.Parse(LA11.Content.ToString());
                        }
                        else
                        {
                            t.hrhd11 = null;
                        }
                        if (Convert.ToString(LA12.Content) != "")
                        {
                            // hrhd12 follows the same label rule.
                            t.hrhd12 = int.Parse(LA12.Content.ToString());
                        }
                        else
                        {
                            t.hrhd12 = null;
                        }

                        // type is never empty here because of the fallback to strTypeMode near the
                        // top, so an update can change a record's type to the current mode when
                        // the combo box was cleared.
                        t.type = CBtype.Text;
                        // jmkei is rewritten from Jmkei, the same text that decided whether the
                        // extension check ran.
                        t.jmkei = Jmkei.Text;

                        // The thirteen-entry weekly set follows, as on insert.
                        if (TBwhrtm01.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwhrtm01.Text);
                        }
                        // whrtm01 is assigned only after a successful parse.
                        t.whrtm01 = intTmp;

                        if (TBwhrtm02.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwhrtm02.Text);
                        }
                        // whrtm02 follows the same rule.
                        t.whrtm02 = intTmp;

                        if (TBwhrtm03.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwhrtm03.Text);
                        }
                        // whrtm03 follows the same rule.
                        t.whrtm03 = intTmp;

                        if (TBwhrtm04.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwhrtm04.Text);
                        }
                        // whrtm04 follows the same rule.
                        t.whrtm04 = intTmp;

                        if (TBwhrtm05.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwhrtm05.Text);
                        }
                        // whrtm05 follows the same rule.
                        t.whrtm05 = intTmp;

                        if (TBwhrtm06.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwhrtm06.Text);
                        }
                        // whrtm06 follows the same rule.
                        t.whrtm06 = intTmp;

                        if (TBwhrtm07.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwhrtm07.Text);
                        }
                        // whrtm07 follows the same rule.
                        t.whrtm07 = intTmp;

                        if (TBwhrtm08.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwhrtm08.Text);
                        }
                        // whrtm08 follows the same rule.
                        t.whrtm08 = intTmp;

                        if (TBwhrtm09.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwhrtm09.Text);
                        }
                        // whrtm09 follows the same rule.
                        t.whrtm09 = intTmp;

                        if (TBwhrtm10.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwhrtm10.Text);
                        }
                        // whrtm10 follows the same rule.
                        t.whrtm10 = intTmp;

                        if (TBwhrtm11.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwhrtm11.Text);
                        }
                        // whrtm11 follows the same rule.
                        t.whrtm11 = intTmp;

                        if (TBwhrtm12.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwhrtm12.Text);
                        }
                        // whrtm12 follows the same rule.
                        t.whrtm12 = intTmp;

                        if (TBwhrtm13.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwhrtm13.Text);
                        }
                        // whrtm13 ends the weekly set.
                        t.whrtm13 = intTmp;

                        // The wh284ov set, thirteen entries, is rewritten here.
                        if (TBwh284ov01.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwh284ov01.Text);
                        }
                        // wh284ov01 follows the empty-as-zero rule.
                        t.wh284ov01 = intTmp;

                        if (TBwh284ov02.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwh284ov02.Text);
                        }
                        // wh284ov02 follows the same rule.
                        t.wh284ov02 = intTmp;

                        if (TBwh284ov03.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwh284ov03.Text);
                        }
                        // wh284ov03 follows the same rule.
                        t.wh284ov03 = intTmp;

                        if (TBwh284ov04.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwh284ov04.Text);
                        }
                        // wh284ov04 follows the same rule.
                        t.wh284ov04 = intTmp;

                        if (TBwh284ov05.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwh284ov05.Text);
                        }
                        // wh284ov05 follows the same rule.
                        t.wh284ov05 = intTmp;

                        if (TBwh284ov06.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwh284ov06.Text);
                        }
                        // wh284ov06 follows the same rule.
                        t.wh284ov06 = intTmp;

                        if (TBwh284ov07.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwh284ov07.Text);
                        }
                        // wh284ov07 follows the same rule.
                        t.wh284ov07 = intTmp;

                        if (TBwh284ov08.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwh284ov08.Text);
                        }
                        // wh284ov08 follows the same rule.
                        t.wh284ov08 = intTmp;

                        if (TBwh284ov09.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwh284ov09.Text);
                        }
                        // wh284ov09 follows the same rule.
                        t.wh284ov09 = intTmp;

                        if (TBwh284ov10.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwh284ov10.Text);
                        }
                        // wh284ov10 follows the same rule.
                        t.wh284ov10 = intTmp;

                        if (TBwh284ov11.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwh284ov11.Text);
                        }
                        // wh284ov11 follows the same rule.
                        t.wh284ov11 = intTmp;

                        if (TBwh284ov12.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwh284ov12.Text);
                        }
                        // wh284ov12 follows the same rule.
                        t.wh284ov12 = intTmp;

                        if (TBwh284ov13.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBwh284ov13.Text);
                        }
                        // wh284ov13 ends this set.
                        t.wh284ov13 = intTmp;

                        // The hhrtm set, thirteen entries, is rewritten here.
                        if (TBhhrtm01.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhhrtm01.Text);
                        }
                        // hhrtm01 follows the empty-as-zero rule.
                        t.hhrtm01 = intTmp;

                        if (TBhhrtm02.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhhrtm02.Text);
                        }
                        // hhrtm02 follows the same rule.
                        t.hhrtm02 = intTmp;

                        if (TBhhrtm03.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhhrtm03.Text);
                        }
                        // hhrtm03 follows the same rule.
                        t.hhrtm03 = intTmp;

                        if (TBhhrtm04.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhhrtm04.Text);
                        }
                        // hhrtm04 follows the same rule.
                        t.hhrtm04 = intTmp;

                        if (TBhhrtm05.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhhrtm05.Text);
                        }
                        // hhrtm05 follows the same rule.
                        t.hhrtm05 = intTmp;

                        if (TBhhrtm06.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhhrtm06.Text);
                        }
                        // hhrtm06 follows the same rule.
                        t.hhrtm06 = intTmp;


                        // hhrtm07 continues the set after the blank line.
                        if (TBhhrtm07.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhhrtm07.Text);
                        }
                        // hhrtm07 follows the same rule.
                        t.hhrtm07 = intTmp;

                        if (TBhhrtm08.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhhrtm08.Text);
                        }
                        // hhrtm08 follows the same rule.
                        t.hhrtm08 = intTmp;

                        if (TBhhrtm09.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhhrtm09.Text);
                        }
                        // hhrtm09 follows the same rule.
                        t.hhrtm09 = intTmp;

                        if (TBhhrtm10.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhhrtm10.Text);
                        }
                        // hhrtm10 follows the same rule.
                        t.hhrtm10 = intTmp;

                        if (TBhhrtm11.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhhrtm11.Text);
                        }
                        // hhrtm11 follows the same rule.
                        t.hhrtm11 = intTmp;

                        if (TBhhrtm12.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhhrtm12.Text);
                        }
                        // hhrtm12 follows the same rule.
                        t.hhrtm12 = intTmp;

                        if (TBhhrtm13.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhhrtm13.Text);
                        }
                        // hhrtm13 ends this set.
                        t.hhrtm13 = intTmp;

                        // The hh284ov set, thirteen entries, is the last numeric group before the
                        // flags.
                        if (TBhh284ov01.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhh284ov01.Text);
                        }
                        // hh284ov01 follows the empty-as-zero rule.
                        t.hh284ov01 = intTmp;

                        if (TBhh284ov02.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhh284ov02.Text);
                        }
                        // hh284ov02 follows the same rule.
                        t.hh284ov02 = intTmp;

                        if (TBhh284ov03.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhh284ov03.Text);
                        }
                        // hh284ov03 follows the same rule.
                        t.hh284ov03 = intTmp;

                        if (TBhh284ov04.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhh284ov04.Text);
                        }
                        // hh284ov04 follows the same rule.
                        t.hh284ov04 = intTmp;

                        if (TBhh284ov05.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhh284ov05.Text);
                        }
                        // hh284ov05 follows the same rule.
                        t.hh284ov05 = intTmp;

                        if (TBhh284ov06.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhh284ov06.Text);
                        }
                        // hh284ov06 follows the same rule.
                        t.hh284ov06 = intTmp;

                        if (TBhh284ov07.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhh284ov07.Text);
                        }
                        // hh284ov07 follows the same rule.
                        t.hh284ov07 = intTmp;

                        if (TBhh284ov08.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhh284ov08.Text);
                        }
                        // hh284ov08 follows the same rule.
                        t.hh284ov08 = intTmp;

                        if (TBhh284ov09.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhh284ov09.Text);
                        }
                        // hh284ov09 follows the same rule.
                        t.hh284ov09 = intTmp;

                        if (TBhh284ov10.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhh284ov10.Text);
                        }
                        // hh284ov10 follows the same rule.
                        t.hh284ov10 = intTmp;

                        if (TBhh284ov11.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhh284ov11.Text);
                        }
                        // hh284ov11 follows the same rule.
                        t.hh284ov11 = intTmp;

                        if (TBhh284ov12.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhh284ov12.Text);
                        }
                        // hh284ov12 follows the same rule.
                        t.hh284ov12 = intTmp;

                        if (TBhh284ov13.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBhh284ov13.Text);
                        }
                        // hh284ov13 ends the set.
                        t.hh284ov13 = intTmp;

                        // encyo4w is set before smachisuu here, the reverse of the insert branch. No
                        // field depends on another, so the order has no effect.
                        if (CHhksencyo.IsChecked == true)
                        {
                            // encyo4w is read from CHhksencyo, not from CHksencyo, so the two
                            // flags can be saved with different values.
                            t.encyo4w = 1;
                        }
                        else
                        {
                            t.encyo4w = 0;
                        }

                        // Outside the tk extension case this is the first parse of TBsmachisuu, so
                        // a value above 7 is stored here unchanged, and bad text stops the save
                        // before SaveChanges.
                        if (TBsmachisuu.Text == "")
                        {
                            intTmp = 0;
                        }
                        else
                        {
                            intTmp = int.Parse(TBsmachisuu.Text);
                        }
                        // smachisuu becomes 7 when the extension check filled an empty box,
                        // because that 7 is now the box's text.
                        t.smachisuu = intTmp;

                        // busknr is overwritten with the combo box text, which may be empty.
                        t.busknr = CBknrihoho.Text;
                    }
                    // Nothing reaches the database until this call. Any parse failure in the loop
                    // above leaves the record unchanged.
                    ent.SaveChanges();
                    // The context is disposed after the write, so the entities in soshikis are no
                    // longer tracked by any open context.
                    ent.Dispose();
                }
                // SetSosiki reloads the list. The selection is then restored from TBsono, which holds
                // the new number after an insert.
                SetSosiki();
                // After an update TBsono still holds the typed number, so the same record is
                // selected again. After an insert it holds the number written back from tmp.
                TBSosikinm.SelectedValue = TBsono.Text;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                // Only format and overflow failures from the parses land here. The message shows
                // and the method ends without calling SetSosiki, so the list keeps its earlier
                // state and no record is written.
                MessageBox.Show("数値の入力に誤りがあります", "保存できません", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

    }
}
