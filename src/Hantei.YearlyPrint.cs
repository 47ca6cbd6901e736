/*
 * Handles the yearly print button. It first requires an output folder, then passes three text
 * fields to HanteiSetY, and then runs each checked output in a fixed order. The three checkboxes
 * are independent, so any combination of outputs can run. Each branch picks the Yw or Y print
 * methods from strTypeMode and the CBknrihoho text.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using ClosedXML.Excel;
using System.Windows.Controls.Primitives;
namespace ADOMS
{
    /// <summary>
    /// Hantei.xaml の相互作用ロジック
    /// </summary>
    
    public partial class Hantei : Window
    {
        //部分の印刷
        private void BUprinty_Click(object sender, RoutedEventArgs e)
        {

            //出力先が選択されていない
            if (TBoutdir.Text == "")
            {
                MessageBox.Show("出力先を指定して下さい(h002)", "入力して下さい", MessageBoxButton.OK, MessageBoxImage.Warning);
                // Returning here skips HanteiSetY and every print call, so nothing runs without an
                // output folder.
                return;
            }
            else
            {
                //各留場の抽出条件の変更
                HanteiSetY(TByst.Text, TByed.Text, TBsono.Text);
            }

            //取引先の途中努力判定
            if (CHksnen.IsChecked == true)
            {
                // Only "bu" mode checks the CBknrihoho choice; any other mode uses PrintKousokuY
                // alone.
                if (strTypeMode == "bu")
                {
                    //部管理
                    if (CBknrihoho.Text == "52週・４週平均１週")
                    {

                        //各留場の出力
                        PrintKousokuYw();
                        PrintUntenYw();

                    }
                    else
                    {
                       
                        //各留場の出力
                        PrintKousokuY();
                        // PrintUntenYw runs in both bu branches, whatever the CBknrihoho
                        // selection.
                        PrintUntenYw();
                    }

                }
                else
                {
                    //各取引先の出力
                    PrintKousokuY();
                }

            }

            //労働時間
            if (CHrjnen.IsChecked == true)
            {
                if (strTypeMode == "bu")
                {
                    //部管理
                    if (CBknrihoho.Text == "52週・４週平均１週")
                    {

                        //部_途中労働時間
                        PrintRodoJikanYw();

                    }
                    else
                    {
                       
                        //部_途中労働時間
                        PrintRodoJikanY();
                    }

                }
                else
                {
                    //留場_途中労働時間
                    PrintRodoJikanY();
                }
                
            }

            //シート表示指定の出力
            if (CHerrorY.IsChecked == true )
            {
                // Runs last, after any other outputs, and independently of the two checkboxes
                // above.
                PrintErrorY();
            }

        }     
    }
}
