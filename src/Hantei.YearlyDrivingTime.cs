/*
 * Builds a one-sheet Excel workbook that lists, for each driver of the entered office, the summed
 * driving time of twelve consecutive months and the year total, then saves it to the output
 * folder. PrintUntenY checks three text boxes and derives twelve yyyyMM keys from TByst. It writes
 * a title block and a header row, then loads drivers into the shared dtuntensya table. For each
 * driver it sums matching rows of the shared dthantei table, which must already be filled, and
 * colours months and totals that pass limits chosen by strTypeMode. Any exception ends the run
 * with an error box.
 */
using ClosedXML.Excel;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;

namespace ADOMS
{
    /// <summary>
    /// Hantei.xaml の相互作用ロジック
    /// </summary>
    public partial class Hantei
    {

        /// <summary>
        /// Each empty check shows a warning and returns before the try block, so no workbook is
        /// created. Once past them, every failure is caught at the end and shown as the exception
        /// message. This covers date parsing, the driver query and writing the file.
        /// </summary>
        private void PrintUntenY()
        {
            // Only an exactly empty string fails these checks. A text made of spaces passes, and
            // any later parse error on it is caught by the outer catch.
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

                int yy = 0;
                int mm = 0;
                // The array has 13 slots so that months can be addressed 1 to 12 directly. Slot 0
                // is never filled and is never read below.
                string[] strTMD = new string[13];

                // Both range texts go through DateTime.Parse first. A text it cannot read throws
                // here, and the catch shows the message before any sheet exists.
                DateTime edtst = DateTime.Parse(TByed.Text);
                DateTime edtst2 = DateTime.Parse(TByst.Text);
                // Year and month are cut from fixed positions, characters 0-3 and 5-6. TByst must
                // therefore start as four year digits, one separator and a two-digit month, as in
                // yyyy/MM/dd. A one-digit month such as yyyy/4/d makes Substring(5,2) read "4/",
                // so int.Parse throws and the catch reports it.
                yy = int.Parse(TByst.Text.Substring(0, 4));
                mm = int.Parse(TByst.Text.Substring(5, 2));

                string strYTMrngs = yy.ToString("0000");
                // Fills slots 1 to 12 with yyyyMM keys for twelve consecutive months and rolls the
                // year over after December. With mm 4 in year Y, slots 1-9 get Y04 through Y12. mm
                // then resets to 1 and yy becomes Y+1, so slots 10-12 get (Y+1)01 through (Y+1)03.
                // The same strings serve as header labels and as the 年月 values matched in
                // dthantei.
                for (int i = 1; i <= 12; i++)
                {
                    strTMD[i] = yy.ToString("0000") + mm.ToString("00");
                    if (mm == 12)
                    {
                        mm = 1;
                        yy = yy + 1;
                    }
                    else
                    {
                        mm = mm + 1;
                    }
                }

                //excel出力開始
                var wb = new XLWorkbook();
                // The sheet name matches the centred page header set below. Page size, orientation
                // and margins only affect printing, not the cell layout.
                var ws = wb.Worksheets.Add("運転時間年間表");
                int gyoCt = 0;
                int cllNum = 0;

                gyoCt = gyoCt + 1;

                //A4横
                ws.PageSetup.PaperSize = XLPaperSize.A4Paper;
                // Landscape A4 with half-inch side margins. These settings take effect only when
                // the sheet is printed.
                ws.PageSetup.PageOrientation = XLPageOrientation.Landscape;

                // 左右の余白を0.5inchに設定する場合
                ws.PageSetup.Margins.Left = 0.5; // インチで指定する場合
                ws.PageSetup.Margins.Right = 0.5; // インチで指定する場合

                ws.PageSetup.Header.Center.AddText("運転時間年間表");
                // &P/&N and &D &T are Excel header codes. Excel replaces them at print time with
                // the page number over the page count and with the print date and time.
                ws.PageSetup.Header.Left.AddText("&P/&N");
                ws.PageSetup.Header.Right.AddText("&D &T");
                // Sets the font face for the whole sheet. Later cells only change size and
                // boldness, so they keep this face.
                ws.Style.Font.FontName = "Meiryo UI";
                ws.ShowGridLines = false;

                // All 52 columns from A through AZ get the same width of 14.2. The table written
                // below uses columns A to O.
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

                // gyoCt is the current sheet row. Resetting it to 1 puts the title in B1 no matter
                // what it held before. Each following label/value pair puts the label in B:C,
                // merged, shaded and boxed, and the value in D:E, merged and boxed.
                gyoCt = 1;

                //左上
                ws.Cell("B" + gyoCt.ToString()).Value = "運転時間年間表";
                // The title is the only cell at size 16. Every other cell in the sheet uses size
                // 12.
                ws.Cell("B" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(16);
                gyoCt = gyoCt + 1;
                ws.Cell("B" + gyoCt.ToString()).Value = "事業場";
                ws.Cell("B" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                // The label cell and its neighbour are merged into one box. The fill and outline
                // are then applied to the merged range, so they cover both columns.
                ws.Range("B" + gyoCt.ToString() + ":C" + gyoCt.ToString()).Merge();
                ws.Range("B" + gyoCt.ToString() + ":C" + gyoCt.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                ws.Range("B" + gyoCt.ToString() + ":C" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                // The company name comes straight from the text box checked at the top. Row 2
                // holds this pair and row 3 holds the 起算日 pair.
                ws.Cell("D" + gyoCt.ToString()).Value = TBSosikinm.Text;
                ws.Cell("D" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                ws.Range("D" + gyoCt.ToString() + ":E" + gyoCt.ToString()).Merge();
                ws.Range("D" + gyoCt.ToString() + ":E" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                //スペース分
                gyoCt = gyoCt + 1;
                ws.Cell("B" + gyoCt.ToString()).Value = "起算日";
                ws.Cell("B" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                ws.Range("B" + gyoCt.ToString() + ":C" + gyoCt.ToString()).Merge();
                ws.Range("B" + gyoCt.ToString() + ":C" + gyoCt.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                ws.Range("B" + gyoCt.ToString() + ":C" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                // TBkisanbi is not checked for emptiness anywhere above. It can therefore be
                // written blank, and the row is still drawn.
                ws.Cell("D" + gyoCt.ToString()).Value = TBkisanbi.Text;
                ws.Cell("D" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                ws.Range("D" + gyoCt.ToString() + ":E" + gyoCt.ToString()).Merge();
                ws.Range("D" + gyoCt.ToString() + ":E" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);


                // Only in bu mode is the crew type row added, taking row 4. This pushes the header
                // row down by one, which is why the header position is computed from gyoCt rather
                // than fixed.
                if (strTypeMode == "bu")
                {
                    gyoCt = gyoCt + 1;
                    ws.Cell("B" + gyoCt.ToString()).Value = "乗務形態";
                    ws.Cell("B" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("B" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                    ws.Range("B" + gyoCt.ToString() + ":C" + gyoCt.ToString()).Merge();
                    ws.Range("B" + gyoCt.ToString() + ":C" + gyoCt.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                    ws.Range("B" + gyoCt.ToString() + ":C" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                    // The crew type cell takes TBjmtype's Content as text. This is the same label
                    // that the tk limit selection compares against below.
                    ws.Cell("D" + gyoCt.ToString()).Value = TBjmtype.Content.ToString();
                    ws.Cell("D" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("D" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                    ws.Range("D" + gyoCt.ToString() + ":E" + gyoCt.ToString()).Merge();
                    ws.Range("D" + gyoCt.ToString() + ":E" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                }


                // Three increments leave two blank rows before the header. The header lands on row
                // 6 when gyoCt was 3, or on row 7 in bu mode when it was 4. cllNum is set equal to
                // gyoCt, so each column range below spans a single row and Merge acts on one cell.
                gyoCt = gyoCt + 1;
                gyoCt = gyoCt + 1;
                gyoCt = gyoCt + 1;
                cllNum = gyoCt;

                //ヘッダー対辺表
                ws.Cell("A" + gyoCt.ToString()).Value = "運転者ID";
                ws.Cell("A" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("A" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                ws.Cell("A" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                ws.Range("A" + gyoCt.ToString() + ":A" + cllNum.ToString()).Merge();
                ws.Range("A" + gyoCt.ToString() + ":A" + cllNum.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                ws.Range("A" + gyoCt.ToString() + ":A" + cllNum.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                ws.Cell("B" + gyoCt.ToString()).Value = "運転者氏名";
                ws.Cell("B" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("B" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                ws.Cell("B" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                ws.Range("B" + gyoCt.ToString() + ":B" + cllNum.ToString()).Merge();
                ws.Range("B" + gyoCt.ToString() + ":B" + cllNum.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                ws.Range("B" + gyoCt.ToString() + ":B" + cllNum.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                // Header month cells show the yyyyMM key string itself, not a formatted month
                // name.
                ws.Cell("C" + gyoCt.ToString()).Value = strTMD[1].ToString();
                ws.Cell("C" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("C" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                ws.Cell("C" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                ws.Range("C" + gyoCt.ToString() + ":C" + cllNum.ToString()).Merge();
                ws.Range("C" + gyoCt.ToString() + ":C" + cllNum.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                ws.Range("C" + gyoCt.ToString() + ":C" + cllNum.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                ws.Cell("D" + gyoCt.ToString()).Value = strTMD[2].ToString();
                ws.Cell("D" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("D" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                ws.Cell("D" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                ws.Range("D" + gyoCt.ToString() + ":D" + cllNum.ToString()).Merge();
                ws.Range("D" + gyoCt.ToString() + ":D" + cllNum.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                ws.Range("D" + gyoCt.ToString() + ":D" + cllNum.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                ws.Cell("E" + gyoCt.ToString()).Value = strTMD[3].ToString();
                ws.Cell("E" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("E" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                ws.Cell("E" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                ws.Range("E" + gyoCt.ToString() + ":E" + cllNum.ToString()).Merge();
                ws.Range("E" + gyoCt.ToString() + ":E" + cllNum.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                ws.Range("E" + gyoCt.ToString() + ":E" + cllNum.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                ws.Cell("F" + gyoCt.ToString()).Value = strTMD[4].ToString();
                ws.Cell("F" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("F" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                ws.Cell("F" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                ws.Range("F" + gyoCt.ToString() + ":F" + cllNum.ToString()).Merge();
                ws.Range("F" + gyoCt.ToString() + ":F" + cllNum.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                ws.Range("F" + gyoCt.ToString() + ":F" + cllNum.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                ws.Cell("G" + gyoCt.ToString()).Value = strTMD[5].ToString();
                ws.Cell("G" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("G" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                ws.Cell("G" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                ws.Range("G" + gyoCt.ToString() + ":G" + cllNum.ToString()).Merge();
                ws.Range("G" + gyoCt.ToString() + ":G" + cllNum.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                ws.Range("G" + gyoCt.ToString() + ":G" + cllNum.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                ws.Cell("H" + gyoCt.ToString()).Value = strTMD[6].ToString();
                ws.Cell("H" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("H" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                ws.Cell("H" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                // From column H on, both ends of the range use gyoCt instead of cllNum. The two
                // are equal at this point, so the same single cell is merged and styled.
                ws.Range("H" + gyoCt.ToString() + ":H" + gyoCt.ToString()).Merge();
                ws.Range("H" + gyoCt.ToString() + ":H" + gyoCt.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                ws.Range("H" + gyoCt.ToString() + ":H" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                ws.Cell("I" + gyoCt.ToString()).Value = strTMD[7].ToString();
                ws.Cell("I" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("I" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                ws.Cell("I" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                ws.Range("I" + gyoCt.ToString() + ":I" + gyoCt.ToString()).Merge();
                ws.Range("I" + gyoCt.ToString() + ":I" + gyoCt.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                ws.Range("I" + gyoCt.ToString() + ":I" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                ws.Cell("J" + gyoCt.ToString()).Value = strTMD[8].ToString();
                ws.Cell("J" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("J" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                ws.Cell("J" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                ws.Range("J" + gyoCt.ToString() + ":J" + gyoCt.ToString()).Merge();
                ws.Range("J" + gyoCt.ToString() + ":J" + gyoCt.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                ws.Range("J" + gyoCt.ToString() + ":J" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                ws.Cell("K" + gyoCt.ToString()).Value = strTMD[9].ToString();
                ws.Cell("K" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("K" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                ws.Cell("K" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                ws.Range("K" + gyoCt.ToString() + ":K" + gyoCt.ToString()).Merge();
                ws.Range("K" + gyoCt.ToString() + ":K" + gyoCt.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                ws.Range("K" + gyoCt.ToString() + ":K" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                ws.Cell("L" + gyoCt.ToString()).Value = strTMD[10].ToString();
                ws.Cell("L" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("L" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                ws.Cell("L" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                ws.Range("L" + gyoCt.ToString() + ":L" + gyoCt.ToString()).Merge();
                ws.Range("L" + gyoCt.ToString() + ":L" + gyoCt.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                ws.Range("L" + gyoCt.ToString() + ":L" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                ws.Cell("M" + gyoCt.ToString()).Value = strTMD[11].ToString();
                ws.Cell("M" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("M" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                ws.Cell("M" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                ws.Range("M" + gyoCt.ToString() + ":M" + cllNum.ToString()).Merge();
                ws.Range("M" + gyoCt.ToString() + ":M" + cllNum.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                ws.Range("M" + gyoCt.ToString() + ":M" + cllNum.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                ws.Cell("N" + gyoCt.ToString()).Value = strTMD[12].ToString();
                ws.Cell("N" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("N" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                ws.Cell("N" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                ws.Range("N" + gyoCt.ToString() + ":N" + gyoCt.ToString()).Merge();
                ws.Range("N" + gyoCt.ToString() + ":N" + gyoCt.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                ws.Range("N" + gyoCt.ToString() + ":N" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                // The O column header labels the yearly total column. That column is filled from
                // intOTAzen[0] and coloured from intOverJicheck.
                ws.Cell("O" + gyoCt.ToString()).Value = "年合計";
                ws.Cell("O" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                ws.Cell("O" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                ws.Cell("O" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                ws.Range("O" + gyoCt.ToString() + ":O" + gyoCt.ToString()).Merge();
                ws.Range("O" + gyoCt.ToString() + ":O" + gyoCt.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                ws.Range("O" + gyoCt.ToString() + ":O" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                // dtuntensya is a shared table and is cleared here so drivers from an earlier call
                // do not repeat. A fresh context is opened for the query and disposed once the
                // rows are copied.
                dtuntensya.Clear();
                //運転者Vテーブル読込
                ent = new Adoms.Context();
                // Selects the drivers whose Sono equals TBsono.Text, highest Uid first. This order
                // does not reach the sheet, because the rows are re-sorted by driver ID before
                // they are written.
                Vuntensyas = ent.Vuntensya.Where(t => t.Sono.Equals(TBsono.Text)).OrderByDescending(t => t.Uid).ToList();
                foreach (var item in Vuntensyas)
                {
                    // Columns are set by position 0 to 7, so this order must match how
                    // dtuntensya's columns were defined. The detail loop reads them back by the
                    // names 運転者ID and 運転者名.
                    DataRow dr = dtuntensya.NewRow();
                    dr[0] = item.Uid.ToString();
                    dr[1] = item.Unm.ToString();
                    dr[2] = item.Sono.ToString();
                    // Optional fields are copied only when they are both non-null and non-empty.
                    // Otherwise the column keeps the new row's default value, which is DBNull
                    // unless the table defines another default.
                    if (item.kid != null) { if (item.kid.ToString() != "") { dr[3] = item.kid.ToString(); } }
                    if (item.knm != null) { if (item.knm.ToString() != "") { dr[4] = item.knm.ToString(); } }
                    if (item.jid != null) { if (item.jid.ToString() != "") { dr[5] = item.jid.ToString(); } }
                    if (item.jnm != null) { if (item.jnm.ToString() != "") { dr[6] = item.jnm.ToString(); } }
                    if (item.hrtmgokei != null) { if (item.hrtmgokei.ToString() != "") { dr[7] = item.hrtmgokei.ToString(); } }

                    dtuntensya.Rows.Add(dr);
                }
                // The context is disposed after every driver has been copied into dtuntensya.
                // Nothing below uses ent again.
                ent.Dispose();
                //運転者Vテーブル読込終了


                //月次明細
                var dtuntyList = dtuntensya.Select("", "運転者ID");
                foreach (DataRow row in dtuntyList)
                {
                    // Each driver takes the next row under the header, one row per driver. cllNum
                    // again equals gyoCt, so merges in this row cover just that row.
                    gyoCt = gyoCt + 1;
                    cllNum = gyoCt;

                    // intOTAzen holds totals that are compared against hour limits times 60, so
                    // they are minutes. Slots 1-12 hold one month each in strTMD order, and slot 0
                    // holds the running year sum. intOverAzen holds a flag per month: 0 under the
                    // first limit, 1 above it, 2 above the second. Both arrays are created fresh
                    // for each driver, so nothing carries over.
                    int[] intOTAzen = new int[13];
                    int[] intOverAzen = new int[13];
                    int intKntNum = 0;
                    int intOverJicheck = 0;
                    int intCtContMon = 0;
                    int intCtOverCheck3 = 0;
                    int intCtOverCheck4to = 0;
                    // Monthly limits are in hours. The defaults are 284 for the first limit and
                    // 310 for the second. bu mode lowers them to 281 and 294, and tk mode picks
                    // them from the crew type label. Any other mode, or a tk label that matches
                    // none of the three tests, keeps the defaults. The yearly limits of 3300 and
                    // 3400 hours are the same in every mode.
                    int intLimOTMon = 284;//隔日日勤284、日勤288
                    int intLimOTMon2 = 310;//休1日勤310
                    int intContLimOT = 3300;
                    int intContLimOT4 = 3400;
                    if (strTypeMode == "bu")
                    {
                        intLimOTMon = 281;//日勤281
                        intLimOTMon2 = 294;//日勤294
                    }
                    if (strTypeMode == "tk")
                    {
                        // The label text must match exactly. For 日勤勤務 both limits are 288, so any
                        // month above 288 hours passes both checks and ends flagged 2, never 1.
                        if (TBjmtype.Content.ToString() == "日勤勤務")
                        {
                            intLimOTMon = 288;//日勤288
                            intLimOTMon2 = 288;//日勤288
                        }
                        // Both 隔日 labels share the lowest first limit, 262 hours (15720 minutes),
                        // and a second limit of 270 hours (16200 minutes).
                        if (TBjmtype.Content.ToString() == "隔日勤務" || TBjmtype.Content.ToString() == "車庫待ち隔日勤務")
                        {
                            intLimOTMon = 262;//隔日262,車庫待ち隔日262
                            intLimOTMon2 = 270;//隔日270.車庫待ち隔日270
                        }
                        if (TBjmtype.Content.ToString() == "車庫待ち日勤勤務")
                        {
                            intLimOTMon = 288;//車庫待ち日勤288
                            intLimOTMon2 = 300;//車庫待ち日勤300
                        }

                    }

                    //明細１ｍ目～１２ｍ目
                    for (int i = 1; i <= 12; i++)
                    {
                        intOTAzen[i] = 0;
                        intOverAzen[i] = 0;
                        // Gets this driver's rows for month key strTMD[i]. A single quote in the
                        // ID is doubled because DataTable filter expressions delimit strings with
                        // ' and would otherwise fail to parse. The 年月 column must hold the same
                        // yyyyMM text for a row to match.
                        var dtrHanteiArray = dthantei.Select("年月 = '" + strTMD[i].ToString() + "' and 運転者ID = '" + row["運転者ID"].ToString().Replace("'", "''")
                            + "'", "運転者ID,日付");
                        //月毎に分カウント
                        foreach (DataRow row1 in dtrHanteiArray)
                        {
                            // Rows with an empty driving-time total are skipped. The rest are
                            // summed through lib.CalcTPosM, and the comparisons below treat the
                            // sum as minutes.
                            if (row1["運転時間合計"].ToString() != "")
                            {
                                intOTAzen[i] = intOTAzen[i] + lib.CalcTPosM(row1["運転時間合計"].ToString());
                            }
                        }
                        DateTime dtOver3 = DateTime.Parse(strTMD[i].ToString().Substring(0, 4) + "/"
                                                          + strTMD[i].ToString().Substring(4, 2) + "/" + "01");
                        //3か月超乗務
                        if (intOTAzen[i] > (intLimOTMon * 60))
                        {
                            // The comparison is strictly greater. With the default 284-hour limit,
                            // exactly 17040 minutes keeps flag 0, while 17041 minutes sets flag 1.
                            intOverAzen[i] = 1;
                            intKntNum = intKntNum + 1;
                            intCtOverCheck3 = intCtOverCheck3 + 1;
                            if (strTypeMode == "tr")
                            {
                                if (intCtOverCheck3 == 3)
                                {
                                    intCtContMon = intCtContMon + 1;
                                }
                            }
                            if (strTypeMode == "bu")
                            {
                                if (intCtOverCheck3 == 4)
                                {
                                    intCtContMon = intCtContMon + 1;
                                }
                            }
                            if (strTypeMode == "tk")
                            {
                                if (intCtOverCheck3 == 3)
                                {
                                    intCtContMon = intCtContMon + 1;
                                }
                            }
                            
                        }
                        else
                        {
                            intCtOverCheck3 = 0;
                        }
                        //1か月休憩2		
                        if (intOTAzen[i] > (intLimOTMon2 * 60))
                        {
                            // The second check runs after the first and overwrites the flag, so a
                            // month above both limits ends at 2. With the defaults, 17100 minutes
                            // (285 h) passes 17040 but not 18600 and stays 1. 18700 minutes passes
                            // both checks and becomes 2.
                            intOverAzen[i] = 2;
                            intCtOverCheck4to = intCtOverCheck4to + 1;
                            DateTime dtOver4 = DateTime.Parse(strTMD[i].ToString().Substring(0, 4) + "/"
                                                              + strTMD[i].ToString().Substring(4, 2) + "/" + "01");
                        }
                        // Adds the month to slot 0 so the O column can show the year total without
                        // a second pass.
                        intOTAzen[0] = intOTAzen[0] + intOTAzen[i];
                  }
                    //年間残業時間1		
                    if (intOTAzen[1] + intOTAzen[2] + intOTAzen[3] + intOTAzen[4] + intOTAzen[5] + intOTAzen[6] + intOTAzen[7] + intOTAzen[8] + intOTAzen[9] + intOTAzen[10] + intOTAzen[11] + intOTAzen[12] > intContLimOT * 60)
                    {
                        // The yearly checks use the sum of slots 1-12, which equals slot 0. 3300
                        // hours is 198000 minutes, so a year of 200000 minutes sets this flag to
                        // 1.
                        intOverJicheck = 1;
                    }
                    //年間残業時間2		
                    if (intOTAzen[1] + intOTAzen[2] + intOTAzen[3] + intOTAzen[4] + intOTAzen[5] + intOTAzen[6] + intOTAzen[7] + intOTAzen[8] + intOTAzen[9] + intOTAzen[10] + intOTAzen[11] + intOTAzen[12] > intContLimOT4 * 60)
                    {
                        // 3400 hours is 204000 minutes. A year of 205000 minutes passes both
                        // tests, and this later assignment leaves the flag at 2.
                        intOverJicheck = 2;
                    }

                    //明細月次行１		
                    ws.Cell("A" + gyoCt.ToString()).Value = row["運転者ID"].ToString();
                    ws.Cell("A" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("A" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                    ws.Cell("A" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                    ws.Range("A" + gyoCt.ToString() + ":A" + cllNum.ToString()).Merge();
                    ws.Range("A" + gyoCt.ToString() + ":A" + cllNum.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                    ws.Range("A" + gyoCt.ToString() + ":A" + cllNum.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                    ws.Cell("B" + gyoCt.ToString()).Value = row["運転者名"].ToString();
                    ws.Cell("B" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("B" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                    ws.Cell("B" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                    ws.Range("B" + gyoCt.ToString() + ":B" + cllNum.ToString()).Merge();
                    ws.Range("B" + gyoCt.ToString() + ":B" + cllNum.ToString()).Style.Fill.SetBackgroundColor(XLColor.WhiteSmoke);
                    ws.Range("B" + gyoCt.ToString() + ":B" + cllNum.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                    // Each month cell shows lib.SetHHMM2's result for that month's minute total.
                    // Month cells have no background fill, unlike the shaded ID and name cells.
                    ws.Cell("C" + gyoCt.ToString()).Value = lib.SetHHMM2(intOTAzen[1]);
                    ws.Cell("C" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("C" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                    ws.Cell("C" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                    ws.Range("C" + gyoCt.ToString() + ":C" + cllNum.ToString()).Merge();
                    ws.Range("C" + gyoCt.ToString() + ":C" + cllNum.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                    // The font turns blue for flag 1 and red for flag 2 and stays default for 0.
                    // The two ifs test different values of the same flag, so at most one applies.
                    if (intOverAzen[1] == 1)
                    {
                        ws.Range("C" + gyoCt.ToString() + ":C" + cllNum.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intOverAzen[1] == 2)
                    {
                        ws.Range("C" + gyoCt.ToString() + ":C" + cllNum.ToString()).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("D" + gyoCt.ToString()).Value = lib.SetHHMM2(intOTAzen[2]);
                    ws.Cell("D" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("D" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                    ws.Cell("D" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                    ws.Range("D" + gyoCt.ToString() + ":D" + cllNum.ToString()).Merge();
                    ws.Range("D" + gyoCt.ToString() + ":D" + cllNum.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                    if (intOverAzen[2] == 1)
                    {
                        ws.Range("D" + gyoCt.ToString() + ":D" + cllNum.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intOverAzen[2] == 2)
                    {
                        ws.Range("D" + gyoCt.ToString() + ":D" + cllNum.ToString()).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("E" + gyoCt.ToString()).Value = lib.SetHHMM2(intOTAzen[3]);
                    ws.Cell("E" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("E" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                    ws.Cell("E" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                    ws.Range("E" + gyoCt.ToString() + ":E" + cllNum.ToString()).Merge();
                    ws.Range("E" + gyoCt.ToString() + ":E" + cllNum.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                    if (intOverAzen[3] == 1)
                    {
                        ws.Range("E" + gyoCt.ToString() + ":E" + cllNum.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intOverAzen[3] == 2)
                    {
                        ws.Range("E" + gyoCt.ToString() + ":E" + cllNum.ToString()).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("F" + gyoCt.ToString()).Value = lib.SetHHMM2(intOTAzen[4]);
                    ws.Cell("F" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("F" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                    ws.Cell("F" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                    ws.Range("F" + gyoCt.ToString() + ":F" + cllNum.ToString()).Merge();
                    ws.Range("F" + gyoCt.ToString() + ":F" + cllNum.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                    if (intOverAzen[4] == 1)
                    {
                        ws.Range("F" + gyoCt.ToString() + ":F" + cllNum.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intOverAzen[4] == 2)
                    {
                        ws.Range("F" + gyoCt.ToString() + ":F" + cllNum.ToString()).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("G" + gyoCt.ToString()).Value = lib.SetHHMM2(intOTAzen[5]);
                    ws.Cell("G" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("G" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                    ws.Cell("G" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                    ws.Range("G" + gyoCt.ToString() + ":G" + cllNum.ToString()).Merge();
                    ws.Range("G" + gyoCt.ToString() + ":G" + cllNum.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                    if (intOverAzen[5] == 1)
                    {
                        ws.Range("G" + gyoCt.ToString() + ":G" + cllNum.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intOverAzen[5] == 2)
                    {
                        ws.Range("G" + gyoCt.ToString() + ":G" + cllNum.ToString()).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("H" + gyoCt.ToString()).Value = lib.SetHHMM2(intOTAzen[6]);
                    ws.Cell("H" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("H" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                    ws.Cell("H" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                    ws.Range("H" + gyoCt.ToString() + ":H" + gyoCt.ToString()).Merge();
                    ws.Range("H" + gyoCt.ToString() + ":H" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                    if (intOverAzen[6] == 1)
                    {
                        ws.Range("H" + gyoCt.ToString() + ":H" + gyoCt.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intOverAzen[6] == 2)
                    {
                        ws.Range("H" + gyoCt.ToString() + ":H" + gyoCt.ToString()).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("I" + gyoCt.ToString()).Value = lib.SetHHMM2(intOTAzen[7]);
                    ws.Cell("I" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("I" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                    ws.Cell("I" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                    ws.Range("I" + gyoCt.ToString() + ":I" + gyoCt.ToString()).Merge();
                    ws.Range("I" + gyoCt.ToString() + ":I" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                    if (intOverAzen[7] == 1)
                    {
                        ws.Range("I" + gyoCt.ToString() + ":I" + cllNum.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intOverAzen[7] == 2)
                    {
                        ws.Range("I" + gyoCt.ToString() + ":I" + cllNum.ToString()).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("J" + gyoCt.ToString()).Value = lib.SetHHMM2(intOTAzen[8]);
                    ws.Cell("J" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("J" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                    ws.Cell("J" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                    ws.Range("J" + gyoCt.ToString() + ":J" + gyoCt.ToString()).Merge();
                    ws.Range("J" + gyoCt.ToString() + ":J" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                    if (intOverAzen[8] == 1)
                    {
                        ws.Range("J" + gyoCt.ToString() + ":J" + cllNum.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intOverAzen[8] == 2)
                    {
                        ws.Range("J" + gyoCt.ToString() + ":J" + cllNum.ToString()).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("K" + gyoCt.ToString()).Value = lib.SetHHMM2(intOTAzen[9]);
                    ws.Cell("K" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("K" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                    ws.Cell("K" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                    ws.Range("K" + gyoCt.ToString() + ":K" + gyoCt.ToString()).Merge();
                    ws.Range("K" + gyoCt.ToString() + ":K" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                    if (intOverAzen[9] == 1)
                    {
                        ws.Range("K" + gyoCt.ToString() + ":K" + cllNum.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intOverAzen[9] == 2)
                    {
                        ws.Range("K" + gyoCt.ToString() + ":K" + cllNum.ToString()).Style.Font.FontColor = XLColor.Red;
                    }
                    
                    ws.Cell("L" + gyoCt.ToString()).Value = lib.SetHHMM2(intOTAzen[10]);
                    ws.Cell("L" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("L" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                    ws.Cell("L" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                    ws.Range("L" + gyoCt.ToString() + ":L" + gyoCt.ToString()).Merge();
                    ws.Range("L" + gyoCt.ToString() + ":L" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                    if (intOverAzen[10] == 1)
                    {
                        ws.Range("L" + gyoCt.ToString() + ":L" + cllNum.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intOverAzen[10] == 2)
                    {
                        ws.Range("L" + gyoCt.ToString() + ":L" + cllNum.ToString()).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("M" + gyoCt.ToString()).Value = lib.SetHHMM2(intOTAzen[11]);
                    ws.Cell("M" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("M" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                    ws.Cell("M" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                    ws.Range("M" + gyoCt.ToString() + ":M" + cllNum.ToString()).Merge();
                    ws.Range("M" + gyoCt.ToString() + ":M" + cllNum.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                    if (intOverAzen[11] == 1)
                    {
                        ws.Range("M" + gyoCt.ToString() + ":M" + cllNum.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intOverAzen[11] == 2)
                    {
                        ws.Range("M" + gyoCt.ToString() + ":M" + cllNum.ToString()).Style.Font.FontColor = XLColor.Red;
                    }

                    ws.Cell("N" + gyoCt.ToString()).Value = lib.SetHHMM2(intOTAzen[12]);
                    ws.Cell("N" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("N" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                    ws.Cell("N" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                    ws.Range("N" + gyoCt.ToString() + ":N" + gyoCt.ToString()).Merge();
                    ws.Range("N" + gyoCt.ToString() + ":N" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                    if (intOverAzen[12] == 1)
                    {
                        ws.Range("N" + gyoCt.ToString() + ":N" + gyoCt.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intOverAzen[12] == 2)
                    {
                        ws.Range("N" + gyoCt.ToString() + ":N" + gyoCt.ToString()).Style.Font.FontColor = XLColor.Red;
                    }

                    // The total column shows slot 0. Its colour comes from intOverJicheck rather
                    // than intOverAzen, so it reflects only the yearly limits. A year with red
                    // months can still show an uncoloured total.
                    ws.Cell("O" + gyoCt.ToString()).Value = lib.SetHHMM2(intOTAzen[0]);
                    ws.Cell("O" + gyoCt.ToString()).Style.Font.SetBold(false).Font.SetFontSize(12);
                    ws.Cell("O" + gyoCt.ToString()).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                    ws.Cell("O" + gyoCt.ToString()).Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
                    ws.Range("O" + gyoCt.ToString() + ":O" + gyoCt.ToString()).Merge();
                    ws.Range("O" + gyoCt.ToString() + ":O" + gyoCt.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                    // Blue marks a year total above 3300 hours and red marks one above 3400. A
                    // total at or below 198000 minutes stays default.
                    if (intOverJicheck == 1)
                    {
                        ws.Range("O" + gyoCt.ToString() + ":O" + cllNum.ToString()).Style.Font.FontColor = XLColor.Blue;
                    }
                    if (intOverJicheck == 2)
                    {
                        ws.Range("O" + gyoCt.ToString() + ":O" + cllNum.ToString()).Style.Font.FontColor = XLColor.Red;
                    }
                }

                // The memory stream is released in the finally block whether or not the save below
                // succeeds.
                var stream = new MemoryStream();
                try
                {
                    //新規ブックの時
                    wb.SaveAs(stream);
                    //新規ブックの時修正
                    string outfnm = "運転時間年間表_" + TBUnm.Text + "_" + DateTime.Now.ToString("yyyyMMdd") + ".xlsx";
                    // The file name joins the fixed title, TBUnm.Text and today's date as
                    // yyyyMMdd. Two runs on the same day with the same name text therefore produce
                    // the same path. A missing trailing backslash is appended and written back to
                    // TBoutdir, so the box shows the folder actually used.
                    string outdir = TBoutdir.Text;
                    if (!outdir.EndsWith("\\"))
                    {
                        outdir = outdir + "\\";
                        TBoutdir.Text = outdir;
                    }
                    // The path is the folder text plus the file name. A folder that does not exist
                    // or cannot be written makes SaveAs throw. The outer catch then reports the
                    // error and the success box is not shown.
                    wb.SaveAs(outdir + outfnm);
                    MessageBox.Show("ダウンロードフォルダーに保存しました。 " + outfnm, "お知らせ",
                                MessageBoxButton.OK, MessageBoxImage.Information);
                }
                finally
                {
                    // Runs even when a save throws. The exception then continues to the outer
                    // catch after the stream is disposed.
                    if (stream != null)
                    {
                        stream.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                // Catches every exception raised inside the try, including parse, database and
                // file errors, and shows only its message. The workbook built up to that point is
                // not saved.
                MessageBox.Show(e.Message, "作成できません", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
