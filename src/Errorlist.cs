/*
 * Entity class for one row of the Errorlist table, keyed by erlistno. It carries configno, nm1,
 * nm2, symbol, errornm, ihan and doryoku, names that also appear as Config columns.
 */
using System.ComponentModel.DataAnnotations;

namespace Adoms
{
    //表の定義
    public class Errorlist
    {
        [Key]
        public int erlistno { get; set; }
        public string? uid { get; set; }
        /// <summary>
        /// hi is a nullable date, and hino, configno and Sono are nullable ints. All other columns
        /// are nullable strings.
        /// </summary>
        public System.Nullable<System.DateTime> hi { get; set; }
        public System.Nullable<int> hino { get; set; }
        public System.Nullable<int> configno { get; set; }
        public string? nm1 { get; set; }
        public string? nm2 { get; set; }

        public string? symbol { get; set; }
        public string? ww { get; set; }
        public string? jnm { get; set; }
        public string? unm { get; set; }
        public string? kisanbi { get; set; }
        public string? errornm { get; set; }
        public string? ihan { get; set; }
        public string? doryoku { get; set; }
        public string? sthhmm { get; set; }
        public string? errkbn { get; set; }
        public System.Nullable<int> Sono { get; set; }
        public string? nendo { get; set; }
    }
}
