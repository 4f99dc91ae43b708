/*
 * Holds at most one open item, looked up by invoice number, and writes its dates back. Refresh
 * queries the table that FirmenDaten substitutes for $OFFENEPOSTEN$ and stores the first matching
 * row, or null; Empty reports which. Callers change the dates through the OffenePostenItem
 * obtained by the explicit cast, then call Update, which writes Beleg_Datum and Fällig back for
 * that ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DAL.Firmendaten;
using SqlCommand = DBAL.SQL.Client.SqlCommand;
using SqlParameter = DBAL.SQL.Client.SqlParameter;

namespace DAL.Rechnungsjournal
{
	/// <summary>
	/// Der offene Posten einer Rechnung
	/// </summary>
	public class OffenePosten
	{
		private FirmenDaten _FirmenDaten;
		private OffenePostenItem _Item = null;

		public OffenePosten(FirmenDaten fd)
		{
			this._FirmenDaten = fd;
		}

		public bool Empty
		{
			get { return this._Item == null; }
		}

		public void Refresh(int Rechnungsnummer)
		{
			SqlCommand cmd = new SqlCommand(this._FirmenDaten.Tabellennamen.ReplaceTablenames("SELECT ID, Beleg_Datum, Fällig FROM $OFFENEPOSTEN$ WHERE Beleg_Nummer=@Beleg_Nummer"), this._FirmenDaten.Database.ServerConnection);
			cmd.Parameters.Add(new SqlParameter("@Beleg_Nummer", Rechnungsnummer));
			// Cleared before the query so that a lookup with no match leaves Empty true rather
			// than keeping the previous invoice's item; if several rows match, only the first is
			// taken.
			this._Item = null;
			using(IDataReader r = cmd.ExecuteReader())
			{
				if(r.Read())
					this._Item = new OffenePostenItem((Guid)r["ID"], Rechnungsnummer, Convert.ToDateTime(r["Beleg_Datum"]), Convert.ToDateTime(r["Fällig"]));
			}
		}

		/// <summary>
		/// Needs a prior Refresh that found a row, because with no item the reads of _Item throw.
		/// </summary>
		public void Update()
		{
			SqlCommand cmd = new SqlCommand(this._FirmenDaten.Tabellennamen.ReplaceTablenames("UPDATE $OFFENEPOSTEN$ SET Beleg_Datum=@Beleg_Datum, Fällig=@Fällig WHERE ID=@ID"), this._FirmenDaten.Database.ServerConnection);
			cmd.Parameters.Add(new SqlParameter("@Beleg_Datum", this._Item.Beleg_Datum));
			cmd.Parameters.Add(new SqlParameter("@Fällig", this._Item.Fällig));
			cmd.Parameters.Add(new SqlParameter("@ID", this._Item.ID));
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Returns the held item itself, not a copy, so changes made to its dates are what Update
		/// writes; gives null when Empty.
		/// </summary>
		public static explicit operator OffenePostenItem(OffenePosten op)
		{
			return op._Item;
		}
	}

	/// <summary>
	/// Die Daten eines offenen Postens
	/// </summary>
	public class OffenePostenItem
	{
		public Guid ID;
		public int Beleg_Nummer;
		public DateTime Beleg_Datum;
		public DateTime Fällig;

		public OffenePostenItem(Guid ID, int Beleg_Nummer, DateTime Beleg_Datum, DateTime Fällig)
		{
			this.ID = ID;
			this.Beleg_Nummer = Beleg_Nummer;
			this.Beleg_Datum = Beleg_Datum;
			this.Fällig = Fällig;
		}
	}

	/// <summary>
	/// Ein offener Posten in einer Liste: Belegnummer, Zahlung und Datum der Bezahlung (null: nicht bezahlt)
	/// </summary>
	public class OffenePostenItemView
	{
		public int Beleg_Nummer;
		public double Zahlung;
		public DateTime? Bezahlt;

		public OffenePostenItemView(int Beleg_Nummer, double Zahlung, DateTime? Bezahlt)
		{
			this.Beleg_Nummer = Beleg_Nummer;
			this.Zahlung = Zahlung;
			this.Bezahlt = Bezahlt;
		}
	}

	public class OffenePostenViewList : List<OffenePostenItemView>
	{
	}
}
