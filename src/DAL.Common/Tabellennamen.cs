/*
 * Rewrites every $NAME$ placeholder in SQL text. Four fixed names map to the firm's own address,
 * article, constant and text-block tables, and every other name gets the firm's prefix. For
 * example, with prefix F1_, $AUFTRÄGE$ becomes F1_AUFTRÄGE.
 */
using System.Text.RegularExpressions;

namespace DAL.Common
{
	/// <summary>
	/// Tabellennamen einer Firma: $NAME$ in SQL-Anweisungen wird zum Tabellennamen der Firma.
	/// </summary>
	public class Tabellennamen
	{
		/// <summary>
		/// \w matches Unicode letters, so names such as AUFTRÄGE are caught; the switch below
		/// compares the names case-sensitively.
		/// </summary>
		private static readonly Regex Platzhalter = new Regex(@"\$(\w+)\$");

		private string _Präfix;
		private string _Adresstabelle;
		private string _Artikeltabelle;
		private string _Konstantentabelle;
		private string _Textbausteintabelle;

		public Tabellennamen(string Präfix, string Adresstabelle, string Artikeltabelle, string Konstantentabelle, string Textbausteintabelle)
		{
			this._Präfix = Präfix;
			this._Adresstabelle = Adresstabelle;
			this._Artikeltabelle = Artikeltabelle;
			this._Konstantentabelle = Konstantentabelle;
			this._Textbausteintabelle = Textbausteintabelle;
		}

		public string ReplaceTablenames(string SQLQuery)
		{
			return Platzhalter.Replace(SQLQuery, delegate(Match m)
			{
				switch(m.Groups[1].Value)
				{
					case "ADRESSEN":		return this._Adresstabelle;
					case "ARTIKEL":			return this._Artikeltabelle;
					case "KONSTANTEN":		return this._Konstantentabelle;
					case "TEXTBAUSTEINE":	return this._Textbausteintabelle;
					default:				return this._Präfix + m.Groups[1].Value;
				}
			});
		}
	}
}
