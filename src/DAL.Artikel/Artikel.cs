/*
 * Reads one article row by its article number into an ArtikelItem and hands it out through an
 * explicit cast. ArtikelItem maps the columns, and ArtikelItemView refers to an article by ID and
 * number. Refresh must run before the cast, which otherwise yields null.
 */
using System;
using System.Data;
using DAL.Firmendaten;
using DAL.Konstante;
using SqlCommand = DBAL.SQL.Client.SqlCommand;
using SqlParameter = DBAL.SQL.Client.SqlParameter;

namespace DAL.Artikel
{
	/// <summary>
	/// Ein Artikel der Firma, gelesen nach seiner Artikelnummer
	/// </summary>
	public class Artikel
	{
		private FirmenDaten _FirmenDaten;
		private ArtikelItem _Item = null;

		public Artikel(FirmenDaten fd)
		{
			this._FirmenDaten = fd;
		}

		/// <summary>
		/// Resolves $ARTIKEL$ to the firm's article table and binds the number as a parameter;
		/// Direction is not read. The item is cleared before reading, so a number that is not found
		/// leaves null instead of the previous article. Only the first matching row is used.
		/// </summary>
		public void Refresh(string ArtikelnummerDB, DAL.Common.DBAL.FetchDirection Direction)
		{
			SqlCommand cmd = new SqlCommand(this._FirmenDaten.Tabellennamen.ReplaceTablenames("SELECT * FROM $ARTIKEL$ WHERE Artikelnummer=@Artikelnummer"), this._FirmenDaten.Database.ServerConnection);
			cmd.Parameters.Add(new SqlParameter("@Artikelnummer", ArtikelnummerDB));
			this._Item = null;
			using(IDataReader r = cmd.ExecuteReader())
			{
				if(r.Read())
					this._Item = new ArtikelItem(r);
			}
		}

		/// <summary>
		/// Returns the item from the last Refresh, or null if none ran or nothing was found.
		/// </summary>
		public static explicit operator ArtikelItem(Artikel a)
		{
			return a._Item;
		}
	}

	/// <summary>
	/// Die Daten eines Artikels
	/// </summary>
	public class ArtikelItem
	{
		public KonstantenItemView Lager;
		public string Lagerplatz;
		public KonstantenItemView Warengruppe;
		public string Bezeichnung;
		public string Teilenummer;
		public double Einkaufspreis;
		public double EK_Faktor;
		public double Verkaufspreis;
		public KonstantenItemView Wareneinkaufskonto;

		internal ArtikelItem(IDataRecord r)
		{
			// Lager and Warengruppe keep only the ID with a fixed Kennung, and their Bezeichnung
			// and Wert stay empty. A cell that holds no Guid, such as DBNull, gives Guid.Empty.
			this.Lager = new KonstantenItemView(r["Lager"] is Guid ? (Guid)r["Lager"] : Guid.Empty, "LAGER", 0, "", "");
			this.Lagerplatz = Convert.ToString(r["Lagerplatz"]);
			this.Warengruppe = new KonstantenItemView(r["Warengruppe"] is Guid ? (Guid)r["Warengruppe"] : Guid.Empty, "WARENGRUPPE", 0, "", "");
			this.Bezeichnung = Convert.ToString(r["Bezeichnung"]);
			this.Teilenummer = Convert.ToString(r["Teilenummer"]);
			this.Einkaufspreis = Convert.ToDouble(r["Einkaufspreis"]);
			this.EK_Faktor = Convert.ToDouble(r["EK_Faktor"]);
			this.Verkaufspreis = Convert.ToDouble(r["Verkaufspreis"]);
			// Wareneinkaufskonto is stored as a number, so it goes into Nummer rather than ID.
			this.Wareneinkaufskonto = new KonstantenItemView(Guid.Empty, "WEKONTO", Convert.ToInt32(r["Wareneinkaufskonto"]), "", "");
		}
	}

	/// <summary>
	/// Verweis auf einen Artikel: ID und Artikelnummer (wie angezeigt und wie in der Datenbank)
	/// </summary>
	public class ArtikelItemView
	{
		public Guid ID;
		public string ArtikelnummerView;
		public string ArtikelnummerDB;

		public ArtikelItemView(Guid ID, string Artikelnummer)
		{
			this.ID = ID;
			this.ArtikelnummerView = Artikelnummer;
			this.ArtikelnummerDB = Artikelnummer;
		}
	}
}
