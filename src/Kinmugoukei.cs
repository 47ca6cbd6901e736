/*
 * Holds one record as plain settable properties with no logic: an integer key and sixteen string
 * properties, none checked, parsed or defaulted here.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics.Arm;
using System.Security.Policy;
using static System.Runtime.InteropServices.JavaScript.JSType;


namespace Adoms
{
	internal class Kinmugoukei
	{
		/// <summary>
		/// The data-annotations Key attribute marks kgno, not Uid, as the record's identifying key.
		/// </summary>
		[Key]
		public int kgno { get; set; }
		public string Uid { get; set; }
		/// <summary>
		/// Like the other time-style fields, this is a plain string, so nothing here enforces its
		/// format.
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
	}

}
