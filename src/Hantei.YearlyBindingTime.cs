/*
 * Builds a one-sheet ClosedXML workbook that lists, for each driver of the organisation in TBsono,
 * twelve monthly totals of the daily 拘束時間Wなし values, starting at the month of TByst. Outside tk
 * mode it adds a year total and a count of months over the first limit. Driver rows come from a
 * Vuntensya query copied into the shared dtuntensya table. Daily values come from the shared
 * dthantei table, filtered per month key and driver; this method only reads that table. Limits
 * depend on strTypeMode, CHksencyo and TBjmtype, and months or years over a limit are coloured
 * and, depending on mode and checkbox, also reported through lib.InsertErrorlist. The finished
 * book is saved as .xlsx under TBoutdir.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Linq;
using Adoms;
using ClosedXML.Excel;


namespace ADOMS
{
    /// <summary>
    /// Hantei.xaml の相互作用ロジック
    /// </summary>
    public partial class Hantei : Window
    {
        /// <summary>
        /// Takes no parameters and returns nothing; every input comes from window controls and
        /// fields such as strTypeMode, dthantei and lib. Because it reads WPF controls and shows
        /// message boxes, it must run on the window's dispatcher thread. Nothing is written to the
        /// sheet, the error list or disk until the three emptiness checks below pass.
        /// </summary>
        private void PrintKousokuY()
        {
            ////<乗務員中心>

            if (TBSosikinm.Text == "")
            {
                // The checks run in order and each one returns on failure, so at most one warning
                // appears per call, naming the first empty field among TBSosikinm, TBmst and
                // TBmed.
                MessageBox.Show("会社名を入力して下さい", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                // Returning here leaves no workbook, no error-list entries and no file behind.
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

            // Everything from here is covered by the catch at the end: parsing, the database
            // query, every lib call and the file save. Error-list entries inserted before a later
            // failure are not undone by this method.
            try
            {
                //変数初期化
                int intYear = 0;  //年
                int intMonth = 0;  //月

                // Slots 1 to 12 hold the yyyyMM keys of the twelve report months and slot 0 is
                // never filled. The month index j used below therefore also runs from 1 to 12, and
                // the same index addresses intkousoku and intkekka.
                string[] stryyyymm = new string[13];

                //拘束時間登録終了日
                DateTime dEDT = DateTime.Parse(TByed.Text);
                //拘束時間登録日・・・起算日
                DateTime dTUP = DateTime.Parse(TByst.Text);

                //拘束時間登録年月・・・例201401
                intYear = int.Parse(TByst.Text.Substring(0, 4));
                // TByst is read by character position: characters 0 to 3 give the year and 5 to 6
                // the month. A value such as 2014/04/01 gives 2014 and 4. A string shorter than
                // seven characters throws ArgumentOutOfRangeException, and non-digits there throw
                // FormatException; both end in the catch.
                intMonth = int.Parse(TByst.Text.Substring(5, 2));
                // rgymd is taken before the loop below advances intYear, so it keeps the starting
                // year (2014 in the example) for every error entry, including those for months in
                // the following calendar year.
                string rgymd = (intYear).ToString("0000");

                //年月初期値
                for (int i = 1; i <= 12; i++)
                {
                    // Starting from 2014 and 4, the keys become 201404 through 201412, then 201501
                    // through 201503. Both dthantei filters compare 年月 with these strings using =,
                    // so the stored keys must use the same six-digit form.
                    stryyyymm[i] = intYear.ToString("0000") + intMonth.ToString("00");
                    // December rolls over to January of the next year. Without this branch the key
                    // after 201412 would be 201413, and the filters would match no rows for it.
                    if (intMonth == 12)
                    {
                        intMonth = 1;
                        intYear += 1;
                    }
                    else
                    {
                        intMonth += 1;
                    }
                }

                //ブック作成

                var wb = new XLWorkbook();
                // The sheet name is also the print header title set below; the workbook holds only
                // this one sheet.
                var ws = wb.Worksheets.Add("拘束時間年間表");

                //エクセルの行数
                int Rindex = 0;
                // Rindex is the current sheet row. OKindex is set equal to Rindex wherever it is
                // assigned, so every A-to-P merge below spans one row and mainly serves to apply
                // fill and border as a range.
                int OKindex = 0;

                //１行目作成
                Rindex = Rindex + 1;
                //A4横
                ws.PageSetup.PaperSize = XLPaperSize.A4Paper;
                // The sheet prints on A4 in landscape, where sixteen columns of width 14.2 are
                // laid out across the page.
                ws.PageSetup.PageOrientation = XLPageOrientation.Landscape;

                //左右の余白は0.5
                ws.PageSetup.Margins.Left = 0.5;
                ws.PageSetup.Margins.Right = 0.5;
                // ヘッダーを設定
                ws.PageSetup.Header.Center.AddText("拘束時間年間表");
                // &P/&N and &D &T are Excel header codes: current page over page count on the
                // left, print date and time on the right, filled in by Excel at print time.
                ws.PageSetup.Header.Left.AddText("&P/&N");
                ws.PageSetup.Header.Right.AddText("&D &T");
                // The font is set on the worksheet style before any cell is written, so every cell
                // written afterwards starts from Meiryo UI.
                ws.Style.Font.FontName = "Meiryo UI";

                //罫線を消す
                ws.ShowGridLines = false;
                //全部マスの大きさ14.2強
                ws.Column("A").Width = 14.2;
                // Only columns A to P receive content; the widths set through AZ keep the rest of
                // the visible grid the same size.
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


                //タイトル
                Rindex = 1;
                // Row 1 holds only the title in B and the run timestamp in N; the information
                // block starts on row 2.
                ws.Cell("B" + Rindex).Value = "拘束時間年間表";
                ws.Cell("B" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(16);

                //出力日ｙｙｙｙ/mm/dd hh:mm
                ws.Cell("N" + Rindex).Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                // N is the last month column, so right alignment ends the timestamp at the right
                // edge of the twelve-month block.
                ws.Cell("N" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(11);
                ws.Cell("N" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                //枠
                Rindex = Rindex + 1;
                // Rows 2 and 3 follow one layout: a label merged over B:C with WhiteSmoke fill and
                // a thin outer border, and its value merged over D:E with a border but no fill.
                ws.Cell("B" + Rindex).Value = "事業場";
                ws.Cell("B" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + Rindex + ":C" + Rindex).Merge();
                ws.Range("B" + Rindex + ":C" + Rindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("B" + Rindex + ":C" + Rindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // TBSosikinm was required to be non-empty at the top. The same text is also passed
                // to each lib.InsertErrorlist call below.
                ws.Cell("D" + Rindex).Value = TBSosikinm.Text;
                ws.Cell("D" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + Rindex + ":E" + Rindex).Merge();
                ws.Range("D" + Rindex + ":E" + Rindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                //基算日
                Rindex = Rindex + 1;
                ws.Cell("B" + Rindex).Value = "起算日";
                ws.Cell("B" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("B" + Rindex + ":C" + Rindex).Merge();
                ws.Range("B" + Rindex + ":C" + Rindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("B" + Rindex + ":C" + Rindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // TBkisanbi is copied as is; it is neither parsed nor checked here and is passed
                // on unchanged to each error-list entry.
                ws.Cell("D" + Rindex).Value = TBkisanbi.Text;
                ws.Cell("D" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Range("D" + Rindex + ":E" + Rindex).Merge();
                ws.Range("D" + Rindex + ":E" + Rindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Only bu mode adds a fourth information row with the duty form from TBjmtype.
                // With it the header row lands on row 7; without it, on row 6.
                if (strTypeMode == "bu")
                {
                    Rindex = Rindex + 1;
                    ws.Cell("B" + Rindex).Value = "乗務形態";
                    ws.Cell("B" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("B" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Range("B" + Rindex + ":C" + Rindex).Merge();
                    ws.Range("B" + Rindex + ":C" + Rindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    ws.Range("B" + Rindex + ":C" + Rindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // TBjmtype.Content must be non-null, or ToString throws and the catch ends the
                    // report. The same string form is compared with fixed duty names in tk mode
                    // below.
                    ws.Cell("D" + Rindex).Value = TBjmtype.Content.ToString();
                    ws.Cell("D" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("D" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Range("D" + Rindex + ":E" + Rindex).Merge();
                    ws.Range("D" + Rindex + ":E" + Rindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                }
                //運転者
                Rindex = Rindex + 1;
                // The three increments together leave two empty rows between the information block
                // and the header row.
                Rindex = Rindex + 1;
                Rindex = Rindex + 1;

                ////***運転者など始
                OKindex = Rindex;

                // The header row puts the driver ID in A, the name in B and the twelve month keys
                // in C to N. The data rows below fill the same columns in the same order.
                ws.Cell("A" + Rindex).Value = "運転者ID";
                ws.Cell("A" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("A" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("A" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("A" + Rindex + ":A" + OKindex).Merge();
                ws.Range("A" + Rindex + ":A" + OKindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("A" + Rindex + ":A" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("B" + Rindex).Value = "運転者氏名";
                ws.Cell("B" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("B" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("B" + Rindex + ":B" + OKindex).Merge();
                ws.Range("B" + Rindex + ":B" + OKindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("B" + Rindex + ":B" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // C to N map to stryyyymm[1] to stryyyymm[12]. Each data row uses the same mapping
                // for intkousoku[1] to intkousoku[12], so a month column's header and values
                // always refer to the same key.
                ws.Cell("C" + Rindex).Value = stryyyymm[1].ToString();
                ws.Cell("C" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("C" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("C" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("C" + Rindex + ":C" + OKindex).Merge();
                ws.Range("C" + Rindex + ":C" + OKindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("C" + Rindex + ":C" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("D" + Rindex).Value = stryyyymm[2].ToString();
                ws.Cell("D" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("D" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("D" + Rindex + ":D" + OKindex).Merge();
                ws.Range("D" + Rindex + ":D" + OKindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("D" + Rindex + ":D" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("E" + Rindex).Value = stryyyymm[3].ToString();
                ws.Cell("E" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("E" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("E" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("E" + Rindex + ":E" + OKindex).Merge();
                ws.Range("E" + Rindex + ":E" + OKindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("E" + Rindex + ":E" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("F" + Rindex).Value = stryyyymm[4].ToString();
                ws.Cell("F" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("F" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("F" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("F" + Rindex + ":F" + OKindex).Merge();
                ws.Range("F" + Rindex + ":F" + OKindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("F" + Rindex + ":F" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("G" + Rindex).Value = stryyyymm[5].ToString();
                ws.Cell("G" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("G" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("G" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("G" + Rindex + ":G" + OKindex).Merge();
                ws.Range("G" + Rindex + ":G" + OKindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("G" + Rindex + ":G" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("H" + Rindex).Value = stryyyymm[6].ToString();
                ws.Cell("H" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("H" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("H" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("H" + Rindex + ":H" + Rindex).Merge();
                ws.Range("H" + Rindex + ":H" + Rindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("H" + Rindex + ":H" + Rindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("I" + Rindex).Value = stryyyymm[7].ToString();
                ws.Cell("I" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("I" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("I" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("I" + Rindex + ":I" + Rindex).Merge();
                ws.Range("I" + Rindex + ":I" + Rindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("I" + Rindex + ":I" + Rindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("J" + Rindex).Value = stryyyymm[8].ToString();
                ws.Cell("J" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("J" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("J" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("J" + Rindex + ":J" + Rindex).Merge();
                ws.Range("J" + Rindex + ":J" + Rindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("J" + Rindex + ":J" + Rindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("K" + Rindex).Value = stryyyymm[9].ToString();
                ws.Cell("K" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("K" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("K" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("K" + Rindex + ":K" + Rindex).Merge();
                ws.Range("K" + Rindex + ":K" + Rindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("K" + Rindex + ":K" + Rindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("L" + Rindex).Value = stryyyymm[10].ToString();
                ws.Cell("L" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("L" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("L" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("L" + Rindex + ":L" + Rindex).Merge();
                ws.Range("L" + Rindex + ":L" + Rindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("L" + Rindex + ":L" + Rindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("M" + Rindex).Value = stryyyymm[11].ToString();
                ws.Cell("M" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("M" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("M" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("M" + Rindex + ":M" + OKindex).Merge();
                ws.Range("M" + Rindex + ":M" + OKindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("M" + Rindex + ":M" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                ws.Cell("N" + Rindex).Value = stryyyymm[12].ToString();
                ws.Cell("N" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("N" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                ws.Cell("N" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                ws.Range("N" + Rindex + ":N" + Rindex).Merge();
                ws.Range("N" + Rindex + ":N" + Rindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                ws.Range("N" + Rindex + ":N" + Rindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // Columns O and P exist only outside tk mode. Each data row applies the same test,
                // so in tk mode the table ends at N for both header and data.
                if (strTypeMode != "tk")
                {

                    ws.Cell("O" + Rindex).Value = "年合計";
                    ws.Cell("O" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("O" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("O" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("O" + Rindex + ":O" + Rindex).Merge();
                    ws.Range("O" + Rindex + ":O" + Rindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    ws.Range("O" + Rindex + ":O" + Rindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // In tr mode the P header reads 284 or 310 depending on CHksencyo. IsChecked
                    // is a nullable bool, so when it is null neither label is written, but the
                    // cell still gets its style, fill and border.
                    if (strTypeMode == "tr")
                    {
                        if (CHksencyo.IsChecked == false)
                        {
                            ws.Cell("P" + Rindex).Value = "月284超回数";
                        }

                        if (CHksencyo.IsChecked == true)
                        {
                            ws.Cell("P" + Rindex).Value = "月310超回数";
                        }

                        ws.Cell("P" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws.Cell("P" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("P" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("P" + Rindex + ":P" + Rindex).Merge();
                        ws.Range("P" + Rindex + ":P" + Rindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                        ws.Range("P" + Rindex + ":P" + Rindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    }

                    // In bu mode the P header reads 281 or 294. These are the same hour values
                    // that int284more and int310more take for bu in each driver's loop below.
                    if (strTypeMode == "bu")
                    {
                        if (CHksencyo.IsChecked == false)
                        {
                            ws.Cell("P" + Rindex).Value = "月281超回数";

                        }

                        if (CHksencyo.IsChecked == true)
                        {
                            ws.Cell("P" + Rindex).Value = "月294超回数";

                        }
                        ws.Cell("P" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws.Cell("P" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("P" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("P" + Rindex + ":P" + Rindex).Merge();
                        ws.Range("P" + Rindex + ":P" + Rindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                        ws.Range("P" + Rindex + ":P" + Rindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    }
                }

                // dtuntensya is a shared table that is emptied and refilled on every run. The
                // positional writes below fill columns 0 to 7, and the per-driver loop later reads
                // the 運転者ID and 運転者名 columns by name.
                dtuntensya.Clear();

                // A new context is stored in the ent field and disposed once the copy is done.
                // ToList runs the Sono query in full first, so the foreach reads a materialised
                // list rather than a live query.
                ent = new Adoms.Context();

                //運転者表示データ
                Vuntensyas = ent.Vuntensya.Where(t => t.Sono.Equals(TBsono.Text)).OrderByDescending(t => t.Uid).ToList();
                // Rows are added in descending Uid order, but the per-driver loop further down
                // re-sorts them by 運転者ID through Select. The sheet therefore follows that sort,
                // not this one.
                foreach (Vuntensya r in Vuntensyas)
                {
                    System.Data.DataRow newRow = dtuntensya.NewRow();

                    newRow[0] = r.Uid.ToString();    //
                    newRow[1] = r.Unm.ToString();    //
                    newRow[2] = r.Sono.ToString();  //
                    // Columns 3 to 7 are set only when the value is non-null and its string form
                    // is non-empty. Otherwise they keep their column default, so an empty string
                    // is never stored in them.
                    if (r.kid != null)
                    {
                        if (r.kid.ToString() != "")
                        {
                            newRow[3] = r.kid.ToString();
                        }
                    }

                    if (r.knm != null)
                    {
                        if (r.knm.ToString() != "")
                        {
                            newRow[4] = r.knm.ToString();
                        }
                    }

                    if (r.jid != null)
                    {
                        if (r.jid.ToString() != "")
                        {
                            newRow[5] = r.jid.ToString();
                        }
                    }

                    if (r.jnm != null)
                    {
                        if (r.jnm.ToString() != "")
                        {
                            newRow[6] = r.jnm.ToString();
                        }
                    }

                    if (r.hrtmgokei != null)
                    {
                        if (r.hrtmgokei.ToString() != "")
                        {
                            newRow[7] = r.hrtmgokei.ToString();
                        }
                    }

                    //作ったデータテーブルに運転者表示データを入れる
                    dtuntensya.Rows.Add(newRow);
                }

                // The context is released before the long per-driver loop. Later lookups go
                // through lib calls, not through ent.
                ent.Dispose();
                //テーブルイベント
                //運転者データテーブル
                foreach (System.Data.DataRow r in dtuntensya.Select("", "運転者ID"))       // 該当する行の Select を実行し、Foreach で 1 行ずつ DataRow に格納しているため特定の項目の合計を計算し、クエリに反映するのは簡単です。
                {
                    // Each driver gets the next sheet row below the header or the previous driver.
                    // Rindex and OKindex advance together, so the merges below cover that single
                    // row.
                    Rindex = Rindex + 1;
                    OKindex = Rindex;

                    // Per-driver state: intkousoku holds monthly minutes, and intkekka holds the
                    // month flag (0 none, 1 over the first limit, 2 over the second).
                    // intmorecount3 counts consecutive months over the first limit, and
                    // intmorecount4 counts all such months in the year.
                    int[] intkousoku = new int[13];
                    int[] intkekka = new int[13];
                    int intgoukei = 0;  //合計
                    int intkanshigoukei = 0;      //年合計の判定結果
                    int intchou284morecount = 0;
                    int intmorecount = 0;         //超える月のカウンタ
                    int intmorecount2 = 0;
                    int intmorecount3 = 0;
                    int intmorecount4 = 0;
                    // Limits are in hours and compared with minutes times 60. With 284, a month is
                    // flagged once its total passes 17,040 minutes. The annual limits 3300 and
                    // 3400 become 198,000 and 204,000 minutes.
                    int int284more = 284;  //284超え乗務員の判定基準
                    int int310more = 310;   //310超え乗務員の判定基準
                    int int3300more = 3300;      //3300超え乗務員の判定基準
                    int int3400more = 3400;      //3400超え乗務員の判定基準

                    // bu mode lowers the monthly pair to 281 and 294 hours. It keeps the annual
                    // 3300 and 3400.
                    if (strTypeMode == "bu")
                    {
                        int284more = 281;
                        int310more = 294;
                    }

                    // In tk mode the pair depends on the TBjmtype text. With 日勤勤務 both limits are
                    // 288, so any flagged month is over both and ends with flag 2. Any text other
                    // than these three names, and other than 車庫待ち隔日勤務 handled in the month loop,
                    // keeps the defaults 284 and 310.
                    if (strTypeMode == "tk")
                    {
                        if (TBjmtype.Content.ToString() == "日勤勤務")
                        {
                            int284more = 288;
                            int310more = 288;
                        }

                        if (TBjmtype.Content.ToString() == "隔日勤務")
                        {
                            int284more = 262;
                            int310more = 270;
                        }

                        if (TBjmtype.Content.ToString() == "車庫待ち日勤勤務")
                        {
                            int284more = 288;
                            int310more = 300;
                        }
                    }


                    // Months are processed in order from 1 to 12. The consecutive-month counter
                    // depends on this order, because a month under the limit resets the run.
                    for (int j = 1; j <= 12; j++)
                    {
                        intkousoku[j] = 0;
                        intkekka[j] = 0;

                        // For 車庫待ち隔日勤務 the limits are reset to 262 and 270 at the start of every
                        // month. The extra ten hours granted below therefore apply only to the
                        // month that earned them and never pile up across months.
                        if (strTypeMode == "tk")
                        {
                            if (TBjmtype.Content.ToString() == "車庫待ち隔日勤務")
                            {
                                int284more = 262;
                                int310more = 270;
                                DateTime dupymd;
                                // Only days of month j, from its first day to its last, are
                                // counted, as in the monthly sum below.
                                DateTime dstymd = DateTime.Parse(stryyyymm[j].ToString().Substring(0, 4) + "/" + stryyyymm[j].ToString().Substring(4, 2) + "/01");
                                // The string returned by lib.GetKisanmmed for the month's first
                                // day must be parseable by DateTime.Parse; otherwise the whole
                                // report stops in the catch.
                                DateTime dedymd = DateTime.Parse(lib.GetKisanmmed(dstymd.ToString("yyyy/MM/dd")));
                                // These counters start at zero for each month and driver. c317,
                                // c318ko and nagaseNG feed the decision after the loop, and
                                // _7kaiNG gathers the reasons that withhold the extra ten hours.
                                int chklength = 0;
                                int c318 = 0;
                                int nagaseNG = 0;
                                int _7kaiNG = 0;
                                int c318ko = 0;
                                int nak318 = 0;
                                int c317 = 0;

                                // The filter doubles single quotes in the driver ID because
                                // DataTable.Select expressions escape a quote inside a string
                                // literal that way; an ID A'1 becomes A''1. Rows come back sorted
                                // by ID, then 日付.
                                foreach (System.Data.DataRow rhantei in dthantei.Select("年月 = '" + stryyyymm[j].ToString() + "' and 運転者ID = '" + r["運転者ID"].ToString().Replace("'", "''") + "'", "運転者ID,日付"))       // 該当する行の Select を実行し、Foreach で 1 行ずつ DataRow に格納しているため特定の項目の合計を計算し、クエリに反映するのは簡単です。
                                {
                                    // Every matching row's 日付 is parsed, even rows later skipped
                                    // by the range test. One unparseable date ends the report.
                                    dupymd = DateTime.Parse(rhantei["日付"].ToString());
                                    // The range test is inclusive at both ends. It limits only the
                                    // checks inside this loop, not the monthly total computed
                                    // further down.
                                    if (dstymd <= dupymd && dedymd >= dupymd)
                                    {
                                        if (rhantei["乗務形態"].ToString() == "車庫待ち日勤")
                                        {
                                            // Values are minutes from lib.CalcTPosM; 960 is 16 hours.
                                            if (lib.CalcTPosM(rhantei["拘束時間Wなし"].ToString()) > 960)
                                            {
                                                nak318++;
                                            }
                                        }

                                        // 1320, 1440 and 240 minutes are 22, 24 and 4 hours. A
                                        // shift over 22 and up to 24 hours with under 4 hours of
                                        // 仮眠時間合計 counts in c317, and each such shift alone keeps
                                        // the extra ten hours from being granted.
                                        if (rhantei["乗務形態"].ToString() == "車庫待ち隔勤")
                                        {
                                            if (lib.CalcTPosM(rhantei["拘束時間Wなし"].ToString()) > 1320 && lib.CalcTPosM(rhantei["拘束時間Wなし"].ToString()) <= 1440 && lib.CalcTPosM(rhantei["仮眠時間合計"].ToString()) < 240)
                                            {
                                                c317++;
                                            }
                                            // Any 車庫待ち隔勤 shift over 22 hours counts toward c318ko.
                                            // After the loop, c318ko is compared with the
                                            // organisation's allowed count mosi17.
                                            if (lib.CalcTPosM(rhantei["拘束時間Wなし"].ToString()) > 1320)
                                            {
                                                c318++;
                                                c318ko++;
                                            }

                                            int thisZengogoukei = 0;
                                            int thisTUZen = 0;
                                            int thisTUGo = 0;
                                            int thisTUheikin = 0;
                                            string[] str635 = new string[20];
                                            // lib.LookupUnkoukeiKs is called for this driver and
                                            // date once with 前 and once with 後. A result whose
                                            // element 0 is null or empty, or whose element 9 is
                                            // empty, gives 0 minutes. Otherwise element 9 is
                                            // converted to minutes by lib.CalcTPosM.
                                            str635 = lib.LookupUnkoukeiKs(r["運転者ID"].ToString(), dupymd, "前");
                                            if ((str635[0] == null) || (str635[0] == ""))
                                            {
                                                thisTUZen = 0;
                                            }
                                            else if (str635[9] == "")
                                            {
                                                thisTUZen = 0;
                                            }
                                            else
                                            {
                                                thisTUZen = lib.CalcTPosM(str635[9]);
                                            }

                                            // The same 0-minute rule applies to the 後 lookup, so a
                                            // shift with no 後 result is averaged against zero.
                                            str635 = lib.LookupUnkoukeiKs(r["運転者ID"].ToString(), dupymd, "後");
                                            if ((str635[0] == null) || (str635[0] == ""))
                                            {
                                                thisTUGo = 0;
                                            }
                                            else if (str635[9] == "")
                                            {
                                                thisTUGo = 0;
                                            }
                                            else
                                            {
                                                thisTUGo = lib.CalcTPosM(str635[9]);
                                            }

                                            // thisxZengo averages this shift with the 前 value and
                                            // thisTUheikin averages it with the 後 value. Both use
                                            // integer division, so an odd sum loses half a minute.
                                            thisZengogoukei = lib.CalcTPosM(rhantei["拘束時間Wなし"].ToString());
                                            int thisxZengo = (thisTUZen + thisZengogoukei) / 2;
                                            thisTUheikin = (thisTUGo + thisZengogoukei) / 2;
                                            // Both averages must exceed 1260 minutes (21 hours).
                                            // For this shift at 1,300 with 1,250 before and 1,280
                                            // after, they are 1,275 and 1,290, so it counts in
                                            // nagaseNG. With no 前 record, (0 + 1,300) / 2 = 650,
                                            // and it does not.
                                            chklength = 1260;
                                            if (thisxZengo > chklength && thisTUheikin > chklength)
                                            {
                                                c318++;
                                                nagaseNG++;
                                            }
                                        }
                                    }
                                }

                                // lib.LookupSosiki is called once per month per driver in this
                                // mode, and element 20 of its result becomes mosi17.
                                string[] ss = lib.LookupSosiki(TBsono.Text);

                                int mosi17 = 0;

                                // An empty element 20 means 7. A null reaches int.Parse and throws
                                // ArgumentNullException, and non-numeric text throws
                                // FormatException; both end the report in the catch.
                                if (ss[20] == "")
                                {
                                    mosi17 = 7;
                                }
                                else
                                {
                                    mosi17 = int.Parse(ss[20]);
                                }
                                // A mosi17 of zero or below switches off both count tests, leaving
                                // c317 as the only thing that can withhold the extra hours.
                                if (mosi17 > 0)
                                {
                                    // Both tests use strictly greater. With the default 7, eight
                                    // over-22-hour shifts in the month add one to _7kaiNG, while
                                    // seven do not.
                                    if (c318ko > mosi17)
                                    {
                                        _7kaiNG++;
                                    }

                                    if (nagaseNG > mosi17)
                                    {
                                        _7kaiNG++;
                                    }
                                }

                                // _7kaiNG now holds up to two failed count tests plus one for
                                // every c317 shift.
                                _7kaiNG += c317;

                                // Only a month with no failures raises the second limit from 270
                                // to 280 hours, and only for this month. The first limit stays at
                                // 262.
                                if (_7kaiNG == 0)
                                {
                                    int310more = int310more + 10;
                                }
                            }
                        }

                        // The monthly total takes every dthantei row for the month key and driver
                        // with a non-empty 拘束時間Wなし, adding lib.CalcTPosM minutes into
                        // intkousoku[j]. No date-range test applies here.
                        foreach (System.Data.DataRow rhantei in dthantei.Select("年月 = '" + stryyyymm[j].ToString() + "' and 運転者ID = '" + r["運転者ID"].ToString().Replace("'", "''") + "'", "運転者ID,日付"))       // 該当する行の Select を実行し、Foreach で 1 行ずつ DataRow に格納しているため特定の項目の合計を計算し、クエリに反映するのは簡単です。
                        {
                            if (rhantei["拘束時間Wなし"].ToString() != "")
                            {
                                //合計に反映
                                intkousoku[j] = intkousoku[j] + lib.CalcTPosM(rhantei["拘束時間Wなし"].ToString());
                            }
                        }

                        //select項目はここまで
                        if (intkousoku[j] > int284more * 60)
                        {
                            // Flag 1 may be raised to 2 by the second test below. Both month
                            // counters move only here, and intmorecount3 is reset in the else
                            // branch.
                            intkekka[j] = 1;
                            intmorecount3 = intmorecount3 + 1;
                            intmorecount4 = intmorecount4 + 1;
                            // dTUP is set to the first day of month j so the entry is dated to
                            // that month; key 201501 gives 2015/01/01. The annual entries below
                            // use dEDT instead.
                            dTUP = DateTime.Parse(stryyyymm[j].ToString().Substring(0, 4) + "/" + stryyyymm[j].ToString().Substring(4, 2) + "/01");

                            // In tr mode the monthly code 2 entry is inserted only when CHksencyo
                            // is unticked. With it ticked, a month is reported only through code 4
                            // in the second test.
                            if (strTypeMode == "tr")
                            {

                                if (CHksencyo.IsChecked == false)
                                {
                                    lib.InsertErrorlist("Y", r["運転者ID"].ToString(), dTUP, rgymd, 2, TBsono.Text, 1, "×", "", TBSosikinm.Text, r["運転者名"].ToString(), TBkisanbi.Text, "", "");
                                }

                                // The == 3 test fires once per run. If months 1 to 5 are all over,
                                // it fires at month 3 only. If months 1 to 3 are over, month 4 is
                                // under and months 5 to 7 are over, it fires at months 3 and 7.
                                if (intmorecount3 == 3)    //11.12の制限時間
                                {
                                    intmorecount++;


                                    lib.InsertErrorlist("Y", r["運転者ID"].ToString(), dTUP, rgymd, 6, TBsono.Text, 1, "×", "", TBSosikinm.Text, r["運転者名"].ToString(), TBkisanbi.Text, "", "");
                                }
                            }

                            // bu mode inserts code 2 with a note naming the limit, such as
                            // 281時間超過, again only when CHksencyo is unticked.
                            if (strTypeMode == "bu")
                            {
                                if (CHksencyo.IsChecked == false)
                                {
                                    lib.InsertErrorlist("Y", r["運転者ID"].ToString(), dTUP, rgymd, 2, TBsono.Text, 1, "×", "", TBSosikinm.Text, r["運転者名"].ToString(), TBkisanbi.Text, "", int284more.ToString() + "時間超過");

                                }
                                // bu waits for the fourth consecutive month and fires once per
                                // run, like the tr test.
                                if (intmorecount3 == 4)    //11.12の制限時間
                                {
                                    intmorecount++;
                                    lib.InsertErrorlist("Y", r["運転者ID"].ToString(), dTUP, rgymd, 6, TBsono.Text, 1, "×", "", TBSosikinm.Text, r["運転者名"].ToString(), TBkisanbi.Text, "", int284more.ToString() + "時間超過月の連続４回超過");
                                }

                            }

                            // tk mode inserts code 2 with the limit note when unticked. At the
                            // third consecutive month it only increments intmorecount and inserts
                            // no entry.
                            if (strTypeMode == "tk")
                            {
                                if (CHksencyo.IsChecked == false)
                                {
                                    lib.InsertErrorlist("Y", r["運転者ID"].ToString(), dTUP, rgymd, 2, TBsono.Text, 1, "×", "", TBSosikinm.Text, r["運転者名"].ToString(), TBkisanbi.Text, "", int284more.ToString() + "時間超過");
                                }


                                if (intmorecount3 == 3)    //11.12の制限時間
                                {
                                    intmorecount++;
                                }
                            }

                        }
                        else
                        {
                            // A month at or under the first limit breaks the run, so the next
                            // month over the limit restarts the count at 1.
                            intmorecount3 = 0;
                        }

                        // This test runs whether or not the first one fired, so a month over both
                        // limits ends with flag 2 and shows red. Code 4 entries are inserted only
                        // with CHksencyo ticked, and only in tr, bu and tk modes.
                        if (intkousoku[j] > int310more * 60)
                        {

                            intkekka[j] = 2;
                            intmorecount2 = intmorecount2 + 1;
                            dTUP = DateTime.Parse(stryyyymm[j].ToString().Substring(0, 4) + "/" + stryyyymm[j].ToString().Substring(4, 2) + "/01");

                            if (strTypeMode == "tr")
                            {
                                if (CHksencyo.IsChecked == true)
                                {
                                    lib.InsertErrorlist("Y", r["運転者ID"].ToString(), dTUP, rgymd, 4, TBsono.Text, 1, "×", "", TBSosikinm.Text, r["運転者名"].ToString(), TBkisanbi.Text, "", "");
                                }
                            }

                            if (strTypeMode == "bu")
                            {
                                if (CHksencyo.IsChecked == true)
                                {
                                    lib.InsertErrorlist("Y", r["運転者ID"].ToString(), dTUP, rgymd, 4, TBsono.Text, 1, "×", "", TBSosikinm.Text, r["運転者名"].ToString(), TBkisanbi.Text, "", int310more.ToString() + "時間超過");
                                }
                            }
                            if (strTypeMode == "tk")
                            {
                                if (CHksencyo.IsChecked == true)
                                {

                                    lib.InsertErrorlist("Y", r["運転者ID"].ToString(), dTUP, rgymd, 4, TBsono.Text, 1, "×", "", TBSosikinm.Text, r["運転者名"].ToString(), TBkisanbi.Text, "", int310more.ToString() + "時間超過");
                                }
                            }
                        }

                        // The year total adds every month's minutes, whether or not the month
                        // passed a limit.
                        intgoukei = intgoukei + intkousoku[j];
                    }

                    // The annual checks run after all twelve months. Over 198,000 minutes sets
                    // flag 1. Code 1, dated dEDT, is inserted only when CHksencyo is unticked and
                    // the mode is not tk.
                    if (intgoukei > int3300more * 60)
                    {
                        intkanshigoukei = 1;

                        if (CHksencyo.IsChecked == false && strTypeMode != "tk")
                        {
                            lib.InsertErrorlist("Y", r["運転者ID"].ToString(), dEDT, rgymd, 1, TBsono.Text, 1, "×", "", TBSosikinm.Text, r["運転者名"].ToString(), TBkisanbi.Text, "", "");
                        }
                    }

                    // Over 204,000 minutes overrides the flag to 2, and code 3 is inserted only
                    // when CHksencyo is ticked and the mode is not tk. Example: 17,500 minutes in
                    // every month gives 210,000, which passes both limits, so the O cell turns
                    // red.
                    if (intgoukei > int3400more * 60)
                    {
                        intkanshigoukei = 2;
                        if (CHksencyo.IsChecked == true && strTypeMode != "tk")
                        {
                            lib.InsertErrorlist("Y", r["運転者ID"].ToString(), dEDT, rgymd, 3, TBsono.Text, 3, "×", "", TBSosikinm.Text, r["運転者名"].ToString(), TBkisanbi.Text, "", "");
                        }
                    }

                    // More than six months over the first limit, consecutive or not, marks column
                    // P red and, outside tk, inserts code 5. Exactly six months does neither.
                    if (intmorecount4 > 6)
                    {
                        intchou284morecount = 2;
                        if (strTypeMode != "tk")
                        {
                            lib.InsertErrorlist("Y", r["運転者ID"].ToString(), dEDT, rgymd, 5, TBsono.Text, 5, "×", "", TBSosikinm.Text, r["運転者名"].ToString(), TBkisanbi.Text, "", "");
                        }
                    }

                    // A and B read 運転者ID and 運転者名 from the dtuntensya row by name. If either
                    // column is missing, the DataRow indexer throws and the report ends in the
                    // catch.
                    ws.Cell("A" + Rindex).Value = r["運転者ID"].ToString();
                    ws.Cell("A" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("A" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("A" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("A" + Rindex + ":A" + OKindex).Merge();
                    ws.Range("A" + Rindex + ":A" + OKindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    ws.Range("A" + Rindex + ":A" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    ws.Cell("B" + Rindex).Value = r["運転者名"].ToString();
                    ws.Cell("B" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("B" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("B" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("B" + Rindex + ":B" + OKindex).Merge();
                    ws.Range("B" + Rindex + ":B" + OKindex).Style.Fill.BackgroundColor = XLColor.WhiteSmoke;
                    ws.Range("B" + Rindex + ":B" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // Each month cell shows lib.SetHHMM2 of that month's minutes, so the sheet
                    // holds the formatted value, not the raw minute count.
                    ws.Cell("C" + Rindex).Value = lib.SetHHMM2(intkousoku[1]);
                    ws.Cell("C" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("C" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("C" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("C" + Rindex + ":C" + OKindex).Merge();
                    ws.Range("C" + Rindex + ":C" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    // The font colour follows intkekka: blue for 1 and red for 2. A month with 0
                    // keeps the default colour. The same pair of tests repeats for each month
                    // column through N.
                    if (intkekka[1] == 1)
                    {
                        ws.Range("C" + Rindex + ":C" + OKindex).Style.Font.FontColor = XLColor.Blue;
                    }

                    if (intkekka[1] == 2)
                    {
                        ws.Range("C" + Rindex + ":C" + OKindex).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("D" + Rindex).Value = lib.SetHHMM2(intkousoku[2]);
                    ws.Cell("D" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("D" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("D" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("D" + Rindex + ":D" + OKindex).Merge();
                    ws.Range("D" + Rindex + ":D" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    if (intkekka[2] == 1)
                    {
                        ws.Range("D" + Rindex + ":D" + OKindex).Style.Font.FontColor = XLColor.Blue;
                    }

                    if (intkekka[2] == 2)
                    {
                        ws.Range("D" + Rindex + ":D" + OKindex).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("E" + Rindex).Value = lib.SetHHMM2(intkousoku[3]);
                    ws.Cell("E" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("E" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("E" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("E" + Rindex + ":E" + OKindex).Merge();
                    ws.Range("E" + Rindex + ":E" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    if (intkekka[3] == 1)
                    {
                        ws.Range("E" + Rindex + ":E" + OKindex).Style.Font.FontColor = XLColor.Blue;
                    }

                    if (intkekka[3] == 2)
                    {
                        ws.Range("E" + Rindex + ":E" + OKindex).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("F" + Rindex).Value = lib.SetHHMM2(intkousoku[4]);
                    ws.Cell("F" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("F" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("F" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("F" + Rindex + ":F" + OKindex).Merge();
                    ws.Range("F" + Rindex + ":F" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    if (intkekka[4] == 1)
                    {
                        ws.Range("F" + Rindex + ":F" + OKindex).Style.Font.FontColor = XLColor.Blue;
                    }

                    if (intkekka[4] == 2)
                    {
                        ws.Range("F" + Rindex + ":F" + OKindex).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("G" + Rindex).Value = lib.SetHHMM2(intkousoku[5]);
                    ws.Cell("G" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("G" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("G" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("G" + Rindex + ":G" + OKindex).Merge();
                    ws.Range("G" + Rindex + ":G" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    if (intkekka[5] == 1)
                    {
                        ws.Range("G" + Rindex + ":G" + OKindex).Style.Font.FontColor = XLColor.Blue;
                    }

                    if (intkekka[5] == 2)
                    {
                        ws.Range("G" + Rindex + ":G" + OKindex).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("H" + Rindex).Value = lib.SetHHMM2(intkousoku[6]);
                    ws.Cell("H" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("H" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("H" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("H" + Rindex + ":H" + OKindex).Merge();
                    ws.Range("H" + Rindex + ":H" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    if (intkekka[6] == 1)
                    {
                        ws.Range("H" + Rindex + ":H" + OKindex).Style.Font.FontColor = XLColor.Blue;
                    }

                    if (intkekka[6] == 2)
                    {
                        ws.Range("H" + Rindex + ":H" + OKindex).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("I" + Rindex).Value = lib.SetHHMM2(intkousoku[7]);
                    ws.Cell("I" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("I" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("I" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("I" + Rindex + ":I" + OKindex).Merge();
                    ws.Range("I" + Rindex + ":I" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    if (intkekka[7] == 1)
                    {
                        ws.Range("I" + Rindex + ":I" + OKindex).Style.Font.FontColor = XLColor.Blue;
                    }

                    if (intkekka[7] == 2)
                    {
                        ws.Range("I" + Rindex + ":I" + OKindex).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("J" + Rindex).Value = lib.SetHHMM2(intkousoku[8]);
                    ws.Cell("J" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("J" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("J" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("J" + Rindex + ":J" + OKindex).Merge();
                    ws.Range("J" + Rindex + ":J" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    if (intkekka[8] == 1)
                    {
                        ws.Range("J" + Rindex + ":J" + OKindex).Style.Font.FontColor = XLColor.Blue;
                    }

                    if (intkekka[8] == 2)
                    {
                        ws.Range("J" + Rindex + ":J" + OKindex).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("K" + Rindex).Value = lib.SetHHMM2(intkousoku[9]);
                    ws.Cell("K" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("K" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("K" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("K" + Rindex + ":K" + OKindex).Merge();
                    ws.Range("K" + Rindex + ":K" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    if (intkekka[9] == 1)
                    {
                        ws.Range("K" + Rindex + ":K" + OKindex).Style.Font.FontColor = XLColor.Blue;
                    }

                    if (intkekka[9] == 2)
                    {
                        ws.Range("K" + Rindex + ":K" + OKindex).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("L" + Rindex).Value = lib.SetHHMM2(intkousoku[10]);
                    ws.Cell("L" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("L" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("L" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("L" + Rindex + ":L" + OKindex).Merge();
                    ws.Range("L" + Rindex + ":L" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    if (intkekka[10] == 1)
                    {
                        ws.Range("L" + Rindex + ":L" + OKindex).Style.Font.FontColor = XLColor.Blue;
                    }

                    if (intkekka[10] == 2)
                    {
                        ws.Range("L" + Rindex + ":L" + OKindex).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("M" + Rindex).Value = lib.SetHHMM2(intkousoku[11]);
                    ws.Cell("M" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("M" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("M" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("M" + Rindex + ":M" + OKindex).Merge();
                    ws.Range("M" + Rindex + ":M" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    if (intkekka[11] == 1)
                    {
                        ws.Range("M" + Rindex + ":M" + OKindex).Style.Font.FontColor = XLColor.Blue;
                    }

                    if (intkekka[11] == 2)
                    {
                        ws.Range("M" + Rindex + ":M" + OKindex).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("N" + Rindex).Value = lib.SetHHMM2(intkousoku[12]);
                    ws.Cell("N" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("N" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    ws.Cell("N" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    ws.Range("N" + Rindex + ":N" + OKindex).Merge();
                    ws.Range("N" + Rindex + ":N" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                    if (intkekka[12] == 1)
                    {
                        ws.Range("N" + Rindex + ":N" + OKindex).Style.Font.FontColor = XLColor.Blue;
                    }

                    if (intkekka[12] == 2)
                    {
                        ws.Range("N" + Rindex + ":N" + OKindex).Style.Font.FontColor = XLColor.Red;
                    }

                    // O and P are written only outside tk mode, matching the header row. In tk
                    // mode the year total and counts are still computed but never shown.
                    if (strTypeMode != "tk")
                    {
                        ws.Cell("O" + Rindex).Value = lib.SetHHMM2(intgoukei);
                        ws.Cell("O" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws.Cell("O" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("O" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("O" + Rindex + ":O" + OKindex).Merge();
                        ws.Range("O" + Rindex + ":O" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                        // The O colour follows intkanshigoukei in the same way as the month cells:
                        // blue above 3300 hours, red above 3400.
                        if (intkanshigoukei == 1)
                        {
                            ws.Range("O" + Rindex + ":O" + OKindex).Style.Font.FontColor = XLColor.Blue;
                        }

                        if (intkanshigoukei == 2)
                        {
                            ws.Range("O" + Rindex + ":O" + OKindex).Style.Font.FontColor = XLColor.Red;
                        }

                        // P shows intmorecount4, the number of months over the first limit,
                        // whatever CHksencyo is set to. It turns red only when that number is
                        // above six.
                        ws.Cell("P" + Rindex).Value = intmorecount4.ToString();
                        ws.Cell("P" + Rindex).Style.Font.SetBold(false).Font.SetFontSize(12);
                        ws.Cell("P" + Rindex).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        ws.Cell("P" + Rindex).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        ws.Range("P" + Rindex + ":P" + OKindex).Merge();
                        ws.Range("P" + Rindex + ":P" + OKindex).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                        if (intchou284morecount == 2)
                        {
                            ws.Range("P" + Rindex + ":P" + OKindex).Style.Font.FontColor = XLColor.Red;
                        }
                    }

                }

                // The workbook is first written to an in-memory stream. The finally block disposes
                // that stream whether or not the file save succeeds.
                var workWB = new MemoryStream();
                try
                {
                    wb.SaveAs(workWB);

                    // The file name is built from TBUnm and today's date in yyyyMMdd form. A
                    // second run on the same day with the same TBUnm targets the same path.
                    string strFileName = "拘束時間年間表_" + TBUnm.Text + "_" + DateTime.Now.ToString("yyyyMMdd") + ".xlsx";
                    string strOutDir = TBoutdir.Text;

                    // A missing trailing backslash is appended and written back to TBoutdir, so
                    // the next run sees the corrected text. An empty TBoutdir becomes a lone
                    // backslash, which Windows resolves to the root of the current drive.
                    if(!strOutDir.EndsWith("\\"))
                    {
                        strOutDir += "\\";
                        TBoutdir.Text = strOutDir;
                    }

                    // An invalid directory or a locked file makes SaveAs throw. That exception
                    // passes through the finally block to the outer catch, so no success message
                    // is shown.
                    wb.SaveAs(strOutDir + strFileName);

                    // The message is shown only after the file write returns, and it names just
                    // the file, not the directory taken from TBoutdir.
                    MessageBox.Show("ダウンロードフォルダーに保存しました。 " + strFileName, "お知らせ", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                finally
                {
                    // The null check does not change the outcome, since workWB is always assigned
                    // before this try starts.
                    if (workWB != null)
                    {
                        workWB.Dispose();
                    }
                }


            }
            catch (Exception Ex)
            {
                // Any exception from the steps above ends here with its Message text. Sheet
                // content and error-list entries made up to that point are not rolled back.
                MessageBox.Show(Ex.Message, "作成できません", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
