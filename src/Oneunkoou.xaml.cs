/*
 * Draws a one-day timeline chart on canvas CVone from the DataTable rows whose column 0 text
 * equals a date string. The constructor copies the table into dtk and calls Load. The previous-day
 * and next-day buttons call Load again on that same copy with a shifted date, so each redraw uses
 * the data the window opened with. Load clears the canvas and draws three 24-hour rulers 150 px
 * apart. It then splits each matching row's start and end minutes into up to three bars, one per
 * ruler, coloured by the text in column 4. One canvas pixel stands for one minute.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

using System.ComponentModel.DataAnnotations;

namespace Adoms
{
    /// <summary>
    /// Oneunkoou.xaml の相互作用ロジック
    /// </summary>
    public partial class Oneunkoou : Window
    {
        /// <summary>
        /// The window's own copy of the rows; Load and both day buttons read from it.
        /// </summary>
        DataTable dtk = new DataTable();
        Lib lib = new Lib();

        public Oneunkoou(DataTable DTIn, string strYMD)
        {
            InitializeComponent();

            // DataTable.Copy duplicates structure and data, so later edits to the caller's table
            // do not reach the redraws.
            dtk = DTIn.Copy();
            Load(dtk, strYMD);

        }
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Draws a 20 px thick bar at one pixel per minute, shifted by the same 20 px margin
        /// LineHead uses so it lines up with the hour ticks; for example 480 to 1020 becomes x 500
        /// to 1040. Equal ends such as 0 to 0 give a zero-length line that shows nothing with the
        /// default flat caps.
        /// </summary>
        private void LineTime(int intST, int intED, int intGyoPos) //始業
        {

            int intWaku = 20;  //最終的には座標をずらす

            if (intGyoPos == 0) //位置指定ないときは１段目で
            {
                intGyoPos = 70;
            }


            Line lin = new Line();

            lin.X1 = intST + intWaku;
            lin.X2 = intED + intWaku;
            lin.Y1 = intGyoPos;
            lin.Y2 = intGyoPos;
            lin.Stroke = System.Windows.Media.Brushes.LightSteelBlue;
            lin.StrokeThickness = 20;
            this.CVone.Children.Add(lin);
        }
        /// <summary>
        /// Same geometry as LineTime in PaleGoldenrod, used for 運転 rows.
        /// </summary>
        private void LineTimeUn(int intST, int intED, int intGyoPos) //運転
        {

            int intWaku = 20;  //最終的には座標をずらす

            if (intGyoPos == 0) //位置指定ないときは１段目で
            {
                intGyoPos = 70;
            }


            Line lin = new Line();

            lin.X1 = intST + intWaku;
            lin.X2 = intED + intWaku;
            lin.Y1 = intGyoPos;
            lin.Y2 = intGyoPos;
            lin.Stroke = System.Windows.Media.Brushes.PaleGoldenrod;
            lin.StrokeThickness = 20;
            this.CVone.Children.Add(lin);
        }
        /// <summary>
        /// Same geometry as LineTime in Green, used for any column 4 text Load does not recognise.
        /// </summary>
        private void LineTimeKy(int intST, int intED, int intGyoPos) //休憩
        {

            int intWaku = 20;  //最終的には座標をずらす

            if (intGyoPos == 0) //位置指定ないときは１段目で
            {
                intGyoPos = 70;
            }


            Line lin = new Line();

            lin.X1 = intST + intWaku;
            lin.X2 = intED + intWaku;
            lin.Y1 = intGyoPos;
            lin.Y2 = intGyoPos;
            lin.Stroke = System.Windows.Media.Brushes.Green;
            lin.StrokeThickness = 20;
            this.CVone.Children.Add(lin);
        }
        /// <summary>
        /// The baseline runs from x 20 to 1460, 1440 px for 1440 minutes.
        /// </summary>
        private void LineHead(int intGyoPos)
        {

            int intST = 0;  //始まり
            int intED = 60 * 24;  //終わり
            int intMoji = 20;  //時間の下へ数値書く高さ
            int intWaku = 20;  //最終的には座標をずらす


            //始業
            if (intGyoPos == 0) //位置指定ないときは１段目で
            {
                intGyoPos = 50;
            }

            //背景の枠線

            Line lin = new Line();

            lin.X1 = intST + intWaku;
            lin.X2 = intED + intWaku;
            lin.Y1 = intGyoPos;
            lin.Y2 = intGyoPos;
            lin.Stroke = System.Windows.Media.Brushes.Black;
            lin.StrokeThickness = 2;
            this.CVone.Children.Add(lin);

            //上下の線引く
            for (int k = 0; k < 24 + 1; k++)
            {
                Line linK = new Line();

                // Tick k sits at 20 + 60k, one per hour, 25 of them for hours 0 to 24; each
                // reaches 100 px below the baseline, covering the three bar rows Load draws 20, 50
                // and 80 px under it.
                linK.X1 = intST + intWaku + 60 * k;
                linK.X2 = intST + intWaku + 60 * k;
                linK.Y1 = intGyoPos - 20;
                linK.Y2 = intGyoPos + 100;
                linK.Stroke = System.Windows.Media.Brushes.Black;
                linK.StrokeThickness = 1;
                this.CVone.Children.Add(linK);

                //数字
                TextBlock textBlock = new TextBlock();
                textBlock.Text = k.ToString();

                Canvas.SetTop(textBlock, intGyoPos - 20);
                Canvas.SetLeft(textBlock, 5 + intST + intWaku + 60 * k);
                this.CVone.Children.Add(textBlock);

            }

        }

        private void Load(DataTable DTIn, string strYMD)
        {



            // k is raised at the top of each pass starting from -1, so DTIn.Rows[k] is the loop's
            // current row i.
            int k = -1;
                int intK_st;
                int intK_ed;

                int intForK = 0; //始業 終業 そのほか

                int x0_1 = 0;
                int x1_1 = 0;
                int x0_2 = 0;
                int x1_2 = 0;
                int x0_3 = 0;
                int x1_3 = 0;

            // The day buttons parse the date back from this label.
            UNdt.Content = strYMD;


            // Clearing first keeps shapes of the previous day off the new chart.
            CVone.Children.Clear();

            LineHead(50);
            LineHead(200);
            LineHead(350);



            foreach (DataRow i in DTIn.Rows)
            {
                k = k + 1;
                // Exact text match, so the day buttons only find rows whose column 0 text has the
                // yyyy/MM/dd shape they produce.
                if (i[0].ToString() == strYMD)
                { 
                    intForK = 0; //始業 終業 そのほか
                    x0_1 = 0;
                    x1_1 = 0;
                    x0_2 = 0;
                    x1_2 = 0;
                    x0_3 = 0;
                    x1_3 = 0;

                    // Columns 12 and 13 hold start and end as whole minutes that may pass 1440; an
                    // empty cell becomes 0, and any other non-integer text makes int.Parse throw.
                    if (DTIn.Rows[k][12].ToString() == "")
                    {
                        intK_st = 0;
                    }
                    else
                    {
                        intK_st = int.Parse(DTIn.Rows[k][12].ToString());

                    }
                    if (DTIn.Rows[k][13].ToString() == "")//終業が空白
                    {
                        intK_ed = 0;
                    }
                    else
                    {
                        intK_ed = int.Parse(DTIn.Rows[k][13].ToString());

                    }




                    // Rows with both times 0 are skipped. A time from 0 to 1439 lands on the first
                    // ruler, 1440 to 2879 on the second, and 2880 and up on the third, and a ruler
                    // the span runs past is filled to 1440; for example start 1500 and end 3000
                    // give 0–0, 60–1440 and 0–120.
                    if ((intK_st != 0) | (intK_ed != 0))//始業 終業 どっちかでもある
                    {

                        //24を境に始業
                        if (intK_st >= 1440)
                        {
                            if (intK_st >= 2880)
                            {
                                x0_3 = intK_st - 2880;
                                x0_1 = 0;
                                x0_2 = 0;
                            }
                            else
                            {
                                x0_3 = 0;
                                x0_2 = intK_st - 1440;
                                x0_1 = 0;
                            }
                        }
                        else
                        {
                            x0_3 = 0;
                            x0_2 = 0;
                            x0_1 = intK_st;
                        }
                        //24を境に終業
                        if (intK_ed >= 1440)
                        {
                            if (intK_ed >= 2880)
                            {
                                x1_3 = intK_ed - 2880;
                                x1_1 = 1440;
                                x1_2 = 1440;
                            }
                            else
                            {
                                x1_3 = 0;
                                x1_2 = intK_ed - 1440;
                                x1_1 = 1440;
                            }
                        }
                        else
                        {
                            x1_3 = 0;
                            x1_2 = 0;
                            x1_1 = intK_ed;
                        }
                        //始業より前の段は描かない
                        if (intK_st >= 1440)
                        {
                            // Zeroes the 1440 ends set above on rulers before the start ruler, so
                            // they stay empty; with start 1380 and end 1560 nothing is zeroed and
                            // the result is 1380–1440, 0–120 and 0–0.
                            x1_1 = 0;
                        }
                        if (intK_st >= 2880)
                        {
                            x1_2 = 0;
                        }





                        // 終業 maps to 0, which has no case in the switch below, so such rows draw
                        // nothing.
                        switch (DTIn.Rows[k][4].ToString())
                        {
                            case "始業":
                                intForK = 1;
                                break;
                            case "終業":
                                intForK = 0;
                                break;
                            case "運転":
                                intForK = 2;
                                break;
                            default:
                                intForK = 3;
                                break;
                        }




                        // Each kind keeps its own row under every ruler: 始業 at 70/220/370, 運転 at
                        // 100/250/400, the rest at 130/280/430, so bars of different kinds never
                        // overlap.
                        switch (intForK)
                        {
                            case 1:
                                LineTime(x0_1, x1_1,70);
                                LineTime(x0_2, x1_2,220);
                                LineTime(x0_3, x1_3,370);

                                break;
                            case 2:
                                LineTimeUn(x0_1, x1_1,100);
                                LineTimeUn(x0_2, x1_2,250);
                                LineTimeUn(x0_3, x1_3,400);

                                break;
                            case 3:
                                LineTimeKy(x0_1, x1_1,130);
                                LineTimeKy(x0_2, x1_2,280);
                                LineTimeKy(x0_3, x1_3,430);


                                break;

                        }
                    }

                }

            }

        }

        /// <summary>
        /// Parses the shown date with DateTime.Parse, which throws on non-date text, and reloads
        /// dtk for the day before; returns early when UNdt holds null or an empty string.
        /// </summary>
        private void ButtonMae_Click(object sender, RoutedEventArgs e)
        {
            if (UNdt.Content == null || UNdt.Content == "")
            { return; }
            DateTime tempHi = DateTime.Parse(UNdt.Content.ToString());

            tempHi = tempHi.AddDays(-1);

            Load(dtk, tempHi.ToString("yyyy/MM/dd"));
        }
        /// <summary>
        /// Same as ButtonMae_Click, one day forward.
        /// </summary>
        private void ButtonAto_Click(object sender, RoutedEventArgs e)
        {
            if (UNdt.Content == null || UNdt.Content == "")
            { return; }
            DateTime tempHi = DateTime.Parse(UNdt.Content.ToString());

            tempHi = tempHi.AddDays(1);

            Load(dtk, tempHi.ToString("yyyy/MM/dd"));
        }
    }
}
