/*
 * Holds one row of the organisation table as plain get/set properties with no logic. Most numeric
 * fields are int?, so an unset value stays null rather than 0, and readers must check for null
 * before arithmetic; sono is the only plain int. Numbered fields come in fixed runs of twelve
 * (01–12) and of thirteen (01–13), each member a separate property reached by its suffix rather
 * than through an array.
 */
using System.ComponentModel.DataAnnotations;

namespace Adoms
{
    //会社組織テーブル
    public class Soshiki
    {

        /// <summary>
        /// [Key] from System.ComponentModel.DataAnnotations marks sono as the identifying property
        /// for frameworks that read these attributes; being a plain int, a new instance starts at
        /// 0.
        /// </summary>
        [Key]
        public int sono { get; set; }

        /// <summary>
        /// kid through kisanbi, including htrd_hhmm and strd_hhmm, reappear with the same names and
        /// string type in Vkinmugoukei, so renaming or retyping one set breaks the match with the
        /// other.
        /// </summary>
        public string kid { get; set; }

        public string knm { get; set; }

        public string jid { get; set; }

        public string jnm { get; set; }

        public string bid { get; set; }

        public string bnm { get; set; }

        /// <summary>
        /// The _hhmm fields are strings, so any time arithmetic needs parsing by the caller, which
        /// must also handle null or empty values.
        /// </summary>
        public string htrd_hhmm { get; set; }

        public string strd_hhmm { get; set; }

        public string bunkyu { get; set; }

        public string ferry { get; set; }

        public string kisanbi { get; set; }

        /// <summary>
        /// hrtm01 to hrtm12 are twelve separate properties with hrtmgokei after them; nothing here
        /// keeps the total equal to their sum.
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

        public string syotei1d { get; set; }

        public string syotei1w { get; set; }

        public string kyoutei1d { get; set; }

        public string kyoutei1m { get; set; }

        /// <summary>
        /// h284ov runs 01–12 like hrtm and hrhd, while the w- and hh-prefixed runs further down
        /// reach 13.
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

        /// <summary>
        /// jmkei also appears as a string in Unkou and Unkoukei.
        /// </summary>
        public string type { get; set; }

        public string jmkei { get; set; }

        public string yobi1 { get; set; }

        public string yobi2 { get; set; }

        public string yobi3 { get; set; }

        public string yobi4 { get; set; }

        public string yobi5 { get; set; }

        /// <summary>
        /// whrtm, wh284ov, hhrtm and hh284ov each run 01–13, one member more than the hrtm, h284ov
        /// and hrhd runs.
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

        public int? encyo4w { get; set; }

        public int? smachisuu { get; set; }

        public string busknr { get; set; }


    }
}
