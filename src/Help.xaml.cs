/*
 * Help window that, when constructed, opens doc\menu.rtf in its associated application; its close
 * button closes the window.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace ADOMS
{
    public partial class Help : Window
    {
        public Help()
        {
            InitializeComponent();

            // docフォルダのmenuファイルを関連付けられたアプリで開く
            string currentDir = Directory.GetCurrentDirectory();
            currentDir = currentDir + "\\doc\\menu.rtf";
            Process hp = new Process();
            hp.StartInfo.FileName = currentDir;
            // Shell execution lets the path name a document, opened through its file association
            // rather than run as a program.
            hp.StartInfo.UseShellExecute = true;
            hp.Start();

        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
