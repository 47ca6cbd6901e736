/*
 * Click handler for the CHerror control of the Hantei window; its body is empty, so clicks do
 * nothing.
 */
using ClosedXML.Excel;
using Microsoft.EntityFrameworkCore;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ADOMS
{
    public partial class Hantei : Window
    {
        private void CHerror_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
