/*
 * Builds a yearly and period-limit violation report as an Excel sheet for the driver and
 * organisation entered on the Hantei window, then saves it to the folder named in TBoutdir.
 * PrintErrorY first requires four text boxes to be filled. It then reads Errorlist rows from a
 * fresh EF context, filtered by TBsono, the fiscal year taken from TByst and error kind "Y", and
 * copies them into the shared DataTable dtberror. The worksheet is laid out as a title row, a
 * small label block, one column-title row and one row per dtberror record. It uses the class
 * fields dtberror, ent, Errorlists and strTypeMode, so dtberror must already have every column
 * named below. Errors after the fiscal-year extraction end in a message box rather than escaping
 * the method.
 */
#pragma warning disable CS8600, CS8602, CS8603, CS8629, CS8618, CS8625, CS8622, CS8618, CS8604, CS8601

using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Adoms;
using ClosedXML.Excel;
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;
using System.Net.Mail;
using System.Data;

namespace ADOMS
{
    public partial class Hantei : System.Windows.Window
    {

        /// <summary>
        /// Produces the report from current window state only; it takes no arguments and returns
        /// nothing, signalling success or failure solely through message boxes.
        /// </summary>
        private void PrintErrorY()
        {
            // Each guard compares against the exact empty string, so text made only of spaces
            // passes and reaches the query and the sheet unchanged; the first empty box found
            // stops the method before any data is touched.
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

            // Takes the first four characters of TByst as the fiscal-year key, e.g. "2023/04/01"
            // yields "2023". This runs before the try, so a TByst shorter than four characters
            // throws out of the method instead of reaching the error message box.
            string strNendo = TByst.Text.Substring(0, 4);
            try
            {
                // Empties the shared table so rows from an earlier run of this method do not
                // reappear in the new sheet.
                dtberror.Clear();

                // A non-numeric TBsono throws FormatException here, which the outer catch shows
                // under the title "作成できません".
                int intSono = int.Parse(TBsono.Text);

                // Replaces the class-level context with a new one on every call, so the query
                // below reads current database state rather than entities tracked by an earlier
                // context.
                ent = new Adoms.Context();
                // Three conditions must all match: the number, the fiscal-year string and errkbn
                // "Y". The ordering by hi then hino only fixes the order rows enter dtberror; the
                // sheet is re-sorted later by driver name and date.
                Errorlists = ent.Errorlist.Where(t => t.Sono.Equals(intSono) && t.nendo.Equals(strNendo) && t.errkbn.Equals("Y")).OrderBy(t => t.hi).ThenBy(t => t.hino).ToList();
                foreach (Errorlist item in Errorlists)
                {
                    DataRow dtrerr = dtberror.NewRow();
                    // Round-trips hi through its string form, so parsing depends on the current
                    // culture accepting the format ToString produced; a failure here aborts the
                    // whole report via the outer catch.
                    DateTime dttest = DateTime.Parse(item.hi.ToString());
                    dtrerr["configno"] = item.configno;
                    // Stores the date as zero-padded "yyyy/MM/dd" text, e.g. 2024-03-05 becomes
                    // "2024/03/05". If the column holds text, sorting on it later puts dates in
                    // calendar order because each part has a fixed width.
                    dtrerr["発生日"] = dttest.ToString("yyyy/MM/dd");
                    dtrerr["発生時刻"] = item.sthhmm;
                    dtrerr["違反内容"] = item.errornm;

                    // 違反 and 努力義務 are copied as they are and printed unformatted in columns G and
                    // H.
                    dtrerr["違反"] = item.ihan;
                    dtrerr["努力義務"] = item.doryoku;
                    dtrerr["項目1"] = item.nm1;

                    dtrerr["項目2"] = item.nm2;
                    dtrerr["symbol"] = item.symbol;
                    // hino is kept in the 運行 column but is not written to the sheet below.
                    dtrerr["運行"] = item.hino;

                    // 事業場名 and 発生年度 are stored in the table but not printed in the per-record
                    // rows.
                    dtrerr["事業場名"] = item.jnm;
                    dtrerr["運転者ID"] = item.uid;
                    dtrerr["運転者名"] = item.unm;
                    dtrerr["発生年度"] = item.nendo;
                    // A row must be added to the table to take part in the Select used for the
                    // output loop; NewRow alone does not attach it.
                    dtberror.Rows.Add(dtrerr);
                }


                var wb = new XLWorkbook();
                IXLWorksheet worksheet;
                // The sheet name is also used as the print header title below.
                worksheet = wb.Worksheets.Add("期間限度・年限度違反表");


                // rowH is the row currently being written; rowT marks the bottom row of the
                // column-title band, used as the end of each vertical merge.
                int rowH = 0;
                int rowT = 0;

                rowH = rowH + 1;
                worksheet.PageSetup.PaperSize = XLPaperSize.A4Paper;
                worksheet.PageSetup.PageOrientation = XLPageOrientation.Landscape;
                worksheet.PageSetup.Margins.Left = 0.5;
                worksheet.PageSetup.Margins.Right = 0.5;
                worksheet.PageSetup.Header.Center.AddText("期間限度・年限度違反表");
                // "&P/&N" prints as current page over total pages and "&D &T" as print date and
                // time, both expanded by Excel at print time.
                worksheet.PageSetup.Header.Left.AddText("&P/&N");
                worksheet.PageSetup.Header.Right.AddText("&D &T");
                // 標準書体を設定
                worksheet.Style.Font.FontName = "Meiryo UI";
                // 枠線を隠す
                worksheet.ShowGridLines = false;
                // Column C is kept narrow because it holds the short "No." value; the rest use a
                // common width, with F widest for violation text and E wider for the second item
                // name.
                worksheet.Column("A").Width = 14.2;
                worksheet.Column("B").Width = 14.2;
                worksheet.Column("C").Width = 5.2;
                worksheet.Column("D").Width = 14.2;
                worksheet.Column("E").Width = 20.2;
                worksheet.Column("F").Width = 30.2;
                worksheet.Column("G").Width = 14.2;
                worksheet.Column("H").Width = 14.2;
                worksheet.Column("I").Width = 14.2;
                worksheet.Column("J").Width = 14.2;
                worksheet.Column("K").Width = 14.2;
                worksheet.Column("L").Width = 14.2;
                worksheet.Column("M").Width = 14.2;
                worksheet.Column("N").Width = 14.2;
                worksheet.Column("O").Width = 14.2;
                worksheet.Column("P").Width = 14.2;
                worksheet.Column("Q").Width = 14.2;
                worksheet.Column("R").Width = 14.2;
                worksheet.Column("S").Width = 14.2;
                worksheet.Column("T").Width = 14.2;
                worksheet.Column("U").Width = 14.2;
                worksheet.Column("V").Width = 14.2;
                worksheet.Column("W").Width = 14.2;
                worksheet.Column("X").Width = 14.2;
                worksheet.Column("Y").Width = 14.2;
                worksheet.Column("Z").Width = 14.2;
                worksheet.Column("AA").Width = 14.2;
                worksheet.Column("AB").Width = 14.2;
                worksheet.Column("AC").Width = 14.2;
                worksheet.Column("AD").Width = 14.2;
                worksheet.Column("AE").Width = 14.2;
                worksheet.Column("AF").Width = 14.2;
                worksheet.Column("AG").Width = 14.2;
                worksheet.Column("AH").Width = 14.2;
                worksheet.Column("AI").Width = 14.2;
                worksheet.Column("AJ").Width = 14.2;
                worksheet.Column("AK").Width = 14.2;
                worksheet.Column("AL").Width = 14.2;
                worksheet.Column("AM").Width = 14.2;
                worksheet.Column("AN").Width = 14.2;
                worksheet.Column("AO").Width = 14.2;
                worksheet.Column("AP").Width = 14.2;
                worksheet.Column("AQ").Width = 14.2;
                worksheet.Column("AR").Width = 14.2;
                worksheet.Column("AS").Width = 14.2;
                worksheet.Column("AT").Width = 14.2;
                worksheet.Column("AU").Width = 14.2;
                worksheet.Column("AV").Width = 14.2;
                worksheet.Column("AW").Width = 14.2;
                worksheet.Column("AX").Width = 14.2;
                worksheet.Column("AY").Width = 14.2;
                worksheet.Column("AZ").Width = 14.2;


                //ヘッダー
                rowH = 1;
                // Resets rowH to 1 so the title lands in B1 regardless of the earlier increment.
                worksheet.Cell("B" + rowH).Value = "期間限度・年限度違反表";
                worksheet.Cell("B" + rowH).Style.Font.SetBold(false).Font.SetFontSize(16);
                // The creation timestamp goes to K1, the rightmost printed column, and is
                // right-aligned so it sits at the sheet's right edge.
                worksheet.Cell("K" + rowH).Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                worksheet.Cell("K" + rowH).Style.Font.SetBold(false).Font.SetFontSize(11);
                worksheet.Cell("K" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;

                //項目部分
                rowH = rowH + 1;
                // Leaves row 2 blank, so the label block starts at row 3 with the organisation
                // name.
                rowH = rowH + 1;
                worksheet.Cell("B" + rowH).Value = "事業場";
                worksheet.Cell("B" + rowH).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("B" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                // Each label spans B:C with a light fill and a thin outline, while its value sits
                // in D; the same pattern repeats for each label row.
                worksheet.Range("B" + rowH + ":C" + rowH).Merge();
                worksheet.Range("B" + rowH + ":C" + rowH).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("B" + rowH + ":C" + rowH).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The organisation text is written as entered, already known to be non-empty from
                // the guard at the top.
                worksheet.Cell("D" + rowH).Value = TBSosikinm.Text;
                worksheet.Cell("D" + rowH).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("D" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("D" + rowH + ":D" + rowH).Merge();
                worksheet.Range("D" + rowH + ":D" + rowH).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                rowH = rowH + 1;
                worksheet.Cell("B" + rowH).Value = "起算日";
                worksheet.Cell("B" + rowH).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("B" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("B" + rowH + ":C" + rowH).Merge();
                worksheet.Range("B" + rowH + ":C" + rowH).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("B" + rowH + ":C" + rowH).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // TBkisanbi is not checked by the guards, so an empty value simply prints an empty
                // cell in row 4.
                worksheet.Cell("D" + rowH).Value = TBkisanbi.Text;
                worksheet.Cell("D" + rowH).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("D" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("D" + rowH + ":D" + rowH).Merge();
                worksheet.Range("D" + rowH + ":D" + rowH).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Only in "bu" mode is an extra row 5 added for the crew type. This shifts every
                // later row down by one, and its value is merged across D:E because the text can
                // be longer. A null TBjmtype.Content would throw here and be reported by the outer
                // catch.
                if (strTypeMode == "bu")
                {
                    rowH = rowH + 1;
                    worksheet.Cell("B" + rowH).Value = "乗務形態";
                    worksheet.Cell("B" + rowH).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("B" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Range("B" + rowH + ":C" + rowH).Merge();
                    worksheet.Range("B" + rowH + ":C" + rowH).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    worksheet.Range("B" + rowH + ":C" + rowH).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // Uses Content rather than Text, so the value comes from a content control;
                    // whatever object it holds is printed through its ToString.
                    worksheet.Cell("D" + rowH).Value = TBjmtype.Content.ToString();
                    worksheet.Cell("D" + rowH).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("D" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Range("D" + rowH + ":E" + rowH).Merge();
                    worksheet.Range("D" + rowH + ":E" + rowH).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                }

                // Skips two blank rows before the column titles: without "bu" the titles land on
                // row 7 (4+3), with "bu" on row 8 (5+3).
                rowH = rowH + 1;
                rowH = rowH + 1;
                rowH = rowH + 1;
                // Setting rowT equal to rowH makes each title merge a single row tall; moving rowT
                // further down would make every title cell span several rows.
                rowT = rowH;
                worksheet.Cell("A" + rowH).Value = "運転者ID";
                worksheet.Cell("A" + rowH).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("A" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("A" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("A" + rowH + ":A" + rowT).Merge();
                worksheet.Range("A" + rowH + ":A" + rowT).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("A" + rowH + ":A" + rowT).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet.Cell("B" + rowH).Value = "運転者氏名";
                worksheet.Cell("B" + rowH).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("B" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("B" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("B" + rowH + ":B" + rowT).Merge();
                worksheet.Range("B" + rowH + ":B" + rowT).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("B" + rowH + ":B" + rowT).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet.Cell("C" + rowH).Value = "No.";
                worksheet.Cell("C" + rowH).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("C" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("C" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("C" + rowH + ":C" + rowT).Merge();
                worksheet.Range("C" + rowH + ":C" + rowT).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("C" + rowH + ":C" + rowT).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet.Cell("D" + rowH).Value = "項目";
                worksheet.Cell("D" + rowH).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("D" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("D" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                // The 項目 title is merged over D:E because data rows place item 1 in D and item 2
                // in E beneath it.
                worksheet.Range("D" + rowH + ":E" + rowT).Merge();
                worksheet.Range("D" + rowH + ":E" + rowT).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("D" + rowH + ":E" + rowT).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet.Cell("F" + rowH).Value = "違反内容";
                worksheet.Cell("F" + rowH).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("F" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("F" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("F" + rowH + ":F" + rowT).Merge();
                worksheet.Range("F" + rowH + ":F" + rowT).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("F" + rowH + ":F" + rowT).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet.Cell("G" + rowH).Value = "違反";
                worksheet.Cell("G" + rowH).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("G" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("G" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("G" + rowH + ":G" + rowT).Merge();
                worksheet.Range("G" + rowH + ":G" + rowT).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("G" + rowH + ":G" + rowT).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet.Cell("H" + rowH).Value = "努力義務";
                worksheet.Cell("H" + rowH).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("H" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("H" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("H" + rowH + ":H" + rowT).Merge();
                worksheet.Range("H" + rowH + ":H" + rowT).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("H" + rowH + ":H" + rowT).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet.Cell("I" + rowH).Value = "日";
                worksheet.Cell("I" + rowH).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("I" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("I" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("I" + rowH + ":I" + rowT).Merge();
                worksheet.Range("I" + rowH + ":I" + rowT).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("I" + rowH + ":I" + rowT).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet.Cell("J" + rowH).Value = "発生時刻";
                worksheet.Cell("J" + rowH).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("J" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("J" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("J" + rowH + ":J" + rowT).Merge();
                worksheet.Range("J" + rowH + ":J" + rowT).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("J" + rowH + ":J" + rowT).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // The 判定 column is filled from the symbol field of each record.
                worksheet.Cell("K" + rowH).Value = "判定";
                worksheet.Cell("K" + rowH).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("K" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("K" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                worksheet.Range("K" + rowH + ":K" + rowT).Merge();
                worksheet.Range("K" + rowH + ":K" + rowT).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("K" + rowH + ":K" + rowT).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // An empty filter string selects every row, and the sort string orders them by
                // driver name and then by the date text. This sort, not the database ordering,
                // decides the order of lines in the sheet. An empty result leaves just the title
                // rows.
                foreach (DataRow dr in dtberror.Select("", "運転者名,発生日"))
                {
                    // Each record takes the next row under the title row, e.g. the first record
                    // goes to row 8 without "bu" and row 9 with it.
                    rowH = rowH + 1;
                    // ToString on each field turns DBNull into an empty string, so missing values
                    // print as blank cells rather than failing.
                    worksheet.Cell("A" + rowH).Value = dr["運転者ID"].ToString();
                    worksheet.Cell("A" + rowH).Style.Font.SetFontSize(12);
                    worksheet.Cell("A" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("A" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("A" + rowH + ":A" + rowH).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    worksheet.Cell("B" + rowH).Value = dr["運転者名"].ToString();
                    worksheet.Cell("B" + rowH).Style.Font.SetFontSize(12);
                    worksheet.Cell("B" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("B" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("B" + rowH + ":B" + rowH).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // configno fills the narrow "No." column C.
                    worksheet.Cell("C" + rowH).Value = dr["configno"].ToString();
                    worksheet.Cell("C" + rowH).Style.Font.SetFontSize(12);
                    worksheet.Cell("C" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("C" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("C" + rowH + ":C" + rowH).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // Item 1 and item 2 go to separate cells D and E, which together sit under the
                    // merged 項目 title.
                    worksheet.Cell("D" + rowH).Value = dr["項目1"].ToString();
                    worksheet.Cell("D" + rowH).Style.Font.SetFontSize(12);
                    worksheet.Cell("D" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("D" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("D" + rowH + ":D" + rowH).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    worksheet.Cell("E" + rowH).Value = dr["項目2"].ToString();
                    worksheet.Cell("E" + rowH).Style.Font.SetFontSize(12);
                    worksheet.Cell("E" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("E" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("E" + rowH + ":E" + rowH).Merge();
                    worksheet.Range("E" + rowH + ":E" + rowH).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    worksheet.Cell("F" + rowH).Value = dr["違反内容"].ToString();
                    worksheet.Cell("F" + rowH).Style.Font.SetFontSize(12);
                    worksheet.Cell("F" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("F" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("F" + rowH + ":F" + rowH).Merge();
                    worksheet.Range("F" + rowH + ":F" + rowH).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    worksheet.Cell("G" + rowH).Value = dr["違反"].ToString();
                    worksheet.Cell("G" + rowH).Style.Font.SetFontSize(12);
                    worksheet.Cell("G" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("G" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("G" + rowH + ":G" + rowH).Merge();
                    worksheet.Range("G" + rowH + ":G" + rowH).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    worksheet.Cell("H" + rowH).Value = dr["努力義務"].ToString();
                    worksheet.Cell("H" + rowH).Style.Font.SetFontSize(12);
                    worksheet.Cell("H" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("H" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("H" + rowH + ":H" + rowH).Merge();
                    worksheet.Range("H" + rowH + ":H" + rowH).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // The date text built earlier is written as a string, so Excel treats it as
                    // text rather than as a date value.
                    worksheet.Cell("I" + rowH).Value = dr["発生日"].ToString();
                    worksheet.Cell("I" + rowH).Style.Font.SetFontSize(12);
                    worksheet.Cell("I" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("I" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("I" + rowH + ":I" + rowH).Merge();
                    worksheet.Range("I" + rowH + ":I" + rowH).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    worksheet.Cell("J" + rowH).Value = dr["発生時刻"].ToString();
                    worksheet.Cell("J" + rowH).Style.Font.SetFontSize(12);
                    worksheet.Cell("J" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("J" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("J" + rowH + ":J" + rowH).Merge();
                    worksheet.Range("J" + rowH + ":J" + rowH).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // symbol is written under 判定, so whatever marker the record carries is shown
                    // as the judgement.
                    worksheet.Cell("K" + rowH).Value = dr["symbol"].ToString();
                    worksheet.Cell("K" + rowH).Style.Font.SetFontSize(12);
                    worksheet.Cell("K" + rowH).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("K" + rowH).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Range("K" + rowH + ":K" + rowH).Merge();
                    worksheet.Range("K" + rowH + ":K" + rowH).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                }

                // The stream is created before the inner try so the finally block can always
                // dispose of it, even if saving fails.
                MemoryStream stream = new MemoryStream();
                try
                {

                    // Serialises the workbook into memory first; an exception here skips the file
                    // write and goes to the outer catch.
                    wb.SaveAs(stream);

                    // File name is the fixed report title, the driver name and today's date, e.g.
                    // "期間限度・年限度違反表_<driver>_20240305.xlsx". A driver name containing characters
                    // the file system rejects makes the save below fail and be reported by the
                    // outer catch.
                    string str = "期間限度・年限度違反表_" + TBUnm.Text + "_" + DateTime.Now.ToString("yyyyMMdd") + ".xlsx";

                    string outdir = TBoutdir.Text;
                    // Makes sure the folder path ends in a backslash before the file name is
                    // appended, e.g. "C:\out" becomes "C:\out\". The corrected value is written
                    // back to the text box so later runs see the normalised path.
                    if (!outdir.EndsWith("\\"))
                    {
                        outdir = outdir + "\\";
                        TBoutdir.Text = outdir;
                    }

                    // The actual output location is the TBoutdir folder plus the generated name,
                    // so two runs on the same day for the same driver target the same path.
                    wb.SaveAs(outdir + str);
                    // The message includes only the file name, not the folder it was written to.
                    MessageBox.Show("ダウンロードフォルダーに保存しました。 " + str, "お知らせ", MessageBoxButton.OK, MessageBoxImage.Information);

                }
                finally
                {
                    // The stream is disposed whether or not the saves succeeded; exceptions still
                    // propagate to the outer catch after this runs.
                    if (stream != null)
                    {
                        stream.Dispose();
                    }
                }


            }
            catch (System.Exception er)
            {
                // Any failure in the query, row copying, sheet layout or saving is shown with its
                // exception message. dtberror may be left partly filled, but the next call clears
                // it first.
                MessageBox.Show(er.Message, "作成できません", MessageBoxButton.OK, MessageBoxImage.Error);

            }

        }

    }
}
