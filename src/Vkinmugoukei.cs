/*
 * Plain row type keyed by the int kgno. Every other field is a string, including Sono, which is
 * int? in Untensya and int in Soshiki (as sono), so joins across them need conversion.
 */
using System.ComponentModel.DataAnnotations;

namespace Adoms
{
    //取込用勤務_基準時間
    internal class Vkinmugoukei
    {
        [Key]
        public int kgno { get; set; }

        public string Uid { get; set; }

        /// <summary>
        /// yyyymm is a string, so the month is matched as text and its format must agree with
        /// whatever fills it.
        /// </summary>
        public string yyyymm { get; set; }

        public string kkhhmm { get; set; }

        public string synkyuuhhmm { get; set; }

        public string trhhmm { get; set; }

        public string kyuflg { get; set; }

        public string jgaihhmm { get; set; }

        public string hnaizanhhmm { get; set; }

        public string rdhhmm { get; set; }

        public string syrdhhmm { get; set; }

        public string kjrdhhmm { get; set; }

        public string kshhmm { get; set; }

        public string bunk1 { get; set; }

        public string bunk2 { get; set; }

        public string feri1 { get; set; }

        public string feri2 { get; set; }

        /// <summary>
        /// Unm matches Untensya.Unm by name and type.
        /// </summary>
        public string Unm { get; set; }

        public string Sono { get; set; }

        public string kid { get; set; }

        public string knm { get; set; }

        public string jid { get; set; }

        public string jnm { get; set; }

        public string bid { get; set; }

        public string bnm { get; set; }

        public string htrd_hhmm { get; set; }

        public string strd_hhmm { get; set; }

        public string bunkyu { get; set; }

        public string ferry { get; set; }

        public string kisanbi { get; set; }


    }
}
