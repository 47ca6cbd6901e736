/*
 * Builds a yearly driving-time workbook with ClosedXML that splits a driver's time into 13
 * numbered four-week periods, and passes each limit breach it finds to lib.InsertErrorlist. After
 * three required text boxes are checked, it writes a header block and one heading row, then loads
 * drivers for the TBsono value from the database into the shared dtuntensya table. For each driver
 * it sums that driver's rows from the already filled dthantei table per period and runs the period
 * and yearly checks. It then writes two sheet rows per driver: four-week totals with year total
 * and over-limit count, then weekly averages. The workbook is saved into the TBoutdir folder, and
 * any exception ends the run with one error box.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.IO;
using System.Data;

using System.Data.SqlTypes;
using System.Windows.Threading;
using System.Windows.Automation.Peers;
using ClosedXML.Excel;
using Adoms;

namespace ADOMS
{
    public partial class Hantei : Window
    {
        #region 臨時改善基準告示用帳票 -1- 
        /// <summary>
        /// Reads form controls directly and has no return value; its results are the saved file,
        /// the InsertErrorlist calls and message boxes. It needs strTypeMode, the CHksencyo check
        /// box, TBsono, TBkisanbi, TBUnm and TBoutdir set beforehand. dthantei must already hold
        /// rows with the columns 週, 運転者ID, 日付 and 運転時間合計, because this method only reads it and
        /// never fills it.
        /// </summary>
        private void PrintUntenYw()
        {
            #region 入力チェック

            // 1)会社名入力区分must
            if (TBSosikinm.Text == "")
            {
                // Validation stops at the first empty field, so the user sees one warning per
                // attempt. Nothing has been built yet when it returns. Only an exactly empty
                // string is rejected, so text made of spaces passes this check.
                MessageBox.Show("会社名を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // 2)開始日入力区分must
            if (TBmst.Text == "")
            {
                MessageBox.Show("開始日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // 3)終了日入力区分must
            if (TBmed.Text == "")
            {
                // These checks only test for emptiness. The dates actually parsed below come from
                // TByst and TByed, and a bad value in either is reported by the catch at the end
                // rather than by a warning here.
                MessageBox.Show("終了日を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }               
            #endregion

            // Everything from parsing to saving runs inside this try. A parse error, a query
            // failure or a file write error all end in the same message box at the bottom, which
            // shows the exception message.
            try
            {
                int int_year = 0;
                 // Indexed by period number 1 to 13. Slot 0 stays null and is never read, so any
                 // new code that indexes this array must also start from 1.
                 var intWeek = new string[14];

                // dts is used as the date argument only for the yearly and count-based
                // InsertErrorlist entries further down. DateTime.Parse follows the current
                // culture, so TByed must be in a format that culture accepts.
                DateTime dts = DateTime.Parse(TByed.Text);
                // saisinbi starts as the TByst date and is overwritten by the 日付 of every dthantei
                // row read in the sum loop. The four-week entries therefore carry the latest date
                // seen so far. A period with no rows keeps the date from an earlier period or from
                // the previous driver.
                DateTime saisinbi = DateTime.Parse(TByst.Text);

                #region タイトル
                // Takes the first four characters of TByst as the year, so the text must start
                // with four digits, as in a yyyy/MM/dd value. A string shorter than four
                // characters throws ArgumentOutOfRangeException, which the outer catch reports.
                int_year = int.Parse(TByst.Text.Substring(0, 4));
                int.Parse(TByst.Text.Substring(5, 2));
                // Year is the four-digit text passed as the fourth argument of every
                // InsertErrorlist call in this method.
                string Year = int_year.ToString("0000");
                #endregion

                //シートの追加
                var wb1 = new XLWorkbook();
                // Only this one sheet is created. Its name is reused as the page header text and
                // as the start of the output file name.
                var worksheet = wb1.Worksheets.Add("運転時間年間表（４週区切）");


                // int_gyo is the current 1-based sheet row and is moved forward by hand
                // throughout. Every cell address below is built from it, so an extra or missing
                // increment shifts all later rows.
                int int_gyo = 0;
                // int_koumoku is the period index of the sum loop. It is reset to 1 for each
                // driver by the loop header.
                int int_koumoku = 0;

                // Fills the period labels "1" to "13". The same strings serve as heading text and
                // as the 週 filter value in the dthantei query, so they must match how that column
                // is stored.
                for (int i = 1; i <= 13; i++)
                {
                    intWeek[i] = i.ToString();
                }
                #region 改ページ設定
                int_gyo++;
                // Page setup only affects printing and the page header. It sets A4 landscape with
                // half-unit left and right margins.
                worksheet.PageSetup.PaperSize = XLPaperSize.A4Paper;
                worksheet.PageSetup.PageOrientation = XLPageOrientation.Landscape;
                worksheet.PageSetup.Margins.Left = 0.5D;
                worksheet.PageSetup.Margins.Right = 0.5D;
                worksheet.PageSetup.Header.Center.AddText("運転時間年間表（４週区切）", XLHFOccurrence.AllPages); //ヘッダー
                // &P, &N, &D and &T are Excel header codes. Excel fills them in with the page
                // number, page count, date and time when the sheet is printed or previewed.
                worksheet.PageSetup.Header.Left.AddText("&P/&N", XLHFOccurrence.AllPages);//ページ/総ページ数
                worksheet.PageSetup.Header.Right.AddText("&D &T", XLHFOccurrence.AllPages);//日付

                // Set on the sheet-wide style, so every cell written later uses this font.
                // Per-cell font sizes below change only the size.
                worksheet.Style.Font.FontName = "Meiryo UI";

                #endregion

                worksheet.ShowGridLines = false; // シート内のGridLineを非表示

                #region 列幅設定
                // 列幅
                worksheet.Column("A").Width = 14.2;  // A列
                // Columns A to P and R to AZ all get 14.2. Q is set to 20.2; it carries the
                // creation timestamp in row 1 and the year over-limit count for each driver.
                worksheet.Column("B").Width = 14.2;  // B列
                worksheet.Column("C").Width = 14.2;  // C列
                worksheet.Column("D").Width = 14.2;  // D列
                worksheet.Column("E").Width = 14.2;  // E列
                worksheet.Column("F").Width = 14.2;  // F列
                worksheet.Column("G").Width = 14.2;  // G列
                worksheet.Column("H").Width = 14.2;  // H列
                worksheet.Column("I").Width = 14.2;  // I列
                worksheet.Column("J").Width = 14.2;  // J列
                worksheet.Column("K").Width = 14.2;  // K列
                worksheet.Column("L").Width = 14.2;  // L列
                worksheet.Column("M").Width = 14.2;  // M列
                worksheet.Column("N").Width = 14.2;  // N列
                worksheet.Column("O").Width = 14.2;  // O列
                worksheet.Column("P").Width = 14.2;  // P列
                worksheet.Column("Q").Width = 20.2;  // Q列
                worksheet.Column("R").Width = 14.2;  // R列
                worksheet.Column("S").Width = 14.2;  // S列
                worksheet.Column("T").Width = 14.2;  // T列
                worksheet.Column("U").Width = 14.2;  // U列
                worksheet.Column("V").Width = 14.2;  // V列
                worksheet.Column("W").Width = 14.2;  // W列
                worksheet.Column("X").Width = 14.2;  // X列
                worksheet.Column("Y").Width = 14.2;  // Y列
                worksheet.Column("Z").Width = 14.2;  // Z列
                worksheet.Column("AA").Width = 14.2;  // AA列
                worksheet.Column("AB").Width = 14.2;  // AB列
                worksheet.Column("AC").Width = 14.2;  // AC列
                worksheet.Column("AD").Width = 14.2;  // AD列
                worksheet.Column("AE").Width = 14.2;  // AE列
                worksheet.Column("AF").Width = 14.2;  // AF列
                worksheet.Column("AG").Width = 14.2;  // AG列
                worksheet.Column("AH").Width = 14.2;  // AH列
                worksheet.Column("AI").Width = 14.2;  // AI列
                worksheet.Column("AJ").Width = 14.2;  // AJ列
                worksheet.Column("AK").Width = 14.2;  // AK列
                worksheet.Column("AL").Width = 14.2;  // AL列
                worksheet.Column("AM").Width = 14.2;  // AM列
                worksheet.Column("AN").Width = 14.2;  // AN列
                worksheet.Column("AO").Width = 14.2;  // AO列
                worksheet.Column("AP").Width = 14.2;  // AP列
                worksheet.Column("AQ").Width = 14.2;  // AQ列
                worksheet.Column("AR").Width = 14.2;  // AR列
                worksheet.Column("AS").Width = 14.2;  // AS列
                worksheet.Column("AT").Width = 14.2;  // AT列
                worksheet.Column("AU").Width = 14.2;  // AU列
                worksheet.Column("AV").Width = 14.2;  // AV列
                worksheet.Column("AW").Width = 14.2;  // AW列
                worksheet.Column("AX").Width = 14.2;  // AX列
                worksheet.Column("AY").Width = 14.2;  // AY列
                worksheet.Column("AZ").Width = 14.2;  // AZ列
                #endregion

                #region ヘッダー部
                // Resets to row 1 whatever the earlier increment did. The header block occupies
                // rows 1 to 3, or rows 1 to 4 when strTypeMode is "bu".
                int_gyo = 1;
                worksheet.Cell("B" + int_gyo).Value = "運転時間年間表（４週区切）";
                worksheet.Cell("B" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(16);

                System.DateTime today = System.DateTime.Now;
                // This is the time the report was built. It is separate from the &D &T page
                // header, which Excel fills at print time.
                worksheet.Cell("Q" + int_gyo).Value = today.ToString("yyyy/MM/dd HH:mm");
                worksheet.Cell("Q" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(11);
                worksheet.Cell("Q" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;

                int_gyo++;
                worksheet.Cell("B" + int_gyo).Value = "事業場";
                worksheet.Cell("B" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("B" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                // Each header line follows one pattern: the label is merged across B:C with a grey
                // fill and border, and the value is merged across D:E with a border only.
                worksheet.Range("B" + int_gyo + ":C" + int_gyo).Merge();
                worksheet.Range("B" + int_gyo + ":C" + int_gyo).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("B" + int_gyo + ":C" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet.Cell("D" + int_gyo).Value = TBSosikinm.Text;
                worksheet.Cell("D" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("D" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("D" + int_gyo + ":E" + int_gyo).Merge();
                worksheet.Range("D" + int_gyo + ":E" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                int_gyo++;
                worksheet.Cell("B" + int_gyo).Value = "起算日";
                worksheet.Cell("B" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("B" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("B" + int_gyo + ":C" + int_gyo).Merge();
                worksheet.Range("B" + int_gyo + ":C" + int_gyo).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("B" + int_gyo + ":C" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                // 起算日 is copied as typed from TBkisanbi and is not parsed here. The same text is
                // also passed unchanged to every InsertErrorlist call.
                worksheet.Cell("D" + int_gyo).Value = TBkisanbi.Text;
                worksheet.Cell("D" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("D" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Range("D" + int_gyo + ":E" + int_gyo).Merge();
                worksheet.Range("D" + int_gyo + ":E" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                //　トラックの場合は、下記は表示しない
                if (strTypeMode == "bu")
                {
                    // Only for "bu" a fourth header line is written, and this pushes the heading
                    // row and all driver rows down by one.
                    int_gyo++;
                    worksheet.Cell("B" + int_gyo).Value = "乗務形態";
                    worksheet.Cell("B" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("B" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Range("B" + int_gyo + ":C" + int_gyo).Merge();
                    worksheet.Range("B" + int_gyo + ":C" + int_gyo).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    worksheet.Range("B" + int_gyo + ":C" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    // TBjmtype is read through Content.ToString(). If Content is null this throws,
                    // and the outer catch reports it.
                    worksheet.Cell("D" + int_gyo).Value = TBjmtype.Content.ToString();
                    worksheet.Cell("D" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("D" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Range("D" + int_gyo + ":E" + int_gyo).Merge();
                    worksheet.Range("D" + int_gyo + ":E" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                }
                #endregion
                // Three increments after the last header line leave two blank rows. The heading
                // row lands on row 6 normally, or on row 7 for "bu".
                int_gyo++; int_gyo++; int_gyo++; // 一行空ける

                #region 見出し部
                // tr_syuu and tr_renban both equal the heading row here. Every merge in the
                // heading block therefore covers a single cell, and the merge calls serve to apply
                // the fill and border to that range.
                int tr_syuu = int_gyo;


                #region 項目
                int tr_renban = int_gyo;


                // 運転者氏名

                worksheet.Cell("A" + int_gyo).Value = "運転者氏名";
                // Each heading cell follows the same pattern: set the value, use a 12-point font,
                // centre it both ways, then merge, fill with WhiteSmoke and draw a thin outside
                // border.
                worksheet.Cell("A" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("A" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("A" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                worksheet.Range("A" + int_gyo + ":A" + tr_syuu).Merge();
                worksheet.Range("A" + int_gyo + ":A" + tr_syuu).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("A" + int_gyo + ":A" + tr_syuu).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // 週
                worksheet.Cell("B" + int_gyo).Value = "";
                worksheet.Cell("B" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("B" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("B" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                worksheet.Range("B" + int_gyo + ":B" + tr_syuu).Merge();
                worksheet.Range("B" + int_gyo + ":B" + tr_syuu).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("B" + int_gyo + ":B" + tr_syuu).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // 第１週
                worksheet.Cell("C" + int_gyo).Value = intWeek[1].ToString();
                // Columns C to O carry periods 1 to 13 in order. The driver rows below write
                // matching totals and averages into the same letters, so adding a period means
                // changing both blocks, the array sizes and the loop bounds.
                worksheet.Cell("C" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("C" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("C" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                worksheet.Range("C" + int_gyo + ":C" + tr_syuu).Merge();
                worksheet.Range("C" + int_gyo + ":C" + tr_syuu).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("C" + int_gyo + ":C" + tr_syuu).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // 第２週
                worksheet.Cell("D" + int_gyo).Value = intWeek[2].ToString();
                worksheet.Cell("D" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("D" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("D" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                worksheet.Range("D" + int_gyo + ":D" + tr_syuu).Merge();
                worksheet.Range("D" + int_gyo + ":D" + tr_syuu).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("D" + int_gyo + ":D" + tr_syuu).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // 第３週
                worksheet.Cell("E" + int_gyo).Value = intWeek[3].ToString();
                worksheet.Cell("E" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("E" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("E" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                worksheet.Range("E" + int_gyo + ":E" + tr_syuu).Merge();
                worksheet.Range("E" + int_gyo + ":E" + tr_syuu).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("E" + int_gyo + ":E" + tr_syuu).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // 第４週
                worksheet.Cell("F" + int_gyo).Value = intWeek[4].ToString();
                worksheet.Cell("F" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("F" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("F" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                worksheet.Range("F" + int_gyo + ":F" + tr_syuu).Merge();
                worksheet.Range("F" + int_gyo + ":F" + tr_syuu).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("F" + int_gyo + ":F" + tr_syuu).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // 第５週
                worksheet.Cell("G" + int_gyo).Value = intWeek[5].ToString();
                worksheet.Cell("G" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("G" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("G" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                worksheet.Range("G" + int_gyo + ":G" + tr_syuu).Merge();
                worksheet.Range("G" + int_gyo + ":G" + tr_syuu).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("G" + int_gyo + ":G" + tr_syuu).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // 第６週
                worksheet.Cell("H" + int_gyo).Value = intWeek[6].ToString();
                worksheet.Cell("H" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("H" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("H" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                worksheet.Range("H" + int_gyo + ":H" + int_gyo).Merge();
                worksheet.Range("H" + int_gyo + ":H" + int_gyo).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("H" + int_gyo + ":H" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // 第７週
                worksheet.Cell("I" + int_gyo).Value = intWeek[7].ToString();
                worksheet.Cell("I" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("I" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("I" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                worksheet.Range("I" + int_gyo + ":I" + int_gyo).Merge();
                worksheet.Range("I" + int_gyo + ":I" + int_gyo).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("I" + int_gyo + ":I" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // 第８週
                worksheet.Cell("J" + int_gyo).Value = intWeek[8].ToString();
                worksheet.Cell("J" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("J" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("J" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                worksheet.Range("J" + int_gyo + ":J" + int_gyo).Merge();
                worksheet.Range("J" + int_gyo + ":J" + int_gyo).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("J" + int_gyo + ":J" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // 第９週
                worksheet.Cell("K" + int_gyo).Value = intWeek[9].ToString();
                worksheet.Cell("K" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("K" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("K" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                worksheet.Range("K" + int_gyo + ":K" + int_gyo).Merge();
                worksheet.Range("K" + int_gyo + ":K" + int_gyo).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("K" + int_gyo + ":K" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // 第１０週
                worksheet.Cell("L" + int_gyo).Value = intWeek[10].ToString();
                worksheet.Cell("L" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("L" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("L" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                worksheet.Range("L" + int_gyo + ":L" + int_gyo).Merge();
                worksheet.Range("L" + int_gyo + ":L" + int_gyo).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("L" + int_gyo + ":L" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // 第１１週
                worksheet.Cell("M" + int_gyo).Value = intWeek[11].ToString();
                worksheet.Cell("M" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("M" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("M" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                worksheet.Range("M" + int_gyo + ":M" + tr_syuu).Merge();
                worksheet.Range("M" + int_gyo + ":M" + tr_syuu).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("M" + int_gyo + ":M" + tr_syuu).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // 第１２週
                worksheet.Cell("N" + int_gyo).Value = intWeek[12].ToString();
                worksheet.Cell("N" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("N" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("N" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                worksheet.Range("N" + int_gyo + ":N" + int_gyo).Merge();
                worksheet.Range("N" + int_gyo + ":N" + int_gyo).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("N" + int_gyo + ":N" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // 第１３週
                worksheet.Cell("O" + int_gyo).Value = intWeek[13].ToString();
                worksheet.Cell("O" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("O" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("O" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                worksheet.Range("O" + int_gyo + ":O" + int_gyo).Merge();
                worksheet.Range("O" + int_gyo + ":O" + int_gyo).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("O" + int_gyo + ":O" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // 各週
                worksheet.Cell("P" + int_gyo).Value = "年合計";
                // Column P holds each driver's sum of all 13 period totals, which is compared with
                // the yearly limits.
                worksheet.Cell("P" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("P" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("P" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                worksheet.Range("P" + int_gyo + ":P" + int_gyo).Merge();
                worksheet.Range("P" + int_gyo + ":P" + int_gyo).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("P" + int_gyo + ":P" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // The Q heading text is written only for "bu". For other modes the cell is styled
                // and bordered but left empty, while the driver rows still put the over-limit
                // count into Q.
                if (strTypeMode == "bu")
                {
                    if (CHksencyo.IsChecked == false)
                    {
                        worksheet.Cell("Q" + int_gyo).Value = "4週平均１週\r\n40時間超回数";
                    }
                    if (CHksencyo.IsChecked == true)
                    {
                        worksheet.Cell("Q" + int_gyo).Value = "4週平均１週\r\n40時間超回数";
                    }
                }
                worksheet.Cell("Q" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                worksheet.Cell("Q" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                worksheet.Cell("Q" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                worksheet.Range("Q" + int_gyo + ":Q" + int_gyo).Merge();
                worksheet.Range("Q" + int_gyo + ":Q" + int_gyo).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                worksheet.Range("Q" + int_gyo + ":Q" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                #endregion
                #endregion

                #region 一覧 部
                // dtuntensya is a shared table field that is cleared and refilled on each run, so
                // its previous rows are dropped. Its column positions must match the indexes 0 to
                // 7 used below.
                dtuntensya.Clear();

                // A new Context is stored in the ent field and disposed as soon as the rows are
                // copied. This works only because ToList has already read the query results into
                // Vuntensyas.
                ent = new Context();
                //入力された条件にて検索
                //条件一致した判定テーブルデータ
                Vuntensyas = ent.Vuntensya.Where(t => t.Sono.Equals(TBsono.Text)).OrderByDescending(t => t.Uid).ToList(); //形式を乗務年間表（４週区切）と同じにする
                // Drivers are chosen by exact equality of Sono with the TBsono text. The
                // descending Uid order does not decide the sheet order, because the later Select
                // sorts by 運転者ID.
                foreach (Vuntensya untensya in Vuntensyas)
                {
                    //運転者テーブルデータを画面DataGridにセット
                    DataRow dr = dtuntensya.NewRow();
                    dr[0] = untensya.Uid.ToString();
                    dr[1] = untensya.Unm.ToString();
                    dr[2] = untensya.Sono.ToString();
                    // The optional columns 3 to 7 are filled only when the value is non-null and
                    // its text is non-empty. Otherwise they stay DBNull in the DataRow.
                    if (untensya.kid != null && untensya.kid.ToString() != "") dr[3] = untensya.kid.ToString();//区分ID
                    if (untensya.knm != null && untensya.knm.ToString() != "") dr[4] = untensya.knm.ToString();//区分名
                    if (untensya.jid != null && untensya.jid.ToString() != "") dr[5] = untensya.jid.ToString();//事業場ID
                    if (untensya.jnm != null && untensya.jnm.ToString() != "") dr[6] = untensya.jnm.ToString();//事業場名

                    // hrtmgokei goes through the same null-and-empty guard, written as a nested
                    // if.
                    if (untensya.hrtmgokei != null) { if (untensya.hrtmgokei.ToString() != "") dr[7] = untensya.hrtmgokei.ToString(); }//ハンドル時間計
                    dtuntensya.Rows.Add(dr);
                }
                // From here on the method reads only the in-memory dtuntensya and dthantei tables.
                // The database context is no longer used.
                ent.Dispose();


                // 出力範囲の指定　行は四週ごとに行間をあけた表形式を作成する

                foreach (DataRow dr in dtuntensya.Select("", "運転者ID"))
                {
                    // Drivers come from dtuntensya sorted by 運転者ID. Each starts one row below the
                    // previous driver's last row and takes two rows. With the heading on row 6,
                    // the first driver uses rows 7 and 8 and the second uses rows 9 and 10.
                    int_gyo++;
                    tr_syuu = int_gyo;

                    // All counters and arrays below are recreated for each driver, so no totals or
                    // run counts carry over between drivers. Only saisinbi and the sheet row carry
                    // over.
                    int int_hansyu = 0;
                    // The arrays have 15 slots, but only indexes 1 to 13 are read or written,
                    // matching intWeek.
                    int[] intJikan = new int[15];
                    int[] intIhan = new int[15];
                    int[] intSyuhi = new int[15];
                    int[] intAveJikan = new int[15];
                    int int_yearTotal = 0;
                    int int_syuIhanFg = 0;
                    // int_hansyuCYOUKA counts consecutive periods over the four-week limit and
                    // resets on any period at or below it. int_syuIhanFg counts every such period
                    // in the year and is never reset within a driver.
                    int int_hansyuCYOUKA = 0;
                    int int_youhi = 0;
                    // intNenTotal collects all 13 period sums for the yearly checks and for column
                    // P.
                    int intNenTotal = 0;
                    int int_youIhanFg = 0;

                    // The limits are in hours and are multiplied by 60 before comparison with the
                    // summed driving time. 上限年 and 上限年運転時間最大 are both 2080, so the two yearly
                    // checks below share one threshold.
                    int 上限4週 = 160;
                    int 上限4週延長 = 176;
                    int 上限年 = 2080;
                    int 上限年運転時間最大 = 2080;

                    #region 画面表示の初期化
                    // This loop does the real work despite the region name. It sums each period,
                    // derives the weekly average and runs both four-week checks in period order.
                    // The consecutive-run counter depends on that order.
                    for (int_koumoku = 1; int_koumoku <= 13; int_koumoku++)
                    {
                        intJikan[int_koumoku] = 0;
                        intIhan[int_koumoku] = 0;
                        intSyuhi[int_koumoku] = 0;
                        intAveJikan[int_koumoku] = 0;
                        // Rows are matched by string equality on 週 and 運転者ID inside a DataTable
                        // filter expression. They are sorted by date, so the last row read gives
                        // saisinbi the latest date in the period.
                        foreach (DataRow dr2 in dthantei.Select("週 = '" + intWeek[int_koumoku].ToString() + "' and 運転者ID = '" + dr["運転者ID"].ToString() + "'", "運転者ID,日付"))
                        {
                            // Blank 運転時間合計 values are skipped. Each other value is converted by
                            // lib.CalcTPosM and added, so the period total is the sum over all of
                            // this driver's rows for that period.
                            if (dr2["運転時間合計"].ToString() != "") intJikan[int_koumoku] = intJikan[int_koumoku] + lib.CalcTPosM(dr2["運転時間合計"].ToString());
                            saisinbi = DateTime.Parse(dr2["日付"].ToString());

                        }
                        // The weekly average is the period total divided by 4 using integer
                        // division, so the remainder is dropped. For example, 9,630 gives 2,407,
                        // and a period with no rows gives 0.
                        intSyuhi[int_koumoku] = intJikan[int_koumoku] / 4;
                        #region 改善基準告示の判定                         
                        // The test is strictly greater than 160 × 60 = 9,600, so exactly 9,600 is
                        // within the limit. A sum of 9,630 sets the flag to 1, which shows blue.
                        // It also adds to the year count and extends the run, while 9,600 resets
                        // the run to 0.
                        if (intJikan[int_koumoku] > 上限4週 * 60)
                        {
                            intIhan[int_koumoku] = 1;
                            int_syuIhanFg++;
                            int_hansyuCYOUKA++;
                            // What gets logged depends on strTypeMode and the check box. With the
                            // box unchecked, each breach is logged with code 2. Regardless of the
                            // box, a run that reaches the mode's length is logged once with code
                            // 6.
                            if (strTypeMode == "tr")
                            {
                                #region 年度超過判定                                
                                if (CHksencyo.IsChecked == false)
                                {
                                    lib.InsertErrorlist("Y", dr["運転者ID"].ToString(), saisinbi, Year, 2
                                        , TBsono.Text, 1, "×", "", TBSosikinm.Text, dr["運転者名"].ToString()
                                        , TBkisanbi.Text, "", "");
                                }
                                  
                                // The run is compared with ==, so it logs only when the count
                                // reaches exactly 3. For example, if periods 2, 3 and 4 are over
                                // and 5 is under, it logs at period 4. If 6, 7 and 8 are then
                                // over, the run restarts at 1 and logs again at period 8.
                                if (int_hansyuCYOUKA == 3)
                                {
                                    int_youhi++;
                                    lib.InsertErrorlist("Y", dr["運転者ID"].ToString(), saisinbi, Year, 6
                                        , TBsono.Text, 1, "×", "", TBSosikinm.Text, dr["運転者名"].ToString()
                                        , TBkisanbi.Text, "", "");
                                }
                                #endregion 
                            }
                            #region 改正基準告示用23310，28280に備える
                            // For "bu", the code 2 text is the fixed string 65時間超過, and code 6
                            // needs four consecutive periods, with a message built from 上限4週.
                            if (strTypeMode == "bu")
                            {
                                if (CHksencyo.IsChecked == false)
                                {
                                    lib.InsertErrorlist("Y"
                                        , dr["運転者ID"].ToString()
                                        , saisinbi
                                        , Year
                                        , 2
                                        , TBsono.Text
                                        , 1
                                        , "×"
                                        , ""
                                        , TBSosikinm.Text
                                        , dr["運転者名"].ToString()
                                        , TBkisanbi.Text
                                        , ""
                                        , "65時間超過");
                                }
                                if (int_hansyuCYOUKA == 4)
                                {
                                    int_youhi++;
                                    lib.InsertErrorlist("Y", dr["運転者ID"].ToString(), saisinbi, Year, 6
                                        , TBsono.Text, 1, "×", ""
                                        , TBSosikinm.Text, dr["運転者名"].ToString(), TBkisanbi.Text, ""
                                        , 上限4週.ToString() + "時間超過４週の連続４回超過");
                                }
                            }
                            // For "tk", both messages are built from 上限4週, giving texts such as
                            // 160時間超過, and code 6 again needs a run of three.
                            if (strTypeMode == "tk")
                            {

                                if (CHksencyo.IsChecked == false)
                                {
                                    lib.InsertErrorlist("Y", dr["運転者ID"].ToString(), saisinbi, Year, 2
                                        , TBsono.Text, 1, "×", "", TBSosikinm.Text, dr["運転者名"].ToString()
                                        , TBkisanbi.Text, "", 上限4週.ToString() + "時間超過");
                                }

                                if (int_hansyuCYOUKA == 3)
                                {
                                    int_youhi++;
                                    lib.InsertErrorlist("Y", dr["運転者ID"].ToString(), saisinbi, Year, 6
                                        , TBsono.Text, 1, "×", "", TBSosikinm.Text, dr["運転者名"].ToString()
                                        , TBkisanbi.Text, "", 上限4週.ToString() + "時間超過月の連続３回超過");
                                }

                            }
                            #endregion 

                        }
                        else
                        {
                            // Any period at or under the limit breaks the run, so only
                            // back-to-back breaches count toward the code 6 entry.
                            int_hansyuCYOUKA = 0;
                        }
                        #endregion

                        #region 改善基準告示の判定 
                        // The second threshold, 176 × 60 = 10,560, is checked independently. Any
                        // sum above it has already passed the first check, so that period is also
                        // counted in int_syuIhanFg and in the run, and its flag ends at 2 (red)
                        // instead of 1.
                        if (intJikan[int_koumoku] > 上限4週延長 * 60)
                        {
                            intIhan[int_koumoku] = 2;
                            int_yearTotal++;
                            // With the box checked, the per-period entries come only from this
                            // higher limit, with code 4. The code 6 run entries from the first
                            // check are still written whatever the box state.
                            if (strTypeMode == "tr")
                            {
                                #region 年度超過判定                                 
                                if (CHksencyo.IsChecked == true)
                                {
                                    lib.InsertErrorlist("Y", dr["運転者ID"].ToString(), saisinbi, Year, 4
                                        , TBsono.Text, 1, "×", ""
                                        , TBSosikinm.Text, dr["運転者名"].ToString(), TBkisanbi.Text, "", "");
                                }
                                #endregion 

                            }

                            // For "bu", the code 4 text is the fixed string 68時間超過. For "tk", it
                            // is built from 上限4週延長.
                            if (strTypeMode == "bu")
                            {
                                if (CHksencyo.IsChecked == true)
                                {
                                    lib.InsertErrorlist("Y", dr["運転者ID"].ToString(), saisinbi, Year, 4
                                        , TBsono.Text, 1, "×", ""
                                        , TBSosikinm.Text, dr["運転者名"].ToString(), TBkisanbi.Text, ""
                                        , "68時間超過");
                                }
                            }
                            if (strTypeMode == "tk")
                            {
                                if (CHksencyo.IsChecked == true)
                                {
                                    lib.InsertErrorlist("Y", dr["運転者ID"].ToString(), saisinbi, Year, 4
                                        , TBsono.Text, 1, "×", ""
                                        , TBSosikinm.Text, dr["運転者名"].ToString(), TBkisanbi.Text, ""
                                        , 上限4週延長.ToString() + "時間超過");
                                }

                            }
                        }
                        #endregion 
                        // The sum is added after both checks, so the year total includes every
                        // period whether or not it broke a limit.
                        intNenTotal = intNenTotal + intJikan[int_koumoku];
                    }
                    #endregion


                    // The yearly check is strictly greater than 2,080 × 60 = 124,800. These
                    // entries use dts, the TByed date, and not saisinbi. Code 1 is logged only
                    // when the box is unchecked and strTypeMode is not "tk".
                    if (intNenTotal > 上限年 * 60)
                    {
                        int_hansyu = 1;
                        if (CHksencyo.IsChecked == false)
                        {
                            if (strTypeMode != "tk")
                            {
                                lib.InsertErrorlist("Y"
                                , dr["運転者ID"].ToString()
                                , dts
                                , Year
                                , 1
                                , TBsono.Text
                                , 1
                                , "×"
                                , ""
                                , TBSosikinm.Text
                                , dr["運転者名"].ToString()
                                , TBkisanbi.Text
                                , ""
                                , "")
                                ;
                            }


                        }
                    }
                    // Both yearly limits are 2080, so this condition holds exactly when the one
                    // above holds. int_hansyu then ends at 2 and column P is never coloured blue.
                    // Code 3 is logged only when the box is checked.
                    if (intNenTotal > 上限年運転時間最大 * 60)
                    {
                        int_hansyu = 2;
                        
                        if (CHksencyo.IsChecked == true)
                        {
                            lib.InsertErrorlist("Y", dr["運転者ID"].ToString()
                                , dts
                                , Year
                                , 3
                                , TBsono.Text
                                , 3
                                , "×"
                                , ""
                                , TBSosikinm.Text
                                , dr["運転者名"].ToString(), TBkisanbi.Text, "", "");
                        }
                    }

                    // More than six over-limit periods, meaning seven or more of the 13, turns the
                    // count in column Q red. It logs code 5 whatever the mode and check box state.
                    if (int_syuIhanFg > 6)
                    {
                        int_youIhanFg = 2;
                        lib.InsertErrorlist("Y", dr["運転者ID"].ToString(), dts, Year, 5
                            , TBsono.Text, 5, "×", "", TBSosikinm.Text, dr["運転者名"].ToString(), TBkisanbi.Text, "", "");
                    }

                    // The driver name cell is merged down two rows, covering the four-week row and
                    // the weekly-average row below it.
                    tr_renban = int_gyo + 1;


                    #region 明細

                    // Shows the ID and the name from dtuntensya, joined by a space.
                    worksheet.Cell("A" + int_gyo).Value = dr["運転者ID"].ToString() + " " + dr["運転者名"].ToString();
                    worksheet.Cell("A" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("A" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("A" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("A" + int_gyo + ":A" + tr_renban).Merge();
                    worksheet.Range("A" + int_gyo + ":A" + tr_renban).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    worksheet.Range("A" + int_gyo + ":A" + tr_renban).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // Set back to the current row. tr_syuu also equals int_gyo here, so the B to O
                    // merges on this row each cover a single cell.
                    tr_renban = int_gyo; // タイトルの一つ下の行から週集計を行う

                    worksheet.Cell("B" + int_gyo).Value = "４週計";
                    worksheet.Cell("B" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("B" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("B" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("B" + int_gyo + ":B" + tr_syuu).Merge();
                    worksheet.Range("B" + int_gyo + ":B" + tr_syuu).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    worksheet.Range("B" + int_gyo + ":B" + tr_syuu).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // Each period cell shows lib.SetHHMM2 of the raw period sum and is coloured
                    // from intIhan: 1 gives blue, 2 gives red, and 0 keeps the default colour.
                    worksheet.Cell("C" + int_gyo).Value = lib.SetHHMM2(intJikan[1]);
                    worksheet.Cell("C" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("C" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("C" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("C" + int_gyo + ":C" + tr_syuu).Merge();
                    worksheet.Range("C" + int_gyo + ":C" + tr_syuu).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intIhan[1] == 1)
                    {
                        worksheet.Range("C" + int_gyo + ":C" + tr_syuu).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intIhan[1] == 2)
                    {
                        worksheet.Range("C" + int_gyo + ":C" + tr_syuu).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("D" + int_gyo).Value = lib.SetHHMM2(intJikan[2]);
                    worksheet.Cell("D" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("D" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("D" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("D" + int_gyo + ":D" + tr_syuu).Merge();
                    worksheet.Range("D" + int_gyo + ":D" + tr_syuu).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intIhan[2] == 1)
                    {
                        worksheet.Range("D" + int_gyo + ":D" + tr_syuu).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intIhan[2] == 2)
                    {
                        worksheet.Range("D" + int_gyo + ":D" + tr_syuu).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("E" + int_gyo).Value = lib.SetHHMM2(intJikan[3]);
                    worksheet.Cell("E" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("E" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("E" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("E" + int_gyo + ":E" + tr_syuu).Merge();
                    worksheet.Range("E" + int_gyo + ":E" + tr_syuu).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intIhan[3] == 1)
                    {
                        worksheet.Range("E" + int_gyo + ":E" + tr_syuu).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intIhan[3] == 2)
                    {
                        worksheet.Range("E" + int_gyo + ":E" + tr_syuu).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("F" + int_gyo).Value = lib.SetHHMM2(intJikan[4]);
                    worksheet.Cell("F" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("F" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("F" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("F" + int_gyo + ":F" + tr_syuu).Merge();
                    worksheet.Range("F" + int_gyo + ":F" + tr_syuu).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intIhan[4] == 1)
                    {
                        worksheet.Range("F" + int_gyo + ":F" + tr_syuu).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intIhan[4] == 2)
                    {
                        worksheet.Range("F" + int_gyo + ":F" + tr_syuu).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("G" + int_gyo).Value = lib.SetHHMM2(intJikan[5]);
                    worksheet.Cell("G" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("G" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("G" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("G" + int_gyo + ":G" + tr_syuu).Merge();
                    worksheet.Range("G" + int_gyo + ":G" + tr_syuu).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intIhan[5] == 1)
                    {
                        worksheet.Range("G" + int_gyo + ":G" + tr_syuu).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intIhan[5] == 2)
                    {
                        worksheet.Range("G" + int_gyo + ":G" + tr_syuu).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("H" + int_gyo).Value = lib.SetHHMM2(intJikan[6]);
                    worksheet.Cell("H" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("H" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("H" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("H" + int_gyo + ":H" + int_gyo).Merge();
                    worksheet.Range("H" + int_gyo + ":H" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intIhan[6] == 1)
                    {
                        worksheet.Range("H" + int_gyo + ":H" + tr_syuu).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intIhan[6] == 2)
                    {
                        worksheet.Range("H" + int_gyo + ":H" + tr_syuu).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("I" + int_gyo).Value = lib.SetHHMM2(intJikan[7]);
                    worksheet.Cell("I" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("I" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("I" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("I" + int_gyo + ":I" + int_gyo).Merge();
                    worksheet.Range("I" + int_gyo + ":I" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intIhan[7] == 1)
                    {
                        worksheet.Range("I" + int_gyo + ":I" + tr_syuu).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intIhan[7] == 2)
                    {
                        worksheet.Range("I" + int_gyo + ":I" + tr_syuu).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("J" + int_gyo).Value = lib.SetHHMM2(intJikan[8]);
                    worksheet.Cell("J" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("J" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("J" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("J" + int_gyo + ":J" + int_gyo).Merge();
                    worksheet.Range("J" + int_gyo + ":J" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intIhan[8] == 1)
                    {
                        worksheet.Range("J" + int_gyo + ":J" + tr_syuu).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intIhan[8] == 2)
                    {
                        worksheet.Range("J" + int_gyo + ":J" + tr_syuu).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("K" + int_gyo).Value = lib.SetHHMM2(intJikan[9]);
                    worksheet.Cell("K" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("K" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("K" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("K" + int_gyo + ":K" + int_gyo).Merge();
                    worksheet.Range("K" + int_gyo + ":K" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intIhan[9] == 1)
                    {
                        worksheet.Range("K" + int_gyo + ":K" + tr_syuu).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intIhan[9] == 2)
                    {
                        worksheet.Range("K" + int_gyo + ":K" + tr_syuu).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("L" + int_gyo).Value = lib.SetHHMM2(intJikan[10]);
                    worksheet.Cell("L" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("L" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("L" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("L" + int_gyo + ":L" + int_gyo).Merge();
                    worksheet.Range("L" + int_gyo + ":L" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intIhan[10] == 1)
                    {
                        worksheet.Range("L" + int_gyo + ":L" + tr_syuu).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intIhan[10] == 2)
                    {
                        worksheet.Range("L" + int_gyo + ":L" + tr_syuu).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("M" + int_gyo).Value = lib.SetHHMM2(intJikan[11]);
                    worksheet.Cell("M" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("M" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("M" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("M" + int_gyo + ":M" + tr_syuu).Merge();
                    worksheet.Range("M" + int_gyo + ":M" + tr_syuu).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intIhan[11] == 1)
                    {
                        worksheet.Range("M" + int_gyo + ":M" + tr_syuu).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intIhan[11] == 2)
                    {
                        worksheet.Range("M" + int_gyo + ":M" + tr_syuu).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("N" + int_gyo).Value = lib.SetHHMM2(intJikan[12]);
                    worksheet.Cell("N" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("N" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("N" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("N" + int_gyo + ":N" + int_gyo).Merge();
                    worksheet.Range("N" + int_gyo + ":N" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intIhan[12] == 1)
                    {
                        worksheet.Range("N" + int_gyo + ":N" + tr_syuu).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intIhan[12] == 2)
                    {
                        worksheet.Range("N" + int_gyo + ":N" + tr_syuu).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("O" + int_gyo).Value = lib.SetHHMM2(intJikan[13]);
                    worksheet.Cell("O" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("O" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("O" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("O" + int_gyo + ":O" + int_gyo).Merge();
                    worksheet.Range("O" + int_gyo + ":O" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intIhan[13] == 1)
                    {
                        worksheet.Range("O" + int_gyo + ":O" + tr_syuu).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intIhan[13] == 2)
                    {
                        worksheet.Range("O" + int_gyo + ":O" + tr_syuu).Style.Font.FontColor = XLColor.Red;
                    }

                    #region 年度、４週の色付け
                    // P and Q are merged across both driver rows, and tr_renban now points at the
                    // second row.
                    tr_renban = int_gyo + 1;
                    worksheet.Cell("P" + int_gyo).Value = lib.SetHHMM2(intNenTotal);
                    worksheet.Cell("P" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("P" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("P" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("P" + int_gyo + ":P" + tr_renban).Merge();
                    worksheet.Range("P" + int_gyo + ":P" + tr_renban).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (int_hansyu == 1)
                    {
                        worksheet.Range("P" + tr_renban + ":P" + tr_renban).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (int_hansyu == 2)
                    {
                        worksheet.Range("P" + tr_renban + ":P" + tr_renban).Style.Font.FontColor = XLColor.Red;
                    }
                    // Q shows int_syuIhanFg, the number of periods over the four-week limit in the
                    // year. It is not the number of consecutive runs.
                    worksheet.Cell("Q" + int_gyo).Value = int_syuIhanFg.ToString();
                    worksheet.Cell("Q" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("Q" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("Q" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("Q" + int_gyo + ":Q" + tr_renban).Merge();
                    worksheet.Range("Q" + int_gyo + ":Q" + tr_renban).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (int_youIhanFg == 2)
                    {
                        worksheet.Range("Q" + tr_renban + ":Q" + tr_renban).Style.Font.FontColor = XLColor.Red;
                    }
                    #endregion

                    #region 一週間の平均を表示する                    

                    // 一週間の平均　線引き
                    int_gyo = tr_syuu;
                    // Moves to this driver's second row. The next driver's int_gyo++ then lands
                    // directly below it, so no blank row separates drivers.
                    int_gyo++;
                    tr_renban = int_gyo;

                    // The weekly-average row fills only B to O. P and Q on this row are already
                    // covered by the two-row merges written above.
                    worksheet.Cell("B" + int_gyo).Value = "１週平均";
                    worksheet.Cell("B" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("B" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("B" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("B" + int_gyo + ":B" + tr_renban).Merge();
                    worksheet.Range("B" + int_gyo + ":B" + tr_renban).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    worksheet.Range("B" + int_gyo + ":B" + tr_renban).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // Each cell shows lib.SetHHMM2 of intSyuhi, the truncated quarter of the
                    // period total computed in the sum loop.
                    worksheet.Cell("C" + int_gyo).Value = lib.SetHHMM2(intSyuhi[1]);
                    worksheet.Cell("C" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("C" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("C" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("C" + int_gyo + ":C" + tr_renban).Merge();
                    worksheet.Range("C" + int_gyo + ":C" + tr_renban).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intAveJikan[1] == 1)
                    {
                        worksheet.Range("C" + int_gyo + ":C" + tr_renban).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intAveJikan[1] == 2)
                    {
                        worksheet.Range("C" + int_gyo + ":C" + tr_renban).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("D" + int_gyo).Value = lib.SetHHMM2(intSyuhi[2]);
                    worksheet.Cell("D" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("D" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("D" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("D" + int_gyo + ":D" + tr_renban).Merge();
                    worksheet.Range("D" + int_gyo + ":D" + tr_renban).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intAveJikan[2] == 1)
                    {
                        worksheet.Range("D" + int_gyo + ":D" + tr_renban).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intAveJikan[2] == 2)
                    {
                        worksheet.Range("D" + int_gyo + ":D" + tr_renban).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("E" + int_gyo).Value = lib.SetHHMM2(intSyuhi[3]);
                    worksheet.Cell("E" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("E" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("E" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("E" + int_gyo + ":E" + tr_renban).Merge();
                    worksheet.Range("E" + int_gyo + ":E" + tr_renban).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intAveJikan[3] == 1)
                    {
                        worksheet.Range("E" + int_gyo + ":E" + tr_renban).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intAveJikan[3] == 2)
                    {
                        worksheet.Range("E" + int_gyo + ":E" + tr_renban).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("F" + int_gyo).Value = lib.SetHHMM2(intSyuhi[4]);
                    worksheet.Cell("F" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("F" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("F" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("F" + int_gyo + ":F" + tr_renban).Merge();
                    worksheet.Range("F" + int_gyo + ":F" + tr_renban).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intAveJikan[4] == 1)
                    {
                        worksheet.Range("F" + int_gyo + ":F" + tr_renban).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intAveJikan[4] == 2)
                    {
                        worksheet.Range("F" + int_gyo + ":F" + tr_renban).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("G" + int_gyo).Value = lib.SetHHMM2(intSyuhi[5]);
                    worksheet.Cell("G" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("G" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("G" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("G" + int_gyo + ":G" + tr_renban).Merge();
                    worksheet.Range("G" + int_gyo + ":G" + tr_renban).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intAveJikan[5] == 1)
                    {
                        worksheet.Range("G" + int_gyo + ":G" + tr_renban).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intAveJikan[5] == 2)
                    {
                        worksheet.Range("G" + int_gyo + ":G" + tr_renban).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("H" + int_gyo).Value = lib.SetHHMM2(intSyuhi[6]);
                    worksheet.Cell("H" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("H" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("H" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("H" + int_gyo + ":H" + int_gyo).Merge();
                    worksheet.Range("H" + int_gyo + ":H" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intAveJikan[6] == 1)
                    {
                        worksheet.Range("H" + int_gyo + ":H" + tr_renban).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intAveJikan[6] == 2)
                    {
                        worksheet.Range("H" + int_gyo + ":H" + tr_renban).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("I" + int_gyo).Value = lib.SetHHMM2(intSyuhi[7]);
                    worksheet.Cell("I" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("I" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("I" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("I" + int_gyo + ":I" + int_gyo).Merge();
                    worksheet.Range("I" + int_gyo + ":I" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intAveJikan[7] == 1)
                    {
                        worksheet.Range("I" + int_gyo + ":I" + tr_renban).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intAveJikan[7] == 2)
                    {
                        worksheet.Range("I" + int_gyo + ":I" + tr_renban).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("J" + int_gyo).Value = lib.SetHHMM2(intSyuhi[8]);
                    worksheet.Cell("J" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("J" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("J" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("J" + int_gyo + ":J" + int_gyo).Merge();
                    worksheet.Range("J" + int_gyo + ":J" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intAveJikan[8] == 1)
                    {
                        worksheet.Range("J" + int_gyo + ":J" + tr_renban).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intAveJikan[8] == 2)
                    {
                        worksheet.Range("J" + int_gyo + ":J" + tr_renban).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("K" + int_gyo).Value = lib.SetHHMM2(intSyuhi[9]);
                    worksheet.Cell("K" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("K" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("K" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("K" + int_gyo + ":K" + int_gyo).Merge();
                    worksheet.Range("K" + int_gyo + ":K" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intAveJikan[9] == 1)
                    {
                        worksheet.Range("K" + int_gyo + ":K" + tr_renban).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intAveJikan[9] == 2)
                    {
                        worksheet.Range("K" + int_gyo + ":K" + tr_renban).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("L" + int_gyo).Value = lib.SetHHMM2(intSyuhi[10]);
                    worksheet.Cell("L" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("L" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("L" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("L" + int_gyo + ":L" + int_gyo).Merge();
                    worksheet.Range("L" + int_gyo + ":L" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intAveJikan[10] == 1)
                    {
                        worksheet.Range("L" + int_gyo + ":L" + tr_renban).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intAveJikan[10] == 2)
                    {
                        worksheet.Range("L" + int_gyo + ":L" + tr_renban).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("M" + int_gyo).Value = lib.SetHHMM2(intSyuhi[11]);
                    worksheet.Cell("M" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("M" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("M" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("M" + int_gyo + ":M" + tr_renban).Merge();
                    worksheet.Range("M" + int_gyo + ":M" + tr_renban).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intAveJikan[11] == 1)
                    {
                        worksheet.Range("M" + int_gyo + ":M" + tr_renban).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intAveJikan[11] == 2)
                    {
                        worksheet.Range("M" + int_gyo + ":M" + tr_renban).Style.Font.FontColor = XLColor.Red;
                    }

                    worksheet.Cell("N" + int_gyo).Value = lib.SetHHMM2(intSyuhi[12]);
                    worksheet.Cell("N" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("N" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("N" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("N" + int_gyo + ":N" + int_gyo).Merge();
                    worksheet.Range("N" + int_gyo + ":N" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intAveJikan[12] == 1)
                    {
                        worksheet.Range("N" + int_gyo + ":N" + tr_renban).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intAveJikan[12] == 2)
                    {
                        worksheet.Range("N" + int_gyo + ":N" + tr_renban).Style.Font.FontColor = XLColor.Red;
                    }
                    worksheet.Cell("O" + int_gyo).Value = lib.SetHHMM2(intSyuhi[13]);
                    worksheet.Cell("O" + int_gyo).Style.Font.SetBold(false).Font.SetFontSize(12);
                    worksheet.Cell("O" + int_gyo).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell("O" + int_gyo).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; // 垂直方向を中央揃え
                    worksheet.Range("O" + int_gyo + ":O" + int_gyo).Merge();
                    worksheet.Range("O" + int_gyo + ":O" + int_gyo).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    if (intAveJikan[13] == 1)
                    {
                        worksheet.Range("O" + int_gyo + ":O" + tr_renban).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intAveJikan[13] == 2)
                    {
                        worksheet.Range("O" + int_gyo + ":O" + tr_renban).Style.Font.FontColor = XLColor.Red;
                    }

                    #endregion

                    #endregion
                }
                #endregion
                // The workbook is first written to this in-memory stream and then saved to the
                // file. The finally block disposes the stream even when the file save throws.
                MemoryStream mstrm = new MemoryStream();
                try
                {
                    wb1.SaveAs(mstrm);
                    // The file name joins the sheet title, the TBUnm text and today's date as
                    // yyyyMMdd. Two runs on the same day with the same TBUnm therefore produce the
                    // same name.
                    String strFileName = "運転時間年間表（４週区切）"
                        + "_" + TBUnm.Text + "_"
                        + DateTime.Now.ToString("yyyyMMdd") + ".xlsx";
                    string strPath = TBoutdir.Text;
                    // A trailing backslash is added when it is missing and written back into
                    // TBoutdir, so the text box changes as a side effect of saving.
                    if (!strPath.EndsWith(@"\"))
                    {
                        strPath += @"\";
                        TBoutdir.Text = strPath;
                    }
                    // This throws if the folder is missing or the file cannot be written. The
                    // finally block runs first, then the outer catch shows the message.
                    wb1.SaveAs(strPath + strFileName);
                    // Shown only after the file save succeeds. It names the file but not the
                    // folder.
                    MessageBox.Show("ダウンロードフォルダーに保存しました。 " + strFileName, "お知らせ", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                finally
                {
                    // Streamオブジェクトが確実に閉じられるようにする
                    if (mstrm != null)
                    {
                        mstrm.Dispose();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any failure in parsing, querying, building or saving ends here with only the
                // exception message. This method does nothing to reverse InsertErrorlist calls
                // already made for earlier drivers.
                MessageBox.Show(ex.Message, "作成できません", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
        #endregion
    }
}
