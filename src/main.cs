using Microsoft.EntityFrameworkCore.Infrastructure;
using System.ComponentModel.DataAnnotations;

namespace Adoms
{

    /// <summary>
    /// One row per operation record, keyed by ukeino. Every column is nullable, so code reading a
    /// row must allow for any field being absent.
    /// </summary>
    internal class Vunkoukei
    {
        #region 運行形メソッド
        /// <summary>
        /// [Key] makes ukeino the primary key even though its type is int?. EF Core cannot track a
        /// row whose key is null, so it must hold a value by the time the row is attached or saved.
        /// </summary>
        [Key]
        public int? ukeino { get; set; }
        public string? uid { get; set; }
        /// <summary>
        /// This is the only DateTime column. The time-of-day and duration fields below are strings,
        /// so they sort and compare as text unless they are parsed first.
        /// </summary>
        public DateTime? hi { get; set; }
        public int? hino { get; set; }
        public string? jmkei { get; set; }
        /// <summary>
        /// The time fields from here on are held as text. Any arithmetic on them needs parsing, and
        /// an empty or null value must be handled before it is summed.
        /// </summary>
        public string? sthhmm { get; set; }
        public string? edhhmm { get; set; }
        public string? unhhmm { get; set; }
        public string? kswhhmm { get; set; }
        public string? kswarihhmm { get; set; }
        public string? kswnasihhmm { get; set; }
        public string? kyusokuhhmm { get; set; }
        public string? kyusokunakahhmm { get; set; }
        public string? kyusokugohhmm { get; set; }
        public string? kyukeihhmm { get; set; }
        public string? ferihhmm { get; set; }
        public string? kaminhhmm { get; set; }
        public string? untokumaehhmm { get; set; }
        public string? untokugohhmm { get; set; }
        public string? chkkshhhmm { get; set; }
        public string? chkkswhhmm { get; set; }
        public string? chkqs9h { get; set; }
        public string? chkqsbun { get; set; }
        public string? chkqsbungo { get; set; }
        public string? chkfelqs { get; set; }
        public string? chkfelgesen { get; set; }
        public string? chkrenun4h { get; set; }
        public string? qsgo24h { get; set; }
        public string? bunqsuu { get; set; }
        public string? chkun2heikoe { get; set; }
        /// <summary>
        /// This field and sono are filled in for the screen, not from the record's own data. Code
        /// that writes rows back should not rely on them.
        /// </summary>
        public string? vuntensya_unm { get; set; } //画面表示用
        public string? sono { get; set; } //画面表示用
        public string? kid { get; set; }
        public string? knm { get; set; }
        public string? flgenqhh { get; set; }
        public string? flgesankousokuhh { get; set; }
        public string? renunngai { get; set; }
        public string? yokinai { get; set; }
        public string? syukucyoubi { get; set; }
        public string? syukucyouunkou { get; set; }
        public string? riyu { get; set; }
        public string? tsusanstmm { get; set; }
        public string? tsusanedmm { get; set; }
        public string? renban { get; set; }
        public string? unko48mae { get; set; }
        public string? unko48ato { get; set; }
        public string? jyogaimm { get; set; }
        public string? kijyunten { get; set; }
        public string? syukucyoung { get; set; }
        public string? syukucyousyuu { get; set; }
        public string? syukucyoucyaku { get; set; }
        public string? qkihansuu { get; set; }
        public string? qkkikangoukei { get; set; }
        public string? skinmu { get; set; }
        public string? ungai { get; set; }
        public string? ygaiqk { get; set; }
        public string? yakanqk { get; set; }
        public string? renunsuu { get; set; }
        public string? yamuorenun { get; set; }
        public string? renunmax { get; set; }
        public string? rddt {get; set; }
        public string? rddt8ov { get; set; }
        public string? rddtyoru { get; set; }
        public string? rddthq { get; set; }
        public string? rddt14ov { get; set; }
        public string? syukko { get; set; }
        public string? kiko { get; set; }
        public string? nizumi { get; set; }
        public string? nioroshi { get; set; }
        public string? nimachi { get; set; }
        public string? futai { get; set; }
        public string? sonota { get; set; }
        public string? jyogaishinmm { get; set; }
        public string? jyogaihimm { get; set; }
        #endregion
    }
    /// <summary>
    /// Driver master row, keyed by Uid. It holds per-driver settings and several twelve- and
    /// thirteen-slot numeric series.
    /// </summary>
    internal class Vuntensya
    {
        #region 運転者マスターメソッド
        /// <summary>
        /// EF Core does not generate string keys, so Uid must be set before Add. It must be unique,
        /// and a duplicate Uid fails on save.
        /// </summary>
        [Key]
        public string? Uid { get; set; }
        public string? Unm { get; set; }
        public string? Sono { get; set; }
        public string? kid { get; set; }
        public string? knm { get; set; }
        public string? jid { get; set; }
        public string? jnm { get; set; }
        public string? bid { get; set; }
        public string? bnm { get; set; }
        public string? htrd_hhmm { get; set; }
        public string? strd_hhmm { get; set; }
        public string? bunkyu { get; set; }
        public string? ferry { get; set; }
        public string? kisanbi { get; set; }
        /// <summary>
        /// hrtm01 to hrtm12 are twelve separate columns, with hrtmgokei kept beside them. Nothing
        /// here recomputes hrtmgokei from them, so any code that changes one slot has to keep the
        /// total in step itself.
        /// </summary>
        public int? hrtm01 { get; set; }
        public int? hrtm02 { get; set; }
        public int? hrtm03 { get; set; }
        public int? hrtm04 { get; set; }
        public int? hrtm05 { get; set; }
        public int? hrtm06 { get; set; }
        public int? hrtm07 { get; set; }
        public int? hrtm08 { get; set; }
        public int? hrtm09 { get; set; }
        public int? hrtm10 { get; set; }
        public int? hrtm11 { get; set; }
        public int? hrtm12 { get; set; }
        public int? hrtmgokei { get; set; }
        public int? maxtsukioversuu { get; set; }
        public int? ksencyo { get; set; }
        public int? kyoutei36 { get; set; }
        public string? syotei1d { get; set; }
        public string? syotei1w { get; set; }
        public string? kyoutei1d { get; set; }
        public string? kyoutei1m { get; set; }
        /// <summary>
        /// h284ov01 to h284ov12 follow the same twelve-slot layout as hrtm. Code that loops over
        /// slots should use the same index for both series.
        /// </summary>
        public int? h284ov01 { get; set; }
        public int? h284ov02 { get; set; }
        public int? h284ov03 { get; set; }
        public int? h284ov04 { get; set; }
        public int? h284ov05 { get; set; }
        public int? h284ov06 { get; set; }
        public int? h284ov07 { get; set; }
        public int? h284ov08 { get; set; }
        public int? h284ov09 { get; set; }
        public int? h284ov10 { get; set; }
        public int? h284ov11 { get; set; }
        public int? h284ov12 { get; set; }
        /// <summary>
        /// hrhd01 to hrhd12 form a third twelve-slot series in the same layout.
        /// </summary>
        public int? hrhd01 { get; set; }
        public int? hrhd02 { get; set; }
        public int? hrhd03 { get; set; }
        public int? hrhd04 { get; set; }
        public int? hrhd05 { get; set; }
        public int? hrhd06 { get; set; }
        public int? hrhd07 { get; set; }
        public int? hrhd08 { get; set; }
        public int? hrhd09 { get; set; }
        public int? hrhd10 { get; set; }
        public int? hrhd11 { get; set; }
        public int? hrhd12 { get; set; }
        public string? type { get; set; }
        public string? jmkei { get; set; }
        public string? yobi1 { get; set; }
        public string? yobi2 { get; set; }
        public string? yobi3 { get; set; }
        public string? yobi4 { get; set; }
        public string? yobi5 { get; set; }
        /// <summary>
        /// The w-prefixed series run to 13 slots, one more than the hrtm, h284ov and hrhd series. A
        /// loop shared across these series must not assume 12.
        /// </summary>
        public int? whrtm01 { get; set; }
        public int? whrtm02 { get; set; }
        public int? whrtm03 { get; set; }
        public int? whrtm04 { get; set; }
        public int? whrtm05 { get; set; }
        public int? whrtm06 { get; set; }
        public int? whrtm07 { get; set; }
        public int? whrtm08 { get; set; }
        public int? whrtm09 { get; set; }
        public int? whrtm10 { get; set; }
        public int? whrtm11 { get; set; }
        public int? whrtm12 { get; set; }
        public int? whrtm13 { get; set; }
        public int? wh284ov01 { get; set; }
        public int? wh284ov02 { get; set; }
        public int? wh284ov03 { get; set; }
        public int? wh284ov04 { get; set; }
        public int? wh284ov05 { get; set; }
        public int? wh284ov06 { get; set; }
        public int? wh284ov07 { get; set; }
        public int? wh284ov08 { get; set; }
        public int? wh284ov09 { get; set; }
        public int? wh284ov10 { get; set; }
        public int? wh284ov11 { get; set; }
        public int? wh284ov12 { get; set; }
        public int? wh284ov13 { get; set; }
        /// <summary>
        /// The hh-prefixed series also run to 13 slots, matching the w-prefixed ones rather than
        /// the 12-slot series above.
        /// </summary>
        public int? hhrtm01 { get; set; }
        public int? hhrtm02 { get; set; }
        public int? hhrtm03 { get; set; }
        public int? hhrtm04 { get; set; }
        public int? hhrtm05 { get; set; }
        public int? hhrtm06 { get; set; }
        public int? hhrtm07 { get; set; }
        public int? hhrtm08 { get; set; }
        public int? hhrtm09 { get; set; }
        public int? hhrtm10 { get; set; }
        public int? hhrtm11 { get; set; }
        public int? hhrtm12 { get; set; }
        public int? hhrtm13 { get; set; }
        public int? hh284ov01 { get; set; }
        public int? hh284ov02 { get; set; }
        public int? hh284ov03 { get; set; }
        public int? hh284ov04 { get; set; }
        public int? hh284ov05 { get; set; }
        public int? hh284ov06 { get; set; }
        public int? hh284ov07 { get; set; }
        public int? hh284ov08 { get; set; }
        public int? hh284ov09 { get; set; }
        public int? hh284ov10 { get; set; }
        public int? hh284ov11 { get; set; }
        public int? hh284ov12 { get; set; }
        public int? hh284ov13 { get; set; }
        public int? encyo4w { get; set; }
        #endregion
    }
}
