/*
 * Builds a three-sheet Excel workbook for one driver's two-week working-time review and writes it
 * to the folder typed in TBoutdir. The driver, company and start-date inputs are checked first,
 * and any empty one ends the method before a workbook exists. The first sheet shows summary counts
 * and judgements already held by the window, followed by one row per dthantei record. The second
 * sheet shows a day-by-day grid of two-day average driving time per driver, read through an
 * Adoms.Context for the TBsono value, and the third lists the dtberror rows. On every sheet a
 * running row counter i places each block, and j marks the bottom row of cells merged downwards;
 * any exception ends in an error message box.
 */
using Adoms;

using ClosedXML.Excel;

using Microsoft.EntityFrameworkCore.Diagnostics;

using System;
using System.Data;
using System.Data.Common;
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
        /// <summary>
        /// Reads every input from this window's controls and fields and produces no return value;
        /// success or failure is reported only through message boxes. The sheets are built strictly
        /// in order (summary, two-day average, violation list), each resetting the row counter, so
        /// a sheet's layout depends only on its own increments and never on where the previous
        /// sheet ended.
        /// </summary>
        private void ButtonHyou1_Click()
        {
            // These two bounds for the database query are declared up front but only assigned
            // after the second sheet's date header is built, from the parsed start date.
            DateTime dtWkStMae;
            DateTime dtWkStAto;

            // Each required-field check shows an error box and returns before any workbook is
            // created. This guarantees that the driver name used in the output file name at the
            // end is never empty.
            if (TBUnm.Text == "")
            {
                MessageBox.Show("運転者を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The checks run one after another, so when several fields are empty only the first
            // failing field's message appears, and the user must retry to see the next one.
            if (TBSosikinm.Text == "")
            {
                MessageBox.Show("会社名を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // A non-empty DPstart.Text is what lets the second sheet parse the start date.
            // Non-empty text is not the same as a valid date; text that cannot be parsed throws
            // later and is reported by the catch block below.
            if (DPstart.Text == "")
            {
                MessageBox.Show("調査開始日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Everything from workbook creation to saving runs inside this try, so a failure in
            // layout, row parsing, the database query or the file write all end in the same error
            // message box.
            try
            {
                // The workbook exists only in memory until the SaveAs calls at the end. Sheets
                // appear in the file in the order they are added below.
                XLWorkbook workbook = new();

                // The sheet name doubles as the printed title text set in the page header just
                // below.
                var worksheet = workbook.Worksheets.Add("拘束時間・運転時間集計表");

                // i is the Excel row being written (Excel rows start at 1). Every block increments
                // i before writing, so the first increment moves it from 0 to row 1.
                int i = 0;
                // j holds the bottom row of a block merged down over several rows. It is
                // recomputed right before each such block, so a block's height depends only on the
                // j assignment just above it.
                int j = 0;

                // Row 1 receives only page settings and no cell values, so it stays blank above
                // the title written on row 2.
                i++;
                // Landscape A4 is needed because the grid below runs out to column AZ. The side
                // margins are half an inch each in ClosedXML's units.
                worksheet.PageSetup.PaperSize = XLPaperSize.A4Paper;
                worksheet.PageSetup.PageOrientation = XLPageOrientation.Landscape;
                worksheet.PageSetup.Margins.Left = 0.5;
                worksheet.PageSetup.Margins.Right = 0.5;
                worksheet.PageSetup.Header.Center.AddText("拘束時間・運転時間集計表", XLHFOccurrence.AllPages);
                // &P and &N are Excel header codes for the current page number and the total page
                // count, so the left header reads like 1/3.
                worksheet.PageSetup.Header.Left.AddText("&P/&N");
                // &D and &T are Excel header codes for the date and time at printing, not at file
                // creation.
                worksheet.PageSetup.Header.Right.AddText("&D &T");
                // Setting the font on the sheet style makes it the default for every cell, so no
                // cell below has to set the font name itself.
                worksheet.Style.Font.FontName = "Meiryo UI";
                worksheet.ShowGridLines = false;
                // The sheet uses narrow columns of equal width as a grid. Every label or value
                // wider than one column is a merge across several of these, which is why the code
                // below merges ranges rather than widening columns.
                worksheet.Column("A").Width = 3.2;
                worksheet.Column("B").Width = 3.2;
                worksheet.Column("C").Width = 3.2;
                worksheet.Column("D").Width = 3.2;
                worksheet.Column("E").Width = 3.2;
                worksheet.Column("F").Width = 3.2;
                worksheet.Column("G").Width = 3.2;
                worksheet.Column("H").Width = 3.2;
                worksheet.Column("I").Width = 3.2;
                worksheet.Column("J").Width = 3.2;
                worksheet.Column("K").Width = 3.2;
                worksheet.Column("L").Width = 3.2;
                worksheet.Column("M").Width = 3.2;
                worksheet.Column("N").Width = 3.2;
                worksheet.Column("O").Width = 3.2;
                worksheet.Column("P").Width = 3.2;
                worksheet.Column("Q").Width = 3.2;
                worksheet.Column("R").Width = 3.2;
                worksheet.Column("S").Width = 3.2;
                worksheet.Column("T").Width = 3.2;
                worksheet.Column("U").Width = 3.2;
                worksheet.Column("V").Width = 3.2;
                worksheet.Column("W").Width = 3.2;
                worksheet.Column("X").Width = 3.2;
                worksheet.Column("Y").Width = 3.2;
                worksheet.Column("Z").Width = 3.2;
                worksheet.Column("AA").Width = 3.2;
                worksheet.Column("AB").Width = 3.2;
                worksheet.Column("AC").Width = 3.2;
                worksheet.Column("AD").Width = 3.2;
                worksheet.Column("AE").Width = 3.2;
                worksheet.Column("AF").Width = 3.2;
                worksheet.Column("AG").Width = 3.2;
                worksheet.Column("AH").Width = 3.2;
                worksheet.Column("AI").Width = 3.2;
                worksheet.Column("AJ").Width = 3.2;
                worksheet.Column("AK").Width = 3.2;
                worksheet.Column("AL").Width = 3.2;
                worksheet.Column("AM").Width = 3.2;
                worksheet.Column("AN").Width = 3.2;
                worksheet.Column("AO").Width = 3.2;
                worksheet.Column("AP").Width = 3.2;
                worksheet.Column("AQ").Width = 3.2;
                worksheet.Column("AR").Width = 3.2;
                worksheet.Column("AS").Width = 3.2;
                worksheet.Column("AT").Width = 3.2;
                worksheet.Column("AU").Width = 3.2;
                worksheet.Column("AV").Width = 3.2;
                // AW is the only wide column, since it holds the free-text reason written for each
                // day in the daily rows and left-aligned there.
                worksheet.Column("AW").Width = 30;
                worksheet.Column("AX").Width = 3.2;
                worksheet.Column("AY").Width = 3.2;
                worksheet.Column("AZ").Width = 3.2;

                // Row 2 carries the sheet title on the left and the driver label and name on the
                // right.
                i++;
                // The title is written into a single unmerged cell. Excel lets its text run over
                // the empty cells to its right until it reaches the driver label at P.
                worksheet.Cell("B" + i.ToString()).Value = "拘束時間・運転時間集計表";
                worksheet.Cell("B" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(16);
                worksheet.Cell("P" + i.ToString()).Value = "運転者";
                worksheet.Cell("P" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("P" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                // The label is placed in the first cell of the range before merging, because a
                // merged range displays the value of its top-left cell.
                worksheet.Range("P" + i.ToString() + ":R" + i.ToString()).Merge();
                worksheet.Range("P" + i.ToString() + ":R" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("P" + i.ToString() + ":R" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The driver name comes straight from the TBUnm text box, which the first check
                // guarantees is not empty.
                worksheet.Cell("S" + i.ToString()).Value = TBUnm.Text;
                worksheet.Cell("S" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("S" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("S" + i.ToString() + ":AA" + i.ToString()).Merge();
                worksheet.Range("S" + i.ToString() + ":AA" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // Two increments leave row 3 as a blank spacer, so the summary block's heading row
                // is row 4.
                i++;
                i++;
                // A4:G4 and H4:N4 carry the same heading. Each of the two halves below holds a
                // label followed by a count on each row, so the left part reads as two
                // side-by-side label/count columns.
                worksheet.Cell("A" + i.ToString()).Value = "報告書記載件数（合計）";
                worksheet.Cell("A" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("A" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("A" + i.ToString() + ":G" + i.ToString()).Merge();
                worksheet.Range("A" + i.ToString() + ":G" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("A" + i.ToString() + ":G" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // This heading over H:N heads the second label/count pair (連続運転時間, ２日平均, ２週平均,
                // 隔日勤務 on rows 5 to 8).
                worksheet.Cell("H" + i.ToString()).Value = "報告書記載件数（合計）";
                worksheet.Cell("H" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("H" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("H" + i.ToString() + ":N" + i.ToString()).Merge();
                worksheet.Range("H" + i.ToString() + ":N" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("H" + i.ToString() + ":N" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // This heading and the 結果 and 判定 headings next to it head rows 5 to 9. On those
                // rows each item label sits in P:V (or P:R with a sub-label in S:V), its value in
                // W:Y, and its judgement in Z:AA.
                worksheet.Cell("P" + i.ToString()).Value = "２週間の判定項目";
                worksheet.Cell("P" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("P" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("P" + i.ToString() + ":V" + i.ToString()).Merge();
                worksheet.Range("P" + i.ToString() + ":V" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("P" + i.ToString() + ":V" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("W" + i.ToString()).Value = "結果";
                worksheet.Cell("W" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("W" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("W" + i.ToString() + ":Y" + i.ToString()).Merge();
                worksheet.Range("W" + i.ToString() + ":Y" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("W" + i.ToString() + ":Y" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("Z" + i.ToString()).Value = "判定";
                worksheet.Cell("Z" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("Z" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("Z" + i.ToString() + ":AA" + i.ToString()).Merge();
                worksheet.Range("Z" + i.ToString() + ":AA" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("Z" + i.ToString() + ":AA" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // This heading over AN:AO heads the three setting counts in AN on rows 5 to 7.
                // Unlike the other headings it gets no fill and no border.
                worksheet.Cell("AN" + i.ToString()).Value = "件数";
                worksheet.Cell("AN" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("AN" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("AN" + i.ToString() + ":AO" + i.ToString()).Merge();
                // Row 5 starts the summary values.
                i++;

                // Throughout the summary, label cells get a WhiteSmoke fill plus a thin outline,
                // while value cells get only the thin outline. Keeping that pairing lets a reader
                // tell labels from results.
                worksheet.Cell("A" + i.ToString()).Value = "拘束時間";
                worksheet.Cell("A" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("A" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("A" + i.ToString() + ":D" + i.ToString()).Merge();
                worksheet.Range("A" + i.ToString() + ":D" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("A" + i.ToString() + ":D" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The values in this block come from class fields (intKs0, intUn4, intUSYUHe and
                // so on). MainWindow's ButtonHantei_Click sets them from its last 更新 (BRClick) run.
                worksheet.Cell("E" + i.ToString()).Value = intKs0.ToString();
                worksheet.Cell("E" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("E" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("E" + i.ToString() + ":G" + i.ToString()).Merge();
                worksheet.Range("E" + i.ToString() + ":G" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("H" + i.ToString()).Value = "連続運転時間";
                worksheet.Cell("H" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("H" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("H" + i.ToString() + ":K" + i.ToString()).Merge();
                worksheet.Range("H" + i.ToString() + ":K" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("H" + i.ToString() + ":K" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // intUn4 appears twice on this sheet: here beside 連続運転時間 and again in the
                // violation-count row under the 連続運転時間４H超 column. Both cells always show the same
                // number.
                worksheet.Cell("L" + i.ToString()).Value = intUn4.ToString();
                worksheet.Cell("L" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("L" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("L" + i.ToString() + ":N" + i.ToString()).Merge();
                worksheet.Range("L" + i.ToString() + ":N" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("P" + i.ToString()).Value = "２週平均の運転時間";
                worksheet.Cell("P" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("P" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("P" + i.ToString() + ":V" + i.ToString()).Merge();
                worksheet.Range("P" + i.ToString() + ":V" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("P" + i.ToString() + ":V" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Time-valued fields pass through lib.SetHHMM2 before being written, while plain
                // counts are written with ToString. This is the two-week average driving time
                // result, with its judgement text in Z5.
                worksheet.Cell("W" + i.ToString()).Value = lib.SetHHMM2(intUSYUHe);
                worksheet.Cell("W" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("W" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("W" + i.ToString() + ":Y" + i.ToString()).Merge();
                worksheet.Range("W" + i.ToString() + ":Y" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The judgement is text held by the window. Calling ToString on a string field
                // that holds null throws, which would end in the catch block's message box.
                worksheet.Cell("Z" + i.ToString()).Value = strUSYUHeCHK.ToString();
                worksheet.Cell("Z" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("Z" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("Z" + i.ToString() + ":AA" + i.ToString()).Merge();
                worksheet.Range("Z" + i.ToString() + ":AA" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // AC5:AM5 is the first of three setting labels, each followed by a count in AN:AO
                // on the same row.
                worksheet.Cell("AC" + i.ToString()).Value = "連続運転時間「やむを得ず」設定";
                worksheet.Cell("AC" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("AC" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("AC" + i.ToString() + ":AM" + i.ToString()).Merge();
                worksheet.Range("AC" + i.ToString() + ":AM" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("AC" + i.ToString() + ":AM" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("AN" + i.ToString()).Value = intRenUnYamuKen.ToString();
                worksheet.Cell("AN" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("AN" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("AN" + i.ToString() + ":AO" + i.ToString()).Merge();
                worksheet.Range("AN" + i.ToString() + ":AO" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // Row 6 carries the rest-period count, the two-day average count, the all-shifts
                // count and the unexpected-event count.
                i++;

                worksheet.Cell("A" + i.ToString()).Value = "休息期間";
                worksheet.Cell("A" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("A" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("A" + i.ToString() + ":D" + i.ToString()).Merge();
                worksheet.Range("A" + i.ToString() + ":D" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("A" + i.ToString() + ":D" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // intQs is the count shown beside 休息期間 in the left label/count pair.
                worksheet.Cell("E" + i.ToString()).Value = intQs.ToString();
                worksheet.Cell("E" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("E" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("E" + i.ToString() + ":G" + i.ToString()).Merge();
                worksheet.Range("E" + i.ToString() + ":G" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("H" + i.ToString()).Value = "２日平均";
                worksheet.Cell("H" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("H" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("H" + i.ToString() + ":K" + i.ToString()).Merge();
                worksheet.Range("H" + i.ToString() + ":K" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("H" + i.ToString() + ":K" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The ２日平均 count sits under the 連続運転時間 item of row 5, so the H:N column lists four
                // counts from row 5 to row 8.
                worksheet.Cell("L" + i.ToString()).Value = intU2He9.ToString();
                worksheet.Cell("L" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("L" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("L" + i.ToString() + ":N" + i.ToString()).Merge();
                worksheet.Range("L" + i.ToString() + ":N" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // With i at 6, j becomes 7. The label P6:R7 then spans both the 全勤務回数 row and the
                // 実績回数 row that follows, grouping them as one item.
                j = i + 1;

                // The label carries a CR/LF between its two parts, so the text is split over two
                // lines within the two-row block.
                worksheet.Cell("P" + i.ToString()).Value = "分割休息" + "\r\n" + "期間";
                worksheet.Cell("P" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("P" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("P" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("P" + i.ToString() + ":R" + j.ToString()).Merge();
                worksheet.Range("P" + i.ToString() + ":R" + j.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("P" + i.ToString() + ":R" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The all-shifts count goes in W6, the result column, just as the averages do on
                // other rows.
                worksheet.Cell("S" + i.ToString()).Value = "全勤務回数";
                worksheet.Cell("S" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("S" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("S" + i.ToString() + ":V" + i.ToString()).Merge();
                worksheet.Range("S" + i.ToString() + ":V" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("S" + i.ToString() + ":V" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("W" + i.ToString()).Value = intKnmuAll.ToString();
                worksheet.Cell("W" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("W" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("W" + i.ToString() + ":Y" + i.ToString()).Merge();
                worksheet.Range("W" + i.ToString() + ":Y" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Z6 is set to an empty string and filled Silver below. The all-shifts row
                // therefore shows a greyed-out judgement slot, while Z7 carries the judgement for
                // the actual count.
                worksheet.Cell("Z" + i.ToString()).Value = "";
                worksheet.Cell("Z" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("Z" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("Z" + i.ToString() + ":AA" + i.ToString()).Merge();
                worksheet.Range("Z" + i.ToString() + ":AA" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet.Range("Z" + i.ToString() + ":AA" + i.ToString()).Style.Fill.BackgroundColor = XLColor.Silver;

                // The second setting label uses the same AC:AM and AN:AO layout as row 5.
                worksheet.Cell("AC" + i.ToString()).Value = "「予期しない事象」設定";
                worksheet.Cell("AC" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("AC" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("AC" + i.ToString() + ":AM" + i.ToString()).Merge();
                worksheet.Range("AC" + i.ToString() + ":AM" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("AC" + i.ToString() + ":AM" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("AN" + i.ToString()).Value = intYokiKen.ToString();
                worksheet.Cell("AN" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("AN" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("AN" + i.ToString() + ":AO" + i.ToString()).Merge();
                worksheet.Range("AN" + i.ToString() + ":AO" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // Row 7 carries the two-week average count, the actual count with its judgement,
                // and the long-distance setting count.
                i++;

                // Row 7 has nothing in A:G: only 拘束時間 and 休息期間 exist in the first label/count
                // pair, while the second pair continues down to row 8.
                worksheet.Cell("H" + i.ToString()).Value = "２週平均";
                worksheet.Cell("H" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("H" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("H" + i.ToString() + ":K" + i.ToString()).Merge();
                worksheet.Range("H" + i.ToString() + ":K" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("H" + i.ToString() + ":K" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // intUSYUHeCHKSuu is the count written under the ２週平均 label.
                worksheet.Cell("L" + i.ToString()).Value = intUSYUHeCHKSuu.ToString();
                worksheet.Cell("L" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("L" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("L" + i.ToString() + ":N" + i.ToString()).Merge();
                worksheet.Range("L" + i.ToString() + ":N" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The actual count and its judgement strKnmuBnQCHK share the two-row P6:R7 item
                // with the all-shifts count above.
                worksheet.Cell("S" + i.ToString()).Value = "実績回数";
                worksheet.Cell("S" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("S" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("S" + i.ToString() + ":V" + i.ToString()).Merge();
                worksheet.Range("S" + i.ToString() + ":V" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("S" + i.ToString() + ":V" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("W" + i.ToString()).Value = intKnmuBnQ.ToString();
                worksheet.Cell("W" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("W" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("W" + i.ToString() + ":Y" + i.ToString()).Merge();
                worksheet.Range("W" + i.ToString() + ":Y" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("Z" + i.ToString()).Value = strKnmuBnQCHK.ToString();
                worksheet.Cell("Z" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("Z" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("Z" + i.ToString() + ":AA" + i.ToString()).Merge();
                worksheet.Range("Z" + i.ToString() + ":AA" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The third and last AN setting count. After this row, nothing is written in
                // AC:AO.
                worksheet.Cell("AC" + i.ToString()).Value = "「宿泊付き長距離貨物運送」設定";
                worksheet.Cell("AC" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("AC" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("AC" + i.ToString() + ":AM" + i.ToString()).Merge();
                worksheet.Range("AC" + i.ToString() + ":AM" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("AC" + i.ToString() + ":AM" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("AN" + i.ToString()).Value = inthakuKen.ToString();
                worksheet.Cell("AN" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("AN" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("AN" + i.ToString() + ":AO" + i.ToString()).Merge();
                worksheet.Range("AN" + i.ToString() + ":AO" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // Row 8 starts the 隔日勤務 item, which like the split-rest item covers two rows.
                i++;

                // The left 隔日勤務 count intKakuErr closes the H:N column of counts.
                worksheet.Cell("H" + i.ToString()).Value = "隔日勤務";
                worksheet.Cell("H" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("H" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("H" + i.ToString() + ":K" + i.ToString()).Merge();
                worksheet.Range("H" + i.ToString() + ":K" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("H" + i.ToString() + ":K" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("L" + i.ToString()).Value = intKakuErr.ToString();
                worksheet.Cell("L" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("L" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("L" + i.ToString() + ":N" + i.ToString()).Merge();
                worksheet.Range("L" + i.ToString() + ":N" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // With i at 8, j becomes 9. P8:R9 then spans the 夜間延長回数 row and the 総拘束時間 row
                // below it.
                j = i + 1;

                worksheet.Cell("P" + i.ToString()).Value = "隔日勤務";
                worksheet.Cell("P" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("P" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("P" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("P" + i.ToString() + ":R" + j.ToString()).Merge();
                worksheet.Range("P" + i.ToString() + ":R" + j.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("P" + i.ToString() + ":R" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("S" + i.ToString()).Value = "夜間延長回数";
                worksheet.Cell("S" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("S" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("S" + i.ToString() + ":V" + i.ToString()).Merge();
                worksheet.Range("S" + i.ToString() + ":V" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("S" + i.ToString() + ":V" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The night-extension count goes in the result column, with its judgement
                // stKakuYakanErr in Z8.
                worksheet.Cell("W" + i.ToString()).Value = intKakuKaminSuu.ToString();
                worksheet.Cell("W" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("W" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("W" + i.ToString() + ":Y" + i.ToString()).Merge();
                worksheet.Range("W" + i.ToString() + ":Y" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("Z" + i.ToString()).Value = stKakuYakanErr.ToString();
                worksheet.Cell("Z" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("Z" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("Z" + i.ToString() + ":AA" + i.ToString()).Merge();
                worksheet.Range("Z" + i.ToString() + ":AA" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // Row 9 is the last summary row and holds only the total restraint time item.
                i++;

                worksheet.Cell("S" + i.ToString()).Value = "総拘束時間";
                worksheet.Cell("S" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("S" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("S" + i.ToString() + ":V" + i.ToString()).Merge();
                worksheet.Range("S" + i.ToString() + ":V" + i.ToString()).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("S" + i.ToString() + ":V" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The total restraint time is converted with lib.SetHHMM2 like the two-week
                // average on row 5; its judgement strKakuKsTmErr goes in Z9.
                worksheet.Cell("W" + i.ToString()).Value = lib.SetHHMM2(intKakuKaminKsTm);
                worksheet.Cell("W" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("W" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("W" + i.ToString() + ":Y" + i.ToString()).Merge();
                worksheet.Range("W" + i.ToString() + ":Y" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("Z" + i.ToString()).Value = strKakuKsTmErr.ToString();
                worksheet.Cell("Z" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("Z" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("Z" + i.ToString() + ":AA" + i.ToString()).Merge();
                worksheet.Range("Z" + i.ToString() + ":AA" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // Two increments leave row 10 blank, so the daily table's header starts on row 11.
                i++;
                i++;

                // With i at 11, j is 17 and the 日 header covers A11:A17. Row 18 stays free for the
                // 違反件数 label, which is merged across A18:K18 further down.
                j = i + 6;

                worksheet.Cell("A" + i.ToString()).Value = "日";
                worksheet.Cell("A" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("A" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("A" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                // TopToBottom stacks the characters vertically, which lets a label fit into a
                // single narrow column.
                worksheet.Cell("A" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("A" + i.ToString() + ":A" + j.ToString()).Merge();
                worksheet.Range("A" + i.ToString() + ":A" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("A" + i.ToString() + ":A" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // j is set again even though it is unchanged, so this block's height is stated
                // right beside it. The 曜日 header spans rows 11 to 17 like 日.
                j = i + 6;

                worksheet.Cell("B" + i.ToString()).Value = "曜日";
                worksheet.Cell("B" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("B" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("B" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("B" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("B" + i.ToString() + ":B" + j.ToString()).Merge();
                worksheet.Range("B" + i.ToString() + ":B" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("B" + i.ToString() + ":B" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                j = i + 6;

                worksheet.Cell("C" + i.ToString()).Value = "乗務形態";
                worksheet.Cell("C" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("C" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("C" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("C" + i.ToString()).Style.Alignment.TopToBottom = true;
                // 乗務形態 spans two columns (C:D), matching the merged C:D cell each daily row uses
                // for this value.
                worksheet.Range("C" + i.ToString() + ":D" + j.ToString()).Merge();
                worksheet.Range("C" + i.ToString() + ":D" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("C" + i.ToString() + ":D" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // j is 15, so 始業・終業 covers E11:K15. Rows 16 and 17 are left for the 始業時刻 and 終業時刻
                // sub-headings, which split the area into E:G and H:K.
                j = i + 4;

                worksheet.Cell("E" + i.ToString()).Value = "始業・終業";
                worksheet.Cell("E" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("E" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("E" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("E" + i.ToString() + ":K" + j.ToString()).Merge();
                worksheet.Range("E" + i.ToString() + ":K" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("E" + i.ToString() + ":K" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // j is 12, so this 拘束時間 heading covers L11:M12. The 1５H超過 and Ｗカウント sub-headings
                // then fill L and M from row 13.
                j = i + 1;

                worksheet.Cell("L" + i.ToString()).Value = "拘束" + "\r\n" + "時間";
                worksheet.Cell("L" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("L" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("L" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("L" + i.ToString() + ":M" + j.ToString()).Merge();
                worksheet.Range("L" + i.ToString() + ":M" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("L" + i.ToString() + ":M" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // 休息期間 takes one row over N:P. Below it, 原則 (N) and 分割 (O:P) split the columns,
                // and their own sub-headings go further down.
                worksheet.Cell("N" + i.ToString()).Value = "休息期間";
                worksheet.Cell("N" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("N" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("N" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("N" + i.ToString() + ":P" + i.ToString()).Merge();
                worksheet.Range("N" + i.ToString() + ":P" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("N" + i.ToString() + ":P" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The smaller font lets フェリー fit in two narrow columns. Q and R each get a tall
                // sub-heading starting on row 12.
                worksheet.Cell("Q" + i.ToString()).Value = "フェリー";
                worksheet.Cell("Q" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(9);
                worksheet.Cell("Q" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("Q" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("Q" + i.ToString() + ":R" + i.ToString()).Merge();
                worksheet.Range("Q" + i.ToString() + ":R" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("Q" + i.ToString() + ":R" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // j is 17, so S11:S17 leaves S18 free for the intUn4 count in the violation-count
                // row.
                j = i + 6;

                worksheet.Cell("S" + i.ToString()).Value = "連続運転時間４H超";
                worksheet.Cell("S" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(8);
                worksheet.Cell("S" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("S" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("S" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("S" + i.ToString() + ":S" + j.ToString()).Merge();
                worksheet.Range("S" + i.ToString() + ":S" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("S" + i.ToString() + ":S" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // j is 18, so T11:V18 runs through the violation-count row. Row 18 holds counts
                // only in L through S, and every header block from T to AW reaches down to row 18.
                j = i + 7;

                worksheet.Cell("T" + i.ToString()).Value = "運転時間合計";
                worksheet.Cell("T" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("T" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("T" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("T" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("T" + i.ToString() + ":V" + j.ToString()).Merge();
                worksheet.Range("T" + i.ToString() + ":V" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("T" + i.ToString() + ":V" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The W:AB 拘束時間 heading spans one row, above the Ｗカウントなし (W:Y) and Ｗカウントあり (Z:AB)
                // sub-headings.
                worksheet.Cell("W" + i.ToString()).Value = "拘束時間";
                worksheet.Cell("W" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("W" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("W" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("W" + i.ToString() + ":AB" + i.ToString()).Merge();
                worksheet.Range("W" + i.ToString() + ":AB" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("W" + i.ToString() + ":AB" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // AC:AK heads the three rest-period sub-columns: the total (AC:AE), within the
                // shift (AF:AH) and right after the shift (AI:AK).
                worksheet.Cell("AC" + i.ToString()).Value = "休息期間";
                worksheet.Cell("AC" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("AC" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("AC" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("AC" + i.ToString() + ":AK" + i.ToString()).Merge();
                worksheet.Range("AC" + i.ToString() + ":AK" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("AC" + i.ToString() + ":AK" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // AL:AN, AO:AQ, AR:AT, AU, AV and AW all get j at 18, so these headers cover rows
                // 11 to 18. They line up with the last daily-row columns, which hold break, ferry,
                // nap, exception and reason values.
                j = i + 7;

                worksheet.Cell("AL" + i.ToString()).Value = "休憩時間合計";
                worksheet.Cell("AL" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("AL" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("AL" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("AL" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("AL" + i.ToString() + ":AN" + j.ToString()).Merge();
                worksheet.Range("AL" + i.ToString() + ":AN" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("AL" + i.ToString() + ":AN" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                j = i + 7;

                worksheet.Cell("AO" + i.ToString()).Value = "フェリー乗船時間";
                worksheet.Cell("AO" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(10);
                worksheet.Cell("AO" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("AO" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("AO" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("AO" + i.ToString() + ":AQ" + j.ToString()).Merge();
                worksheet.Range("AO" + i.ToString() + ":AQ" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("AO" + i.ToString() + ":AQ" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                j = i + 7;

                worksheet.Cell("AR" + i.ToString()).Value = "仮眠時間";
                worksheet.Cell("AR" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("AR" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("AR" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("AR" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("AR" + i.ToString() + ":AT" + j.ToString()).Merge();
                worksheet.Range("AR" + i.ToString() + ":AT" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("AR" + i.ToString() + ":AT" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                j = i + 7;

                // The font sizes of these tall labels differ (8 to 12) only to fit each text into
                // its column width.
                worksheet.Cell("AU" + i.ToString()).Value = "連続運転例外適用";
                worksheet.Cell("AU" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(11);
                worksheet.Cell("AU" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("AU" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("AU" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("AU" + i.ToString() + ":AU" + j.ToString()).Merge();
                worksheet.Range("AU" + i.ToString() + ":AU" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("AU" + i.ToString() + ":AU" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                j = i + 7;

                worksheet.Cell("AV" + i.ToString()).Value = "予期し得ない事象摘要";
                worksheet.Cell("AV" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(8);
                worksheet.Cell("AV" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("AV" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("AV" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("AV" + i.ToString() + ":AV" + j.ToString()).Merge();
                worksheet.Range("AV" + i.ToString() + ":AV" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("AV" + i.ToString() + ":AV" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                j = i + 7;

                // 理由 sits over the one wide column, where each day's reason text is later
                // left-aligned.
                worksheet.Cell("AW" + i.ToString()).Value = "理由";
                worksheet.Cell("AW" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("AW" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("AW" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("AW" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("AW" + i.ToString() + ":AW" + j.ToString()).Merge();
                worksheet.Range("AW" + i.ToString() + ":AW" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("AW" + i.ToString() + ":AW" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // Row 12 holds the second header level.
                i++;

                // With i at 12, j is 13, so 原則 covers N12:N13 and its ９H値未満 sub-heading starts on
                // row 14.
                j = i + 1;

                worksheet.Cell("N" + i.ToString()).Value = "原則";
                worksheet.Cell("N" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("N" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("N" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("N" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("N" + i.ToString() + ":N" + j.ToString()).Merge();
                worksheet.Range("N" + i.ToString() + ":N" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("N" + i.ToString() + ":N" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("O" + i.ToString()).Value = "分割";
                worksheet.Cell("O" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("O" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("O" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("O" + i.ToString() + ":P" + i.ToString()).Merge();
                worksheet.Range("O" + i.ToString() + ":P" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("O" + i.ToString() + ":P" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // This heading over AF:AK sits above 勤務の途中 (AF:AH) and 勤務の直後 (AI:AK), which start
                // on row 13.
                worksheet.Cell("AF" + i.ToString()).Value = "分割休息24H以内";
                worksheet.Cell("AF" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("AF" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("AF" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("AF" + i.ToString() + ":AK" + i.ToString()).Merge();
                worksheet.Range("AF" + i.ToString() + ":AK" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("AF" + i.ToString() + ":AK" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // j is 17, so the ferry sub-columns Q and R cover rows 12 to 17. Their counts
                // intFeQs and intFeGs land in Q18 and R18.
                j = i + 5;

                worksheet.Cell("Q" + i.ToString()).Value = "減算後の休息期間";
                worksheet.Cell("Q" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(8);
                worksheet.Cell("Q" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("Q" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("Q" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("Q" + i.ToString() + ":Q" + j.ToString()).Merge();
                worksheet.Range("Q" + i.ToString() + ":Q" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("Q" + i.ToString() + ":Q" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                j = i + 5;

                worksheet.Cell("R" + i.ToString()).Value = "下船後の拘束時間";
                worksheet.Cell("R" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(8);
                worksheet.Cell("R" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("R" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("R" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("R" + i.ToString() + ":R" + j.ToString()).Merge();
                worksheet.Range("R" + i.ToString() + ":R" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("R" + i.ToString() + ":R" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // j is 18, so the W, Z and AC sub-headings run down through the violation-count
                // row, like the other headers right of S.
                j = i + 6;

                worksheet.Cell("W" + i.ToString()).Value = "Ｗカウントなし";
                worksheet.Cell("W" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(8);
                worksheet.Cell("W" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("W" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("W" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("W" + i.ToString() + ":Y" + j.ToString()).Merge();
                worksheet.Range("W" + i.ToString() + ":Y" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("W" + i.ToString() + ":Y" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("Z" + i.ToString()).Value = "Ｗカウントあり";
                worksheet.Cell("Z" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(8);
                worksheet.Cell("Z" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("Z" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("Z" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("Z" + i.ToString() + ":AB" + j.ToString()).Merge();
                worksheet.Range("Z" + i.ToString() + ":AB" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("Z" + i.ToString() + ":AB" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("AC" + i.ToString()).Value = "休息期間合計";
                worksheet.Cell("AC" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(8);
                worksheet.Cell("AC" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("AC" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("AC" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("AC" + i.ToString() + ":AE" + j.ToString()).Merge();
                worksheet.Range("AC" + i.ToString() + ":AE" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("AC" + i.ToString() + ":AE" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("AF" + i.ToString()).Value = "分割休息24H以内";
                worksheet.Cell("AF" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("AF" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("AF" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("AF" + i.ToString() + ":AK" + i.ToString()).Merge();
                worksheet.Range("AF" + i.ToString() + ":AK" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("AF" + i.ToString() + ":AK" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // Row 13 holds the third header level.
                i++;

                // j is 17, so L, M, O and P each cover rows 13 to 17. Row 18 below them receives
                // intKs15, intKsW, intBkNaka and intBkGo respectively.
                j = i + 4;

                worksheet.Cell("L" + i.ToString()).Value = "1５H超過";
                worksheet.Cell("L" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(8);
                worksheet.Cell("L" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("L" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("L" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("L" + i.ToString() + ":L" + j.ToString()).Merge();
                worksheet.Range("L" + i.ToString() + ":L" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("L" + i.ToString() + ":L" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("M" + i.ToString()).Value = "Ｗカウント";
                worksheet.Cell("M" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(8);
                worksheet.Cell("M" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("M" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("M" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("M" + i.ToString() + ":M" + j.ToString()).Merge();
                worksheet.Range("M" + i.ToString() + ":M" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("M" + i.ToString() + ":M" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("O" + i.ToString()).Value = "規定時間不足";
                worksheet.Cell("O" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(8);
                worksheet.Cell("O" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("O" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("O" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("O" + i.ToString() + ":O" + j.ToString()).Merge();
                worksheet.Range("O" + i.ToString() + ":O" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("O" + i.ToString() + ":O" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("P" + i.ToString()).Value = "勤務直後不足";
                worksheet.Cell("P" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(8);
                worksheet.Cell("P" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("P" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("P" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("P" + i.ToString() + ":P" + j.ToString()).Merge();
                worksheet.Range("P" + i.ToString() + ":P" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("P" + i.ToString() + ":P" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // j is 18, so 勤務の途中 and 勤務の直後 run to row 18, like the other headers right of S.
                j = i + 5;

                worksheet.Cell("AF" + i.ToString()).Value = "勤務の途中";
                worksheet.Cell("AF" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(8);
                worksheet.Cell("AF" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("AF" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("AF" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("AF" + i.ToString() + ":AH" + j.ToString()).Merge();
                worksheet.Range("AF" + i.ToString() + ":AH" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("AF" + i.ToString() + ":AH" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("AI" + i.ToString()).Value = "勤務の直後";
                worksheet.Cell("AI" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(8);
                worksheet.Cell("AI" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("AI" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("AI" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("AI" + i.ToString() + ":AK" + j.ToString()).Merge();
                worksheet.Range("AI" + i.ToString() + ":AK" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("AI" + i.ToString() + ":AK" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // Row 14 starts the ９H値未満 sub-heading under 原則.
                i++;

                // j is 17, so N14:N17 leaves N18 for intQs9.
                j = i + 3;

                worksheet.Cell("N" + i.ToString()).Value = "９H値未満";
                worksheet.Cell("N" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(8);
                worksheet.Cell("N" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("N" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Cell("N" + i.ToString()).Style.Alignment.TopToBottom = true;
                worksheet.Range("N" + i.ToString() + ":N" + j.ToString()).Merge();
                worksheet.Range("N" + i.ToString() + ":N" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("N" + i.ToString() + ":N" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // Two increments move to row 16 for the start/finish sub-headings.
                i++;
                i++;

                // j is 17, so 始業時刻 (E16:G17) and 終業時刻 (H16:K17) fill the two rows left under
                // 始業・終業. These column spans match each daily row's start and finish cells.
                j = i + 1;

                worksheet.Cell("E" + i.ToString()).Value = "始業時刻";
                worksheet.Cell("E" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("E" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("E" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("E" + i.ToString() + ":G" + j.ToString()).Merge();
                worksheet.Range("E" + i.ToString() + ":G" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("E" + i.ToString() + ":G" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("H" + i.ToString()).Value = "終業時刻";
                worksheet.Cell("H" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("H" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("H" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("H" + i.ToString() + ":K" + j.ToString()).Merge();
                worksheet.Range("H" + i.ToString() + ":K" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet.Range("H" + i.ToString() + ":K" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // Two increments move to row 18, the violation-count row, which is the last header
                // row.
                i++;
                i++;
                // The Lavender fill sets this label apart from the AliceBlue headers around it.
                // A18:K18 sits under the 日, 曜日, 乗務形態 and 始業・終業 columns.
                worksheet.Cell("A" + i.ToString()).Value = "違反件数";
                worksheet.Cell("A" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("A" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("A" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("A" + i.ToString() + ":K" + i.ToString()).Merge();
                worksheet.Range("A" + i.ToString() + ":K" + i.ToString()).Style.Fill.BackgroundColor = XLColor.Lavender;
                worksheet.Range("A" + i.ToString() + ":K" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Row 18 carries one count under each violation column: intKs15 under L, intKsW
                // under M, intQs9 under N, intBkNaka under O, intBkGo under P, intFeQs under Q,
                // intFeGs under R and intUn4 under S.
                worksheet.Cell("L" + i.ToString()).Value = intKs15.ToString();
                worksheet.Cell("L" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("L" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("L" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("L" + i.ToString() + ":L" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("M" + i.ToString()).Value = intKsW.ToString();
                worksheet.Cell("M" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("M" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("M" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("M" + i.ToString() + ":M" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("N" + i.ToString()).Value = intQs9.ToString();
                worksheet.Cell("N" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("N" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("N" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("N" + i.ToString() + ":N" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("O" + i.ToString()).Value = intBkNaka.ToString();
                worksheet.Cell("O" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("O" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("O" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("O" + i.ToString() + ":O" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("P" + i.ToString()).Value = intBkGo.ToString();
                worksheet.Cell("P" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("P" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("P" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("P" + i.ToString() + ":P" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("Q" + i.ToString()).Value = intFeQs.ToString();
                worksheet.Cell("Q" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("Q" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("Q" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("Q" + i.ToString() + ":Q" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("R" + i.ToString()).Value = intFeGs.ToString();
                worksheet.Cell("R" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("R" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("R" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("R" + i.ToString() + ":R" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet.Cell("S" + i.ToString()).Value = intUn4.ToString();
                worksheet.Cell("S" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("S" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("S" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("S" + i.ToString() + ":S" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // The thick outline is applied after the thin per-cell borders. The outer edge of
                // the eight count cells L18:S18 becomes thick, while the lines between them stay
                // thin.
                worksheet.Range("L" + i.ToString() + ":S" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                // The initial value is replaced at the start of every loop pass. It is only kept
                // when dthantei has no rows, and then it is never written.
                DateTime working = DateTime.Now;

                // Select with an empty filter returns every row, sorted by 日付, and the first daily
                // row is 19. Unlike the later build of the date-to-column table, this loop writes
                // every row whatever its 運行 value, and an empty dthantei leaves the sheet ending
                // at row 18.
                foreach (System.Data.DataRow dr1 in dthantei.Select("", "日付"))
                {
                    // The first column is parsed as a date. Text that cannot be parsed throws
                    // here, and the catch block's message box is shown instead of a saved file.
                    working = DateTime.Parse(dr1[0].ToString());
                    i++;

                    // "dd" gives the two-digit day and "ddd" on the next cell gives the
                    // abbreviated day name of the current culture.
                    worksheet.Cell("A" + i.ToString()).Value = working.ToString("dd");
                    worksheet.Cell("A" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("A" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("A" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("A" + i.ToString() + ":A" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet.Cell("B" + i.ToString()).Value = working.ToString("ddd");
                    worksheet.Cell("B" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("B" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("B" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("B" + i.ToString() + ":B" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // Columns are read by position: 2 goes to 乗務形態 (C:D), 4 to the start time
                    // (E:G), 5 to the finish time (H:K). Changing dthantei's column order moves
                    // values under the wrong headings.
                    worksheet.Cell("C" + i.ToString()).Value = dr1[2].ToString();
                    worksheet.Cell("C" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("C" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("C" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("C" + i.ToString() + ":D" + i.ToString()).Merge();
                    worksheet.Range("C" + i.ToString() + ":D" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet.Cell("E" + i.ToString()).Value = dr1[4].ToString();
                    worksheet.Cell("E" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("E" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("E" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("E" + i.ToString() + ":G" + i.ToString()).Merge();
                    worksheet.Range("E" + i.ToString() + ":G" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet.Cell("H" + i.ToString()).Value = dr1[5].ToString();
                    worksheet.Cell("H" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("H" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("H" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("H" + i.ToString() + ":K" + i.ToString()).Merge();
                    worksheet.Range("H" + i.ToString() + ":K" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // Positions 18 to 22 fill the single columns L to P under 1５H超過, Ｗカウント, ９H値未満,
                    // 規定時間不足 and 勤務直後不足, in that order.
                    worksheet.Cell("L" + i.ToString()).Value = dr1[18].ToString();
                    worksheet.Cell("L" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("L" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("L" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("L" + i.ToString() + ":L" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet.Cell("M" + i.ToString()).Value = dr1[19].ToString();
                    worksheet.Cell("M" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("M" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("M" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("M" + i.ToString() + ":M" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet.Cell("N" + i.ToString()).Value = dr1[20].ToString();
                    worksheet.Cell("N" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("N" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("N" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("N" + i.ToString() + ":N" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet.Cell("O" + i.ToString()).Value = dr1[21].ToString();
                    worksheet.Cell("O" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("O" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("O" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("O" + i.ToString() + ":O" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet.Cell("P" + i.ToString()).Value = dr1[22].ToString();
                    worksheet.Cell("P" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("P" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("P" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("P" + i.ToString() + ":P" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // The two ferry values are read by column name, so they follow the column
                    // regardless of order. The positional reads around them do not.
                    worksheet.Cell("Q" + i.ToString()).Value = dr1["フェリー減算休息"].ToString();
                    worksheet.Cell("Q" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("Q" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("Q" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("Q" + i.ToString() + ":Q" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet.Cell("R" + i.ToString()).Value = dr1["フェリー下船拘束"].ToString();
                    worksheet.Cell("R" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("R" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("R" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("R" + i.ToString() + ":R" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // Position 25 goes under 連続運転時間４H超 in S, position 6 to 運転時間合計 (T:V), 8 to
                    // Ｗカウントなし (W:Y) and 9 to Ｗカウントあり (Z:AB).
                    worksheet.Cell("S" + i.ToString()).Value = dr1[25].ToString();
                    worksheet.Cell("S" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("S" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("S" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("S" + i.ToString() + ":S" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet.Cell("T" + i.ToString()).Value = dr1[6].ToString();
                    worksheet.Cell("T" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("T" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("T" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("T" + i.ToString() + ":V" + i.ToString()).Merge();
                    worksheet.Range("T" + i.ToString() + ":V" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet.Cell("W" + i.ToString()).Value = dr1[8].ToString();
                    worksheet.Cell("W" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("W" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("W" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("W" + i.ToString() + ":Y" + i.ToString()).Merge();
                    worksheet.Range("W" + i.ToString() + ":Y" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet.Cell("Z" + i.ToString()).Value = dr1[9].ToString();
                    worksheet.Cell("Z" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("Z" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("Z" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("Z" + i.ToString() + ":AB" + i.ToString()).Merge();
                    worksheet.Range("Z" + i.ToString() + ":AB" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // The three rest-period values are read by name into AC:AE, AF:AH and AI:AK,
                    // matching the sub-headings of the 休息期間 block.
                    worksheet.Cell("AC" + i.ToString()).Value = dr1["休息期間合計ALL"].ToString();
                    worksheet.Cell("AC" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("AC" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("AC" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("AC" + i.ToString() + ":AE" + i.ToString()).Merge();
                    worksheet.Range("AC" + i.ToString() + ":AE" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet.Cell("AF" + i.ToString()).Value = dr1["休息期間勤務中"].ToString();
                    worksheet.Cell("AF" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("AF" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("AF" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("AF" + i.ToString() + ":AH" + i.ToString()).Merge();
                    worksheet.Range("AF" + i.ToString() + ":AH" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet.Cell("AI" + i.ToString()).Value = dr1["休息勤務後24"].ToString();
                    worksheet.Cell("AI" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("AI" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("AI" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("AI" + i.ToString() + ":AK" + i.ToString()).Merge();
                    worksheet.Range("AI" + i.ToString() + ":AK" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // Positions 13, 14 and 15 fill the break total (AL:AN), ferry time (AO:AQ) and
                    // nap time (AR:AT).
                    worksheet.Cell("AL" + i.ToString()).Value = dr1[13].ToString();
                    worksheet.Cell("AL" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("AL" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("AL" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("AL" + i.ToString() + ":AN" + i.ToString()).Merge();
                    worksheet.Range("AL" + i.ToString() + ":AN" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet.Cell("AO" + i.ToString()).Value = dr1[14].ToString();
                    worksheet.Cell("AO" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("AO" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("AO" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("AO" + i.ToString() + ":AQ" + i.ToString()).Merge();
                    worksheet.Range("AO" + i.ToString() + ":AQ" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet.Cell("AR" + i.ToString()).Value = dr1[15].ToString();
                    worksheet.Cell("AR" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("AR" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("AR" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("AR" + i.ToString() + ":AT" + i.ToString()).Merge();
                    worksheet.Range("AR" + i.ToString() + ":AT" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // The exception flag, the unexpected-event note and the reason are read by
                    // name into AU, AV and AW. Only the reason in AW is left-aligned, since it is
                    // free text.
                    worksheet.Cell("AU" + i.ToString()).Value = dr1["連運外"].ToString();
                    worksheet.Cell("AU" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("AU" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("AU" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("AU" + i.ToString() + ":AU" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet.Cell("AV" + i.ToString()).Value = dr1["予期ない"].ToString();
                    worksheet.Cell("AV" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("AV" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("AV" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("AV" + i.ToString() + ":AV" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet.Cell("AW" + i.ToString()).Value = dr1["理由"].ToString();
                    worksheet.Cell("AW" + i.ToString()).Style.Font.SetFontSize(12);
                    worksheet.Cell("AW" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                    worksheet.Cell("AW" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("AW" + i.ToString() + ":AW" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                }
                //２日平均運転時間

                var worksheet1 = workbook.Worksheets.Add("２日平均運転時間");

                // The second sheet restarts both counters, so its rows are numbered from 1
                // regardless of how long the first sheet grew.
                i = 0;
                j = 0;

                // As on the first sheet, row 1 gets only page settings and stays blank.
                i++;
                worksheet1.PageSetup.PaperSize = XLPaperSize.A4Paper;
                worksheet1.PageSetup.PageOrientation = XLPageOrientation.Landscape;
                worksheet1.PageSetup.Margins.Left = 0.5;
                worksheet1.PageSetup.Margins.Right = 0.5;
                worksheet1.PageSetup.Header.Center.AddText("xxxx", XLHFOccurrence.AllPages);
                worksheet1.PageSetup.Header.Left.AddText("&P/&N");
                worksheet1.PageSetup.Header.Right.AddText("&D &T");
                worksheet1.Style.Font.FontName = "Meiryo UI";
                worksheet1.ShowGridLines = false;
                // A and B are widened for the company and driver names. From C onward every column
                // is 5 wide: C and AF are single-column cells, and each day between them uses a
                // pair of columns.
                worksheet1.Column("A").Width = 10;
                worksheet1.Column("B").Width = 15;
                worksheet1.Column("C").Width = 5;
                worksheet1.Column("D").Width = 5;
                worksheet1.Column("E").Width = 5;
                worksheet1.Column("F").Width = 5;
                worksheet1.Column("G").Width = 5;
                worksheet1.Column("H").Width = 5;
                worksheet1.Column("I").Width = 5;
                worksheet1.Column("J").Width = 5;
                worksheet1.Column("K").Width = 5;
                worksheet1.Column("L").Width = 5;
                worksheet1.Column("M").Width = 5;
                worksheet1.Column("N").Width = 5;
                worksheet1.Column("O").Width = 5;
                worksheet1.Column("P").Width = 5;
                worksheet1.Column("Q").Width = 5;
                worksheet1.Column("R").Width = 5;
                worksheet1.Column("S").Width = 5;
                worksheet1.Column("T").Width = 5;
                worksheet1.Column("U").Width = 5;
                worksheet1.Column("V").Width = 5;
                worksheet1.Column("W").Width = 5;
                worksheet1.Column("X").Width = 5;
                worksheet1.Column("Y").Width = 5;
                worksheet1.Column("Z").Width = 5;
                worksheet1.Column("AA").Width = 5;
                worksheet1.Column("AB").Width = 5;
                worksheet1.Column("AC").Width = 5;
                worksheet1.Column("AD").Width = 5;
                worksheet1.Column("AE").Width = 5;
                worksheet1.Column("AF").Width = 5;
                worksheet1.Column("AG").Width = 5;

                // Row 2 holds the title, the start date and a note.
                i++;
                worksheet1.Cell("A" + i.ToString()).Value = "２日平均運転時間";
                worksheet1.Cell("A" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(16);

                // DateTime.Now is only a fallback. DPstart.Text was already checked at the start,
                // so the parse below always runs, and unparseable text throws into the catch.
                DateTime dtDay = DateTime.Now;
                if (DPstart.Text != "")
                {
                    dtDay = DateTime.Parse(DPstart.Text);
                }

                // In this custom format only yyyy, MM and dd are replaced. The Japanese characters
                // and the trailing phrase contain no format letters and pass through as literal
                // text.
                worksheet1.Cell("D" + i.ToString()).Value = dtDay.ToString("yyyy年MM月dd から2週間");
                worksheet1.Cell("D" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(16);

                // This format string contains no DateTime format letters, so ToString returns the
                // note text unchanged.
                worksheet1.Cell("K" + i.ToString()).Value = dtDay.ToString("※　各日付の運転時間は、前日の始業時刻から48時間となっています。");
                worksheet1.Cell("K" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);

                // Two increments leave row 3 blank; the column header occupies rows 4 and 5.
                i++;
                i++;

                // With i at 4, j is 5, so every header cell here covers two rows.
                j = i + 1;

                // Company, driver and 前日 are single columns merged over rows 4 and 5.
                worksheet1.Cell("A" + i.ToString()).Value = "会社名";
                worksheet1.Cell("A" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("A" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("A" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("A" + i.ToString() + ":A" + j.ToString()).Merge();
                worksheet1.Range("A" + i.ToString() + ":A" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet1.Range("A" + i.ToString() + ":A" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet1.Cell("B" + i.ToString()).Value = "運転者名";
                worksheet1.Cell("B" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("B" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("B" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("B" + i.ToString() + ":B" + j.ToString()).Merge();
                worksheet1.Range("B" + i.ToString() + ":B" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet1.Range("B" + i.ToString() + ":B" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet1.Cell("C" + i.ToString()).Value = "前日";
                worksheet1.Cell("C" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("C" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("C" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("C" + i.ToString() + ":C" + j.ToString()).Merge();
                worksheet1.Range("C" + i.ToString() + ":C" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet1.Range("C" + i.ToString() + ":C" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Each day uses a 2×2 block: the day number is merged across two columns on row 4,
                // and the day name on row 5. The same block repeats fourteen times from D:E to
                // AD:AE, with dtDay moving forward by one day between blocks.
                worksheet1.Cell("D" + i.ToString()).Value = dtDay.Day;
                worksheet1.Cell("D" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("D" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("D" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("D" + i.ToString() + ":E" + i.ToString()).Merge();
                worksheet1.Range("D" + i.ToString() + ":E" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                // The borders cover rows i to j even though the merge above covers only row i. The
                // whole 2×2 block gets a thin outline, and the dotted inside line separates the
                // day-number row from the day-name row.
                worksheet1.Range("D" + i.ToString() + ":E" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet1.Range("D" + i.ToString() + ":E" + j.ToString()).Style.Border.InsideBorder = XLBorderStyleValues.Dotted;

                // Row j holds the abbreviated day name in the current culture, merged across the
                // same two columns.
                worksheet1.Cell("D" + j.ToString()).Value = dtDay.ToString("ddd");
                worksheet1.Cell("D" + j.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("D" + j.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("D" + j.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("D" + j.ToString() + ":E" + j.ToString()).Merge();
                worksheet1.Range("D" + j.ToString() + ":E" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;

                // After each block the date moves forward one day. Only .Day is shown, so a month
                // change resets the number: day 30 of a 30-day month is followed by 1 in the next
                // block.
                dtDay = dtDay.AddDays(1);

                worksheet1.Cell("F" + i.ToString()).Value = dtDay.Day;
                worksheet1.Cell("F" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("F" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("F" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("F" + i.ToString() + ":G" + i.ToString()).Merge();
                worksheet1.Range("F" + i.ToString() + ":G" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet1.Range("F" + i.ToString() + ":G" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet1.Range("F" + i.ToString() + ":G" + j.ToString()).Style.Border.InsideBorder = XLBorderStyleValues.Dotted;

                worksheet1.Cell("F" + j.ToString()).Value = dtDay.ToString("ddd");
                worksheet1.Cell("F" + j.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("F" + j.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("F" + j.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("F" + j.ToString() + ":G" + j.ToString()).Merge();
                worksheet1.Range("F" + j.ToString() + ":G" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;

                dtDay = dtDay.AddDays(1);

                worksheet1.Cell("H" + i.ToString()).Value = dtDay.Day;
                worksheet1.Cell("H" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("H" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("H" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("H" + i.ToString() + ":I" + i.ToString()).Merge();
                worksheet1.Range("H" + i.ToString() + ":I" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet1.Range("H" + i.ToString() + ":I" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet1.Range("H" + i.ToString() + ":I" + j.ToString()).Style.Border.InsideBorder = XLBorderStyleValues.Dotted;

                worksheet1.Cell("H" + j.ToString()).Value = dtDay.ToString("ddd");
                worksheet1.Cell("H" + j.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("H" + j.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("H" + j.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("H" + j.ToString() + ":I" + j.ToString()).Merge();
                worksheet1.Range("H" + j.ToString() + ":I" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;

                dtDay = dtDay.AddDays(1);

                worksheet1.Cell("J" + i.ToString()).Value = dtDay.Day;
                worksheet1.Cell("J" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("J" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("J" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("J" + i.ToString() + ":K" + i.ToString()).Merge();
                worksheet1.Range("J" + i.ToString() + ":K" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet1.Range("J" + i.ToString() + ":K" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet1.Range("J" + i.ToString() + ":K" + j.ToString()).Style.Border.InsideBorder = XLBorderStyleValues.Dotted;

                worksheet1.Cell("J" + j.ToString()).Value = dtDay.ToString("ddd");
                worksheet1.Cell("J" + j.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("J" + j.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("J" + j.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("J" + j.ToString() + ":K" + j.ToString()).Merge();
                worksheet1.Range("J" + j.ToString() + ":K" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;

                dtDay = dtDay.AddDays(1);

                worksheet1.Cell("L" + i.ToString()).Value = dtDay.Day;
                worksheet1.Cell("L" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("L" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("L" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("L" + i.ToString() + ":M" + i.ToString()).Merge();
                worksheet1.Range("L" + i.ToString() + ":M" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet1.Range("L" + i.ToString() + ":M" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet1.Range("L" + i.ToString() + ":M" + j.ToString()).Style.Border.InsideBorder = XLBorderStyleValues.Dotted;

                worksheet1.Cell("L" + j.ToString()).Value = dtDay.ToString("ddd");
                worksheet1.Cell("L" + j.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("L" + j.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("L" + j.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("L" + j.ToString() + ":M" + j.ToString()).Merge();
                worksheet1.Range("L" + j.ToString() + ":M" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;

                dtDay = dtDay.AddDays(1);

                worksheet1.Cell("N" + i.ToString()).Value = dtDay.Day;
                worksheet1.Cell("N" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("N" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("N" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("N" + i.ToString() + ":O" + i.ToString()).Merge();
                worksheet1.Range("N" + i.ToString() + ":O" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet1.Range("N" + i.ToString() + ":O" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet1.Range("N" + i.ToString() + ":O" + j.ToString()).Style.Border.InsideBorder = XLBorderStyleValues.Dotted;

                worksheet1.Cell("N" + j.ToString()).Value = dtDay.ToString("ddd");
                worksheet1.Cell("N" + j.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("N" + j.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("N" + j.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("N" + j.ToString() + ":O" + j.ToString()).Merge();
                worksheet1.Range("N" + j.ToString() + ":O" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;

                dtDay = dtDay.AddDays(1);

                worksheet1.Cell("P" + i.ToString()).Value = dtDay.Day;
                worksheet1.Cell("P" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("P" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("P" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("P" + i.ToString() + ":Q" + i.ToString()).Merge();
                worksheet1.Range("P" + i.ToString() + ":Q" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet1.Range("P" + i.ToString() + ":Q" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet1.Range("P" + i.ToString() + ":Q" + j.ToString()).Style.Border.InsideBorder = XLBorderStyleValues.Dotted;

                worksheet1.Cell("P" + j.ToString()).Value = dtDay.ToString("ddd");
                worksheet1.Cell("P" + j.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("P" + j.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("P" + j.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("P" + j.ToString() + ":Q" + j.ToString()).Merge();
                worksheet1.Range("P" + j.ToString() + ":Q" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;

                dtDay = dtDay.AddDays(1);

                worksheet1.Cell("R" + i.ToString()).Value = dtDay.Day;
                worksheet1.Cell("R" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("R" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("R" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("R" + i.ToString() + ":S" + i.ToString()).Merge();
                worksheet1.Range("R" + i.ToString() + ":S" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet1.Range("R" + i.ToString() + ":S" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet1.Range("R" + i.ToString() + ":S" + j.ToString()).Style.Border.InsideBorder = XLBorderStyleValues.Dotted;

                worksheet1.Cell("R" + j.ToString()).Value = dtDay.ToString("ddd");
                worksheet1.Cell("R" + j.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("R" + j.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("R" + j.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("R" + j.ToString() + ":S" + j.ToString()).Merge();
                worksheet1.Range("R" + j.ToString() + ":S" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;

                dtDay = dtDay.AddDays(1);

                worksheet1.Cell("T" + i.ToString()).Value = dtDay.Day;
                worksheet1.Cell("T" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("T" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("T" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("T" + i.ToString() + ":U" + i.ToString()).Merge();
                worksheet1.Range("T" + i.ToString() + ":U" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet1.Range("T" + i.ToString() + ":U" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet1.Range("T" + i.ToString() + ":U" + j.ToString()).Style.Border.InsideBorder = XLBorderStyleValues.Dotted;

                worksheet1.Cell("T" + j.ToString()).Value = dtDay.ToString("ddd");
                worksheet1.Cell("T" + j.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("T" + j.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("T" + j.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("T" + j.ToString() + ":U" + j.ToString()).Merge();
                worksheet1.Range("T" + j.ToString() + ":U" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;

                dtDay = dtDay.AddDays(1);

                worksheet1.Cell("V" + i.ToString()).Value = dtDay.Day;
                worksheet1.Cell("V" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("V" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("V" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("V" + i.ToString() + ":W" + i.ToString()).Merge();
                worksheet1.Range("V" + i.ToString() + ":W" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet1.Range("V" + i.ToString() + ":W" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet1.Range("V" + i.ToString() + ":W" + j.ToString()).Style.Border.InsideBorder = XLBorderStyleValues.Dotted;

                worksheet1.Cell("V" + j.ToString()).Value = dtDay.ToString("ddd");
                worksheet1.Cell("V" + j.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("V" + j.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("V" + j.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("V" + j.ToString() + ":W" + j.ToString()).Merge();
                worksheet1.Range("V" + j.ToString() + ":W" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;

                dtDay = dtDay.AddDays(1);

                worksheet1.Cell("X" + i.ToString()).Value = dtDay.Day;
                worksheet1.Cell("X" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("X" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("X" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("X" + i.ToString() + ":Y" + i.ToString()).Merge();
                worksheet1.Range("X" + i.ToString() + ":Y" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet1.Range("X" + i.ToString() + ":Y" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet1.Range("X" + i.ToString() + ":Y" + j.ToString()).Style.Border.InsideBorder = XLBorderStyleValues.Dotted;

                worksheet1.Cell("X" + j.ToString()).Value = dtDay.ToString("ddd");
                worksheet1.Cell("X" + j.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("X" + j.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("X" + j.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("X" + j.ToString() + ":Y" + j.ToString()).Merge();
                worksheet1.Range("X" + j.ToString() + ":Y" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;

                dtDay = dtDay.AddDays(1);

                worksheet1.Cell("Z" + i.ToString()).Value = dtDay.Day;
                worksheet1.Cell("Z" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("Z" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("Z" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("Z" + i.ToString() + ":AA" + i.ToString()).Merge();
                worksheet1.Range("Z" + i.ToString() + ":AA" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet1.Range("Z" + i.ToString() + ":AA" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet1.Range("Z" + i.ToString() + ":AA" + j.ToString()).Style.Border.InsideBorder = XLBorderStyleValues.Dotted;

                worksheet1.Cell("Z" + j.ToString()).Value = dtDay.ToString("ddd");
                worksheet1.Cell("Z" + j.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("Z" + j.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("Z" + j.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("Z" + j.ToString() + ":AA" + j.ToString()).Merge();
                worksheet1.Range("Z" + j.ToString() + ":AA" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;

                dtDay = dtDay.AddDays(1);

                worksheet1.Cell("AB" + i.ToString()).Value = dtDay.Day;
                worksheet1.Cell("AB" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("AB" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("AB" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("AB" + i.ToString() + ":AC" + i.ToString()).Merge();
                worksheet1.Range("AB" + i.ToString() + ":AC" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet1.Range("AB" + i.ToString() + ":AC" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet1.Range("AB" + i.ToString() + ":AC" + j.ToString()).Style.Border.InsideBorder = XLBorderStyleValues.Dotted;

                worksheet1.Cell("AB" + j.ToString()).Value = dtDay.ToString("ddd");
                worksheet1.Cell("AB" + j.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("AB" + j.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("AB" + j.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("AB" + j.ToString() + ":AC" + j.ToString()).Merge();
                worksheet1.Range("AB" + j.ToString() + ":AC" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;

                dtDay = dtDay.AddDays(1);

                // This is the fourteenth block: dtDay here is the start date plus thirteen days.
                worksheet1.Cell("AD" + i.ToString()).Value = dtDay.Day;
                worksheet1.Cell("AD" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("AD" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("AD" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("AD" + i.ToString() + ":AE" + i.ToString()).Merge();
                worksheet1.Range("AD" + i.ToString() + ":AE" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet1.Range("AD" + i.ToString() + ":AE" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet1.Range("AD" + i.ToString() + ":AE" + j.ToString()).Style.Border.InsideBorder = XLBorderStyleValues.Dotted;

                worksheet1.Cell("AD" + j.ToString()).Value = dtDay.ToString("ddd");
                worksheet1.Cell("AD" + j.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("AD" + j.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("AD" + j.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("AD" + j.ToString() + ":AE" + j.ToString()).Merge();
                worksheet1.Range("AD" + j.ToString() + ":AE" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;

                // 後日 is a single column after the fourteen day blocks, merged over both header
                // rows like 前日.
                worksheet1.Cell("AF" + i.ToString()).Value = "後日";
                worksheet1.Cell("AF" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet1.Cell("AF" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet1.Cell("AF" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet1.Range("AF" + i.ToString() + ":AF" + j.ToString()).Merge();
                worksheet1.Range("AF" + i.ToString() + ":AF" + j.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet1.Range("AF" + i.ToString() + ":AF" + j.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                //２日平均運転時間表

                DateTime dtSt = DateTime.Parse(DPstart.ToString());

                // The query window runs from one day before the start date to fifteen days after
                // it, comparing hi inclusively: with the start as day 0, it covers day −1 through
                // day 15, seventeen days in all.
                dtWkStMae = dtSt.AddDays(-1);
                dtWkStAto = dtSt.AddDays(15);

                // The new context is stored in the window's ent field and disposed after the grid
                // is written.
                ent = new Adoms.Context();

                // Records are filtered by the TBsono text and the date window. They are sorted
                // descending by driver name, then date, then hino, so each driver's records come
                // together. ToList runs the query here, so the loop below works on memory and the
                // context can be disposed afterwards.
                Vunkoukeis = ent.Vunkoukei
                    .Where(t => t.sono.Equals(TBsono.Text) && t.hi >= dtWkStMae && t.hi <= dtWkStAto)
                    .OrderByDescending(t => t.vuntensya_unm)
                    .ThenByDescending(t => t.hi)
                    .ThenByDescending(t => t.hino)
                    .ToList();

                // intRow numbers the displayed days, and intCol1 receives the number looked up for
                // each record's date.
                int intRow = 0;
                int intCol1 = 0;

                // dtdate maps each displayed date's text to its 1-based position, which later
                // decides which column pair a record's value goes to.
                DataTable dtdate = new();

                dtdate.Columns.Add("日付", typeof(string));
                dtdate.Columns.Add("列", typeof(int));

                // Rows are taken in 日付 order, so positions increase with the date. A row whose 運行
                // is "2" gets no position, and the next row takes the next number: if the third
                // sorted row is skipped, the fourth gets 列 3.
                foreach (DataRow row in dthantei.Select("", "日付"))
                {
                    if (row["運行"].ToString() == "2")
                    {
                        //非表示は処理しない（1月1日対応）
                    }
                    else
                    {
                        intRow += 1;

                        DataRow dr = dtdate.NewRow();

                        // The value goes into a string column, so the date is stored as text. The
                        // lookup below matches on this exact text.
                        dr[0] = row["日付"];
                        dr[1] = intRow;

                        dtdate.Rows.Add(dr);
                    }
                }

                // row1 holds the driver name of the sheet row currently being filled, and row2 the
                // current record's name. Starting row1 empty makes the first record with a
                // non-empty name open a new row.
                string row1 = "";
                string row2 = "";

                // i moves to row 5 (the day-name header row), so the first driver change below
                // lands on row 6, right under the header.
                i++;

                // Each record writes at most two cells into its driver's row, at columns chosen by
                // its date's position in dtdate.
                foreach (Vunkoukei vkk in Vunkoukeis)
                {
                    if (vkk.vuntensya_unm.ToString() == null)
                    {
                        row2 = "";
                    }
                    else
                    {
                        row2 = vkk.vuntensya_unm.ToString();
                    }

                    // Because the list is sorted by driver name, equal names are contiguous. Each
                    // distinct name therefore opens exactly one sheet row, holding the company
                    // (knm) in A and the driver in B.
                    if (row1 != row2)
                    {
                        i++;

                        worksheet1.Cell("A" + i.ToString()).Value = vkk.knm.ToString();
                        worksheet1.Cell("A" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        worksheet1.Cell("A" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                        worksheet1.Cell("A" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        worksheet1.Range("A" + i.ToString() + ":A" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        worksheet1.Range("A" + i.ToString() + ":A" + i.ToString()).Style.Fill.BackgroundColor = XLColor.White;
                        worksheet1.Cell("B" + i.ToString()).Value = vkk.vuntensya_unm.ToString();
                        worksheet1.Cell("B" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                        worksheet1.Cell("B" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                        worksheet1.Cell("B" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        worksheet1.Range("B" + i.ToString() + ":B" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        worksheet1.Range("B" + i.ToString() + ":B" + i.ToString()).Style.Fill.BackgroundColor = XLColor.White;

                        // Remembering the name keeps later records of the same driver on this row.
                        row1 = vkk.vuntensya_unm.ToString();
                    }

                    // intCol is recomputed for every record from the position found below.
                    int intCol = 0;

                    // Resetting to 0 keeps a record whose date is not in dtdate from reusing the
                    // previous record's position.
                    intCol1 = 0;

                    // The filter uses the first ten characters of hi's current-culture string. A
                    // record only finds its column when dtdate's 日付 text equals exactly those ten
                    // characters, and a date string shorter than ten characters throws.
                    foreach (DataRow dr in dtdate.Select("日付 = '" + vkk.hi.ToString().Substring(0, 10) + "'"))
                    {
                        // With distinct dates at most one row matches. If dtdate held the same
                        // date twice, the last match's position would be kept.
                        intCol1 = int.Parse(dr[1].ToString());

                        // intCol is 2 × position + 1: position 2 gives 5, position 3 gives 7, and
                        // position 15 gives 31. Each later day moves two columns right, matching
                        // the two-column day blocks in the header.
                        intCol = intCol1 + (intCol1 + 1);
                    }

                    // Positions 1 and 16 write nothing. Every other position, including 0 when no
                    // date matched, goes to the default branch.
                    switch (intCol1)
                    {
                        case 1:
                            //非表示
                            break;
                        case 16:
                            //非表示
                            break;
                        default:

                            // Only position 2 also writes untokumaehhmm, into the pair at intCol −
                            // 2 and intCol − 1 (columns 3 and 4 for intCol 5). So the value before
                            // the first written day appears only once per driver row.
                            if (intCol1 == 2)
                            {
                                worksheet1.Cell(lib.SetCell(intCol - 2).ToString() + i.ToString()).Value = vkk.untokumaehhmm.ToString();
                                worksheet1.Cell(lib.SetCell(intCol - 2).ToString() + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                                worksheet1.Cell(lib.SetCell(intCol - 2).ToString() + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                                worksheet1.Cell(lib.SetCell(intCol - 2).ToString() + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                                worksheet1.Range(lib.SetCell(intCol - 2).ToString() + i.ToString() + ":" + lib.SetCell(intCol - 1).ToString() + i.ToString()).Merge();
                                worksheet1.Range(lib.SetCell(intCol - 2).ToString() + i.ToString() + ":" + lib.SetCell(intCol - 1).ToString() + i.ToString()).Style.Fill.BackgroundColor = XLColor.White;
                                worksheet1.Range(lib.SetCell(intCol - 2).ToString() + i.ToString() + ":" + lib.SetCell(intCol - 1).ToString() + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                                worksheet1.Range(lib.SetCell(intCol - 2).ToString() + i.ToString() + ":" + lib.SetCell(intCol - 1).ToString() + i.ToString()).Style.Border.InsideBorder = XLBorderStyleValues.Dotted;
                            }

                            // untokugohhmm fills the pair at intCol and intCol + 1. When one
                            // driver has several records for the same date, the sort by descending
                            // hino makes the smallest hino the last write, and its value is the
                            // one left in the cell.
                            worksheet1.Cell(lib.SetCell(intCol).ToString() + i.ToString()).Value = vkk.untokugohhmm.ToString();
                            worksheet1.Cell(lib.SetCell(intCol).ToString() + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);

                            // A "×" in chkun2heikoe turns the value red; any other value keeps the
                            // default colour.
                            if (vkk.chkun2heikoe == "×")
                            {
                                worksheet1.Cell(lib.SetCell(intCol).ToString() + i.ToString()).Style.Font.SetFontColor(XLColor.Red);
                            }

                            worksheet1.Cell(lib.SetCell(intCol).ToString() + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                            worksheet1.Cell(lib.SetCell(intCol).ToString() + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                            // The value pair is merged and bordered the same way as the header
                            // blocks, dotted inside and thin outside, so the data lines up under
                            // its day.
                            worksheet1.Range(lib.SetCell(intCol).ToString() + i.ToString() + ":" + lib.SetCell(intCol + 1).ToString() + i.ToString()).Merge();
                            worksheet1.Range(lib.SetCell(intCol).ToString() + i.ToString() + ":" + lib.SetCell(intCol + 1).ToString() + i.ToString()).Style.Fill.BackgroundColor = XLColor.White;
                            worksheet1.Range(lib.SetCell(intCol).ToString() + i.ToString() + ":" + lib.SetCell(intCol + 1).ToString() + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                            worksheet1.Range(lib.SetCell(intCol).ToString() + i.ToString() + ":" + lib.SetCell(intCol + 1).ToString() + i.ToString()).Style.Border.InsideBorder = XLBorderStyleValues.Dotted;

                            break;
                    }
                }

                // Vunkoukeis was already read into a list, so it stays usable after the context is
                // disposed.
                ent.Dispose();
                //違反リスト

                var worksheet2 = workbook.Worksheets.Add("違反リスト");

                // The third sheet restarts the row counter; j is not used on this sheet.
                i = 0;

                i++;
                worksheet2.PageSetup.PaperSize = XLPaperSize.A4Paper;
                worksheet2.PageSetup.PageOrientation = XLPageOrientation.Landscape;
                worksheet2.PageSetup.Margins.Left = 0.5;
                worksheet2.PageSetup.Margins.Right = 0.5;
                worksheet2.PageSetup.Header.Center.AddText("xxxx", XLHFOccurrence.AllPages);
                worksheet2.PageSetup.Header.Left.AddText("&P/&N");
                worksheet2.PageSetup.Header.Right.AddText("&D &T");
                worksheet2.Style.Font.FontName = "Meiryo UI";
                worksheet2.ShowGridLines = false;
                // G is widened to 40 for the violation description, the one free-text column on
                // this sheet.
                worksheet2.Column("A").Width = 10;
                worksheet2.Column("B").Width = 20;
                worksheet2.Column("C").Width = 15;
                worksheet2.Column("D").Width = 15;
                worksheet2.Column("E").Width = 10;
                worksheet2.Column("F").Width = 10;
                worksheet2.Column("G").Width = 40;
                worksheet2.Column("H").Width = 10;
                worksheet2.Column("I").Width = 10;
                worksheet2.Column("J").Width = 10;
                worksheet2.Column("K").Width = 10;
                worksheet2.Column("L").Width = 15;

                // Row 2 holds the sheet title.
                i++;
                worksheet2.Cell("A" + i.ToString()).Value = "違反リスト";
                worksheet2.Cell("A" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(16);
                // Two increments leave row 3 blank; the column header is on row 4.
                i++;
                i++;

                worksheet2.Cell("A" + i.ToString()).Value = "違反番号";
                worksheet2.Cell("A" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet2.Cell("A" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet2.Cell("A" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet2.Range("A" + i.ToString() + ":A" + i.ToString()).Merge();
                worksheet2.Range("A" + i.ToString() + ":A" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet2.Range("A" + i.ToString() + ":A" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet2.Cell("B" + i.ToString()).Value = "発生日";
                worksheet2.Cell("B" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet2.Cell("B" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet2.Cell("B" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet2.Range("B" + i.ToString() + ":B" + i.ToString()).Merge();
                worksheet2.Range("B" + i.ToString() + ":B" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet2.Range("B" + i.ToString() + ":B" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The CR/LF puts the part in parentheses on a second line of the header.
                worksheet2.Cell("C" + i.ToString()).Value = "発生時刻" + "\r\n" + "（始業時刻）";
                worksheet2.Cell("C" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet2.Cell("C" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet2.Cell("C" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet2.Range("C" + i.ToString() + ":C" + i.ToString()).Merge();
                worksheet2.Range("C" + i.ToString() + ":C" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet2.Range("C" + i.ToString() + ":C" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet2.Cell("D" + i.ToString()).Value = "違反種別";
                worksheet2.Cell("D" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet2.Cell("D" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet2.Cell("D" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet2.Range("D" + i.ToString() + ":D" + i.ToString()).Merge();
                worksheet2.Range("D" + i.ToString() + ":D" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet2.Range("D" + i.ToString() + ":D" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet2.Cell("E" + i.ToString()).Value = "乗務形態";
                worksheet2.Cell("E" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet2.Cell("E" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet2.Cell("E" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet2.Range("E" + i.ToString() + ":E" + i.ToString()).Merge();
                worksheet2.Range("E" + i.ToString() + ":E" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet2.Range("E" + i.ToString() + ":E" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet2.Cell("F" + i.ToString()).Value = "種別";
                worksheet2.Cell("F" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet2.Cell("F" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet2.Cell("F" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet2.Range("F" + i.ToString() + ":F" + i.ToString()).Merge();
                worksheet2.Range("F" + i.ToString() + ":F" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet2.Range("F" + i.ToString() + ":F" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet2.Cell("G" + i.ToString()).Value = "違反内容";
                worksheet2.Cell("G" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet2.Cell("G" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet2.Cell("G" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet2.Range("G" + i.ToString() + ":G" + i.ToString()).Merge();
                worksheet2.Range("G" + i.ToString() + ":G" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet2.Range("G" + i.ToString() + ":G" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                worksheet2.Cell("H" + i.ToString()).Value = "違反";
                worksheet2.Cell("H" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet2.Cell("H" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet2.Cell("H" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet2.Range("H" + i.ToString() + ":H" + i.ToString()).Merge();
                worksheet2.Range("H" + i.ToString() + ":H" + i.ToString()).Style.Fill.BackgroundColor = XLColor.AliceBlue;
                worksheet2.Range("H" + i.ToString() + ":H" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // All dtberror rows are written sorted by the 発生日 column, one per sheet row from
                // row 5. An empty table leaves only the header.
                foreach (System.Data.DataRow dr1 in dtberror.Select("", "発生日"))
                {
                    // Each error gets its own row directly below the previous one, with no
                    // grouping by driver or date.
                    i++;

                    // Columns 0 to 7 of dtberror are read by position into A to H. Their order
                    // must match the eight headers on row 4.
                    worksheet2.Cell("A" + i.ToString()).Value = dr1[0].ToString();
                    worksheet2.Cell("A" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet2.Cell("A" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet2.Cell("A" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet2.Range("A" + i.ToString() + ":A" + i.ToString()).Merge();
                    worksheet2.Range("A" + i.ToString() + ":A" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet2.Cell("B" + i.ToString()).Value = dr1[1].ToString();
                    worksheet2.Cell("B" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet2.Cell("B" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet2.Cell("B" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet2.Range("B" + i.ToString() + ":B" + i.ToString()).Merge();
                    worksheet2.Range("B" + i.ToString() + ":B" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet2.Cell("C" + i.ToString()).Value = dr1[2].ToString();
                    worksheet2.Cell("C" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet2.Cell("C" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet2.Cell("C" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet2.Range("C" + i.ToString() + ":C" + i.ToString()).Merge();
                    worksheet2.Range("C" + i.ToString() + ":C" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet2.Cell("D" + i.ToString()).Value = dr1[3].ToString();
                    worksheet2.Cell("D" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet2.Cell("D" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet2.Cell("D" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet2.Range("D" + i.ToString() + ":D" + i.ToString()).Merge();
                    worksheet2.Range("D" + i.ToString() + ":D" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet2.Cell("E" + i.ToString()).Value = dr1[4].ToString();
                    worksheet2.Cell("E" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet2.Cell("E" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet2.Cell("E" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet2.Range("E" + i.ToString() + ":E" + i.ToString()).Merge();
                    worksheet2.Range("E" + i.ToString() + ":E" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet2.Cell("F" + i.ToString()).Value = dr1[5].ToString();
                    worksheet2.Cell("F" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet2.Cell("F" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet2.Cell("F" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet2.Range("F" + i.ToString() + ":F" + i.ToString()).Merge();
                    worksheet2.Range("F" + i.ToString() + ":F" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // Only the violation description is left-aligned, since it is the long text
                    // column.
                    worksheet2.Cell("G" + i.ToString()).Value = dr1[6].ToString();
                    worksheet2.Cell("G" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet2.Cell("G" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                    worksheet2.Cell("G" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet2.Range("G" + i.ToString() + ":G" + i.ToString()).Merge();
                    worksheet2.Range("G" + i.ToString() + ":G" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    worksheet2.Cell("H" + i.ToString()).Value = dr1[7].ToString();
                    worksheet2.Cell("H" + i.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet2.Cell("H" + i.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet2.Cell("H" + i.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet2.Range("H" + i.ToString() + ":H" + i.ToString()).Merge();
                    worksheet2.Range("H" + i.ToString() + ":H" + i.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                }
                MemoryStream stream = new();
                // The finally disposes the stream whether or not saving succeeds. Any exception
                // still passes on to the outer catch.
                try
                {
                    workbook.SaveAs(stream);

                    // The name combines the driver text with today's eight-digit yyyyMMdd date.
                    // Running it twice on one day for the same driver produces the same file name.
                    string strFilename = "集計表_" + TBUnm.Text + "_" + DateTime.Now.ToString("yyyyMMdd") + ".xlsx";
                    string strOut = TBoutdir.Text;
                    // A missing trailing backslash is added, and the text box is updated too, so a
                    // folder typed as "out" becomes "out\" both in the path and on screen.
                    if (strOut.EndsWith("\\") == false)
                    {
                        strOut = strOut + "\\";
                        TBoutdir.Text = strOut;
                    }

                    // The workbook is written to disk only here, after all three sheets are
                    // complete.
                    workbook.SaveAs(strOut + strFilename);

                    // The success message only appears after the disk write returns.
                    MessageBox.Show("ダウンロードフォルダーに保存しました。 " + strFilename, "お知らせ", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                finally
                {
                    stream?.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is shown by its message alone, and the method
                // returns without the success message.
                MessageBox.Show(ex.Message, "作成できません", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }
    }
}
