/*
 * Builds a one-sheet Excel working-hours report for a single driver with ClosedXML and saves it
 * under the folder typed into the window. It first checks four required fields. It then lays out,
 * in order: a title row, an info block, a summary frame whose M-column figures are filled last,
 * and a two-row column header. After that comes one row per record of dthantei, sorted by 日付.
 * Records are grouped into seven-day blocks that start at each block's first date, and each block
 * ends in a 週集計 row. Week and month totals accumulate in parallel integer counters and feed a 月集計
 * row and the summary frame. One row cursor, currentRow, drives the whole vertical layout.
 */
using ClosedXML.Excel;
using Microsoft.Win32;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ADOMS {
    /// <summary>
    /// Hantei.xaml の相互作用ロジック
    /// </summary>
    public partial class Hantei : System.Windows.Window {

        #region メソッド
        /// <summary>
        /// Takes no arguments and returns nothing. It reads the window's text boxes, the TBjmtype
        /// label, the dthantei table and strTypeMode. Success is signalled only by the information
        /// message after the file is written. A validation failure or any exception ends in an
        /// error message box followed by an early return, so callers have no result value to
        /// inspect.
        /// </summary>
        private void PrintRJhantei()
        {
            #region 未入力
            //運転者未入力
            if (TBUnm.Text == "")
            {
                System.Windows.MessageBox.Show("運転者を入力して下さい", "警告",
                                                MessageBoxButton.OK, MessageBoxImage.Error);
                // Returning before the try block means no workbook object is created and nothing
                // is written to disk when a required field is empty.
                return;
            }
            //会社名未入力
            if (TBSosikinm.Text == "")
            {
                System.Windows.MessageBox.Show("会社名を入力して下さい", "警告",
                                                MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            //開始日未入力
            if (TBmst.Text == "")
            {
                System.Windows.MessageBox.Show("開始日を入力して下さい", "警告",
                                                MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            //終了日未入力
            if (TBmed.Text == "")
            {
                System.Windows.MessageBox.Show("終了日を入力して下さい", "警告",
                                                MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            #endregion

            // Everything from creating the workbook to saving the file runs inside this try. An
            // unparsable date in dthantei, a missing column name, a short TBmst, an invalid file
            // name or a save error all reach the same catch. That catch shows one message box with
            // the exception text.
            try
            {
                // The workbook is built entirely in memory. Nothing touches the output folder
                // until the SaveAs call near the end, so an exception thrown while laying out
                // cells leaves no file behind.
                var workbook = new XLWorkbook();
                // The whole report lives on this single worksheet. Every later call addresses it
                // with A1-style strings built from a column letter plus currentRow, or with fixed
                // addresses such as M1 or M6.
                var ws = workbook.Worksheets.Add("労働時間判定表");



                // currentRow is the only vertical cursor. Each block increments it before writing,
                // so after any block it names the last row written. startRow is reused as the
                // bottom row of whatever range is about to be merged. It is recomputed right
                // before each multi-row merge and carries no meaning between blocks.
                int currentRow = 0;
                int startRow = 0;

                //ヘリフッター

                currentRow++;

                // Landscape A4 gives room for the wide columns set below. The used columns A
                // through M add up to 199.6 width units, most of it in the 20.2-wide data columns
                // E to M.
                ws.PageSetup.PaperSize = XLPaperSize.A4Paper;
                ws.PageSetup.PageOrientation = XLPageOrientation.Landscape;
                ws.PageSetup.Margins.Left = 0.5;
                ws.PageSetup.Margins.Right = 0.5;
                // PageOrientation
                // Portrait ⇒ 縦、Landscape ⇒ 横

                // ページ番号
                ws.PageSetup.Header.Center.AddText("労働時間判定表", XLHFOccurrence.AllPages);
                // &P and &N are Excel header codes for the current page number and the total page
                // count, so a printout shows for example 2/3 on the left. &D and &T on the right
                // print the date and time when the sheet is printed. Cell M1 is different: it
                // keeps the moment the workbook was generated.
                ws.PageSetup.Header.Left.AddText("&P/&N", XLHFOccurrence.AllPages);
                ws.PageSetup.Header.Right.AddText("&D &T", XLHFOccurrence.AllPages);



                // Setting the font on the sheet style before any cell is written makes Meiryo UI
                // the default for every cell. Later cell styling only changes size, bold and
                // alignment, so the font stays the same throughout.
                ws.Style.Font.FontName = "Meiryo UI";

                // ①グリッドを非表示
                ws.ShowGridLines = false;

                ws.Column("A").Width = 8.2;
                ws.Column("B").Width = 5.2;
                ws.Column("C").Width = 5.2;
                ws.Column("D").Width = 5.2;
                ws.Column("E").Width = 20.2;
                ws.Column("F").Width = 20.2;
                ws.Column("G").Width = 20.2;
                ws.Column("H").Width = 20.2;
                ws.Column("I").Width = 14.2;
                ws.Column("J").Width = 20.2;
                ws.Column("K").Width = 20.2;
                ws.Column("L").Width = 20.2;
                ws.Column("M").Width = 20.2;
                ws.Column("N").Width = 20.2;
                ws.Column("O").Width = 20.2;
                ws.Column("P").Width = 20.2;
                ws.Column("Q").Width = 20.2;
                ws.Column("R").Width = 20.2;
                ws.Column("S").Width = 20.2;
                ws.Column("T").Width = 20.2;
                ws.Column("U").Width = 20.2;
                ws.Column("V").Width = 20.2;
                ws.Column("W").Width = 20.2;
                ws.Column("X").Width = 20.2;
                ws.Column("Y").Width = 20.2;
                ws.Column("Z").Width = 20.2;

                //タイトル
                currentRow = 1;
                // Row 1 carries the title in B, the year and month in G, and the generation time
                // in M. Each is set to a larger or normal font size explicitly, while bold stays
                // off.
                ws.Cell("B" + currentRow.ToString()).Value = "労働時間判定表";
                ws.Cell("B" + currentRow.ToString()).Style.Font.SetBold(false)
                                                      .Font.SetFontSize(16);
                // TBmst is read by position: characters 0–3 as the year and 5–6 as the month, with
                // position 4 skipped. A value shaped like yyyy/MM/dd therefore prints as "yyyy 年
                // MM月". A value with a different layout prints whatever sits in those positions.
                ws.Cell("G" + currentRow.ToString()).Value = TBmst.Text.Substring(0, 4) + " 年 "
                                                           + TBmst.Text.Substring(5, 2) + "月";
                ws.Cell("G" + currentRow.ToString()).Style.Font.SetBold(false)
                                                      .Font.SetFontSize(16);
                // M1 records when the workbook was generated, in yyyy/MM/dd HH:mm on the local
                // clock. It is right-aligned so the timestamp ends at the right edge of the
                // sheet's last used column.
                ws.Cell("M" + currentRow.ToString()).Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                ws.Cell("M" + currentRow.ToString()).Style.Font.SetBold(false)
                                                      .Font.SetFontSize(11);
                ws.Cell("M" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                // Two increments leave row 2 empty as a spacer. The info block therefore starts at
                // row 3.
                currentRow++;
                currentRow++;

                //労働者の所属する事業場
                ws.Cell("B" + currentRow.ToString()).Value = "事業場";
                // Each info row repeats one pattern: a grey label merged over B:C and a value
                // merged over D:F, each outlined with a thin border. Row 3 holds the workplace,
                // row 4 the driver's name and row 5 the 起算日. The fixed cell addresses in the final
                // switch assume this block ends at row 5.
                ws.Cell("B" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("B" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + currentRow.ToString() + ":C" + currentRow.ToString()).Merge();
                ws.Range("B" + currentRow.ToString() + ":C" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("B" + currentRow.ToString() + ":C" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The company name is written only into D. Merging D:F then spreads that single
                // value across the three columns.
                ws.Cell("D" + currentRow.ToString()).Value = TBSosikinm.Text;
                ws.Cell("D" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("D" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + currentRow.ToString() + ":F" + currentRow.ToString()).Merge();
                ws.Range("D" + currentRow.ToString() + ":F" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                currentRow++;
                //労働者
                ws.Cell("B" + currentRow.ToString()).Value = "氏名";
                ws.Cell("B" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("B" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + currentRow.ToString() + ":C" + currentRow.ToString()).Merge();
                ws.Range("B" + currentRow.ToString() + ":C" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("B" + currentRow.ToString() + ":C" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // TBUnm is printed here and used again in the output file name, so both show
                // exactly the same text as typed.
                ws.Cell("D" + currentRow.ToString()).Value = TBUnm.Text;
                ws.Cell("D" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("D" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + currentRow.ToString() + ":F" + currentRow.ToString()).Merge();
                ws.Range("D" + currentRow.ToString() + ":F" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                currentRow++;
                //起算日
                ws.Cell("B" + currentRow.ToString()).Value = "起算日";
                ws.Cell("B" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("B" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + currentRow.ToString() + ":C" + currentRow.ToString()).Merge();
                ws.Range("B" + currentRow.ToString() + ":C" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("B" + currentRow.ToString() + ":C" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // TBkisanbi is printed as typed. It is not among the required fields, so an empty
                // value simply leaves the merged cell blank.
                ws.Cell("D" + currentRow.ToString()).Value = TBkisanbi.Text;
                ws.Cell("D" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("D" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + currentRow.ToString() + ":F" + currentRow.ToString()).Merge();
                ws.Range("D" + currentRow.ToString() + ":F" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The 乗務形態 row exists only when strTypeMode is "bu". It pushes every following row
                // down by one. This is why the final switch writes the "bu" figures to M7–M11,
                // while "tr" and "tk" use M6–M10.
                if (strTypeMode == "bu") { 
                    currentRow++;
                    //乗務形態
                    ws.Cell("B" + currentRow.ToString()).Value = "乗務形態";
                    ws.Cell("B" + currentRow.ToString()).Style.Font.SetBold(false)
                                                        .Font.SetFontSize(12);
                    ws.Cell("B" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Range("B" + currentRow.ToString() + ":C" + currentRow.ToString()).Merge();
                    ws.Range("B" + currentRow.ToString() + ":C" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                    ws.Range("B" + currentRow.ToString() + ":C" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // The value comes from the label's Content, not from a text box. It is merged
                    // only over D:E, one column narrower than the other info values.
                    ws.Cell("D" + currentRow.ToString()).Value = TBjmtype.Content.ToString();
                    ws.Cell("D" + currentRow.ToString()).Style.Font.SetBold(false)
                                                        .Font.SetFontSize(12);
                    ws.Cell("D" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Range("D" + currentRow.ToString() + ":E" + currentRow.ToString()).Merge();
                    ws.Range("D" + currentRow.ToString() + ":E" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                }

                //枠組み
                //枠組み_縦
                currentRow++;
                // The summary frame starts on this row: row 6 normally, row 7 in "bu" mode.
                // startRow is currentRow + 2, so the 時間外労働時間 caption in I:J spans three rows. For
                // example, rows 6–8 sit beside the 月合計, 月60時間以下 and 月60時間超 lines in K:L.
                startRow = currentRow + 2;
                ws.Cell("I" + currentRow.ToString()).Value = "時間外労働時間";
                ws.Cell("I" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("I" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("I" + currentRow.ToString() + ":J" + startRow.ToString()).Merge();
                ws.Range("I" + currentRow.ToString() + ":J" + startRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("I" + currentRow.ToString() + ":J" + startRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // K:L holds the line captions and M holds the figures. In the normal layout M6 is
                // the month's over-statutory total, M7 the part up to 60 hours, M8 the part beyond
                // 60 hours, M9 legal-holiday hours and M10 night hours.
                ws.Cell("K" + currentRow.ToString()).Value = "月合計(時間)";
                ws.Cell("K" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("K" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("K" + currentRow.ToString() + ":L" + currentRow.ToString()).Merge();
                ws.Range("K" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("K" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // M is left empty but already filled grey and bordered, so the frame looks
                // complete even when no figure is written. The switch after the month totals fills
                // it in once sisuMoverAll is final.
                ws.Cell("M" + currentRow.ToString()).Value = "";
                ws.Cell("M" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("M" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("M" + currentRow.ToString() + ":M" + currentRow.ToString()).Merge();
                ws.Range("M" + currentRow.ToString() + ":M" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("M" + currentRow.ToString() + ":M" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                currentRow++;
                // 所定労働時間 spans two rows in B:E, because startRow is currentRow + 1. It sits beside
                // the 1日 value on this row and the 1週 value on the next.
                startRow = currentRow + 1;
                ws.Cell("B" + currentRow.ToString()).Value = "所定労働時間";
                ws.Cell("B" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("B" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + currentRow.ToString() + ":E" + startRow.ToString()).Merge();
                ws.Range("B" + currentRow.ToString() + ":E" + startRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("B" + currentRow.ToString() + ":E" + startRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("F" + currentRow.ToString()).Value = "１日(時間)";
                ws.Cell("F" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("F" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Merge();
                ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The configured daily hours are copied as text from TBsyotei1d. They are shown
                // for reference only; the calculations below use their own fixed thresholds and
                // never read this value.
                ws.Cell("G" + currentRow.ToString()).Value = TBsyotei1d.Text.ToString();
                ws.Cell("G" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("G" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Merge();
                ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The M cell on this row (M7 normally, M8 in "bu") receives the part of the
                // month's over-statutory total up to the 60-hour line.
                ws.Cell("K" + currentRow.ToString()).Value = "月60時間以下(時間)";
                ws.Cell("K" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("K" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("K" + currentRow.ToString() + ":L" + currentRow.ToString()).Merge();
                ws.Range("K" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("K" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("M" + currentRow.ToString()).Value = "";
                ws.Cell("M" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("M" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("M" + currentRow.ToString() + ":M" + currentRow.ToString()).Merge();
                ws.Range("M" + currentRow.ToString() + ":M" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("M" + currentRow.ToString() + ":M" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                currentRow++;
                ws.Cell("F" + currentRow.ToString()).Value = "１週(時間)";
                ws.Cell("F" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("F" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Merge();
                ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The weekly configured hours from TBsyotei1w sit on the second row of the 所定労働時間
                // block, directly under the daily value.
                ws.Cell("G" + currentRow.ToString()).Value = TBsyotei1w.Text.ToString();
                ws.Cell("G" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("G" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Merge();
                ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The M cell on this row (M8 normally, M9 in "bu") receives whatever exceeds the
                // 60-hour line. It is left empty when the total stays below that line.
                ws.Cell("K" + currentRow.ToString()).Value = "月60時間超(時間)";
                ws.Cell("K" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("K" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("K" + currentRow.ToString() + ":L" + currentRow.ToString()).Merge();
                ws.Range("K" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("K" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("M" + currentRow.ToString()).Value = "";
                ws.Cell("M" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("M" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("M" + currentRow.ToString() + ":M" + currentRow.ToString()).Merge();
                ws.Range("M" + currentRow.ToString() + ":M" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("M" + currentRow.ToString() + ":M" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                currentRow++;
                // The 36協定 block repeats the two-row B:E label pattern. Its agreed daily and
                // monthly limits come from TBkyoutei1d and TBkyoutei1m. Like the 所定 values, they
                // are displayed for comparison and are not checked against any total in this
                // method.
                startRow = currentRow + 1;
                ws.Cell("B" + currentRow.ToString()).Value = "36協定（特別条項の協定時間）";
                ws.Cell("B" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("B" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + currentRow.ToString() + ":E" + startRow.ToString()).Merge();
                ws.Range("B" + currentRow.ToString() + ":E" + startRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("B" + currentRow.ToString() + ":E" + startRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("F" + currentRow.ToString()).Value = "１日(時間)";
                ws.Cell("F" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("F" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Merge();
                ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("G" + currentRow.ToString()).Value = TBkyoutei1d.Text.ToString();
                ws.Cell("G" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("G" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Merge();
                ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // From this row on, I:J holds single-row captions instead of the three-row 時間外
                // caption. This row's M cell later receives the month's legal-holiday total.
                ws.Cell("I" + currentRow.ToString()).Value = "法定休日労働時間";
                ws.Cell("I" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("I" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("I" + currentRow.ToString() + ":J" + currentRow.ToString()).Merge();
                ws.Range("I" + currentRow.ToString() + ":J" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("I" + currentRow.ToString() + ":J" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("K" + currentRow.ToString()).Value = "１か月(時間)";
                ws.Cell("K" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("K" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("K" + currentRow.ToString() + ":L" + currentRow.ToString()).Merge();
                ws.Range("K" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("K" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("M" + currentRow.ToString()).Value = "";
                ws.Cell("M" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("M" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("M" + currentRow.ToString() + ":M" + currentRow.ToString()).Merge();
                ws.Range("M" + currentRow.ToString() + ":M" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("M" + currentRow.ToString() + ":M" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                currentRow++;
                ws.Cell("F" + currentRow.ToString()).Value = "１か月(時間)";
                ws.Cell("F" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("F" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Merge();
                ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("G" + currentRow.ToString()).Value = TBkyoutei1m.Text.ToString();
                ws.Cell("G" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("G" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Merge();
                ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The night-hours line is the last row of the frame, so the frame covers rows 6–10
                // normally and 7–11 in "bu" mode. Its M cell later receives the month's night
                // total.
                ws.Cell("I" + currentRow.ToString()).Value = "深夜労働時間";
                ws.Cell("I" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("I" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("I" + currentRow.ToString() + ":J" + currentRow.ToString()).Merge();
                ws.Range("I" + currentRow.ToString() + ":J" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("I" + currentRow.ToString() + ":J" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("K" + currentRow.ToString()).Value = "１か月(時間)";
                ws.Cell("K" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("K" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("K" + currentRow.ToString() + ":L" + currentRow.ToString()).Merge();
                ws.Range("K" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("K" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("M" + currentRow.ToString()).Value = "";
                ws.Cell("M" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("M" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("M" + currentRow.ToString() + ":M" + currentRow.ToString()).Merge();
                ws.Range("M" + currentRow.ToString() + ":M" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("M" + currentRow.ToString() + ":M" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;


                //2行の枠組み
                currentRow++;
                // Two increments leave one blank row under the frame. The letter row therefore
                // lands on row 12, or row 13 in "bu" mode.
                currentRow++;
                // startRow equals currentRow here, so each range below covers a single cell. The
                // letters A to H label the eight data columns E through L. This lets the captions
                // underneath refer to one another; for example, K's caption excludes B and D.
                startRow = currentRow;
                ws.Cell("E" + currentRow.ToString()).Value = "A";
                ws.Cell("E" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("E" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("E" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("E" + currentRow.ToString() + ":E" + startRow.ToString()).Merge();
                ws.Range("E" + currentRow.ToString() + ":E" + startRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("E" + currentRow.ToString() + ":E" + startRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("F" + currentRow.ToString()).Value = "B";
                ws.Cell("F" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("F" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("F" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("F" + currentRow.ToString() + ":F" + startRow.ToString()).Merge();
                ws.Range("F" + currentRow.ToString() + ":F" + startRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("F" + currentRow.ToString() + ":F" + startRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("G" + currentRow.ToString()).Value = "C";
                ws.Cell("G" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("G" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("G" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("G" + currentRow.ToString() + ":G" + startRow.ToString()).Merge();
                ws.Range("G" + currentRow.ToString() + ":G" + startRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("G" + currentRow.ToString() + ":G" + startRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("H" + currentRow.ToString()).Value = "D";
                ws.Cell("H" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("H" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("H" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("H" + currentRow.ToString() + ":H" + startRow.ToString()).Merge();
                ws.Range("H" + currentRow.ToString() + ":H" + startRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("H" + currentRow.ToString() + ":H" + startRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("I" + currentRow.ToString()).Value = "E";
                ws.Cell("I" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("I" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("I" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("I" + currentRow.ToString() + ":I" + currentRow.ToString()).Merge();
                ws.Range("I" + currentRow.ToString() + ":I" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("I" + currentRow.ToString() + ":I" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("J" + currentRow.ToString()).Value = "F";
                ws.Cell("J" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("J" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("J" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("J" + currentRow.ToString() + ":J" + currentRow.ToString()).Merge();
                ws.Range("J" + currentRow.ToString() + ":J" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("J" + currentRow.ToString() + ":J" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("K" + currentRow.ToString()).Value = "G";
                ws.Cell("K" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("K" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("K" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("K" + currentRow.ToString() + ":K" + currentRow.ToString()).Merge();
                ws.Range("K" + currentRow.ToString() + ":K" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("K" + currentRow.ToString() + ":K" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("L" + currentRow.ToString()).Value = "H";
                ws.Cell("L" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("L" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("L" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("L" + currentRow.ToString() + ":L" + currentRow.ToString()).Merge();
                ws.Range("L" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("L" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                currentRow++;
                // The first of the two caption rows is made 60 points tall so the multi-line
                // captions, split with \r\n, have room. startRow is currentRow + 1, so each
                // caption is merged over this row and the next.
                ws.Rows(currentRow.ToString()).Height = 60;
                startRow = currentRow + 1;
                ws.Cell("B" + currentRow.ToString()).Value = "日";
                ws.Cell("B" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("B" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("B" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("B" + currentRow.ToString() + ":B" + startRow.ToString()).Merge();
                ws.Range("B" + currentRow.ToString() + ":B" + startRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("B" + currentRow.ToString() + ":B" + startRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("C" + currentRow.ToString()).Value = "曜日";
                ws.Cell("C" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("C" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("C" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("C" + currentRow.ToString() + ":C" + startRow.ToString()).Merge();
                ws.Range("C" + currentRow.ToString() + ":C" + startRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("C" + currentRow.ToString() + ":C" + startRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The line breaks stack the caption word by word so it fits the narrow D column,
                // which is only 5.2 units wide.
                ws.Cell("D" + currentRow.ToString()).Value = "１日\r\nの\r\n運行\r\n回数";
                ws.Cell("D" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("D" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("D" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("D" + currentRow.ToString() + ":D" + startRow.ToString()).Merge();
                ws.Range("D" + currentRow.ToString() + ":D" + startRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("D" + currentRow.ToString() + ":D" + startRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("E" + currentRow.ToString()).Value = "1日の労働時間";
                ws.Cell("E" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("E" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("E" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("E" + currentRow.ToString() + ":E" + startRow.ToString()).Merge();
                ws.Range("E" + currentRow.ToString() + ":E" + startRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("E" + currentRow.ToString() + ":E" + startRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // F's caption names the statutory 8-hour daily line. The figures under it are not
                // computed here; they come unchanged from each row's 労働時間8H越え value.
                ws.Cell("F" + currentRow.ToString()).Value = "1日[8時間]\r\n（法定労働時間）\r\nを超える労働時間";
                ws.Cell("F" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("F" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("F" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("F" + currentRow.ToString() + ":F" + startRow.ToString()).Merge();
                ws.Range("F" + currentRow.ToString() + ":F" + startRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("F" + currentRow.ToString() + ":F" + startRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("G" + currentRow.ToString()).Value = "（Aのうち）\r\n深夜労働時間";
                ws.Cell("G" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("G" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("G" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("G" + currentRow.ToString() + ":G" + startRow.ToString()).Merge();
                ws.Range("G" + currentRow.ToString() + ":G" + startRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("G" + currentRow.ToString() + ":G" + startRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("H" + currentRow.ToString()).Value = "法定休日\r\n労働時間";
                ws.Cell("H" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("H" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("H" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("H" + currentRow.ToString() + ":H" + startRow.ToString()).Merge();
                ws.Range("H" + currentRow.ToString() + ":H" + startRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("H" + currentRow.ToString() + ":H" + startRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("I" + currentRow.ToString()).Value = "休暇";
                ws.Cell("I" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("I" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("I" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("I" + currentRow.ToString() + ":I" + startRow.ToString()).Merge();
                ws.Range("I" + currentRow.ToString() + ":I" + startRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("I" + currentRow.ToString() + ":I" + startRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The J and K captions describe weekly figures. On day rows these columns hold --,
                // and only the 週集計 rows carry values.
                ws.Cell("J" + currentRow.ToString()).Value = "1週の労働時間\r\n（Dを除く）";
                ws.Cell("J" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("J" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("J" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("J" + currentRow.ToString() + ":J" + startRow.ToString()).Merge();
                ws.Range("J" + currentRow.ToString() + ":J" + startRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("J" + currentRow.ToString() + ":J" + startRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("K" + currentRow.ToString()).Value = "1週[40時間]\r\n（法定労働時間）\r\nを超える労働時間\r\n（B及びＤを除く）";
                ws.Cell("K" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("K" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("K" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("K" + currentRow.ToString() + ":K" + startRow.ToString()).Merge();
                ws.Range("K" + currentRow.ToString() + ":K" + startRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("K" + currentRow.ToString() + ":K" + startRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // L is cumulative. Each closed week row shows the over-statutory total accumulated
                // since the first block, not just that week's share.
                ws.Cell("L" + currentRow.ToString()).Value = "法定労働時間を\r\n超える労働時間\r\n（Ｂ及びＧの積算）";
                ws.Cell("L" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("L" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("L" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("L" + currentRow.ToString() + ":L" + startRow.ToString()).Merge();
                ws.Range("L" + currentRow.ToString() + ":L" + startRow.ToString()).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                ws.Range("L" + currentRow.ToString() + ":L" + startRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;


                // After this increment currentRow points at the second header row, which is
                // covered by the merges. The loop increments before writing, so the first day row
                // lands directly beneath the header.
                currentRow++;

                //週跨ぎケース対応(週の頭が異なる月)
                int sisuM = 0;         //労働時間指数計月
                // The month accumulators are never reset. Most of them add every row of dthantei.
                // The exceptions are sisuMover40 and sisuMoverAll, which grow only when a block
                // closes, and sisuMkyu, which loses the unfinished trailing block after the loop.
                int sisuMover = 0;     //労働時間指数計月8H
                int sisuMover14 = 0;   //労働時間指数計月14H
                int sisuMh = 0;        //労働時間指数計月深夜
                int sisuMhan = 0;      //労働時間指数計月法定休日
                int sisuMkyu = 0;      //労働時間指数計月法定休日除く
                int sisuMover40 = 0;   //労働時間指数計月40H
                int sisuMoverAll = 0;  //法定労働時間超積算


                // edittoday holds the date of the row being written, and edittodaystart holds the
                // date that closes the current seven-day block. The DateTime.Now initial values
                // are placeholders: the first row overwrites both before any comparison.
                DateTime edittoday = DateTime.Now;
                DateTime edittodaystart = DateTime.Now;

                // The week accumulators mirror the month ones and are reset whenever a new block
                // opens. Each is therefore the partial sum of the current block up to the current
                // row.
                int sisu = 0;      //労働時間指数
                int sisuover = 0;  //労働時間指数8H
                int sisuover14 = 0;  //労働時間指数14H
                int sisuh = 0;     //労働時間指数深夜
                int sisuhan = 0;   //労働時間指数法定休日
                int sisukyu = 0;    //労働時間指数法定休日除く
                int sisuover40 = 0;  //労働時間指数40H

                // cnt counts the rows in the current block. A value of zero means the next row
                // opens a new block.
                int cnt = 0;
                // Select with an empty filter and 日付 as the sort key returns every row ordered by
                // that column ascending. If 日付 is a string column the order is textual. An empty
                // table skips the loop: no 週集計 row is written, and the month row shows the
                // formatted zero totals.
                foreach (DataRow row in dthantei.Select("", "日付"))
                {
                    // The date comes from column index 0, while sorting uses the column named 日付.
                    // Both must describe the same day for the blocks to follow calendar order. A
                    // value DateTime.Parse cannot read throws, and the outer catch reports it.
                    edittoday = DateTime.Parse(row[0].ToString());

                    if (cnt == 0)
                    {
                        // A block starts at whatever date its first row carries, not on a fixed
                        // weekday. The closing date is that date plus six days, so a block opening
                        // on the 3rd closes on the row dated the 9th. The week counters are zeroed
                        // here, at the opening of a block.
                        edittodaystart = edittoday.AddDays(6);
                        sisu = 0;
                        sisuover = 0;
                        sisuover14 = 0;
                        sisuh = 0;
                        sisuhan = 0;
                        sisukyu = 0;
                        sisuover40 = 0;
                    }

                    // 1日ずつセットしていく
                    currentRow++;
                    // cnt is incremented for every row written, so after the loop it tells whether
                    // rows remain that no 週集計 row has summarised yet.
                    cnt++;

                    //合計
                    sisu = sisu + lib.CalcTPosM(row["労働時間"].ToString());
                    // Each duration column is converted with CalcTPosM to an integer and added to
                    // both the week and the month counters. The weekly test compares these
                    // integers with 2400, and the frame split uses 3600. These equal 40 × 60 and
                    // 60 × 60, the 40-hour and 60-hour lines counted in minutes.
                    sisuM = sisuM + lib.CalcTPosM(row["労働時間"].ToString());

                    //8H越え
                    sisuover = sisuover + lib.CalcTPosM(row["労働時間8H越え"].ToString());
                    sisuMover = sisuMover + lib.CalcTPosM(row["労働時間8H越え"].ToString());

                    //深夜労働
                    sisuh = sisuh + lib.CalcTPosM(row["労働時間深夜"].ToString());
                    sisuMh = sisuMh + lib.CalcTPosM(row["労働時間深夜"].ToString());

                    //法定休日
                    sisuhan = sisuhan + lib.CalcTPosM(row["労働時間法定休日"].ToString());
                    sisuMhan = sisuMhan + lib.CalcTPosM(row["労働時間法定休日"].ToString());

                    //14H越え
                    sisuover14 = sisuover14 + lib.CalcTPosM(row["労働時間14H越え"].ToString());
                    sisuMover14 = sisuMover14 + lib.CalcTPosM(row["労働時間14H越え"].ToString());

                    //法定休日を除く
                    sisukyu = sisukyu + lib.CalcTPosM(row["労働時間"].ToString()) - lib.CalcTPosM(row["労働時間法定休日"].ToString());
                    // sisukyu adds the day's total minus its legal-holiday hours, so legal-holiday
                    // work does not count toward the weekly 40-hour line. For example, a day with
                    // 600 total and 600 holiday adds 0, while a day with 540 total and no holiday
                    // hours adds 540.
                    sisuMkyu = sisuMkyu + lib.CalcTPosM(row["労働時間"].ToString()) - lib.CalcTPosM(row["労働時間法定休日"].ToString());

                    // B shows the two-digit day of the month. C shows the abbreviated weekday name
                    // from the current culture, so the weekday text follows the machine's regional
                    // settings.
                    ws.Cell("B" + currentRow.ToString()).Value = edittoday.ToString("dd");
                    ws.Cell("B" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("B" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("B" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("B" + currentRow.ToString() + ":B" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    ws.Cell("C" + currentRow.ToString()).Value = edittoday.ToString("ddd");
                    ws.Cell("C" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("C" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("C" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("C" + currentRow.ToString() + ":C" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // D through H copy the row's text unchanged. Day values are not passed through
                    // SetHHMM2 the way the week and month totals are, so they appear exactly as
                    // stored in dthantei.
                    ws.Cell("D" + currentRow.ToString()).Value = row["運行"].ToString();
                    ws.Cell("D" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("D" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("D" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("D" + currentRow.ToString() + ":D" + currentRow.ToString()).Merge();
                    ws.Range("D" + currentRow.ToString() + ":D" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    ws.Cell("E" + currentRow.ToString()).Value = row["労働時間"].ToString();
                    ws.Cell("E" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("E" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("E" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("E" + currentRow.ToString() + ":E" + currentRow.ToString()).Merge();
                    ws.Range("E" + currentRow.ToString() + ":E" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    ws.Cell("F" + currentRow.ToString()).Value = row["労働時間8H越え"].ToString();
                    ws.Cell("F" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("F" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("F" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Merge();
                    ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    ws.Cell("G" + currentRow.ToString()).Value = row["労働時間深夜"].ToString();
                    ws.Cell("G" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("G" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("G" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Merge();
                    ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    ws.Cell("H" + currentRow.ToString()).Value = row["労働時間法定休日"].ToString();
                    ws.Cell("H" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("H" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("H" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("H" + currentRow.ToString() + ":H" + currentRow.ToString()).Merge();
                    ws.Range("H" + currentRow.ToString() + ":H" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    if (row["出勤形態"].ToString() == "休暇")
                    {
                        ws.Cell("I" + currentRow.ToString()).Value = row["出勤形態"].ToString();
                    }
                    else
                    {
                        ws.Cell("I" + currentRow.ToString()).Value = "";
                    }
                    ws.Cell("I" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("I" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("I" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("I" + currentRow.ToString() + ":I" + currentRow.ToString()).Merge();
                    ws.Range("I" + currentRow.ToString() + ":I" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    //算定対象が無いので「--」
                    ws.Cell("J" + currentRow.ToString()).Value = "--";
                    ws.Cell("J" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("J" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("J" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("J" + currentRow.ToString() + ":J" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    ws.Cell("K" + currentRow.ToString()).Value = "--";
                    ws.Cell("K" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("K" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("K" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("K" + currentRow.ToString() + ":K" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    ws.Cell("L" + currentRow.ToString()).Value = "--";
                    ws.Cell("L" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("L" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("L" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("L" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // A block closes only on a row whose date equals the stored closing date
                    // exactly, time of day included. If no row carries that date, the block keeps
                    // collecting later rows. Those rows are then summarised only by the trailing
                    // handling after the loop.
                    if (edittodaystart == edittoday)
                    {
                        // The weekly excess is computed only when sisukyu exceeds 2400. Otherwise
                        // sisuover40 keeps the 0 set when the block opened.
                        if (sisukyu > 2400)
                        {
                            // The daily excess already counted in sisuover is subtracted so the
                            // same minutes are not counted twice, and Math.Max keeps the result
                            // from going negative. For example, sisukyu 2700 with sisuover 120
                            // gives 2700 − 2400 − 120 = 180. With sisuover 400 the result would be
                            // −100, which is clamped to 0.
                            sisuover40 = Math.Max(0, sisukyu - 2400 - sisuover);
                        }

                        sisuMover40 = sisuMover40 + sisuover40;
                        // Both month figures grow only when a block closes. sisuMoverAll adds the
                        // block's daily excess plus its weekly excess. For example, week one adds
                        // 120 + 180 = 300, and week two with 60 + 0 brings the total to 360.
                        sisuMoverAll = sisuMoverAll + sisuover + sisuover40;

                        // The 週集計 row goes directly under the block's seventh date, tinted
                        // LightGreen across B through L.
                        currentRow++;

                        ws.Cell("B" + currentRow.ToString()).Value = "週集計";
                        ws.Cell("B" + currentRow.ToString()).Style.Font.SetBold(false)
                                                            .Font.SetFontSize(12);
                        ws.Cell("B" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Range("B" + currentRow.ToString() + ":D" + currentRow.ToString()).Merge();
                        ws.Range("B" + currentRow.ToString() + ":D" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("B" + currentRow.ToString() + ":D" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                        // E through H show the block's sums of total, 8-hour excess, night and
                        // legal-holiday hours, formatted through SetHHMM2.
                        ws.Cell("E" + currentRow.ToString()).Value = lib.SetHHMM2(sisu);
                        ws.Cell("E" + currentRow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("E" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("E" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("E" + currentRow.ToString() + ":E" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("E" + currentRow.ToString() + ":E" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                        ws.Cell("F" + currentRow.ToString()).Value = lib.SetHHMM2(sisuover);
                        ws.Cell("F" + currentRow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("F" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("F" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                        ws.Cell("G" + currentRow.ToString()).Value = lib.SetHHMM2(sisuh);
                        ws.Cell("G" + currentRow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("G" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("G" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                        ws.Cell("H" + currentRow.ToString()).Value = lib.SetHHMM2(sisuhan);
                        ws.Cell("H" + currentRow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("H" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("H" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("H" + currentRow.ToString() + ":H" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("H" + currentRow.ToString() + ":H" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                        ws.Cell("I" + currentRow.ToString()).Value = "";
                        ws.Cell("I" + currentRow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("I" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("I" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("I" + currentRow.ToString() + ":I" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("I" + currentRow.ToString() + ":I" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                        // J is the block's non-holiday total, the same value tested against 2400
                        // above.
                        ws.Cell("J" + currentRow.ToString()).Value = lib.SetHHMM2(sisukyu);
                        ws.Cell("J" + currentRow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("J" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("J" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("J" + currentRow.ToString() + ":J" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("J" + currentRow.ToString() + ":J" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                        // K is the block's weekly excess after removing the daily excess, as
                        // computed above. It is 0 whenever the block stayed at or under 2400.
                        ws.Cell("K" + currentRow.ToString()).Value = lib.SetHHMM2(sisuover40);
                        ws.Cell("K" + currentRow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("K" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("K" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("K" + currentRow.ToString() + ":K" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("K" + currentRow.ToString() + ":K" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                        // L shows the month's running total up to and including this block.
                        // Without a trailing block, the last week row's L therefore equals the
                        // month row's L.
                        ws.Cell("L" + currentRow.ToString()).Value = lib.SetHHMM2(sisuMoverAll);
                        ws.Cell("L" + currentRow.ToString()).Style.Font.SetFontSize(12);
                        ws.Cell("L" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("L" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("L" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("L" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                        // Resetting cnt makes the next row open a fresh block with its own closing
                        // date and zeroed counters.
                        cnt = 0;
                    }
                }
                // cnt is above zero only when rows were read after the last close. In that case
                // the final block never reached a row matching its closing date. That block gets a
                // 週集計 row with E–H filled and J, K and L shown as --. It adds nothing to
                // sisuMover40 or sisuMoverAll.
                if (cnt > 0)
                {
                    // Removing the trailing block's non-holiday total makes the month J value
                    // cover closed blocks only, matching the month K and L values. The month E–H
                    // sums still include the trailing rows, because those were added row by row in
                    // the loop.
                    sisuMkyu = sisuMkyu - sisukyu;
                    currentRow++;

                    ws.Cell("B" + currentRow.ToString()).Value = "週集計";
                    ws.Cell("B" + currentRow.ToString()).Style.Font.SetBold(false)
                                                        .Font.SetFontSize(12);
                    ws.Cell("B" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Range("B" + currentRow.ToString() + ":D" + currentRow.ToString()).Merge();
                    ws.Range("B" + currentRow.ToString() + ":D" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("B" + currentRow.ToString() + ":D" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                    ws.Cell("E" + currentRow.ToString()).Value = lib.SetHHMM2(sisu);
                    ws.Cell("E" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("E" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("E" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("E" + currentRow.ToString() + ":E" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("E" + currentRow.ToString() + ":E" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                    ws.Cell("F" + currentRow.ToString()).Value = lib.SetHHMM2(sisuover);
                    ws.Cell("F" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("F" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("F" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                    ws.Cell("G" + currentRow.ToString()).Value = lib.SetHHMM2(sisuh);
                    ws.Cell("G" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("G" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("G" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                    ws.Cell("H" + currentRow.ToString()).Value = lib.SetHHMM2(sisuhan);
                    ws.Cell("H" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("H" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("H" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("H" + currentRow.ToString() + ":H" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("H" + currentRow.ToString() + ":H" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                    //"週集計">>作成時調整
                    ws.Cell("I" + currentRow.ToString()).Value = "";
                    ws.Cell("I" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("I" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("I" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("I" + currentRow.ToString() + ":I" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("I" + currentRow.ToString() + ":I" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                    ws.Cell("J" + currentRow.ToString()).Value = "--";
                    ws.Cell("J" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("J" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("J" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("J" + currentRow.ToString() + ":J" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("J" + currentRow.ToString() + ":J" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                    ws.Cell("K" + currentRow.ToString()).Value = "--";
                    ws.Cell("K" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("K" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("K" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("K" + currentRow.ToString() + ":K" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("K" + currentRow.ToString() + ":K" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;

                    ws.Cell("L" + currentRow.ToString()).Value = "--";
                    ws.Cell("L" + currentRow.ToString()).Style.Font.SetFontSize(12);
                    ws.Cell("L" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("L" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("L" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("L" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightGreen;
                }

                //月集計
                currentRow++;
                // The 月集計 row uses LightMauve so it stands apart from the LightGreen week rows. It
                // prints the month counters in the same columns the week rows use.
                ws.Cell("B" + currentRow.ToString()).Value = "月集計";
                ws.Cell("B" + currentRow.ToString()).Style.Font.SetBold(false)
                                                    .Font.SetFontSize(12);
                ws.Cell("B" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + currentRow.ToString() + ":D" + currentRow.ToString()).Merge();
                ws.Range("B" + currentRow.ToString() + ":D" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("B" + currentRow.ToString() + ":D" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;

                ws.Cell("E" + currentRow.ToString()).Value = lib.SetHHMM2(sisuM);
                ws.Cell("E" + currentRow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("E" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("E" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("E" + currentRow.ToString() + ":E" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("E" + currentRow.ToString() + ":E" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;

                // F is the sum of every row's 8-hour excess, trailing rows included, while L below
                // counts only closed blocks.
                ws.Cell("F" + currentRow.ToString()).Value = lib.SetHHMM2(sisuMover);
                ws.Cell("F" + currentRow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("F" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("F" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("F" + currentRow.ToString() + ":F" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;

                ws.Cell("G" + currentRow.ToString()).Value = lib.SetHHMM2(sisuMh);
                ws.Cell("G" + currentRow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("G" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("G" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("G" + currentRow.ToString() + ":G" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;

                ws.Cell("H" + currentRow.ToString()).Value = lib.SetHHMM2(sisuMhan);
                ws.Cell("H" + currentRow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("H" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("H" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("H" + currentRow.ToString() + ":H" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("H" + currentRow.ToString() + ":H" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;

                ws.Cell("I" + currentRow.ToString()).Value = "";
                ws.Cell("I" + currentRow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("I" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("I" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("I" + currentRow.ToString() + ":I" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("I" + currentRow.ToString() + ":I" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;

                // J here is the non-holiday total of closed blocks only, after the trailing block
                // was subtracted above.
                ws.Cell("J" + currentRow.ToString()).Value = lib.SetHHMM2(sisuMkyu);
                ws.Cell("J" + currentRow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("J" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("J" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("J" + currentRow.ToString() + ":J" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("J" + currentRow.ToString() + ":J" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;

                // K is the sum of the weekly excesses of all closed blocks, each already clamped
                // at zero.
                ws.Cell("K" + currentRow.ToString()).Value = lib.SetHHMM2(sisuMover40);
                ws.Cell("K" + currentRow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("K" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("K" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("K" + currentRow.ToString() + ":K" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("K" + currentRow.ToString() + ":K" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;


                ws.Cell("L" + currentRow.ToString()).Value = lib.SetHHMM2(sisuMoverAll);
                ws.Cell("L" + currentRow.ToString()).Style.Font.SetFontSize(12);
                ws.Cell("L" + currentRow.ToString()).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("L" + currentRow.ToString()).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("L" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("L" + currentRow.ToString() + ":L" + currentRow.ToString()).Style.Fill.BackgroundColor = XLColor.LightMauve;


                // The frame is filled last because sisuMoverAll is final only after the loop and
                // the trailing block. Its cell addresses are fixed, so adding or removing any row
                // above the frame means updating them. The "bu" case is shifted down one row for
                // the 乗務形態 line. Any other mode leaves the frame's M cells empty.
                switch (strTypeMode)
                {
                    case "tr":
                        // M6 gets the whole over-statutory total, which is then split at 3600, the
                        // 60-hour line. For example, 4000 gives M7 = SetHHMM2(3600) and M8 =
                        // SetHHMM2(400), while 3000 gives M7 = SetHHMM2(3000) and a blank M8.
                        // Exactly 3600 takes the else branch and writes SetHHMM2(0) into M8.
                        ws.Cell("M6").Value = lib.SetHHMM2(sisuMoverAll);
                        if (sisuMoverAll < 3600)
                        {
                            ws.Cell("M7").Value = lib.SetHHMM2(sisuMoverAll);
                            ws.Cell("M8").Value = "";
                        }
                        else
                        {
                            ws.Cell("M7").Value = lib.SetHHMM2(3600);
                            ws.Cell("M8").Value = lib.SetHHMM2(sisuMoverAll - 3600);
                        }
                        // M9 and M10 take the month's legal-holiday and night totals. These
                        // include every row, the trailing block's rows too.
                        ws.Cell("M9").Value = lib.SetHHMM2(sisuMhan);
                        ws.Cell("M10").Value = lib.SetHHMM2(sisuMh);

                        break;
                    case "bu":
                        // The same split as "tr", one row lower: M7 holds the total, M8 and M9 the
                        // parts below and above 3600, and M10 and M11 the holiday and night
                        // totals.
                        ws.Cell("M7").Value = lib.SetHHMM2(sisuMoverAll);
                        if (sisuMoverAll < 3600)
                        {
                            ws.Cell("M8").Value = lib.SetHHMM2(sisuMoverAll);
                            ws.Cell("M9").Value = "";
                        }
                        else
                        {
                            ws.Cell("M8").Value = lib.SetHHMM2(3600);
                            ws.Cell("M9").Value = lib.SetHHMM2(sisuMoverAll - 3600);
                        }
                        ws.Cell("M10").Value = lib.SetHHMM2(sisuMhan);
                        ws.Cell("M11").Value = lib.SetHHMM2(sisuMh);

                        break;
                    case "tk":
                        // "tk" writes the same cells and values as "tr", because both use the
                        // layout without the 乗務形態 row.
                        ws.Cell("M6").Value = lib.SetHHMM2(sisuMoverAll);
                        if (sisuMoverAll < 3600)
                        {
                            ws.Cell("M7").Value = lib.SetHHMM2(sisuMoverAll);
                            ws.Cell("M8").Value = "";
                        }
                        else
                        {
                            ws.Cell("M7").Value = lib.SetHHMM2(3600);
                            ws.Cell("M8").Value = lib.SetHHMM2(sisuMoverAll - 3600);
                        }
                        ws.Cell("M9").Value = lib.SetHHMM2(sisuMhan);
                        ws.Cell("M10").Value = lib.SetHHMM2(sisuMh);

                        break;
                    default:
                        break;
                }

                MemoryStream ms = new MemoryStream();
                try
                {
                    workbook.SaveAs(ms);
                    // The file name joins the report title, the driver name as typed, and today's
                    // date as yyyyMMdd. A second run for the same driver on the same day therefore
                    // targets the same path. Characters in the name that a Windows file name
                    // cannot contain make the save throw, which the outer catch reports.
                    string strFileName = "労働時間判定表" + TBUnm.Text + "_" + DateTime.Now.ToString("yyyyMMdd") + ".xlsx";
                    string dir = TBoutdir.Text;
                    // A trailing backslash is added when missing, and the adjusted path is written
                    // back to TBoutdir so the box shows the form actually used. The check looks
                    // only for a backslash.
                    if (!dir.EndsWith(@"\"))
                    {
                        dir += @"\";
                        TBoutdir.Text = dir;
                    }
                    // This SaveAs writes the file to disk. If the folder does not exist or cannot
                    // be written to, the exception reaches the outer catch and no success message
                    // appears.
                    workbook.SaveAs(dir + strFileName);
                    // The information message names only the file, not the folder it was written
                    // to.
                    System.Windows.MessageBox.Show("ダウンロードフォルダーに保存しました。 " + strFileName, "お知らせ",
                                        MessageBoxButton.OK, MessageBoxImage.Asterisk);

                }
                finally
                {
                    // The memory stream is disposed in finally, so it is released whether or not
                    // the save to disk succeeded.
                    if (ms != null) { ms.Dispose(); }
                }






            }
            catch (Exception ex)
            {
                // Only the exception's message text is shown, under the title 作成できません. The return
                // makes this the end of the method on every failure after validation.
                System.Windows.MessageBox.Show(ex.Message, "作成できません",
                                               MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }
        #endregion
    }
}
