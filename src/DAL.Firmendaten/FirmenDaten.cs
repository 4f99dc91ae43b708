using DBAL;
using DAL.Common;
using DAL.Konstante;
using DAL.Masterdaten;

namespace DAL.Firmendaten
{
	/// <summary>
	/// Die Daten einer Firma: ihre Datenbank, ihre Tabellennamen und ihre Konstanten
	/// </summary>
	public partial class FirmenDaten
	{
		public readonly Database Database;
		public readonly Tabellennamen Tabellennamen;
		public readonly Konstanten Konstanten;

		public FirmenDaten(Database Database, FirmaItemView Firma)
		{
			this.Database = Database;
			this.Tabellennamen = new Tabellennamen(Firma.TabellenPräfix, Firma.Adresstabelle, Firma.Artikeltabelle, Firma.Konstantentabelle, Firma.Textbausteintabelle);
			this.Konstanten = new Konstanten(this);
		}

		/// <summary>Wert des Projektschalters (PRJSCHALTER) mit der Nummer ID, "" wenn er fehlt</summary>
		public string Projektschalter(ProjektschalterID ID)
		{
			foreach(KonstantenItemView k in this.Konstanten.Alle)
			{
				if(k.Kennung == "PRJSCHALTER" && k.Nummer == (int)ID)
					return k.Wert;
			}
			return "";
		}
	}
}
