/*
 * Builds a work-hours detail workbook for one driver with ClosedXML from the rows of dthantei, and
 * saves it as an .xlsx file in the folder typed into TBoutdir. PrintRJmeisai first checks four
 * text boxes. It then writes a title block, a two-row column heading, one row per dated record, a
 * green total row after each group of dated rows, and a final mauve month total row. Each time
 * value is text: lib.CalcTPosM turns it into an integer for summing, and lib.SetHHMM2 turns each
 * total back into cell text. The workbook exists only in memory until the save at the very end, so
 * an exception caught before then leaves nothing on disk.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using System.Windows;
using System.Windows.Controls;

namespace ADOMS
{
    public partial class Hantei
    {
		/// <summary>
		/// Runs entirely on the calling thread and reports only through message boxes. Its only
		/// state is local, except that TBoutdir.Text can be rewritten when a trailing backslash is
		/// added. It expects dthantei to have a date in its first column and the named time columns
		/// read below; a missing column throws inside the try and is reported rather than crashing.
		/// </summary>
		private void PrintRJmeisai()
        {
            // Only the driver, company, start and end boxes are checked, and only for being
            // exactly empty, so a box holding spaces passes. TBkisanbi and TBoutdir are used as
            // entered. The first empty box found stops the method before any workbook is created.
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
            // Everything from here on runs inside the try: parsing dates, reading columns by name,
            // cutting the start date into year and month, and writing the file. Any failure in
            // these steps ends in the single catch at the bottom.
            try
            {

                //　　　クローズクラス取得
                var wb = new XLWorkbook();
                // The workbook holds just this one sheet, and the same text is reused as the page
                // header and as the start of the file name.
                var ws = wb.Worksheets.Add("労働時間明細表");
                //　　　１行目よりスタートに設定
                int iRow = 0;
                int sRow = 0;
                iRow = iRow + 1;
                //　　　印刷設定
                //　　　用紙サイズ
                ws.PageSetup.PaperSize = XLPaperSize.A4Paper;
                //　　　横向き
                ws.PageSetup.PageOrientation = XLPageOrientation.Landscape;
                //　　　余白設定（左右）
                ws.PageSetup.Margins.Left = 0.5;
                // Narrow side margins and landscape A4 give the wide B-to-P table as much room
                // across the page as possible.
                ws.PageSetup.Margins.Right = 0.5;
                //　　　ヘッダー
                ws.PageSetup.Header.Center.AddText("労働時間明細表", XLHFOccurrence.AllPages);
                //　　　ヘッダー左右
                ws.PageSetup.Header.Left.AddText("&P/&N", XLHFOccurrence.AllPages);
                // &P/&N prints page number over page count, and &D &T prints the date and time.
                // Excel expands these header codes when the sheet is printed, not when it is built
                // here.
                ws.PageSetup.Header.Right.AddText("&D &T", XLHFOccurrence.AllPages);
                //　　　フォント変更
                ws.Style.Font.FontName = "Meiryo UI";
                //　　　枠線非表示
                ws.ShowGridLines = false;
                //　　　列幅調整
                ws.Column("A").Width = 2.2;
                // B to D are narrow for the day, weekday and trip count, and E to P hold the time
                // columns. Q to Z also get widths, though no cell beyond P is written by this
                // method.
                ws.Column("B").Width = 5.2;
                ws.Column("C").Width = 5.2;
                ws.Column("D").Width = 5.2;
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
                ws.Column("Q").Width = 19.2;
                ws.Column("R").Width = 19.2;
                ws.Column("S").Width = 14.2;
                ws.Column("T").Width = 14.2;
                ws.Column("U").Width = 14.2;
                ws.Column("V").Width = 14.2;
                ws.Column("W").Width = 14.2;
                ws.Column("X").Width = 14.2;
                ws.Column("Y").Width = 14.2;
                ws.Column("Z").Width = 14.2;

                // Rows are placed at fixed positions: the title is on row 1, row 2 is left blank,
                // the three label/value rows are rows 3 to 5, and the two-row heading is rows 6
                // and 7.
                iRow = 1;
                ws.Cell("B" + iRow).Value = "労働時間明細表";
                ws.Cell("B" + iRow).Style.Font.SetBold(false).Font.SetFontSize(16);
                // The month label is cut from fixed positions in TBmst.Text: characters 0 to 3
                // give the year and characters 5 and 6 the month, so text shaped like yyyy/MM/dd
                // prints as year and month. Text shorter than seven characters makes Substring
                // throw ArgumentOutOfRangeException, which the catch reports.
                ws.Cell("G" + iRow).Value = TBmst.Text.Substring(0, 4) + " 年 " + TBmst.Text.Substring(5, 2) + "月";
                ws.Cell("G" + iRow).Style.Font.SetBold(false).Font.SetFontSize(16);
                // P1 records when the sheet was built, right-aligned against the table's right
                // edge. This is separate from the header timestamp, which Excel fills in at print
                // time.
                ws.Cell("P" + iRow).Value = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                ws.Cell("P" + iRow).Style.Font.SetBold(false).Font.SetFontSize(11);
                ws.Cell("P" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                iRow = iRow + 1;
                iRow = iRow + 1;
                // Each of the three info rows repeats one pattern: a grey label merged over B:C,
                // then the value merged over D:F, with a thin outline around each range.
                ws.Cell("B" + iRow).Value = "事業場";
                ws.Cell("B" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + iRow + ":C" + iRow).Merge();
                ws.Range("B" + iRow + ":C" + iRow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("B" + iRow + ":C" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // The company name goes in as typed; the check above only guarantees it is not
                // empty.
                ws.Cell("D" + iRow).Value = TBSosikinm.Text;
                ws.Cell("D" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + iRow + ":F" + iRow).Merge();
                ws.Range("D" + iRow + ":F" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                iRow = iRow + 1;
                ws.Cell("B" + iRow).Value = "氏名";
                ws.Cell("B" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + iRow + ":C" + iRow).Merge();
                ws.Range("B" + iRow + ":C" + iRow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("B" + iRow + ":C" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // The driver's name printed here is the same text that later becomes part of the
                // file name.
                ws.Cell("D" + iRow).Value = TBUnm.Text;
                ws.Cell("D" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + iRow + ":F" + iRow).Merge();
                ws.Range("D" + iRow + ":F" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                iRow = iRow + 1;
                ws.Cell("B" + iRow).Value = "起算日";
                ws.Cell("B" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + iRow + ":C" + iRow).Merge();
                ws.Range("B" + iRow + ":C" + iRow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("B" + iRow + ":C" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // TBkisanbi is copied without the emptiness check the other boxes get, so an empty
                // box just leaves D5:F5 blank.
                ws.Cell("D" + iRow).Value = TBkisanbi.Text;
                ws.Cell("D" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + iRow + ":F" + iRow).Merge();
                ws.Range("D" + iRow + ":F" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                iRow = iRow + 1;
                // Row 6 is made 60 high so the multi-line headings have room. Only the first
                // heading row gets the height; each heading cell is then merged down into row 7.
                ws.Rows(iRow.ToString()).Height = 60;
                // sRow is the second heading row. Once the headings are written, iRow points at it, and the
                // loop's first increment places the first data row just below.
                sRow = iRow + 1;
                // Every heading from B to P follows the same steps. The text is written into row
                // iRow and centred both ways, then the cell is merged with the one below in sRow,
                // filled grey and outlined. The value is set before the merge, and the merged
                // range shows that top-left value.
                ws.Cell("B" + iRow).Value = "日";
                ws.Cell("B" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("B" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("B" + iRow + ":B" + sRow).Merge();
                ws.Range("B" + iRow + ":B" + sRow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("B" + iRow + ":B" + sRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("C" + iRow).Value = "曜日";
                ws.Cell("C" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("C" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("C" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("C" + iRow + ":C" + sRow).Merge();
                ws.Range("C" + iRow + ":C" + sRow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("C" + iRow + ":C" + sRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // The embedded \r\n breaks split this heading over several lines inside the tall
                // merged cell. The O heading uses the same device.
                ws.Cell("D" + iRow).Value = "１日\r\nの\r\n運行\r\n回数";
                ws.Cell("D" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("D" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("D" + iRow + ":D" + sRow).Merge();
                ws.Range("D" + iRow + ":D" + sRow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("D" + iRow + ":D" + sRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("E" + iRow).Value = "始業時刻";
                ws.Cell("E" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("E" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("E" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("E" + iRow + ":E" + sRow).Merge();
                ws.Range("E" + iRow + ":E" + sRow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("E" + iRow + ":E" + sRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("F" + iRow).Value = "終業時刻";
                ws.Cell("F" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("F" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("F" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("F" + iRow + ":F" + sRow).Merge();
                ws.Range("F" + iRow + ":F" + sRow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("F" + iRow + ":F" + sRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("G" + iRow).Value = "出庫時刻";
                ws.Cell("G" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("G" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("G" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("G" + iRow + ":G" + sRow).Merge();
                ws.Range("G" + iRow + ":G" + sRow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("G" + iRow + ":G" + sRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("H" + iRow).Value = "帰庫時刻";
                ws.Cell("H" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("H" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("H" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("H" + iRow + ":H" + sRow).Merge();
                ws.Range("H" + iRow + ":H" + sRow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("H" + iRow + ":H" + sRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("I" + iRow).Value = "拘束時間";
                ws.Cell("I" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("I" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("I" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("I" + iRow + ":I" + sRow).Merge();
                ws.Range("I" + iRow + ":I" + sRow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("I" + iRow + ":I" + sRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("J" + iRow).Value = "労働時間";
                ws.Cell("J" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("J" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("J" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("J" + iRow + ":J" + sRow).Merge();
                ws.Range("J" + iRow + ":J" + sRow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("J" + iRow + ":J" + sRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("K" + iRow).Value = "休憩時間";
                ws.Cell("K" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("K" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("K" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("K" + iRow + ":K" + sRow).Merge();
                ws.Range("K" + iRow + ":K" + sRow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("K" + iRow + ":K" + sRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("L" + iRow).Value = "荷積時間";
                ws.Cell("L" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("L" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("L" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("L" + iRow + ":L" + sRow).Merge();
                ws.Range("L" + iRow + ":L" + sRow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("L" + iRow + ":L" + sRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("M" + iRow).Value = "荷卸時間";
                ws.Cell("M" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("M" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("M" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("M" + iRow + ":M" + sRow).Merge();
                ws.Range("M" + iRow + ":M" + sRow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("M" + iRow + ":M" + sRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("N" + iRow).Value = "荷待時間";
                ws.Cell("N" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("N" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("N" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("N" + iRow + ":N" + sRow).Merge();
                ws.Range("N" + iRow + ":N" + sRow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("N" + iRow + ":N" + sRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // This heading sits over column O, which the data rows fill from 附帯時間.
                ws.Cell("O" + iRow).Value = "附帯業務\r\n時間";
                ws.Cell("O" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("O" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("O" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("O" + iRow + ":O" + sRow).Merge();
                ws.Range("O" + iRow + ":O" + sRow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("O" + iRow + ":O" + sRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Cell("P" + iRow).Value = "その他";
                ws.Cell("P" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("P" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("P" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("P" + iRow + ":P" + sRow).Merge();
                ws.Range("P" + iRow + ":P" + sRow).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("P" + iRow + ":P" + sRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // This moves iRow to the second heading row, not to a data row. Every data row and
                // total row below advances it by one before writing, so nothing overwrites the
                // heading.
                iRow = iRow + 1;
                // Both starting values are replaced before they matter. The first pass of the loop
                // always has cnt == 0, so eDate is set from the first row's date before the first
                // comparison.
                DateTime sDate = DateTime.Now;
                DateTime eDate = DateTime.Now;
                // i is the running work total for the current group and is printed in J of that
                // group's total row. cnt counts rows in the current group, and 0 means the next
                // row opens a new one.
                int i = 0;
                int cnt = 0;
                // The accumulators come in pairs: one per group, cleared whenever a group opens,
                // and one for the whole run (named either without a suffix or with 2 or 3), which
                // only grows. sum_syakotu3 is the exception: it is per-group and holds an excess,
                // not a sum.
                int sum_roudou_jikan = 0;
                int sum_up8 = 0;
                int sum_syakotu = 0;
                int sum_dekakosoku = 0;
                int sum_syakotu2 = 0;
                int sum_up8_2 = 0;
                int sum_syakotu3 = 0;
                int sum_dekakosoku3 = 0;
                int sum_up8_3 = 0;
                int sum_dekakosoku2 = 0;
                int sum_holiday = 0;
                int sum_holiday3 = 0;
                int sum_overday = 0;
                int sum_overday3 = 0;
                int sum_bindtime = 0;
                int sum_bindtime3 = 0;
                int sum_resttime = 0;
                int sum_resttime3 = 0;
                int sum_loadtime = 0;
                int sum_loadingtime = 0;
                int sum_loadInoutTime = 0;
                int sum_sittingTime = 0;
                int sum_addTime = 0;
                int sum_loadtime3 = 0;
                int sum_loadingtime3 = 0;
                int sum_sittingTime3 = 0;
                int sum_addTime3 = 0;
                int sum_sonotaTime3 = 0;
                // file is only given a value by the using block at the end, which disposes it
                // when the block ends.
                MemoryStream file = default;
                string fnm;
                string outdir;
                // Select with an empty filter returns every row, sorted ascending by 日付. The
                // grouping below depends on this order, because a group closes on the first row
                // that matches its end date.
                foreach (System.Data.DataRow dr in dthantei.Select("", "日付"))
                {
                    // The date is read from the first column by position, while the sort uses 日付
                    // by name, so both must hold the same data for the grouping to be right.
                    // DateTime.Parse uses the current culture and throws FormatException on text
                    // it cannot read, which stops the whole report.
                    sDate = System.DateTime.Parse(dr[0].ToString());
                    // A group opens on the first row and on the row right after each group total.
                    // Its end date is the opening row's date plus six days. Only the per-group
                    // totals are cleared here; the run totals carry on.
                    if (cnt == 0)
                    {
                        eDate = sDate.AddDays(6);
                        i = 0;
                        sum_up8 = 0;
                        sum_dekakosoku = 0;
                        sum_holiday = 0;
                        sum_overday = 0;
                        sum_syakotu = 0;
                        sum_syakotu3 = 0;
                        sum_bindtime = 0;
                        sum_resttime = 0;
                        sum_loadtime = 0;
                        sum_loadingtime = 0;
                        sum_loadInoutTime = 0;
                        sum_sittingTime = 0;
                        sum_addTime = 0;
                    }

                    // The row index and the group count are advanced before anything is written,
                    // so the first data row lands on row 8.
                    iRow = iRow + 1;
                    cnt = cnt + 1;

                    // Every total in this method is built from the integers lib.CalcTPosM returns
                    // for each cell's text. Each value is converted once for the group sum and
                    // again for the run sum.
                    i = i + lib.CalcTPosM(dr["労働時間"].ToString());                       //週集計用
                    sum_roudou_jikan = sum_roudou_jikan + lib.CalcTPosM(dr["労働時間"].ToString());  //月集計用

                    // Each of these four columns feeds one per-group total and one run total, in
                    // the same paired pattern as above.
                    sum_up8 = sum_up8 + lib.CalcTPosM(dr["労働時間8H越え"].ToString());
                    sum_up8_2 = sum_up8_2 + lib.CalcTPosM(dr["労働時間8H越え"].ToString());
                    sum_dekakosoku = sum_dekakosoku + lib.CalcTPosM(dr["労働時間深夜"].ToString());
                    sum_dekakosoku3 = sum_dekakosoku3 + lib.CalcTPosM(dr["労働時間深夜"].ToString());
                    sum_holiday = sum_holiday + lib.CalcTPosM(dr["労働時間法定休日"].ToString());
                    sum_holiday3 = sum_holiday3 + lib.CalcTPosM(dr["労働時間法定休日"].ToString());
                    sum_overday = sum_overday + lib.CalcTPosM(dr["労働時間14H越え"].ToString());
                    sum_overday3 = sum_overday3 + lib.CalcTPosM(dr["労働時間14H越え"].ToString());

                    // sum_syakotu collects the group's work time with the 法定休日 part taken out, and
                    // sum_syakotu2 does the same across the whole run. For example, 労働時間 500 with
                    // 法定休日 120 adds 380 to both.
                    sum_syakotu = sum_syakotu + lib.CalcTPosM(dr["労働時間"].ToString()) - lib.CalcTPosM(dr["労働時間法定休日"].ToString()); ;
                    sum_syakotu2 = sum_syakotu2 + lib.CalcTPosM(dr["労働時間"].ToString()) - lib.CalcTPosM(dr["労働時間法定休日"].ToString()); ;

                    sum_bindtime = sum_bindtime + lib.CalcTPosM(dr["拘束時間Wなし"].ToString());    //週集計用
                    sum_bindtime3 = sum_bindtime3 + lib.CalcTPosM(dr["拘束時間Wなし"].ToString());  //月集計用

                    // The rest total feeds column K of both the group and month total rows.
                    sum_resttime = sum_resttime + lib.CalcTPosM(dr["休憩時間合計"].ToString());    //週集計用
                    sum_resttime3 = sum_resttime3 + lib.CalcTPosM(dr["休憩時間合計"].ToString());  //月集計用

                    // The per-group names for these five columns follow their headings: 荷積 to
                    // sum_loadtime, 荷卸 to sum_loadingtime, 荷待 to sum_loadInoutTime, 附帯 to
                    // sum_sittingTime, and その他 to sum_addTime.
                    sum_loadtime = sum_loadtime + lib.CalcTPosM(dr["荷積時間"].ToString());       //週集計用
                    sum_loadingtime = sum_loadingtime + lib.CalcTPosM(dr["荷卸時間"].ToString());
                    sum_loadInoutTime = sum_loadInoutTime + lib.CalcTPosM(dr["荷待時間"].ToString());
                    sum_sittingTime = sum_sittingTime + lib.CalcTPosM(dr["附帯時間"].ToString());
                    sum_addTime = sum_addTime + lib.CalcTPosM(dr["その他時間"].ToString());

                    // The run totals use names shifted from the per-group ones: sum_sittingTime3
                    // collects 荷待時間, sum_addTime3 collects 附帯時間 and sum_sonotaTime3 collects
                    // その他時間. These match the N, O and P headings where they are printed, so go by
                    // the column read, not the name.
                    sum_loadtime3 = sum_loadtime3 + lib.CalcTPosM(dr["荷積時間"].ToString());    //月集計用
                    sum_loadingtime3 = sum_loadingtime3 + lib.CalcTPosM(dr["荷卸時間"].ToString());
                    sum_sittingTime3 = sum_sittingTime3 + lib.CalcTPosM(dr["荷待時間"].ToString());
                    sum_addTime3 = sum_addTime3 + lib.CalcTPosM(dr["附帯時間"].ToString());
                    sum_sonotaTime3 = sum_sonotaTime3 + lib.CalcTPosM(dr["その他時間"].ToString());

                    // Day and weekday come from the parsed date, not from the table's text. "dd"
                    // gives a two-digit day, and "ddd" gives the current culture's abbreviated
                    // weekday name, so the weekday text depends on the machine's culture settings.
                    ws.Cell("B" + iRow).Value = sDate.ToString("dd");
                    ws.Cell("B" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("B" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("B" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("B" + iRow + ":B" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // The weekday cell gets the same centring and outline as the day cell, so the
                    // two columns look alike.
                    ws.Cell("C" + iRow).Value = sDate.ToString("ddd");
                    ws.Cell("C" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("C" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("C" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("C" + iRow + ":C" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // Columns D to P copy the table's text unchanged, so each time shows exactly
                    // as stored in dthantei. A DBNull value becomes an empty string through
                    // ToString.
                    ws.Cell("D" + iRow).Value = dr["運行"].ToString();
                    ws.Cell("D" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("D" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("D" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("D" + iRow + ":D" + iRow).Merge();
                    ws.Range("D" + iRow + ":D" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    ws.Cell("E" + iRow).Value = dr["始業時刻"].ToString();
                    ws.Cell("E" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("E" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("E" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("E" + iRow + ":E" + iRow).Merge();
                    ws.Range("E" + iRow + ":E" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    ws.Cell("F" + iRow).Value = dr["終業時刻"].ToString();
                    ws.Cell("F" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("F" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("F" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("F" + iRow + ":F" + iRow).Merge();
                    ws.Range("F" + iRow + ":F" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    ws.Cell("G" + iRow).Value = dr["出庫時刻"].ToString();
                    ws.Cell("G" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("G" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("G" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("G" + iRow + ":G" + iRow).Merge();
                    ws.Range("G" + iRow + ":G" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    ws.Cell("H" + iRow).Value = dr["帰庫時刻"].ToString();
                    ws.Cell("H" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("H" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("H" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("H" + iRow + ":H" + iRow).Merge();
                    ws.Range("H" + iRow + ":H" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    ws.Cell("I" + iRow).Value = dr["拘束時間Wなし"].ToString();
                    ws.Cell("I" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("I" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("I" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("I" + iRow + ":I" + iRow).Merge();
                    ws.Range("I" + iRow + ":I" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // From J onward each cell gets only an outline, with no merge. The columns J
                    // to P follow the headings: 労働時間, 休憩時間, 荷積, 荷卸, 荷待, 附帯 and その他.
                    ws.Cell("J" + iRow).Value = dr["労働時間"].ToString();
                    ws.Cell("J" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("J" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("J" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("J" + iRow + ":J" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Cell("K" + iRow).Value = dr["休憩時間合計"].ToString();
                    ws.Cell("K" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("K" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("K" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("K" + iRow + ":K" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Cell("L" + iRow).Value = dr["荷積時間"].ToString();
                    ws.Cell("L" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("L" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("L" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("L" + iRow + ":L" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Cell("M" + iRow).Value = dr["荷卸時間"].ToString();
                    ws.Cell("M" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("M" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("M" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("M" + iRow + ":M" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Cell("N" + iRow).Value = dr["荷待時間"].ToString();
                    ws.Cell("N" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("N" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("N" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("N" + iRow + ":N" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Cell("O" + iRow).Value = dr["附帯時間"].ToString();
                    ws.Cell("O" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("O" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("O" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("O" + iRow + ":O" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Cell("P" + iRow).Value = dr["その他時間"].ToString();
                    ws.Cell("P" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("P" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("P" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("P" + iRow + ":P" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // A group closes on the row whose date equals eDate exactly, compared as full
                    // DateTime values. With rows for days 1 to 10, the first group closes after
                    // day 7, and days 8 to 10 form a second group whose total is written after the
                    // loop. If no row falls on eDate, for example when day 7 is missing, the group
                    // keeps growing past it until the loop ends.
                    if (eDate == sDate)
                    {
                        // sum_syakotu3 becomes the group's excess above 2400 only when the total
                        // is strictly greater: 2500 gives 100, while 2400 or less leaves it at the
                        // 0 set when the group opened.
                        if (sum_syakotu > 2400)
                        {
                            sum_syakotu3 = sum_syakotu - 2400;
                        }
                        // The group's excess is added into two totals that carry across all
                        // groups.
                        sum_up8_3 = sum_up8_3 + sum_syakotu3;

                        sum_dekakosoku2 = sum_dekakosoku2 + sum_syakotu3;

                        // The total row goes on its own line directly under the group's last data
                        // row, which moves every later data row down by one.
                        iRow = iRow + 1;
                        // B:D is merged for the label. E to H stay empty but are still outlined
                        // and filled, so the green band spans the full table width.
                        ws.Cell("B" + iRow).Value = "週集計";
                        ws.Cell("B" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws.Cell("B" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Range("B" + iRow + ":D" + iRow).Merge();
                        ws.Range("B" + iRow + ":D" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("B" + iRow + ":D" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;

                        // These empty cells carry only borders and fill; no total is shown for the
                        // start, end, departure and return time columns.
                        ws.Cell("E" + iRow).Value = "";
                        ws.Cell("E" + iRow).Style.Font.SetFontSize(12);
                        ws.Cell("E" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("E" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("E" + iRow + ":E" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("E" + iRow + ":E" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;

                        ws.Cell("F" + iRow).Value = "";
                        ws.Cell("F" + iRow).Style.Font.SetFontSize(12);
                        ws.Cell("F" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("F" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("F" + iRow + ":F" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("F" + iRow + ":F" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;

                        ws.Cell("G" + iRow).Value = "";
                        ws.Cell("G" + iRow).Style.Font.SetFontSize(12);
                        ws.Cell("G" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("G" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("G" + iRow + ":G" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("G" + iRow + ":G" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;

                        ws.Cell("H" + iRow).Value = "";
                        ws.Cell("H" + iRow).Style.Font.SetFontSize(12);
                        ws.Cell("H" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("H" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("H" + iRow + ":H" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("H" + iRow + ":H" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        // Each total goes under its matching column: bind time in I, the group's
                        // work total i in J, rest in K, then 荷積, 荷卸, 荷待, 附帯 and その他 in L to P.
                        // lib.SetHHMM2 turns each one back into text.
                        ws.Cell("I" + iRow).Value = lib.SetHHMM2(sum_bindtime);
                        ws.Cell("I" + iRow).Style.Font.SetFontSize(12);
                        ws.Cell("I" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("I" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("I" + iRow + ":I" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("I" + iRow + ":I" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        // J shows i, which is cleared along with the other per-group totals at the
                        // start of each group.
                        ws.Cell("J" + iRow).Value = lib.SetHHMM2(i);
                        ws.Cell("J" + iRow).Style.Font.SetFontSize(12);
                        ws.Cell("J" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("J" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("J" + iRow + ":J" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("J" + iRow + ":J" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("K" + iRow).Value = lib.SetHHMM2(sum_resttime);
                        ws.Cell("K" + iRow).Style.Font.SetFontSize(12);
                        ws.Cell("K" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("K" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("K" + iRow + ":K" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("K" + iRow + ":K" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("L" + iRow).Value = lib.SetHHMM2(sum_loadtime);
                        ws.Cell("L" + iRow).Style.Font.SetFontSize(12);
                        ws.Cell("L" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("L" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("L" + iRow + ":L" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("L" + iRow + ":L" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("M" + iRow).Value = lib.SetHHMM2(sum_loadingtime);
                        ws.Cell("M" + iRow).Style.Font.SetFontSize(12);
                        ws.Cell("M" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("M" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("M" + iRow + ":M" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("M" + iRow + ":M" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("N" + iRow).Value = lib.SetHHMM2(sum_loadInoutTime);
                        ws.Cell("N" + iRow).Style.Font.SetFontSize(12);
                        ws.Cell("N" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("N" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("N" + iRow + ":N" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("N" + iRow + ":N" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("O" + iRow).Value = lib.SetHHMM2(sum_sittingTime);
                        ws.Cell("O" + iRow).Style.Font.SetFontSize(12);
                        ws.Cell("O" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("O" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("O" + iRow + ":O" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("O" + iRow + ":O" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        ws.Cell("P" + iRow).Value = lib.SetHHMM2(sum_addTime);
                        ws.Cell("P" + iRow).Style.Font.SetFontSize(12);
                        ws.Cell("P" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("P" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("P" + iRow + ":P" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        ws.Range("P" + iRow + ":P" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                        // Resetting cnt makes the next data row start a fresh week (cnt == 0 in the loop).
                        cnt = 0;
                    }
                }
                // After the loop, cnt is above zero only when the last group did not end on its
                // eDate, so this writes the total for that unfinished group. When the last row
                // closed a group, or the table is empty, nothing is written here.
                if (cnt > 0)
                {
                    sum_syakotu2 = sum_syakotu2 - sum_syakotu;
                    // This repeats the in-loop excess check for the unfinished group. sum_syakotu3
                    // was cleared when this group opened, so it stays 0 unless the partial total
                    // passes 2400.
                    if (sum_syakotu > 2400) { sum_syakotu3 = sum_syakotu - 2400; }


                    sum_up8_3 = sum_up8_3 + sum_syakotu3;

                    sum_dekakosoku2 = sum_dekakosoku2 + sum_syakotu3;

                    // This writes the same green row as the in-loop total, from the same per-group
                    // totals. Any change to one of the two copies needs the same change in the
                    // other.
                    iRow = iRow + 1;
                    ws.Cell("B" + iRow).Value = "週集計";
                    ws.Cell("B" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("B" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Range("B" + iRow + ":D" + iRow).Merge();
                    ws.Range("B" + iRow + ":D" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("B" + iRow + ":D" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;

                    ws.Cell("E" + iRow).Value = "";
                    ws.Cell("E" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("E" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("E" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("E" + iRow + ":E" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("E" + iRow + ":E" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;

                    ws.Cell("F" + iRow).Value = "";
                    ws.Cell("F" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("F" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("F" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("F" + iRow + ":F" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("F" + iRow + ":F" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;

                    ws.Cell("G" + iRow).Value = "";
                    ws.Cell("G" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("G" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("G" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("G" + iRow + ":G" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("G" + iRow + ":G" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;

                    ws.Cell("H" + iRow).Value = "";
                    ws.Cell("H" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("H" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("H" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("H" + iRow + ":H" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("H" + iRow + ":H" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("I" + iRow).Value = lib.SetHHMM2(sum_bindtime);
                    ws.Cell("I" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("I" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("I" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("I" + iRow + ":I" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("I" + iRow + ":I" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("J" + iRow).Value = lib.SetHHMM2(i);
                    ws.Cell("J" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("J" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("J" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("J" + iRow + ":J" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("J" + iRow + ":J" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("K" + iRow).Value = lib.SetHHMM2(sum_resttime);
                    ws.Cell("K" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("K" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("K" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("K" + iRow + ":K" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("K" + iRow + ":K" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("L" + iRow).Value = lib.SetHHMM2(sum_loadtime);
                    ws.Cell("L" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("L" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("L" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("L" + iRow + ":L" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("L" + iRow + ":L" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("M" + iRow).Value = lib.SetHHMM2(sum_loadingtime);
                    ws.Cell("M" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("M" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("M" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("M" + iRow + ":M" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("M" + iRow + ":M" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("N" + iRow).Value = lib.SetHHMM2(sum_loadInoutTime);
                    ws.Cell("N" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("N" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("N" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("N" + iRow + ":N" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("N" + iRow + ":N" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("O" + iRow).Value = lib.SetHHMM2(sum_sittingTime);
                    ws.Cell("O" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("O" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("O" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("O" + iRow + ":O" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("O" + iRow + ":O" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                    ws.Cell("P" + iRow).Value = lib.SetHHMM2(sum_addTime);
                    ws.Cell("P" + iRow).Style.Font.SetFontSize(12);
                    ws.Cell("P" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("P" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("P" + iRow + ":P" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    ws.Range("P" + iRow + ":P" + iRow).Style.Fill.BackgroundColor = XLColor.LightGreen;
                }
                // The month row is always written. With an empty table it lands on row 8, right
                // under the heading, and every total is whatever lib.SetHHMM2 gives for 0.
                iRow = iRow + 1;
                // The month row uses the same B:D merged label and E-to-H blank cells as the group
                // rows, but with a mauve fill so it stands apart from them.
                ws.Cell("B" + iRow).Value = "月集計";
                ws.Cell("B" + iRow).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + iRow + ":D" + iRow).Merge();
                ws.Range("B" + iRow + ":D" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("B" + iRow + ":D" + iRow).Style.Fill.BackgroundColor = XLColor.LightMauve;

                ws.Cell("E" + iRow).Value = "";
                ws.Cell("E" + iRow).Style.Font.SetFontSize(12);
                ws.Cell("E" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("E" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("E" + iRow + ":E" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("E" + iRow + ":E" + iRow).Style.Fill.BackgroundColor = XLColor.LightMauve;

                ws.Cell("F" + iRow).Value = "";
                ws.Cell("F" + iRow).Style.Font.SetFontSize(12);
                ws.Cell("F" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("F" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("F" + iRow + ":F" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("F" + iRow + ":F" + iRow).Style.Fill.BackgroundColor = XLColor.LightMauve;

                ws.Cell("G" + iRow).Value = "";
                ws.Cell("G" + iRow).Style.Font.SetFontSize(12);
                ws.Cell("G" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("G" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("G" + iRow + ":G" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("G" + iRow + ":G" + iRow).Style.Fill.BackgroundColor = XLColor.LightMauve;

                ws.Cell("H" + iRow).Value = "";
                ws.Cell("H" + iRow).Style.Font.SetFontSize(12);
                ws.Cell("H" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("H" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("H" + iRow + ":H" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("H" + iRow + ":H" + iRow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("I" + iRow).Value = lib.SetHHMM2(sum_bindtime3);
                ws.Cell("I" + iRow).Style.Font.SetFontSize(12);
                ws.Cell("I" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("I" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("I" + iRow + ":I" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("I" + iRow + ":I" + iRow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                // sum_roudou_jikan is the sum over every data row, so it equals the sum of all J
                // values in the group total rows above it.
                ws.Cell("J" + iRow).Value = lib.SetHHMM2(sum_roudou_jikan);
                ws.Cell("J" + iRow).Style.Font.SetFontSize(12);
                ws.Cell("J" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("J" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("J" + iRow + ":J" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("J" + iRow + ":J" + iRow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("K" + iRow).Value = lib.SetHHMM2(sum_resttime3);
                ws.Cell("K" + iRow).Style.Font.SetFontSize(12);
                ws.Cell("K" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("K" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("K" + iRow + ":K" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("K" + iRow + ":K" + iRow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("L" + iRow).Value = lib.SetHHMM2(sum_loadtime3);
                ws.Cell("L" + iRow).Style.Font.SetFontSize(12);
                ws.Cell("L" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("L" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("L" + iRow + ":L" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("L" + iRow + ":L" + iRow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("M" + iRow).Value = lib.SetHHMM2(sum_loadingtime3);
                ws.Cell("M" + iRow).Style.Font.SetFontSize(12);
                ws.Cell("M" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("M" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("M" + iRow + ":M" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("M" + iRow + ":M" + iRow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                // N prints sum_sittingTime3, which holds the run's 荷待時間 total despite its name.
                ws.Cell("N" + iRow).Value = lib.SetHHMM2(sum_sittingTime3);
                ws.Cell("N" + iRow).Style.Font.SetFontSize(12);
                ws.Cell("N" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("N" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("N" + iRow + ":N" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("N" + iRow + ":N" + iRow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("O" + iRow).Value = lib.SetHHMM2(sum_addTime3);
                ws.Cell("O" + iRow).Style.Font.SetFontSize(12);
                ws.Cell("O" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("O" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("O" + iRow + ":O" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("O" + iRow + ":O" + iRow).Style.Fill.BackgroundColor = XLColor.LightMauve;
                ws.Cell("P" + iRow).Value = lib.SetHHMM2(sum_sonotaTime3);
                ws.Cell("P" + iRow).Style.Font.SetFontSize(12);
                ws.Cell("P" + iRow).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("P" + iRow).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("P" + iRow + ":P" + iRow).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                ws.Range("P" + iRow + ":P" + iRow).Style.Fill.BackgroundColor = XLColor.LightMauve;

                // The workbook is first written into an in-memory stream and then saved again to a
                // file under outdir. The stream is disposed when the using block ends.
                using (file = new MemoryStream())
                {
                    // This save writes to memory only; the file on disk is produced by the second
                    // SaveAs below.
                    wb.SaveAs(file);

                    // The file name is the report title, the driver's name from TBUnm and today's
                    // date as yyyyMMdd, so two runs for the same driver on the same day produce
                    // the same name. The driver's name goes into the path unchanged, so characters
                    // not allowed in file names can make SaveAs throw.
                    fnm = "労働時間明細表" + TBUnm.Text + "_" + System.DateTime.Now.ToString("yyyyMMdd") + ".xlsx";
                    outdir = TBoutdir.Text;
                    // A missing trailing backslash is added both to the path used here and to
                    // TBoutdir.Text, so the box shows the completed folder afterwards. An empty
                    // box becomes a lone backslash.
                    if (!outdir.EndsWith(@"\"))
                    {
                        outdir = outdir + @"\";
                        TBoutdir.Text = outdir;
                    }
                    // This is the only write to disk. A folder that does not exist, or a file held
                    // open elsewhere, throws here and is reported by the catch.
                    wb.SaveAs(outdir + fnm);
                    // The confirmation names only the file, not the folder it was written to.
                    MessageBox.Show("ダウンロードフォルダーに保存しました。 " + fnm, "お知らせ", MessageBoxButton.OK, MessageBoxImage.Information);
                }

            }
            catch (Exception ex)
            {
                // Only ex.Message is shown, without the exception type or stack, and the method
                // then returns normally with nothing logged.
                MessageBox.Show(ex.Message, "作成できません", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
