/*
 * xUnit tests that pin the results of the time and period helpers in Lib, which take H:MM text,
 * yyyy/MM/dd date strings and a start day written as MMDD.
 */
using Adoms;
using Xunit;

namespace Adoms.Tests
{
    /// <summary>
    /// 判定の土台になる時間・期間の計算（Adoms.Lib）
    /// </summary>
    public class LibTests
    {
        private readonly Lib lib = new Lib();

        //時分と分の計算
        [Fact]
        public void 時分の計算()
        {
            // Minutes from midnight: 8*60+30 = 510. Hours past 24 are kept, so 25:30 gives 1530,
            // and an empty string gives 0.
            Assert.Equal(510, lib.CalcTPosM("08:30"));
            Assert.Equal(1530, lib.CalcTPosM("25:30"));
            Assert.Equal(0, lib.CalcTPosM(""));
            // 日を超える合計は通算の時間で返す
            Assert.Equal("31:15", lib.CalcTimeSum("10:30", "20:45"));
            // Minutes carry into hours: 30+45 = 75 gives 1:15, so the hours total 31. Minutes are
            // not zero-padded, so 3:05 plus 5:00 gives 8:5.
            Assert.Equal("8:5", lib.CalcTimeSum("3:05", "5:00"));
            Assert.Equal("5:00", lib.CalcTimeSum("", "5:00"));
            // 平均は件数で割り、件数が空なら12か月で割る
            Assert.Equal("10:0", lib.CalcTimeAve("120:00", ""));
            Assert.Equal("30:00", lib.CalcTimeAve("120:00", "4"));
        }

        //深夜時間（22時から翌5時）
        [Fact]
        public void 深夜時間()
        {
            // Night time counts from 22:00 to 29:00, so 21:00 to 26:00 overlaps 4 hours. The third
            // argument is subtracted from that, and a zero result comes back as the text ZERO.
            Assert.Equal("04:00", lib.CalcSinya("21:00", "26:00", ""));
            Assert.Equal("03:00", lib.CalcSinya("21:00", "26:00", "01:00"));
            Assert.Equal("ZERO", lib.CalcSinya("21:00", "26:00", "04:00"));
            // 終了が開始以前なら翌日とみなし、翌5時で打ち切る
            Assert.Equal("07:00", lib.CalcSinya("20:00", "08:00", ""));

            int intSt = lib.GetUnixTime("2024/04/01", "21:00");
            int intEd = lib.GetUnixTime("2024/04/01", "27:00");
            Assert.Equal(6 * 3600, intEd - intSt);
            Assert.Equal("05:00", lib.GetSinya_UnixTime(intSt, intEd));
            Assert.Equal("00:00", lib.GetSinya_UnixTime(lib.GetUnixTime("2024/04/01", "08:00"), lib.GetUnixTime("2024/04/01", "17:00")));
        }

        //起算日からの年・月の期間
        [Fact]
        public void 起算日の年と月()
        {
            // A date before the start day in its year gives the previous year's start. GetKisaned
            // returns the day before the same date one year later.
            Assert.Equal("2023/04/01", lib.GetKisanst("0401", "2024/03/15"));
            Assert.Equal("2024/04/01", lib.GetKisanst("0401", "2024/04/01"));
            Assert.Equal("2024/03/31", lib.GetKisaned("2023/04/01"));
            Assert.Equal("2024/05/16", lib.GetKisanmmst("2024/04/16", "2024/05/20"));
            Assert.Equal("2024/06/15", lib.GetKisanmmed("2024/05/16"));
            // 起算日が31日で、30日までの月
            Assert.Equal("2024/04/30", lib.GetKisanmmst("2024/01/31", "2024/04/10"));
            Assert.Equal("202404", lib.GetKisanmmym("2024/01/31", "2024/04/10"));
            Assert.Equal("", lib.GetKisanst("", "2024/03/15"));
        }

        //起算日からの４週（28日）の期間と回数
        [Fact]
        public void 起算日の４週()
        {
            // The 28th day from the base is still period 1, and the 29th opens period 2. A date
            // before the base falls back to the base and period 1. A period ends 27 days after its
            // start.
            Assert.Equal(("2024/04/01", "1"), lib.GetKisanw4st("2024/04/01", "2024/04/28"));
            Assert.Equal(("2024/04/29", "2"), lib.GetKisanw4st("2024/04/01", "2024/04/29"));
            Assert.Equal(("2024/04/01", "1"), lib.GetKisanw4st("2024/04/01", "2024/03/01"));
            Assert.Equal("2024/05/26", lib.GetKisanw4ed("2024/04/29"));
        }

        //拘束時間から休憩を引いた時間
        [Fact]
        public void 拘束から休憩を引く()
        {
            // Both the second and third arguments are subtracted, so 25:30 minus 1:30 gives 24:00.
            // A negative result is clipped to 00:00, and an empty first argument gives an empty
            // string.
            Assert.Equal("12:00", lib.CalcRdTM("13:00", "01:00", ""));
            Assert.Equal("24:00", lib.CalcRdTM("25:30", "01:00", "00:30"));
            Assert.Equal("00:00", lib.CalcRdTM("01:00", "02:00", ""));
            Assert.Equal("", lib.CalcRdTM("", "01:00", ""));
        }

        //起算日の入力（MMDD, M, MM, MM/DD）
        [Fact]
        public void 起算日の入力()
        {
            // Element 0 is 0 or ERROR, element 1 is MM/DD, and element 2 is the day without
            // padding. A bare month means its first day, while month 13, day 31 of month 4 and
            // non-digit input are errors.
            Assert.Equal(new[] { "0", "04/01", "1" }, lib.setKisanbi("0401")[0..3]);
            Assert.Equal("04/01", lib.setKisanbi("4")[1]);
            Assert.Equal(new[] { "0", "04/16", "16" }, lib.setKisanbi("04/16")[0..3]);
            Assert.Equal("ERROR", lib.setKisanbi("13")[0]);
            Assert.Equal("ERROR", lib.setKisanbi("0431")[0]);
            Assert.Equal("ERROR", lib.setKisanbi("4月")[0]);
        }
    }
}
