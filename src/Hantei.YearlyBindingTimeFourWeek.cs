/*
 * Builds a yearly sheet of driver binding time split into thirteen four-week periods, marks
 * periods and yearly totals that pass mode-dependent limits, logs each breach through
 * lib.InsertErrorlist, and saves the sheet as an .xlsx file in the folder typed in TBoutdir.
 * PrintKousokuYw reads form controls and the strTypeMode field, reloads drivers whose Sono matches
 * TBsono into the shared dtuntensya table, and totals per-period values from the shared dthantei
 * table. dthantei must already hold rows keyed by 週 and 運転者ID before the call. The sheet is
 * written top-down with a running row counter: a title and info block, one header row, then two
 * rows per driver. Any exception, from date parsing to the file write, ends in a single error
 * message box.
 */
using System;
using System.IO;
using System.Windows;
using Microsoft.EntityFrameworkCore;
using System.IO.Compression;
using System.Linq;
using System.Data;
using ClosedXML.Excel;
using ClosedXML;

namespace ADOMS
{
    public partial class Hantei : Window
    {
        /// <summary>
        /// Returns nothing and reports every outcome by message box. Only the company name, start
        /// date and end date boxes are checked for emptiness. The dates actually parsed come from
        /// TByst and TByed, so those boxes must hold parseable dates. TByst also needs at least
        /// seven characters for the year and month substrings. Otherwise the exception goes to the
        /// catch at the end and nothing is written.
        /// </summary>
        void PrintKousokuYw()
        {
            // The checks form an else-if chain, so each call reports only the first empty field
            // and stops there.
            if (TBSosikinm.Text == "")
            {
                MessageBox.Show("会社名を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if (TBmst.Text == "")
            {
                MessageBox.Show("開始日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if (TBmed.Text == "")
            {
                MessageBox.Show("終了日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                // A single try wraps parsing, database access, sheet building and saving. Errors
                // already logged through lib.InsertErrorlist before a later failure stay logged.
                try
                {
                    int iy;
                    string[] sWarrday = new string[14];
                    // tTaisyobi, the end of the range, is the date stamped on the year-level error
                    // entries (types 1, 3 and 5) after the period loop.
                    DateTime tTaisyobi = DateTime.Parse(TByed.Text);
                    // tForDT starts as the start date. Each matching dthantei row overwrites it
                    // with that row's 日付. A period with no rows leaves the previous value in
                    // place. Its error entries then carry the date from an earlier period, from
                    // the previous driver, or this start date if no row has been read yet.
                    DateTime tForDT = DateTime.Parse(TByst.Text);
                    // iy is the first four characters of TByst read as an integer. Those
                    // characters must be digits or int.Parse throws. The value is formatted as a
                    // four-digit string on every error entry.
                    iy = int.Parse(TByst.Text.Substring(0, 4));
                    int im = int.Parse(TByst.Text.Substring(5, 2));
                    string sTargetDate = iy.ToString("0000");
                    // sWarrday holds the labels "1" to "13" at indexes 1..13, and index 0 is never
                    // read. The same strings serve as the C..O column headings and as the 週 values
                    // matched in the dthantei filter. Changing their format therefore changes
                    // which rows are found.
                    for (int w = 1; w <= 13; w++)
                    {
                        sWarrday[w] = w.ToString();
                    }
                    // The workbook lives only in memory until the path-based SaveAs at the end. An
                    // exception before that point leaves no file on disk.
                    XLWorkbook wb = new XLWorkbook();
                    var ws = wb.Worksheets.Add("拘束時間年間表（４週区切）");
                    // iRow is the 1-based sheet row being written. Blocks below advance it before
                    // writing, so its value always names the current row.
                    int iRow = 0;
                    int iCol = 0;
                    iRow++;
                    // Print setup is A4 landscape with half-unit side margins. Excel replaces the
                    // header codes &P/&N, &D and &T with page number and count, print date and
                    // print time.
                    ws.PageSetup.PaperSize = XLPaperSize.A4Paper;
                    ws.PageSetup.PageOrientation = XLPageOrientation.Landscape;
                    ws.PageSetup.Margins.Left = 0.5;
                    ws.PageSetup.Margins.Right = 0.5;
                    ws.PageSetup.Header.Center.AddText("拘束時間年間表（４週区切）");
                    ws.PageSetup.Header.Left.AddText("&P/&N");
                    ws.PageSetup.Header.Right.AddText("&D &T");
                    // The font is set once for the whole sheet. Cells below only change size and
                    // boldness.
                    ws.Style.Font.FontName = "Meiryo UI";
                    ws.ShowGridLines = false;
                    // Columns A to AZ all get width 14.2 except Q, which gets 20.2 and holds the
                    // over-limit count label that can span two lines. Only columns A to Q receive
                    // content below.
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
                    ws.Column("Q").Width = 20.2;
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
                    // Row 1 holds the title in B at 16 pt and the generation time in Q. The time
                    // is written as formatted text, not a date value.
                    iRow = 1;
                    ws.Cell("B" + iRow.ToString()).Value = "拘束時間年間表（４週区切）";
                    ws.Cell("B" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(16)
                        ;
                    ws.Cell("Q" + iRow.ToString()).Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                    ws.Cell("Q" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(11)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Right)
                        ;
                    iRow++;
                    // Each info row pairs a grey label merged over B:C with its value merged over
                    // D:E. Merge returns the range, so the fill and border apply to the whole pair
                    // of cells.
                    ws.Cell("B" + iRow.ToString()).Value = "事業場";
                    ws.Cell("B" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        ;
                    ws.Range("B" + iRow.ToString() + ":C" + iRow.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    // The company name is copied as typed. It is never empty here, because the
                    // first validation check rejects an empty box.
                    ws.Cell("D" + iRow.ToString()).Value = TBSosikinm.Text;
                    ws.Cell("D" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        ;
                    ws.Range("D" + iRow.ToString() + ":E" + iRow.ToString()).Merge()
                        .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    iRow++;
                    ws.Cell("B" + iRow.ToString()).Value = "起算日";
                    ws.Cell("B" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        ;
                    ws.Range("B" + iRow.ToString() + ":C" + iRow.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    // The start-of-reckoning text from TBkisanbi is copied as typed. It is not
                    // parsed, so any text is accepted.
                    ws.Cell("D" + iRow.ToString()).Value = TBkisanbi.Text;
                    ws.Cell("D" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        ;
                    ws.Range("D" + iRow.ToString() + ":E" + iRow.ToString()).Merge()
                        .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    // Only mode "bu" adds the job type row, which moves everything below down by
                    // one. After this block iRow is 3, or 4 in mode "bu".
                    if (strTypeMode == "bu")
                    {
                        iRow++;
                        ws.Cell("B" + iRow.ToString()).Value = "乗務形態";
                        ws.Cell("B" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            ;
                        ws.Range("B" + iRow.ToString() + ":C" + iRow.ToString()).Merge()
                            .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                            .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        // TBjmtype.Content is written as its string form. The same text later
                        // chooses the limits in mode "tk".
                        ws.Cell("D" + iRow.ToString()).Value = TBjmtype.Content.ToString();
                        ws.Cell("D" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            ;
                        ws.Range("D" + iRow.ToString() + ":E" + iRow.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                    }
                    // Three increments leave two empty rows and place the header row at row 6, or
                    // row 7 in mode "bu".
                    iRow++;
                    iRow++;
                    iRow++;
                    // iMRow1 equals iRow here, so every A..Q merge in the header row covers a
                    // single cell. The merges only serve to apply fill and border to a range.
                    int iMRow1 = iRow;
                    ws.Cell("A" + iRow.ToString()).Value = "運転者氏名";
                    ws.Cell("A" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                        ;
                    ws.Range("A" + iRow.ToString() + ":A" + iMRow1.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    // B stays empty in the header row. In the driver rows, B holds the row labels
                    // ４週計 and １週平均.
                    ws.Cell("B" + iRow.ToString()).Value = "";
                    ws.Cell("B" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                        ;
                    ws.Range("B" + iRow.ToString() + ":B" + iMRow1.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    // Columns C to O carry period labels 1 to 13 in order, so a period's column
                    // number is the period plus 2 (C is column 3 for period 1). The driver rows
                    // use the same mapping for iKosoku and iHiju.
                    ws.Cell("C" + iRow.ToString()).Value = sWarrday[1].ToString();
                    ws.Cell("C" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                        ;
                    ws.Range("C" + iRow.ToString() + ":C" + iMRow1.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    ws.Cell("D" + iRow.ToString()).Value = sWarrday[2].ToString();
                    ws.Cell("D" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                        ;
                    ws.Range("D" + iRow.ToString() + ":D" + iMRow1.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    ws.Cell("E" + iRow.ToString()).Value = sWarrday[3].ToString();
                    ws.Cell("E" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                        ;
                    ws.Range("E" + iRow.ToString() + ":E" + iMRow1.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    ws.Cell("F" + iRow.ToString()).Value = sWarrday[4].ToString();
                    ws.Cell("F" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                        ;
                    ws.Range("F" + iRow.ToString() + ":F" + iMRow1.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    ws.Cell("G" + iRow.ToString()).Value = sWarrday[5].ToString();
                    ws.Cell("G" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                        ;
                    ws.Range("G" + iRow.ToString() + ":G" + iMRow1.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    ws.Cell("H" + iRow.ToString()).Value = sWarrday[6].ToString();
                    ws.Cell("H" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                        ;
                    // From H to L and for N, O, P and Q the merge is written with iRow at both
                    // ends. That is the same single cell as the iMRow1 form, since both hold the
                    // same value here.
                    ws.Range("H" + iRow.ToString() + ":H" + iRow.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    ws.Cell("I" + iRow.ToString()).Value = sWarrday[7].ToString();
                    ws.Cell("I" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                        ;
                    ws.Range("I" + iRow.ToString() + ":I" + iRow.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    ws.Cell("J" + iRow.ToString()).Value = sWarrday[8].ToString();
                    ws.Cell("J" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                        ;
                    ws.Range("J" + iRow.ToString() + ":J" + iRow.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    ws.Cell("K" + iRow.ToString()).Value = sWarrday[9].ToString();
                    ws.Cell("K" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                        ;
                    ws.Range("K" + iRow.ToString() + ":K" + iRow.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    ws.Cell("L" + iRow.ToString()).Value = sWarrday[10].ToString();
                    ws.Cell("L" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                        ;
                    ws.Range("L" + iRow.ToString() + ":L" + iRow.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    ws.Cell("M" + iRow.ToString()).Value = sWarrday[11].ToString();
                    ws.Cell("M" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                        ;
                    ws.Range("M" + iRow.ToString() + ":M" + iMRow1.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    ws.Cell("N" + iRow.ToString()).Value = sWarrday[12].ToString();
                    ws.Cell("N" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                        ;
                    ws.Range("N" + iRow.ToString() + ":N" + iRow.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    ws.Cell("O" + iRow.ToString()).Value = sWarrday[13].ToString();
                    ws.Cell("O" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                        ;
                    ws.Range("O" + iRow.ToString() + ":O" + iRow.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    // P heads the yearly total of all thirteen periods.
                    ws.Cell("P" + iRow.ToString()).Value = "年合計";
                    ws.Cell("P" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                        ;
                    ws.Range("P" + iRow.ToString() + ":P" + iRow.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    // The Q heading depends on strTypeMode. Mode "tr" uses the fixed 284 text, and
                    // mode "bu" writes the same text whether or not CHksencyo is checked. Mode
                    // "tk" chooses by exact match on the TBjmtype text. Any other mode, or a "tk"
                    // job type outside the four listed, leaves Q empty but still styled and
                    // bordered.
                    if (strTypeMode == "tr")
                    {
                        ws.Cell("Q" + iRow.ToString()).Value = "月284超回数";
                    }
                    if (strTypeMode == "bu")
                    {
                        if (CHksencyo.IsChecked == false)
                        {
                            ws.Cell("Q" + iRow.ToString()).Value = "4週平均１週\r\n65時間超回数";
                        }
                        if (CHksencyo.IsChecked == true)
                        {
                            ws.Cell("Q" + iRow.ToString()).Value = "4週平均１週\r\n65時間超回数";
                        }
                    }
                    if (strTypeMode == "tk")
                    {
                        // Each job-type test is an exact string comparison. Extra spaces or
                        // different wording in TBjmtype match none of them.
                        if (TBjmtype.Content.ToString() == "日勤勤務")
                        {
                            ws.Cell("Q" + iRow.ToString()).Value = "月288超回数";
                        }
                        if (TBjmtype.Content.ToString() == "隔日勤務")
                        {
                            ws.Cell("Q" + iRow.ToString()).Value = "月262超回数";
                        }
                        if (TBjmtype.Content.ToString() == "車庫待ち日勤勤務")
                        {
                            ws.Cell("Q" + iRow.ToString()).Value = "月288超回数";
                        }
                        if (TBjmtype.Content.ToString() == "車庫待ち隔日勤務")
                        {
                            ws.Cell("Q" + iRow.ToString()).Value = "月262超回数";
                        }
                    }
                    // The Q style is applied whether or not a heading was written above.
                    ws.Cell("Q" + iRow.ToString()).Style
                        .Font.SetBold(false).Font.SetFontSize(12)
                        .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                        .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                        ;
                    ws.Range("Q" + iRow.ToString() + ":Q" + iRow.ToString()).Merge()
                        .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                        .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                        ;
                    // dtuntensya is form-level state. It is cleared and refilled on every call, so
                    // its previous contents are lost. Rows are filled by column index 0..7, which
                    // must match the table's column layout.
                    dtuntensya.Clear();
                    // A new context is created for this query. ToList runs the query at once, so
                    // the context can be disposed before the rows are used.
                    ent = new Adoms.Context();
                    // Drivers are filtered by an exact Sono match with TBsono.Text. The descending
                    // Uid order does not reach the sheet, because the loop below re-sorts through
                    // DataTable.Select.
                    Vuntensyas = ent.Vuntensya
                        .Where(t => t.Sono.Equals(TBsono.Text))
                        .OrderByDescending(t => t.Uid)
                        .ToList();
                    foreach (Adoms.Vuntensya item in Vuntensyas)
                    {
                        // NewRow gives a row with the table's schema. The row is only added to the
                        // table after all its columns are set.
                        DataRow rs = dtuntensya.NewRow();
                        {
                            rs[0] = item.Uid.ToString();
                            rs[1] = item.Unm.ToString();
                            rs[2] = item.Sono.ToString();
                            // The optional columns kid, knm, jid, jnm and hrtmgokei are set only
                            // when non-null and non-empty. Otherwise those cells are left unset on
                            // the new row.
                            if (item.kid != null && item.kid.ToString() != "") rs[3] = item.kid.ToString();
                            if (item.knm != null && item.knm.ToString() != "") rs[4] = item.knm.ToString();
                            if (item.jid != null && item.jid.ToString() != "") rs[5] = item.jid.ToString();
                            if (item.jnm != null && item.jnm.ToString() != "") rs[6] = item.jnm.ToString();
                            if (item.hrtmgokei != null)
                            {
                                if (item.hrtmgokei.ToString() != "") rs[7] = item.hrtmgokei.ToString();
                            }
                        }
                        dtuntensya.Rows.Add(rs);
                    }
                    // The context is released here. The driver loop below reads only dtuntensya
                    // rows and dthantei.
                    ent.Dispose();
                    // An empty filter selects every row, and the sort string orders them ascending
                    // by 運転者ID. Each driver takes two sheet rows: period totals first, then weekly
                    // averages.
                    foreach (DataRow dtr in dtuntensya.Select("", "運転者ID"))
                    {
                        // The driver's first row is the one after the header row, or after the
                        // previous driver's average row.
                        iRow++;
                        iMRow1 = iRow;
                        // The arrays have 15 slots, but only indexes 1..13 are used, matching
                        // sWarrday. They are created fresh for each driver, so no totals carry
                        // over between drivers.
                        int[] iKosoku = new int[15];
                        int[] iKosokuover = new int[15];
                        int[] iHiju = new int[15];
                        int[] iHiju4kai = new int[15];
                        // These are per-driver accumulators. imonsum is the year total, and
                        // iWKosokuOver counts every period above iMLimit. iykk counts the current
                        // run of consecutive such periods. iunsounum and iaykhsu are the colour
                        // flags for the P and Q cells.
                        int imonsum = 0;
                        int iunsounum = 0;
                        int iWKosokuOver = 0;
                        int iaykhsu = 0;
                        int iykk = 0;
                        int iyyyk = 0;
                        int iKosokuOver = 0;
                        // The defaults of 284 and 310 hours apply to mode "tr" and to any mode not
                        // listed. Mode "bu" overrides them with 260 and 272, and mode "tk" chooses
                        // by job type. The yearly limits of 3300 and 3400 hours are the same for
                        // every mode.
                        int iMLimit = 284;
                        int iYLimit = 310;
                        int iYNumLimit = 3300;
                        int iYNumLimit2 = 3400;
                        if (strTypeMode == "bu")
                        {
                            iMLimit = 260;
                            iYLimit = 272;
                        }
                        // For 日勤勤務 both limits are 288. A period above 288 hours therefore passes
                        // both checks and ends with flag 2 (red).
                        if (strTypeMode == "tk")
                        {
                            if (TBjmtype.Content.ToString() == "日勤勤務")
                            {
                                iMLimit = 288;
                                iYLimit = 288;
                            }
                            if (TBjmtype.Content.ToString() == "隔日勤務")
                            {
                                iMLimit = 262;
                                iYLimit = 270;
                            }
                            if (TBjmtype.Content.ToString() == "車庫待ち日勤勤務")
                            {
                                iMLimit = 288;
                                iYLimit = 300;
                            }
                            if (TBjmtype.Content.ToString() == "車庫待ち隔日勤務")
                            {
                                iMLimit = 262;
                                iYLimit = 270;
                            }
                        }
                        // Periods are processed in order 1 to 13. Order matters, because iykk
                        // relies on seeing consecutive periods in sequence.
                        for (int w = 1; w <= 13; w++)
                        {
                            iKosoku[w] = 0;
                            iKosokuover[w] = 0;
                            iHiju[w] = 0;
                            iHiju4kai[w] = 0;
                            // dthantei rows are matched for this period and driver by comparing
                            // the 週 and 運転者ID text. They are sorted by 日付, so tForDT ends on the
                            // latest date in the period.
                            foreach (DataRow dtr2 in dthantei.Select("週 = '" + sWarrday[w].ToString() + "' and 運転者ID = '"
                                + dtr["運転者ID"].ToString() + "'", "運転者ID,日付"))
                            {
                                // Empty 拘束時間Wなし cells add nothing. Non-empty ones add what
                                // lib.CalcTPosM returns. The total is compared with hour limits
                                // multiplied by 60, so it is treated as minutes.
                                if (dtr2["拘束時間Wなし"].ToString() != "")
                                {
                                    iKosoku[w] = iKosoku[w] + lib.CalcTPosM(dtr2["拘束時間Wなし"].ToString());
                                }
                                tForDT = DateTime.Parse(dtr2["日付"].ToString());
                            }
                            // The weekly average is the period total divided by 4 in integer
                            // arithmetic. A total of 17,043 gives 4,260; the .75 is dropped.
                            iHiju[w] = iKosoku[w] / 4;
                            // In mode "tr" the limit is 284 × 60 = 17,040. A total of 17,100
                            // passes it: the period gets flag 1, the yearly over count rises, and
                            // the consecutive run grows. A total of exactly 17,040 is not over,
                            // because the test is strict, and it resets the run.
                            if (iKosoku[w] > iMLimit * 60)
                            {
                                iKosokuover[w] = 1;
                                // iWKosokuOver counts all over-limit periods in the year,
                                // consecutive or not. It feeds the Q cell and the type 5 check
                                // after the loop.
                                iWKosokuOver++;
                                iykk++;
                                // In mode "tr" an ordinary breach logs type 2 only when CHksencyo
                                // is unchecked. The third consecutive breach logs type 6 whatever
                                // the checkbox state. Because the test is equality, a run of five
                                // logs type 6 once, at its third period. The run must reset and
                                // reach 3 again to log another.
                                if (strTypeMode == "tr")
                                {
                                    if (CHksencyo.IsChecked == false)
                                    {
                                        // Each entry passes the driver ID and name, tForDT, the
                                        // four-digit year, an error type number and form values.
                                        // Only the type number and the last text argument differ
                                        // between the modes.
                                        lib.InsertErrorlist("Y", dtr["運転者ID"].ToString(), tForDT, iy.ToString("0000"), 2,
                                           TBsono.Text, 1, "×", "", TBSosikinm.Text, dtr["運転者名"].ToString(), TBkisanbi.Text, "", "");
                                    }
                                    if (iykk == 3)
                                    {
                                        iyyyk++;
                                        lib.InsertErrorlist("Y", dtr["運転者ID"].ToString(), tForDT, iy.ToString("0000"), 6,
                                               TBsono.Text, 1, "×", "", TBSosikinm.Text, dtr["運転者名"].ToString(), TBkisanbi.Text, "", "");
                                    }
                                }
                                // Mode "bu" logs type 2 with the 65-hour text when unchecked. It
                                // logs type 6 at the fourth consecutive breach rather than the
                                // third.
                                if (strTypeMode == "bu")
                                {
                                    if (CHksencyo.IsChecked == false)
                                    {
                                        lib.InsertErrorlist("Y", dtr["運転者ID"].ToString(), tForDT, iy.ToString("0000"), 2,
                                           TBsono.Text, 1, "×", "", TBSosikinm.Text, dtr["運転者名"].ToString(), TBkisanbi.Text, "", "65時間超過");
                                    }
                                    if (iykk == 4)
                                    {
                                        iyyyk++;
                                        lib.InsertErrorlist("Y", dtr["運転者ID"].ToString(), tForDT, iy.ToString("0000"), 6,
                                               TBsono.Text, 1, "×", "", TBSosikinm.Text, dtr["運転者名"].ToString(), TBkisanbi.Text,
                                               "", iMLimit.ToString() + "時間超過４週の連続４回超過");
                                    }
                                }
                                // Mode "tk" puts the chosen iMLimit into the message text, so the
                                // text follows the job type.
                                if (strTypeMode == "tk")
                                {
                                    if (CHksencyo.IsChecked == false)
                                    {
                                        lib.InsertErrorlist("Y", dtr["運転者ID"].ToString(), tForDT, iy.ToString("0000"), 2,
                                           TBsono.Text, 1, "×", "", TBSosikinm.Text, dtr["運転者名"].ToString(), TBkisanbi.Text, "",
                                           iMLimit.ToString() + "時間超過");
                                    }
                                    if (iykk == 3)
                                    {
                                        iyyyk++;
                                        lib.InsertErrorlist("Y", dtr["運転者ID"].ToString(), tForDT, iy.ToString("0000"), 6,
                                               TBsono.Text, 1, "×", "", TBSosikinm.Text, dtr["運転者名"].ToString(), TBkisanbi.Text,
                                               "", iMLimit.ToString() + "時間超過月の連続３回超過");
                                    }
                                }
                            }
                            else
                            {
                                // A period at or under iMLimit breaks the run, so consecutive
                                // counting restarts from zero at the next breach.
                                iykk = 0;
                            }
                            // The higher limit is tested on its own. iYLimit is never below
                            // iMLimit in any branch above, so a period passing it has already been
                            // flagged 1 and is upgraded to 2. Type 4 is logged only when CHksencyo
                            // is checked, the opposite of type 2 above.
                            if (iKosoku[w] > iYLimit * 60)
                            {
                                iKosokuover[w] = 2;
                                iKosokuOver++;
                                if (strTypeMode == "tr")
                                {
                                    if (CHksencyo.IsChecked == true)
                                    {
                                        lib.InsertErrorlist("Y", dtr["運転者ID"].ToString(), tForDT, iy.ToString("0000"), 4,
                                               TBsono.Text, 1, "×", "", TBSosikinm.Text, dtr["運転者名"].ToString(), TBkisanbi.Text, "", "");
                                    }
                                }
                                if (strTypeMode == "bu")
                                {
                                    if (CHksencyo.IsChecked == true)
                                    {
                                        // Mode "bu" uses the fixed 68-hour text, while mode "tk"
                                        // below uses the chosen iYLimit value.
                                        lib.InsertErrorlist("Y", dtr["運転者ID"].ToString(), tForDT, iy.ToString("0000"), 4,
                                               TBsono.Text, 1, "×", "", TBSosikinm.Text, dtr["運転者名"].ToString(), TBkisanbi.Text, "", "68時間超過");
                                    }
                                }
                                if (strTypeMode == "tk")
                                {
                                    if (CHksencyo.IsChecked == true)
                                    {
                                        lib.InsertErrorlist("Y", dtr["運転者ID"].ToString(), tForDT, iy.ToString("0000"), 4,
                                               TBsono.Text, 1, "×", "", TBSosikinm.Text, dtr["運転者名"].ToString(), TBkisanbi.Text, "",
                                               iYLimit.ToString() + "時間超過");
                                    }
                                }
                            }
                            // The year total adds every period's total, whatever its flags.
                            imonsum = imonsum + iKosoku[w];
                        }
                        // The lower yearly limit is 3300 × 60 = 198,000. A total above it sets the
                        // P flag to blue. It logs type 1, dated with the end date, only when
                        // CHksencyo is unchecked and the mode is not "tk".
                        if (imonsum > iYNumLimit * 60)
                        {
                            iunsounum = 1;
                            if (CHksencyo.IsChecked == false && strTypeMode != "tk")
                            {
                                lib.InsertErrorlist("Y", dtr["運転者ID"].ToString(), tTaisyobi, iy.ToString("0000"), 1,
                                       TBsono.Text, 1, "×", "", TBSosikinm.Text, dtr["運転者名"].ToString(), TBkisanbi.Text, "", "");
                            }
                        }
                        // The upper yearly limit is 3400 × 60 = 204,000. A total above it turns
                        // the flag red, and type 3 is logged when checked, in any mode. A total of
                        // 205,000 passes both tests. With the box unchecked and a mode other than
                        // "tk" it logs only type 1; with the box checked it logs only type 3.
                        if (imonsum > iYNumLimit2 * 60)
                        {
                            iunsounum = 2;
                            if (CHksencyo.IsChecked == true)
                            {
                                lib.InsertErrorlist("Y", dtr["運転者ID"].ToString(), tTaisyobi, iy.ToString("0000"), 3,
                                       TBsono.Text, 3, "×", "", TBSosikinm.Text, dtr["運転者名"].ToString(), TBkisanbi.Text, "", "");
                            }
                        }
                        // More than six over-limit periods, meaning seven or more of the thirteen,
                        // turns the Q count red. Type 5 is then logged whatever the mode or
                        // checkbox.
                        if (iWKosokuOver > 6)
                        {
                            iaykhsu = 2;
                            lib.InsertErrorlist("Y", dtr["運転者ID"].ToString(), tTaisyobi, iy.ToString("0000"), 5,
                                       TBsono.Text, 5, "×", "", TBSosikinm.Text, dtr["運転者名"].ToString(), TBkisanbi.Text, "", "");

                        }
                        // Column A holds the driver's ID and name, merged over this row and the
                        // next, so the average row shares the label.
                        iMRow1 = iRow + 1;
                        ws.Cell("A" + iRow.ToString()).Value = dtr["運転者ID"].ToString() + " " + dtr["運転者名"].ToString();
                        ws.Cell("A" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("A" + iRow.ToString() + ":A" + iMRow1.ToString()).Merge()
                            .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                            .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        // iMRow1 is reset to iRow, so B and the period cells cover only the totals
                        // row.
                        iMRow1 = iRow;
                        ws.Cell("B" + iRow.ToString()).Value = "４週計";
                        ws.Cell("B" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("B" + iRow.ToString() + ":B" + iMRow1.ToString()).Merge()
                            .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                            .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        // Each period cell shows lib.SetHHMM2 of that period's total. The font
                        // turns blue for flag 1 and red for flag 2, and keeps the default colour
                        // otherwise.
                        ws.Cell("C" + iRow.ToString()).Value = lib.SetHHMM2(iKosoku[1]);
                        ws.Cell("C" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("C" + iRow.ToString() + ":C" + iMRow1.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iKosokuover[1] == 1) { ws.Range("C" + iRow.ToString() + ":C" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iKosokuover[1] == 2) { ws.Range("C" + iRow.ToString() + ":C" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("D" + iRow.ToString()).Value = lib.SetHHMM2(iKosoku[2]);
                        ws.Cell("D" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("D" + iRow.ToString() + ":D" + iMRow1.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iKosokuover[2] == 1) { ws.Range("D" + iRow.ToString() + ":D" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iKosokuover[2] == 2) { ws.Range("D" + iRow.ToString() + ":D" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("E" + iRow.ToString()).Value = lib.SetHHMM2(iKosoku[3]);
                        ws.Cell("E" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("E" + iRow.ToString() + ":E" + iMRow1.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iKosokuover[3] == 1) { ws.Range("E" + iRow.ToString() + ":E" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iKosokuover[3] == 2) { ws.Range("E" + iRow.ToString() + ":E" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("F" + iRow.ToString()).Value = lib.SetHHMM2(iKosoku[4]);
                        ws.Cell("F" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("F" + iRow.ToString() + ":F" + iMRow1.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iKosokuover[4] == 1) { ws.Range("F" + iRow.ToString() + ":F" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iKosokuover[4] == 2) { ws.Range("F" + iRow.ToString() + ":F" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("G" + iRow.ToString()).Value = lib.SetHHMM2(iKosoku[5]);
                        ws.Cell("G" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("G" + iRow.ToString() + ":G" + iMRow1.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iKosokuover[5] == 1) { ws.Range("G" + iRow.ToString() + ":G" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iKosokuover[5] == 2) { ws.Range("G" + iRow.ToString() + ":G" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("H" + iRow.ToString()).Value = lib.SetHHMM2(iKosoku[6]);
                        ws.Cell("H" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("H" + iRow.ToString() + ":H" + iRow.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iKosokuover[6] == 1) { ws.Range("H" + iRow.ToString() + ":H" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iKosokuover[6] == 2) { ws.Range("H" + iRow.ToString() + ":H" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("I" + iRow.ToString()).Value = lib.SetHHMM2(iKosoku[7]);
                        ws.Cell("I" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("I" + iRow.ToString() + ":I" + iRow.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iKosokuover[7] == 1) { ws.Range("I" + iRow.ToString() + ":I" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iKosokuover[7] == 2) { ws.Range("I" + iRow.ToString() + ":I" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("J" + iRow.ToString()).Value = lib.SetHHMM2(iKosoku[8]);
                        ws.Cell("J" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("J" + iRow.ToString() + ":J" + iRow.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iKosokuover[8] == 1) { ws.Range("J" + iRow.ToString() + ":J" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iKosokuover[8] == 2) { ws.Range("J" + iRow.ToString() + ":J" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("K" + iRow.ToString()).Value = lib.SetHHMM2(iKosoku[9]);
                        ws.Cell("K" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("K" + iRow.ToString() + ":K" + iRow.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iKosokuover[9] == 1) { ws.Range("K" + iRow.ToString() + ":K" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iKosokuover[9] == 2) { ws.Range("K" + iRow.ToString() + ":K" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("L" + iRow.ToString()).Value = lib.SetHHMM2(iKosoku[10]);
                        ws.Cell("L" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("L" + iRow.ToString() + ":L" + iRow.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iKosokuover[10] == 1) { ws.Range("L" + iRow.ToString() + ":L" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iKosokuover[10] == 2) { ws.Range("L" + iRow.ToString() + ":L" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("M" + iRow.ToString()).Value = lib.SetHHMM2(iKosoku[11]);
                        ws.Cell("M" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("M" + iRow.ToString() + ":M" + iMRow1.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iKosokuover[11] == 1) { ws.Range("M" + iRow.ToString() + ":M" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iKosokuover[11] == 2) { ws.Range("M" + iRow.ToString() + ":M" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("N" + iRow.ToString()).Value = lib.SetHHMM2(iKosoku[12]);
                        ws.Cell("N" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("N" + iRow.ToString() + ":N" + iRow.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iKosokuover[12] == 1) { ws.Range("N" + iRow.ToString() + ":N" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iKosokuover[12] == 2) { ws.Range("N" + iRow.ToString() + ":N" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("O" + iRow.ToString()).Value = lib.SetHHMM2(iKosoku[13]);
                        ws.Cell("O" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("O" + iRow.ToString() + ":O" + iRow.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iKosokuover[13] == 1) { ws.Range("O" + iRow.ToString() + ":O" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iKosokuover[13] == 2) { ws.Range("O" + iRow.ToString() + ":O" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        // P holds the year total merged over both driver rows. iMRow1 is moved to
                        // the second row for P and Q.
                        iMRow1 = iRow + 1;
                        ws.Cell("P" + iRow.ToString()).Value = lib.SetHHMM2(imonsum);
                        ws.Cell("P" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("P" + iRow.ToString() + ":P" + iMRow1.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        // The year colour is applied to the P cell of the second row, inside the
                        // merged range.
                        if (iunsounum == 1) { ws.Range("P" + iMRow1.ToString() + ":P" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iunsounum == 2) { ws.Range("P" + iMRow1.ToString() + ":P" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        // Q shows the number of periods over iMLimit as text. The merge covers one
                        // cell, but the border box is drawn around both driver rows.
                        ws.Cell("Q" + iRow.ToString()).Value = iWKosokuOver.ToString();
                        ws.Cell("Q" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("Q" + iRow.ToString() + ":Q" + iRow.ToString()).Merge();
                        ws.Range("Q" + iRow.ToString() + ":Q" + iMRow1.ToString())
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iaykhsu == 2) { ws.Range("Q" + iMRow1.ToString() + ":Q" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        // iMRow1 ends on the new iRow, so the average row's cells each cover a
                        // single cell.
                        iMRow1 = iRow;
                        iRow++;
                        iMRow1 = iRow;
                        // The second driver row shows the weekly averages in C..O, one cell per
                        // period, under the same columns as the totals.
                        ws.Cell("B" + iRow.ToString()).Value = "１週平均";
                        ws.Cell("B" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("B" + iRow.ToString() + ":B" + iMRow1.ToString()).Merge()
                            .Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke)
                            .Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        // Each average cell shows lib.SetHHMM2 of iHiju, a quarter of the period
                        // total with the remainder dropped.
                        ws.Cell("C" + iRow.ToString()).Value = lib.SetHHMM2(iHiju[1]);
                        ws.Cell("C" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("C" + iRow.ToString() + ":C" + iMRow1.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iHiju4kai[1] == 1) { ws.Range("C" + iRow.ToString() + ":C" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iHiju4kai[1] == 2) { ws.Range("C" + iRow.ToString() + ":C" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("D" + iRow.ToString()).Value = lib.SetHHMM2(iHiju[2]);
                        ws.Cell("D" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("D" + iRow.ToString() + ":D" + iMRow1.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iHiju4kai[2] == 1) { ws.Range("D" + iRow.ToString() + ":D" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iHiju4kai[2] == 2) { ws.Range("D" + iRow.ToString() + ":D" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("E" + iRow.ToString()).Value = lib.SetHHMM2(iHiju[3]);
                        ws.Cell("E" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("E" + iRow.ToString() + ":E" + iMRow1.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iHiju4kai[3] == 1) { ws.Range("E" + iRow.ToString() + ":E" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iHiju4kai[3] == 2) { ws.Range("E" + iRow.ToString() + ":E" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("F" + iRow.ToString()).Value = lib.SetHHMM2(iHiju[4]);
                        ws.Cell("F" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("F" + iRow.ToString() + ":F" + iMRow1.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iHiju4kai[4] == 1) { ws.Range("F" + iRow.ToString() + ":F" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iHiju4kai[4] == 2) { ws.Range("F" + iRow.ToString() + ":F" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("G" + iRow.ToString()).Value = lib.SetHHMM2(iHiju[5]);
                        ws.Cell("G" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("G" + iRow.ToString() + ":G" + iMRow1.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iHiju4kai[5] == 1) { ws.Range("G" + iRow.ToString() + ":G" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iHiju4kai[5] == 2) { ws.Range("G" + iRow.ToString() + ":G" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("H" + iRow.ToString()).Value = lib.SetHHMM2(iHiju[6]);
                        ws.Cell("H" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("H" + iRow.ToString() + ":H" + iRow.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iHiju4kai[6] == 1) { ws.Range("H" + iRow.ToString() + ":H" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iHiju4kai[6] == 2) { ws.Range("H" + iRow.ToString() + ":H" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("I" + iRow.ToString()).Value = lib.SetHHMM2(iHiju[7]);
                        ws.Cell("I" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("I" + iRow.ToString() + ":I" + iRow.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iHiju4kai[7] == 1) { ws.Range("I" + iRow.ToString() + ":I" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iHiju4kai[7] == 2) { ws.Range("I" + iRow.ToString() + ":I" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("J" + iRow.ToString()).Value = lib.SetHHMM2(iHiju[8]);
                        ws.Cell("J" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("J" + iRow.ToString() + ":J" + iRow.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iHiju4kai[8] == 1) { ws.Range("J" + iRow.ToString() + ":J" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iHiju4kai[8] == 2) { ws.Range("J" + iRow.ToString() + ":J" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("K" + iRow.ToString()).Value = lib.SetHHMM2(iHiju[9]);
                        ws.Cell("K" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("K" + iRow.ToString() + ":K" + iRow.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iHiju4kai[9] == 1) { ws.Range("K" + iRow.ToString() + ":K" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iHiju4kai[9] == 2) { ws.Range("K" + iRow.ToString() + ":K" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("L" + iRow.ToString()).Value = lib.SetHHMM2(iHiju[10]);
                        ws.Cell("L" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("L" + iRow.ToString() + ":L" + iRow.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iHiju4kai[10] == 1) { ws.Range("L" + iRow.ToString() + ":L" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iHiju4kai[10] == 2) { ws.Range("L" + iRow.ToString() + ":L" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("M" + iRow.ToString()).Value = lib.SetHHMM2(iHiju[11]);
                        ws.Cell("M" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("M" + iRow.ToString() + ":M" + iMRow1.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iHiju4kai[11] == 1) { ws.Range("M" + iRow.ToString() + ":M" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iHiju4kai[11] == 2) { ws.Range("M" + iRow.ToString() + ":M" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("N" + iRow.ToString()).Value = lib.SetHHMM2(iHiju[12]);
                        ws.Cell("N" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("N" + iRow.ToString() + ":N" + iRow.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iHiju4kai[12] == 1) { ws.Range("N" + iRow.ToString() + ":N" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iHiju4kai[12] == 2) { ws.Range("N" + iRow.ToString() + ":N" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                        ws.Cell("O" + iRow.ToString()).Value = lib.SetHHMM2(iHiju[13]);
                        ws.Cell("O" + iRow.ToString()).Style
                            .Font.SetBold(false).Font.SetFontSize(12)
                            .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center)
                            .Alignment.SetVertical(XLAlignmentVerticalValues.Center)
                            ;
                        ws.Range("O" + iRow.ToString() + ":O" + iRow.ToString()).Merge()
                            .Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin)
                            ;
                        if (iHiju4kai[13] == 1) { ws.Range("O" + iRow.ToString() + ":O" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Blue; }
                        if (iHiju4kai[13] == 2) { ws.Range("O" + iRow.ToString() + ":O" + iMRow1.ToString()).Style.Font.FontColor = XLColor.Red; }
                    }

                    using MemoryStream st = new MemoryStream();
                    // The workbook is first written into the MemoryStream. The `using` declaration
                    // disposes that stream when the try block ends. The file on disk comes from
                    // the path-based SaveAs below.
                    wb.SaveAs(st);
                    // The file name joins the fixed title, the TBUnm text and today's date as
                    // yyyyMMdd. Two runs on the same day with the same name target the same path.
                    string stFName = "拘束時間年間表（４週区切）_" + TBUnm.Text + "_" + DateTime.Now.ToString("yyyyMMdd") + ".xlsx";
                    string stDir = TBoutdir.Text;
                    // A missing trailing backslash is added both to the path and back into
                    // TBoutdir, so the box shows the normalised folder afterwards.
                    if (!(stDir.EndsWith("\\"))) { stDir = stDir + "\\"; TBoutdir.Text = stDir; }
                    // The path is the folder text plus the file name. An invalid folder or a file
                    // locked by another program throws into the catch below.
                    wb.SaveAs(stDir + stFName);
                    // The confirmation names only the file. The folder is whatever TBoutdir held.
                    MessageBox.Show("ダウンロードフォルダーに保存しました。 " + stFName, "お知らせ", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                catch (Exception e)
                {
                    // Any exception from this method lands here, and only its message is shown.
                    // Error entries and dtuntensya changes made before the failure remain.
                    MessageBox.Show(e.Message, "作成できません", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
    }
}
