/*
 * Deletes the Unkou records whose numbers are listed in the first column of dtkdel, then empties
 * dtkdel.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Microsoft.EntityFrameworkCore;

using System.Data;

namespace Adoms
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// 削除ボタン処理
        /// </summary>
        void Del_Comitt()
        {
            int intUnkono = 0;

            foreach (DataRow dr in dtkdel.Rows)
            {
                // int.Parse throws on a non-integer value, which ends the loop before dtkdel is
                // cleared.
                intUnkono = int.Parse(dr[0].ToString());


                if (lib.LookupUnkouNo(intUnkono) > 0)
                {
                    //存在したら削除
                    ent = new Context();



                    // Single throws unless exactly one Unkou row has this number.
                    var UnkouN = (from t in ent.Unkou
                                  where t.Unkouno == intUnkono
                                  select t).Single();

                    ent.Remove(UnkouN);
                    // Each deletion is saved separately, so rows already deleted stay deleted if a
                    // later row fails.
                    ent.SaveChanges();
                    ent.Dispose();
                }

            }
            dtkdel.Clear(); //明細クリア
        }
    }
}
