/*
 * Builds an Excel judgement sheet of one driver's restraint time, rest periods and driving time
 * with ClosedXML and saves it to a folder. PrintKaizen checks four input boxes, writes a title
 * block and a two-row column heading, then walks the rows of dthantei in 日付 order, writing one
 * line per row while adding to weekly and whole-sheet running totals. A green subtotal line closes
 * each seven-day block, a mauve total line ends the table, and the workbook is saved under a name
 * made from the driver and today's date. Any exception is shown in a message box instead of
 * propagating.
 */
using System;
using System.Data;
using System.IO;
using System.Windows;
using ClosedXML.Excel;

namespace ADOMS
{
    public partial class Hantei : Window
    {
        /// <summary>
        /// Entry point for printing the sheet; strHead picks the period wording. Only "1m" and "4w"
        /// change anything: any other value keeps the monthly caption suffix and leaves the period
        /// text ym empty. The method reads the class members TB* text boxes, strTypeMode, dthantei
        /// and lib. It also writes back into dthantei rows and into TBoutdir, so callers see those
        /// side effects after it returns.
        /// </summary>
        private void PrintKaizen(string strHead)
        {
            // The four checks run in this order and each one returns at once, so the user is told
            // only about the first empty box: driver name, then company, then start date, then end
            // date. Only an exactly empty string counts as missing; a box holding spaces passes
            // and is printed as typed. No workbook exists yet at this point, so returning here
            // leaves nothing behind.
            if (TBUnm.Text == "")
            {
                MessageBox.Show("運転者を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (TBSosikinm.Text == "")
            {
                MessageBox.Show("会社名を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The start date is checked here only for emptiness. Its length and shape are relied
            // on further down, where the year and month are cut out of it by position, and a value
            // that is too short makes that Substring throw into the catch at the end.
            if (TBmst.Text == "")
            {
                MessageBox.Show("開始日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The end date must be present as well; like the other three, an empty box stops the
            // print with an error dialog and no sheet is made.
            if (TBmed.Text == "")
            {
                MessageBox.Show("終了日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Everything up to the file save sits in one try block, so a failure at any step ends
            // the whole print and shows the exception message. Such failures include a bad
            // start-date slice, a row date that cannot be parsed, a non-numeric exclusion value
            // and a disk error. An error before the save leaves no file behind, because writing to
            // disk is the last step.
            try
            {
                // strKaisyuuTxt is appended to the title in B1 and ym goes into J1. Both start
                // with the monthly defaults, so an unrecognised strHead still yields a printable
                // title with an empty period cell.
                string strKaisyuuTxt = "（毎月１日起算）";
                string ym = "";

                // Monthly mode: characters 0–3 of the start date become the year and characters
                // 5–6 the month, so the box must hold at least seven characters with a
                // one-character separator after the year. For text shaped as four year digits, a
                // slash and two month digits, ym reads "<year> 年 <month>月". A one-digit month with
                // no leading zero would pull the following separator into the month part instead.
                if (strHead == "1m")
                {
                    strKaisyuuTxt = "（毎月１日起算）";
                    ym = TBmst.Text.Substring(0, 4) + " 年 " + TBmst.Text.Substring(5, 2) + "月";
                }
                // Four-week mode: the year still comes from the start date, while the block number
                // and its first and last day are copied as typed from TBw4pos, TBw4st and TBw4ed.
                // None of these three boxes is checked above, so a blank box simply leaves a gap
                // in the J1 text.
                if (strHead == "4w")
                {
                    strKaisyuuTxt = "（４週区切）";
                    ym = TBmst.Text.Substring(0, 4) + " 年 第 " + TBw4pos.Text + " ４週 (" + TBw4st.Text + " ～ " + TBw4ed.Text + ")";
                }

                // Generate Excel
                var wb = new XLWorkbook();
                // A fresh workbook with one sheet is built in memory on each call, and the sheet
                // name repeats the title text. Nothing reaches disk until the SaveAs calls at the
                // end.
                var ws = wb.Worksheets.Add("改善基準告示（拘束時間・休息期間・運転時間）判定表");

                // xlrow is the current sheet row, 1-based as Excel rows are, and it is advanced
                // before each new line is written. xlbasetop holds the lower row of a vertical
                // merge in the heading; when it equals xlrow the merge covers a single cell.
                int xlrow = 0;
                int xlbasetop = 0;
                xlrow++;

                // A4 landscape with narrow side margins. The sheet's 21 used columns, A–U, are
                // laid out at the widths set below.
                ws.PageSetup.PaperSize = XLPaperSize.A4Paper;
                ws.PageSetup.PageOrientation = XLPageOrientation.Landscape;
                ws.PageSetup.Margins.Left = 0.5;
                ws.PageSetup.Margins.Right = 0.5;
                // The page header repeats the sheet title in the centre of every printed page, so
                // a table split across pages keeps its heading on each page.
                ws.PageSetup.Header.Center.AddText("改善基準告示（拘束時間・休息期間・運転時間）判定表", XLHFOccurrence.AllPages);
                // &P and &N are Excel header codes for the current page number and the page count,
                // giving text such as 2/5 on the left. &D and &T on the right print the date and
                // time at the moment of printing, which can differ from the creation stamp written
                // into U1.
                ws.PageSetup.Header.Left.AddText("&P/&N", XLHFOccurrence.AllPages);
                ws.PageSetup.Header.Right.AddText("&D &T", XLHFOccurrence.AllPages);
                // The font is set on the sheet style before any cell is written, so every cell
                // inherits Meiryo UI unless a later style call overrides it. Gridlines are hidden,
                // so only the thin borders drawn below show as lines.
                ws.Style.Font.FontName = "Meiryo UI";
                ws.ShowGridLines = false;
                // Columns A–C hold the day, weekday and trip count, which are short, so they get a
                // narrow width. The label cells of the title block are B:C merged and so span two
                // of these narrow columns.
                ws.Column("A").Width = 5.2;
                ws.Column("B").Width = 5.2;
                ws.Column("C").Width = 5.2;
                // Every column from D to AZ gets the same wider width, although the table itself
                // writes only up to column U.
                ws.Column("D").Width = 14.2;
                ws.Column("E").Width = 14.2;
                ws.Column("F").Width = 14.2;
                ws.Column("G").Width = 14.2;
                ws.Column("H").Width = 14.2;
                ws.Column("I").Width = 14.2;
                ws.Column("J").Width = 14.2;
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

                // Row 1 is the title line: the title with its period suffix in B, the period text
                // in J and the creation time in U. The title and period cells are not merged, so
                // their text runs on into the empty cells to their right.
                xlrow = 1;
                ws.Cell("B" + xlrow.ToString()).Value = "改善基準告示（拘束時間・休息期間・運転時間）判定表" + strKaisyuuTxt;
                ws.Cell("B" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(16);
                ws.Cell("J" + xlrow.ToString()).Value = ym;
                ws.Cell("J" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(16);
                // U1 records when the sheet was built, using the local clock in a fixed
                // year/month/day hour:minute pattern. It is right-aligned so that it ends at the
                // table's right edge.
                ws.Cell("U" + xlrow.ToString()).Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                ws.Cell("U" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(11);
                ws.Cell("U" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;

                // Rows 2 onward form a small key/value block. Each label sits in B:C merged with a
                // pale grey fill and a thin outline, and each value sits in D:E merged with an
                // outline only. The same set of calls is repeated for each pair, so adding a field
                // means copying one pair and advancing xlrow before it.
                xlrow++;
                ws.Cell("B" + xlrow.ToString()).Value = "事業場";
                ws.Cell("B" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + xlrow.ToString() + ":C" + xlrow.ToString()).Merge();
                ws.Range("B" + xlrow.ToString() + ":C" + xlrow.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("B" + xlrow.ToString() + ":C" + xlrow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The company name is printed exactly as entered; the check at the top ensures it
                // is not empty.
                ws.Cell("D" + xlrow.ToString()).Value = TBSosikinm.Text;
                ws.Cell("D" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + xlrow.ToString() + ":E" + xlrow.ToString()).Merge();
                ws.Range("D" + xlrow.ToString() + ":E" + xlrow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                xlrow++;
                ws.Cell("B" + xlrow.ToString()).Value = "氏名";
                ws.Cell("B" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + xlrow.ToString() + ":C" + xlrow.ToString()).Merge();
                ws.Range("B" + xlrow.ToString() + ":C" + xlrow.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("B" + xlrow.ToString() + ":C" + xlrow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The driver name here is the same text later used inside the output file name.
                // Characters that Windows forbids in file names pass into this cell unchanged but
                // make the final save throw.
                ws.Cell("D" + xlrow.ToString()).Value = TBUnm.Text;
                ws.Cell("D" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + xlrow.ToString() + ":E" + xlrow.ToString()).Merge();
                ws.Range("D" + xlrow.ToString() + ":E" + xlrow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                xlrow++;
                ws.Cell("B" + xlrow.ToString()).Value = "起算日";
                ws.Cell("B" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + xlrow.ToString() + ":C" + xlrow.ToString()).Merge();
                ws.Range("B" + xlrow.ToString() + ":C" + xlrow.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("B" + xlrow.ToString() + ":C" + xlrow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The base-day box is printed as typed and is not checked, so an empty value gives
                // an empty outlined cell.
                ws.Cell("D" + xlrow.ToString()).Value = TBkisanbi.Text;
                ws.Cell("D" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + xlrow.ToString() + ":E" + xlrow.ToString()).Merge();
                ws.Range("D" + xlrow.ToString() + ":E" + xlrow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Only when strTypeMode is "bu" does the block gain a fourth pair for the duty
                // pattern, which pushes every later row down by one. All later positions are
                // relative to xlrow, so the table below moves with it and no fixed row number has
                // to change.
                if (strTypeMode == "bu")
                {
                    xlrow++;
                    ws.Cell("B" + xlrow.ToString()).Value = "乗務形態";
                    ws.Cell("B" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("B" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Range("B" + xlrow.ToString() + ":C" + xlrow.ToString()).Merge();
                    ws.Range("B" + xlrow.ToString() + ":C" + xlrow.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    ws.Range("B" + xlrow.ToString() + ":C" + xlrow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // The duty pattern comes from the Content of TBjmtype rather than from a Text
                    // property. A null Content would make ToString throw and end the print through
                    // the outer catch.
                    ws.Cell("D" + xlrow.ToString()).Value = TBjmtype.Content.ToString();
                    ws.Cell("D" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("D" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Range("D" + xlrow.ToString() + ":E" + xlrow.ToString()).Merge();
                    ws.Range("D" + xlrow.ToString() + ":E" + xlrow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                }

                // Two blank rows are left under the key/value block, and the third increment moves
                // onto the column-number row. Traced: without the "bu" row the block ends at row
                // 4, so the numbers land on row 7; with it the block ends at row 5 and the numbers
                // land on row 8.
                xlrow++;
                xlrow++;
                xlrow++;
                // xlbasetop is set equal to xlrow, so each xlrow:xlbasetop merge in this row
                // covers a single cell. It still applies the same grey fill and outline that the
                // single-row ranges for H–L and N–S apply.
                xlbasetop = xlrow;

                // Columns D to U are numbered 1 to 18 as text, one number per column, which gives
                // each printed column a reference number above its heading.
                ws.Cell("D" + xlrow.ToString()).Value = "1";
                ws.Cell("D" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("D" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("D" + xlrow + ":D" + xlbasetop).Merge();
                ws.Range("D" + xlrow + ":D" + xlbasetop).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("D" + xlrow + ":D" + xlbasetop).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("E" + xlrow.ToString()).Value = "2";
                ws.Cell("E" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("E" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("E" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("E" + xlrow + ":E" + xlbasetop).Merge();
                ws.Range("E" + xlrow + ":E" + xlbasetop).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("E" + xlrow + ":E" + xlbasetop).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("F" + xlrow.ToString()).Value = "3";
                ws.Cell("F" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("F" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("F" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("F" + xlrow + ":F" + xlbasetop).Merge();
                ws.Range("F" + xlrow + ":F" + xlbasetop).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("F" + xlrow + ":F" + xlbasetop).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("G" + xlrow.ToString()).Value = "4";
                ws.Cell("G" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("G" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("G" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("G" + xlrow + ":G" + xlbasetop).Merge();
                ws.Range("G" + xlrow + ":G" + xlbasetop).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("G" + xlrow + ":G" + xlbasetop).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("H" + xlrow.ToString()).Value = "5";
                ws.Cell("H" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("H" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("H" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("H" + xlrow + ":H" + xlrow).Merge();
                ws.Range("H" + xlrow + ":H" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("H" + xlrow + ":H" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("I" + xlrow.ToString()).Value = "6";
                ws.Cell("I" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("I" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("I" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("I" + xlrow + ":I" + xlrow).Merge();
                ws.Range("I" + xlrow + ":I" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("I" + xlrow + ":I" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("J" + xlrow.ToString()).Value = "7";
                ws.Cell("J" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("J" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("J" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("J" + xlrow + ":J" + xlrow).Merge();
                ws.Range("J" + xlrow + ":J" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("J" + xlrow + ":J" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("K" + xlrow.ToString()).Value = "8";
                ws.Cell("K" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("K" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("K" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("K" + xlrow + ":K" + xlrow).Merge();
                ws.Range("K" + xlrow + ":K" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("K" + xlrow + ":K" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("L" + xlrow.ToString()).Value = "9";
                ws.Cell("L" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("L" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("L" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("L" + xlrow + ":L" + xlrow).Merge();
                ws.Range("L" + xlrow + ":L" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("L" + xlrow + ":L" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Column M is numbered 10 and, like D–G, T and U, uses the xlbasetop form of the
                // range. In this row that form and the single-row form give the same one-cell
                // merge.
                ws.Cell("M" + xlrow.ToString()).Value = "10";
                ws.Cell("M" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("M" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("M" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("M" + xlrow + ":M" + xlbasetop).Merge();
                ws.Range("M" + xlrow + ":M" + xlbasetop).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("M" + xlrow + ":M" + xlbasetop).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("N" + xlrow.ToString()).Value = "11";
                ws.Cell("N" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("N" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("N" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("N" + xlrow + ":N" + xlrow).Merge();
                ws.Range("N" + xlrow + ":N" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("N" + xlrow + ":N" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("O" + xlrow.ToString()).Value = "12";
                ws.Cell("O" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("O" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("O" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("O" + xlrow + ":O" + xlrow).Merge();
                ws.Range("O" + xlrow + ":O" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("O" + xlrow + ":O" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("P" + xlrow.ToString()).Value = "13";
                ws.Cell("P" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("P" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("P" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("P" + xlrow + ":P" + xlrow).Merge();
                ws.Range("P" + xlrow + ":P" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("P" + xlrow + ":P" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("Q" + xlrow.ToString()).Value = "14";
                ws.Cell("Q" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("Q" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("Q" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("Q" + xlrow + ":Q" + xlrow).Merge();
                ws.Range("Q" + xlrow + ":Q" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("Q" + xlrow + ":Q" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("R" + xlrow.ToString()).Value = "15";
                ws.Cell("R" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("R" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("R" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("R" + xlrow + ":R" + xlrow).Merge();
                ws.Range("R" + xlrow + ":R" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("R" + xlrow + ":R" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("S" + xlrow.ToString()).Value = "16";
                ws.Cell("S" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("S" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("S" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("S" + xlrow + ":S" + xlrow).Merge();
                ws.Range("S" + xlrow + ":S" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("S" + xlrow + ":S" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("T" + xlrow.ToString()).Value = "17";
                ws.Cell("T" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("T" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("T" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("T" + xlrow + ":T" + xlbasetop).Merge();
                ws.Range("T" + xlrow + ":T" + xlbasetop).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("T" + xlrow + ":T" + xlbasetop).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("U" + xlrow.ToString()).Value = "18";
                ws.Cell("U" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("U" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("U" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("U" + xlrow + ":U" + xlbasetop).Merge();
                ws.Range("U" + xlrow + ":U" + xlbasetop).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("U" + xlrow + ":U" + xlbasetop).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The first heading row is made 60 points tall so that labels containing line
                // breaks have room to show their stacked lines.
                xlrow++;
                ws.Rows(xlrow.ToString()).Height = 60.0;
                // xlbasetop now points one row lower, so any range written as xlrow:xlbasetop
                // spans both heading rows. That form is used for every column that has no
                // sub-heading; the grouped columns H–L and N–S use the two rows separately
                // instead.
                xlbasetop = xlrow + 1;

                ws.Cell("A" + xlrow.ToString()).Value = "日";
                ws.Cell("A" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("A" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("A" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                // The day, weekday and trip-count headings in A, B and C are merged down over both
                // heading rows and centred vertically, so they stand level with the two-row
                // grouped headings.
                ws.Range("A" + xlrow + ":A" + xlbasetop).Merge();
                ws.Range("A" + xlrow + ":A" + xlbasetop).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("A" + xlrow + ":A" + xlbasetop).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("B" + xlrow.ToString()).Value = "曜日";
                ws.Cell("B" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("B" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("B" + xlrow + ":B" + xlbasetop).Merge();
                ws.Range("B" + xlrow + ":B" + xlbasetop).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("B" + xlrow + ":B" + xlbasetop).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The \r\n pairs split the heading into short lines stacked inside the narrow
                // column C, and the 60-point row height leaves room for them.
                ws.Cell("C" + xlrow.ToString()).Value = "１日\r\nの\r\n運行\r\n回数";
                ws.Cell("C" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("C" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("C" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("C" + xlrow + ":C" + xlbasetop).Merge();
                ws.Range("C" + xlrow + ":C" + xlbasetop).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("C" + xlrow + ":C" + xlbasetop).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Headings D and E split the day type: statutory holiday in D, and scheduled
                // holiday or leave in E. The detail rows fill these two columns from the 出勤形態
                // value of each data row.
                ws.Cell("D" + xlrow.ToString()).Value = "法定休日";
                ws.Cell("D" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("D" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("D" + xlrow + ":D" + xlbasetop).Merge();
                ws.Range("D" + xlrow + ":D" + xlbasetop).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("D" + xlrow + ":D" + xlbasetop).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("E" + xlrow.ToString()).Value = "所定休日、\r\n休暇";
                ws.Cell("E" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("E" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("E" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("E" + xlrow + ":E" + xlbasetop).Merge();
                ws.Range("E" + xlrow + ":E" + xlbasetop).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("E" + xlrow + ":E" + xlbasetop).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // F and G head the start and end times of the duty, each merged down both heading
                // rows.
                ws.Cell("F" + xlrow.ToString()).Value = "始業時刻";
                ws.Cell("F" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("F" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("F" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("F" + xlrow + ":F" + xlbasetop).Merge();
                ws.Range("F" + xlrow + ":F" + xlbasetop).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("F" + xlrow + ":F" + xlbasetop).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("G" + xlrow.ToString()).Value = "終業時刻";
                ws.Cell("G" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("G" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("G" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("G" + xlrow + ":G" + xlbasetop).Merge();
                ws.Range("G" + xlrow + ":G" + xlbasetop).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("G" + xlrow + ":G" + xlbasetop).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The restraint-time group heading spans H to L on the first heading row only. Its
                // five sub-headings are written one per column on the second heading row.
                ws.Cell("H" + xlrow.ToString()).Value = "拘束時間（始業時刻から24時間以内）";
                ws.Cell("H" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("H" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("H" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("H" + xlrow + ":L" + xlrow).Merge();
                ws.Range("H" + xlrow + ":L" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("H" + xlrow + ":L" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // M heads the running total of restraint time. Unlike H–L it has no sub-heading,
                // so it is merged down both heading rows.
                ws.Cell("M" + xlrow.ToString()).Value = "拘束時間\r\n（始業時刻から終業時刻まで）\r\nの積算";
                ws.Cell("M" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("M" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("M" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("M" + xlrow + ":M" + xlbasetop).Merge();
                ws.Range("M" + xlrow + ":M" + xlbasetop).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("M" + xlrow + ":M" + xlbasetop).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // N–P group the rest-period figures and Q–S the continuous-driving figures. As
                // with H–L, each group label spans its columns on the first heading row, and the
                // sub-labels follow on the next row.
                ws.Cell("N" + xlrow.ToString()).Value = "休息期間（一勤務あたり）";
                ws.Cell("N" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("N" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("N" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("N" + xlrow + ":P" + xlrow).Merge();
                ws.Range("N" + xlrow + ":P" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("N" + xlrow + ":P" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("Q" + xlrow.ToString()).Value = "連続運転時間";
                ws.Cell("Q" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("Q" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("Q" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("Q" + xlrow + ":S" + xlrow).Merge();
                ws.Range("Q" + xlrow + ":S" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("Q" + xlrow + ":S" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // T, the two-day average of daily driving time, and U, the remarks column, are
                // single columns merged down both heading rows.
                ws.Cell("T" + xlrow.ToString()).Value = "２日平均１日\r\nの運転時間";
                ws.Cell("T" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("T" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("T" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("T" + xlrow + ":T" + xlbasetop).Merge();
                ws.Range("T" + xlrow + ":T" + xlbasetop).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("T" + xlrow + ":T" + xlbasetop).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("U" + xlrow.ToString()).Value = "備考";
                ws.Cell("U" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("U" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("U" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("U" + xlrow + ":U" + xlbasetop).Merge();
                ws.Range("U" + xlrow + ":U" + xlbasetop).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("U" + xlrow + ":U" + xlbasetop).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Second heading row, also 60 points tall. Only H–L and N–S get cells here; the
                // other columns are already covered by the two-row merges above.
                xlrow++;
                ws.Rows(xlrow.ToString()).Height = 60.0;
                // H–L sub-labels: restraint, driving, work other than driving, non-night break and
                // night break. Column for column, they match the weekly and monthly sums written
                // later.
                ws.Cell("H" + xlrow.ToString()).Value = "拘束時間";
                ws.Cell("H" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("H" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("H" + xlrow + ":H" + xlrow).Merge();
                ws.Range("H" + xlrow + ":H" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("H" + xlrow + ":H" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("I" + xlrow.ToString()).Value = "運転時間";
                ws.Cell("I" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("I" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("I" + xlrow + ":I" + xlrow).Merge();
                ws.Range("I" + xlrow + ":I" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("I" + xlrow + ":I" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("J" + xlrow.ToString()).Value = "運転以外の\r\n作業時間";
                ws.Cell("J" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("J" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("J" + xlrow + ":J" + xlrow).Merge();
                ws.Range("J" + xlrow + ":J" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("J" + xlrow + ":J" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("K" + xlrow.ToString()).Value = "夜間以外の\r\n休憩時間";
                ws.Cell("K" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("K" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("K" + xlrow + ":K" + xlrow).Merge();
                ws.Range("K" + xlrow + ":K" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("K" + xlrow + ":K" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("L" + xlrow.ToString()).Value = "夜間の\r\n休憩時間";
                ws.Cell("L" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("L" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("L" + xlrow + ":L" + xlrow).Merge();
                ws.Range("L" + xlrow + ":L" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("L" + xlrow + ":L" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // N–P sub-labels: total rest period, rest taken during the restraint period, and
                // rest from the end of one duty to the start of the next. The detail rows fill the
                // same columns from 休息期間合計, 休息期間勤務中 and 休息期間勤務直後.
                ws.Cell("N" + xlrow.ToString()).Value = "休息期間";
                ws.Cell("N" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("N" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("N" + xlrow + ":N" + xlrow).Merge();
                ws.Range("N" + xlrow + ":N" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("N" + xlrow + ":N" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("O" + xlrow.ToString()).Value = "拘束時間\r\nの途中";
                ws.Cell("O" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("O" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("O" + xlrow + ":O" + xlrow).Merge();
                ws.Range("O" + xlrow + ":O" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("O" + xlrow + ":O" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("P" + xlrow.ToString()).Value = "勤務終了から\r\n次の勤務開始まで";
                ws.Cell("P" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("P" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("P" + xlrow + ":P" + xlrow).Merge();
                ws.Range("P" + xlrow + ":P" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("P" + xlrow + ":P" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Q and R label the longest continuous driving stretch and the number of overruns.
                // The detail rows fill them from 連続運転最大 and 連運数.
                ws.Cell("Q" + xlrow.ToString()).Value = "連続運転\r\n時間最大";
                ws.Cell("Q" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("Q" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("Q" + xlrow + ":Q" + xlrow).Merge();
                ws.Range("Q" + xlrow + ":Q" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("Q" + xlrow + ":Q" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("R" + xlrow.ToString()).Value = "超過回数";
                ws.Cell("R" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("R" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("R" + xlrow + ":R" + xlrow).Merge();
                ws.Range("R" + xlrow + ":R" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("R" + xlrow + ":R" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // In "bu" mode the S sub-heading is left blank but still gets the grey fill and
                // outline, so the heading band stays unbroken. The detail rows leave S blank in
                // that mode as well.
                if (strTypeMode == "bu")
                {
                    ws.Cell("S" + xlrow.ToString()).Value = "";
                    ws.Cell("S" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("S" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Range("S" + xlrow + ":S" + xlrow).Merge();
                    ws.Range("S" + xlrow + ":S" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    ws.Range("S" + xlrow + ":S" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                }
                else
                {
                    // In every other mode, S counts continuous-driving overruns that could not be
                    // avoided and is filled for each row from the やむ連運数 column.
                    ws.Cell("S" + xlrow.ToString()).Value = "やむを得ず\r\n連続運転\r\n超過回数";
                    ws.Cell("S" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("S" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Range("S" + xlrow + ":S" + xlrow).Merge();
                    ws.Range("S" + xlrow + ":S" + xlrow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    ws.Range("S" + xlrow + ":S" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                }

                // dtMAE holds the date of the row being written, and dtwked holds the last date of
                // the current seven-day block. Both start at the current time only so that they
                // are assigned. The first row overwrites dtMAE, and dtwked is set before it is
                // ever compared because iMWCNT starts at zero.
                DateTime dtMAE = DateTime.Now;
                DateTime dtwked = DateTime.Now;

                // The counters come in three families. iWC* are weekly totals reset whenever a
                // block starts, iMC* are totals for the whole sheet that are never reset, and iH*
                // hold the current row's break figures after exclusions. All are plain int sums of
                // the integers that lib.CalcTPosM returns, turned into display text by
                // lib.SetHHMM2 only when they are written.
                int iWCTotalMin = 0;
                int iMCTotalMin = 0;
                // iMWCNT counts the rows written in the current seven-day block. Zero means a
                // block is about to begin, and it is set back to zero right after a weekly
                // subtotal line is written.
                int iMWCNT = 0;
                // iMHNK is the running restraint total shown in column M. It differs from iMCNK
                // because it also includes each row's 除外分. It is never reset, so the weekly
                // subtotal lines show the running figure up to that point rather than a weekly
                // one.
                int iMHNK = 0;
                int iWCNK = 0;
                int iMCNK = 0;
                int iWCNW = 0;
                int iMCNW = 0;
                int iWCKozoku = 0;
                int iMCKozoku = 0;
                int iHDaytime = 0;
                int iWCDaytime = 0;
                int iMCDaytime = 0;
                int iHNight = 0;
                int iWCNight = 0;
                int iMCNight = 0;

                // 抽出データから明細の作成
                foreach (DataRow dr in dthantei.Select("", "日付"))
                {
                    // The row date is read from the first column of dthantei by position, not
                    // through the 日付 name used for sorting. A value that DateTime.Parse cannot
                    // read ends the print in the outer catch. The parsed date drives the day
                    // number, the weekday text and the check that closes a block.
                    dtMAE = DateTime.Parse(dr[0].ToString());

                    // A row with no restraint time, such as a day off, adds nothing to the running
                    // total, and its M cell is left blank further down.
                    if (dr["拘束時間Wなし"].ToString() == "")
                    {
                        // Self-assignment: the running total is carried forward unchanged for this
                        // row.
                        iMHNK = iMHNK;
                    }
                    else
                    {
                        // Adds the excluded minutes back into the running restraint total. A
                        // blank or DBNull 除外分 is first replaced with "0" so the parse succeeds.
                        if (dr["除外分"].ToString() == "") dr["除外分"] = "0";
                        // Worked example: iMHNK is 1200 before this row, lib.CalcTPosM returns 600
                        // for the row's restraint text, and 除外分 is "30", so iMHNK becomes 1830.
                        // The "0" written on the line above goes into the DataRow itself, so
                        // dthantei keeps that value after this method returns. A 除外分 that is not a
                        // whole number makes int.Parse throw.
                        iMHNK = iMHNK + lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) + int.Parse(dr["除外分"].ToString());
                    }

                    // Daytime break for this row is the break figure minus the row's 除外日中分,
                    // floored at zero. A missing or blank exclusion is first stored back into the
                    // row as "0", so int.Parse always has a number to read, and that value stays
                    // in dthantei.
                    iHDaytime = lib.CalcTPosM(dr["夜間以外休憩時間"].ToString());
                    if (dr["除外日中分"] == null) dr["除外日中分"] = "0";
                    if (dr["除外日中分"].ToString() == "") dr["除外日中分"] = "0";
                    if (dr["除外日中分"].ToString() != "") iHDaytime = iHDaytime - int.Parse(dr["除外日中分"].ToString());
                    // Clamp example: with a break of 45 and an exclusion of 60 the difference is
                    // −15, so 0 is used for column K and for the weekly and monthly daytime
                    // totals. An exclusion larger than the break therefore never reduces those
                    // totals.
                    if (iHDaytime < 0) iHDaytime = 0;

                    // The night break follows the same steps as the daytime break, with 除外深夜分 as
                    // the exclusion. A missing or blank exclusion becomes "0" in the row, the
                    // exclusion is subtracted, and the result is floored at zero. The result feeds
                    // column L and the night totals.
                    iHNight = lib.CalcTPosM(dr["夜間休憩時間"].ToString());
                    if (dr["除外深夜分"] == null) dr["除外深夜分"] = "0";
                    if (dr["除外深夜分"].ToString() == "") dr["除外深夜分"] = "0";
                    if (dr["除外深夜分"].ToString() != "") iHNight = iHNight - int.Parse(dr["除外深夜分"].ToString());
                    if (iHNight < 0) iHNight = 0;

                    // A new seven-day block starts with this row. Every weekly total starts again
                    // from zero, while the monthly totals and iMHNK carry on unchanged.
                    if (iMWCNT == 0)
                    {
                        // AddDays(6) makes the block seven calendar days long, counting this row's
                        // day, and it starts from whatever date the block's first row has rather
                        // than from a fixed weekday. Example: a block starting on day 8 of a month
                        // ends on day 14.
                        dtwked = dtMAE.AddDays(6);
                        iWCTotalMin = 0;
                        iWCNK = 0;
                        iWCNW = 0;
                        iWCKozoku = 0;
                        iWCDaytime = 0;
                        iWCNight = 0;
                    }

                    // Both counters advance before the cells are written. The new row number is
                    // where this row's cells go, and iMWCNT becoming non-zero marks the block as
                    // open, which the check after the loop relies on.
                    xlrow++;
                    iMWCNT++;

                    iMCTotalMin = iMCTotalMin + lib.CalcTPosM(dr["運転特定前"].ToString());
                    iWCTotalMin = iWCTotalMin + lib.CalcTPosM(dr["運転特定前"].ToString());
                    // Weekly sums for this row: restraint (H), driving (I) and work other than
                    // driving (J), read from the stored text through lib.CalcTPosM. The
                    // already-clamped daytime and night breaks (K, L) are added as they are.
                    iWCNK = iWCNK + lib.CalcTPosM(dr["拘束時間Wなし"].ToString());
                    iWCNW = iWCNW + lib.CalcTPosM(dr["運転時間合計"].ToString());
                    iWCKozoku = iWCKozoku + lib.CalcTPosM(dr["運転以外時間"].ToString());
                    iWCDaytime = iWCDaytime + iHDaytime;
                    iWCNight = iWCNight + iHNight;

                    // The same five figures are added to the whole-sheet totals. These are never
                    // reset, so the mauve line at the end shows the sum over every row of
                    // dthantei. Unlike iMHNK, iMCNK leaves out the 除外分 minutes.
                    iMCNK = iMCNK + lib.CalcTPosM(dr["拘束時間Wなし"].ToString());
                    iMCNW = iMCNW + lib.CalcTPosM(dr["運転時間合計"].ToString());
                    iMCKozoku = iMCKozoku + lib.CalcTPosM(dr["運転以外時間"].ToString());
                    iMCDaytime = iMCDaytime + iHDaytime;
                    iMCNight = iMCNight + iHNight;

                    // Column A shows the two-digit day of the month and B the abbreviated weekday
                    // name. DateTime.ToString uses the current culture here, so under a Japanese
                    // culture B shows a single weekday character, and under other cultures it
                    // shows a short name in that language.
                    ws.Cell("A" + xlrow.ToString()).Value = dtMAE.ToString("dd");
                    ws.Cell("A" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("A" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("A" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("A" + xlrow + ":A" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Cell("B" + xlrow.ToString()).Value = dtMAE.ToString("ddd");
                    ws.Cell("B" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("B" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("B" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("B" + xlrow + ":B" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // The trip count for the day is copied as text from the 運行 column. C is merged
                    // as a one-cell range, which in effect only applies the outline.
                    ws.Cell("C" + xlrow.ToString()).Value = dr["運行"].ToString();
                    ws.Cell("C" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("C" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("C" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("C" + xlrow + ":C" + xlrow).Merge();
                    ws.Range("C" + xlrow + ":C" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // D is filled only for a statutory holiday. For every other day type the cell
                    // stays empty but still gets its font, alignment and outline, so the grid is
                    // complete.
                    if (dr["出勤形態"].ToString() == "法定休日")
                    {
                        ws.Cell("D" + xlrow.ToString()).Value = dr["出勤形態"].ToString();
                    }
                    ws.Cell("D" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("D" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("D" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("D" + xlrow + ":D" + xlrow).Merge();
                    ws.Range("D" + xlrow + ":D" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // E takes scheduled holidays and leave by name and is explicitly blanked for
                    // scheduled work days. Any other 出勤形態 value, including statutory holiday and
                    // empty, writes nothing here, and the cell stays empty on the new sheet.
                    if (dr["出勤形態"].ToString() == "所定休日")
                    {
                        ws.Cell("E" + xlrow.ToString()).Value = dr["出勤形態"].ToString();
                    }
                    if (dr["出勤形態"].ToString() == "休暇")
                    {
                        ws.Cell("E" + xlrow.ToString()).Value = dr["出勤形態"].ToString();
                    }
                    if (dr["出勤形態"].ToString() == "所定労働")
                    {
                        ws.Cell("E" + xlrow.ToString()).Value = "";
                    }
                    ws.Cell("E" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("E" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("E" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("E" + xlrow + ":E" + xlrow).Merge();
                    ws.Range("E" + xlrow + ":E" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // Start and end times are copied as the text stored in dthantei, without any
                    // reformatting, so whatever form the table holds appears on the sheet.
                    ws.Cell("F" + xlrow.ToString()).Value = dr["始業時刻"].ToString();
                    ws.Cell("F" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("F" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("F" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("F" + xlrow + ":F" + xlrow).Merge();
                    ws.Range("F" + xlrow + ":F" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Cell("G" + xlrow.ToString()).Value = dr["終業時刻"].ToString();
                    ws.Cell("G" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("G" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("G" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("G" + xlrow + ":G" + xlrow).Merge();
                    ws.Range("G" + xlrow + ":G" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // H–J show the stored text of the same three columns that feed the weekly and
                    // monthly sums above.
                    ws.Cell("H" + xlrow.ToString()).Value = dr["拘束時間Wなし"].ToString();
                    ws.Cell("H" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("H" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("H" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("H" + xlrow + ":H" + xlrow).Merge();
                    ws.Range("H" + xlrow + ":H" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Cell("I" + xlrow.ToString()).Value = dr["運転時間合計"].ToString();
                    ws.Cell("I" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("I" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("I" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("I" + xlrow + ":I" + xlrow).Merge();
                    ws.Range("I" + xlrow + ":I" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Cell("J" + xlrow.ToString()).Value = dr["運転以外時間"].ToString();
                    ws.Cell("J" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("J" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("J" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("J" + xlrow + ":J" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // K and L are the only detail cells built from computed values: the clamped
                    // break figures after exclusions, turned into text by lib.SetHHMM2. They can
                    // therefore be smaller than the break recorded in dthantei.
                    ws.Cell("K" + xlrow.ToString()).Value = lib.SetHHMM2(iHDaytime);
                    ws.Cell("K" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("K" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("K" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("K" + xlrow + ":K" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Cell("L" + xlrow.ToString()).Value = lib.SetHHMM2(iHNight);
                    ws.Cell("L" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("L" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("L" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("L" + xlrow + ":L" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // M shows the running restraint total only on rows that have restraint time;
                    // rows without it stay blank even though the total is carried on. Example with
                    // no exclusions: restraint of 600, then a day off, then 630 gives M cells for
                    // totals of 600, blank, 1230.
                    if (dr["拘束時間Wなし"].ToString() == "")
                    {
                        ws.Cell("M" + xlrow.ToString()).Value = "";
                    }
                    else
                    {
                        ws.Cell("M" + xlrow.ToString()).Value = lib.SetHHMM2(iMHNK);
                    }
                    ws.Cell("M" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("M" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("M" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("M" + xlrow + ":M" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // N–P copy the three rest-period figures as stored. No totals are kept for
                    // them, which is why the weekly and monthly lines leave N–P blank.
                    ws.Cell("N" + xlrow.ToString()).Value = dr["休息期間合計"].ToString();
                    ws.Cell("N" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("N" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("N" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("N" + xlrow + ":N" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Cell("O" + xlrow.ToString()).Value = dr["休息期間勤務中"].ToString();
                    ws.Cell("O" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("O" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("O" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("O" + xlrow + ":O" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Cell("P" + xlrow.ToString()).Value = dr["休息期間勤務直後"].ToString();
                    ws.Cell("P" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("P" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("P" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("P" + xlrow + ":P" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // Q and R copy the longest continuous drive and the overrun count as stored.
                    // Like N–P, they have no running sums.
                    ws.Cell("Q" + xlrow.ToString()).Value = dr["連続運転最大"].ToString();
                    ws.Cell("Q" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("Q" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("Q" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("Q" + xlrow + ":Q" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Cell("R" + xlrow.ToString()).Value = dr["連運数"].ToString();
                    ws.Cell("R" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("R" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("R" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("R" + xlrow + ":R" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // S follows the same mode split as its heading: blank in "bu" mode, and the
                    // unavoidable-overrun count otherwise. Both branches set the same style, so
                    // only the value differs.
                    if (strTypeMode == "bu")
                    {
                        ws.Cell("S" + xlrow.ToString()).Value = "";
                        ws.Cell("S" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("S" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("S" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("S" + xlrow + ":S" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    }
                    else
                    {
                        ws.Cell("S" + xlrow.ToString()).Value = dr["やむ連運数"].ToString();
                        ws.Cell("S" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("S" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("S" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("S" + xlrow + ":S" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    }
                    // T takes the 運転特定 column as stored, under the two-day-average heading.
                    ws.Cell("T" + xlrow.ToString()).Value = dr["運転特定"].ToString();
                    ws.Cell("T" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("T" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("T" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("T" + xlrow + ":T" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // U, the remarks column, is always written blank with an outline, which leaves
                    // an empty box on every detail row.
                    ws.Cell("U" + xlrow.ToString()).Value = "";
                    ws.Cell("U" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("U" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("U" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("U" + xlrow + ":U" + xlrow).Merge();
                    ws.Range("U" + xlrow + ":U" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // The block closes only on a row whose parsed date equals dtwked exactly, time
                    // of day included. If the table has no row for that day, no later row can
                    // match, so the block stays open until the loop ends and the trailing subtotal
                    // below picks it up. Example: a block that starts on day 1 closes on the row
                    // for day 7.
                    if (dtwked == dtMAE)
                    {
                        xlrow++;
                        // The weekly subtotal line takes a row of its own directly under the
                        // block's last day. Its label sits in A:C merged, a light green fill runs
                        // across A–U, and values appear only in H–M.
                        ws.Cell("A" + xlrow.ToString()).Value = "週集計";
                        ws.Cell("A" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws.Cell("A" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Range("A" + xlrow + ":C" + xlrow).Merge();
                        ws.Range("A" + xlrow + ":C" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("A" + xlrow + ":C" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("D" + xlrow.ToString()).Value = "";
                        ws.Cell("D" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("D" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("D" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("D" + xlrow + ":D" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("D" + xlrow + ":D" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("E" + xlrow.ToString()).Value = "";
                        ws.Cell("E" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("E" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("E" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("E" + xlrow + ":E" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("E" + xlrow + ":E" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("F" + xlrow.ToString()).Value = "";
                        ws.Cell("F" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("F" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("F" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("F" + xlrow + ":F" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("F" + xlrow + ":F" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("G" + xlrow.ToString()).Value = "";
                        ws.Cell("G" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("G" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("G" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("G" + xlrow + ":G" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("G" + xlrow + ":G" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        // H–L hold the block's sums of restraint, driving, other work, daytime
                        // break and night break, each passed through lib.SetHHMM2.
                        ws.Cell("H" + xlrow.ToString()).Value = lib.SetHHMM2(iWCNK);
                        ws.Cell("H" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("H" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("H" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("H" + xlrow + ":H" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("H" + xlrow + ":H" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("I" + xlrow.ToString()).Value = lib.SetHHMM2(iWCNW);
                        ws.Cell("I" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("I" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("I" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("I" + xlrow + ":I" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("I" + xlrow + ":I" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("J" + xlrow.ToString()).Value = lib.SetHHMM2(iWCKozoku);
                        ws.Cell("J" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("J" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("J" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("J" + xlrow + ":J" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("J" + xlrow + ":J" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("K" + xlrow.ToString()).Value = lib.SetHHMM2(iWCDaytime);
                        ws.Cell("K" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("K" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("K" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("K" + xlrow + ":K" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("K" + xlrow + ":K" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("L" + xlrow.ToString()).Value = lib.SetHHMM2(iWCNight);
                        ws.Cell("L" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("L" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("L" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("L" + xlrow + ":L" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("L" + xlrow + ":L" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        // M repeats the running total iMHNK, which covers every earlier block and
                        // the excluded minutes. It therefore equals the last non-blank M above it
                        // rather than this block's own restraint sum in H.
                        ws.Cell("M" + xlrow.ToString()).Value = lib.SetHHMM2(iMHNK);
                        ws.Cell("M" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("M" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("M" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("M" + xlrow + ":M" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("M" + xlrow + ":M" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        // N–U are written empty but styled, so the green band runs across the full
                        // width of the table.
                        ws.Cell("N" + xlrow.ToString()).Value = "";
                        ws.Cell("N" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("N" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("N" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("N" + xlrow + ":N" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("N" + xlrow + ":N" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("O" + xlrow.ToString()).Value = "";
                        ws.Cell("O" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("O" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("O" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("O" + xlrow + ":O" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("O" + xlrow + ":O" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("P" + xlrow.ToString()).Value = "";
                        ws.Cell("P" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("P" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("P" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("P" + xlrow + ":P" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("P" + xlrow + ":P" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("Q" + xlrow.ToString()).Value = "";
                        ws.Cell("Q" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("Q" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("Q" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("Q" + xlrow + ":Q" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("Q" + xlrow + ":Q" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("R" + xlrow.ToString()).Value = "";
                        ws.Cell("R" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("R" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("R" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("R" + xlrow + ":R" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("R" + xlrow + ":R" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("S" + xlrow.ToString()).Value = "";
                        ws.Cell("S" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("S" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("S" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("S" + xlrow + ":S" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("S" + xlrow + ":S" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("T" + xlrow.ToString()).Value = "";
                        ws.Cell("T" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("T" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("T" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("T" + xlrow + ":T" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("T" + xlrow + ":T" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("U" + xlrow.ToString()).Value = "";
                        ws.Cell("U" + xlrow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("U" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("U" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("U" + xlrow + ":U" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("U" + xlrow + ":U" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;

                        // Resetting the counter makes the next row start a new block and set
                        // dtwked again from its own date. Blocks are therefore counted from the
                        // first row after a subtotal, not from calendar weeks.
                        iMWCNT = 0;
                    }

                }

                // After the last row, a block that never reached its seventh day still gets a
                // subtotal. When the final row closed a block, iMWCNT is already zero and this
                // line is skipped, so no empty subtotal appears; an empty dthantei skips it too.
                if (iMWCNT > 0)
                {
                    xlrow++;
                    ws.Cell("A" + xlrow.ToString()).Value = "週集計";
                    ws.Cell("A" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("A" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Range("A" + xlrow + ":C" + xlrow).Merge();
                    ws.Range("A" + xlrow + ":C" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("A" + xlrow + ":C" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("D" + xlrow.ToString()).Value = "";
                    ws.Cell("D" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("D" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("D" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("D" + xlrow + ":D" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("D" + xlrow + ":D" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("E" + xlrow.ToString()).Value = "";
                    ws.Cell("E" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("E" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("E" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("E" + xlrow + ":E" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("E" + xlrow + ":E" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("F" + xlrow.ToString()).Value = "";
                    ws.Cell("F" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("F" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("F" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("F" + xlrow + ":F" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("F" + xlrow + ":F" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("G" + xlrow.ToString()).Value = "";
                    ws.Cell("G" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("G" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("G" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("G" + xlrow + ":G" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("G" + xlrow + ":G" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    // These are the same values as the in-loop subtotal: the partial block's sums
                    // in H–L and the running total in M.
                    ws.Cell("H" + xlrow.ToString()).Value = lib.SetHHMM2(iWCNK);
                    ws.Cell("H" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("H" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("H" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("H" + xlrow + ":H" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("H" + xlrow + ":H" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("I" + xlrow.ToString()).Value = lib.SetHHMM2(iWCNW);
                    ws.Cell("I" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("I" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("I" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("I" + xlrow + ":I" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("I" + xlrow + ":I" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("J" + xlrow.ToString()).Value = lib.SetHHMM2(iWCKozoku);
                    ws.Cell("J" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("J" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("J" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("J" + xlrow + ":J" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("J" + xlrow + ":J" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("K" + xlrow.ToString()).Value = lib.SetHHMM2(iWCDaytime);
                    ws.Cell("K" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("K" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("K" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("K" + xlrow + ":K" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("K" + xlrow + ":K" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("L" + xlrow.ToString()).Value = lib.SetHHMM2(iWCNight);
                    ws.Cell("L" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("L" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("L" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("L" + xlrow + ":L" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("L" + xlrow + ":L" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("M" + xlrow.ToString()).Value = lib.SetHHMM2(iMHNK);
                    ws.Cell("M" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("M" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("M" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("M" + xlrow + ":M" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("M" + xlrow + ":M" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("N" + xlrow.ToString()).Value = "";
                    ws.Cell("N" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("N" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("N" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("N" + xlrow + ":N" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("N" + xlrow + ":N" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("O" + xlrow.ToString()).Value = "";
                    ws.Cell("O" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("O" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("O" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("O" + xlrow + ":O" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("O" + xlrow + ":O" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("P" + xlrow.ToString()).Value = "";
                    ws.Cell("P" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("P" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("P" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("P" + xlrow + ":P" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("P" + xlrow + ":P" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("Q" + xlrow.ToString()).Value = "";
                    ws.Cell("Q" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("Q" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("Q" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("Q" + xlrow + ":Q" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("Q" + xlrow + ":Q" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("R" + xlrow.ToString()).Value = "";
                    ws.Cell("R" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("R" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("R" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("R" + xlrow + ":R" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("R" + xlrow + ":R" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("S" + xlrow.ToString()).Value = "";
                    ws.Cell("S" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("S" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("S" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("S" + xlrow + ":S" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("S" + xlrow + ":S" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("T" + xlrow.ToString()).Value = "";
                    ws.Cell("T" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("T" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("T" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("T" + xlrow + ":T" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("T" + xlrow + ":T" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("U" + xlrow.ToString()).Value = "";
                    ws.Cell("U" + xlrow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("U" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("U" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("U" + xlrow + ":U" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("U" + xlrow + ":U" + xlrow).Style.Fill.BackgroundColor = XLColor.LightGreen;

                }

                // The closing total line follows directly after the last detail or subtotal line,
                // with a light mauve fill across A–U. With an empty dthantei it sits right under
                // the second heading row and shows every total from zero.
                xlrow++;
                ws.Cell("A" + xlrow.ToString()).Value = "月集計";
                ws.Cell("A" + xlrow.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("A" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("A" + xlrow + ":C" + xlrow).Merge();
                ws.Range("A" + xlrow + ":C" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("A" + xlrow + ":C" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("D" + xlrow.ToString()).Value = "";
                ws.Cell("D" + xlrow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("D" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("D" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("D" + xlrow + ":D" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("D" + xlrow + ":D" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("E" + xlrow.ToString()).Value = "";
                ws.Cell("E" + xlrow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("E" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("E" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("E" + xlrow + ":E" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("E" + xlrow + ":E" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("F" + xlrow.ToString()).Value = "";
                ws.Cell("F" + xlrow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("F" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("F" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("F" + xlrow + ":F" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("F" + xlrow + ":F" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("G" + xlrow.ToString()).Value = "";
                ws.Cell("G" + xlrow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("G" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("G" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("G" + xlrow + ":G" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("G" + xlrow + ":G" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                // H–L use the whole-sheet sums. H here is built without 除外分 while M below shows
                // iMHNK with it, so the two restraint figures on this line can differ.
                ws.Cell("H" + xlrow.ToString()).Value = lib.SetHHMM2(iMCNK);
                ws.Cell("H" + xlrow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("H" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("H" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("H" + xlrow + ":H" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("H" + xlrow + ":H" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("I" + xlrow.ToString()).Value = lib.SetHHMM2(iMCNW);
                ws.Cell("I" + xlrow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("I" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("I" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("I" + xlrow + ":I" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("I" + xlrow + ":I" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("J" + xlrow.ToString()).Value = lib.SetHHMM2(iMCKozoku);
                ws.Cell("J" + xlrow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("J" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("J" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("J" + xlrow + ":J" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("J" + xlrow + ":J" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("K" + xlrow.ToString()).Value = lib.SetHHMM2(iMCDaytime);
                ws.Cell("K" + xlrow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("K" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("K" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("K" + xlrow + ":K" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("K" + xlrow + ":K" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("L" + xlrow.ToString()).Value = lib.SetHHMM2(iMCNight);
                ws.Cell("L" + xlrow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("L" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("L" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("L" + xlrow + ":L" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("L" + xlrow + ":L" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("M" + xlrow.ToString()).Value = lib.SetHHMM2(iMHNK);
                ws.Cell("M" + xlrow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("M" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("M" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("M" + xlrow + ":M" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("M" + xlrow + ":M" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                // N–U are left blank in the total line, as in the weekly lines. Only restraint,
                // driving, other work and the two break totals are summed.
                ws.Cell("N" + xlrow.ToString()).Value = "";
                ws.Cell("N" + xlrow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("N" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("N" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("N" + xlrow + ":N" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("N" + xlrow + ":N" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("O" + xlrow.ToString()).Value = "";
                ws.Cell("O" + xlrow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("O" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("O" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("O" + xlrow + ":O" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("O" + xlrow + ":O" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("P" + xlrow.ToString()).Value = "";
                ws.Cell("P" + xlrow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("P" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("P" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("P" + xlrow + ":P" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("P" + xlrow + ":P" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("Q" + xlrow.ToString()).Value = "";
                ws.Cell("Q" + xlrow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("Q" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("Q" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("Q" + xlrow + ":Q" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("Q" + xlrow + ":Q" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("R" + xlrow.ToString()).Value = "";
                ws.Cell("R" + xlrow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("R" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("R" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("R" + xlrow + ":R" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("R" + xlrow + ":R" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("S" + xlrow.ToString()).Value = "";
                ws.Cell("S" + xlrow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("S" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("S" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("S" + xlrow + ":S" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("S" + xlrow + ":S" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("T" + xlrow.ToString()).Value = "";
                ws.Cell("T" + xlrow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("T" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("T" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("T" + xlrow + ":T" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("T" + xlrow + ":T" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("U" + xlrow.ToString()).Value = "";
                ws.Cell("U" + xlrow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("U" + xlrow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("U" + xlrow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("U" + xlrow + ":U" + xlrow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("U" + xlrow + ":U" + xlrow).Style.Fill.BackgroundColor = XLColor.LightMauve;

                // The stream is created before the inner try, so the finally block can release it
                // whether saving succeeds or throws.
                MemoryStream mem = new MemoryStream();
                try
                {
                    wb.SaveAs(mem);

                    // The file name is a fixed prefix, the driver name as typed and today's date
                    // as eight digits, with an .xlsx extension. Two prints for the same driver on
                    // the same day therefore produce the same name.
                    string fn = "改善基準告示判定表_" + TBUnm.Text + "_" + DateTime.Now.ToString("yyyyMMdd") + ".xlsx";
                    // The folder comes from TBoutdir. A trailing backslash is added when it is
                    // missing and written back into the box, so the user sees the adjusted path
                    // and the next print starts from it.
                    string sfname = TBoutdir.Text;
                    if (!sfname.EndsWith("\\"))
                    {
                        sfname += "\\";
                        TBoutdir.Text = sfname;
                    }
                    // Saving by full path writes the workbook to disk. A missing folder, a file
                    // held open by another program or a forbidden character in the driver name
                    // makes this throw, and the outer catch shows the message.
                    wb.SaveAs(sfname + fn);

                    // The confirmation names only the file, not the folder it was written to.
                    MessageBox.Show("ダウンロードフォルダーに保存しました。 " + fn, "お知らせ", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                finally
                {
                    // This runs whether or not the save threw. Any exception continues on to the
                    // outer catch once the stream has been released.
                    if (mem != null) mem.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Every failure inside the method ends here: the exception message is shown with
                // an error icon under a "cannot create" caption. The method then returns normally,
                // so callers cannot tell success from failure except through the dialogs.
                MessageBox.Show(ex.Message, "作成できません", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
