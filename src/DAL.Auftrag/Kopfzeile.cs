/*
 * Loads a document header and its positions from a pair of tables chosen by the subclass: orders
 * or offers (each current or archived) or purchase orders. Refresh reads the header, matching
 * payment condition and order type against the firm's constants, and then reads the positions with
 * their article numbers. NettoAuftragswert sums the positions, and Update writes value, invoice
 * number and date back. The implicit cast yields the header read by the last Refresh.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DAL.Firmendaten;
using DAL.Konstante;
using DAL.Kontakte;
using SqlCommand = DBAL.SQL.Client.SqlCommand;
using SqlParameter = DBAL.SQL.Client.SqlParameter;

namespace DAL.Auftrag
{
	/// <summary>
	/// Kopf eines Belegs (Angebot, Auftrag, Bestellung) mit seinen Positionen, gelesen mit Refresh
	/// </summary>
	public abstract class Kopfzeile : DAL.Common.DALItem
	{
		protected FirmenDaten _FirmenDaten;
		/// <summary>
		/// Both table names are placeholders such as $AUFTRÄGE$, which Tabellennamen later resolves
		/// to the firm's prefixed names.
		/// </summary>
		private string _Tabelle;
		private string _Positionstabelle;
		private KopfzeileItem _Item = null;
		private List<PositionszeileItem> _Positionen = new List<PositionszeileItem>();

		protected Kopfzeile(FirmenDaten fd, string Tabelle, string Positionstabelle)
		{
			this._FirmenDaten = fd;
			this._Tabelle = Tabelle;
			this._Positionstabelle = Positionstabelle;
		}

		public List<PositionszeileItem> PositionszeileList
		{
			get { return this._Positionen; }
		}

		private SqlCommand Befehl(string SQL, Guid ID)
		{
			SqlCommand cmd = new SqlCommand(this._FirmenDaten.Tabellennamen.ReplaceTablenames(SQL.Replace("#TABELLE#", this._Tabelle).Replace("#POSITIONEN#", this._Positionstabelle)),
				this._FirmenDaten.Database.ServerConnection);
			cmd.Parameters.Add(new SqlParameter("@ID", ID));
			return cmd;
		}

		/// <summary>
		/// Clears the previous header and positions first, so an ID that is not found leaves no
		/// header and an empty list. The constants are read once up front and then searched in
		/// memory.
		/// </summary>
		public void Refresh(KopfzeileItemView View, Konstanten Konstanten)
		{
			this._Item = null;
			this._Positionen.Clear();
			KonstantenViewList Alle = Konstanten.Alle;
			using(IDataReader r = this.Befehl("SELECT * FROM #TABELLE# WHERE ID=@ID", View.ID).ExecuteReader())
			{
				if(!r.Read()) return;
				this._Item = new KopfzeileItem();
				this._Item.Rechnungsnummer = Convert.ToInt32(r["Rechnungsnummer"]);
				this._Item.Rechnungsdatum = r["Rechnungsdatum"] is DateTime ? (DateTime)r["Rechnungsdatum"] : DateTime.MinValue;
				this._Item.ValutadatumJN = Convert.ToBoolean(r["ValutadatumJN"]);
				this._Item.Valutadatum = r["Valutadatum"] is DateTime ? (DateTime)r["Valutadatum"] : DateTime.MinValue;
				this._Item.Auftragswert = Convert.ToDouble(r["Auftragswert"]);
				// Find returns null when the cell holds no Guid or no constant matches, and the
				// payment condition then stays null.
				this._Item.Zahlungsbedingung = Alle.Find(delegate(KonstantenItemView k) { return r["Zahlungsbedingung"] is Guid && k.ID == (Guid)r["Zahlungsbedingung"]; });
				Guid Art = r["Auftragsart"] is Guid ? (Guid)r["Auftragsart"] : Guid.Empty;
				// Unlike Zahlungsbedingung, an unknown order type falls back to a bare view that
				// carries just the ID.
				this._Item.Auftragsart = Alle.Find(delegate(KonstantenItemView k) { return k.ID == Art; }) ?? new KonstantenItemView(Art, "AUFTRAGART", 0, "", "");
			}
			// The LEFT JOIN keeps positions whose article is missing. Their Artikelnummer is
			// DBNull, which Convert.ToString turns into an empty string.
			using(IDataReader r = this.Befehl("SELECT p.*, a.Artikelnummer FROM #POSITIONEN# p LEFT JOIN $ARTIKEL$ a ON a.ID = p.ArtikelID WHERE p.Auftrag=@ID", View.ID).ExecuteReader())
			{
				while(r.Read())
				{
					PositionszeileItem p = new PositionszeileItem();
					p.Artikel = new DAL.Artikel.ArtikelItemView(r["ArtikelID"] is Guid ? (Guid)r["ArtikelID"] : Guid.Empty, Convert.ToString(r["Artikelnummer"]));
					p.Datum = r["Datum"] is DateTime ? (DateTime)r["Datum"] : DateTime.MinValue;
					p.Lieferant = new KontakteItemView(r["LieferantID"] is Guid ? (Guid)r["LieferantID"] : Guid.Empty);
					p.Liefermenge = Convert.ToDouble(r["Liefermenge"]);
					p.VerrechnungsmengeEinheit = new KonstantenItemView(r["VerrechnungsmengeEinheit"] is Guid ? (Guid)r["VerrechnungsmengeEinheit"] : Guid.Empty, "EINHEIT", 0, "", "");
					p.Verrechnungsmenge = Convert.ToDouble(r["Verrechnungsmenge"]);
					p.Artikelpreis = Convert.ToDouble(r["Artikelpreis"]);
					p.Konditionenrabatt = Convert.ToDouble(r["Konditionenrabatt"]);
					p.Sonderrabatt = Convert.ToDouble(r["Sonderrabatt"]);
					this._Positionen.Add(p);
				}
			}
			// The ID comes from the view, not from the row, and Update uses it in its WHERE.
			this._Item.ID = View.ID;
		}

		/// <summary>Summe der Positionen: Verrechnungsmenge mal Preis, abzüglich Konditionen- und Sonderrabatt (in Prozent)</summary>
		public double NettoAuftragswert(Berechnungsgrundlage Grundlage)
		{
			// Discounts are percentages applied one after the other: 10 units at 20.0 with 10 and
			// 5 percent give 10*20*0.9*0.95 = 171. Grundlage is not read.
			double Summe = 0;
			foreach(PositionszeileItem p in this._Positionen)
				Summe += p.Verrechnungsmenge * p.Artikelpreis * (1 - p.Konditionenrabatt / 100) * (1 - p.Sonderrabatt / 100);
			return Summe;
		}

		/// <summary>
		/// Writes only Auftragswert, Rechnungsnummer and Rechnungsdatum; the positions and the
		/// other header fields are not saved. It needs a successful Refresh, because it reads
		/// _Item.
		/// </summary>
		public override void Update()
		{
			SqlCommand cmd = this.Befehl("UPDATE #TABELLE# SET Auftragswert=@Auftragswert, Rechnungsnummer=@Rechnungsnummer, Rechnungsdatum=@Rechnungsdatum WHERE ID=@ID", this._Item.ID);
			cmd.Parameters.Add(new SqlParameter("@Auftragswert", this._Item.Auftragswert));
			cmd.Parameters.Add(new SqlParameter("@Rechnungsnummer", this._Item.Rechnungsnummer));
			cmd.Parameters.Add(new SqlParameter("@Rechnungsdatum", this._Item.Rechnungsdatum));
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Being implicit, it lets a Kopfzeile be assigned directly to a KopfzeileItem variable. It
		/// gives null before Refresh or after an ID that was not found.
		/// </summary>
		public static implicit operator KopfzeileItem(Kopfzeile k)
		{
			return k._Item;
		}
	}

	public class AuftragKopfzeile : Kopfzeile
	{
		/// <summary>
		/// Archiv selects the archive header table and the archive position table.
		/// </summary>
		public AuftragKopfzeile(FirmenDaten fd, bool Archiv)
			: base(fd, Archiv ? "$ARCHIVAUFTRÄGE$" : "$AUFTRÄGE$", Archiv ? "$ARCHIVAUFTRAGSPOSITIONEN$" : "$AUFTRAGSPOSITIONEN$")
		{
		}
	}

	public class AngebotKopfzeile : Kopfzeile
	{
		public AngebotKopfzeile(FirmenDaten fd, bool Archiv)
			: base(fd, Archiv ? "$ARCHIVANGEBOTE$" : "$ANGEBOTE$", Archiv ? "$ARCHIVANGEBOTSPOSITIONEN$" : "$ANGEBOTSPOSITIONEN$")
		{
		}
	}

	public class BestellKopfzeile : Kopfzeile
	{
		public BestellKopfzeile(FirmenDaten fd) : base(fd, "$BESTELLUNGEN$", "$BESTELLPOSITIONEN$")
		{
		}
	}

	public enum Berechnungsgrundlage
	{
		Artikelpreis
	}

	/// <summary>
	/// Die Daten eines Belegkopfes
	/// </summary>
	public class KopfzeileItem
	{
		public Guid ID;
		public int Rechnungsnummer;
		public DateTime Rechnungsdatum;
		public bool ValutadatumJN;
		public DateTime Valutadatum;
		public KonstantenItemView Zahlungsbedingung;
		public KonstantenItemView Auftragsart;
		public double Auftragswert;
	}

	/// <summary>
	/// Ein Belegkopf in einer Liste
	/// </summary>
	public class KopfzeileItemView
	{
		public Guid ID;
		public int Verwaltungsnummer;
		public int Rechnungsnummer;
		public DateTime Rechnungsdatum;
		public double Waehrungskurs;
	}

	/// <summary>
	/// Eine Position eines Belegs
	/// </summary>
	public class PositionszeileItem
	{
		public DAL.Artikel.ArtikelItemView Artikel;
		public DateTime Datum;
		public KontakteItemView Lieferant;
		public double Liefermenge;
		public KonstantenItemView VerrechnungsmengeEinheit;
		public double Verrechnungsmenge;
		public double Artikelpreis;
		public double Konditionenrabatt;
		public double Sonderrabatt;
	}
}
