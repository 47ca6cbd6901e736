/*
 * Entity class for the Vunkoukei set of Context, one row per ukeino. Almost every column is a
 * nullable string, including the time columns whose names end in hhmm or mm, so callers get them
 * as text. Only the key, hi and hino are typed. DbTests checks every public property here against
 * the columns of Vunkoukei, so a property added without a matching column fails that test.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using System.ComponentModel.DataAnnotations;

namespace Adoms
{

    internal class Vunkoukei
    {
        #region 運行形メソッド
        /// <summary>
        /// The key is a nullable int, but the Key attribute still makes it the primary key for EF
        /// Core. Two rows with the same ukeino therefore cannot be tracked in one context.
        /// </summary>
        [Key]
        public int? ukeino { get; set; }
        public string? uid { get; set; }
        /// <summary>
        /// hi is the only date column, and hino is the only int apart from the key.
        /// </summary>
        public DateTime? hi { get; set; }
        public int? hino { get; set; }
        public string? jmkei { get; set; }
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
        /// Although these two are marked as for display, they are still mapped properties. DbTests
        /// therefore requires vuntensya_unm and sono to exist as columns of Vunkoukei, and they are
        /// read, not computed here.
        /// </summary>
        public string? vuntensya_unm { get; set; } //画面表示用
        public string? sono { get; set; } //画面表示用
        /// <summary>
        /// kid and knm share their names with the Soshiki columns that DbTests reads through the
        /// vuntensya view.
        /// </summary>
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
}
