/*
 * Entity class for one row of the Config table, which Context maps through its Config set. The Key
 * attribute makes configno the primary key, and every other column is nullable, so a missing value
 * reads as null.
 */
using System.ComponentModel.DataAnnotations;

namespace Adoms
{
    //テーブルデータの実体
    //Key属性で主キーを定義する
    public class Config
    {
        [Key]
        public int configno { get; set; }

        public string? nm1 { get; set; }
        public string? nm2 { get; set; }
        public string? syubetsu { get; set; }
        public string? kikan { get; set; }
        public string? errornm { get; set; }
        public string? ihan { get; set; }
        public string? doryoku { get; set; }
        public string? ihanbiko { get; set; }
        public string? typedate { get; set; }
        public string? typetime { get; set; }
        public string? reigai { get; set; }
        public string? jisyou { get; set; }
        public string? jiyuu { get; set; }
        public string? jyoumu { get; set; }
        public string? symbol { get; set; }
        public string? tani { get; set; }
        /// <summary>
        /// kijyun is the only numeric column apart from the key. DbTests requires it to be stored
        /// as an SQLite integer on the rows a judgement reads.
        /// </summary>
        public int? kijyun { get; set; }
        public string? jyouken { get; set; }
    }
}
