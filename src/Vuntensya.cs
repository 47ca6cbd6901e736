/*
 * Holds one record as a flat property bag with no behavior: a string key, a set of string fields,
 * and several runs of nullable integers numbered by suffix. Callers fill and read the properties
 * directly. Nothing in the class validates, derives or links one value to another, so any relation
 * between a numbered series and a single field must be kept by the code that writes them. Every
 * property is nullable, so an unset value reads as null rather than an empty string or zero.
 */
using System.ComponentModel.DataAnnotations;

namespace Adoms
{
    /// <summary>
    /// Being internal, the type is visible only within its own assembly, so any mapping or binding
    /// code that uses it must live there too.
    /// </summary>
    internal class Vuntensya
    {
        #region 運転者マスターメソッド
        /// <summary>
        /// The DataAnnotations Key attribute marks Uid as the identifying property for frameworks
        /// that read these attributes; it carries no Required or other check, so nothing in this
        /// class stops it from being null.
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
        /// <summary>
        /// Both hhmm fields are strings rather than numbers or TimeSpan, so arithmetic on them
        /// needs parsing first, and malformed text is not rejected here.
        /// </summary>
        public string? htrd_hhmm { get; set; }
        public string? strd_hhmm { get; set; }
        public string? bunkyu { get; set; }
        public string? ferry { get; set; }
        public string? kisanbi { get; set; }
        /// <summary>
        /// Each value in this run of twelve, suffixed 01 to 12, is a separate property rather than
        /// an array. Code that loops over them must name each one or use reflection, and a null
        /// slot stays distinct from zero.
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
        /// <summary>
        /// These four settings are kept as text between integer fields, so any numeric comparison
        /// against the integer series needs a conversion by the caller.
        /// </summary>
        public string? syotei1d { get; set; }
        public string? syotei1w { get; set; }
        public string? kyoutei1d { get; set; }
        public string? kyoutei1m { get; set; }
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
        /// From here the whrtm, wh284ov, hhrtm and hh284ov series run from 01 to 13, one slot more
        /// than the earlier series. Code that pairs them index for index with a twelve-slot series
        /// must handle the thirteenth entry on its own.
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
        /// <summary>
        /// As the last property, this is a single int? outside any numbered series, and like the
        /// rest it stays null until set.
        /// </summary>
        public int? encyo4w { get; set; }
        #endregion
    }
}
