/*
 * Builds a per-driver Excel report of violation and effort-obligation items over a window of up to
 * 31 days, using ClosedXML, and saves it as an .xlsx file in the folder typed into TBoutdir. Both
 * methods first require four text boxes to be filled, then map 31 day slots to dates and to
 * columns G–AK. They write title and info rows 1–5 and a two-row day header at rows 8–9, then one
 * detail row per config number from row 10. Each detail row takes its labels from lib.LookupConfig
 * and its day cells from dtberror records matched by configno and 発生日.
 */
using System;
using System.Data;
using System.IO;
using System.Security.AccessControl;
using System.Windows;
using System.Windows.Controls;

using System.Data.SqlTypes;
using ClosedXML.Excel;
using System.Runtime.Intrinsics.Arm;
using Microsoft.Win32;
using System.Windows.Media.Media3D;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.JavaScript;
using System.Reflection.PortableExecutable;
using DocumentFormat.OpenXml.Bibliography;

namespace ADOMS
{
    /// <summary>
    /// Hantei.xaml の相互作用ロジック
    /// </summary>
    public partial class Hantei : Window
    {

        /// <summary>
        /// Writes sixteen fixed config numbers, each as a fully spelled-out block, on rows 10 to 25
        /// in this order: 202, 203, 205, 206, 210, 211, 212, 215, 216, 217, 223, 225, 226, 227,
        /// 228, 229. Day cells of most rows end with the symbol of that day's last matching record.
        /// The rows for 223 and 225 end with the number of that day's records instead. dtberror and
        /// lib are read without null checks; if either is null, the exception reaches the catch at
        /// the end and shows as the error dialog.
        /// </summary>
        private void PrintErrorMG_tk()
        {

            // The four checks run in this order and stop at the first empty box, so one click
            // shows at most one warning. Only the exact empty string is caught here. A date box
            // holding only spaces passes this check and then fails in DateTime.Parse below.
            if (TBUnm.Text == "")
            {
                MessageBox.Show("運転者を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                // Returning here happens before any parsing or workbook work, so an empty required
                // box leaves no partial file behind.
                return;
            }
            if (TBSosikinm.Text == "")
            {
                MessageBox.Show("会社名を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (TBmst.Text == "")
            {
                MessageBox.Show("開始日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (TBmed.Text == "")
            {
                MessageBox.Show("終了日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Three parallel arrays indexed by day slot 1 to 31; index 0 keeps its default and is
            // never read. DTary keeps the real date of each slot, DTary31 the two-digit day text
            // shown in row 8, and DTary3 the short weekday name shown in row 9.
            DateTime[] DTary = new DateTime[32];
            string[] DTary31 = new string[32];
            string[] DTary3 = new string[32];
            // Maps slot i to its column letter. Slot 1 is G, slot 20 is Z, slot 21 is AA and slot
            // 31 is AK. The empty entry at index 0 only keeps the array index equal to the slot
            // number.
            string[] ColAry = new[] { "" , "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "AA", "AB", "AC", "AD", "AE", "AF", "AG", "AH", "AI", "AJ", "AK" };


            DateTime msDT = DateTime.Parse(TBmst.Text);

            // Both dates are parsed here, before the try block opens, so a text DateTime.Parse
            // cannot read raises a FormatException that the catch at the end of the method does
            // not handle. Parsing follows the current culture's date format.
            DateTime stDT = DateTime.Parse(TBmst.Text);
            DateTime edDT = DateTime.Parse(TBmed.Text);
            // Fills the 31 slots from the start date, one day per slot, whatever the range length.
            // A range longer than 31 days shows only its first 31 days. A shorter one leaves the
            // trailing headers blank: a 28-day range starting on the 1st fills slots 1–28 with
            // 01–28 and leaves AI, AJ and AK empty in rows 8 and 9.
            for (int i = 1; i <= 31; i++)
            {
                // The comparison uses the full parsed DateTime, so any time of day in the start
                // text carries into every slot. If the end date is earlier than the start date,
                // this test fails from the first slot and every header text is blank.
                if (stDT <= edDT)
                {
                    DTary[i] = stDT;
                    // The "dd" format gives a two-digit day such as 01 or 31. The "ddd" format
                    // gives the current culture's abbreviated weekday name.
                    DTary31[i] = stDT.ToString("dd");
                    DTary3[i] = stDT.ToString("ddd");

                }
                else
                {
                    // Slots past the end date still keep their date in DTary, and the record
                    // lookups further down still run with that date for every slot; only the two
                    // header texts are emptied here.
                    DTary[i] = stDT;
                    DTary31[i] = "";
                    DTary3[i] = "";
                }
                // AddDays crosses month and year ends by itself. A range starting on the 20th
                // therefore continues into the next month's 01, 02 and so on in the later slots.
                stDT = stDT.AddDays(1);
            }

            // Everything from here to the end of the method is inside this try: sheet layout,
            // label lookups, record filtering and both saves. Any exception in that span ends in a
            // single error dialog with the exception message.
            try
            {

                // The workbook exists only in memory until the SaveAs calls near the end, so an
                // exception before them writes no file.
                var workbook = new XLWorkbook();
                var ws1 = workbook.Worksheets.Add("違反・努力義務明細表");
                // cRow is the top row of the block being written and erow the bottom row of its
                // merge. With erow equal to cRow a merge covers one row; with erow = cRow + 1 it
                // covers two.
                int cRow = 0, erow = 0;
                cRow++;


                // Print setup: A4 paper in landscape with 0.5 left and right margins, for the wide
                // layout of six label columns plus 31 day columns.
                ws1.PageSetup.PaperSize = XLPaperSize.A4Paper;
                ws1.PageSetup.PageOrientation = XLPageOrientation.Landscape;
                ws1.PageSetup.Margins.Left = 0.5;
                ws1.PageSetup.Margins.Right = 0.5;

                // The same title prints centred at the top of every page. The left header uses
                // Excel's &P/&N codes, page number over page count, and the right header &D &T,
                // the print date and time.
                ws1.PageSetup.Header.Center.AddText("違反・努力義務明細表", XLHFOccurrence.AllPages);
                ws1.PageSetup.Header.Left.AddText("&P/&N", XLHFOccurrence.AllPages);
                ws1.PageSetup.Header.Right.AddText("&D &T", XLHFOccurrence.AllPages);


                // Sets the worksheet's default font name. The per-cell styling below changes only
                // size, weight, alignment, fill and border, so all written cells keep this font
                // name.
                ws1.Style.Font.FontName = "Meiryo UI";

                // Gridlines are hidden, so only the thin borders set on each block outline the
                // table on screen and in print.
                ws1.ShowGridLines = false;
                // Widths for the label columns: A under No., B and C under 項目, D under the longer
                // 違反内容 text, and E and F under the 違反 and 努力義務 columns.
                ws1.Column("A").Width = 5.2;
                ws1.Column("B").Width = 25.2;
                ws1.Column("C").Width = 10.2;
                ws1.Column("D").Width = 52.2;
                ws1.Column("E").Width = 14.2;
                ws1.Column("F").Width = 14.2;
                // G through AK are the 31 narrow day columns, one per slot, in the same order as
                // ColAry.
                ws1.Column("G").Width = 5.2;
                ws1.Column("H").Width = 5.2;
                ws1.Column("I").Width = 5.2;
                ws1.Column("J").Width = 5.2;
                ws1.Column("K").Width = 5.2;
                ws1.Column("L").Width = 5.2;
                ws1.Column("M").Width = 5.2;
                ws1.Column("N").Width = 5.2;
                ws1.Column("O").Width = 5.2;
                ws1.Column("P").Width = 5.2;
                ws1.Column("Q").Width = 5.2;
                ws1.Column("R").Width = 5.2;
                ws1.Column("S").Width = 5.2;
                ws1.Column("T").Width = 5.2;
                ws1.Column("U").Width = 5.2;
                ws1.Column("V").Width = 5.2;
                ws1.Column("W").Width = 5.2;
                ws1.Column("X").Width = 5.2;
                ws1.Column("Y").Width = 5.2;
                ws1.Column("Z").Width = 5.2;
                ws1.Column("AA").Width = 5.2;
                ws1.Column("AB").Width = 5.2;
                ws1.Column("AC").Width = 5.2;
                ws1.Column("AD").Width = 5.2;
                ws1.Column("AE").Width = 5.2;
                ws1.Column("AF").Width = 5.2;
                ws1.Column("AG").Width = 5.2;
                ws1.Column("AH").Width = 5.2;
                ws1.Column("AI").Width = 5.2;
                ws1.Column("AJ").Width = 5.2;
                ws1.Column("AK").Width = 5.2;

                // AL and AM get the same narrow width, though no slot maps to them and nothing
                // below writes to them.
                ws1.Column("AL").Width = 5.2;
                ws1.Column("AM").Width = 5.2;


                // AN to AZ, thirteen columns, are set wide; nothing in this method writes to them.
                ws1.Column("AN").Width = 14.2;
                ws1.Column("AO").Width = 14.2;
                ws1.Column("AP").Width = 14.2;
                ws1.Column("AQ").Width = 14.2;
                ws1.Column("AR").Width = 14.2;
                ws1.Column("AS").Width = 14.2;
                ws1.Column("AT").Width = 14.2;
                ws1.Column("AU").Width = 14.2;
                ws1.Column("AV").Width = 14.2;
                ws1.Column("AW").Width = 14.2;
                ws1.Column("AX").Width = 14.2;
                ws1.Column("AY").Width = 14.2;
                ws1.Column("AZ").Width = 14.2;

               
                // Row 1 holds the title in B, the year and month of the start date in G and the
                // creation time in AH.
                cRow = 1;

                ws1.Cell("B" + cRow.ToString()).Value = "違反・努力義務個人明細表";
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(16);

                // Takes characters 0–3 as the year and 5–6 as the month, so it expects start text
                // laid out like yyyy/MM/dd. Text shorter than seven characters throws
                // ArgumentOutOfRangeException, which the catch reports. Text with another layout
                // puts whatever characters sit at those positions into the title.
                ws1.Cell("G" + cRow.ToString()).Value = TBmst.Text.Substring(0, 4) + " 年 " + TBmst.Text.Substring(5, 2) + "月";
                ws1.Cell("G" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(16);


                // AH1 gets the local time at which the report is built, as yyyy/MM/dd HH:mm,
                // right-aligned within AH. AH8 further down is a separate cell, so the two do not
                // meet.
                var cell1 = ws1.Cell("AH" + cRow.ToString());
                var dtNow = DateTime.Now;
                cell1.Value = dtNow.ToString("yyyy/MM/dd HH:mm");
                ws1.Cell("AH" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(11);
                ws1.Cell("AH" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;




                // Row 2 stays empty; the info block starts at row 3.
                cRow++;
                cRow++;

                // Row 3 starts the info block. The label sits in B:C merged with a light
                // WhiteSmoke fill, and the value sits in D with its own border. Rows 4 and 5
                // repeat this shape for the driver and the start-count date.
                ws1.Cell("B" + cRow.ToString()).Value = "事業場";
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                // The value was written to B, the top-left cell of the merged B:C area, which is
                // the cell Excel displays for a merge.
                ws1.Range(("B" + cRow.ToString() + ":" + "C" + cRow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "C" + cRow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "C" + cRow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Company name from TBSosikinm, one of the four values checked at the top, so it
                // is never empty here.
                ws1.Cell("D" + cRow.ToString()).Value = TBSosikinm.Text;
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                // A one-cell range, so the merge covers only D itself; the range is what carries
                // the thin outside border around the value.
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + cRow.ToString())).Merge();

                ws1.Range(("D" + cRow.ToString() + ":" + "D" + cRow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;


                // Row 4: the driver label and the TBUnm value, in the same shape as row 3.
                cRow++;
                ws1.Cell("B" + cRow.ToString()).Value = "氏名";
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Range(("B" + cRow.ToString() + ":" + "C" + cRow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "C" + cRow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "C" + cRow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The same TBUnm text is also used in the output file name at the end.
                ws1.Cell("D" + cRow.ToString()).Value = TBUnm.Text;
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + cRow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + cRow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Row 5: the 起算日 label and the TBkisanbi value.
                cRow++;
                ws1.Cell("B" + cRow.ToString()).Value = "起算日";
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Range(("B" + cRow.ToString() + ":" + "C" + cRow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "C" + cRow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "C" + cRow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // TBkisanbi is the only info value that is not checked at the top, so an empty box
                // leaves D5 blank without a warning.
                ws1.Cell("D" + cRow.ToString()).Value = TBkisanbi.Text;
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + cRow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + cRow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;




                // Rows 6 and 7 stay empty; the table header starts at row 8.
                cRow++;
                cRow++;
                cRow++;

                // erow is 9 here, so each A–F header block below spans rows 8 and 9, matching the
                // two header rows used by the day columns.
                erow = cRow + 1;

                // Header labels are written in row 8 only. After the merge down to row 9 each one
                // shows vertically centred across both rows.
                ws1.Cell("A" + cRow.ToString()).Value = "No.";
                ws1.Cell("A" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Merge();
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("B" + cRow.ToString()).Value = "項目";
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center ;
                // 項目 spans B8:C9, two columns and two rows, because the detail rows below use both
                // B and C for the item.
                ws1.Range(("B" + cRow.ToString() + ":" + "C" + erow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;


                // 違反内容 heads column D, which receives the longest text per item and has the widest
                // column.
                ws1.Cell("D" + cRow.ToString()).Value = "違反内容";
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // 違反 and 努力義務 head E and F; each detail row fills them with two separate strings
                // from its config lookup.
                ws1.Cell("E" + cRow.ToString()).Value = "違反";
                ws1.Cell("E" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Merge();
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;


                ws1.Cell("F" + cRow.ToString()).Value = "努力義務";
                ws1.Cell("F" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Merge();
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // erow is reset to cRow, so each day header cell from G8 to AK8 is a one-row
                // block. Row 9 below gets the weekday names in the same columns.
                erow = cRow;
                // Slot 1 goes to G. Each following block moves one column right and one slot on,
                // ending with slot 31 in AK.
                ws1.Cell("G" + cRow.ToString()).Value = DTary31[1].ToString();
                ws1.Cell("G" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("G" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("G" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("G" + cRow.ToString() + ":" + "G" + erow.ToString())).Merge();
                // Day header cells get a Gainsboro fill, darker than the WhiteSmoke used for the
                // label headers, which sets the calendar part apart.
                ws1.Range(("G" + cRow.ToString() + ":" + "G" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("G" + cRow.ToString() + ":" + "G" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;


                // Slot 2 in H; with a range starting on the 1st this shows 02.
                ws1.Cell("H" + cRow.ToString()).Value = DTary31[2].ToString();
                ws1.Cell("H" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("H" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("H" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("H" + cRow.ToString() + ":" + "H" + erow.ToString())).Merge();
                ws1.Range(("H" + cRow.ToString() + ":" + "H" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("H" + cRow.ToString() + ":" + "H" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("I" + cRow.ToString()).Value = DTary31[3].ToString();
                ws1.Cell("I" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("I" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("I" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("I" + cRow.ToString() + ":" + "I" + erow.ToString())).Merge();
                ws1.Range(("I" + cRow.ToString() + ":" + "I" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("I" + cRow.ToString() + ":" + "I" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("J" + cRow.ToString()).Value = DTary31[4].ToString();
                ws1.Cell("J" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("J" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("J" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("J" + cRow.ToString() + ":" + "J" + erow.ToString())).Merge();
                ws1.Range(("J" + cRow.ToString() + ":" + "J" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("J" + cRow.ToString() + ":" + "J" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("K" + cRow.ToString()).Value = DTary31[5].ToString();
                ws1.Cell("K" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("K" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("K" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("K" + cRow.ToString() + ":" + "K" + erow.ToString())).Merge();
                ws1.Range(("K" + cRow.ToString() + ":" + "K" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("K" + cRow.ToString() + ":" + "K" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("L" + cRow.ToString()).Value = DTary31[6].ToString();
                ws1.Cell("L" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("L" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("L" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("L" + cRow.ToString() + ":" + "L" + erow.ToString())).Merge();
                ws1.Range(("L" + cRow.ToString() + ":" + "L" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("L" + cRow.ToString() + ":" + "L" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("M" + cRow.ToString()).Value = DTary31[7].ToString();
                ws1.Cell("M" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("M" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("M" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("M" + cRow.ToString() + ":" + "M" + erow.ToString())).Merge();
                ws1.Range(("M" + cRow.ToString() + ":" + "M" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("M" + cRow.ToString() + ":" + "M" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("N" + cRow.ToString()).Value = DTary31[8].ToString();
                ws1.Cell("N" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("N" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("N" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("N" + cRow.ToString() + ":" + "N" + erow.ToString())).Merge();
                ws1.Range(("N" + cRow.ToString() + ":" + "N" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("N" + cRow.ToString() + ":" + "N" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("O" + cRow.ToString()).Value = DTary31[9].ToString();
                ws1.Cell("O" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("O" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("O" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("O" + cRow.ToString() + ":" + "O" + erow.ToString())).Merge();
                ws1.Range(("O" + cRow.ToString() + ":" + "O" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("O" + cRow.ToString() + ":" + "O" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("P" + cRow.ToString()).Value = DTary31[10].ToString();
                ws1.Cell("P" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("P" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("P" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("P" + cRow.ToString() + ":" + "P" + erow.ToString())).Merge();
                ws1.Range(("P" + cRow.ToString() + ":" + "P" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("P" + cRow.ToString() + ":" + "P" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("Q" + cRow.ToString()).Value = DTary31[11].ToString();
                ws1.Cell("Q" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("Q" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("Q" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("Q" + cRow.ToString() + ":" + "Q" + erow.ToString())).Merge();
                ws1.Range(("Q" + cRow.ToString() + ":" + "Q" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("Q" + cRow.ToString() + ":" + "Q" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("R" + cRow.ToString()).Value = DTary31[12].ToString();
                ws1.Cell("R" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("R" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("R" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("R" + cRow.ToString() + ":" + "R" + erow.ToString())).Merge();
                ws1.Range(("R" + cRow.ToString() + ":" + "R" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("R" + cRow.ToString() + ":" + "R" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("S" + cRow.ToString()).Value = DTary31[13].ToString();
                ws1.Cell("S" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("S" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("S" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("S" + cRow.ToString() + ":" + "S" + erow.ToString())).Merge();
                ws1.Range(("S" + cRow.ToString() + ":" + "S" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("S" + cRow.ToString() + ":" + "S" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("T" + cRow.ToString()).Value = DTary31[14].ToString();
                ws1.Cell("T" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("T" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("T" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("T" + cRow.ToString() + ":" + "T" + erow.ToString())).Merge();
                ws1.Range(("T" + cRow.ToString() + ":" + "T" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("T" + cRow.ToString() + ":" + "T" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("U" + cRow.ToString()).Value = DTary31[15].ToString();
                ws1.Cell("U" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("U" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("U" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("U" + cRow.ToString() + ":" + "U" + erow.ToString())).Merge();
                ws1.Range(("U" + cRow.ToString() + ":" + "U" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("U" + cRow.ToString() + ":" + "U" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("V" + cRow.ToString()).Value = DTary31[16].ToString();
                ws1.Cell("V" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("V" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("V" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("V" + cRow.ToString() + ":" + "V" + erow.ToString())).Merge();
                ws1.Range(("V" + cRow.ToString() + ":" + "V" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("V" + cRow.ToString() + ":" + "V" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("W" + cRow.ToString()).Value = DTary31[17].ToString();
                ws1.Cell("W" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("W" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("W" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("W" + cRow.ToString() + ":" + "W" + erow.ToString())).Merge();
                ws1.Range(("W" + cRow.ToString() + ":" + "W" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("W" + cRow.ToString() + ":" + "W" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("X" + cRow.ToString()).Value = DTary31[18].ToString();
                ws1.Cell("X" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("X" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("X" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("X" + cRow.ToString() + ":" + "X" + erow.ToString())).Merge();
                ws1.Range(("X" + cRow.ToString() + ":" + "X" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("X" + cRow.ToString() + ":" + "X" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("Y" + cRow.ToString()).Value = DTary31[19].ToString();
                ws1.Cell("Y" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("Y" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("Y" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("Y" + cRow.ToString() + ":" + "Y" + erow.ToString())).Merge();
                ws1.Range(("Y" + cRow.ToString() + ":" + "Y" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("Y" + cRow.ToString() + ":" + "Y" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("Z" + cRow.ToString()).Value = DTary31[20].ToString();
                ws1.Cell("Z" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("Z" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("Z" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("Z" + cRow.ToString() + ":" + "Z" + erow.ToString())).Merge();
                ws1.Range(("Z" + cRow.ToString() + ":" + "Z" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("Z" + cRow.ToString() + ":" + "Z" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // AA8 holds slot 21, the first of the two-letter columns.
                ws1.Cell("AA" + cRow.ToString()).Value = DTary31[21].ToString();
                ws1.Cell("AA" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("AA" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("AA" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("AA" + cRow.ToString() + ":" + "AA" + erow.ToString())).Merge();
                ws1.Range(("AA" + cRow.ToString() + ":" + "AA" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("AA" + cRow.ToString() + ":" + "AA" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("AB" + cRow.ToString()).Value = DTary31[22].ToString();
                ws1.Cell("AB" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("AB" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("AB" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("AB" + cRow.ToString() + ":" + "AB" + erow.ToString())).Merge();
                ws1.Range(("AB" + cRow.ToString() + ":" + "AB" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("AB" + cRow.ToString() + ":" + "AB" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("AC" + cRow.ToString()).Value = DTary31[23].ToString();
                ws1.Cell("AC" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("AC" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("AC" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("AC" + cRow.ToString() + ":" + "AC" + erow.ToString())).Merge();
                ws1.Range(("AC" + cRow.ToString() + ":" + "AC" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("AC" + cRow.ToString() + ":" + "AC" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("AD" + cRow.ToString()).Value = DTary31[24].ToString();
                ws1.Cell("AD" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("AD" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("AD" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("AD" + cRow.ToString() + ":" + "AD" + erow.ToString())).Merge();
                ws1.Range(("AD" + cRow.ToString() + ":" + "AD" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("AD" + cRow.ToString() + ":" + "AD" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("AE" + cRow.ToString()).Value = DTary31[25].ToString();
                ws1.Cell("AE" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("AE" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("AE" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("AE" + cRow.ToString() + ":" + "AE" + erow.ToString())).Merge();
                ws1.Range(("AE" + cRow.ToString() + ":" + "AE" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("AE" + cRow.ToString() + ":" + "AE" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("AF" + cRow.ToString()).Value = DTary31[26].ToString();
                ws1.Cell("AF" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("AF" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("AF" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("AF" + cRow.ToString() + ":" + "AF" + erow.ToString())).Merge();
                ws1.Range(("AF" + cRow.ToString() + ":" + "AF" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("AF" + cRow.ToString() + ":" + "AF" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("AG" + cRow.ToString()).Value = DTary31[27].ToString();
                ws1.Cell("AG" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("AG" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("AG" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("AG" + cRow.ToString() + ":" + "AG" + erow.ToString())).Merge();
                ws1.Range(("AG" + cRow.ToString() + ":" + "AG" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("AG" + cRow.ToString() + ":" + "AG" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // AH8 holds slot 28. In a 28-day range this is the last slot with a date shown.
                ws1.Cell("AH" + cRow.ToString()).Value = DTary31[28].ToString();
                ws1.Cell("AH" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("AH" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("AH" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("AH" + cRow.ToString() + ":" + "AH" + erow.ToString())).Merge();
                ws1.Range(("AH" + cRow.ToString() + ":" + "AH" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("AH" + cRow.ToString() + ":" + "AH" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // AI, AJ and AK hold slots 29 to 31. Their header text is blank whenever the range
                // ends before them, such as a 28-day range or one whose end date comes first.
                ws1.Cell("AI" + cRow.ToString()).Value = DTary31[29].ToString();
                ws1.Cell("AI" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("AI" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("AI" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("AI" + cRow.ToString() + ":" + "AI" + erow.ToString())).Merge();
                ws1.Range(("AI" + cRow.ToString() + ":" + "AI" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("AI" + cRow.ToString() + ":" + "AI" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;


                ws1.Cell("AJ" + cRow.ToString()).Value = DTary31[30].ToString();
                ws1.Cell("AJ" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("AJ" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("AJ" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("AJ" + cRow.ToString() + ":" + "AJ" + erow.ToString())).Merge();
                ws1.Range(("AJ" + cRow.ToString() + ":" + "AJ" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("AJ" + cRow.ToString() + ":" + "AJ" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // AK8 is the last day header. Nothing is written to AL or AM.
                ws1.Cell("AK" + cRow.ToString()).Value = DTary31[31].ToString();
                ws1.Cell("AK" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("AK" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("AK" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("AK" + cRow.ToString() + ":" + "AK" + erow.ToString())).Merge();
                ws1.Range(("AK" + cRow.ToString() + ":" + "AK" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                ws1.Range(("AK" + cRow.ToString() + ":" + "AK" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Row 9 carries the weekday names. A loop over ColAry writes them, giving the same
                // one-row cell shape as row 8.
                cRow++;
                erow = cRow;
                for (int i = 1; i <= 31; i++)
                {
                    // DTary3 entries past the end date are empty strings, so those weekday cells
                    // still get border and fill but show no text.
                    ws1.Cell(ColAry[i] + cRow.ToString()).Value = DTary3[i].ToString();
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                }


                // s receives the label strings for each detail row. The array allocated here is
                // replaced by the first LookupConfig call.
                string[] s = new string[32];
                // First detail item. Every block below sets itno, moves down one row, looks up the
                // labels and fills the row, so the order of the blocks fixes the order of the
                // rows.
                int itno = 202;
                // Moves from the weekday row 9 to row 10, the first detail row. Each later block
                // adds one more, so the sixteen items end at row 25.
                cRow++;

                erow = cRow;
                // Indexes 0, 1, 2, 5, 6 and 7 of the result are read below. An array with fewer
                // than eight entries throws IndexOutOfRangeException, which the outer catch
                // reports; no file is then saved.
                s = lib.LookupConfig(itno);

                // s[0] goes to column A, centred under the No. header.
                ws1.Cell("A" + cRow.ToString()).Value = s[0];
                ws1.Cell("A" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Merge();
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // s[1] is left-aligned in B, unlike the centred columns beside it.
                ws1.Cell("B" + cRow.ToString()).Value = s[1];
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // s[2] goes to C. In the detail rows B and C stay separate cells, while in the
                // header they are merged.
                ws1.Cell("C" + cRow.ToString()).Value = s[2];
                ws1.Cell("C" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Merge();
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // s[3] and s[4] are not written anywhere. s[5] goes left-aligned into D under the
                // 違反内容 header.
                ws1.Cell("D" + cRow.ToString()).Value = s[5];
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // s[6] goes into E under the 違反 header.
                ws1.Cell("E" + cRow.ToString()).Value = s[6];
                ws1.Cell("E" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Merge();
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // s[7] goes into F under the 努力義務 header.
                ws1.Cell("F" + cRow.ToString()).Value = s[7];
                ws1.Cell("F" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Merge();
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // For each of the 31 slots, the day cell is first set up empty with its border. It
                // is then overwritten by any records in dtberror for this item and that slot's
                // date.
                for (int i = 1; i <= 31; i++)
                {
                    // The empty write runs before the lookup, so a day without records still shows
                    // a bordered blank cell.
                    ws1.Cell(ColAry[i] + cRow.ToString()).Value = "";
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // The filter is built as text: configno equals this item number and 発生日 equals
                    // the slot date as yyyy/MM/dd, both as quoted literals. The stored values must
                    // match that text form for rows to be found. The '/' in the format is the
                    // current culture's date separator. Results sort by 発生日, then 発生時刻, ascending.
                    // A missing column name makes Select throw, which the outer catch reports.
                    foreach (DataRow dr in dtberror.Select(("configno = '" + itno.ToString() + "' and 発生日 = '" + DTary[i].ToString("yyyy/MM/dd") + "'"), "発生日,発生時刻"))
                    {

                        // Each matching record overwrites the same cell. After the loop the cell
                        // holds the symbol of the day's latest record by 発生時刻: records at 08:00
                        // with symbol A and 17:00 with symbol B leave B.
                        ws1.Cell(ColAry[i] + cRow.ToString()).Value = dr["symbol"].ToString();
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    }
                }


                // Second item, row 11, with the same shape as item 202: labels from the lookup,
                // then one symbol per day.
                itno = 203;
                cRow++;
                erow = cRow;
                // s now holds the labels for 203; the previous item's labels are already on the
                // sheet, so replacing the array loses nothing.
                s = lib.LookupConfig(itno);

                ws1.Cell("A" + cRow.ToString()).Value = s[0];
                ws1.Cell("A" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Merge();
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws1.Cell("B" + cRow.ToString()).Value = s[1];
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("C" + cRow.ToString()).Value = s[2];
                ws1.Cell("C" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Merge();
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("D" + cRow.ToString()).Value = s[5];
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("E" + cRow.ToString()).Value = s[6];
                ws1.Cell("E" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Merge();
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("F" + cRow.ToString()).Value = s[7];
                ws1.Cell("F" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Merge();
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The day loop reads itno inside the filter on every pass, so itno has to hold 203
                // before this loop starts.
                for (int i = 1; i <= 31; i++)
                {
                    ws1.Cell(ColAry[i] + cRow.ToString()).Value = "";
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    foreach (DataRow dr in dtberror.Select(("configno = '" + itno.ToString() + "' and 発生日 = '" + DTary[i].ToString("yyyy/MM/dd") + "'"), "発生日,発生時刻"))
                    {

                        // The cell style is set again on every matching record. The result is the
                        // same centred, bordered cell the empty write already produced.
                        ws1.Cell(ColAry[i] + cRow.ToString()).Value = dr["symbol"].ToString();
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    }
                }



                // Third item, row 12. The numbers skip 204, so no row for it appears on this
                // sheet.
                itno = 205;
                cRow++;
                erow = cRow;
                // A new lookup per item; the label columns are filled only from this result and
                // never from dtberror.
                s = lib.LookupConfig(itno);

                ws1.Cell("A" + cRow.ToString()).Value = s[0];
                ws1.Cell("A" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Merge();
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws1.Cell("B" + cRow.ToString()).Value = s[1];
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("C" + cRow.ToString()).Value = s[2];
                ws1.Cell("C" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Merge();
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("D" + cRow.ToString()).Value = s[5];
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("E" + cRow.ToString()).Value = s[6];
                ws1.Cell("E" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Merge();
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("F" + cRow.ToString()).Value = s[7];
                ws1.Cell("F" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Merge();
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // ColAry and DTary are only read in these loops, so every item row uses the same
                // date for each column and lines up under the headers.
                for (int i = 1; i <= 31; i++)
                {
                    ws1.Cell(ColAry[i] + cRow.ToString()).Value = "";
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // The same filter pattern with itno now 205. Only configno changes between
                    // item rows; the date part follows the slot.
                    foreach (DataRow dr in dtberror.Select(("configno = '" + itno.ToString() + "' and 発生日 = '" + DTary[i].ToString("yyyy/MM/dd") + "'"), "発生日,発生時刻"))
                    {

                        ws1.Cell(ColAry[i] + cRow.ToString()).Value = dr["symbol"].ToString();
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    }
                }


                // Fourth item, row 13.
                itno = 206;
                cRow++;
                erow = cRow;
                s = lib.LookupConfig(itno);

                ws1.Cell("A" + cRow.ToString()).Value = s[0];
                ws1.Cell("A" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Merge();
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws1.Cell("B" + cRow.ToString()).Value = s[1];
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("C" + cRow.ToString()).Value = s[2];
                ws1.Cell("C" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Merge();
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("D" + cRow.ToString()).Value = s[5];
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("E" + cRow.ToString()).Value = s[6];
                ws1.Cell("E" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Merge();
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("F" + cRow.ToString()).Value = s[7];
                ws1.Cell("F" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Merge();
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Days with no records for 206 keep the empty string written at the top of this
                // loop.
                for (int i = 1; i <= 31; i++)
                {
                    ws1.Cell(ColAry[i] + cRow.ToString()).Value = "";
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // DataTable.Select returns a new array of rows on each call. For one item row
                    // that is 31 filter evaluations over dtberror, one per slot.
                    foreach (DataRow dr in dtberror.Select(("configno = '" + itno.ToString() + "' and 発生日 = '" + DTary[i].ToString("yyyy/MM/dd") + "'"), "発生日,発生時刻"))
                    {

                        ws1.Cell(ColAry[i] + cRow.ToString()).Value = dr["symbol"].ToString();
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    }
                }


                // Fifth item, row 14. 210 follows 206 directly in this list.
                itno = 210;
                cRow++;
                erow = cRow;
                s = lib.LookupConfig(itno);

                ws1.Cell("A" + cRow.ToString()).Value = s[0];
                ws1.Cell("A" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Merge();
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws1.Cell("B" + cRow.ToString()).Value = s[1];
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("C" + cRow.ToString()).Value = s[2];
                ws1.Cell("C" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Merge();
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("D" + cRow.ToString()).Value = s[5];
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("E" + cRow.ToString()).Value = s[6];
                ws1.Cell("E" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Merge();
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("F" + cRow.ToString()).Value = s[7];
                ws1.Cell("F" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Merge();
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                for (int i = 1; i <= 31; i++)
                {
                    ws1.Cell(ColAry[i] + cRow.ToString()).Value = "";
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // For 210, as for the other symbol rows, only the last record of the day by
                    // 発生時刻 shows. Earlier records of the same day are overwritten and do not
                    // appear.
                    foreach (DataRow dr in dtberror.Select(("configno = '" + itno.ToString() + "' and 発生日 = '" + DTary[i].ToString("yyyy/MM/dd") + "'"), "発生日,発生時刻"))
                    {

                        ws1.Cell(ColAry[i] + cRow.ToString()).Value = dr["symbol"].ToString();
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    }
                }

                // Sixth item, row 15.
                itno = 211;
                cRow++;
                erow = cRow;
                s = lib.LookupConfig(itno);

                ws1.Cell("A" + cRow.ToString()).Value = s[0];
                ws1.Cell("A" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Merge();
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws1.Cell("B" + cRow.ToString()).Value = s[1];
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("C" + cRow.ToString()).Value = s[2];
                ws1.Cell("C" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Merge();
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("D" + cRow.ToString()).Value = s[5];
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("E" + cRow.ToString()).Value = s[6];
                ws1.Cell("E" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Merge();
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("F" + cRow.ToString()).Value = s[7];
                ws1.Cell("F" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Merge();
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                for (int i = 1; i <= 31; i++)
                {
                    ws1.Cell(ColAry[i] + cRow.ToString()).Value = "";
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // The date in the filter comes from DTary, not from the header text, so slots
                    // past the end date are still looked up although their header is blank.
                    foreach (DataRow dr in dtberror.Select(("configno = '" + itno.ToString() + "' and 発生日 = '" + DTary[i].ToString("yyyy/MM/dd") + "'"), "発生日,発生時刻"))
                    {

                        ws1.Cell(ColAry[i] + cRow.ToString()).Value = dr["symbol"].ToString();
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    }
                }
                // Seventh item, row 16.
                itno = 212;
                cRow++;
                erow = cRow;
                s = lib.LookupConfig(itno);

                ws1.Cell("A" + cRow.ToString()).Value = s[0];
                ws1.Cell("A" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Merge();
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws1.Cell("B" + cRow.ToString()).Value = s[1];
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("C" + cRow.ToString()).Value = s[2];
                ws1.Cell("C" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Merge();
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("D" + cRow.ToString()).Value = s[5];
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("E" + cRow.ToString()).Value = s[6];
                ws1.Cell("E" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Merge();
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("F" + cRow.ToString()).Value = s[7];
                ws1.Cell("F" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Merge();
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                for (int i = 1; i <= 31; i++)
                {
                    ws1.Cell(ColAry[i] + cRow.ToString()).Value = "";
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // Records whose configno or 発生日 text differs from the filter form, for example
                    // a date stored with a time part, match no slot and leave the cell blank.
                    foreach (DataRow dr in dtberror.Select(("configno = '" + itno.ToString() + "' and 発生日 = '" + DTary[i].ToString("yyyy/MM/dd") + "'"), "発生日,発生時刻"))
                    {

                        ws1.Cell(ColAry[i] + cRow.ToString()).Value = dr["symbol"].ToString();
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    }
                }

                // Eighth item, row 17.
                itno = 215;
                cRow++;
                erow = cRow;
                s = lib.LookupConfig(itno);

                ws1.Cell("A" + cRow.ToString()).Value = s[0];
                ws1.Cell("A" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Merge();
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws1.Cell("B" + cRow.ToString()).Value = s[1];
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("C" + cRow.ToString()).Value = s[2];
                ws1.Cell("C" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Merge();
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("D" + cRow.ToString()).Value = s[5];
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("E" + cRow.ToString()).Value = s[6];
                ws1.Cell("E" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Merge();
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("F" + cRow.ToString()).Value = s[7];
                ws1.Cell("F" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Merge();
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                for (int i = 1; i <= 31; i++)
                {
                    ws1.Cell(ColAry[i] + cRow.ToString()).Value = "";
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // Same symbol fill as the rows above, with itno 215.
                    foreach (DataRow dr in dtberror.Select(("configno = '" + itno.ToString() + "' and 発生日 = '" + DTary[i].ToString("yyyy/MM/dd") + "'"), "発生日,発生時刻"))
                    {

                        ws1.Cell(ColAry[i] + cRow.ToString()).Value = dr["symbol"].ToString();
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    }
                }

                // Ninth item, row 18.
                itno = 216;
                cRow++;
                erow = cRow;
                s = lib.LookupConfig(itno);

                ws1.Cell("A" + cRow.ToString()).Value = s[0];
                ws1.Cell("A" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Merge();
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws1.Cell("B" + cRow.ToString()).Value = s[1];
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("C" + cRow.ToString()).Value = s[2];
                ws1.Cell("C" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Merge();
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("D" + cRow.ToString()).Value = s[5];
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("E" + cRow.ToString()).Value = s[6];
                ws1.Cell("E" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Merge();
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("F" + cRow.ToString()).Value = s[7];
                ws1.Cell("F" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Merge();
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                for (int i = 1; i <= 31; i++)
                {
                    ws1.Cell(ColAry[i] + cRow.ToString()).Value = "";
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // Same symbol fill, with itno 216.
                    foreach (DataRow dr in dtberror.Select(("configno = '" + itno.ToString() + "' and 発生日 = '" + DTary[i].ToString("yyyy/MM/dd") + "'"), "発生日,発生時刻"))
                    {

                        ws1.Cell(ColAry[i] + cRow.ToString()).Value = dr["symbol"].ToString();
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    }
                }


                // Tenth item, row 19.
                itno = 217;
                cRow++;
                erow = cRow;
                s = lib.LookupConfig(itno);

                ws1.Cell("A" + cRow.ToString()).Value = s[0];
                ws1.Cell("A" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Merge();
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws1.Cell("B" + cRow.ToString()).Value = s[1];
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("C" + cRow.ToString()).Value = s[2];
                ws1.Cell("C" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Merge();
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("D" + cRow.ToString()).Value = s[5];
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("E" + cRow.ToString()).Value = s[6];
                ws1.Cell("E" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Merge();
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("F" + cRow.ToString()).Value = s[7];
                ws1.Cell("F" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Merge();
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                for (int i = 1; i <= 31; i++)
                {
                    ws1.Cell(ColAry[i] + cRow.ToString()).Value = "";
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // Same symbol fill, with itno 217. The next block switches to counting.
                    foreach (DataRow dr in dtberror.Select(("configno = '" + itno.ToString() + "' and 発生日 = '" + DTary[i].ToString("yyyy/MM/dd") + "'"), "発生日,発生時刻"))
                    {

                        ws1.Cell(ColAry[i] + cRow.ToString()).Value = dr["symbol"].ToString();
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    }
                }

                // Eleventh item, row 20. This row shows a count per day instead of a symbol.
                itno = 223;
                cRow++;
                erow = cRow;
                s = lib.LookupConfig(itno);

                ws1.Cell("A" + cRow.ToString()).Value = s[0];
                ws1.Cell("A" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Merge();
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws1.Cell("B" + cRow.ToString()).Value = s[1];
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("C" + cRow.ToString()).Value = s[2];
                ws1.Cell("C" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Merge();
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("D" + cRow.ToString()).Value = s[5];
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("E" + cRow.ToString()).Value = s[6];
                ws1.Cell("E" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Merge();
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("F" + cRow.ToString()).Value = s[7];
                ws1.Cell("F" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Merge();
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                for (int i = 1; i <= 31; i++)
                {
                    ws1.Cell(ColAry[i] + cRow.ToString()).Value = "";
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // cnt restarts at zero for each slot, so it counts only that day's records for
                    // this item.
                    int cnt = 0;
                    // The sort order does not change the count, only the order in which the
                    // running numbers are written.
                    foreach (DataRow dr in dtberror.Select(("configno = '" + itno.ToString() + "' and 発生日 = '" + DTary[i].ToString("yyyy/MM/dd") + "'"), "発生日,発生時刻"))
                    {
                        cnt++;
                        // Writes the running count on each record, so the last write leaves the
                        // day's total. Three records leave 3; a day with none keeps the empty
                        // string, not 0.
                        ws1.Cell(ColAry[i] + cRow.ToString()).Value = cnt.ToString();
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    }
                }


                // Twelfth item, row 21, also shown as a daily count.
                itno = 225;
                cRow++;
                erow = cRow;
                s = lib.LookupConfig(itno);

                ws1.Cell("A" + cRow.ToString()).Value = s[0];
                ws1.Cell("A" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Merge();
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws1.Cell("B" + cRow.ToString()).Value = s[1];
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("C" + cRow.ToString()).Value = s[2];
                ws1.Cell("C" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Merge();
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("D" + cRow.ToString()).Value = s[5];
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("E" + cRow.ToString()).Value = s[6];
                ws1.Cell("E" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Merge();
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("F" + cRow.ToString()).Value = s[7];
                ws1.Cell("F" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Merge();
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                for (int i = 1; i <= 31; i++)
                {
                    ws1.Cell(ColAry[i] + cRow.ToString()).Value = "";
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // cnt is declared inside the day loop, so it starts at zero for each of the 31
                    // slots.
                    int cnt = 0;
                    foreach (DataRow dr in dtberror.Select(("configno = '" + itno.ToString() + "' and 発生日 = '" + DTary[i].ToString("yyyy/MM/dd") + "'"), "発生日,発生時刻"))
                    {
                        cnt++;
                        // The cell ends with the number of matching records for the day, written
                        // as text.
                        ws1.Cell(ColAry[i] + cRow.ToString()).Value = cnt.ToString();
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    }
                }


                // Thirteenth item, row 22. From here on the rows show symbols again.
                itno = 226;
                cRow++;
                erow = cRow;
                s = lib.LookupConfig(itno);

                ws1.Cell("A" + cRow.ToString()).Value = s[0];
                ws1.Cell("A" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Merge();
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws1.Cell("B" + cRow.ToString()).Value = s[1];
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("C" + cRow.ToString()).Value = s[2];
                ws1.Cell("C" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Merge();
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("D" + cRow.ToString()).Value = s[5];
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("E" + cRow.ToString()).Value = s[6];
                ws1.Cell("E" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Merge();
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("F" + cRow.ToString()).Value = s[7];
                ws1.Cell("F" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Merge();
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                for (int i = 1; i <= 31; i++)
                {
                    ws1.Cell(ColAry[i] + cRow.ToString()).Value = "";
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    foreach (DataRow dr in dtberror.Select(("configno = '" + itno.ToString() + "' and 発生日 = '" + DTary[i].ToString("yyyy/MM/dd") + "'"), "発生日,発生時刻"))
                    {

                        // Back to the symbol of the day's last record, as for the rows before 223.
                        ws1.Cell(ColAry[i] + cRow.ToString()).Value = dr["symbol"].ToString();
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    }
                }



                // Fourteenth item, row 23.
                itno = 227;
                cRow++;
                erow = cRow;
                s = lib.LookupConfig(itno);

                ws1.Cell("A" + cRow.ToString()).Value = s[0];
                ws1.Cell("A" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Merge();
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws1.Cell("B" + cRow.ToString()).Value = s[1];
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("C" + cRow.ToString()).Value = s[2];
                ws1.Cell("C" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Merge();
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("D" + cRow.ToString()).Value = s[5];
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("E" + cRow.ToString()).Value = s[6];
                ws1.Cell("E" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Merge();
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("F" + cRow.ToString()).Value = s[7];
                ws1.Cell("F" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Merge();
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                for (int i = 1; i <= 31; i++)
                {
                    ws1.Cell(ColAry[i] + cRow.ToString()).Value = "";
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    foreach (DataRow dr in dtberror.Select(("configno = '" + itno.ToString() + "' and 発生日 = '" + DTary[i].ToString("yyyy/MM/dd") + "'"), "発生日,発生時刻"))
                    {

                        // Symbol fill for 227.
                        ws1.Cell(ColAry[i] + cRow.ToString()).Value = dr["symbol"].ToString();
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    }
                }


                // Fifteenth item, row 24.
                itno = 228;
                cRow++;
                erow = cRow;
                s = lib.LookupConfig(itno);

                ws1.Cell("A" + cRow.ToString()).Value = s[0];
                ws1.Cell("A" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Merge();
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws1.Cell("B" + cRow.ToString()).Value = s[1];
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("C" + cRow.ToString()).Value = s[2];
                ws1.Cell("C" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Merge();
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("D" + cRow.ToString()).Value = s[5];
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("E" + cRow.ToString()).Value = s[6];
                ws1.Cell("E" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Merge();
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("F" + cRow.ToString()).Value = s[7];
                ws1.Cell("F" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Merge();
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                for (int i = 1; i <= 31; i++)
                {
                    ws1.Cell(ColAry[i] + cRow.ToString()).Value = "";
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    foreach (DataRow dr in dtberror.Select(("configno = '" + itno.ToString() + "' and 発生日 = '" + DTary[i].ToString("yyyy/MM/dd") + "'"), "発生日,発生時刻"))
                    {

                        // Symbol fill for 228.
                        ws1.Cell(ColAry[i] + cRow.ToString()).Value = dr["symbol"].ToString();
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    }
                }

   

                // Last item, row 25. No row follows it, so the table's bottom border is this row's
                // own border.
                itno = 229;
                cRow++;
                erow = cRow;
                s = lib.LookupConfig(itno);

                ws1.Cell("A" + cRow.ToString()).Value = s[0];
                ws1.Cell("A" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("A" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Merge();
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("A" + cRow.ToString() + ":" + "A" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws1.Cell("B" + cRow.ToString()).Value = s[1];
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("B" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Merge();
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("B" + cRow.ToString() + ":" + "B" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("C" + cRow.ToString()).Value = s[2];
                ws1.Cell("C" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("C" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Merge();
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("C" + cRow.ToString() + ":" + "C" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("D" + cRow.ToString()).Value = s[5];
                ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                ws1.Cell("D" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Merge();
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("D" + cRow.ToString() + ":" + "D" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("E" + cRow.ToString()).Value = s[6];
                ws1.Cell("E" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("E" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Merge();
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("E" + cRow.ToString() + ":" + "E" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws1.Cell("F" + cRow.ToString()).Value = s[7];
                ws1.Cell("F" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws1.Cell("F" + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Merge();
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws1.Range(("F" + cRow.ToString() + ":" + "F" + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                for (int i = 1; i <= 31; i++)
                {
                    ws1.Cell(ColAry[i] + cRow.ToString()).Value = "";
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                    ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // Symbol fill for 229, the last detail row.
                    foreach (DataRow dr in dtberror.Select(("configno = '" + itno.ToString() + "' and 発生日 = '" + DTary[i].ToString("yyyy/MM/dd") + "'"), "発生日,発生時刻"))
                    {

                        ws1.Cell(ColAry[i] + cRow.ToString()).Value = dr["symbol"].ToString();
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    }
                }


                // A memory stream that receives a first save of the workbook. It is disposed in
                // the finally below whether or not the saves succeed.
                var bmso = new MemoryStream();


                try
                {
                    // Saving to the stream serialises the whole workbook in memory first. If that
                    // throws, the finally disposes the stream and the outer catch reports the
                    // error before any file is touched.
                    workbook.SaveAs(bmso);

                    // The file name joins a fixed prefix, the driver text and today's local date
                    // as yyyyMMdd. Two runs for the same driver on the same day produce the same
                    // name.
                    string sFilename = "違反・努力義務明細表_" + TBUnm.Text + "_" + DateTime.Now.ToString("yyyyMMdd") + ".xlsx";
                    string stPath = TBoutdir.Text;
                    // A trailing backslash is added when missing, so the folder and file name join
                    // correctly. An empty TBoutdir becomes a single backslash, which points at the
                    // root of the current drive.
                    if (stPath.EndsWith(@"\") == false)
                    {
                        stPath = stPath + @"\";
                        // The corrected folder is written back into TBoutdir, so the next run sees
                        // it already ending in a backslash.
                        TBoutdir.Text = stPath;
                    }

                    // The second save writes the file. A missing folder, or a driver name with
                    // characters not allowed in file names, throws here and the catch shows the
                    // message.
                    workbook.SaveAs(stPath + sFilename);
                    // The message names only the file; the folder is whatever TBoutdir held.
                    MessageBox.Show("ダウンロードフォルダーに保存しました。 " + sFilename, "お知らせ", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                finally
                {
                    // The stream was created before this try, so it is never null here; the check
                    // does no harm.
                    if (bmso != null)
                        bmso.Dispose();
                }

            }
            catch(Exception ex)
            {
                // Shows the exception text with the title 作成できません. The method then returns
                // normally, so callers cannot tell a failed run from a successful one.
                MessageBox.Show(ex.Message, "作成できません", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Both the success path and the error path leave the method here.
            return;

           
        }

        /// <summary>
        /// 違反・努力義務明細表（トラック・バス用）を作成し、TBoutdir のフォルダに .xlsx で保存する。
        /// 表の形・列・シート名・ファイル名はタクシー用の PrintErrorMG_tk と同じ。10行目からの明細は、
        /// トラック・バスの判定（MainWindow の DTHANTEI_New・BRClick ほか）がエラー区分 "M" で日ごとに
        /// 書く設定Noを番号順に1行ずつ並べ、G～AK の各日にはその日の最後の記録の記号を出す。
        /// 期間の末日に書かれる 29・39・40・46 と、設定行のない 99、52週の設定行を借りる 121（おおむね２時間）は載せない。
        /// </summary>
        private void PrintErrorMG()
        {

            // 必須項目の確認。PrintErrorMG_tk と同じ順で、最初の空欄だけを知らせて終わる。
            if (TBUnm.Text == "")
            {
                MessageBox.Show("運転者を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                // Returning here happens before any parsing or workbook work, so an empty required
                // box leaves no file behind.
                return;
            }
            if (TBSosikinm.Text == "")
            {
                MessageBox.Show("会社名を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (TBmst.Text == "")
            {
                MessageBox.Show("開始日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (TBmed.Text == "")
            {
                MessageBox.Show("終了日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // 日の枠は 1～31 を使う（0 は使わない）。ColAry[i] が枠 i の列（G～AK）。
            DateTime[] DTary = new DateTime[32];
            // DTary31 holds the two-digit day text for row 8 and DTary3 the weekday name for row
            // 9, both indexed by slot.
            string[] DTary31 = new string[32];
            string[] DTary3 = new string[32];
            // Slot 1 is G, slot 20 is Z, slot 21 is AA and slot 31 is AK.
            string[] ColAry = new[] { "" , "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "AA", "AB", "AC", "AD", "AE", "AF", "AG", "AH", "AI", "AJ", "AK" };

            // トラック・バスの日ごとの判定項目（設定No）。この順に 10行目から並ぶ。
            int[] ItAry = new[] { 7, 9, 10, 11, 12, 13, 14, 15, 16, 19, 21, 22, 23, 24, 25, 26, 27, 28, 30, 31, 32, 33, 34, 35, 36, 37, 38, 41, 42, 43, 44, 45, 47 };

            // 開始日から31枠を埋める。終了日を過ぎた枠は日付だけ持ち、日・曜日の表示は空にする。
            DateTime stDT = DateTime.Parse(TBmst.Text);
            // Both dates are parsed before the try block opens, so a text DateTime.Parse cannot
            // read raises a FormatException that the catch at the end does not handle. Parsing
            // follows the current culture.
            DateTime edDT = DateTime.Parse(TBmed.Text);
            // Always fills 31 slots. A 30-day range starting on the 1st gives 01–30 in G–AJ and a
            // blank header in AK. A range longer than 31 days shows only its first 31.
            for (int i = 1; i <= 31; i++)
            {
                // Storing the date for every slot means the record lookups below run for all 31
                // slots, including those past the end date.
                DTary[i] = stDT;
                // The test compares full DateTime values. If the end date is earlier than the
                // start, every header text is blank.
                if (stDT <= edDT)
                {
                    DTary31[i] = stDT.ToString("dd");
                    // "ddd" yields the current culture's abbreviated weekday name.
                    DTary3[i] = stDT.ToString("ddd");
                }
                else
                {
                    DTary31[i] = "";
                    DTary3[i] = "";
                }
                // AddDays crosses month and year ends, so a range starting late in a month
                // continues into the next month in the later slots.
                stDT = stDT.AddDays(1);
            }

            // Layout, lookups, record filtering and both saves all run inside this try. Any
            // exception ends in the error dialog at the end of the method.
            try
            {

                // The workbook stays in memory until the SaveAs calls, so an exception before them
                // writes no file.
                var workbook = new XLWorkbook();
                var ws1 = workbook.Worksheets.Add("違反・努力義務明細表");
                // cRow is the top row of the block being written and erow the bottom row of its
                // merge; equal values give one-row blocks.
                int cRow = 0, erow = 0;

                // A4 landscape with 0.5 left and right margins, for six label columns plus 31 day
                // columns.
                ws1.PageSetup.PaperSize = XLPaperSize.A4Paper;
                ws1.PageSetup.PageOrientation = XLPageOrientation.Landscape;
                ws1.PageSetup.Margins.Left = 0.5;
                ws1.PageSetup.Margins.Right = 0.5;

                // Centre header is the title on every page. The left header uses &P/&N for page
                // number over page count, and the right &D &T for print date and time.
                ws1.PageSetup.Header.Center.AddText("違反・努力義務明細表", XLHFOccurrence.AllPages);
                ws1.PageSetup.Header.Left.AddText("&P/&N", XLHFOccurrence.AllPages);
                ws1.PageSetup.Header.Right.AddText("&D &T", XLHFOccurrence.AllPages);

                // Default font for the sheet. Later styling touches only size, weight, alignment,
                // fill and border, so the font name stays.
                ws1.Style.Font.FontName = "Meiryo UI";

                // With gridlines off, only the borders set on each block outline the table.
                ws1.ShowGridLines = false;
                ws1.Column("A").Width = 5.2;
                ws1.Column("B").Width = 25.2;
                ws1.Column("C").Width = 10.2;
                ws1.Column("D").Width = 52.2;
                ws1.Column("E").Width = 14.2;
                ws1.Column("F").Width = 14.2;
                // G:AM covers the 31 day columns G–AK plus AL and AM, 33 columns set in one call.
                ws1.Columns("G:AM").Width = 5.2;
                // AN:AZ, thirteen columns, are set wide though nothing in this method writes to
                // them.
                ws1.Columns("AN:AZ").Width = 14.2;

                // 1行目　表題・年月・作成日時
                cRow = 1;

                // Title in B1, size 16.
                ws1.Cell("B" + cRow.ToString()).Value = "違反・努力義務個人明細表";
                ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(16);

                // Takes characters 0–3 as the year and 5–6 as the month, expecting start text laid
                // out like yyyy/MM/dd. Text shorter than seven characters throws
                // ArgumentOutOfRangeException, which the catch reports.
                ws1.Cell("G" + cRow.ToString()).Value = TBmst.Text.Substring(0, 4) + " 年 " + TBmst.Text.Substring(5, 2) + "月";
                ws1.Cell("G" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(16);

                // Local time at which the report is built, right-aligned in AH1. AH8 holds slot 28
                // further down, a different cell.
                ws1.Cell("AH" + cRow.ToString()).Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                ws1.Cell("AH" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(11);
                ws1.Cell("AH" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;

                // 3～5行目　事業場・氏名・起算日（見出しは B:C 結合、値は D）
                string[] InfoNm = new[] { "事業場", "氏名", "起算日" };
                // InfoNm and InfoVal are paired by index. Row 3 gets the company, row 4 the driver
                // and row 5 TBkisanbi, the one value not checked at the top, which may therefore
                // be blank.
                string[] InfoVal = new[] { TBSosikinm.Text, TBUnm.Text, TBkisanbi.Text };
                // j = 0, 1, 2 map to rows 3, 4, 5 through cRow = 3 + j, leaving rows 6 and 7 empty
                // before the header.
                for (int j = 0; j < 3; j++)
                {
                    cRow = 3 + j;
                    ws1.Cell("B" + cRow.ToString()).Value = InfoNm[j];
                    ws1.Cell("B" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell("B" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    // The label is in B, the top-left cell of the merged B:C area, which is the
                    // cell Excel displays for a merge.
                    ws1.Range(("B" + cRow.ToString() + ":" + "C" + cRow.ToString())).Merge();
                    ws1.Range(("B" + cRow.ToString() + ":" + "C" + cRow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    ws1.Range(("B" + cRow.ToString() + ":" + "C" + cRow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // The value goes into D with its own border and no fill, so it stands apart
                    // from the shaded label.
                    ws1.Cell("D" + cRow.ToString()).Value = InfoVal[j];
                    ws1.Cell("D" + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell("D" + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    // A one-cell range: the merge covers D alone, and the range carries the thin
                    // outside border.
                    ws1.Range(("D" + cRow.ToString() + ":" + "D" + cRow.ToString())).Merge();
                    ws1.Range(("D" + cRow.ToString() + ":" + "D" + cRow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                }

                // 8・9行目　見出し。A～F は2行結合（項目は B:C）、G～AK は8行目に日、9行目に曜日。
                cRow = 8;
                // erow is 9, so the header blocks in the next loop span rows 8 and 9, matching the
                // two header rows of the day columns.
                erow = cRow + 1;
                // HdSt and HdEd give each header block's first and last column. Only 項目 spans two
                // columns (B:C); the others are single-column, two-row blocks. The three arrays
                // must stay the same length as the loop count.
                string[] HdSt = new[] { "A", "B", "D", "E", "F" };
                string[] HdEd = new[] { "A", "C", "D", "E", "F" };
                string[] HdNm = new[] { "No.", "項目", "違反内容", "違反", "努力義務" };
                // Five header blocks: A, B:C, D, E and F, each with its label written in row 8 and
                // merged down to row 9.
                for (int j = 0; j < 5; j++)
                {
                    ws1.Cell(HdSt[j] + cRow.ToString()).Value = HdNm[j];
                    ws1.Cell(HdSt[j] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws1.Cell(HdSt[j] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws1.Cell(HdSt[j] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    // For j = 1 this merges B8:C9; for the others, a single column over rows 8 and
                    // 9.
                    ws1.Range((HdSt[j] + cRow.ToString() + ":" + HdEd[j] + erow.ToString())).Merge();
                    ws1.Range((HdSt[j] + cRow.ToString() + ":" + HdEd[j] + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    ws1.Range((HdSt[j] + cRow.ToString() + ":" + HdEd[j] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                }

                // r = 0 writes row 8 with day numbers, r = 1 writes row 9 with weekday names. The
                // loop leaves cRow at 9, which the detail loop below relies on.
                for (int r = 0; r < 2; r++)
                {
                    cRow = 8 + r;
                    // erow equals cRow, so each day header cell is a one-row block.
                    erow = cRow;
                    for (int i = 1; i <= 31; i++)
                    {
                        // Slots past the end date hold empty strings in both arrays, so their
                        // header cells keep fill and border but show no text.
                        ws1.Cell(ColAry[i] + cRow.ToString()).Value = (r == 0 ? DTary31[i] : DTary3[i]);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                        // Gainsboro, darker than the WhiteSmoke label headers, sets the calendar
                        // part of the header apart.
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Fill.BackgroundColor = XLColor.Gainsboro;
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    }
                }

                // 10行目から明細。設定の s[0]→A(No.)、s[1]→B、s[2]→C、s[5]→D(違反内容)、s[6]→E(違反)、s[7]→F(努力義務)。
                string[] ItCol = new[] { "A", "B", "C", "D", "E", "F" };
                // ItCol and ItIdx are paired by index: A←s[0], B←s[1], C←s[2], D←s[5], E←s[6],
                // F←s[7]. s[3] and s[4] are not written anywhere.
                int[] ItIdx = new[] { 0, 1, 2, 5, 6, 7 };
                // B and D are left-aligned for their longer text; A, C, E and F are centred. The
                // order matches ItCol.
                XLAlignmentHorizontalValues[] ItAlign = new[] { XLAlignmentHorizontalValues.Center, XLAlignmentHorizontalValues.Left, XLAlignmentHorizontalValues.Center,
                                                                XLAlignmentHorizontalValues.Left, XLAlignmentHorizontalValues.Center, XLAlignmentHorizontalValues.Center };
                // The array allocated here is replaced by the first LookupConfig call.
                string[] s = new string[32];
                // cRow is 9 when this loop starts, left there by the r = 1 header pass. Item k,
                // counting from 0, lands in row 10 + k, so the 33 items fill rows 10 to 42.
                // Changing the header loops would shift every item row.
                foreach (int itno in ItAry)
                {
                    cRow++;
                    erow = cRow;
                    // Indexes up to 7 are read below. A shorter array throws
                    // IndexOutOfRangeException, which the outer catch reports, and then no file is
                    // saved.
                    s = lib.LookupConfig(itno);

                    // Writes the six label cells of this item row, all with WhiteSmoke fill and a
                    // thin border.
                    for (int j = 0; j < 6; j++)
                    {
                        // ItIdx[j] selects which lookup entry goes into column ItCol[j]; j = 3
                        // reads s[5] into D.
                        ws1.Cell(ItCol[j] + cRow.ToString()).Value = s[ItIdx[j]];
                        ws1.Cell(ItCol[j] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        // ItAlign[j] sets left or centre per column.
                        ws1.Cell(ItCol[j] + cRow.ToString()).Style.Alignment.Horizontal = ItAlign[j];
                        ws1.Cell(ItCol[j] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        // Merges from cRow to erow, which are equal here, so each label cell is a
                        // one-row block.
                        ws1.Range((ItCol[j] + cRow.ToString() + ":" + ItCol[j] + erow.ToString())).Merge();
                        ws1.Range((ItCol[j] + cRow.ToString() + ":" + ItCol[j] + erow.ToString())).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                        ws1.Range((ItCol[j] + cRow.ToString() + ":" + ItCol[j] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    }

                    // 各日は空の枠を書いてから、その日の記録を発生日・発生時刻順に上書きする（最後の記録の記号が残る）。
                    for (int i = 1; i <= 31; i++)
                    {
                        // The empty value and the cell style are written first, so a day with no
                        // records still shows a bordered, centred blank cell.
                        ws1.Cell(ColAry[i] + cRow.ToString()).Value = "";
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws1.Cell(ColAry[i] + cRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        // A one-row block per day cell; the thin outside border is what draws the
                        // grid, since gridlines are off.
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Merge();
                        ws1.Range((ColAry[i] + cRow.ToString() + ":" + ColAry[i] + erow.ToString())).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        // The filter is text: configno equals this item number and 発生日 equals the
                        // slot date as yyyy/MM/dd, both as quoted literals. The stored values must
                        // match that text form. The '/' is the current culture's date separator.
                        // The date comes from DTary, so slots past the end date are still looked
                        // up though their header is blank. A missing column makes Select throw,
                        // which the catch reports.
                        foreach (DataRow dr in dtberror.Select(("configno = '" + itno.ToString() + "' and 発生日 = '" + DTary[i].ToString("yyyy/MM/dd") + "'"), "発生日,発生時刻"))
                        {
                            // Only Value is set here; font, alignment and border came from the
                            // empty write above.
                            ws1.Cell(ColAry[i] + cRow.ToString()).Value = dr["symbol"].ToString();
                        }
                    }
                }


                // A memory stream receiving a first save of the workbook, disposed in the finally
                // below whatever happens to the saves.
                var bmso = new MemoryStream();


                try
                {
                    // The in-memory save serialises the whole workbook first. If it throws, the
                    // finally disposes the stream and the outer catch reports the error before any
                    // file is written.
                    workbook.SaveAs(bmso);

                    // Fixed prefix, driver text and today's local date as yyyyMMdd. Reruns for the
                    // same driver on the same day use the same name.
                    string sFilename = "違反・努力義務明細表_" + TBUnm.Text + "_" + DateTime.Now.ToString("yyyyMMdd") + ".xlsx";
                    string stPath = TBoutdir.Text;
                    // A trailing backslash is added when missing. An empty TBoutdir becomes a
                    // single backslash, which points at the root of the current drive.
                    if (stPath.EndsWith(@"\") == false)
                    {
                        stPath = stPath + @"\";
                        // The corrected folder is written back to TBoutdir, so later runs already
                        // see the backslash.
                        TBoutdir.Text = stPath;
                    }

                    // The file save. A missing folder, or a driver name with characters not
                    // allowed in file names, throws here and is reported by the catch.
                    workbook.SaveAs(stPath + sFilename);
                    // The message names only the file; the folder is whatever TBoutdir held.
                    MessageBox.Show("ダウンロードフォルダーに保存しました。 " + sFilename, "お知らせ", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                finally
                {
                    // bmso is assigned before this try, so the null check always passes.
                    if (bmso != null)
                        bmso.Dispose();
                }

            }
            catch(Exception ex)
            {
                // Shows the exception text with the title 作成できません and returns normally. The caller
                // gets no sign of failure.
                MessageBox.Show(ex.Message, "作成できません", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Success and error paths both leave the method here.
            return;

        }


    }




}
