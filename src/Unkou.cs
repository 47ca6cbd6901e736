/*
 * Holds one run record as plain properties with no logic; Unkouno carries [Key] yet is int?, so it
 * may be null until something assigns it, and every date and number field is nullable too.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Adoms
{
    //運行記録
    internal class Unkou
    {
        [Key]
        public int? Unkouno { get; set; }

        public string Uid { get; set; }

        /// <summary>
        /// The day is stored twice, as DateTime? hi and as string yyyymmdd; nothing here keeps the
        /// two consistent.
        /// </summary>
        public DateTime? hi { get; set; }
        public string yyyymmdd { get; set; }

        public int? hino { get; set; }

        /// <summary>
        /// sthhmm, edhhmm and kshhmm are strings, while stmm and edmm below are int?, so the two
        /// forms must be converted by the caller.
        /// </summary>
        public string sthhmm { get; set; }

        public string edhhmm { get; set; }

        public string kshhmm { get; set; }

        public string jmkei { get; set; }

        public string syubet { get; set; }

        public DateTime? sthi { get; set; }

        public DateTime? edhi { get; set; }

        public int? stmm { get; set; }

        public int? edmm { get; set; }

        public int? odost { get; set; }

        public int? odoed { get; set; }

        public int? rkm { get; set; }

        public string jiyuu { get; set; }

        public string syukuhaku { get; set; }

        public string syukubasyo { get; set; }

        public string yamuriyuu { get; set; }

        public string yokishiriyuu { get; set; }

        public string sonota { get; set; }

        public string syuust { get; set; }

        public DateTime? shakuhist { get; set; }

        public DateTime? shakuhied { get; set; }

        public int? narabi { get; set; }

        public string overchk { get; set; }

        public int? unixtimest { get; set; }

        public int? unixtimeed { get; set; }

        public string skinmu { get; set; }

        public int? renunmm { get; set; }

        public int? qusekisanmm { get; set; }

        public string renunhantei { get; set; }

        public string qkhiru { get; set; }

        public string qkyoru { get; set; }

        /// <summary>
        /// renunsuu and yamuorenun are int? here but strings in Unkoukei, so copying between the
        /// two types needs conversion.
        /// </summary>
        public int? renunsuu { get; set; }

        public int? yamuorenun { get; set; }

        public string rddt { get; set; }

        public string rddtyoru { get; set; }

        public string rddthq { get; set; }

        public string jyogaihm { get; set; }

        public string oomune2 { get; set; }

        public int? oomune2ren { get; set; }

        public string oomune2han { get; set; }

        public int? oomune2sekisanmm { get; set; }

        public string jyogaishin { get; set; }

        public string jyogaini { get; set; }

        public string jyogaishinmm { get; set; }

        public string jyogaihimm { get; set; }


    }
}
