/*
 * Plain row type keyed by the string Uid, with nullable Sono and Uno numbers.
 */
using System.ComponentModel.DataAnnotations;

namespace Adoms
{
    //運転者テーブル
    internal class Untensya
    {
        [Key]
        public string Uid { get; set; }

        public string Unm { get; set; }

        public int? Sono { get; set; }

        public int? Uno { get; set; }
    }
}
