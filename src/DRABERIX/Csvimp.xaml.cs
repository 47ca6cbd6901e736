/*
 * Loads a CSV file into a copy of the passed-in DataTable that is shown in the grid, and writes
 * that table back out as a UTF-8 CSV file. The browse button puts a path in TBindir, and both
 * import and export read that same path; they refuse a path that is an existing folder. Import
 * clears dtk and turns each line into one row. It splits the line with SplitCsvLine, trims each
 * field and strips its quotes, then places the values by position. The first line's texts are kept
 * in dat as column headers, so later lines can pick per-column handling. Export writes the column
 * names and then every row, with each field quoted by EncloseDoubleQuotes.
 */
using System.CodeDom.Compiler;
using System.Windows.Markup;
using System.Windows;
using System.Data;
using System.IO;
using System.Text;
using Microsoft.Win32;
using System.Collections.Generic;
using System;

namespace DRABERIX
{
    public partial class Csvimp : Window
    {
        // 画面ロード時に実行する処理
        public Csvimp(DataTable dtkIn)
        {
            // InitializeComponent has to run first, because TBindir and DGk are only set up by it.
            InitializeComponent();

            // 初期フォルダをテキストボックスに表示
            TBindir.Text = strDownPath;

            // テーブルデータ変数にコピー
            dtk = dtkIn.Copy();

            // データグリッドに表示
            DGk.DataContext = dtk;
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this path, the user profile plus
        /// "\\Downloads\\", is ready when the constructor shows it.
        /// </summary>
        private string strDownPath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\Downloads\\";

        // 初期設定一覧操作用テーブル
        DataTable dtk = new DataTable();

        // 閉じる（×）ボタン押し込み時処理
        void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // 画面を閉じる
            Close();
        }

        // CSVファイル取込ボタン押し込み時処理
        void BtnInCsv_Click(object sender, RoutedEventArgs e)
        {
            // ファイル名をセット
            string s = TBindir.Text;

            // フォルダが指定されている場合は取り込まない
            if (Directory.Exists(s))
            {
                // Only a path that is an existing folder is stopped here; a path to a missing file
                // passes this check and goes on to the StreamReader.
                MessageBox.Show("ファイルを選択してください");
                return;
            }

            // テーブルの見出しを取り込んだか判定用変数
            int iColCnt = 0;

            // 取込行判定用
            int iRowsCount = 0;

            // ファイルデータ変換用
            string strdat = "";

            // 見出し保存用（1000番目は見出し行判定用）
            string[] dat = new string[1001];

            // データ変換開始
            dtk.Clear();
            // 一覧画面に表示
            DGk.DataContext = dtk;

            // CSVファイルを読み込む（漢字が化けるので、UTF-8と指定する）
            StreamReader sr = new StreamReader(s, Encoding.GetEncoding("UTF-8"));

            // Each pass reads one physical line and builds at most one row, so a quoted field
            // holding a line break is split across two passes.
            while (sr.EndOfStream == false) //ストリームの終わりまでループ
            {
                // 初期設定一覧操作用テーブルの１行作る
                DataRow drk = dtk.NewRow();

                // 取込行+1
                iRowsCount = iRowsCount + 1;

                // 1行読み込む
                string line = sr.ReadLine();
                // Splits on commas outside double quotes, so a quoted field keeps its commas.
                // If a line has more fields than dtk has columns, drk[iColCnt] throws.
                string[] values = SplitCsvLine(line);


                // カンマ区切りで分割する（二次元になる）
                List<string> values_List = new List<string>();
                // values_List holds the same strings as values, in the same order, and the loop
                // below fills columns by that order.
                values_List.AddRange(values);

                // プログラム実行されるたびに0からカウント
                iColCnt = 0;
                // 配列を1行読み込む
                foreach (string val in values_List)
                {
                    // 配列変数がnullで無い場合、strdatに代入
                    if (val != null)
                    {
                        // strdat is set on both branches, so no text carries over from the
                        // previous field.
                        strdat = val;
                    }
                    else
                    {
                        // ファイルデータ変換用
                        strdat = "";
                    }
                    // strdat変数をトリムしたものをstrdatに代入。
                    strdat = strdat.Trim().Replace("\"", "");

                    // 1行目の場合
                    if (iRowsCount == 1)
                    {
                        // 配列変数を見出しの変数にセット
                        dat[1000] = "1";
                        // dat stores each header text under its column index, and dat[1000] = "1"
                        // marks the line being built as the header line.
                        dat[iColCnt] = strdat;

                        // 明細データの時、NULLの場合のみ０を代入
                        if (strdat == "開始分" || strdat == "終了分")
                        {
                            // On the header line, a header cell equal to "開始分" or "終了分" becomes 0.
                            // The row only reaches the table when CHhead is unchecked.
                            drk[iColCnt] = 0;
                        }
                        else
                        {
                            // 取り込んだファイルをテーブルに格納
                            drk[iColCnt] = strdat;
                        }

                    }
                    // 2行目以降の場合
                    else
                    {
                        // dat[1000] = "2" marks a data line, so the CHhead test below adds it.
                        // SplitCsvLine always returns at least one field, so the marker is set on
                        // every line, even an empty one. Columns are matched to headers by
                        // position: dat[iColCnt] is the first line's text in the same column.
                        dat[1000] = "2";
                        
                        // 明細データの時、NULLの場合のみ０を代入
                        if (dat[iColCnt] == "開始分" || dat[iColCnt] == "終了分")
                        {
                            // The value comes from SplitCsvLine and has been trimmed, so it is
                            // never null here. An empty field is stored as "" and does not become
                            // 0.
                            if (strdat == null)
                            {
                                drk[iColCnt] = 0;
                            }
                            else
                            {
                                drk[iColCnt] = strdat;
                            }

                        }
                        else
                        {
                            // 取り込んだファイルをテーブルに格納
                            if (strdat == null)
                            {
                                drk[iColCnt] = "";
                            }
                            else
                            {
                                // For columns whose header is not one of the two special labels,
                                // the trimmed, unquoted text is stored as it stands.
                                drk[iColCnt] = strdat;
                            }
                        }
                    }

                    // 列数＋１
                    iColCnt = iColCnt + 1;
                }

                // チェックヘッダがオンの場合
                if (CHhead.IsChecked == true)
                {
                    // 見出し行の判定を行う
                    if (dat[1000] != "1")
                    {
                        // データテーブルに代入
                        dtk.Rows.Add(drk);
                    }
                }
                else
                {
                    // データテーブルに代入
                    dtk.Rows.Add(drk);
                }

            }

            // ファイルを閉じる
            sr.Close();
        }

        // 参照ボタン押し込み時処理
        void BtnInKensaku_Click(object sender, RoutedEventArgs e)
        {
            // OpenFileDialogクラスのインスタンスを作成
            OpenFileDialog ofd = new OpenFileDialog();

            // "CSVファイル(*.csv)|*.csv"といった形で
            // ファイルフィルタを指定
            ofd.Filter = "CSVファイル (*.csv)|*.csv";

            // ダイアログを表示する
            if (ofd.ShowDialog() == true)
            {

                // ファイル名＋フォルダ名を変数にセット	
                string filenamei = "";

                // 選択ファイル名を変数にセット
                filenamei = ofd.FileName;

                // テキストボックスに代入
                TBindir.Text = filenamei;
            }
        }

        // CSVファイル書出（UTF-8）
        void BtnOutCsv_Click(object sender, RoutedEventArgs e)
        {

            // 既定のエンコード情報（UTF-8）を取得
            Encoding enc = Encoding.GetEncoding("UTF-8");

            // フォルダが指定されている場合は出力しない
            if (Directory.Exists(TBindir.Text))
            {
                // Export uses the same folder check as import, so the path must name a file; an
                // existing file is overwritten, because the writer is opened with append set to
                // false.
                MessageBox.Show("ファイルを選択してください");
                return;
            }

            // ファイルを出力用パターン
            var sw = new StreamWriter(TBindir.Text, false, enc);

            // 列数
            int columnCount = dtk.Columns.Count;

            // 列数
            int columnCountLast = columnCount - 1;
            
            // 見出しを取り出す
            foreach (DataRow dr in dtk.Rows)
            {
                // This loop writes only the header line and then breaks after one pass, so it runs
                // only when dtk has at least one row. An empty table gives an empty file.
                for (int i = 0; i < columnCount; i++)
                {
                    // 見出し文字列を "で囲み、" を "" で置き換える。
                    string columnName = dtk.Columns[i].ColumnName;

                    // Column names are quoted the same way as fields, e.g. a"b is written as
                    // "a""b".
                    columnName = EncloseDoubleQuotes(columnName);

                    sw.Write(columnName);
                    // Commas go only between fields: with 3 columns columnCountLast is 2, so a
                    // comma follows i = 0 and i = 1 but not i = 2.
                    if (columnCountLast > i)
                    {
                        sw.Write(',');
                    }
                }
                // Lines end with CR LF whatever the platform.
                sw.Write("\r\n");
                break;
            }

            // 列数
            columnCount = dtk.Columns.Count;

            // 列数
            columnCountLast = columnCount - 1;

            // 内容を取り出す
            foreach (DataRow dr in dtk.Rows)
            {
                // dr[i].ToString() turns a DBNull cell into an empty string, which is written as
                // "".
                for (int i = 0; i < columnCount; i++)
                {
                    // フィールド文字列を "で囲み、" を "" で置き換える。
                    string field = dr[i].ToString();

                    // Every field is quoted, even when it contains no special characters, so the
                    // reader above would keep none of the quotes. After Trim() it strips them, and
                    // commas that sit inside the quotes stay in the field.
                    field = EncloseDoubleQuotes(field);

                    sw.Write(field);
                    if (columnCountLast > i)
                    {
                        sw.Write(',');
                    }
                }
                sw.Write("\r\n");
            }

            // Closing flushes the buffered text to the file and releases the handle, so the same
            // file can be imported again.
            sw.Close();

            // The message appears only after every row has been written; an exception before it
            // would skip it.
            MessageBox.Show("実行しました");
        }

        /// <summary>
        /// フィールド文字列を、特定の文字を含みケース場合、ダブルクォートで囲み、必要であれば文字をエスケープする
        /// </summary>
        private string EncloseDoubleQuotesIfNeed(string field)
        {
            if (NeedEncloseDoubleQuotes(field))
            {
                return EncloseDoubleQuotes(field);
            }
            return field;
        }

        /// <summary>
        /// フィールド文字列を、ダブルクォートで囲み、必要であれば文字をエスケープする
        /// </summary>
        private string EncloseDoubleQuotes(string field)
        {
            // Embedded quotes are doubled before the field is wrapped, e.g. say "hi" becomes "say
            // ""hi""".
            if (field.IndexOf('"') > -1)
            {
                // " を "" で置き換える。
                field = field.Replace("\"", "\"\"");
            }
            return "\"" + field + "\"";
        }

        /// <summary>
        /// フィールド文字列が、, や "、 \r、\n を含む場合、または先頭か末尾にスペースかタブを含む場合は true を返す
        /// </summary>
        private bool NeedEncloseDoubleQuotes(string field)
        {
            // True if any one test matches, e.g. " a" or "a,b"; "ab" gives false and is returned
            // unquoted by EncloseDoubleQuotesIfNeed.
            return ((field.IndexOf('"') > -1) ||
                (field.IndexOf(',') > -1) ||
                (field.IndexOf('\r') > -1) ||
                (field.IndexOf('\n') > -1) ||
                (field.StartsWith(" ")) ||
                (field.StartsWith("\t")) ||
                (field.EndsWith(" ")) ||
                (field.EndsWith("\t")));
        }

        /// <summary>
        /// 1行をダブルクォート外のカンマで分割する
        /// </summary>
        private string[] SplitCsvLine(string line)
        {
            List<string> fields = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool inQuotes = false;
            foreach (char c in line)
            {
                // The quote toggles the state and then still falls through to Append, so a
                // returned field keeps its quotes, which the importer strips later. A doubled
                // quote toggles twice and leaves the state as it was.
                if (c == '"')
                {
                    inQuotes = !inQuotes;
                }
                // Only commas outside quotes split, e.g. a,"b,c",d gives a, "b,c" and d.
                if (c == ',' && !inQuotes)
                {
                    fields.Add(sb.ToString());
                    sb.Clear();
                }
                else
                {
                    sb.Append(c);
                }
            }
            // The last field is added after the loop, so an empty line gives one empty field and a
            // trailing comma gives an empty last field.
            fields.Add(sb.ToString());
            return fields.ToArray();
        }

        // 終了ボタン押し込み時処理
        void BtnEnd_Click(object sender, RoutedEventArgs e)
        {
            // The end button only shows a notice; it neither closes the window nor saves anything.
            MessageBox.Show("工事中 データチェックを登録を実施予定");
        }

    }
}
