/*
 * Builds a one-sheet Excel workbook with ClosedXML for a single driver from the rows of the
 * dthantei table, then writes it as an .xlsx file into the folder named in TBoutdir.
 * PrintKaizen_tk first checks that four text boxes on the window are filled in. It then lays out a
 * fixed header block: the title, the month, the company, the driver, the start-day text, a row of
 * column numbers and two header rows. Next it walks dthantei in 日付 order, writing one sheet row
 * per DataRow and keeping running sums that feed the weekly summary rows and one final monthly
 * summary row. Row values become integers through lib.CalcTPosM and go back into cells through
 * lib.SetHHMM2. Blank exclusion fields are written back into the DataRows as "0", and any
 * exception is caught and shown in an error dialog.
 */
using ClosedXML.Excel;
using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace ADOMS
{
    /// <summary>
    /// Hantei.xaml
    /// </summary>
    public partial class Hantei : Window
    {
        /// <summary>
        /// Takes all of its input from the window: the four text boxes it validates, TBkisanbi,
        /// TBoutdir and the dthantei table. That table must already hold the driver's rows with the
        /// column names read below. Nothing is returned. The result is either a saved file and an
        /// information dialog, or a warning or error dialog when validation or a later step fails.
        /// </summary>
        void PrintKaizen_tk()
        {
            // Each of the four checks compares the raw text with the empty string, so a value made
            // only of spaces passes. On the first empty field a warning dialog is shown and the
            // method returns before any workbook is built, so no file is written.
            if (this.TBUnm.Text == "")
            {
                MessageBox.Show("運転者を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (this.TBSosikinm.Text == "")
            {
                MessageBox.Show("会社名を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The start text must also be at least seven characters long, because the year and
            // month are cut out of it at row 1. A shorter value passes this check but throws later
            // inside the try, where the catch reports it.
            if (this.TBmst.Text == "")
            {
                MessageBox.Show("開始日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (this.TBmed.Text == "")
            {
                MessageBox.Show("終了日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Everything from here on runs inside one try. A bad date in dthantei, non-numeric
            // exclusion text, a short start text or a failed save all end in the same error dialog
            // showing the exception message.
            try
            {
                // The workbook exists only in memory until the SaveAs calls at the end. The sheet
                // name is the same text that the page header shows as its centre title below.
                var wb = new XLWorkbook();
                var ws = wb.Worksheets.Add("改善基準告示（拘束時間・休息期間・運転時間）判定表");
                // r is the 1-based sheet row now being written, and rf is the last row of a block
                // that spans rows vertically. Every section writes at r and then moves r forward,
                // so a row inserted anywhere shifts all later rows with it.
                int r = 0;
                int rf = 0;
                r++;
                // Print layout: A4 landscape with left and right margins of 0.5 in ClosedXML's
                // margin units. These settings change only the printed page, not the cell
                // contents.
                ws.PageSetup.PaperSize = XLPaperSize.A4Paper;
                ws.PageSetup.PageOrientation = XLPageOrientation.Landscape;
                ws.PageSetup.Margins.Left = 0.5;
                ws.PageSetup.Margins.Right = 0.5;
                ws.PageSetup.Header.Center.AddText("改善基準告示（拘束時間・休息期間・運転時間）判定表");
                // &P and &N are Excel header codes for the current page number and the total page
                // count, and &D and &T are the print date and time. Each printed page therefore
                // shows page x of y on the left and the print timestamp on the right.
                ws.PageSetup.Header.Left.AddText("&P/&N");
                ws.PageSetup.Header.Right.AddText("&D &T");
                // The font is set on the sheet style before any cell is written, so every cell
                // below inherits it. With gridlines hidden, the table is outlined only by the thin
                // borders drawn below.
                ws.Style.Font.FontName = "Meiryo UI";
                ws.ShowGridLines = false;
                // Columns A to C stay narrow for the day, the weekday and the trip count. D
                // through AZ all get 14.2, while the content below uses only the columns up to M.
                ws.Column("A").Width = 5.2;
                ws.Column("B").Width = 5.2;
                ws.Column("C").Width = 5.2;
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


                // Row 1 holds the title in B, the target year and month in J and the time the
                // sheet was generated in M.
                r = 1;
                ws.Cell("B" + r.ToString()).Value = "改善基準告示（拘束時間・休息期間・運転時間）判定表（毎月１日起算）";
                ws.Cell("B" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("B" + r.ToString()).Style.Font.SetFontSize(16);
                // The year is the first four characters and the month is the two characters
                // starting at index 5, which fits text laid out as yyyy/MM. The characters are
                // copied as written, so a one-digit month would pull in the separator that follows
                // it.
                ws.Cell("J" + r.ToString()).Value = this.TBmst.Text.Substring(0, 4) + " 年 " + this.TBmst.Text.Substring(5, 2) + "月";
                ws.Cell("J" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("J" + r.ToString()).Style.Font.SetFontSize(16);
                // The generation time comes from the local clock at the moment the sheet is built,
                // right-aligned in M1. It does not depend on any date in dthantei.
                ws.Cell("M" + r.ToString()).Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                ws.Cell("M" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("M" + r.ToString()).Style.Font.SetFontSize(11);
                ws.Cell("M" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;


                // Rows 2 to 4 share one pattern: a label merged over B:C with a WhiteSmoke fill
                // and a thin outside border, and its value merged over D:E with only a border. The
                // value goes into the top-left cell of each merge, so it stays as the content of
                // the merged cell.
                r++;
                ws.Cell("B" + r.ToString()).Value = "事業場";
                ws.Cell("B" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("B" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("B" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + r.ToString() + ":C" + r.ToString()).Merge();
                ws.Range("B" + r.ToString() + ":C" + r.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("B" + r.ToString() + ":C" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                // The company name is copied from the validated text box as typed, without
                // trimming.
                ws.Cell("D" + r.ToString()).Value = this.TBSosikinm.Text;
                ws.Cell("D" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("D" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("D" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + r.ToString() + ":E" + r.ToString()).Merge();
                ws.Range("D" + r.ToString() + ":E" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;

                // Row 3 carries the driver's name from TBUnm, the same text that later becomes
                // part of the output file name.
                r++;
                ws.Cell("B" + r.ToString()).Value = "氏名";
                ws.Cell("B" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("B" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("B" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + r.ToString() + ":C" + r.ToString()).Merge();
                ws.Range("B" + r.ToString() + ":C" + r.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("B" + r.ToString() + ":C" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Cell("D" + r.ToString()).Value = this.TBUnm.Text;
                ws.Cell("D" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("D" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("D" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + r.ToString() + ":E" + r.ToString()).Merge();
                ws.Range("D" + r.ToString() + ":E" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;

                // Row 4 prints TBkisanbi as typed. This box is not among the four checked at the
                // start, so an empty box simply leaves D4 blank.
                r++;
                ws.Cell("B" + r.ToString()).Value = "起算日";
                ws.Cell("B" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("B" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("B" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + r.ToString() + ":C" + r.ToString()).Merge();
                ws.Range("B" + r.ToString() + ":C" + r.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("B" + r.ToString() + ":C" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Cell("D" + r.ToString()).Value = this.TBkisanbi.Text;
                ws.Cell("D" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("D" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("D" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + r.ToString() + ":E" + r.ToString()).Merge();
                ws.Range("D" + r.ToString() + ":E" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;

                // Rows 5 and 6 stay empty as spacing, and row 7 becomes the column-number row.
                // Setting rf to r makes each r-to-rf range below a single cell, so those merges
                // only apply fill and border to one cell.
                r++;
                r++;
                r++;
                rf = r;
                // The numbers 1 to 10 label columns D to M in order. Columns A to C get no number.
                ws.Cell("D" + r.ToString()).Value = "1";
                ws.Cell("D" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("D" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("D" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("D" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("D" + r.ToString() + ":D" + rf.ToString()).Merge();
                ws.Range("D" + r.ToString() + ":D" + rf.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("D" + r.ToString() + ":D" + rf.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Cell("E" + r.ToString()).Value = "2";
                ws.Cell("E" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("E" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("E" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("E" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("E" + r.ToString() + ":E" + rf.ToString()).Merge();
                ws.Range("E" + r.ToString() + ":E" + rf.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("E" + r.ToString() + ":E" + rf.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Cell("F" + r.ToString()).Value = "3";
                ws.Cell("F" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("F" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("F" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("F" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("F" + r.ToString() + ":F" + rf.ToString()).Merge();
                ws.Range("F" + r.ToString() + ":F" + rf.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("F" + r.ToString() + ":F" + rf.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Cell("G" + r.ToString()).Value = "4";
                ws.Cell("G" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("G" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("G" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("G" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("G" + r.ToString() + ":G" + rf.ToString()).Merge();
                ws.Range("G" + r.ToString() + ":G" + rf.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("G" + r.ToString() + ":G" + rf.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Cell("H" + r.ToString()).Value = "5";
                ws.Cell("H" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("H" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("H" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("H" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                // From H to L the range is written as r:r instead of r:rf. With rf equal to r both
                // name the same cell, but a change to rf here would stretch D to G and M and leave
                // H to L as single cells.
                ws.Range("H" + r.ToString() + ":H" + r.ToString()).Merge();
                ws.Range("H" + r.ToString() + ":H" + r.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("H" + r.ToString() + ":H" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Cell("I" + r.ToString()).Value = "6";
                ws.Cell("I" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("I" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("I" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("I" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("I" + r.ToString() + ":I" + r.ToString()).Merge();
                ws.Range("I" + r.ToString() + ":I" + r.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("I" + r.ToString() + ":I" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Cell("J" + r.ToString()).Value = "7";
                ws.Cell("J" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("J" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("J" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("J" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("J" + r.ToString() + ":J" + r.ToString()).Merge();
                ws.Range("J" + r.ToString() + ":J" + r.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("J" + r.ToString() + ":J" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Cell("K" + r.ToString()).Value = "8";
                ws.Cell("K" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("K" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("K" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("K" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("K" + r.ToString() + ":K" + r.ToString()).Merge();
                ws.Range("K" + r.ToString() + ":K" + r.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("K" + r.ToString() + ":K" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Cell("L" + r.ToString()).Value = "9";
                ws.Cell("L" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("L" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("L" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("L" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("L" + r.ToString() + ":L" + r.ToString()).Merge();
                ws.Range("L" + r.ToString() + ":L" + r.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("L" + r.ToString() + ":L" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Cell("M" + r.ToString()).Value = "10";
                ws.Cell("M" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("M" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("M" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("M" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("M" + r.ToString() + ":M" + rf.ToString()).Merge();
                ws.Range("M" + r.ToString() + ":M" + rf.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("M" + r.ToString() + ":M" + rf.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;

                // Row 8 starts a two-row header. With rf set to r+1, covering rows 8 and 9, the
                // r-to-rf merges make A to G, K and M span both rows, while H to J and L are laid
                // out differently below. Both header rows are 60 points tall to fit the multi-line
                // labels.
                r++;
                ws.Rows(r.ToString()).Height = 60;
                rf = r + 1;
                ws.Cell("A" + r.ToString()).Value = "日";
                ws.Cell("A" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("A" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("A" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("A" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("A" + r.ToString() + ":A" + rf.ToString()).Merge();
                ws.Range("A" + r.ToString() + ":A" + rf.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("A" + r.ToString() + ":A" + rf.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Cell("B" + r.ToString()).Value = "曜日";
                ws.Cell("B" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("B" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("B" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("B" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("B" + r.ToString() + ":B" + rf.ToString()).Merge();
                ws.Range("B" + r.ToString() + ":B" + rf.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("B" + r.ToString() + ":B" + rf.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                // Each \r\n puts a line break inside the cell text, so the label is stored as
                // several lines in one cell. The E and K labels and the row 9 labels use the same
                // device.
                ws.Cell("C" + r.ToString()).Value = "１日\r\nの\r\n運行\r\n回数";
                ws.Cell("C" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("C" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("C" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("C" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("C" + r.ToString() + ":C" + rf.ToString()).Merge();
                ws.Range("C" + r.ToString() + ":C" + rf.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("C" + r.ToString() + ":C" + rf.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Cell("D" + r.ToString()).Value = "法定休日";
                ws.Cell("D" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("D" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("D" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("D" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("D" + r.ToString() + ":D" + rf.ToString()).Merge();
                ws.Range("D" + r.ToString() + ":D" + rf.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("D" + r.ToString() + ":D" + rf.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Cell("E" + r.ToString()).Value = "所定休日、\r\n休暇";
                ws.Cell("E" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("E" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("E" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("E" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("E" + r.ToString() + ":E" + rf.ToString()).Merge();
                ws.Range("E" + r.ToString() + ":E" + rf.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("E" + r.ToString() + ":E" + rf.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Cell("F" + r.ToString()).Value = "始業時刻";
                ws.Cell("F" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("F" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("F" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("F" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("F" + r.ToString() + ":F" + rf.ToString()).Merge();
                ws.Range("F" + r.ToString() + ":F" + rf.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("F" + r.ToString() + ":F" + rf.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Cell("G" + r.ToString()).Value = "終業時刻";
                ws.Cell("G" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("G" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("G" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("G" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("G" + r.ToString() + ":G" + rf.ToString()).Merge();
                ws.Range("G" + r.ToString() + ":G" + rf.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("G" + r.ToString() + ":G" + rf.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                // H8:J8 is merged across, not down, forming one heading over three columns. Under
                // it, I9 and J9 get their own labels, while H9 receives no text, so the daily
                // value in H sits under the heading with a blank second header line.
                ws.Cell("H" + r.ToString()).Value = "拘束時間（始業時刻から24時間以内）";
                ws.Cell("H" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("H" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("H" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("H" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("H" + r.ToString() + ":J" + r.ToString()).Merge();
                ws.Range("H" + r.ToString() + ":J" + r.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("H" + r.ToString() + ":J" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                // Column K shows a running total rather than a per-day value. The loop below fills
                // it from a sum that is never cleared during the run.
                ws.Cell("K" + r.ToString()).Value = "拘束時間\r\n（始業時刻から終業時刻まで）\r\nの積算";
                ws.Cell("K" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("K" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("K" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("K" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("K" + r.ToString() + ":K" + rf.ToString()).Merge();
                ws.Range("K" + r.ToString() + ":K" + rf.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("K" + r.ToString() + ":K" + rf.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                // L is styled on row 8 only and is not merged down, so L9 stays an empty cell with
                // no fill or border beneath this label.
                ws.Cell("L" + r.ToString()).Value = "休息期間";
                ws.Cell("L" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("L" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("L" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("L" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("L" + r.ToString() + ":L" + r.ToString()).Merge();
                ws.Range("L" + r.ToString() + ":L" + r.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("L" + r.ToString() + ":L" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Cell("M" + r.ToString()).Value = "備考";
                ws.Cell("M" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("M" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("M" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("M" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("M" + r.ToString() + ":M" + rf.ToString()).Merge();
                ws.Range("M" + r.ToString() + ":M" + rf.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("M" + r.ToString() + ":M" + rf.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                r++;
                ws.Rows(r.ToString()).Height = 60;
                ws.Cell("I" + r.ToString()).Value = "夜間以外の\r\n休憩時間";
                ws.Cell("I" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("I" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("I" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("I" + r.ToString() + ":I" + r.ToString()).Merge();
                ws.Range("I" + r.ToString() + ":I" + r.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("I" + r.ToString() + ":I" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Cell("J" + r.ToString()).Value = "夜間の\r\n休憩時間";
                ws.Cell("J" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("J" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("J" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("J" + r.ToString() + ":J" + r.ToString()).Merge();
                ws.Range("J" + r.ToString() + ":J" + r.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.WhiteSmoke;
                ws.Range("J" + r.ToString() + ":J" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;

                // Three kinds of sums follow. iNikababus2 and iYakababus2 are recomputed for each
                // DataRow. The weekly sums are cleared whenever a new block opens. iHaba, iNikaba
                // and iYakaba are month sums that are never cleared. dtrow and dru2s start at the
                // current time only so they hold a value before the first row is read.
                DateTime dtrow = DateTime.Now;
                DateTime dru2s = DateTime.Now;
                int iweekru = 0;
                int iweekTPosメ = 0;
                int iseimokuweekzan = 0;
                int iweekHKS = 0;
                int iweekkyuka = 0;
                int iweekkkhaba = 0;// 休憩時間
                // iweekHaba is left out of the clearing step at the start of each block, so it
                // runs from the first row to the last. It feeds column K on every data row, every
                // weekly row and the monthly row.
                int iweekHaba = 0;
                int iweekYahaba = 0;
                int iDayru = 0;
                int iHaba = 0;
                int iHKS = 0;
                int iKKJ = 0;
                int iNikababus2 = 0;
                int iNikaba = 0;
                int iYakababus2 = 0;
                int iYakaba = 0;

                // DataTable.Select with an empty filter returns every row, here sorted ascending
                // by 日付. The sheet rows and the week blocks therefore follow date order, however
                // the rows were added. Select hands back the table's own DataRow objects, so
                // values assigned to dr below change dthantei itself.
                foreach (DataRow dr in dthantei.Select("", "日付"))
                {
                    // The first column is parsed with DateTime.Parse under the current culture. It
                    // drives the day and weekday columns and the week-block test. A value that
                    // cannot be parsed, including a blank one, throws FormatException and ends the
                    // whole export in the catch.
                    dtrow = DateTime.Parse(dr[0].ToString());

                    // When 拘束時間Wなし is blank, the running total is left unchanged. Further down,
                    // column K stays empty for that row, so the day still gets a sheet row but
                    // shows no running total.
                    if (dr["拘束時間Wなし"].ToString() == "")
                    {
                        iweekHaba += 0; //拘束時間合計
                    }
                    else
                    {
                        // A blank 除外分 is replaced by "0" in the DataRow before parsing, so
                        // int.Parse gets a number here. Any other non-numeric text still throws
                        // and aborts the export, and the "0" stays in dthantei after the method
                        // ends.
                        if (dr["除外分"].ToString() == "")
                        {
                            dr["除外分"] = "0";
                        }
                        // Example: if lib.CalcTPosM returns 600 for the first day and 除外分 is "0",
                        // the total becomes 600. A second day with 540 and "30" brings it to 1170,
                        // which K then shows through lib.SetHHMM2. 除外分 is added, not subtracted,
                        // and only this running total includes it.
                        iweekHaba += lib.CalcTPosM(dr["拘束時間Wなし"].ToString()) + int.Parse(dr["除外分"].ToString()); //拘束時間合計
                    }
                    iNikababus2 = lib.CalcTPosM(dr["夜間以外休憩時間"].ToString());
                    if (dr["除外日中分"] == null)
                    {
                        dr["除外日中分"] = "0";
                    }
                    // A blank 除外日中分 is written back as "0" in the DataRow, so the subtraction
                    // below parses a number. As with 除外分, non-numeric text throws.
                    if (dr["除外日中分"].ToString() == "")
                    {
                        dr["除外日中分"] = "0";
                    }
                    if (dr["除外日中分"].ToString() != "")
                    {
                        iNikababus2 -= int.Parse(dr["除外日中分"].ToString());
                    }
                    // Example: 90 from lib.CalcTPosM with 除外日中分 "120" gives -30, which is raised
                    // to 0. An exclusion larger than the rest therefore only removes that row's
                    // rest and never lowers the weekly or monthly sum.
                    if (iNikababus2 < 0)
                    {
                        iNikababus2 = 0;
                    }
                    // Night rest takes the same steps with 夜間休憩時間 and 除外深夜分: a blank exclusion is
                    // written back as "0", subtracted, and the result is floored at zero.
                    iYakababus2 = lib.CalcTPosM(dr["夜間休憩時間"].ToString());
                    if (dr["除外深夜分"] == null)
                    {
                        dr["除外深夜分"] = "0";
                    }
                    if (dr["除外深夜分"].ToString() == "")
                    {
                        dr["除外深夜分"] = "0";
                    }
                    if (dr["除外深夜分"].ToString() != "")
                    {
                        iYakababus2 -= int.Parse(dr["除外深夜分"].ToString());
                    }
                    if (iYakababus2 < 0)
                    {
                        iYakababus2 = 0;
                    }
                    // iweekru counts the rows in the current block, so zero means this row opens a
                    // new block. The closing date is set six days ahead and the weekly sums are
                    // cleared. Blocks are counted from the first row read, not from a fixed
                    // weekday.
                    if (iweekru == 0)
                    {
                        // Example: a block opened by the row for day 1 closes on day 7, and the
                        // next opens on day 8 and closes on day 14. Each block is at most seven
                        // consecutive days when the data has a row for every day.
                        dru2s = dtrow.AddDays(6);
                        iweekTPosメ = 0;
                        iseimokuweekzan = 0;
                        iweekHKS = 0;
                        iweekkyuka = 0;
                        iweekkkhaba = 0;
                        iweekYahaba = 0;
                    }
                    // The row cursor moves before anything is written, so the first data row lands
                    // on row 10, directly under the two header rows. Each weekly row also advances
                    // r and pushes later days down by one.
                    r++;
                    iweekru++;
                    iDayru = iDayru + lib.CalcTPosM(dr["運転特定前"].ToString());
                    iweekTPosメ += lib.CalcTPosM(dr["運転特定前"].ToString());
                    // The weekly sum for column H uses lib.CalcTPosM of 拘束時間Wなし alone, without
                    // 除外分. When any exclusion in the block is non-zero, it differs from the rise
                    // of the running total K over the same block.
                    iseimokuweekzan += lib.CalcTPosM(dr["拘束時間Wなし"].ToString());
                    iweekHKS += lib.CalcTPosM(dr["運転時間合計"].ToString());
                    iweekkyuka += lib.CalcTPosM(dr["運転以外時間"].ToString());
                    iweekkkhaba += iNikababus2;
                    iweekYahaba += iYakababus2;
                    // iHaba is the month counterpart of the weekly H sum and likewise leaves out
                    // 除外分. The month row's K uses iweekHaba, which includes it.
                    iHaba += lib.CalcTPosM(dr["拘束時間Wなし"].ToString());
                    iHKS += lib.CalcTPosM(dr["運転時間合計"].ToString());
                    iKKJ += lib.CalcTPosM(dr["運転以外時間"].ToString());
                    iNikaba += iNikababus2;
                    iYakaba += iYakababus2;
                    // "dd" gives the two-digit day of the month and "ddd" the abbreviated weekday
                    // name in the current culture. The weekday text therefore depends on the
                    // culture settings of the machine that runs the export.
                    ws.Cell("A" + r.ToString()).Value = dtrow.ToString("dd");
                    ws.Cell("A" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("A" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("A" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("A" + r.ToString() + ":A" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    ws.Cell("B" + r.ToString()).Value = dtrow.ToString("ddd");
                    ws.Cell("B" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("B" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("B" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("B" + r.ToString() + ":B" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    // C shows the 運行 value as stored text, with no conversion.
                    ws.Cell("C" + r.ToString()).Value = dr["運行"].ToString();
                    ws.Cell("C" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("C" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("C" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("C" + r.ToString() + ":C" + r.ToString()).Merge();
                    ws.Range("C" + r.ToString() + ":C" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;// 運行数
                    // Column D is filled only when 出勤形態 is 法定休日. Any other value leaves D empty
                    // for that row.
                    switch (dr["出勤形態"].ToString())
                    {
                        case "法定休日":
                            ws.Cell("D" + r.ToString()).Value = dr["出勤形態"].ToString();
                            break;
                    }
                    ws.Cell("D" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("D" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("D" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("D" + r.ToString() + ":D" + r.ToString()).Merge();
                    ws.Range("D" + r.ToString() + ":D" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    // Column E shows 所定休日 or 休暇 as stored and is set to empty for 所定労働. 法定休日 and
                    // any other value match no case, so E gets no value and looks the same as the
                    // 所定労働 case.
                    switch (dr["出勤形態"].ToString())
                    {
                        case "所定休日":
                            ws.Cell("E" + r.ToString()).Value = dr["出勤形態"].ToString();
                            break;
                        case "休暇":
                            ws.Cell("E" + r.ToString()).Value = dr["出勤形態"].ToString();
                            break;
                        case "所定労働":
                            ws.Cell("E" + r.ToString()).Value = "";
                            break;
                    }
                    ws.Cell("E" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("E" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("E" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("E" + r.ToString() + ":E" + r.ToString()).Merge();
                    ws.Range("E" + r.ToString() + ":E" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;

                    // Start and end times are copied as the stored strings, without parsing or
                    // reformatting.
                    ws.Cell("F" + r.ToString()).Value = dr["始業時刻"].ToString();
                    ws.Cell("F" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("F" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("F" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("F" + r.ToString() + ":F" + r.ToString()).Merge();
                    ws.Range("F" + r.ToString() + ":F" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    ws.Cell("G" + r.ToString()).Value = dr["終業時刻"].ToString();
                    ws.Cell("G" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("G" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("G" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("G" + r.ToString() + ":G" + r.ToString()).Merge();
                    ws.Range("G" + r.ToString() + ":G" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    ws.Cell("H" + r.ToString()).Value = dr["拘束時間Wなし"].ToString();
                    ws.Cell("H" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("H" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("H" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("H" + r.ToString() + ":H" + r.ToString()).Merge();
                    ws.Range("H" + r.ToString() + ":H" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    ws.Cell("I" + r.ToString()).Value = lib.SetHHMM2(iNikababus2);
                    ws.Cell("I" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("I" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("I" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("I" + r.ToString() + ":I" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    ws.Cell("J" + r.ToString()).Value = lib.SetHHMM2(iYakababus2);
                    ws.Cell("J" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("J" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("J" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("J" + r.ToString() + ":J" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    // K is blank for a row without 拘束時間Wなし. Otherwise it shows the running total
                    // up to and including this row.
                    if (dr["拘束時間Wなし"].ToString() == "")
                    {
                        ws.Cell("K" + r.ToString()).Value = "";
                    }
                    else
                    {
                        ws.Cell("K" + r.ToString()).Value = lib.SetHHMM2(iweekHaba);
                    }
                    ws.Cell("K" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("K" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("K" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("K" + r.ToString() + ":K" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    // L copies 休息期間合計 as stored. It is not added to any sum, and the summary rows
                    // below leave L empty.
                    ws.Cell("L" + r.ToString()).Value = dr["休息期間合計"].ToString();
                    ws.Cell("L" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("L" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("L" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("L" + r.ToString() + ":L" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    ws.Cell("M" + r.ToString()).Value = "";
                    ws.Cell("M" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("M" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("M" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("M" + r.ToString() + ":M" + r.ToString()).Merge();
                    ws.Range("M" + r.ToString() + ":M" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    // A weekly row is written only when this row's date equals the block's closing
                    // date exactly, time of day included. If dthantei has no row for that date,
                    // the block is not closed here and keeps summing into the following rows until
                    // the row written after the loop.
                    if (dru2s == dtrow)
                    {
                        //合計行
                        r++;
                        // The weekly row merges A:C for its label and gives A to M a light green
                        // fill and thin borders. Only H, I, J and K receive figures; the other
                        // cells get empty text.
                        ws.Cell("A" + r.ToString()).Value = "週集計";
                        ws.Cell("A" + r.ToString()).Style.Font.SetBold(false);
                        ws.Cell("A" + r.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("A" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Range("A" + r.ToString() + ":C" + r.ToString()).Merge();
                        ws.Range("A" + r.ToString() + ":C" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                        ws.Range("A" + r.ToString() + ":C" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                        ws.Cell("D" + r.ToString()).Value = "";
                        ws.Cell("D" + r.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("D" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("D" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("D" + r.ToString() + ":D" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                        ws.Range("D" + r.ToString() + ":D" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("E" + r.ToString()).Value = "";
                        ws.Cell("E" + r.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("E" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("E" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("E" + r.ToString() + ":E" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                        ws.Range("E" + r.ToString() + ":E" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("F" + r.ToString()).Value = "";
                        ws.Cell("F" + r.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("F" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("F" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("F" + r.ToString() + ":F" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                        ws.Range("F" + r.ToString() + ":F" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("G" + r.ToString()).Value = "";
                        ws.Cell("G" + r.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("G" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("G" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("G" + r.ToString() + ":G" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                        ws.Range("G" + r.ToString() + ":G" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("H" + r.ToString()).Value = lib.SetHHMM2(iseimokuweekzan);
                        ws.Cell("H" + r.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("H" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("H" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("H" + r.ToString() + ":H" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                        ws.Range("H" + r.ToString() + ":H" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("I" + r.ToString()).Value = lib.SetHHMM2(iweekkkhaba);
                        ws.Cell("I" + r.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("I" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("I" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("I" + r.ToString() + ":I" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                        ws.Range("I" + r.ToString() + ":I" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("J" + r.ToString()).Value = lib.SetHHMM2(iweekYahaba);
                        ws.Cell("J" + r.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("J" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("J" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("J" + r.ToString() + ":J" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                        ws.Range("J" + r.ToString() + ":J" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        // K repeats the running total from the first row read, 除外分 included,
                        // rather than a total for this block alone. The figure for the block
                        // itself is the difference from the previous weekly row's K.
                        ws.Cell("K" + r.ToString()).Value = lib.SetHHMM2(iweekHaba);
                        ws.Cell("K" + r.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("K" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("K" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("K" + r.ToString() + ":K" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                        ws.Range("K" + r.ToString() + ":K" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("L" + r.ToString()).Value = "";
                        ws.Cell("L" + r.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("L" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("L" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("L" + r.ToString() + ":L" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                        ws.Range("L" + r.ToString() + ":L" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("M" + r.ToString()).Value = "";
                        ws.Cell("M" + r.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("M" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("M" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("M" + r.ToString() + ":M" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                        ws.Range("M" + r.ToString() + ":M" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        // Clearing the row count here makes the next DataRow open a new block and
                        // reset the weekly sums. The sums themselves keep their values until then.
                        iweekru = 0;
                    }
                }
                // Rows left over after the last closed block get their own weekly row here.
                // Example: with rows for days 1 to 31, blocks close on 7, 14, 21 and 28, leaving
                // days 29 to 31 with iweekru at 3, so this row shows their sums. With no rows at
                // all, or when the last row closed a block, nothing is written.
                if (iweekru > 0)
                {
                    //合計行
                    r++;
                    // This block repeats the layout and values of the weekly row inside the loop,
                    // so a change to either copy has to be made in both.
                    ws.Cell("A" + r.ToString()).Value = "週集計";
                    ws.Cell("A" + r.ToString()).Style.Font.SetBold(false);
                    ws.Cell("A" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("A" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Range("A" + r.ToString() + ":C" + r.ToString()).Merge();
                    ws.Range("A" + r.ToString() + ":C" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    ws.Range("A" + r.ToString() + ":C" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("D" + r.ToString()).Value = "";
                    ws.Cell("D" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("D" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("D" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("D" + r.ToString() + ":D" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    ws.Range("D" + r.ToString() + ":D" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("E" + r.ToString()).Value = "";
                    ws.Cell("E" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("E" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("E" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("E" + r.ToString() + ":E" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    ws.Range("E" + r.ToString() + ":E" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("F" + r.ToString()).Value = "";
                    ws.Cell("F" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("F" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("F" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("F" + r.ToString() + ":F" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    ws.Range("F" + r.ToString() + ":F" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("G" + r.ToString()).Value = "";
                    ws.Cell("G" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("G" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("G" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("G" + r.ToString() + ":G" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    ws.Range("G" + r.ToString() + ":G" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("H" + r.ToString()).Value = lib.SetHHMM2(iseimokuweekzan);
                    ws.Cell("H" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("H" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("H" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("H" + r.ToString() + ":H" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    ws.Range("H" + r.ToString() + ":H" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("I" + r.ToString()).Value = lib.SetHHMM2(iweekkkhaba);
                    ws.Cell("I" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("I" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("I" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("I" + r.ToString() + ":I" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    ws.Range("I" + r.ToString() + ":I" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("J" + r.ToString()).Value = lib.SetHHMM2(iweekYahaba);
                    ws.Cell("J" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("J" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("J" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("J" + r.ToString() + ":J" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    ws.Range("J" + r.ToString() + ":J" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("K" + r.ToString()).Value = lib.SetHHMM2(iweekHaba);
                    ws.Cell("K" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("K" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("K" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("K" + r.ToString() + ":K" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    ws.Range("K" + r.ToString() + ":K" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("L" + r.ToString()).Value = "";
                    ws.Cell("L" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("L" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("L" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("L" + r.ToString() + ":L" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    ws.Range("L" + r.ToString() + ":L" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("M" + r.ToString()).Value = "";
                    ws.Cell("M" + r.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("M" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("M" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("M" + r.ToString() + ":M" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    ws.Range("M" + r.ToString() + ":M" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                }

                // The monthly row comes directly after the last weekly row, in light mauve. It is
                // written even when dthantei has no rows; each figure is then whatever
                // lib.SetHHMM2 makes of 0.
                r++;
                ws.Cell("A" + r.ToString()).Value = "月集計";
                ws.Cell("A" + r.ToString()).Style.Font.SetBold(false);
                ws.Cell("A" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("A" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("A" + r.ToString() + ":C" + r.ToString()).Merge();
                ws.Range("A" + r.ToString() + ":C" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Range("A" + r.ToString() + ":C" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("D" + r.ToString()).Value = "";
                ws.Cell("D" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("D" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("D" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("D" + r.ToString() + ":D" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Range("D" + r.ToString() + ":D" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("E" + r.ToString()).Value = "";
                ws.Cell("E" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("E" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("E" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("E" + r.ToString() + ":E" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Range("E" + r.ToString() + ":E" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("F" + r.ToString()).Value = "";
                ws.Cell("F" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("F" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("F" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("F" + r.ToString() + ":F" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Range("F" + r.ToString() + ":F" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("G" + r.ToString()).Value = "";
                ws.Cell("G" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("G" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("G" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("G" + r.ToString() + ":G" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Range("G" + r.ToString() + ":G" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("H" + r.ToString()).Value = lib.SetHHMM2(iHaba);
                ws.Cell("H" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("H" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("H" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("H" + r.ToString() + ":H" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Range("H" + r.ToString() + ":H" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("I" + r.ToString()).Value = lib.SetHHMM2(iNikaba);
                ws.Cell("I" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("I" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("I" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("I" + r.ToString() + ":I" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Range("I" + r.ToString() + ":I" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("J" + r.ToString()).Value = lib.SetHHMM2(iYakaba);
                ws.Cell("J" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("J" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("J" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("J" + r.ToString() + ":J" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Range("J" + r.ToString() + ":J" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;
                // K again shows iweekHaba. When a weekly row exists, the monthly K therefore
                // equals the K of the last weekly row, and unlike the monthly H it includes 除外分.
                ws.Cell("K" + r.ToString()).Value = lib.SetHHMM2(iweekHaba);
                ws.Cell("K" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("K" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("K" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("K" + r.ToString() + ":K" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Range("K" + r.ToString() + ":K" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("L" + r.ToString()).Value = "";
                ws.Cell("L" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("L" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("L" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("L" + r.ToString() + ":L" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Range("L" + r.ToString() + ":L" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("M" + r.ToString()).Value = "";
                ws.Cell("M" + r.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("M" + r.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("M" + r.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("M" + r.ToString() + ":M" + r.ToString()).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                ws.Range("M" + r.ToString() + ":M" + r.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;

                using (var stream = new MemoryStream())
                {
                    wb.SaveAs(stream);

                    // The file name joins a fixed prefix, the driver's name as typed and today's
                    // date as yyyyMMdd, with no character filtering. Two exports for the same
                    // driver on the same day get the same name.
                    string fn = "改善基準告示判定表_" + this.TBUnm.Text + "_" + DateTime.Now.ToString("yyyyMMdd") + ".xlsx";
                    string outD = this.TBoutdir.Text;
                    // The folder text gets a trailing backslash if it lacks one, and the corrected
                    // text is written back into TBoutdir, so the next export finds it already ends
                    // that way. An empty folder box becomes a lone backslash.
                    if (outD.EndsWith("\\") == false)
                    {
                        outD += "\\";
                        this.TBoutdir.Text = outD;
                    }
                    // This call writes the file to disk. Errors such as a folder that does not
                    // exist or a file that cannot be opened surface as exceptions handled by the
                    // catch, and no success dialog appears.
                    wb.SaveAs(outD + fn);
                    // The confirmation names only the file, not the folder it was written to.
                    MessageBox.Show("ダウンロードフォルダーに保存しました。 " + fn, "お知らせ", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the try ends here: its message is shown in an error dialog
                // and the method returns. Values already written back into dthantei's rows stay in
                // place.
                MessageBox.Show(ex.Message, "作成できません", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }
    }
}
