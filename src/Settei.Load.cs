/*
 * Reads one Soshiki row from the database, chosen by its sono number, and copies its columns into
 * the Settei window's text boxes, check boxes, labels and one combo box. GetSoshiki parses the
 * number, opens a new Context into the shared ent field, and stores the query result in the shared
 * soshikis field. It then walks that list and writes every control in a fixed order. Null columns
 * become empty text or an unchecked box, so when a row is found no control keeps a value from an
 * earlier fill. After the controls are written it calls SetNentotal, and only then disposes the
 * context.
 */
using Adoms;
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;
using System;
using System.IO.Compression;
using System.Linq;

using System.Security.Principal;
using ADOMS;
using System.Windows;
using System.Windows.Controls;
using Button = System.Windows.Controls.Button;
using TextBox = System.Windows.Controls.TextBox;
using System.Windows.Automation;

namespace ADOMS
{
    /// <summary>
    /// Settei.xaml の相互作用ロジック
    /// </summary>
    public partial class Settei:Window
    {
        /// <summary>
        /// strSono must be the decimal text of a sono value. The method returns nothing and works
        /// only through the window's controls and the ent and soshikis fields. It writes WPF
        /// control properties directly, so it has to run on the window's UI thread; WPF throws
        /// InvalidOperationException when controls are touched from another thread.
        /// </summary>
        private void GetSoshiki(string strSono)
        {
            // Parsing happens before anything is opened or changed, so bad input leaves the window
            // as it was. int.Parse throws FormatException for text such as "" or "12a",
            // ArgumentNullException for null and OverflowException beyond the Int32 range.
            // Surrounding white space is allowed, so both "7" and " 7 " give 7.
            int intSono = int.Parse(strSono);
            // A fresh context is created on every call and stored in the shared ent field,
            // replacing any earlier instance. It lives until the Dispose call at the end of this
            // method.
            ent = new Context();

            // EF Core translates Equals on the int column into an equality test in SQL. Take(1)
            // limits the result to at most one row, and ToList runs the query at once, so the
            // entity is in memory before the loop reads it and before the context is disposed.
            // With no OrderBy, if several rows share one sono, the database decides which one
            // comes back. If none match, soshikis is an empty list.
            soshikis =
             (from t in ent.Soshiki
             where t.sono.Equals(intSono)
             select t).Take(1).ToList();

            // Counts the rows handled by the loop. Because the list holds at most one row, it ends
            // at 0 or 1.
            int s = 0;
            // The body runs at most once. When no row matched it is skipped entirely, and every
            // control keeps whatever it showed before this call.
            foreach (Soshiki sos in soshikis)
            {
                // Each nullable column follows the same rule: null clears the box to an empty
                // string, and any other value is shown in its ToString form. Clearing on null,
                // rather than skipping the box, stops a value from an earlier fill of these
                // controls from staying beside data from this row.
                if(sos.kid == null)
                {
                    TBkid.Text = "";
                }
                else
                {
                    // ToString is called only after the null test, so a missing value never
                    // reaches it. The box gets the value's default string form with no format
                    // string applied here.
                    TBkid.Text = sos.kid.ToString();
                }
                // kid and knm, then jid and jnm, are filled independently. A null in one of a pair
                // clears only its own box and does not affect the other.
                if (sos.knm == null)
                {
                    TBknm.Text = "";
                }
                else
                {
                    TBknm.Text = sos.knm.ToString();
                }
                if (sos.jid == null)
                {
                    TBjid.Text = "";
                }
                else
                {
                    TBjid.Text = sos.jid.ToString();
                }
                if (sos.jnm == null)
                {
                    TBjnm.Text = "";
                }
                else
                {
                    TBjnm.Text = sos.jnm.ToString();
                }
                // kisanbi gets the same null-to-empty treatment. Whatever its type, the box
                // receives that type's default ToString output, so the shown format comes from the
                // type and not from this method.
                if (sos.kisanbi == null)
                {
                    TBkisanbi.Text = "";
                }
                else
                {
                    TBkisanbi.Text = sos.kisanbi.ToString();
                }
                // hrtm01 to hrtm12 fill TBhrtm01 to TBhrtm12 one to one, twelve boxes in all. The
                // field and box suffixes must stay matched if either side is renumbered.
                if (sos.hrtm01 == null)
                {
                    TBhrtm01.Text = "";
                }
                else
                {
                    // A value of 160 held as an integer shows "160" in TBhrtm01. A null hrtm01
                    // shows an empty box, not "0", so an empty box and a zero can be told apart.
                    TBhrtm01.Text = sos.hrtm01.ToString();
                }
                if (sos.hrtm02 == null)
                {
                    TBhrtm02.Text = "";
                }
                else
                {
                    TBhrtm02.Text = sos.hrtm02.ToString();
                }
                if (sos.hrtm03 == null)
                {
                    TBhrtm03.Text = "";
                }
                else
                {
                    TBhrtm03.Text = sos.hrtm03.ToString();
                }
                if (sos.hrtm04 == null)
                {
                    TBhrtm04.Text = "";
                }
                else
                {
                    TBhrtm04.Text = sos.hrtm04.ToString();
                }
                if (sos.hrtm05 == null)
                {
                    TBhrtm05.Text = "";
                }
                else
                {
                    TBhrtm05.Text = sos.hrtm05.ToString();
                }
                if (sos.hrtm06 == null)
                {
                    TBhrtm06.Text = "";
                }
                else
                {
                    TBhrtm06.Text = sos.hrtm06.ToString();
                }
                if (sos.hrtm07 == null)
                {
                    TBhrtm07.Text = "";
                }
                else
                {
                    TBhrtm07.Text = sos.hrtm07.ToString();
                }
                if (sos.hrtm08 == null)
                {
                    TBhrtm08.Text = "";
                }
                else
                {
                    TBhrtm08.Text = sos.hrtm08.ToString();
                }
                if (sos.hrtm09 == null)
                {
                    TBhrtm09.Text = "";
                }
                else
                {
                    TBhrtm09.Text = sos.hrtm09.ToString();
                }
                if (sos.hrtm10 == null)
                {
                    TBhrtm10.Text = "";
                }
                else
                {
                    TBhrtm10.Text = sos.hrtm10.ToString();
                }
                if (sos.hrtm11 == null)
                {
                    TBhrtm11.Text = "";
                }
                else
                {
                    TBhrtm11.Text = sos.hrtm11.ToString();
                }
                // This is the last of the twelve hrtm boxes. This series has no thirteenth entry,
                // unlike the whrtm, wh284ov, hhrtm and hh284ov series further down.
                if (sos.hrtm12 == null)
                {
                    TBhrtm12.Text = "";
                }
                else
                {
                    TBhrtm12.Text = sos.hrtm12.ToString();
                }
                // Flag columns map to check boxes. Null and 0 both uncheck, and any other number
                // checks. IsChecked is always set to true or false and never to null, so a
                // three-state box does not show its indeterminate state after this load.
                if (sos.ksencyo == null)
                {
                    CHksencyo.IsChecked = false;
                }
                else
                {
                    // This inner test runs only when a value exists, so the comparison with 0
                    // never meets a null.
                    if (sos.ksencyo == 0)
                    {
                        CHksencyo.IsChecked = false;
                    }
                    else
                    {
                        // ksencyo = 1, or any other value that is neither null nor 0, checks
                        // CHksencyo. ksencyo = 0 or null leaves it unchecked.
                        CHksencyo.IsChecked = true;
                    }
                }
                // kyoutei36 drives CHkyoutei36 with the same rule as ksencyo: null or 0 means
                // unchecked, anything else means checked.
                if (sos.kyoutei36 == null)
                {
                    CHkyoutei36.IsChecked = false;
                }
                else
                {
                    if (sos.kyoutei36 == 0)
                    {
                        CHkyoutei36.IsChecked = false;
                    }
                    else
                    {
                        CHkyoutei36.IsChecked = true;
                    }
                }
                // h284ov01 to h284ov12 fill TBh284ov01 to TBh284ov12, twelve boxes, with the same
                // null-to-empty rule as the hrtm series.
                if (sos.h284ov01 == null)
                {
                    TBh284ov01.Text = "";
                }
                else
                {
                    TBh284ov01.Text = sos.h284ov01.ToString();
                }
                if (sos.h284ov02 == null)
                {
                    TBh284ov02.Text = "";
                }
                else
                {
                    TBh284ov02.Text = sos.h284ov02.ToString();
                }
                if (sos.h284ov03 == null)
                {
                    TBh284ov03.Text = "";
                }
                else
                {
                    TBh284ov03.Text = sos.h284ov03.ToString();
                }
                if (sos.h284ov04 == null)
                {
                    TBh284ov04.Text = "";
                }
                else
                {
                    TBh284ov04.Text = sos.h284ov04.ToString();
                }
                if (sos.h284ov05 == null)
                {
                    TBh284ov05.Text = "";
                }
                else
                {
                    TBh284ov05.Text = sos.h284ov05.ToString();
                }
                if (sos.h284ov06 == null)
                {
                    TBh284ov06.Text = "";
                }
                else
                {
                    TBh284ov06.Text = sos.h284ov06.ToString();
                }
                if (sos.h284ov07 == null)
                {
                    TBh284ov07.Text = "";
                }
                else
                {
                    TBh284ov07.Text = sos.h284ov07.ToString();
                }
                if (sos.h284ov08 == null)
                {
                    TBh284ov08.Text = "";
                }
                else
                {
                    TBh284ov08.Text = sos.h284ov08.ToString();
                }
                if (sos.h284ov09 == null)
                {
                    TBh284ov09.Text = "";
                }
                else
                {
                    TBh284ov09.Text = sos.h284ov09.ToString();
                }
                if (sos.h284ov10 == null)
                {
                    TBh284ov10.Text = "";
                }
                else
                {
                    TBh284ov10.Text = sos.h284ov10.ToString();
                }
                if (sos.h284ov11 == null)
                {
                    TBh284ov11.Text = "";
                }
                else
                {
                    TBh284ov11.Text = sos.h284ov11.ToString();
                }
                if (sos.h284ov12 == null)
                {
                    TBh284ov12.Text = "";
                }
                else
                {
                    TBh284ov12.Text = sos.h284ov12.ToString();
                }
                // The next four columns are single values rather than a series. syotei1d,
                // syotei1w, kyoutei1d and kyoutei1m each fill the box whose name carries the same
                // suffix after TB.
                if (sos.syotei1d == null)
                {
                    TBsyotei1d.Text = "";
                }
                else
                {
                    TBsyotei1d.Text = sos.syotei1d.ToString();
                }
                if (sos.syotei1w == null)
                {
                    TBsyotei1w.Text = "";
                }
                else
                {
                    TBsyotei1w.Text = sos.syotei1w.ToString();
                }
                if (sos.kyoutei1d == null)
                {
                    TBkyoutei1d.Text = "";
                }
                else
                {
                    TBkyoutei1d.Text = sos.kyoutei1d.ToString();
                }
                if (sos.kyoutei1m == null)
                {
                    TBkyoutei1m.Text = "";
                }
                else
                {
                    TBkyoutei1m.Text = sos.kyoutei1m.ToString();
                }
                // The names differ here: the hrtmgokei column goes to TBhrtm, not to a box named
                // after the column. A rename on either side has to keep this pairing by hand,
                // because the names alone will not show it.
                if (sos.hrtmgokei == null)
                {
                    TBhrtm.Text = "";
                }
                else
                {
                    TBhrtm.Text = sos.hrtmgokei.ToString();
                }
                // maxtsukioversuu follows the usual rule: an empty box for null, otherwise its
                // string form.
                if (sos.maxtsukioversuu == null)
                {
                    TBmaxtsukioversuu.Text = "";
                }
                else
                {
                    TBmaxtsukioversuu.Text = sos.maxtsukioversuu.ToString();
                }
                #region //表示データ
                // The first twelve entries in this region go to Label controls through Content,
                // not Text. The value is assigned as it is, without ToString. null is replaced by
                // an empty string so the label shows nothing instead of a leftover value.
                if (sos.hrhd01 == null)
                {
                    LA01.Content = "";
                }
                else
                {
                    // Assigning the column object directly lets WPF present it. A string is shown
                    // as its text, and another non-visual object is shown through its ToString
                    // result by the default content template.
                    LA01.Content = sos.hrhd01;
                }
                if (sos.hrhd02 == null)
                {
                    LA02.Content = "";
                }
                else
                {
                    LA02.Content = sos.hrhd02;
                }
                if (sos.hrhd03 == null)
                {
                    LA03.Content = "";
                }
                else
                {
                    LA03.Content = sos.hrhd03;
                }
                if (sos.hrhd04 == null)
                {
                    LA04.Content = "";
                }
                else
                {
                    LA04.Content = sos.hrhd04;
                }
                if (sos.hrhd05 == null)
                {
                    LA05.Content = "";
                }
                else
                {
                    LA05.Content = sos.hrhd05;
                }
                if (sos.hrhd06 == null)
                {
                    LA06.Content = "";
                }
                else
                {
                    LA06.Content = sos.hrhd06;
                }
                if (sos.hrhd07 == null)
                {
                    LA07.Content = "";
                }
                else
                {
                    LA07.Content = sos.hrhd07;
                }
                if (sos.hrhd08 == null)
                {
                    LA08.Content = "";
                }
                else
                {
                    LA08.Content = sos.hrhd08;
                }
                if (sos.hrhd09 == null)
                {
                    LA09.Content = "";
                }
                else
                {
                    LA09.Content = sos.hrhd09;
                }
                if (sos.hrhd10 == null)
                {
                    LA10.Content = "";
                }
                else
                {
                    LA10.Content = sos.hrhd10;
                }
                if (sos.hrhd11 == null)
                {
                    LA11.Content = "";
                }
                else
                {
                    LA11.Content = sos.hrhd11;
                }
                if (sos.hrhd12 == null)
                {
                    LA12.Content = "";
                }
                else
                {
                    // hrhd12 is the last label. LA01 to LA12 are twelve labels, one for each hrhd
                    // column with the same number.
                    LA12.Content = sos.hrhd12;
                }
                // whrtm01 to whrtm13 make a thirteen-entry series, one more than the hrtm series
                // above, filling TBwhrtm01 to TBwhrtm13.
                if (sos.whrtm01 == null)
                {
                    TBwhrtm01.Text = "";
                }
                else
                {
                    TBwhrtm01.Text = sos.whrtm01.ToString();
                }
                if (sos.whrtm02 == null)
                {
                    TBwhrtm02.Text = "";
                }
                else
                {
                    TBwhrtm02.Text = sos.whrtm02.ToString();
                }
                if (sos.whrtm03 == null)
                {
                    TBwhrtm03.Text = "";
                }
                else
                {
                    TBwhrtm03.Text = sos.whrtm03.ToString();
                }
                if (sos.whrtm04 == null)
                {
                    TBwhrtm04.Text = "";
                }
                else
                {
                    TBwhrtm04.Text = sos.whrtm04.ToString();
                }
                if (sos.whrtm05 == null)
                {
                    TBwhrtm05.Text = "";
                }
                else
                {
                    TBwhrtm05.Text = sos.whrtm05.ToString();
                }
                if (sos.whrtm06 == null)
                {
                    TBwhrtm06.Text = "";
                }
                else
                {
                    TBwhrtm06.Text = sos.whrtm06.ToString();
                }
                if (sos.whrtm07 == null)
                {
                    TBwhrtm07.Text = "";
                }
                else
                {
                    TBwhrtm07.Text = sos.whrtm07.ToString();
                }
                if (sos.whrtm08 == null)
                {
                    TBwhrtm08.Text = "";
                }
                else
                {
                    TBwhrtm08.Text = sos.whrtm08.ToString();
                }
                if (sos.whrtm09 == null)
                {
                    TBwhrtm09.Text = "";
                }
                else
                {
                    TBwhrtm09.Text = sos.whrtm09.ToString();
                }
                if (sos.whrtm10 == null)
                {
                    TBwhrtm10.Text = "";
                }
                else
                {
                    TBwhrtm10.Text = sos.whrtm10.ToString();
                }
                if (sos.whrtm11 == null)
                {
                    TBwhrtm11.Text = "";
                }
                else
                {
                    TBwhrtm11.Text = sos.whrtm11.ToString();
                }
                if (sos.whrtm12 == null)
                {
                    TBwhrtm12.Text = "";
                }
                else
                {
                    TBwhrtm12.Text = sos.whrtm12.ToString();
                }
                // The thirteenth whrtm entry has no counterpart among the twelve hrtm boxes, so
                // loops or copies shared between the two series would need to handle the extra
                // box.
                if (sos.whrtm13 == null)
                {
                    TBwhrtm13.Text = "";
                }
                else
                {
                    TBwhrtm13.Text = sos.whrtm13.ToString();
                }

                // wh284ov01 to wh284ov13 form another thirteen-entry series, filling TBwh284ov01
                // to TBwh284ov13 with the same null-to-empty rule.
                if (sos.wh284ov01 == null)
                {
                    TBwh284ov01.Text = "";
                }
                else
                {
                    TBwh284ov01.Text = sos.wh284ov01.ToString();
                }
                if (sos.wh284ov02 == null)
                {
                    TBwh284ov02.Text = "";
                }
                else
                {
                    TBwh284ov02.Text = sos.wh284ov02.ToString();
                }
                if (sos.wh284ov03 == null)
                {
                    TBwh284ov03.Text = "";
                }
                else
                {
                    TBwh284ov03.Text = sos.wh284ov03.ToString();
                }
                if (sos.wh284ov04 == null)
                {
                    TBwh284ov04.Text = "";
                }
                else
                {
                    TBwh284ov04.Text = sos.wh284ov04.ToString();
                }
                if (sos.wh284ov05 == null)
                {
                    TBwh284ov05.Text = "";
                }
                else
                {
                    TBwh284ov05.Text = sos.wh284ov05.ToString();
                }
                if (sos.wh284ov06 == null)
                {
                    TBwh284ov06.Text = "";
                }
                else
                {
                    TBwh284ov06.Text = sos.wh284ov06.ToString();
                }
                if (sos.wh284ov07 == null)
                {
                    TBwh284ov07.Text = "";
                }
                else
                {
                    TBwh284ov07.Text = sos.wh284ov07.ToString();
                }
                if (sos.wh284ov08 == null)
                {
                    TBwh284ov08.Text = "";
                }
                else
                {
                    TBwh284ov08.Text = sos.wh284ov08.ToString();
                }
                if (sos.wh284ov09 == null)
                {
                    TBwh284ov09.Text = "";
                }
                else
                {
                    TBwh284ov09.Text = sos.wh284ov09.ToString();
                }
                if (sos.wh284ov10 == null)
                {
                    TBwh284ov10.Text = "";
                }
                else
                {
                    TBwh284ov10.Text = sos.wh284ov10.ToString();
                }
                if (sos.wh284ov11 == null)
                {
                    TBwh284ov11.Text = "";
                }
                else
                {
                    TBwh284ov11.Text = sos.wh284ov11.ToString();
                }
                if (sos.wh284ov12 == null)
                {
                    TBwh284ov12.Text = "";
                }
                else
                {
                    TBwh284ov12.Text = sos.wh284ov12.ToString();
                }
                // This is the last wh284ov entry. A null here clears TBwh284ov13 just as the
                // earlier entries clear theirs.
                if (sos.wh284ov13 == null)
                {
                    TBwh284ov13.Text = "";
                }
                else
                {
                    TBwh284ov13.Text = sos.wh284ov13.ToString();
                }

                // hhrtm01 to hhrtm13 fill the thirteen TBhhrtm boxes in the same order as their
                // numbers.
                if (sos.hhrtm01 == null)
                {
                    TBhhrtm01.Text = "";
                }
                else
                {
                    TBhhrtm01.Text = sos.hhrtm01.ToString();
                }
                if (sos.hhrtm02 == null)
                {
                    TBhhrtm02.Text = "";
                }
                else
                {
                    TBhhrtm02.Text = sos.hhrtm02.ToString();
                }
                if (sos.hhrtm03 == null)
                {
                    TBhhrtm03.Text = "";
                }
                else
                {
                    TBhhrtm03.Text = sos.hhrtm03.ToString();
                }
                if (sos.hhrtm04 == null)
                {
                    TBhhrtm04.Text = "";
                }
                else
                {
                    TBhhrtm04.Text = sos.hhrtm04.ToString();
                }
                if (sos.hhrtm05 == null)
                {
                    TBhhrtm05.Text = "";
                }
                else
                {
                    TBhhrtm05.Text = sos.hhrtm05.ToString();
                }
                if (sos.hhrtm06 == null)
                {
                    TBhhrtm06.Text = "";
                }
                else
                {
                    TBhhrtm06.Text = sos.hhrtm06.ToString();
                }
                if (sos.hhrtm07 == null)
                {
                    TBhhrtm07.Text = "";
                }
                else
                {
                    TBhhrtm07.Text = sos.hhrtm07.ToString();
                }
                if (sos.hhrtm08 == null)
                {
                    TBhhrtm08.Text = "";
                }
                else
                {
                    TBhhrtm08.Text = sos.hhrtm08.ToString();
                }
                if (sos.hhrtm09 == null)
                {
                    TBhhrtm09.Text = "";
                }
                else
                {
                    TBhhrtm09.Text = sos.hhrtm09.ToString();
                }
                if (sos.hhrtm10 == null)
                {
                    TBhhrtm10.Text = "";
                }
                else
                {
                    TBhhrtm10.Text = sos.hhrtm10.ToString();
                }
                if (sos.hhrtm11 == null)
                {
                    TBhhrtm11.Text = "";
                }
                else
                {
                    TBhhrtm11.Text = sos.hhrtm11.ToString();
                }
                if (sos.hhrtm12 == null)
                {
                    TBhhrtm12.Text = "";
                }
                else
                {
                    TBhhrtm12.Text = sos.hhrtm12.ToString();
                }
                if (sos.hhrtm13 == null)
                {
                    TBhhrtm13.Text = "";
                }
                else
                {
                    TBhhrtm13.Text = sos.hhrtm13.ToString();
                }
                // hh284ov01 to hh284ov13 are the last thirteen-entry series in the region, filling
                // TBhh284ov01 to TBhh284ov13.
                if (sos.hh284ov01 == null)
                {
                    TBhh284ov01.Text = "";
                }
                else
                {
                    TBhh284ov01.Text = sos.hh284ov01.ToString();
                }
                if (sos.hh284ov02 == null)
                {
                    TBhh284ov02.Text = "";
                }
                else
                {
                    TBhh284ov02.Text = sos.hh284ov02.ToString();
                }
                if (sos.hh284ov03 == null)
                {
                    TBhh284ov03.Text = "";
                }
                else
                {
                    TBhh284ov03.Text = sos.hh284ov03.ToString();
                }
                if (sos.hh284ov04 == null)
                {
                    TBhh284ov04.Text = "";
                }
                else
                {
                    TBhh284ov04.Text = sos.hh284ov04.ToString();
                }
                if (sos.hh284ov05 == null)
                {
                    TBhh284ov05.Text = "";
                }
                else
                {
                    TBhh284ov05.Text = sos.hh284ov05.ToString();
                }
                if (sos.hh284ov06 == null)
                {
                    TBhh284ov06.Text = "";
                }
                else
                {
                    TBhh284ov06.Text = sos.hh284ov06.ToString();
                }
                if (sos.hh284ov07 == null)
                {
                    TBhh284ov07.Text = "";
                }
                else
                {
                    TBhh284ov07.Text = sos.hh284ov07.ToString();
                }
                if (sos.hh284ov08 == null)
                {
                    TBhh284ov08.Text = "";
                }
                else
                {
                    TBhh284ov08.Text = sos.hh284ov08.ToString();
                }
                if (sos.hh284ov09 == null)
                {
                    TBhh284ov09.Text = "";
                }
                else
                {
                    TBhh284ov09.Text = sos.hh284ov09.ToString();
                }
                if (sos.hh284ov10 == null)
                {
                    TBhh284ov10.Text = "";
                }
                else
                {
                    TBhh284ov10.Text = sos.hh284ov10.ToString();
                }
                if (sos.hh284ov11 == null)
                {
                    TBhh284ov11.Text = "";
                }
                else
                {
                    TBhh284ov11.Text = sos.hh284ov11.ToString();
                }
                if (sos.hh284ov12 == null)
                {
                    TBhh284ov12.Text = "";
                }
                else
                {
                    TBhh284ov12.Text = sos.hh284ov12.ToString();
                }
                if (sos.hh284ov13 == null)
                {
                    TBhh284ov13.Text = "";
                }
                else
                {
                    TBhh284ov13.Text = sos.hh284ov13.ToString();
                }
                #endregion
                // smachisuu comes after the region but uses the same rule: an empty box for null,
                // otherwise its string form.
                if (sos.smachisuu == null)
                {
                    TBsmachisuu.Text = "";
                }
                else
                {
                    TBsmachisuu.Text = sos.smachisuu.ToString();
                }
                // busknr goes to the combo box through Text, not SelectedItem or SelectedIndex.
                // Any match with the combo's entries therefore rests on the value's string form; a
                // stored 1 sets Text to "1".
                if (sos.busknr == null)
                {
                    CBknrihoho.Text = "";
                }
                else
                {
                    CBknrihoho.Text = sos.busknr.ToString();
                }
                // encyo4w drives CHhksencyo with the same null-or-zero-means-unchecked rule as the
                // other two check boxes. The box name does not repeat the column name, so a search
                // for one will not find the other.
                if (sos.encyo4w == null)
                {
                    CHhksencyo.IsChecked = false;
                }
                else
                {
                    if (sos.encyo4w == 0)
                    {
                        CHhksencyo.IsChecked = false;
                    }
                    else
                    {
                        CHhksencyo.IsChecked = true;
                    }
                }
                // This runs once for each processed row, after all of that row's controls have
                // been written.
                s = s + 1;
            }
            //週・運転時間の欄とチェックを読み込んだ後で合計を計算し直す
            SetNentotal();
            // The context is disposed only after SetNentotal returns, so ent still refers to a
            // live context during that call. SetNentotal runs even when no row matched, and then
            // works over whatever the controls already held. After this line ent holds a disposed
            // instance until the next call to this method replaces it.
            ent.Dispose();
        }
    }
}
