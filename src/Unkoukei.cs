/*
 * Holds one summary row as plain properties with no logic. Apart from ukeino and hino, which are
 * int?, and hi, which is DateTime?, every field is a string, including counts and chk-prefixed
 * flags. Any comparison or sum therefore needs parsing by the caller.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Adoms
{
    //運行記録（計）
    internal class Unkoukei
    {
        /// <summary>
        /// [Key] on a nullable int means the key can be null on an instance that has not been
        /// assigned one.
        /// </summary>
        [Key]
        public int? ukeino { get; set; }

        /// <summary>
        /// Named uid in lower case here but Uid in Unkou, Untensya and Vkinmugoukei; case-sensitive
        /// reflection or mapping treats them as different names.
        /// </summary>
        public string uid { get; set; }

        /// <summary>
        /// hi and hino have the same names and types as in Unkou.
        /// </summary>
        public DateTime? hi { get; set; }

        public int? hino { get; set; }

        public string jmkei { get; set; }

        public string sthhmm { get; set; }

        public string edhhmm { get; set; }

        public string unhhmm { get; set; }

        public string kswhhmm { get; set; }

        public string kswarihhmm { get; set; }

        public string kswnasihhmm { get; set; }

        public string kyusokuhhmm { get; set; }

        public string kyusokunakahhmm { get; set; }

        public string kyusokugohhmm { get; set; }

        public string kyukeihhmm { get; set; }

        public string ferihhmm { get; set; }

        public string kaminhhmm { get; set; }

        public string untokumaehhmm { get; set; }

        public string untokugohhmm { get; set; }

        public string chkkshhhmm { get; set; }

        public string chkkswhhmm { get; set; }

        /// <summary>
        /// The chk-prefixed fields are strings, so whatever they hold is compared as text.
        /// </summary>
        public string chkqs9h { get; set; }

        public string chkqsbun { get; set; }

        public string chkqsbungo { get; set; }

        public string chkfelqs { get; set; }

        public string chkfelgesen { get; set; }

        public string chkrenun4h { get; set; }

        public string qsgo24h { get; set; }

        public string bunqsuu { get; set; }

        public string chkun2heikoe { get; set; }

        public string flgenqhh { get; set; }

        public string flgesankousokuhh { get; set; }

        public string renunngai { get; set; }

        public string yokinai { get; set; }

        public string syukucyoubi { get; set; }

        public string syukucyouunkou { get; set; }

        public string riyu { get; set; }

        public string tsusanstmm { get; set; }

        public string tsusanedmm { get; set; }

        public string renban { get; set; }

        public string unko48mae { get; set; }

        public string unko48ato { get; set; }

        public string jyogaimm { get; set; }

        public string kijyunten { get; set; }

        public string syukucyoung { get; set; }

        public string syukucyousyuu { get; set; }

        public string syukucyoucyaku { get; set; }

        public string qkihansuu { get; set; }

        public string qkkikangoukei { get; set; }

        public string skinmu { get; set; }

        public string ungai { get; set; }

        public string ygaiqk { get; set; }

        public string yakanqk { get; set; }

        /// <summary>
        /// renunsuu and yamuorenun are strings here but int? in Unkou.
        /// </summary>
        public string renunsuu { get; set; }

        public string yamuorenun { get; set; }

        public string renunmax { get; set; }

        public string rddt { get; set; }

        public string rddt8ov { get; set; }

        public string rddtyoru { get; set; }

        public string rddthq { get; set; }

        public string rddt14ov { get; set; }

        public string syukko { get; set; }

        public string kiko { get; set; }

        public string nizumi { get; set; }

        public string nioroshi { get; set; }

        public string nimachi { get; set; }

        public string futai { get; set; }

        public string sonota { get; set; }

        /// <summary>
        /// jyogaishinmm and jyogaihimm are strings in both this class and Unkou, so they copy
        /// across without conversion.
        /// </summary>
        public string jyogaishinmm { get; set; }

        public string jyogaihimm { get; set; }


    }
}
