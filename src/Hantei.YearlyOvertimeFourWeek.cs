/*
 * Builds a yearly overtime report workbook with ClosedXML and saves it as an .xlsx file in the
 * folder typed into TBoutdir. The method first checks the form's inputs and writes a title block.
 * It then loads the drivers whose Sono matches TBsono into the shared dtuntensya table. For each
 * driver it sums the 労働時間8H越え values from the shared dthantei table for week numbers 1 to 13, and
 * colors each sum by threshold. It also writes a yearly total and the amount left under 57600, and
 * logs any driver whose total is above that cap through lib.InsertErrorlist. dthantei must already
 * hold rows with 週, 運転者ID, 日付 and 労働時間8H越え columns before this runs, because this method only
 * reads it.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using Adoms;
using ClosedXML.Excel;

namespace ADOMS
{
    public partial class Hantei : Window
    {
        /// <summary>
        /// Runs on the UI thread and reports everything through message boxes, never by return
        /// value or exception. Validation failures return before the try block. Any failure after
        /// that, such as a bad date, a query error or a failed save, is caught at the bottom and
        /// shown with the exception text. It writes to the shared fields dtuntensya, ent and
        /// Vuntensyas. It also writes to TBoutdir when the folder lacks a trailing backslash.
        /// </summary>
        private void PrintRodoJikanYw()
        {
            // The three checks run in order, and the first empty field wins: with both the company
            // name and start date blank, only the company message is shown. Only an exact empty
            // string is rejected, so a field holding spaces passes here and fails later inside the
            // try block.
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
            try
            {
                // Everything from here on sits inside one try. A malformed date, a short year
                // string, a database error or a locked output file all end in the catch message,
                // and no partial file is reported as saved.
                int nendo = 0;
                string[] wa = new string[14];
                // DateTime.Parse uses the current culture and throws FormatException on text it
                // cannot read, which lands in the catch below. nowf is later passed to
                // lib.InsertErrorlist for drivers over the yearly cap.
                DateTime nowf = DateTime.Parse(TByed.Text);
                DateTime stdf = DateTime.Parse(TByst.Text);
                // The year and month are taken by position, so TByst must begin with a four-digit
                // year followed by one separator and a two-digit month, as in "2024/04/01". Text
                // shorter than seven characters makes Substring throw, and non-digit characters
                // make int.Parse throw; both go to the catch.
                nendo = int.Parse(TByst.Text.Substring(0, 4));
                int sttm = int.Parse(TByst.Text.Substring(5, 2));
                // The "0000" format pads the year to four digits, so 2024 stays "2024" and 987
                // would become "0987". This string goes into the title cell, and it is also passed
                // to InsertErrorlist.
                string ptnendo = nendo.ToString("0000");
                // Index 0 is never filled or read. Slots 1 to 13 hold the text "1" to "13". Each
                // string does two jobs: it is a header label, and it is the value matched against
                // the 週 column when filtering dthantei. Changing these strings changes which
                // dthantei rows are summed.
                for (int i = 1; i <= 13; i++)
                {
                    wa[i] = i.ToString();
                }
                // The workbook lives only in memory until SaveAs near the end. An exception before
                // then discards it without touching disk.
                XLWorkbook wb = new XLWorkbook();
                var ws = wb.Worksheets.Add("時間外労働時間年間表（４週区切）");
                int rowcnti = 0, rowcntj = 0;
                //１行目
                rowcnti++;
                // A4 landscape with half-unit side margins is set so the wide row of columns fits
                // across the printed page.
                ws.PageSetup.PaperSize = XLPaperSize.A4Paper;
                ws.PageSetup.PageOrientation = XLPageOrientation.Landscape;
                ws.PageSetup.Margins.Left = 0.5;
                ws.PageSetup.Margins.Right = 0.5;
                ws.PageSetup.Header.Center.AddText("時間外労働時間年間表（４週区切）");
                // &P/&N and &D &T are Excel header codes. They print the page number over the
                // total page count, and the print date and time, when the sheet is printed.
                ws.PageSetup.Header.Left.AddText("&P/&N");
                ws.PageSetup.Header.Right.AddText("&D &T");
                // Setting the font on the worksheet style makes it the default for every cell, so
                // later cell styling only has to change size and boldness.
                ws.Style.Font.FontName = "Meiryo UI";
                ws.ShowGridLines = false;
                // Columns A to AZ all get the same width. Only A to Q receive data below, so the
                // rest only affect layout if content is added further right.
                ws.Column("A").Width = 14.2;
                ws.Column("B").Width = 14.2;
                ws.Column("C").Width = 14.2;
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
                // Row 1 holds the title, the fiscal year and the creation timestamp. Setting
                // rowcnti to 1 here fixes that row, whatever the increment above did.
                rowcnti = 1;
                ws.Cell("B" + rowcnti.ToString()).Value = "時間外労働時間年間表（４週区切）";
                ws.Cell("B" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(16);
                // G1 shows the year parsed from TByst, such as "2024年度". It does not show the year
                // of the end date.
                ws.Cell("G" + rowcnti.ToString()).Value = ptnendo + "年度";
                ws.Cell("G" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(16);
                // The timestamp is written as a formatted string, not as a date value, so Excel
                // shows it exactly as formatted and cannot re-sort it as a date.
                ws.Cell("Q" + rowcnti.ToString()).Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                ws.Cell("Q" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(11);
                ws.Cell("Q" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;

                //2行目
                rowcnti++;
                // Rows 2 and 3 each pair a shaded label merged across B:C with a value merged
                // across D:E. Both merges get thin outside borders so the pair reads as a small
                // form.
                ws.Cell("B" + rowcnti.ToString()).Value = "事業場";
                ws.Cell("B" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                // The value written to B stays visible after merging B:C, because ClosedXML keeps
                // the top-left cell's content in a merged range.
                ws.Range("B" + rowcnti.ToString() + ":C" + rowcnti.ToString()).Merge();
                ws.Range("B" + rowcnti.ToString() + ":C" + rowcnti.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("B" + rowcnti.ToString() + ":C" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("D" + rowcnti.ToString()).Value = TBSosikinm.Text;
                ws.Cell("D" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + rowcnti.ToString() + ":E" + rowcnti.ToString()).Merge();
                ws.Range("D" + rowcnti.ToString() + ":E" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                //３行目
                rowcnti++;
                ws.Cell("B" + rowcnti.ToString()).Value = "起算日";
                ws.Cell("B" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + rowcnti.ToString() + ":C" + rowcnti.ToString()).Merge();
                ws.Range("B" + rowcnti.ToString() + ":C" + rowcnti.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("B" + rowcnti.ToString() + ":C" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // The start date text is copied exactly as typed in TBkisanbi. It is not parsed or
                // reformatted.
                ws.Cell("D" + rowcnti.ToString()).Value = TBkisanbi.Text;
                ws.Cell("D" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + rowcnti.ToString() + ":E" + rowcnti.ToString()).Merge();
                ws.Range("D" + rowcnti.ToString() + ":E" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                //乗務形態･･バス事業
                if (strTypeMode == "bu")
                {
                    // Only when strTypeMode is "bu" is this extra row added. It pushes the blank
                    // rows and the header row down by one, so every later row position is relative
                    // to rowcnti and is never hard-coded.
                    rowcnti++;
                    ws.Cell("B" + rowcnti.ToString()).Value = "乗務形態";
                    ws.Cell("B" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("B" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Range("B" + rowcnti.ToString() + ":C" + rowcnti.ToString()).Merge();
                    ws.Range("B" + rowcnti.ToString() + ":C" + rowcnti.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    ws.Range("B" + rowcnti.ToString() + ":C" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // TBjmtype is read through Content.ToString(). If Content were null this would
                    // throw, and the catch would report it.
                    ws.Cell("D" + rowcnti.ToString()).Value = TBjmtype.Content.ToString();
                    ws.Cell("D" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("D" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Range("D" + rowcnti.ToString() + ":E" + rowcnti.ToString()).Merge();
                    ws.Range("D" + rowcnti.ToString() + ":E" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                }

                //空行
                rowcnti++;
                // Two increments leave two empty rows between the title block and the table
                // header. The next increment then lands on the header row: row 7 normally, or row
                // 8 in bus mode.
                rowcnti++;
                //見出し行
                rowcnti++;
                // rowcntj is set equal to rowcnti, so every range from rowcnti to rowcntj below
                // covers a single row. The merges are then one cell tall. They still apply fill
                // and border as a range.
                rowcntj = rowcnti;
                ws.Cell("A" + rowcnti.ToString()).Value = "運転者ID";
                ws.Cell("A" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("A" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("A" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                // Merging a one-cell range leaves the cell unchanged. The range is used mainly to
                // carry the fill color and outside border.
                ws.Range("A" + rowcnti.ToString() + ":A" + rowcntj.ToString()).Merge();
                ws.Range("A" + rowcnti.ToString() + ":A" + rowcntj.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("A" + rowcnti.ToString() + ":A" + rowcntj.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("B" + rowcnti.ToString()).Value = "運転者氏名";
                ws.Cell("B" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("B" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("B" + rowcnti.ToString() + ":B" + rowcntj.ToString()).Merge();
                ws.Range("B" + rowcnti.ToString() + ":B" + rowcntj.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("B" + rowcnti.ToString() + ":B" + rowcntj.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // Columns C to O carry the labels wa[1] to wa[13], that is "1" to "13". Each data
                // row below puts the sum for the matching week number in the same column: week 1
                // in C, and so on through week 13 in O.
                ws.Cell("C" + rowcnti.ToString()).Value = wa[1].ToString();
                ws.Cell("C" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("C" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("C" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("C" + rowcnti.ToString() + ":C" + rowcntj.ToString()).Merge();
                ws.Range("C" + rowcnti.ToString() + ":C" + rowcntj.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("C" + rowcnti.ToString() + ":C" + rowcntj.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("D" + rowcnti.ToString()).Value = wa[2].ToString();
                ws.Cell("D" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("D" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("D" + rowcnti.ToString() + ":D" + rowcntj.ToString()).Merge();
                ws.Range("D" + rowcnti.ToString() + ":D" + rowcntj.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("D" + rowcnti.ToString() + ":D" + rowcntj.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("E" + rowcnti.ToString()).Value = wa[3].ToString();
                ws.Cell("E" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("E" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("E" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("E" + rowcnti.ToString() + ":E" + rowcntj.ToString()).Merge();
                ws.Range("E" + rowcnti.ToString() + ":E" + rowcntj.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("E" + rowcnti.ToString() + ":E" + rowcntj.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("F" + rowcnti.ToString()).Value = wa[4].ToString();
                ws.Cell("F" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("F" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("F" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("F" + rowcnti.ToString() + ":F" + rowcntj.ToString()).Merge();
                ws.Range("F" + rowcnti.ToString() + ":F" + rowcntj.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("F" + rowcnti.ToString() + ":F" + rowcntj.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("G" + rowcnti.ToString()).Value = wa[5].ToString();
                ws.Cell("G" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("G" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("G" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("G" + rowcnti.ToString() + ":G" + rowcntj.ToString()).Merge();
                ws.Range("G" + rowcnti.ToString() + ":G" + rowcntj.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("G" + rowcnti.ToString() + ":G" + rowcntj.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("H" + rowcnti.ToString()).Value = wa[6].ToString();
                ws.Cell("H" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("H" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("H" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                // From column H onward the header merges use rowcnti at both ends. Because rowcntj
                // equals rowcnti, this covers the same single cell as the earlier columns.
                ws.Range("H" + rowcnti.ToString() + ":H" + rowcnti.ToString()).Merge();
                ws.Range("H" + rowcnti.ToString() + ":H" + rowcnti.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("H" + rowcnti.ToString() + ":H" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("I" + rowcnti.ToString()).Value = wa[7].ToString();
                ws.Cell("I" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("I" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("I" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("I" + rowcnti.ToString() + ":I" + rowcnti.ToString()).Merge();
                ws.Range("I" + rowcnti.ToString() + ":I" + rowcnti.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("I" + rowcnti.ToString() + ":I" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("J" + rowcnti.ToString()).Value = wa[8].ToString();
                ws.Cell("J" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("J" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("J" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("J" + rowcnti.ToString() + ":J" + rowcnti.ToString()).Merge();
                ws.Range("J" + rowcnti.ToString() + ":J" + rowcnti.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("J" + rowcnti.ToString() + ":J" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("K" + rowcnti.ToString()).Value = wa[9].ToString();
                ws.Cell("K" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("K" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("K" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("K" + rowcnti.ToString() + ":K" + rowcnti.ToString()).Merge();
                ws.Range("K" + rowcnti.ToString() + ":K" + rowcnti.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("K" + rowcnti.ToString() + ":K" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("L" + rowcnti.ToString()).Value = wa[10].ToString();
                ws.Cell("L" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("L" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("L" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("L" + rowcnti.ToString() + ":L" + rowcnti.ToString()).Merge();
                ws.Range("L" + rowcnti.ToString() + ":L" + rowcnti.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("L" + rowcnti.ToString() + ":L" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("M" + rowcnti.ToString()).Value = wa[11].ToString();
                ws.Cell("M" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("M" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("M" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("M" + rowcnti.ToString() + ":M" + rowcntj.ToString()).Merge();
                ws.Range("M" + rowcnti.ToString() + ":M" + rowcntj.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("M" + rowcnti.ToString() + ":M" + rowcntj.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("N" + rowcnti.ToString()).Value = wa[12].ToString();
                ws.Cell("N" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("N" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("N" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("N" + rowcnti.ToString() + ":N" + rowcnti.ToString()).Merge();
                ws.Range("N" + rowcnti.ToString() + ":N" + rowcnti.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("N" + rowcnti.ToString() + ":N" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("O" + rowcnti.ToString()).Value = wa[13].ToString();
                ws.Cell("O" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("O" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("O" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("O" + rowcnti.ToString() + ":O" + rowcnti.ToString()).Merge();
                ws.Range("O" + rowcnti.ToString() + ":O" + rowcnti.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("O" + rowcnti.ToString() + ":O" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // P is the yearly total of the 13 column sums. Q is what remains of the 57600 cap,
                // and it is written with a leading minus once the total passes the cap.
                ws.Cell("P" + rowcnti.ToString()).Value = "年合計";
                ws.Cell("P" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("P" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("P" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("P" + rowcnti.ToString() + ":P" + rowcnti.ToString()).Merge();
                ws.Range("P" + rowcnti.ToString() + ":P" + rowcnti.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("P" + rowcnti.ToString() + ":P" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("Q" + rowcnti.ToString()).Value = "年残時間";
                ws.Cell("Q" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("Q" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("Q" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("Q" + rowcnti.ToString() + ":Q" + rowcnti.ToString()).Merge();
                ws.Range("Q" + rowcnti.ToString() + ":Q" + rowcnti.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("Q" + rowcnti.ToString() + ":Q" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // dtuntensya is a class field shared with other code in Hantei. Clearing it first
                // keeps rows from an earlier run from being added twice to this report.
                dtuntensya.Clear();
                // A new Context is created for this query and disposed right after the rows are
                // copied. The report loop below therefore works only from the in-memory DataTable.
                ent = new Context();
                // The filter compares Sono with the exact text in TBsono, so surrounding spaces or
                // a different case would return no drivers. An empty result still produces a
                // workbook with only the header rows.
                Vuntensyas = ent.Vuntensya.Where(t => t.Sono.Equals(TBsono.Text)).OrderByDescending(t => t.Uid).ToList();
                foreach (Vuntensya Vuntensya in Vuntensyas)
                {
                    // The row is filled by column position, 0 to 7. The loop below reads the same
                    // data by the names 運転者ID and 運転者名, so the table's column order must match
                    // these indexes.
                    DataRow drn = dtuntensya.NewRow();
                    drn[0] = Vuntensya.Uid.ToString();
                    drn[1] = Vuntensya.Unm.ToString();
                    drn[2] = Vuntensya.Sono.ToString();
                    // The optional fields are copied only when they are non-null and non-empty. A
                    // missing one is left at the column's default, not stored as an empty string.
                    if (Vuntensya.kid != null && Vuntensya.kid.ToString() != "")
                    {
                        drn[3] = Vuntensya.kid.ToString();
                    }
                    if (Vuntensya.knm != null && Vuntensya.knm.ToString() != "")
                    {
                        drn[4] = Vuntensya.knm.ToString();
                    }
                    if (Vuntensya.jid != null && Vuntensya.jid.ToString() != "")
                    {
                        drn[5] = Vuntensya.jid.ToString();
                    }
                    if (Vuntensya.jnm != null && Vuntensya.jnm.ToString() != "")
                    {
                        drn[6] = Vuntensya.jnm.ToString();
                    }
                    // hrtmgokei is nullable. HasValue guards the ToString call, so a driver
                    // without this value simply keeps the column default.
                    if (Vuntensya.hrtmgokei.HasValue)
                    {
                        if (Vuntensya.hrtmgokei.ToString() != "")
                        {
                            drn[7] = Vuntensya.hrtmgokei.ToString();
                        }
                    }
                    dtuntensya.Rows.Add(drn);
                }
                // By this point the entity list has been copied into dtuntensya, so the context is
                // no longer needed.
                ent.Dispose();

                // Select with an empty filter returns every row, sorted ascending by 運転者ID. This
                // replaces the descending Uid order of the query, so the sheet lists drivers by ID
                // from smallest up.
                foreach (DataRow dr in dtuntensya.Select("", "運転者ID"))
                {
                    rowcnti++;
                    // Each driver takes exactly one new row. rowcntj again equals rowcnti, so
                    // every merge in this row is one cell tall.
                    rowcntj = rowcnti;
                    // Both arrays have 15 slots but only indexes 1 to 13 are used, matching the wa
                    // indexes. jm holds each week's summed value; jm2 holds a color level from 0
                    // to 4 for that week.
                    int[] jm = new int[15];
                    int[] jm2 = new int[15];

                    // tjm collects the yearly sum. ydgai and kizan become 4 to flag the total and
                    // the remaining cells in red. zenji is the amount left under the cap. g1s to
                    // g4s count weeks at or above each level.
                    int tjm = 0, ydgai = 0, kizan = 0, zenji = 0, g1s = 0, g2s = 0, g3s = 0, g4s = 0;
                    for (int j = 1; j <= 13; j++)
                    {
                        jm[j] = 0;
                        jm2[j] = 0;
                        // The filter is built as a DataTable expression string, so any single
                        // quote in the driver ID is doubled to keep the literal valid. The week is
                        // matched as the text "1" to "13". Sorting by ID and date does not change
                        // the sum; it only fixes the order in which rows are read.
                        foreach (DataRow dr3 in dthantei.Select("週 = '" + wa[j].ToString() + "' and 運転者ID = '" + dr["運転者ID"].ToString().Replace("'", "''") + "'", "運転者ID,日付"))
                        {
                            // Rows whose 労働時間8H越え is empty add nothing. A driver with no matching
                            // rows for a week ends that week at 0 and level 0.
                            if (dr3["労働時間8H越え"].ToString() != "")
                            {
                                // lib.CalcTPosM turns the stored text into an integer, which is
                                // added to the week's running total. The thresholds below and
                                // lib.SetHHMM2 all work in that same integer unit.
                                jm[j] = jm[j] + (lib.CalcTPosM(dr3["労働時間8H越え"].ToString()));
                            }
                        }
                        // The four checks are not else-if, so each one that passes overwrites the
                        // level set by the one before. For example, a week total of 5000 passes
                        // 2700, 3600 and 4800 but not 6000. It ends at level 3 and raises g1s, g2s
                        // and g3s together. A total of exactly 2700 passes none of them, because
                        // each comparison is strictly greater.
                        if (jm[j] > 2700)
                        {
                            jm2[j] = 1;
                            g1s++;
                        }
                        if (jm[j] > 3600)
                        {
                            jm2[j] = 2;
                            g2s++;
                        }
                        if (jm[j] > 4800)
                        {
                            jm2[j] = 3;
                            g3s++;
                        }
                        if (jm[j] > 6000)
                        {
                            jm2[j] = 4;
                            g4s++;
                        }
                        // The yearly sum includes every week, whatever its level.
                        tjm = tjm + jm[j];
                    }
                    // The cap check is strict, so a total of exactly 57600 is not flagged. For
                    // example, 57601 sets ydgai to 4 and logs the driver once for this report run.
                    if (tjm > 57600)
                    {
                        ydgai = 4; // ﾘﾝﾛｳ対象(年間合計)
                        // The driver is recorded through lib.InsertErrorlist, with the end date,
                        // the padded fiscal year, the company name, the driver name and the start
                        // date text. The "Y", 17, 1 and "×" arguments are passed through unchanged
                        // to that routine.
                        lib.InsertErrorlist("Y", dr["運転者ID"].ToString(), nowf, ptnendo, 17, TBsono.Text, 1, "×", "", TBSosikinm.Text, dr["運転者名"].ToString(), TBkisanbi.Text, "", "");
                    }
                    // zenji is the cap minus the yearly sum. For example, a total of 50000 leaves
                    // 7600, and a total of 60000 gives -2400.
                    zenji = 57600 - tjm; // 全体上限
                    // The overflow flag is taken here, before the sign of zenji is flipped further
                    // down, so the later red coloring still matches this check.
                    if (zenji < 0)
                    {
                        kizan = 4; //過超上限
                    }
                    // The driver ID and name cells are shaded like the header cells, so the two
                    // identifying columns stand apart from the value columns.
                    ws.Cell("A" + rowcnti.ToString()).Value = dr["運転者ID"].ToString();
                    ws.Cell("A" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("A" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("A" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("A" + rowcnti.ToString() + ":A" + rowcntj.ToString()).Merge();
                    ws.Range("A" + rowcnti.ToString() + ":A" + rowcntj.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    ws.Range("A" + rowcnti.ToString() + ":A" + rowcntj.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Cell("B" + rowcnti.ToString()).Value = dr["運転者名"].ToString();
                    ws.Cell("B" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("B" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("B" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("B" + rowcnti.ToString() + ":B" + rowcntj.ToString()).Merge();
                    ws.Range("B" + rowcnti.ToString() + ":B" + rowcntj.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    ws.Range("B" + rowcnti.ToString() + ":B" + rowcntj.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // Each week value is formatted by lib.SetHHMM2, so the cell holds formatted
                    // text, not a number. Excel will not total these cells.
                    ws.Cell("C" + rowcnti.ToString()).Value = lib.SetHHMM2(jm[1]);
                    ws.Cell("C" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("C" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("C" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("C" + rowcnti.ToString() + ":C" + rowcntj.ToString()).Merge();
                    ws.Range("C" + rowcnti.ToString() + ":C" + rowcntj.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // Levels map to font colors: 1 green, 2 blue, 3 tomato and 4 red. At level 0
                    // none of the four checks matches, so the cell keeps the default font color.
                    if (jm2[1] == 1) { ws.Range("C" + rowcnti.ToString() + ":C" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Green; }
                    if (jm2[1] == 2) { ws.Range("C" + rowcnti.ToString() + ":C" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Blue; }
                    if (jm2[1] == 3) { ws.Range("C" + rowcnti.ToString() + ":C" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Tomato; }
                    if (jm2[1] == 4) { ws.Range("C" + rowcnti.ToString() + ":C" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Red; }
                    ws.Cell("D" + rowcnti.ToString()).Value = lib.SetHHMM2(jm[2]);
                    ws.Cell("D" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("D" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("D" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("D" + rowcnti.ToString() + ":D" + rowcntj.ToString()).Merge();
                    ws.Range("D" + rowcnti.ToString() + ":D" + rowcntj.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (jm2[2] == 1) { ws.Range("D" + rowcnti.ToString() + ":D" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Green; }
                    if (jm2[2] == 2) { ws.Range("D" + rowcnti.ToString() + ":D" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Blue; }
                    if (jm2[2] == 3) { ws.Range("D" + rowcnti.ToString() + ":D" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Tomato; }
                    if (jm2[2] == 4) { ws.Range("D" + rowcnti.ToString() + ":D" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Red; }
                    ws.Cell("E" + rowcnti.ToString()).Value = lib.SetHHMM2(jm[3]);
                    ws.Cell("E" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("E" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("E" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("E" + rowcnti.ToString() + ":E" + rowcntj.ToString()).Merge();
                    ws.Range("E" + rowcnti.ToString() + ":E" + rowcntj.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (jm2[3] == 1) { ws.Range("E" + rowcnti.ToString() + ":E" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Green; }
                    if (jm2[3] == 2) { ws.Range("E" + rowcnti.ToString() + ":E" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Blue; }
                    if (jm2[3] == 3) { ws.Range("E" + rowcnti.ToString() + ":E" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Tomato; }
                    if (jm2[3] == 4) { ws.Range("E" + rowcnti.ToString() + ":E" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Red; }
                    ws.Cell("F" + rowcnti.ToString()).Value = lib.SetHHMM2(jm[4]);
                    ws.Cell("F" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("F" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("F" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("F" + rowcnti.ToString() + ":F" + rowcntj.ToString()).Merge();
                    ws.Range("F" + rowcnti.ToString() + ":F" + rowcntj.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (jm2[4] == 1) { ws.Range("F" + rowcnti.ToString() + ":F" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Green; }
                    if (jm2[4] == 2) { ws.Range("F" + rowcnti.ToString() + ":F" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Blue; }
                    if (jm2[4] == 3) { ws.Range("F" + rowcnti.ToString() + ":F" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Tomato; }
                    if (jm2[4] == 4) { ws.Range("F" + rowcnti.ToString() + ":F" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Red; }
                    ws.Cell("G" + rowcnti.ToString()).Value = lib.SetHHMM2(jm[5]);
                    ws.Cell("G" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("G" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("G" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("G" + rowcnti.ToString() + ":G" + rowcntj.ToString()).Merge();
                    ws.Range("G" + rowcnti.ToString() + ":G" + rowcntj.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (jm2[5] == 1) { ws.Range("G" + rowcnti.ToString() + ":G" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Green; }
                    if (jm2[5] == 2) { ws.Range("G" + rowcnti.ToString() + ":G" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Blue; }
                    if (jm2[5] == 3) { ws.Range("G" + rowcnti.ToString() + ":G" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Tomato; }
                    if (jm2[5] == 4) { ws.Range("G" + rowcnti.ToString() + ":G" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Red; }
                    ws.Cell("H" + rowcnti.ToString()).Value = lib.SetHHMM2(jm[6]);
                    ws.Cell("H" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("H" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("H" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    // Columns H to L and N to Q merge with rowcnti at both ends but color with
                    // rowcntj. Both name the same row, so the merged cell and the colored cell are
                    // the same.
                    ws.Range("H" + rowcnti.ToString() + ":H" + rowcnti.ToString()).Merge();
                    ws.Range("H" + rowcnti.ToString() + ":H" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (jm2[6] == 1) { ws.Range("H" + rowcnti.ToString() + ":H" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Green; }
                    if (jm2[6] == 2) { ws.Range("H" + rowcnti.ToString() + ":H" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Blue; }
                    if (jm2[6] == 3) { ws.Range("H" + rowcnti.ToString() + ":H" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Tomato; }
                    if (jm2[6] == 4) { ws.Range("H" + rowcnti.ToString() + ":H" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Red; }
                    ws.Cell("I" + rowcnti.ToString()).Value = lib.SetHHMM2(jm[7]);
                    ws.Cell("I" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("I" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("I" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("I" + rowcnti.ToString() + ":I" + rowcnti.ToString()).Merge();
                    ws.Range("I" + rowcnti.ToString() + ":I" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (jm2[7] == 1) { ws.Range("I" + rowcnti.ToString() + ":I" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Green; }
                    if (jm2[7] == 2) { ws.Range("I" + rowcnti.ToString() + ":I" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Blue; }
                    if (jm2[7] == 3) { ws.Range("I" + rowcnti.ToString() + ":I" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Tomato; }
                    if (jm2[7] == 4) { ws.Range("I" + rowcnti.ToString() + ":I" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Red; }
                    ws.Cell("J" + rowcnti.ToString()).Value = lib.SetHHMM2(jm[8]);
                    ws.Cell("J" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("J" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("J" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("J" + rowcnti.ToString() + ":J" + rowcnti.ToString()).Merge();
                    ws.Range("J" + rowcnti.ToString() + ":J" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (jm2[8] == 1) { ws.Range("J" + rowcnti.ToString() + ":J" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Green; }
                    if (jm2[8] == 2) { ws.Range("J" + rowcnti.ToString() + ":J" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Blue; }
                    if (jm2[8] == 3) { ws.Range("J" + rowcnti.ToString() + ":J" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Tomato; }
                    if (jm2[8] == 4) { ws.Range("J" + rowcnti.ToString() + ":J" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Red; }
                    ws.Cell("K" + rowcnti.ToString()).Value = lib.SetHHMM2(jm[9]);
                    ws.Cell("K" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("K" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("K" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("K" + rowcnti.ToString() + ":K" + rowcnti.ToString()).Merge();
                    ws.Range("K" + rowcnti.ToString() + ":K" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (jm2[9] == 1) { ws.Range("K" + rowcnti.ToString() + ":K" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Green; }
                    if (jm2[9] == 2) { ws.Range("K" + rowcnti.ToString() + ":K" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Blue; }
                    if (jm2[9] == 3) { ws.Range("K" + rowcnti.ToString() + ":K" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Tomato; }
                    if (jm2[9] == 4) { ws.Range("K" + rowcnti.ToString() + ":K" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Red; }
                    ws.Cell("L" + rowcnti.ToString()).Value = lib.SetHHMM2(jm[10]);
                    ws.Cell("L" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("L" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("L" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("L" + rowcnti.ToString() + ":L" + rowcnti.ToString()).Merge();
                    ws.Range("L" + rowcnti.ToString() + ":L" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (jm2[10] == 1) { ws.Range("L" + rowcnti.ToString() + ":L" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Green; }
                    if (jm2[10] == 2) { ws.Range("L" + rowcnti.ToString() + ":L" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Blue; }
                    if (jm2[10] == 3) { ws.Range("L" + rowcnti.ToString() + ":L" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Tomato; }
                    if (jm2[10] == 4) { ws.Range("L" + rowcnti.ToString() + ":L" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Red; }
                    ws.Cell("M" + rowcnti.ToString()).Value = lib.SetHHMM2(jm[11]);
                    ws.Cell("M" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("M" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("M" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("M" + rowcnti.ToString() + ":M" + rowcntj.ToString()).Merge();
                    ws.Range("M" + rowcnti.ToString() + ":M" + rowcntj.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (jm2[11] == 1) { ws.Range("M" + rowcnti.ToString() + ":M" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Green; }
                    if (jm2[11] == 2) { ws.Range("M" + rowcnti.ToString() + ":M" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Blue; }
                    if (jm2[11] == 3) { ws.Range("M" + rowcnti.ToString() + ":M" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Tomato; }
                    if (jm2[11] == 4) { ws.Range("M" + rowcnti.ToString() + ":M" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Red; }
                    ws.Cell("N" + rowcnti.ToString()).Value = lib.SetHHMM2(jm[12]);
                    ws.Cell("N" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("N" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("N" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("N" + rowcnti.ToString() + ":N" + rowcnti.ToString()).Merge();
                    ws.Range("N" + rowcnti.ToString() + ":N" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (jm2[12] == 1) { ws.Range("N" + rowcnti.ToString() + ":N" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Green; }
                    if (jm2[12] == 2) { ws.Range("N" + rowcnti.ToString() + ":N" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Blue; }
                    if (jm2[12] == 3) { ws.Range("N" + rowcnti.ToString() + ":N" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Tomato; }
                    if (jm2[12] == 4) { ws.Range("N" + rowcnti.ToString() + ":N" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Red; }
                    ws.Cell("O" + rowcnti.ToString()).Value = lib.SetHHMM2(jm[13]);
                    ws.Cell("O" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("O" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("O" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("O" + rowcnti.ToString() + ":O" + rowcnti.ToString()).Merge();
                    ws.Range("O" + rowcnti.ToString() + ":O" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (jm2[13] == 1) { ws.Range("O" + rowcnti.ToString() + ":O" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Green; }
                    if (jm2[13] == 2) { ws.Range("O" + rowcnti.ToString() + ":O" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Blue; }
                    if (jm2[13] == 3) { ws.Range("O" + rowcnti.ToString() + ":O" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Tomato; }
                    if (jm2[13] == 4) { ws.Range("O" + rowcnti.ToString() + ":O" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Red; }
                    // The yearly total is formatted the same way as the week values. It turns red
                    // only when the strict 57600 check above set ydgai.
                    ws.Cell("P" + rowcnti.ToString()).Value = lib.SetHHMM2(tjm);
                    ws.Cell("P" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("P" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("P" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("P" + rowcnti.ToString() + ":P" + rowcnti.ToString()).Merge();
                    ws.Range("P" + rowcnti.ToString() + ":P" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (ydgai == 4) { ws.Range("P" + rowcnti.ToString() + ":P" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Red; }
                    // lib.SetHHMM2 is given a non-negative value and the minus sign is added as
                    // text. With a total of 60000, zenji -2400 is flipped to 2400 and written as
                    // "-" plus the formatted 2400. zenji is modified in place here, which is why
                    // kizan was decided earlier.
                    if (zenji < 0)
                    {
                        zenji = zenji * -1;
                        ws.Cell("Q" + rowcnti.ToString()).Value = "-" + lib.SetHHMM2(zenji);
                    }
                    else
                    {
                        ws.Cell("Q" + rowcnti.ToString()).Value = lib.SetHHMM2(zenji);
                    }
                    ws.Cell("Q" + rowcnti.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("Q" + rowcnti.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("Q" + rowcnti.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("Q" + rowcnti.ToString() + ":Q" + rowcnti.ToString()).Merge();
                    ws.Range("Q" + rowcnti.ToString() + ":Q" + rowcnti.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // The remaining-time cell is red only when the total went past the cap. A
                    // remainder of exactly 0 keeps the default color.
                    if (kizan == 4) { ws.Range("Q" + rowcnti.ToString() + ":Q" + rowcntj.ToString()).Style.Font.FontColor = XLColor.Red; }
                }
                // The workbook is first written into this memory stream. The stream is released in
                // the finally block, whether or not the later file save succeeds.
                MemoryStream stream = new MemoryStream();
                try
                {
                    wb.SaveAs(stream);
                    // The file name combines the fixed report title, the text of TBUnm and today's
                    // date as yyyyMMdd, for example "..._Tanaka_20240401.xlsx". Two runs on the
                    // same day with the same TBUnm text therefore target the same path.
                    string FileName = "時間外労働時間年間表（４週区切）_" + TBUnm.Text + "_" + DateTime.Now.ToString("yyyyMMdd") + ".xlsx";
                    string outdir = TBoutdir.Text;
                    // A trailing backslash is added when missing, and the corrected path is
                    // written back into TBoutdir. Later runs then start from the corrected folder
                    // text. An empty TBoutdir becomes just "\\", so the file path is anchored at
                    // the root of the current drive.
                    if (!outdir.EndsWith("\\"))
                    {
                        outdir = outdir + "\\";
                        TBoutdir.Text = outdir;
                    }
                    // This writes the actual file. A missing folder or a file held open elsewhere
                    // throws here, skips the success message, and is reported by the outer catch
                    // after the finally block runs.
                    wb.SaveAs(outdir + FileName);
                    // The success message names only the file. The full folder path is not shown,
                    // even though the file was written to TBoutdir.
                    MessageBox.Show("ダウンロードフォルダーに保存しました。 " + FileName, "お知らせ", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                finally
                {
                    // The null check always passes, since the stream was created just before the
                    // try. Disposing here releases the in-memory copy on both the success and the
                    // failure path.
                    if (stream != null)
                        stream.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Exceptions of every kind are reduced to their message text in one dialog. A
                // parse error, a query failure and a save failure all look alike to the user. No
                // partial file is reported, although one may have been written if SaveAs failed
                // partway.
                MessageBox.Show(ex.Message, "作成できません", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
