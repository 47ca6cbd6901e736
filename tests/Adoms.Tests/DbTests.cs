/*
 * xUnit tests that build an in-memory SQLite database from the adomsdb.sql script and check it
 * against the application. They compare entity properties with table and view columns, the
 * vuntensya view with inserted rows, and the Config rows a judgement reads. Each test makes its
 * own database through CreateDb, so tests share no state.
 */
using System.Reflection;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Adoms.Tests
{
    /// <summary>
    /// adomsdb.sql で作るデータベースを、プログラムの実体クラスと読み方に照らして確かめる
    /// </summary>
    public class DbTests
    {
        //adomsdb.sql からメモリ上にデータベースを作る
        private static SqliteConnection CreateDb()
        {
            // An in-memory database lives only as long as its connection. The connection is
            // therefore returned open, and each test disposes it with using.
            var con = new SqliteConnection("Data Source=:memory:");
            con.Open();
            var cmd = con.CreateCommand();
            // The whole script runs as one command, and it must be present in the test output
            // folder.
            cmd.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "adomsdb.sql"));
            cmd.ExecuteNonQuery();
            return con;
        }

        [Fact]
        public void 実体クラスの全プロパティが表とビューの列にある()
        {
            Assembly asm = typeof(Lib).Assembly;
            using var con = CreateDb();
            foreach (var nm in new[] { "Config", "Errorlist", "Untensya", "Soshiki", "Kinmu", "Kinmugoukei", "Unkou",
                "Unkoukei", "Vuntensya", "Vkinmugoukei", "Vunkoukei" })
            {
                var cols = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                var cmd = con.CreateCommand();
                cmd.CommandText = "SELECT name FROM pragma_table_info($t)";
                cmd.Parameters.AddWithValue("$t", nm);
                using (var rd = cmd.ExecuteReader())
                {
                    while (rd.Read()) { cols.Add(rd.GetString(0)); }
                }
                Assert.NotEmpty(cols);
                foreach (var p in asm.GetType("Adoms." + nm, true).GetProperties())
                {
                    Assert.True(cols.Contains(p.Name), nm + "." + p.Name);
                }
            }
        }

        [Fact]
        public void 運転者を事業場とともにvuntensyaで読める()
        {
            using var con = CreateDb();
            var cmd = con.CreateCommand();
            // A Soshiki row with sono 3 exists but none with sono 4, so U01 has a matching Soshiki
            // row and U02 does not.
            cmd.CommandText = "INSERT INTO Soshiki (sono, kid, knm, jid, jnm, kisanbi, type, jmkei) VALUES (3, 'K1', '東西運輸', 'J1', '本社営業所', '0401', 'tr', '１人');"
                + "INSERT INTO Untensya (Uid, Unm, Sono) VALUES ('U01', '山田太郎', 3);"
                + "INSERT INTO Untensya (Uid, Unm, Sono) VALUES ('U02', '佐藤次郎', 4);";
            cmd.ExecuteNonQuery();
            //Lib.LookupUntensya が読む列
            cmd.CommandText = "SELECT Unm, Sono, kid, knm, jid, jnm, bid, bnm, htrd_hhmm, strd_hhmm, bunkyu, ferry, kisanbi, type, jmkei FROM vuntensya WHERE Uid = $uid";
            cmd.Parameters.AddWithValue("$uid", "U01");
            // Indexes follow the select list: 0 Unm, 1 Sono, 3 knm, 5 jnm, 12 kisanbi, 13 type.
            // The second Read must fail, so the Uid yields exactly one row.
            using (var rd = cmd.ExecuteReader())
            {
                Assert.True(rd.Read());
                Assert.Equal("山田太郎", rd.GetString(0));
                Assert.Equal(3, rd.GetInt32(1));
                Assert.Equal("東西運輸", rd.GetString(3));
                Assert.Equal("本社営業所", rd.GetString(5));
                Assert.Equal("0401", rd.GetString(12));
                Assert.Equal("tr", rd.GetString(13));
                Assert.False(rd.Read());
            }
            //事業場のない運転者は出ない
            cmd.Parameters["$uid"].Value = "U02";
            // ExecuteScalar returns null when the query yields no row, so U02 must be absent from
            // the view.
            Assert.Null(cmd.ExecuteScalar());
        }

        [Fact]
        public void 判定で基準を読む設定行に数値の基準と記号がある()
        {
            using var con = CreateDb();
            var cmd = con.CreateCommand();
            // typeof reports the SQLite storage class, so a kijyun stored as text such as '10'
            // fails. ifnull turns a null symbol into an empty string, which the NotEqual check
            // then rejects.
            cmd.CommandText = "SELECT typeof(kijyun), ifnull(symbol, '') FROM Config WHERE configno = $no";
            var no = cmd.Parameters.Add("$no", SqliteType.Integer);
            foreach (int n in new[] { 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 19, 20, 24, 25, 26, 27, 28, 30, 31, 32, 35, 37,
                39, 40, 41, 43, 44, 46, 120, 121, 122, 150, 202, 203, 205, 206, 210, 211, 212, 217, 223, 225, 226, 228, 229, 231 })
            {
                no.Value = n;
                using var rd = cmd.ExecuteReader();
                Assert.True(rd.Read(), "config " + n);
                Assert.Equal("integer", rd.GetString(0));
                Assert.NotEqual("", rd.GetString(1));
            }
        }
    }
}
