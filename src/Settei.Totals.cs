/*
 * Recalculates the hour summary on the Settei window from its text boxes in one pass, and keeps no
 * running state of its own between calls. SetNentotal reads twelve monthly boxes, thirteen weekly
 * boxes and thirteen holiday boxes into locals. It also reads the strTypeMode field, the two
 * checkboxes and the Jmkei selection, which decide the limits. Work runs in a fixed order: parse,
 * total, choose limits, follow runs of over-limit entries, count, then write text and brushes back
 * to the same controls. Because it reads and writes WPF controls directly, it has to run on the
 * thread that owns the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace ADOMS
{
    public partial class Settei : Window
    {
        /// <summary>
        /// Recomputes every yearly, monthly, weekly and holiday total on this screen from the text
        /// boxes. It then counts how many periods exceed the limit for the current mode and how
        /// long each run of over-limit periods in a row is, and paints red the boxes whose totals
        /// or counts go past their limits. It also fills default daily, weekly and monthly limits
        /// into any of those boxes left blank. The boxes are normalised by lib.SetNumStr and
        /// written back first, so the display and the parsed values stay the same.
        /// </summary>
        private void SetNentotal()
        {
            // Red marks a value over its limit and white clears the mark. Both brushes are set on
            // every call, so a value that drops back under its limit loses the red it got earlier.
            SolidColorBrush brusRE = new(Color.FromRgb(255, 50, 0));
            // brusWH is plain white and not the control's earlier background, so any box that
            // passes its check ends up white even if a style had given it another colour.
            SolidColorBrush brusWH = new(Color.FromRgb(255, 255, 255));
            // hrtm01 to hrtm12 hold the parsed hours for months one to twelve in box order. Each
            // feeds both the yearly sum and, later, the monthly limit check of the current mode.
            int hrtm01 = 0;
            int hrtm02 = 0;
            int hrtm03 = 0;
            int hrtm04 = 0;
            int hrtm05 = 0;
            int hrtm06 = 0;
            int hrtm07 = 0;
            int hrtm08 = 0;
            int hrtm09 = 0;
            int hrtm10 = 0;
            int hrtm11 = 0;
            int hrtm12 = 0;
            // nenTotal is the twelve-month sum and nenLimit the yearly limit chosen from CHksencyo
            // further down. Both start at 0 and are always assigned before they are compared.
            int nenTotal = 0;
            int nenLimit = 0;
            // The h284ov..b values are only for display: they are written to the TBh284ov..b boxes
            // and take no part in any total, run or colour below.
            int h284ov01b = 0;
            int h284ov02b = 0;
            int h284ov03b = 0;
            int h284ov04b = 0;
            int h284ov05b = 0;
            int h284ov06b = 0;
            int h284ov07b = 0;
            int h284ov08b = 0;
            int h284ov09b = 0;
            int h284ov10b = 0;
            int h284ov11b = 0;
            int h284ov12b = 0;
            // The twelve monthly hour boxes are normalised before parsing: lib.SetNumStr clears any
            // text that is not all digits, so int.Parse sees only digits or blank text.
            TBhrtm01.Text = lib.SetNumStr(TBhrtm01.Text);
            // Each box is normalised and written back before any parse, so if a later parse
            // throws, the boxes above it already show their normalised text.
            TBhrtm02.Text = lib.SetNumStr(TBhrtm02.Text);
            TBhrtm03.Text = lib.SetNumStr(TBhrtm03.Text);
            TBhrtm04.Text = lib.SetNumStr(TBhrtm04.Text);
            TBhrtm05.Text = lib.SetNumStr(TBhrtm05.Text);
            TBhrtm06.Text = lib.SetNumStr(TBhrtm06.Text);
            TBhrtm07.Text = lib.SetNumStr(TBhrtm07.Text);
            TBhrtm08.Text = lib.SetNumStr(TBhrtm08.Text);
            TBhrtm09.Text = lib.SetNumStr(TBhrtm09.Text);
            TBhrtm10.Text = lib.SetNumStr(TBhrtm10.Text);
            TBhrtm11.Text = lib.SetNumStr(TBhrtm11.Text);
            TBhrtm12.Text = lib.SetNumStr(TBhrtm12.Text);
            // The "b" value for each month is its hours plus 10, for example 250 becomes 260. A
            // blank month leaves its "b" value at 0 rather than 10, because the addition happens
            // only in the non-blank branch.
            if (TBhrtm01.Text == "") { hrtm01 = 0; } else { hrtm01 = int.Parse(TBhrtm01.Text); h284ov01b = hrtm01 + 10; }
            if (TBhrtm02.Text == "") { hrtm02 = 0; } else { hrtm02 = int.Parse(TBhrtm02.Text); h284ov02b = hrtm02 + 10; }
            if (TBhrtm03.Text == "") { hrtm03 = 0; } else { hrtm03 = int.Parse(TBhrtm03.Text); h284ov03b = hrtm03 + 10; }
            if (TBhrtm04.Text == "") { hrtm04 = 0; } else { hrtm04 = int.Parse(TBhrtm04.Text); h284ov04b = hrtm04 + 10; }
            if (TBhrtm05.Text == "") { hrtm05 = 0; } else { hrtm05 = int.Parse(TBhrtm05.Text); h284ov05b = hrtm05 + 10; }
            if (TBhrtm06.Text == "") { hrtm06 = 0; } else { hrtm06 = int.Parse(TBhrtm06.Text); h284ov06b = hrtm06 + 10; }
            if (TBhrtm07.Text == "") { hrtm07 = 0; } else { hrtm07 = int.Parse(TBhrtm07.Text); h284ov07b = hrtm07 + 10; }
            if (TBhrtm08.Text == "") { hrtm08 = 0; } else { hrtm08 = int.Parse(TBhrtm08.Text); h284ov08b = hrtm08 + 10; }
            if (TBhrtm09.Text == "") { hrtm09 = 0; } else { hrtm09 = int.Parse(TBhrtm09.Text); h284ov09b = hrtm09 + 10; }
            if (TBhrtm10.Text == "") { hrtm10 = 0; } else { hrtm10 = int.Parse(TBhrtm10.Text); h284ov10b = hrtm10 + 10; }
            if (TBhrtm11.Text == "") { hrtm11 = 0; } else { hrtm11 = int.Parse(TBhrtm11.Text); h284ov11b = hrtm11 + 10; }
            if (TBhrtm12.Text == "") { hrtm12 = 0; } else { hrtm12 = int.Parse(TBhrtm12.Text); h284ov12b = hrtm12 + 10; }
            // These writes happen before the limit checks, so the "b" boxes always show the
            // plus-10 figure whatever the mode.
            TBh284ov01b.Text = h284ov01b.ToString();
            TBh284ov02b.Text = h284ov02b.ToString();
            TBh284ov03b.Text = h284ov03b.ToString();
            TBh284ov04b.Text = h284ov04b.ToString();
            TBh284ov05b.Text = h284ov05b.ToString();
            TBh284ov06b.Text = h284ov06b.ToString();
            TBh284ov07b.Text = h284ov07b.ToString();
            TBh284ov08b.Text = h284ov08b.ToString();
            TBh284ov09b.Text = h284ov09b.ToString();
            TBh284ov10b.Text = h284ov10b.ToString();
            TBh284ov11b.Text = h284ov11b.ToString();
            TBh284ov12b.Text = h284ov12b.ToString();

            // There are thirteen weekly boxes, and they are summed and multiplied by 4 further
            // down.
            TBwhrtm01.Text = lib.SetNumStr(TBwhrtm01.Text);
            TBwhrtm02.Text = lib.SetNumStr(TBwhrtm02.Text);
            TBwhrtm03.Text = lib.SetNumStr(TBwhrtm03.Text);
            TBwhrtm04.Text = lib.SetNumStr(TBwhrtm04.Text);
            TBwhrtm05.Text = lib.SetNumStr(TBwhrtm05.Text);
            TBwhrtm06.Text = lib.SetNumStr(TBwhrtm06.Text);
            TBwhrtm07.Text = lib.SetNumStr(TBwhrtm07.Text);
            TBwhrtm08.Text = lib.SetNumStr(TBwhrtm08.Text);
            TBwhrtm09.Text = lib.SetNumStr(TBwhrtm09.Text);
            TBwhrtm10.Text = lib.SetNumStr(TBwhrtm10.Text);
            TBwhrtm11.Text = lib.SetNumStr(TBwhrtm11.Text);
            TBwhrtm12.Text = lib.SetNumStr(TBwhrtm12.Text);
            TBwhrtm13.Text = lib.SetNumStr(TBwhrtm13.Text);
            // i001 to i013 are the thirteen weekly values in box order. i017a is their scaled
            // total, and i017b is the limit that total is compared with. i017b is filled from
            // CHksencyo below.
            int i001 = 0;
            int i002 = 0;
            int i003 = 0;
            int i004 = 0;
            int i005 = 0;
            int i006 = 0;
            int i007 = 0;
            int i008 = 0;
            int i009 = 0;
            int i010 = 0;
            int i011 = 0;
            int i012 = 0;
            int i013 = 0;
            // i017a and i017b start at 0, but both are always assigned before the comparison that
            // colours TBwhrtm.
            int i017a = 0;
            int i017b = 0;
            // Blank weekly boxes count as 0 both in the total and in the run counting.
            if (TBwhrtm01.Text == "") { i001 = 0; } else { i001 = int.Parse(TBwhrtm01.Text); }
            if (TBwhrtm02.Text == "") { i002 = 0; } else { i002 = int.Parse(TBwhrtm02.Text); }
            if (TBwhrtm03.Text == "") { i003 = 0; } else { i003 = int.Parse(TBwhrtm03.Text); }
            if (TBwhrtm04.Text == "") { i004 = 0; } else { i004 = int.Parse(TBwhrtm04.Text); }
            if (TBwhrtm05.Text == "") { i005 = 0; } else { i005 = int.Parse(TBwhrtm05.Text); }
            if (TBwhrtm06.Text == "") { i006 = 0; } else { i006 = int.Parse(TBwhrtm06.Text); }
            if (TBwhrtm07.Text == "") { i007 = 0; } else { i007 = int.Parse(TBwhrtm07.Text); }
            if (TBwhrtm08.Text == "") { i008 = 0; } else { i008 = int.Parse(TBwhrtm08.Text); }
            if (TBwhrtm09.Text == "") { i009 = 0; } else { i009 = int.Parse(TBwhrtm09.Text); }
            if (TBwhrtm10.Text == "") { i010 = 0; } else { i010 = int.Parse(TBwhrtm10.Text); }
            if (TBwhrtm11.Text == "") { i011 = 0; } else { i011 = int.Parse(TBwhrtm11.Text); }
            if (TBwhrtm12.Text == "") { i012 = 0; } else { i012 = int.Parse(TBwhrtm12.Text); }
            if (TBwhrtm13.Text == "") { i013 = 0; } else { i013 = int.Parse(TBwhrtm13.Text); }

            // There are thirteen holiday-hour boxes, handled in the same pattern as the weekly
            // boxes.
            TBhhrtm01.Text = lib.SetNumStr(TBhhrtm01.Text);
            TBhhrtm02.Text = lib.SetNumStr(TBhhrtm02.Text);
            TBhhrtm03.Text = lib.SetNumStr(TBhhrtm03.Text);
            TBhhrtm04.Text = lib.SetNumStr(TBhhrtm04.Text);
            TBhhrtm05.Text = lib.SetNumStr(TBhhrtm05.Text);
            TBhhrtm06.Text = lib.SetNumStr(TBhhrtm06.Text);
            TBhhrtm07.Text = lib.SetNumStr(TBhhrtm07.Text);
            TBhhrtm08.Text = lib.SetNumStr(TBhhrtm08.Text);
            TBhhrtm09.Text = lib.SetNumStr(TBhhrtm09.Text);
            TBhhrtm10.Text = lib.SetNumStr(TBhhrtm10.Text);
            TBhhrtm11.Text = lib.SetNumStr(TBhhrtm11.Text);
            TBhhrtm12.Text = lib.SetNumStr(TBhhrtm12.Text);
            TBhhrtm13.Text = lib.SetNumStr(TBhhrtm13.Text);
            // i101 to i113 are the thirteen holiday values, and i017c is their scaled total. That
            // total is displayed but never compared with any limit.
            int i101 = 0;
            int i102 = 0;
            int i103 = 0;
            int i104 = 0;
            int i105 = 0;
            int i106 = 0;
            int i107 = 0;
            int i108 = 0;
            int i109 = 0;
            int i110 = 0;
            int i111 = 0;
            int i112 = 0;
            int i113 = 0;
            int i017c = 0;
            // A blank holiday box counts as 0, which is within the holiday limit of 40, so a blank
            // entry also ends any holiday run that was in progress.
            if (TBhhrtm01.Text == "") { i101 = 0; } else { i101 = int.Parse(TBhhrtm01.Text); }
            if (TBhhrtm02.Text == "") { i102 = 0; } else { i102 = int.Parse(TBhhrtm02.Text); }
            if (TBhhrtm03.Text == "") { i103 = 0; } else { i103 = int.Parse(TBhhrtm03.Text); }
            if (TBhhrtm04.Text == "") { i104 = 0; } else { i104 = int.Parse(TBhhrtm04.Text); }
            if (TBhhrtm05.Text == "") { i105 = 0; } else { i105 = int.Parse(TBhhrtm05.Text); }
            if (TBhhrtm06.Text == "") { i106 = 0; } else { i106 = int.Parse(TBhhrtm06.Text); }
            if (TBhhrtm07.Text == "") { i107 = 0; } else { i107 = int.Parse(TBhhrtm07.Text); }
            if (TBhhrtm08.Text == "") { i108 = 0; } else { i108 = int.Parse(TBhhrtm08.Text); }
            if (TBhhrtm09.Text == "") { i109 = 0; } else { i109 = int.Parse(TBhhrtm09.Text); }
            if (TBhhrtm10.Text == "") { i110 = 0; } else { i110 = int.Parse(TBhhrtm10.Text); }
            if (TBhhrtm11.Text == "") { i111 = 0; } else { i111 = int.Parse(TBhhrtm11.Text); }
            if (TBhhrtm12.Text == "") { i112 = 0; } else { i112 = int.Parse(TBhhrtm12.Text); }
            if (TBhhrtm13.Text == "") { i113 = 0; } else { i113 = int.Parse(TBhhrtm13.Text); }

            // The checkbox raises the yearly limit from 3300 to 3400. The same value is used for
            // the monthly total (nenLimit) and for the weekly-based total (i017b), so both comparisons
            // always use one limit.
            if (CHksencyo.IsChecked is true)
            {
                // The label text and the numeric limit are separate literals set side by side.
                // Changing a limit means editing both the Content string and the int, or the label
                // and the colour rule will disagree.
                Lbh284ov12.Content = "3400";
                nenLimit = 3400;
                Lbh284ov12w52.Content = "3400";
                i017b = 3400;
            }
            else
            {
                // For example, a yearly total of 3350 turns TBhrtm red with the box unchecked,
                // because it is over 3300. The same 3350 stays white with the box checked, under
                // 3400.
                Lbh284ov12.Content = "3300";
                nenLimit = 3300;
                Lbh284ov12w52.Content = "3300";
                i017b = 3300;
            }
            // Only the label changes here. The holiday total computed below is shown but is not
            // compared against this value.
            if (CHhksencyo.IsChecked is true)
            {
                LbhhrtmOv.Content = "2288";
            }
            else
            {
                LbhhrtmOv.Content = "2080";
            }

            // This is the yearly total of the twelve months. It is compared with nenLimit using a strict
            // greater-than, so a total exactly at the limit stays white.
            nenTotal = hrtm01 + hrtm02 + hrtm03 + hrtm04 + hrtm05 + hrtm06 + hrtm07 + hrtm08 + hrtm09 + hrtm10 + hrtm11 + hrtm12;
            // Blank months add 0, so a partly filled year is totalled as if the missing months had
            // no hours. For example, 280 in each of ten months with two blanks gives 2800.
            TBhrtm.Text = nenTotal.ToString();
            // Thirteen values multiplied by 4 give a 52-period figure, for example 13 boxes
            // summing to 250 give 1000.
            i017a = (i001 + i002 + i003 + i004 + i005 + i006 + i007 + i008 + i009 + i010 + i011 + i012 + i013) * 4;
            // i017a is held to the same yearly limit as nenTotal. For example, weekly boxes
            // summing to 830 give 3320, which is red against 3300 and white against 3400.
            TBwhrtm.Text = i017a.ToString();
            // The holiday total uses the same multiply-by-4 scaling as the weekly total.
            i017c = (i101 + i102 + i103 + i104 + i105 + i106 + i107 + i108 + i109 + i110 + i111 + i112 + i113) * 4;
            // For example, thirteen holiday entries of 30 each sum to 390, and multiplied by 4
            // that is 1560. This box gets text only; its background is not touched.
            TBhhrtm.Text = i017c.ToString();
            // The comparison is strict, so for example 3300 against a limit of 3300 is not marked.
            if (nenTotal > nenLimit)
            {
                TBhrtm.Background = brusRE;
            }
            else
            {
                TBhrtm.Background = brusWH;
            }
            // As with the monthly check, equality stays white. Weekly boxes summing to 825 give
            // exactly 3300, which is not marked when the limit is 3300.
            if (i017a > i017b)
            {
                TBwhrtm.Background = brusRE;
            }
            else
            {
                TBwhrtm.Background = brusWH;
            }

            // For each month, week or holiday entry, the hrtm07/o, hrtm10/r and hh/h variables hold the
            // length of the over-limit run that ends at that entry, and 0 when the entry is within
            // the limit. o11, r10 and h10 carry the run length so far. o17, r16 and h16 count all
            // entries over the limit, whether in a run or not.
            int oo1 = 0;
            // strTypeMode is a single string, so at most one of the tr, bu and tk blocks below
            // runs. For any other value no block runs, and every month and week run and count
            // keeps its starting 0, so those boxes show 0 on white.
            int oo2 = 0;
            int oo3 = 0;
            int oo4 = 0;
            int oo5 = 0;
            int oo6 = 0;
            int oo7 = 0;
            int oo8 = 0;
            int oo9 = 0;
            int o10 = 0;
            int o11 = 0;
            int o12 = 0;
            int o13 = 0;
            int o17 = 0;
            // o30 counts monthly runs that reach exactly 5 and is filled only after all months
            // have been checked.
            int o30 = 0;
            int rr1 = 0;
            int rr2 = 0;
            int rr3 = 0;
            int r04 = 0;
            int r05 = 0;
            int r06 = 0;
            int r07 = 0;
            int r08 = 0;
            int r09 = 0;
            int r10 = 0;
            int r11 = 0;
            int r12 = 0;
            int r13 = 0;
            int r14 = 0;
            // r16 counts weeks over the limit and r23 counts weekly runs that reach exactly 5.
            // They play the same roles for weeks that o17 and o30 play for months.
            int r16 = 0;
            int r23 = 0;
            int hh1 = 0;
            int hh2 = 0;
            int hh3 = 0;
            int h04 = 0;
            int h05 = 0;
            int h06 = 0;
            int h07 = 0;
            int h08 = 0;
            int h09 = 0;
            int h10 = 0;
            int h11 = 0;
            int h12 = 0;
            int h13 = 0;
            int h14 = 0;
            // h16 counts holiday entries over 40 and h18 counts holiday runs that reach exactly 4.
            // Unlike the month and week counters, these are filled in every mode.
            int h16 = 0;
            int h18 = 0;

            // In "tr" mode the monthly limit is 284 and the weekly limit is 68. Both tests are
            // strict, so an entry exactly at the limit breaks a run.
            if (strTypeMode == "tr")
            {
                // The first month starts a run at 1 and seeds the carry, so later months can add
                // to it.
                if (hrtm01 > 284)
                {
                    // Month one assigns the carry from oo1 instead of incrementing it, so a run
                    // always starts fresh at the first month.
                    oo1 = 1;
                    o11 = oo1;
                    o17++;
                }
                else
                {
                    oo1 = 0;
                    o11 = 0;
                }
                if (hrtm02 > 284)
                {
                    // A month over the limit extends the run by one, and a month within it resets
                    // the run to 0. For example, months over, over, over, within, over give 1, 2,
                    // 3, 0, 1.
                    oo2 = 1 + o11;
                    // The run value is taken before the carry is incremented, so afterwards o11
                    // equals oo2. This holds after every month: the carry always equals the run
                    // value of the month just checked, and the next month builds on it.
                    o11++;
                    o17++;
                }
                else
                {
                    oo2 = 0;
                    o11 = 0;
                }
                if (hrtm03 > 284)
                {
                    oo3 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    oo3 = 0;
                    o11 = 0;
                }
                // For example, months one to four of 290, 300, 284 and 285 give runs 1, 2, 0 and
                // 1, because 284 is not over 284 and so breaks the run.
                if (hrtm04 > 284)
                {
                    oo4 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    oo4 = 0;
                    o11 = 0;
                }
                // If months one to five are all over 284, oo5 becomes 5 here, the value the
                // run-of-five count looks for. A sixth month over the limit gives 6, which is not
                // counted a second time.
                if (hrtm05 > 284)
                {
                    oo5 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    oo5 = 0;
                    o11 = 0;
                }
                if (hrtm06 > 284)
                {
                    oo6 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    oo6 = 0;
                    o11 = 0;
                }
                if (hrtm07 > 284)
                {
                    oo7 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    oo7 = 0;
                    o11 = 0;
                }
                if (hrtm08 > 284)
                {
                    oo8 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    oo8 = 0;
                    o11 = 0;
                }
                if (hrtm09 > 284)
                {
                    oo9 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    oo9 = 0;
                    o11 = 0;
                }
                if (hrtm10 > 284)
                {
                    // Run lengths are bounded by position, so o10 can be at most 10 and o13 at
                    // most 12. A run that passes 5 anywhere still reaches 5 exactly once on the
                    // way.
                    o10 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    o10 = 0;
                    o11 = 0;
                }
                if (hrtm11 > 284)
                {
                    o12 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    o12 = 0;
                    o11 = 0;
                }
                if (hrtm12 > 284)
                {
                    // o17 ends between 0 and 12 as the number of months over the limit. For
                    // example, months of 300, 250 and 290 with nine blanks give o17 = 2 and runs
                    // 1, 0, 1.
                    o13 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    o13 = 0;
                    o11 = 0;
                }

                // The weekly runs follow the same rule as the monthly runs, with their own carry
                // r10. This keeps the two run lengths from affecting each other.
                if (i001 > 68)
                {
                    // Each week is judged on its own raw value, not on the scaled total, so a week
                    // of 69 counts as over and a week of 68 does not.
                    rr1 = 1;
                    r10 = rr1;
                    r16++;
                }
                else
                {
                    {
                        rr1 = 0;
                        r10 = 0;
                    };

                }
                if (i002 > 68)
                {
                    // For example, weeks of 70, 70, 60 and 70 give rr1 to r04 as 1, 2, 0 and 1,
                    // and raise r16 to 3.
                    rr2 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    rr2 = 0;
                    r10 = 0;
                }
                if (i003 > 68)
                {
                    rr3 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    rr3 = 0;
                    r10 = 0;
                }
                if (i004 > 68)
                {
                    r04 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r04 = 0;
                    r10 = 0;
                }
                if (i005 > 68)
                {
                    r05 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r05 = 0;
                    r10 = 0;
                }
                if (i006 > 68)
                {
                    r06 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r06 = 0;
                    r10 = 0;
                }
                if (i007 > 68)
                {
                    r07 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r07 = 0;
                    r10 = 0;
                }
                if (i008 > 68)
                {
                    r08 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r08 = 0;
                    r10 = 0;
                }
                if (i009 > 68)
                {
                    r09 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r09 = 0;
                    r10 = 0;
                }
                // For example, weeks 1 to 4 of 70, week 5 of 60 and weeks 6 to 10 of 70 give runs
                // 1 to 4, then 0, then 1 to 5. So the value 5 first appears at the tenth week.
                if (i010 > 68)
                {
                    // The tenth week writes r11, and the following weeks write r12 to r14, because
                    // r10 is the carry. Thirteen weeks therefore end at r14.
                    r11 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r11 = 0;
                    r10 = 0;
                }
                if (i011 > 68)
                {
                    r12 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r12 = 0;
                    r10 = 0;
                }
                if (i012 > 68)
                {
                    r13 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r13 = 0;
                    r10 = 0;
                }
                if (i013 > 68)
                {
                    // The thirteenth week can extend a run that began as early as week one, so a
                    // weekly run value can reach 13.
                    r14 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r14 = 0;
                    r10 = 0;
                }
            }

            // In "bu" mode the limits are lower: 281 for a month and 65 for a week. The run logic
            // is the same as in "tr" mode.
            if (strTypeMode == "bu")
            {
                // In bu mode a month of 282 already counts as over while 281 does not. The same
                // 282 would be within the limit in tr mode.
                if (hrtm01 > 281)
                {
                    oo1 = 1;
                    o11 = oo1;
                    o17++;
                }
                else
                {
                    oo1 = 0;
                    o11 = 0;
                }
                // For example, months of 282, 283 and 281 give runs 1, 2 and 0 here, but 0, 0 and
                // 0 under the tr limit of 284.
                if (hrtm02 > 281)
                {
                    oo2 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    oo2 = 0;
                    o11 = 0;
                }
                if (hrtm03 > 281)
                {
                    oo3 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    oo3 = 0;
                    o11 = 0;
                }
                if (hrtm04 > 281)
                {
                    oo4 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    oo4 = 0;
                    o11 = 0;
                }
                if (hrtm05 > 281)
                {
                    oo5 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    oo5 = 0;
                    o11 = 0;
                }
                if (hrtm06 > 281)
                {
                    oo6 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    oo6 = 0;
                    o11 = 0;
                }
                if (hrtm07 > 281)
                {
                    oo7 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    oo7 = 0;
                    o11 = 0;
                }
                if (hrtm08 > 281)
                {
                    oo8 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    oo8 = 0;
                    o11 = 0;
                }
                if (hrtm09 > 281)
                {
                    oo9 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    oo9 = 0;
                    o11 = 0;
                }
                if (hrtm10 > 281)
                {
                    o10 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    o10 = 0;
                    o11 = 0;
                }
                if (hrtm11 > 281)
                {
                    o12 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    o12 = 0;
                    o11 = 0;
                }
                if (hrtm12 > 281)
                {
                    o13 = 1 + o11;
                    o11++;
                    o17++;
                }
                else
                {
                    o13 = 0;
                    o11 = 0;
                }

                // The bu weekly limit is 65, so a week of 66 counts as over. The first week seeds
                // r10 the same way month one seeds o11.
                if (i001 > 65)
                {
                    rr1 = 1;
                    r10 = rr1;
                    r16++;
                }
                else
                {
                    {
                        rr1 = 0;
                        r10 = 0;
                    }

                }
                // Five weeks of 66, 67, 68, 69 and 70 give runs 1 to 5 here, so they add one to
                // r23 later. Under the tr limit of 68 the same weeks give 0, 0, 0, 1, 2.
                if (i002 > 65)
                {
                    rr2 = 1 + r10;
                    r10++;
                    r16++;
                }
                else { rr2 = 0; r10 = 0; }
                if (i003 > 65)
                {
                    rr3 = 1 + r10;
                    r10++;
                    r16++;
                }
                else { rr3 = 0; r10 = 0; }
                if (i004 > 65)
                {
                    r04 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r04 = 0;
                    r10 = 0;
                }
                if (i005 > 65)
                {
                    r05 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r05 = 0;
                    r10 = 0;
                }
                if (i006 > 65)
                {
                    r06 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r06 = 0;
                    r10 = 0;
                }
                if (i007 > 65)
                {
                    r07 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r07 = 0;
                    r10 = 0;
                }
                if (i008 > 65)
                {
                    r08 = 1 + r10;
                    r10++;
                    r16++;
                }
                else { r08 = 0; r10 = 0; }
                if (i009 > 65)
                {
                    r09 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r09 = 0;
                    r10 = 0;
                }
                if (i010 > 65)
                {
                    r11 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r11 = 0;
                    r10 = 0;
                }
                if (i011 > 65)
                {
                    r12 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r12 = 0;
                    r10 = 0;
                }
                if (i012 > 65)
                {
                    r13 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r13 = 0;
                    r10 = 0;
                }
                if (i013 > 65)
                {
                    r14 = 1 + r10;
                    r10++;
                    r16++;
                }
                else
                {
                    r14 = 0;
                    r10 = 0;
                }
            }

            // In "tk" mode the limits depend on the shift pattern selected in Jmkei. If nothing is
            // selected, this whole block is skipped, and every run and count stays 0 for months
            // and weeks.
            if (strTypeMode == "tk")
            {
                // The selected value is compared as its ToString text. If that text differs from
                // the pattern string by even one character, the 284 branch is taken.
                if (Jmkei.SelectedValue is not null)
                {
                    // Only this exact pattern text gives the monthly limit of 262. Any other
                    // selected value falls to the else branch, which uses 284. The weekly limit is
                    // 68 in both cases.
                    if (Jmkei.SelectedValue.ToString() == "隔日勤務")
                    {
                        // Under the 262 limit a month of 270 is over. The same 270 is within the
                        // limit in the else branch and in tr and bu modes.
                        if (hrtm01 > 262)
                        {
                            oo1 = 1;
                            o11 = oo1;
                            o17++;
                        }
                        else
                        {
                            oo1 = 0;
                            o11 = 0;
                        }
                        if (hrtm02 > 262)
                        {
                            oo2 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            oo2 = 0;
                            o11 = 0;
                        }
                        // For example, months of 263, 262 and 263 give runs 1, 0 and 1, because
                        // 262 itself is not over 262.
                        if (hrtm03 > 262)
                        {
                            oo3 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            oo3 = 0;
                            o11 = 0;
                        }
                        if (hrtm04 > 262)
                        {
                            oo4 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            oo4 = 0;
                            o11 = 0;
                        }
                        if (hrtm05 > 262)
                        {
                            oo5 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            oo5 = 0;
                            o11 = 0;
                        }
                        if (hrtm06 > 262)
                        {
                            oo6 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            oo6 = 0;
                            o11 = 0;
                        }
                        if (hrtm07 > 262)
                        {
                            oo7 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            oo7 = 0;
                            o11 = 0;
                        }
                        if (hrtm08 > 262)
                        {
                            oo8 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            oo8 = 0;
                            o11 = 0;
                        }
                        if (hrtm09 > 262)
                        {
                            oo9 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            oo9 = 0;
                            o11 = 0;
                        }
                        if (hrtm10 > 262)
                        {
                            o10 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            o10 = 0;
                            o11 = 0;
                        }
                        if (hrtm11 > 262)
                        {
                            o12 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            o12 = 0;
                            o11 = 0;
                        }
                        if (hrtm12 > 262)
                        {
                            o13 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            o13 = 0;
                            o11 = 0;
                        }

                        // The weekly limit in this branch is still 68, so choosing this pattern in
                        // Jmkei changes only the monthly results.
                        if (i001 > 68)
                        {
                            rr1 = 1;
                            r10 = rr1;
                            r16++;
                        }
                        else
                        {
                            {
                                rr1 = 0;
                                r10 = 0;
                            }
                        }
                        if (i002 > 68)
                        {
                            rr2 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            rr2 = 0;
                            r10 = 0;
                        }
                        if (i003 > 68)
                        {
                            rr3 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            rr3 = 0;
                            r10 = 0;
                        }
                        if (i004 > 68)
                        {
                            r04 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r04 = 0;
                            r10 = 0;
                        }
                        if (i005 > 68)
                        {
                            r05 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r05 = 0;
                            r10 = 0;
                        }
                        if (i006 > 68)
                        {
                            r06 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r06 = 0;
                            r10 = 0;
                        }
                        if (i007 > 68)
                        {
                            r07 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r07 = 0;
                            r10 = 0;
                        }
                        if (i008 > 68)
                        {
                            r08 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r08 = 0;
                            r10 = 0;
                        }
                        if (i009 > 68)
                        {
                            r09 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r09 = 0;
                            r10 = 0;
                        }
                        if (i010 > 68)
                        {
                            r11 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r11 = 0;
                            r10 = 0;
                        }
                        if (i011 > 68)
                        {
                            r12 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r12 = 0;
                            r10 = 0;
                        }
                        if (i012 > 68)
                        {
                            r13 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r13 = 0;
                            r10 = 0;
                        }
                        if (i013 > 68)
                        {
                            r14 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r14 = 0;
                            r10 = 0;
                        }
                    }
                    else
                    {
                        // This branch uses the same limits as "tr" mode, 284 for a month and 68
                        // for a week.
                        if (hrtm01 > 284)
                        {
                            // o17 and r16 are still 0 when this branch starts, because no other
                            // mode block ran, so its counts are not added to any earlier ones.
                            oo1 = 1;
                            o11 = oo1;
                            o17++;
                        }
                        else
                        {
                            oo1 = 0;
                            o11 = 0;
                        }
                        if (hrtm02 > 284)
                        {
                            oo2 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            oo2 = 0;
                            o11 = 0;
                        }
                        if (hrtm03 > 284)
                        {
                            oo3 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            oo3 = 0;
                            o11 = 0;
                        }
                        if (hrtm04 > 284)
                        {
                            oo4 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            oo4 = 0;
                            o11 = 0;
                        }
                        if (hrtm05 > 284)
                        {
                            oo5 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            oo5 = 0;
                            o11 = 0;
                        }
                        if (hrtm06 > 284)
                        {
                            oo6 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            oo6 = 0;
                            o11 = 0;
                        }
                        if (hrtm07 > 284)
                        {
                            oo7 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            oo7 = 0;
                            o11 = 0;
                        }
                        if (hrtm08 > 284)
                        {
                            oo8 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            oo8 = 0;
                            o11 = 0;
                        }
                        if (hrtm09 > 284)
                        {
                            oo9 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            oo9 = 0;
                            o11 = 0;
                        }
                        if (hrtm10 > 284)
                        {
                            o10 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            o10 = 0;
                            o11 = 0;
                        }
                        if (hrtm11 > 284)
                        {
                            o12 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            o12 = 0;
                            o11 = 0;
                        }
                        if (hrtm12 > 284)
                        {
                            o13 = 1 + o11;
                            o11++;
                            o17++;
                        }
                        else
                        {
                            o13 = 0;
                            o11 = 0;
                        }

                        // As in every block, week one seeds r10 from rr1, so weekly runs restart
                        // at the first week whichever branch is taken.
                        if (i001 > 68)
                        {
                            rr1 = 1;
                            r10 = rr1;
                            r16++;
                        }
                        else
                        {
                            {
                                rr1 = 0;
                                r10 = 0;
                            }

                        }
                        if (i002 > 68)
                        {
                            rr2 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            rr2 = 0;
                            r10 = 0;
                        }
                        if (i003 > 68)
                        {
                            rr3 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            rr3 = 0;
                            r10 = 0;
                        }
                        if (i004 > 68)
                        {
                            r04 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r04 = 0;
                            r10 = 0;
                        }
                        if (i005 > 68)
                        {
                            r05 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r05 = 0;
                            r10 = 0;
                        }
                        if (i006 > 68)
                        {
                            r06 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r06 = 0;
                            r10 = 0;
                        }
                        if (i007 > 68)
                        {
                            r07 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r07 = 0;
                            r10 = 0;
                        }
                        if (i008 > 68)
                        {
                            r08 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r08 = 0;
                            r10 = 0;
                        }
                        if (i009 > 68)
                        {
                            r09 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r09 = 0;
                            r10 = 0;
                        }
                        if (i010 > 68)
                        {
                            r11 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r11 = 0;
                            r10 = 0;
                        }
                        if (i011 > 68)
                        {
                            r12 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r12 = 0;
                            r10 = 0;
                        }
                        if (i012 > 68)
                        {
                            r13 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r13 = 0;
                            r10 = 0;
                        }
                        if (i013 > 68)
                        {
                            r14 = 1 + r10;
                            r10++;
                            r16++;
                        }
                        else
                        {
                            r14 = 0;
                            r10 = 0;
                        }
                    }
                }
            }

            // The holiday runs use a limit of 40 in every mode, because this block sits outside
            // the mode checks.
            if (i101 > 40)
            {
                // Holiday entries use h10 as their carry and h16 as their count. The first entry
                // seeds h10 directly, as month one does for o11.
                hh1 = 1;
                h10 = hh1;
                h16++;
            }
            else
            {
                {
                    hh1 = 0;
                    h10 = 0;
                }

            }
            // For example, holiday entries of 45, 50, 41, 42 and 30 give hh1 to h05 as 1, 2, 3, 4
            // and 0, and h16 = 4.
            if (i102 > 40)
            {
                hh2 = 1 + h10;
                h10++;
                h16++;
            }
            else
            {
                hh2 = 0;
                h10 = 0;
            }
            if (i103 > 40)
            {
                hh3 = 1 + h10;
                h10++;
                h16++;
            }
            else
            {
                hh3 = 0;
                h10 = 0;
            }
            if (i104 > 40)
            {
                h04 = 1 + h10;
                h10++;
                h16++;
            }
            else
            {
                h04 = 0;
                h10 = 0;
            }
            if (i105 > 40)
            {
                h05 = 1 + h10;
                h10++;
                h16++;
            }
            else
            {
                h05 = 0;
                h10 = 0;
            }
            if (i106 > 40)
            {
                h06 = 1 + h10;
                h10++;
                h16++;
            }
            else
            {
                h06 = 0;
                h10 = 0;
            }
            if (i107 > 40)
            {
                h07 = 1 + h10;
                h10++;
                h16++;
            }
            else
            {
                h07 = 0;
                h10 = 0;
            }
            if (i108 > 40)
            {
                h08 = 1 + h10;
                h10++;
                h16++;
            }
            else
            {
                h08 = 0;
                h10 = 0;
            }
            if (i109 > 40)
            {
                h09 = 1 + h10;
                h10++;
                h16++;
            }
            else
            {
                h09 = 0;
                h10 = 0;
            }
            if (i110 > 40)
            {
                // The tenth holiday entry goes to h11, and later entries go to h12 to h14, because
                // h10 is the carry.
                h11 = 1 + h10;
                h10++;
                h16++;
            }
            else
            {
                h11 = 0;
                h10 = 0;
            }
            if (i111 > 40)
            {
                h12 = 1 + h10;
                h10++;
                h16++;
            }
            else
            {
                h12 = 0;
                h10 = 0;
            }
            if (i112 > 40)
            {
                h13 = 1 + h10;
                h10++;
                h16++;
            }
            else
            {
                h13 = 0;
                h10 = 0;
            }
            if (i113 > 40)
            {
                // After this thirteenth entry h16 lies between 0 and 13, and a single holiday run
                // can be up to 13 long.
                h14 = 1 + h10;
                h10++;
                h16++;
            }
            else
            {
                h14 = 0;
                h10 = 0;
            }
            // These boxes show the run length at each month. The eleventh and twelfth boxes take
            // o12 and o13, because o11 is used as the carry and not as a month value.
            TBh284ov01.Text = oo1.ToString();
            TBh284ov02.Text = oo2.ToString();
            TBh284ov03.Text = oo3.ToString();
            TBh284ov04.Text = oo4.ToString();
            TBh284ov05.Text = oo5.ToString();
            TBh284ov06.Text = oo6.ToString();
            TBh284ov07.Text = oo7.ToString();
            TBh284ov08.Text = oo8.ToString();
            TBh284ov09.Text = oo9.ToString();
            TBh284ov10.Text = o10.ToString();
            TBh284ov11.Text = o12.ToString();
            TBh284ov12.Text = o13.ToString();
            // An entry counts here only when its run length equals exactly 5. A run of 7 reaches 5
            // once and is counted once, and a run of 4 is never counted. This gives the number of
            // times a run reached five in a row.
            if (oo1 == 5)
            {
                o30++;
            }
            if (oo2 == 5)
            {
                o30++;
            }
            if (oo3 == 5)
            {
                o30++;
            }
            if (oo4 == 5)
            {
                o30++;
            }
            if (oo5 == 5)
            {
                o30++;
            }
            if (oo6 == 5)
            {
                o30++;
            }
            if (oo7 == 5)
            {
                o30++;
            }
            if (oo8 == 5)
            {
                o30++;
            }
            if (oo9 == 5)
            {
                o30++;
            }
            // o10 is checked here as the tenth month's run value, and o12 and o13 follow. The
            // carry o11 is not among the values tested.
            if (o10 == 5)
            {
                o30++;
            }
            if (o12 == 5)
            {
                o30++;
            }
            if (o13 == 5)
            {
                o30++;
            }
            // For example, in tr mode, months of 290, 300, 310, 320 and 330 followed by months
            // within the limit give o30 = 1 and o17 = 5.
            TBmaxtsukioversuu.Text = o30.ToString();
            TBmaxoversuu.Text = o17.ToString();
            // Any run that reaches 5 marks this box red.
            if (o30 > 0)
            {
                TBmaxtsukioversuu.Background = brusRE;
            }
            else
            {
                TBmaxtsukioversuu.Background = brusWH;
            }
            // Both branches mark the count red above 6, so the mode makes no difference to this
            // result.
            if (strTypeMode == "bu")
            {
                if (o17 > 6)
                {
                    TBmaxoversuu.Background = brusRE;
                }
                else
                {
                    TBmaxoversuu.Background = brusWH;
                }
            }
            else
            {
                if (o17 > 6)
                {
                    TBmaxoversuu.Background = brusRE;
                }
                else
                {
                    TBmaxoversuu.Background = brusWH;
                }
            }
            // The weekly run lengths skip r10 for the same reason the monthly ones skip o11, since
            // r10 is the carry.
            TBwh284ov01.Text = rr1.ToString();
            TBwh284ov02.Text = rr2.ToString();
            TBwh284ov03.Text = rr3.ToString();
            TBwh284ov04.Text = r04.ToString();
            TBwh284ov05.Text = r05.ToString();
            TBwh284ov06.Text = r06.ToString();
            TBwh284ov07.Text = r07.ToString();
            TBwh284ov08.Text = r08.ToString();
            TBwh284ov09.Text = r09.ToString();
            TBwh284ov10.Text = r11.ToString();
            TBwh284ov11.Text = r12.ToString();
            TBwh284ov12.Text = r13.ToString();
            TBwh284ov13.Text = r14.ToString();
            // Weekly runs are counted when they reach exactly 5 in a row, using the same rule as
            // for months.
            if (rr1 == 5)
            {
                r23++;
            }
            if (rr2 == 5)
            {
                r23++;
            }
            if (rr3 == 5)
            {
                r23++;
            }
            if (r04 == 5)
            {
                r23++;
            }
            if (r05 == 5)
            {
                r23++;
            }
            if (r06 == 5)
            {
                r23++;
            }
            if (r07 == 5)
            {
                r23++;
            }
            if (r08 == 5)
            {
                r23++;
            }
            if (r09 == 5)
            {
                r23++;
            }
            if (r11 == 5)
            {
                r23++;
            }
            if (r12 == 5)
            {
                r23++;
            }
            if (r13 == 5)
            {
                r23++;
            }
            if (r14 == 5)
            {
                r23++;
            }
            // For example, thirteen weeks all over the limit give r16 = 13 and r23 = 1, because
            // the single run passes 5 only once.
            TBmaxoversuuw52.Text = r16.ToString();
            TBmaxtsukioversuuw52.Text = r23.ToString();
            // Any weekly run that reaches 5 turns this box red. A run of 4 followed by a week
            // within the limit leaves it white.
            if (r23 > 0)
            {
                TBmaxtsukioversuuw52.Background = brusRE;
            }
            else
            {
                TBmaxtsukioversuuw52.Background = brusWH;
            }
            // More than 6 weekly entries over the limit marks this box red, whatever the mode.
            if (r16 > 6)
            {
                TBmaxoversuuw52.Background = brusRE;
            }
            else
            {
                TBmaxoversuuw52.Background = brusWH;
            }
            // The holiday run lengths skip h10, because h10 is their carry.
            TBhh284ov01.Text = hh1.ToString();
            TBhh284ov02.Text = hh2.ToString();
            TBhh284ov03.Text = hh3.ToString();
            TBhh284ov04.Text = h04.ToString();
            TBhh284ov05.Text = h05.ToString();
            TBhh284ov06.Text = h06.ToString();
            TBhh284ov07.Text = h07.ToString();
            TBhh284ov08.Text = h08.ToString();
            TBhh284ov09.Text = h09.ToString();
            TBhh284ov10.Text = h11.ToString();
            TBhh284ov11.Text = h12.ToString();
            TBhh284ov12.Text = h13.ToString();
            TBhh284ov13.Text = h14.ToString();
            // Holiday runs are checked for length 4, not 5.
            if (hh1 == 4)
            {
                h18++;
            }
            // For example, a holiday run of 6 passes 4 once and adds one to h18, and a run of 3
            // adds nothing.
            if (hh2 == 4)
            {
                h18++;
            }
            if (hh3 == 4)
            {
                h18++;
            }
            if (h04 == 4)
            {
                h18++;
            }
            if (h05 == 4)
            {
                h18++;
            }
            if (h06 == 4)
            {
                h18++;
            }
            if (h07 == 4)
            {
                h18++;
            }
            if (h08 == 4)
            {
                h18++;
            }
            if (h09 == 4)
            {
                h18++;
            }
            if (h11 == 4)
            {
                h18++;
            }
            if (h12 == 4)
            {
                h18++;
            }
            if (h13 == 4)
            {
                h18++;
            }
            if (h14 == 4)
            {
                h18++;
            }
            // Only the count of holiday entries over the limit is shown. It gets no colour change
            // here.
            TBmaxoversuuu.Text = h16.ToString();

            // The defaults are written only into blank boxes, so values the user has typed are
            // never overwritten. Because this step runs last, the totals above never see these
            // defaults.
            if (TBsyotei1d.Text == "")
            {
                // The defaults are in hours:minutes form, unlike the digit-only hour boxes above,
                // and they are written without going through lib.SetNumStr.
                TBsyotei1d.Text = "08:00";
            }

            if (TBsyotei1w.Text == "")
            {
                // Only an exactly empty Text gets a default. A box holding only spaces keeps its
                // text and is not filled.
                TBsyotei1w.Text = "40:00";
            }

            if (TBkyoutei1d.Text == "")
            {
                // Each of the four boxes is tested on its own, so whether one default is filled
                // never depends on the other boxes being blank.
                TBkyoutei1d.Text = "06:00";
            }

            if (TBkyoutei1m.Text == "")
            {
                TBkyoutei1m.Text = "75:00";
            }
        }
    }
}
