/*
 * Builds an Excel workbook listing a driver's violation and effort-obligation records and saves it
 * as an .xlsx file in the folder typed into the output-directory box. PrintError first checks the
 * driver, company, start date and end date boxes, then writes a title block, a three-row driver
 * summary, a one-row column header and one line per row of the form's dtberror table, sorted by
 * 発生日. Everything after the checks runs inside one try block, so any exception from reading data
 * or writing the file ends the run with a message box instead of propagating.
 */
using System;
using System.Data;
using System.IO;
using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using ClosedXML.Excel;

namespace ADOMS {
    public partial class Hantei : Window {
        /// <summary>
        /// Checks the input boxes, lays out the sheet from fixed cell addresses, fills it from
        /// dtberror, then writes the file. It returns nothing; success or failure is reported only
        /// through message boxes.
        /// </summary>
        private void PrintError() {
            // The four checks run in order and stop at the first empty box, so the user learns of
            // one missing field per attempt. Only an exactly empty string fails; a box holding
            // spaces passes. TBmed is checked here but not read further down in this method.
            if (TBUnm.Text == "") {
                MessageBox.Show("運転者を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (TBSosikinm.Text == "") {
                MessageBox.Show("会社名を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (TBmst.Text == "") {
                MessageBox.Show("開始日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (TBmed.Text == "") {
                MessageBox.Show("終了日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Everything from here on is guarded by a single catch. A short start date, a missing
            // DataRow column or a file-system error all end up in the same error dialog.
            try {
                var wb = new XLWorkbook();
                var ws = wb.Worksheets.Add("違反・努力義務明細表一覧");

                // cntRow is the 1-based worksheet row currently being written. Every cell address
                // below is built by appending it to a column letter, so the order of its
                // increments fixes the whole layout.
                var cntRow = 0;
                // Holds the row where the column header ends. Header ranges are built from cntRow
                // to this row.
                var cntRowhead = 0;
                cntRow++;
                // Page setup and headers apply to every printed page: A4 landscape with half-unit
                // side margins.
                ws.PageSetup.PaperSize = XLPaperSize.A4Paper;
                ws.PageSetup.PageOrientation = XLPageOrientation.Landscape;
                ws.PageSetup.Margins.Left = 0.5;
                ws.PageSetup.Margins.Right = 0.5;
                ws.PageSetup.Header.Center.AddText("違反・努力義務明細表一覧", XLHFOccurrence.AllPages);
                // &P and &N are Excel header codes for the current page number and the total page
                // count, so the left header prints as page/total.
                ws.PageSetup.Header.Left.AddText("&P/&N", XLHFOccurrence.AllPages);
                // &D and &T are Excel codes for the print date and time, filled in when the sheet
                // is printed. Cell I1 below instead holds the creation time as fixed text.
                ws.PageSetup.Header.Right.AddText("&D &T", XLHFOccurrence.AllPages);
                // The font and hidden gridlines are set on the whole sheet, so cells written later
                // inherit Meiryo UI unless a cell's style overrides it.
                ws.Style.Font.FontName = "Meiryo UI";
                ws.ShowGridLines = false;
                // Widths are in Excel character units. Column J is widened to 100.2 because it
                // takes the free-text reason written last in each data row. Columns K through AZ
                // get a uniform width although nothing below writes to them.
                ws.Column("A").Width = 5.2;
                ws.Column("B").Width = 14.2;
                ws.Column("C").Width = 20.2;
                ws.Column("D").Width = 30.2;
                ws.Column("E").Width = 14.2;
                ws.Column("F").Width = 14.2;
                ws.Column("G").Width = 14.2;
                ws.Column("H").Width = 14.2;
                ws.Column("I").Width = 14.2;
                ws.Column("J").Width = 100.2;
                ws.Column("K").Width = 14.2;
                ws.Column("L").Width = 14.2;
                ws.Column("M").Width = 14.2;
                ws.Column("N").Width = 14.2;
                ws.Column("O").Width = 14.2;
                ws.Column("P").Width = 14.2;
                ws.Column("Q").Width = 14.2;
                ws.Column("R").Width = 14.2;
                ws.Column("S").Width = 14.2;
                ws.Column("T").Width = 14.2;
                ws.Column("U").Width = 14.2;
                ws.Column("V").Width = 14.2;
                ws.Column("W").Width = 14.2;
                ws.Column("X").Width = 14.2;
                ws.Column("Y").Width = 14.2;
                ws.Column("Z").Width = 14.2;
                ws.Column("AA").Width = 14.2;
                ws.Column("AB").Width = 14.2;
                ws.Column("AC").Width = 14.2;
                ws.Column("AD").Width = 14.2;
                ws.Column("AE").Width = 14.2;
                ws.Column("AF").Width = 14.2;
                ws.Column("AG").Width = 14.2;
                ws.Column("AH").Width = 14.2;
                ws.Column("AI").Width = 14.2;
                ws.Column("AJ").Width = 14.2;
                ws.Column("AK").Width = 14.2;
                ws.Column("AL").Width = 14.2;
                ws.Column("AM").Width = 14.2;
                ws.Column("AN").Width = 14.2;
                ws.Column("AO").Width = 14.2;
                ws.Column("AP").Width = 14.2;
                ws.Column("AQ").Width = 14.2;
                ws.Column("AR").Width = 14.2;
                ws.Column("AS").Width = 14.2;
                ws.Column("AT").Width = 14.2;
                ws.Column("AU").Width = 14.2;
                ws.Column("AV").Width = 14.2;
                ws.Column("AW").Width = 14.2;
                ws.Column("AX").Width = 14.2;
                ws.Column("AY").Width = 14.2;
                ws.Column("AZ").Width = 14.2;

                // Row 1 is the title line: title in B1, report month in F1, creation time in I1.
                cntRow = 1;
                ws.Cell("B" + cntRow.ToString()).Value = "違反・努力義務個人明細表一覧";
                ws.Cell("B" + cntRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(16);
                // Takes characters 0–3 and 5–6 of the start date, so input shaped like YYYY/MM/DD
                // becomes "YYYY 年 MM月". Any text shorter than seven characters makes Substring
                // throw ArgumentOutOfRangeException, which the catch below shows as an error.
                ws.Cell("F" + cntRow.ToString()).Value = TBmst.Text.Substring(0, 4) + " 年 " + TBmst.Text.Substring(5, 2) + "月";
                ws.Cell("F" + cntRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(16);
                // The current time is stored as formatted text, not as an Excel date, so it will
                // not be recalculated or reformatted in Excel.
                ws.Cell("I" + cntRow.ToString()).Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                ws.Cell("I" + cntRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(11);
                ws.Cell("I" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;

                // Rows 3 to 5 hold label/value pairs. Each label spans merged B:C with a light
                // fill, and the value sits in D. Row 2 is left blank.
                cntRow += 2;
                ws.Cell("B" + cntRow.ToString()).Value = "事業場";
                ws.Cell("B" + cntRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                // Merging B:C makes the label look like one cell. The fill and border are applied
                // to the whole range so they cover both merged cells.
                ws.Range("B" + cntRow.ToString() + ":C" + cntRow.ToString()).Merge();
                ws.Range("B" + cntRow.ToString() + ":C" + cntRow.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("B" + cntRow.ToString() + ":C" + cntRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The value cell is merged and bordered as a one-cell range, so each value gets
                // its own thin box next to its label.
                ws.Cell("D" + cntRow.ToString()).Value = TBSosikinm.Text;
                ws.Cell("D" + cntRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + cntRow.ToString() + ":D" + cntRow.ToString()).Merge();
                ws.Range("D" + cntRow.ToString() + ":D" + cntRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Row 4 shows the driver name exactly as typed. The same text is reused later in
                // the file name.
                cntRow++;
                ws.Cell("B" + cntRow.ToString()).Value = "氏名";
                ws.Cell("B" + cntRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + cntRow.ToString() + ":C" + cntRow.ToString()).Merge();
                ws.Range("B" + cntRow.ToString() + ":C" + cntRow.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("B" + cntRow.ToString() + ":C" + cntRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("D" + cntRow.ToString()).Value = TBUnm.Text;
                ws.Cell("D" + cntRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + cntRow.ToString() + ":D" + cntRow.ToString()).Merge();
                ws.Range("D" + cntRow.ToString() + ":D" + cntRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;


                // Row 5 shows 起算日 from TBkisanbi. Unlike the four fields checked above, this box
                // may be empty, and then the cell is left blank.
                cntRow++;
                ws.Cell("B" + cntRow.ToString()).Value = "起算日";
                ws.Cell("B" + cntRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + cntRow.ToString() + ":C" + cntRow.ToString()).Merge();
                ws.Range("B" + cntRow.ToString() + ":C" + cntRow.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("B" + cntRow.ToString() + ":C" + cntRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("D" + cntRow.ToString()).Value = TBkisanbi.Text;
                ws.Cell("D" + cntRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + cntRow.ToString() + ":D" + cntRow.ToString()).Merge();
                ws.Range("D" + cntRow.ToString() + ":D" + cntRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Skips two blank rows, so with the fixed rows above the column header lands on
                // row 8 (5 + 3).
                cntRow += 3;
                // Because cntRowhead equals cntRow, each header "range" below covers only row 8.
                // The merge, fill and border calls therefore act on a single row per column.
                cntRowhead = cntRow;
                ws.Cell("A" + cntRow.ToString()).Value = "No.";
                ws.Cell("A" + cntRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("A" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("A" + cntRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                // Merging and styling via the range rather than the cell lets the header be
                // stretched to several rows later by changing cntRowhead alone.
                ws.Range("A" + cntRow.ToString() + ":A" + cntRowhead.ToString()).Merge();
                ws.Range("A" + cntRow.ToString() + ":A" + cntRowhead.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("A" + cntRow.ToString() + ":A" + cntRowhead.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // 項目 spans B:C because each data row splits its item into two parts, 項目1 in B and
                // 項目2 in C.
                ws.Cell("B" + cntRow.ToString()).Value = "項目";
                ws.Cell("B" + cntRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("B" + cntRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("B" + cntRow.ToString() + ":C" + cntRowhead.ToString()).Merge();
                ws.Range("B" + cntRow.ToString() + ":C" + cntRowhead.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("B" + cntRow.ToString() + ":C" + cntRowhead.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("D" + cntRow.ToString()).Value = "違反内容";
                ws.Cell("D" + cntRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("D" + cntRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("D" + cntRow.ToString() + ":D" + cntRowhead.ToString()).Merge();
                ws.Range("D" + cntRow.ToString() + ":D" + cntRowhead.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("D" + cntRow.ToString() + ":D" + cntRowhead.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("E" + cntRow.ToString()).Value = "違反";
                ws.Cell("E" + cntRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("E" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("E" + cntRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("E" + cntRow.ToString() + ":E" + cntRowhead.ToString()).Merge();
                ws.Range("E" + cntRow.ToString() + ":E" + cntRowhead.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("E" + cntRow.ToString() + ":E" + cntRowhead.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("F" + cntRow.ToString()).Value = "努力義務";
                ws.Cell("F" + cntRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("F" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("F" + cntRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("F" + cntRow.ToString() + ":F" + cntRowhead.ToString()).Merge();
                ws.Range("F" + cntRow.ToString() + ":F" + cntRowhead.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("F" + cntRow.ToString() + ":F" + cntRowhead.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;


                // Header 日 sits above the 発生日 values, and 発生時刻 in the next column sits above the
                // time values.
                ws.Cell("G" + cntRow.ToString()).Value = "日";
                ws.Cell("G" + cntRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("G" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("G" + cntRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("G" + cntRow.ToString() + ":G" + cntRowhead.ToString()).Merge();
                ws.Range("G" + cntRow.ToString() + ":G" + cntRowhead.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("G" + cntRow.ToString() + ":G" + cntRowhead.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("H" + cntRow.ToString()).Value = "発生時刻";
                ws.Cell("H" + cntRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("H" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("H" + cntRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("H" + cntRow.ToString() + ":H" + cntRowhead.ToString()).Merge();
                ws.Range("H" + cntRow.ToString() + ":H" + cntRowhead.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("H" + cntRow.ToString() + ":H" + cntRowhead.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The 判定 column is filled from the row's symbol field.
                ws.Cell("I" + cntRow.ToString()).Value = "判定";
                ws.Cell("I" + cntRow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("I" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("I" + cntRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("I" + cntRow.ToString() + ":I" + cntRowhead.ToString()).Merge();
                ws.Range("I" + cntRow.ToString() + ":I" + cntRowhead.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("I" + cntRow.ToString() + ":I" + cntRowhead.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Select with an empty filter returns every row of dtberror, sorted ascending by
                // 発生日. The sort follows the column's data type, so string dates sort character by
                // character. With no rows, the sheet ends at the header row.
                foreach (DataRow dr in dtberror.Select("", "発生日")) {
                    // Incrementing before writing puts the first record on row 9, directly under
                    // the header. Each later record takes the next row.
                    cntRow++;
                    // Every value is written via ToString(), so all cells hold text, and a DBNull
                    // field becomes an empty cell. If any named column is missing from dtberror,
                    // the indexer throws and the catch below reports it.
                    ws.Cell("A" + cntRow.ToString()).Value = dr["configno"].ToString();
                    ws.Cell("A" + cntRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("A" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("A" + cntRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("A" + cntRow.ToString() + ":A" + cntRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    ws.Cell("B" + cntRow.ToString()).Value = dr["項目1"].ToString();
                    ws.Cell("B" + cntRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("B" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("B" + cntRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("B" + cntRow.ToString() + ":B" + cntRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;


                    ws.Cell("C" + cntRow.ToString()).Value = dr["項目2"].ToString();
                    ws.Cell("C" + cntRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("C" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("C" + cntRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("C" + cntRow.ToString() + ":C" + cntRow.ToString()).Merge();
                    ws.Range("C" + cntRow.ToString() + ":C" + cntRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    ws.Cell("D" + cntRow.ToString()).Value = dr["違反内容"].ToString();
                    ws.Cell("D" + cntRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("D" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("D" + cntRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("D" + cntRow.ToString() + ":D" + cntRow.ToString()).Merge();
                    ws.Range("D" + cntRow.ToString() + ":D" + cntRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // The 違反 and 努力義務 fields go into E and F in whatever form the table stores
                    // them. No count or total is computed here.
                    ws.Cell("E" + cntRow.ToString()).Value = dr["違反"].ToString();
                    ws.Cell("E" + cntRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("E" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("E" + cntRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("E" + cntRow.ToString() + ":E" + cntRow.ToString()).Merge();
                    ws.Range("E" + cntRow.ToString() + ":E" + cntRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    ws.Cell("F" + cntRow.ToString()).Value = dr["努力義務"].ToString();
                    ws.Cell("F" + cntRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("F" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("F" + cntRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("F" + cntRow.ToString() + ":F" + cntRow.ToString()).Merge();
                    ws.Range("F" + cntRow.ToString() + ":F" + cntRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    ws.Cell("G" + cntRow.ToString()).Value = dr["発生日"].ToString();
                    ws.Cell("G" + cntRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("G" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("G" + cntRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("G" + cntRow.ToString() + ":G" + cntRow.ToString()).Merge();
                    ws.Range("G" + cntRow.ToString() + ":G" + cntRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    ws.Cell("H" + cntRow.ToString()).Value = dr["発生時刻"].ToString();
                    ws.Cell("H" + cntRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("H" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("H" + cntRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("H" + cntRow.ToString() + ":H" + cntRow.ToString()).Merge();
                    ws.Range("H" + cntRow.ToString() + ":H" + cntRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // The symbol field lands under the 判定 header.
                    ws.Cell("I" + cntRow.ToString()).Value = dr["symbol"].ToString();
                    ws.Cell("I" + cntRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("I" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("I" + cntRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("I" + cntRow.ToString() + ":I" + cntRow.ToString()).Merge();
                    ws.Range("I" + cntRow.ToString() + ":I" + cntRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // Column J gets the reason text left-aligned and without a border, so long
                    // reasons read from the left edge of the wide column.
                    ws.Cell("J" + cntRow.ToString()).Value = dr["予期し得ない事象事由"].ToString();
                    ws.Cell("J" + cntRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("J" + cntRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                    ws.Cell("J" + cntRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                }

                using MemoryStream ms = new();
                wb.SaveAs(ms);

                // File name = fixed title + driver name + today's date as yyyyMMdd + .xlsx. A
                // second export for the same driver on the same day gives the same name.
                // Characters in the driver name that are not allowed in Windows file names make
                // the save throw.
                string fname = "違反・努力義務明細表一覧_" + TBUnm.Text + "_" + DateTime.Now.ToString("yyyyMMdd") + ".xlsx";
                // The path is built by plain concatenation, so the directory must already exist
                // for SaveAs to succeed.
                var targetdir = TBoutdir.Text;
                // Makes sure a backslash separates folder and file name. The corrected path is
                // written back to the box, so later exports see it already normalised.
                if (!targetdir.EndsWith("\\")) {
                    targetdir += "\\";
                    TBoutdir.Text = targetdir;
                }
                // This is the save the user sees: the workbook goes to the chosen folder under the
                // name built above.
                wb.SaveAs(targetdir + fname);

                // Reached only after the file save returns. The message shows the file name but
                // not the folder path.
                MessageBox.Show("ダウンロードフォルダーに保存しました。 " + fname, "お知らせ", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex) {
                // Shows only the exception's message text. The user gets no file, and the method
                // returns normally to its caller.
                MessageBox.Show(ex.Message, "作成できません", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
