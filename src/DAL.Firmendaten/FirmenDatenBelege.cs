/*
 * Builds read-only lists for a firm: document headers per type, open items filtered by contact and
 * payment state, and stock movements with article numbers. All queries go through Lesen, which
 * resolves $...$ table names and binds @ID even where the SQL does not use it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using DAL.Auftrag;
using DAL.Common;
using DAL.Kontakte;
using DAL.Lagerbuchhaltung;
using DAL.Rechnungsjournal;
using SqlCommand = DBAL.SQL.Client.SqlCommand;
using SqlParameter = DBAL.SQL.Client.SqlParameter;

namespace DAL.Firmendaten
{
	/// <summary>
	/// Listen der Belege, offenen Posten und Lagerbewegungen einer Firma
	/// </summary>
	public partial class FirmenDaten
	{
		/// <summary>
		/// The caller owns the returned reader and must dispose it; each caller here does so with
		/// using.
		/// </summary>
		private IDataReader Lesen(string SQL, Guid ID)
		{
			SqlCommand cmd = new SqlCommand(this.Tabellennamen.ReplaceTablenames(SQL), this.Database.ServerConnection);
			cmd.Parameters.Add(new SqlParameter("@ID", ID));
			return cmd.ExecuteReader();
		}

		/// <summary>Die Aufträge (oder die archivierten), als KopfzeileItemView</summary>
		public ArrayList AuftragViewList(bool Archiv)
		{
			return this.Kopfzeilen(Archiv ? "$ARCHIVAUFTRÄGE$" : "$AUFTRÄGE$");
		}

		public ArrayList KopfzeileViewList(Kopfzeilenart Art)
		{
			switch(Art)
			{
				case Kopfzeilenart.Angebotskopfzeile:	return this.Kopfzeilen("$ANGEBOTE$");
				case Kopfzeilenart.Bestellkopfzeile:	return this.Kopfzeilen("$BESTELLUNGEN$");
				// Any other kind, including Auftragskopfzeile, lists the current orders.
				default:								return this.Kopfzeilen("$AUFTRÄGE$");
			}
		}

		private ArrayList Kopfzeilen(string Tabelle)
		{
			ArrayList Liste = new ArrayList();
			// Rows come ordered by Verwaltungsnummer, and a Rechnungsdatum that is not a date
			// becomes DateTime.MinValue.
			using(IDataReader r = this.Lesen("SELECT ID, Verwaltungsnummer, Rechnungsnummer, Rechnungsdatum, Waehrungskurs FROM " + Tabelle + " ORDER BY Verwaltungsnummer", Guid.Empty))
			{
				while(r.Read())
				{
					KopfzeileItemView v = new KopfzeileItemView();
					v.ID = (Guid)r["ID"];
					v.Verwaltungsnummer = Convert.ToInt32(r["Verwaltungsnummer"]);
					v.Rechnungsnummer = Convert.ToInt32(r["Rechnungsnummer"]);
					v.Rechnungsdatum = r["Rechnungsdatum"] is DateTime ? (DateTime)r["Rechnungsdatum"] : DateTime.MinValue;
					v.Waehrungskurs = Convert.ToDouble(r["Waehrungskurs"]);
					Liste.Add(v);
				}
			}
			return Liste;
		}

		/// <summary>Die offenen Posten eines Kontakts (oder aller Adressen); ohne Bezahlte nur die mit Zahlung unter dem Betrag</summary>
		public OffenePostenViewList OffenePostenViewList(bool MitBezahlten, KontakteItemView Kontakt)
		{
			string SQL = "SELECT Beleg_Nummer, Zahlung, Bezahlt FROM $OFFENEPOSTEN$ WHERE 1=1";
			// Passing KontakteItemView.AlleAdressen drops the customer filter.
			if(Kontakt != KontakteItemView.AlleAdressen) SQL += " AND KundenID=@ID";
			// Without paid items, only rows whose Zahlung is below Betrag remain: 50 paid on 80
			// stays, while 80 paid on 80 drops out.
			if(!MitBezahlten) SQL += " AND Zahlung < Betrag";
			OffenePostenViewList Liste = new OffenePostenViewList();
			// A Bezahlt cell that is not a date, such as DBNull, becomes a null DateTime?.
			using(IDataReader r = this.Lesen(SQL + " ORDER BY Beleg_Nummer", Kontakt.ID))
			{
				while(r.Read())
					Liste.Add(new OffenePostenItemView(Convert.ToInt32(r["Beleg_Nummer"]), Convert.ToDouble(r["Zahlung"]), r["Bezahlt"] is DateTime ? (DateTime?)r["Bezahlt"] : null));
			}
			return Liste;
		}

		public List<LagerbewegungItemView> LagerbewegungViewList
		{
			get
			{
				List<LagerbewegungItemView> Liste = new List<LagerbewegungItemView>();
				// Each get runs a new query. The LEFT JOIN keeps movements whose article no longer
				// exists, listed with an empty article number, and no ORDER BY is given.
				using(IDataReader r = this.Lesen("SELECT a.Artikelnummer, l.Auftragsnummer FROM $LAGERBEWEGUNGEN$ l LEFT JOIN $ARTIKEL$ a ON a.ID = l.ArtikelID", Guid.Empty))
				{
					while(r.Read())
						Liste.Add(new LagerbewegungItemView(Convert.ToString(r["Artikelnummer"]), Convert.ToInt32(r["Auftragsnummer"])));
				}
				return Liste;
			}
		}
	}
}
