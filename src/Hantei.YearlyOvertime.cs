/*
 * Builds a yearly overtime workbook with ClosedXML and saves it as an .xlsx file in the folder
 * named in TBoutdir. After checking the required text boxes, it turns the start date into twelve
 * month keys and writes the title and information rows. It then loads the rows for the office code
 * in TBsono into the shared dtuntensya table and, for each 運転者ID, sums that person's monthly
 * values from the shared dthantei table. Monthly totals are colored by threshold, and an annual
 * total over 57600 also sends an entry to lib.InsertErrorlist. Any exception along the way ends in
 * a message box instead of propagating.
 */
using Adoms;
using ClosedXML.Excel;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ADOMS
{
    /// <summary>
    /// Hantei.xaml の相互作用ロジック
    /// </summary>
    public partial class Hantei : Window
    {

        // 時間外労働時間年間表出力（結果）
        private void PrintRodoJikanY()
        {
            // Required-field guard. Only an exactly empty string is rejected, so text made of
            // spaces passes. Each check returns before any workbook or database work starts, so a
            // missing field leaves no partial file and no error-list entries.
            if (TBSosikinm.Text == "")
            {
                MessageBox.Show("会社名を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Second guard, in the same style as the first. The date parsing further down reads
            // TByst and TByed, so a value accepted here is not yet known to be a valid date.
            if (TBmst.Text == "")
            {
                MessageBox.Show("開始日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Third guard, in the same style. After these three checks, all remaining failures are
            // reported by the catch block at the end of the method rather than by a specific
            // warning.
            if (TBmed.Text == "")
            {
                MessageBox.Show("終了日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }


            // One try covers date parsing, layout, the database query, error-list inserts and
            // saving. A failure at any step skips the rest and shows the exception text in the
            // catch at the bottom.
            try
            {
                // wyed and wmed start as the year and month of the start date. The month loop then
                // advances them, so after the loop they no longer hold the start values.
                int wyed = 0;
                int wmed = 0;
                // Thirteen slots so that months can be addressed as 1 to 12. Slot 0 stays null and
                // is never read.
                string[] nengetsu = new string[13];
                // wymd is passed only to lib.InsertErrorlist. DateTime.Parse throws
                // FormatException on text it cannot read as a date, which sends control to the
                // catch block.
                DateTime wymd = DateTime.Parse(TByed.Text);
                // The parsed value is discarded. The call only ensures TByst holds a readable date
                // before the fixed-position Substring calls below slice it.
                DateTime.Parse(TByst.Text);
                // The year is taken from characters 0 to 3. For example, "2024/04/01" gives 2024.
                // A string shorter than seven characters throws ArgumentOutOfRangeException here
                // or on the next line.
                wyed = int.Parse(TByst.Text.Substring(0, 4));
                // The month is taken from characters 5 and 6, which assumes one separator after a
                // four-digit year. "2024/04/01" gives 4, while "2024/4/1" yields "4/", which
                // int.Parse rejects with a FormatException.
                wmed = int.Parse(TByst.Text.Substring(5, 2));
                // wNendo is fixed before the loop advances wyed, so it always shows the start
                // year. With a 2024/04 start it is "2024" even though the later months fall in
                // 2025.
                string wNendo = wyed.ToString("0000");
                // Fills nengetsu[1..12] with twelve consecutive "yyyyMM" keys, wrapping from December
                // to January of the next year. For example, a start of 2024/04 gives 202404 …
                // 202412, 202501 … 202503. Index 0 is never used, so month wc lines up with
                // nengetsu[wc].
                for (int wx = 1; wx <= 12; wx++)
                {
                    nengetsu[wx] = wyed.ToString("0000") + wmed.ToString("00");
                    if (wmed == 12)
                    {
                        wmed = 1;
                        wyed++;
                    }
                    else
                    {
                        wmed++;
                    }
                }
                // The whole workbook is built in memory. Nothing touches the disk until SaveAs
                // near the end, so an exception before then leaves no file behind.
                var wb = new XLWorkbook();
                // The sheet name is the same Japanese title that appears in the page header and in
                // cell B1.
                var wsheet = wb.Worksheets.Add("時間外労働時間年間表");
                // wEr is the current 1-based Excel row used to build addresses such as "B" + wEr.
                // wErCell2 is the bottom row of each vertical merge range.
                int wEr = 0;
                int wErCell2 = 0;
                wEr++;
                // The print layout is A4 landscape with half-unit left and right margins, so the
                // sixteen used columns can be printed across the page.
                wsheet.PageSetup.PaperSize = XLPaperSize.A4Paper;
                wsheet.PageSetup.PageOrientation = XLPageOrientation.Landscape;
                wsheet.PageSetup.Margins.Left = 0.5;
                wsheet.PageSetup.Margins.Right = 0.5;
                // The center header repeats the report title on every printed page.
                wsheet.PageSetup.Header.Center.AddText("時間外労働時間年間表", XLHFOccurrence.AllPages);
                // &P/&N and &D &T are Excel header codes. They expand to page number over page
                // count, and to the print date and time, when the sheet is printed.
                wsheet.PageSetup.Header.Left.AddText("&P/&N", XLHFOccurrence.AllPages);
                wsheet.PageSetup.Header.Right.AddText("&D &T", XLHFOccurrence.AllPages);
                // The font is set on the sheet-wide style before any cell is written, so every
                // cell below inherits Meiryo UI unless overridden.
                wsheet.Style.Font.FontName = "Meiryo UI";
                // Gridlines are hidden, so the only visible lines are the thin outside borders set
                // on each label and value cell.
                wsheet.ShowGridLines = false;
                // Columns A through AZ, fifty-two in all, get the same width of 14.2. Only columns
                // A to P receive content, so the rest just keep a uniform grid if someone types
                // beyond the table.
                wsheet.Column("A").Width = 14.2;
                wsheet.Column("B").Width = 14.2;
                wsheet.Column("C").Width = 14.2;
                wsheet.Column("D").Width = 14.2;
                wsheet.Column("E").Width = 14.2;
                wsheet.Column("F").Width = 14.2;
                wsheet.Column("G").Width = 14.2;
                wsheet.Column("H").Width = 14.2;
                wsheet.Column("I").Width = 14.2;
                wsheet.Column("J").Width = 14.2;
                wsheet.Column("K").Width = 14.2;
                wsheet.Column("L").Width = 14.2;
                wsheet.Column("M").Width = 14.2;
                wsheet.Column("N").Width = 14.2;
                wsheet.Column("O").Width = 14.2;
                wsheet.Column("P").Width = 14.2;
                wsheet.Column("Q").Width = 14.2;
                wsheet.Column("R").Width = 14.2;
                wsheet.Column("S").Width = 14.2;
                wsheet.Column("T").Width = 14.2;
                wsheet.Column("U").Width = 14.2;
                wsheet.Column("V").Width = 14.2;
                wsheet.Column("W").Width = 14.2;
                wsheet.Column("X").Width = 14.2;
                wsheet.Column("Y").Width = 14.2;
                wsheet.Column("Z").Width = 14.2;
                wsheet.Column("AA").Width = 14.2;
                wsheet.Column("AB").Width = 14.2;
                wsheet.Column("AC").Width = 14.2;
                wsheet.Column("AD").Width = 14.2;
                wsheet.Column("AE").Width = 14.2;
                wsheet.Column("AF").Width = 14.2;
                wsheet.Column("AG").Width = 14.2;
                wsheet.Column("AH").Width = 14.2;
                wsheet.Column("AI").Width = 14.2;
                wsheet.Column("AJ").Width = 14.2;
                wsheet.Column("AK").Width = 14.2;
                wsheet.Column("AL").Width = 14.2;
                wsheet.Column("AM").Width = 14.2;
                wsheet.Column("AN").Width = 14.2;
                wsheet.Column("AO").Width = 14.2;
                wsheet.Column("AP").Width = 14.2;
                wsheet.Column("AQ").Width = 14.2;
                wsheet.Column("AR").Width = 14.2;
                wsheet.Column("AS").Width = 14.2;
                wsheet.Column("AT").Width = 14.2;
                wsheet.Column("AU").Width = 14.2;
                wsheet.Column("AV").Width = 14.2;
                wsheet.Column("AW").Width = 14.2;
                wsheet.Column("AX").Width = 14.2;
                wsheet.Column("AY").Width = 14.2;
                wsheet.Column("AZ").Width = 14.2;
                // Row 1 holds the title in B, the fiscal-year label in G and the generation
                // timestamp in P.
                wEr = 1;
                wsheet.Cell("B" + wEr.ToString()).Value = "時間外労働時間年間表";
                wsheet.Cell("B" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(16);
                // For example, wNendo "2024" is shown as "2024年度".
                wsheet.Cell("G" + wEr.ToString()).Value = wNendo + "年度";
                wsheet.Cell("G" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(16);
                // This timestamp is fixed when the workbook is built. The header's &D &T differs
                // from it and shows the time of printing.
                wsheet.Cell("P" + wEr.ToString()).Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                wsheet.Cell("P" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(11);
                wsheet.Cell("P" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                // Row 2 is the first label and value pair. Labels use merged B:C with a WhiteSmoke
                // fill, and values use merged D:E with a border only.
                wEr++;
                wsheet.Cell("B" + wEr.ToString()).Value = "事業場";
                wsheet.Cell("B" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("B" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Range("B" + wEr.ToString() + ":C" + wEr.ToString()).Merge();
                wsheet.Range("B" + wEr.ToString() + ":C" + wEr.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                wsheet.Range("B" + wEr.ToString() + ":C" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // The organization name is the text checked by the first guard, so this cell is
                // never blank.
                wsheet.Cell("D" + wEr.ToString()).Value = TBSosikinm.Text;
                wsheet.Cell("D" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("D" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Range("D" + wEr.ToString() + ":E" + wEr.ToString()).Merge();
                wsheet.Range("D" + wEr.ToString() + ":E" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // Row 3 shows the start-date label and TBkisanbi as raw text. TBkisanbi is not
                // parsed or validated anywhere in this method.
                wEr++;
                wsheet.Cell("B" + wEr.ToString()).Value = "起算日";
                wsheet.Cell("B" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("B" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Range("B" + wEr.ToString() + ":C" + wEr.ToString()).Merge();
                wsheet.Range("B" + wEr.ToString() + ":C" + wEr.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                wsheet.Range("B" + wEr.ToString() + ":C" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                wsheet.Cell("D" + wEr.ToString()).Value = TBkisanbi.Text;
                wsheet.Cell("D" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("D" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Range("D" + wEr.ToString() + ":E" + wEr.ToString()).Merge();
                wsheet.Range("D" + wEr.ToString() + ":E" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // Only in "bu" mode is an extra information row added. This pushes the column
                // header and every data row down by one, because all later rows are counted from
                // wEr.
                if (strTypeMode == "bu")
                {
                    wEr++;
                    wsheet.Cell("B" + wEr.ToString()).Value = "乗務形態";
                    wsheet.Cell("B" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("B" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Range("B" + wEr.ToString() + ":C" + wEr.ToString()).Merge();
                    wsheet.Range("B" + wEr.ToString() + ":C" + wEr.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    wsheet.Range("B" + wEr.ToString() + ":C" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // Content is converted with ToString. If the control has no content, this
                    // throws NullReferenceException and the catch block aborts the report.
                    wsheet.Cell("D" + wEr.ToString()).Value = TBjmtype.Content.ToString();
                    wsheet.Cell("D" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("D" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Range("D" + wEr.ToString() + ":E" + wEr.ToString()).Merge();
                    wsheet.Range("D" + wEr.ToString() + ":E" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                }
                // Three increments leave two blank rows under the information block. The column
                // header lands on row 6, or on row 7 in "bu" mode.
                wEr++; wEr++; wEr++;
                // wErCell2 equals wEr here and again for every data row. As a result, every Merge
                // and range style below covers a single cell, and the header and each person take
                // exactly one row.
                wErCell2 = wEr;
                // Header column A. Every header cell gets the same font size, centering,
                // WhiteSmoke fill and thin border, so that style must be kept consistent if a
                // column is added.
                wsheet.Cell("A" + wEr.ToString()).Value = "運転者ID";
                wsheet.Cell("A" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("A" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Cell("A" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                wsheet.Range("A" + wEr.ToString() + ":A" + wErCell2.ToString()).Merge();
                wsheet.Range("A" + wEr.ToString() + ":A" + wErCell2.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                wsheet.Range("A" + wEr.ToString() + ":A" + wErCell2.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // Header column B holds the name label. Data rows fill it from the 運転者名 column of
                // dtuntensya.
                wsheet.Cell("B" + wEr.ToString()).Value = "運転者氏名";
                wsheet.Cell("B" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("B" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Cell("B" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                wsheet.Range("B" + wEr.ToString() + ":B" + wErCell2.ToString()).Merge();
                wsheet.Range("B" + wEr.ToString() + ":B" + wErCell2.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                wsheet.Range("B" + wEr.ToString() + ":B" + wErCell2.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // Columns C through N show nengetsu[1] to nengetsu[12] in order as "yyyyMM" text.
                // Data rows later use the same index-to-column mapping for monthly totals, so the
                // two blocks must stay aligned.
                wsheet.Cell("C" + wEr.ToString()).Value = nengetsu[1].ToString();
                wsheet.Cell("C" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("C" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Cell("C" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                wsheet.Range("C" + wEr.ToString() + ":C" + wErCell2.ToString()).Merge();
                wsheet.Range("C" + wEr.ToString() + ":C" + wErCell2.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                wsheet.Range("C" + wEr.ToString() + ":C" + wErCell2.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                wsheet.Cell("D" + wEr.ToString()).Value = nengetsu[2].ToString();
                wsheet.Cell("D" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("D" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Cell("D" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                wsheet.Range("D" + wEr.ToString() + ":D" + wErCell2.ToString()).Merge();
                wsheet.Range("D" + wEr.ToString() + ":D" + wErCell2.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                wsheet.Range("D" + wEr.ToString() + ":D" + wErCell2.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                wsheet.Cell("E" + wEr.ToString()).Value = nengetsu[3].ToString();
                wsheet.Cell("E" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("E" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Cell("E" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                wsheet.Range("E" + wEr.ToString() + ":E" + wErCell2.ToString()).Merge();
                wsheet.Range("E" + wEr.ToString() + ":E" + wErCell2.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                wsheet.Range("E" + wEr.ToString() + ":E" + wErCell2.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                wsheet.Cell("F" + wEr.ToString()).Value = nengetsu[4].ToString();
                wsheet.Cell("F" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("F" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Cell("F" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                wsheet.Range("F" + wEr.ToString() + ":F" + wErCell2.ToString()).Merge();
                wsheet.Range("F" + wEr.ToString() + ":F" + wErCell2.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                wsheet.Range("F" + wEr.ToString() + ":F" + wErCell2.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                wsheet.Cell("G" + wEr.ToString()).Value = nengetsu[5].ToString();
                wsheet.Cell("G" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("G" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Cell("G" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                wsheet.Range("G" + wEr.ToString() + ":G" + wErCell2.ToString()).Merge();
                wsheet.Range("G" + wEr.ToString() + ":G" + wErCell2.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                wsheet.Range("G" + wEr.ToString() + ":G" + wErCell2.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                wsheet.Cell("H" + wEr.ToString()).Value = nengetsu[6].ToString();
                wsheet.Cell("H" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("H" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Cell("H" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                // Columns H to L and N write their ranges as wEr:wEr, while the other columns use
                // wEr:wErCell2. With the two values equal, both forms address the same single
                // cell.
                wsheet.Range("H" + wEr.ToString() + ":H" + wEr.ToString()).Merge();
                wsheet.Range("H" + wEr.ToString() + ":H" + wEr.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                wsheet.Range("H" + wEr.ToString() + ":H" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                wsheet.Cell("I" + wEr.ToString()).Value = nengetsu[7].ToString();
                wsheet.Cell("I" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("I" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Cell("I" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                wsheet.Range("I" + wEr.ToString() + ":I" + wEr.ToString()).Merge();
                wsheet.Range("I" + wEr.ToString() + ":I" + wEr.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                wsheet.Range("I" + wEr.ToString() + ":I" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                wsheet.Cell("J" + wEr.ToString()).Value = nengetsu[8].ToString();
                wsheet.Cell("J" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("J" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Cell("J" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                wsheet.Range("J" + wEr.ToString() + ":J" + wEr.ToString()).Merge();
                wsheet.Range("J" + wEr.ToString() + ":J" + wEr.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                wsheet.Range("J" + wEr.ToString() + ":J" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                wsheet.Cell("K" + wEr.ToString()).Value = nengetsu[9].ToString();
                wsheet.Cell("K" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("K" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Cell("K" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                wsheet.Range("K" + wEr.ToString() + ":K" + wEr.ToString()).Merge();
                wsheet.Range("K" + wEr.ToString() + ":K" + wEr.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                wsheet.Range("K" + wEr.ToString() + ":K" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                wsheet.Cell("L" + wEr.ToString()).Value = nengetsu[10].ToString();
                wsheet.Cell("L" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("L" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Cell("L" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                wsheet.Range("L" + wEr.ToString() + ":L" + wEr.ToString()).Merge();
                wsheet.Range("L" + wEr.ToString() + ":L" + wEr.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                wsheet.Range("L" + wEr.ToString() + ":L" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                wsheet.Cell("M" + wEr.ToString()).Value = nengetsu[11].ToString();
                wsheet.Cell("M" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("M" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Cell("M" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                wsheet.Range("M" + wEr.ToString() + ":M" + wErCell2.ToString()).Merge();
                wsheet.Range("M" + wEr.ToString() + ":M" + wErCell2.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                wsheet.Range("M" + wEr.ToString() + ":M" + wErCell2.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // Column N holds the twelfth month key. With a 2024/04 start it reads "202503".
                wsheet.Cell("N" + wEr.ToString()).Value = nengetsu[12].ToString();
                wsheet.Cell("N" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("N" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Cell("N" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                wsheet.Range("N" + wEr.ToString() + ":N" + wEr.ToString()).Merge();
                wsheet.Range("N" + wEr.ToString() + ":N" + wEr.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                wsheet.Range("N" + wEr.ToString() + ":N" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // Column O holds the annual total of the twelve monthly sums.
                wsheet.Cell("O" + wEr.ToString()).Value = "年合計";
                wsheet.Cell("O" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                wsheet.Cell("O" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wsheet.Cell("O" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                wsheet.Range("O" + wEr.ToString() + ":O" + wEr.ToString()).Merge();
                wsheet.Range("O" + wEr.ToString() + ":O" + wEr.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                wsheet.Range("O" + wEr.ToString() + ":O" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // In "tk" mode, column P keeps its fill and border but has empty text. The header
                // therefore still spans A to P, and the matching data cells below are also blank.
                if (strTypeMode != "tk")
                {
                    wsheet.Cell("P" + wEr.ToString()).Value = "年残時間";
                    wsheet.Cell("P" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("P" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Cell("P" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    wsheet.Range("P" + wEr.ToString() + ":P" + wEr.ToString()).Merge();
                    wsheet.Range("P" + wEr.ToString() + ":P" + wEr.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    wsheet.Range("P" + wEr.ToString() + ":P" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                }
                else
                {
                    wsheet.Cell("P" + wEr.ToString()).Value = "";
                    wsheet.Cell("P" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("P" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Cell("P" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    wsheet.Range("P" + wEr.ToString() + ":P" + wEr.ToString()).Merge();
                    wsheet.Range("P" + wEr.ToString() + ":P" + wEr.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    wsheet.Range("P" + wEr.ToString() + ":P" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                }
                // dtuntensya is shared with the rest of the class. Clearing it first keeps rows
                // from an earlier call from being printed again.
                dtuntensya.Clear();
                // A new Context is created for each run and stored in the ent field, then disposed
                // once the query result has been copied.
                ent = new Context();
                // Only rows whose Sono equals TBsono.Text exactly are loaded. ToList runs the
                // query at once, so the result in Vuntensyas no longer needs the open context.
                Vuntensyas = ent.Vuntensya.Where(t => t.Sono.Equals(TBsono.Text)).OrderByDescending(t => t.Uid).ToList();
                // Each query result is copied into a new DataRow of dtuntensya, filled by position
                // from 0 to 7.
                foreach (var rec in Vuntensyas)
                {
                    DataRow dr = dtuntensya.NewRow();
                    // Positions 0 to 2 are always written. rec.Unm.ToString() and
                    // rec.Sono.ToString() throw on a null value, which would stop the whole report
                    // through the catch block.
                    dr[0] = rec.Uid.ToString();
                    dr[1] = rec.Unm.ToString();
                    dr[2] = rec.Sono.ToString();
                    // Optional values are copied only when they are non-null and their text is
                    // non-empty. Otherwise the cell keeps the DataTable default of DBNull rather
                    // than an empty string.
                    if (rec.kid != null)
                    {
                        if (rec.kid.ToString() != "")
                        {
                            dr[3] = rec.kid.ToString();
                        }

                    }
                    if (rec.knm != null)
                    {
                        if (rec.knm.ToString() != "")
                        {
                            dr[4] = rec.knm.ToString();
                        }
                    }
                    if (rec.jid != null)
                    {
                        if (rec.jid.ToString() != "")
                        {
                            dr[5] = rec.jid.ToString();
                        }
                    }
                    if (rec.jnm != null)
                    {
                        if (rec.jnm.ToString() != "")
                        {
                            dr[6] = rec.jnm.ToString();
                        }
                    }
                    // The same null-and-empty rule applies to hrtmgokei at position 7. This value
                    // is stored but not read by the rest of this method.
                    if (rec.hrtmgokei != null)
                    {
                        if (rec.hrtmgokei.ToString() != "")
                        {
                            dr[7] = rec.hrtmgokei.ToString();
                        }
                    }
                    // Rows are added in the query's descending Uid order. The loop below re-sorts
                    // them, so this order does not reach the sheet.
                    dtuntensya.Rows.Add(dr);
                }
                // The context is disposed only on the normal path. An exception inside the copy
                // loop skips this line.
                ent.Dispose();
                // An empty filter selects every row, and the sort string orders them ascending by
                // the 運転者ID column. This replaces the descending Uid order from the query.
                foreach (DataRow rowh in dtuntensya.Select("", "運転者ID"))
                {
                    // Each person gets the next sheet row directly under the header, with no
                    // spacing between people.
                    wEr++;
                    wErCell2 = wEr;
                    // The per-person arrays are created fresh on each pass, so no totals or colors
                    // carry over from the previous person. Index 0 is unused, matching nengetsu.
                    int[] intGokeiNen = new int[13];
                    int[] intPic = new int[13];
                    // Annual accumulators and flags are also reset per person. intErSansyouP and
                    // intErSansyouP3B use 4 to mean that the annual column should turn red.
                    int intGokeiNenAll = 0;
                    int intErSansyouP = 0;
                    int intNenZan = 0;
                    int intErSansyouP3B = 0;
                    // These counters record how many of the twelve months passed each threshold.
                    // Because the checks below are not else-if, a month that passes 6000
                    // increments all four counters.
                    int wkyud78 = 0;
                    int wkyud108 = 0;
                    int wkyud144 = 0;
                    int wkyud168 = 0;
                    // For each of the twelve month keys, this person's rows are read from dthantei
                    // and their monthly sum is set.
                    for (int wc = 1; wc <= 12; wc++)
                    {
                        intGokeiNen[wc] = 0;
                        intPic[wc] = 0;
                        // Rows are matched on both the 年月 key and the person's 運転者ID. The second
                        // sort key, 日付, orders rows within the month, but the sum does not depend
                        // on that order.
                        foreach (var rowh2 in dthantei.Select("年月 = '" + nengetsu[wc].ToString() + "' and 運転者ID = '" + rowh["運転者ID"].ToString() + "'", "運転者ID,日付"))
                        {
                            // Rows with an empty 労働時間8H越え value add nothing. Each non-empty value
                            // is converted by lib.CalcTPosM and added, so a month with no matching
                            // rows stays 0.
                            if (rowh2["労働時間8H越え"].ToString() != "")
                            {
                                intGokeiNen[wc] = intGokeiNen[wc] + lib.CalcTPosM(rowh2["労働時間8H越え"].ToString());
                            }
                        }
                        // The four checks run in ascending order and each overwrites intPic, so
                        // the last one passed decides the color level. For example, 5000 passes
                        // 2700, 3600 and 4800 but not 6000, so intPic becomes 3 and three counters
                        // grow by one.
                        if (intGokeiNen[wc] > 2700)
                        {
                            intPic[wc] = 1;
                            wkyud78 = wkyud78 + 1;
                        }
                        // Every comparison is strictly greater-than. A month of exactly 3600 stays
                        // at level 1, provided it passed 2700.
                        if (intGokeiNen[wc] > 3600)
                        {
                            intPic[wc] = 2;
                            wkyud108 = wkyud108 + 1;
                        }
                        if (intGokeiNen[wc] > 4800)
                        {
                            intPic[wc] = 3;
                            wkyud144 = wkyud144 + 1;
                        }
                        // Level 4 is the highest. There is no cap above 6000, so any larger sum is
                        // also shown in red.
                        if (intGokeiNen[wc] > 6000)
                        {
                            intPic[wc] = 4;
                            wkyud168 = wkyud168 + 1;
                        }
                        // The annual total adds the raw monthly sums, not the color levels. Twelve
                        // months of 5000 give 60000.
                        intGokeiNenAll = intGokeiNenAll + intGokeiNen[wc];
                    }
                    // The limit is exclusive. A total of exactly 57600 raises no flag and leaves a
                    // remaining value of 0.
                    if (intGokeiNenAll > 57600)
                    {
                        intErSansyouP = 4;
                        // One error-list entry is written per person over the limit. It carries
                        // the person's ID and name, the parsed end date, the fiscal-year string,
                        // office code, organization name and start-date text. Because this happens
                        // before the file is saved, a later save failure does not remove the
                        // entry.
                        lib.InsertErrorlist("Y", rowh["運転者ID"].ToString(), wymd,
                            wNendo, 17, TBsono.Text, 1, "×",
                            "", TBSosikinm.Text, rowh["運転者名"].ToString(), TBkisanbi.Text,
                            "", "");
                    }
                    // 年残時間計算
                    intNenZan = 57600 - intGokeiNenAll;
                    // A negative remainder occurs exactly when the annual total exceeds 57600, so
                    // this flag and intErSansyouP are always set together.
                    if (intNenZan < 0)
                    {
                        intErSansyouP3B = 4;
                    }
                    // The person's ID and name come from the sorted dtuntensya row. They use the
                    // same WhiteSmoke fill as the header so that the key columns stand out from
                    // the values.
                    wsheet.Cell("A" + wEr.ToString()).Value = rowh["運転者ID"].ToString();
                    wsheet.Cell("A" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("A" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Cell("A" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    wsheet.Range("A" + wEr.ToString() + ":A" + wErCell2.ToString()).Merge();
                    wsheet.Range("A" + wEr.ToString() + ":A" + wErCell2.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    wsheet.Range("A" + wEr.ToString() + ":A" + wErCell2.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    wsheet.Cell("B" + wEr.ToString()).Value = rowh["運転者名"].ToString();
                    wsheet.Cell("B" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("B" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Cell("B" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    wsheet.Range("B" + wEr.ToString() + ":B" + wErCell2.ToString()).Merge();
                    wsheet.Range("B" + wEr.ToString() + ":B" + wErCell2.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    wsheet.Range("B" + wEr.ToString() + ":B" + wErCell2.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // Each month cell shows lib.SetHHMM2 of that month's sum, with the border set
                    // before the color. Columns C to N map to months 1 to 12, in the same order as
                    // the header keys.
                    wsheet.Cell("C" + wEr.ToString()).Value = lib.SetHHMM2(intGokeiNen[1]);
                    wsheet.Cell("C" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("C" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Cell("C" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    wsheet.Range("C" + wEr.ToString() + ":C" + wErCell2.ToString()).Merge();
                    wsheet.Range("C" + wEr.ToString() + ":C" + wErCell2.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // Color levels map as follows: 1 is green, 2 is blue, 3 is tomato and 4 is
                    // red. Level 0 matches no branch, so the cell keeps the default font color.
                    if (intPic[1] == 1)
                    {
                        wsheet.Range("C" + wEr.ToString() + ":C" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Green;
                    }
                    if (intPic[1] == 2)
                    {
                        wsheet.Range("C" + wEr.ToString() + ":C" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intPic[1] == 3)
                    {
                        wsheet.Range("C" + wEr.ToString() + ":C" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Tomato;
                    }
                    if (intPic[1] == 4)
                    {
                        wsheet.Range("C" + wEr.ToString() + ":C" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Red;
                    }
                    // Month 2 goes in column D, using the same write, border and color steps as
                    // month 1.
                    wsheet.Cell("D" + wEr.ToString()).Value = lib.SetHHMM2(intGokeiNen[2]);
                    wsheet.Cell("D" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("D" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Cell("D" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    wsheet.Range("D" + wEr.ToString() + ":D" + wErCell2.ToString()).Merge();
                    wsheet.Range("D" + wEr.ToString() + ":D" + wErCell2.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intPic[2] == 1)
                    {
                        wsheet.Range("D" + wEr.ToString() + ":D" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Green;
                    }
                    if (intPic[2] == 2)
                    {
                        wsheet.Range("D" + wEr.ToString() + ":D" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intPic[2] == 3)
                    {
                        wsheet.Range("D" + wEr.ToString() + ":D" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Tomato;
                    }
                    if (intPic[2] == 4)
                    {
                        wsheet.Range("D" + wEr.ToString() + ":D" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Red;
                    }
                    // Month 3 goes in column E, repeating the same pattern.
                    wsheet.Cell("E" + wEr.ToString()).Value = lib.SetHHMM2(intGokeiNen[3]);
                    wsheet.Cell("E" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("E" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Cell("E" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    wsheet.Range("E" + wEr.ToString() + ":E" + wErCell2.ToString()).Merge();
                    wsheet.Range("E" + wEr.ToString() + ":E" + wErCell2.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intPic[3] == 1)
                    {
                        wsheet.Range("E" + wEr.ToString() + ":E" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Green;
                    }
                    if (intPic[3] == 2)
                    {
                        wsheet.Range("E" + wEr.ToString() + ":E" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intPic[3] == 3)
                    {
                        wsheet.Range("E" + wEr.ToString() + ":E" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Tomato;
                    }
                    if (intPic[3] == 4)
                    {
                        wsheet.Range("E" + wEr.ToString() + ":E" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Red;
                    }
                    wsheet.Cell("F" + wEr.ToString()).Value = lib.SetHHMM2(intGokeiNen[4]);
                    wsheet.Cell("F" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("F" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Cell("F" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    wsheet.Range("F" + wEr.ToString() + ":F" + wErCell2.ToString()).Merge();
                    wsheet.Range("F" + wEr.ToString() + ":F" + wErCell2.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intPic[4] == 1)
                    {
                        wsheet.Range("F" + wEr.ToString() + ":F" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Green;
                    }
                    if (intPic[4] == 2)
                    {
                        wsheet.Range("F" + wEr.ToString() + ":F" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intPic[4] == 3)
                    {
                        wsheet.Range("F" + wEr.ToString() + ":F" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Tomato;
                    }
                    if (intPic[4] == 4)
                    {
                        wsheet.Range("F" + wEr.ToString() + ":F" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Red;
                    }
                    wsheet.Cell("G" + wEr.ToString()).Value = lib.SetHHMM2(intGokeiNen[5]);
                    wsheet.Cell("G" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("G" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Cell("G" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    wsheet.Range("G" + wEr.ToString() + ":G" + wErCell2.ToString()).Merge();
                    wsheet.Range("G" + wEr.ToString() + ":G" + wErCell2.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intPic[5] == 1)
                    {
                        wsheet.Range("G" + wEr.ToString() + ":G" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Green;
                    }
                    if (intPic[5] == 2)
                    {
                        wsheet.Range("G" + wEr.ToString() + ":G" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intPic[5] == 3)
                    {
                        wsheet.Range("G" + wEr.ToString() + ":G" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Tomato;
                    }
                    if (intPic[5] == 4)
                    {
                        wsheet.Range("G" + wEr.ToString() + ":G" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Red;
                    }
                    // Month 6 goes in column H. Its merge and border use wEr:wEr and its color
                    // uses wEr:wErCell2, which is the same cell here.
                    wsheet.Cell("H" + wEr.ToString()).Value = lib.SetHHMM2(intGokeiNen[6]);
                    wsheet.Cell("H" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("H" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Cell("H" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    wsheet.Range("H" + wEr.ToString() + ":H" + wEr.ToString()).Merge();
                    wsheet.Range("H" + wEr.ToString() + ":H" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intPic[6] == 1)
                    {
                        wsheet.Range("H" + wEr.ToString() + ":H" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Green;
                    }
                    if (intPic[6] == 2)
                    {
                        wsheet.Range("H" + wEr.ToString() + ":H" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intPic[6] == 3)
                    {
                        wsheet.Range("H" + wEr.ToString() + ":H" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Tomato;
                    }
                    if (intPic[6] == 4)
                    {
                        wsheet.Range("H" + wEr.ToString() + ":H" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Red;
                    }
                    // Month 7 goes in column I, with the same mixed range forms as column H.
                    wsheet.Cell("I" + wEr.ToString()).Value = lib.SetHHMM2(intGokeiNen[7]);
                    wsheet.Cell("I" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("I" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Cell("I" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    wsheet.Range("I" + wEr.ToString() + ":I" + wEr.ToString()).Merge();
                    wsheet.Range("I" + wEr.ToString() + ":I" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intPic[7] == 1)
                    {
                        wsheet.Range("I" + wEr.ToString() + ":I" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Green;
                    }
                    if (intPic[7] == 2)
                    {
                        wsheet.Range("I" + wEr.ToString() + ":I" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intPic[7] == 3)
                    {
                        wsheet.Range("I" + wEr.ToString() + ":I" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Tomato;
                    }
                    if (intPic[7] == 4)
                    {
                        wsheet.Range("I" + wEr.ToString() + ":I" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Red;
                    }
                    wsheet.Cell("J" + wEr.ToString()).Value = lib.SetHHMM2(intGokeiNen[8]);
                    wsheet.Cell("J" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("J" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Cell("J" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    wsheet.Range("J" + wEr.ToString() + ":J" + wEr.ToString()).Merge();
                    wsheet.Range("J" + wEr.ToString() + ":J" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intPic[8] == 1)
                    {
                        wsheet.Range("J" + wEr.ToString() + ":J" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Green;
                    }
                    if (intPic[8] == 2)
                    {
                        wsheet.Range("J" + wEr.ToString() + ":J" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intPic[8] == 3)
                    {
                        wsheet.Range("J" + wEr.ToString() + ":J" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Tomato;
                    }
                    if (intPic[8] == 4)
                    {
                        wsheet.Range("J" + wEr.ToString() + ":J" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Red;
                    }
                    wsheet.Cell("K" + wEr.ToString()).Value = lib.SetHHMM2(intGokeiNen[9]);
                    wsheet.Cell("K" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("K" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Cell("K" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    wsheet.Range("K" + wEr.ToString() + ":K" + wEr.ToString()).Merge();
                    wsheet.Range("K" + wEr.ToString() + ":K" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intPic[9] == 1)
                    {
                        wsheet.Range("K" + wEr.ToString() + ":K" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Green;
                    }
                    if (intPic[9] == 2)
                    {
                        wsheet.Range("K" + wEr.ToString() + ":K" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intPic[9] == 3)
                    {
                        wsheet.Range("K" + wEr.ToString() + ":K" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Tomato;
                    }
                    if (intPic[9] == 4)
                    {
                        wsheet.Range("K" + wEr.ToString() + ":K" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Red;
                    }
                    wsheet.Cell("L" + wEr.ToString()).Value = lib.SetHHMM2(intGokeiNen[10]);
                    wsheet.Cell("L" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("L" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Cell("L" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    wsheet.Range("L" + wEr.ToString() + ":L" + wEr.ToString()).Merge();
                    wsheet.Range("L" + wEr.ToString() + ":L" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intPic[10] == 1)
                    {
                        wsheet.Range("L" + wEr.ToString() + ":L" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Green;
                    }
                    if (intPic[10] == 2)
                    {
                        wsheet.Range("L" + wEr.ToString() + ":L" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intPic[10] == 3)
                    {
                        wsheet.Range("L" + wEr.ToString() + ":L" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Tomato;
                    }
                    if (intPic[10] == 4)
                    {
                        wsheet.Range("L" + wEr.ToString() + ":L" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Red;
                    }
                    // Month 11 goes in column M, which uses wErCell2 for its merge like columns C
                    // to G.
                    wsheet.Cell("M" + wEr.ToString()).Value = lib.SetHHMM2(intGokeiNen[11]);
                    wsheet.Cell("M" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("M" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Cell("M" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    wsheet.Range("M" + wEr.ToString() + ":M" + wErCell2.ToString()).Merge();
                    wsheet.Range("M" + wEr.ToString() + ":M" + wErCell2.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intPic[11] == 1)
                    {
                        wsheet.Range("M" + wEr.ToString() + ":M" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Green;
                    }
                    if (intPic[11] == 2)
                    {
                        wsheet.Range("M" + wEr.ToString() + ":M" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intPic[11] == 3)
                    {
                        wsheet.Range("M" + wEr.ToString() + ":M" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Tomato;
                    }
                    if (intPic[11] == 4)
                    {
                        wsheet.Range("M" + wEr.ToString() + ":M" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Red;
                    }
                    // Month 12 goes in column N, the last monthly column before the annual total.
                    wsheet.Cell("N" + wEr.ToString()).Value = lib.SetHHMM2(intGokeiNen[12]);
                    wsheet.Cell("N" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("N" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Cell("N" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    wsheet.Range("N" + wEr.ToString() + ":N" + wEr.ToString()).Merge();
                    wsheet.Range("N" + wEr.ToString() + ":N" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intPic[12] == 1)
                    {
                        wsheet.Range("N" + wEr.ToString() + ":N" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Green;
                    }
                    if (intPic[12] == 2)
                    {
                        wsheet.Range("N" + wEr.ToString() + ":N" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intPic[12] == 3)
                    {
                        wsheet.Range("N" + wEr.ToString() + ":N" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Tomato;
                    }
                    if (intPic[12] == 4)
                    {
                        wsheet.Range("N" + wEr.ToString() + ":N" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Red;
                    }
                    // The annual total goes in column O. It turns red only when it exceeded 57600,
                    // for example 60000; the monthly levels play no part.
                    wsheet.Cell("O" + wEr.ToString()).Value = lib.SetHHMM2(intGokeiNenAll);
                    wsheet.Cell("O" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    wsheet.Cell("O" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    wsheet.Cell("O" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    wsheet.Range("O" + wEr.ToString() + ":O" + wEr.ToString()).Merge();
                    wsheet.Range("O" + wEr.ToString() + ":O" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intErSansyouP == 4)
                    {
                        wsheet.Range("O" + wEr.ToString() + ":O" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Red;
                    }
                    // Column P is filled only outside "tk" mode, matching the header decision
                    // above.
                    if (strTypeMode != "tk")
                    {
                        // The remainder is negated so that SetHHMM2 always receives a non-negative
                        // number, and the minus sign is added as text. For example, a total of
                        // 60000 gives -2400, which is shown as "-" followed by SetHHMM2(2400).
                        if (intNenZan < 0)
                        {
                            intNenZan = intNenZan * -1;
                            wsheet.Cell("P" + wEr.ToString()).Value = "-" + lib.SetHHMM2(intNenZan);
                        }
                        else
                        {
                            // A zero or positive remainder is formatted directly. A total of 50000
                            // shows SetHHMM2(7600).
                            wsheet.Cell("P" + wEr.ToString()).Value = lib.SetHHMM2(intNenZan);
                        }
                        wsheet.Cell("P" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        wsheet.Cell("P" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        wsheet.Cell("P" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        wsheet.Range("P" + wEr.ToString() + ":P" + wEr.ToString()).Merge();
                        wsheet.Range("P" + wEr.ToString() + ":P" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        // The remainder turns red when the annual limit was exceeded, so in that
                        // case both O and P are red.
                        if (intErSansyouP3B == 4)
                        {
                            wsheet.Range("P" + wEr.ToString() + ":P" + wErCell2.ToString()).Style.Font.FontColor = XLColor.Red;
                        }
                    }
                    else
                    {
                        // In "tk" mode the remainder cell stays empty but keeps its border, so the
                        // table outline still reaches column P.
                        wsheet.Cell("P" + wEr.ToString()).Value = "";
                        wsheet.Cell("P" + wEr.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        wsheet.Cell("P" + wEr.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        wsheet.Cell("P" + wEr.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        wsheet.Range("P" + wEr.ToString() + ":P" + wEr.ToString()).Merge();
                        wsheet.Range("P" + wEr.ToString() + ":P" + wEr.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    }
                }
                // The stream is disposed in the finally block below, whether or not either save
                // succeeds.
                MemoryStream stream = new MemoryStream();
                try
                {
                    // The workbook is serialized to the in-memory stream first. An exception here
                    // stops the method before any file is written.
                    wb.SaveAs(stream);
                    //ファイル名設定
                    string wFileName = "時間外労働時間年間表_" + TBUnm.Text + "_" + DateTime.Now.ToString("yyyyMMdd") + ".xlsx";
                    // The output folder is taken as typed. A trailing backslash is added when
                    // missing, and the corrected path is written back into TBoutdir so the field
                    // shows it.
                    string wFileNameDir = TBoutdir.Text;
                    if (!wFileNameDir.EndsWith(@"\"))
                    {
                        wFileNameDir = wFileNameDir + @"\";
                        TBoutdir.Text = wFileNameDir;
                    }
                    // The file name combines the report title, TBUnm.Text and today's date as
                    // yyyyMMdd. Two runs on the same day with the same TBUnm.Text therefore target
                    // the same path.
                    wb.SaveAs(wFileNameDir + wFileName);
                    // The message reports only the file name, not the folder taken from TBoutdir.
                    MessageBox.Show("ダウンロードフォルダーに保存しました。 " + wFileName, "お知らせ",
                                      MessageBoxButton.OK, MessageBoxImage.Information);
                }
                finally
                {
                    // A save failure still passes through this disposal before reaching the outer
                    // catch.
                    if (stream != null) stream.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Every failure from parsing to saving ends here with the exception text in an
                // error box. Error-list entries inserted earlier in the run are not reverted.
                MessageBox.Show(ex.Message, "作成できません", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

    }
}
