using System;
using System.Data;
using DBAL.SQL.Client;
using DAL.Firmendaten;

namespace DAL.Konstante
{
	/// <summary>
	/// Die Konstanten einer Firma, bei jedem Zugriff aus der Tabelle $KONSTANTEN$ gelesen
	/// </summary>
	public class Konstanten
	{
		private FirmenDaten _FirmenDaten;

		public Konstanten(FirmenDaten fd)
		{
			this._FirmenDaten = fd;
		}

		/// <summary>Alle Konstanten, sortiert nach Kennung und Nummer</summary>
		public KonstantenViewList Alle
		{
			get { return this.Lesen("", null); }
		}

		/// <summary>Die Konstanten einer Kennung, sortiert nach Nummer</summary>
		public KonstantenViewList this[KonstantenKennung Kennung]
		{
			get { return this.Lesen(" WHERE Kennung=@Kennung", Kennung.ToString().ToUpper()); }
		}

		private KonstantenViewList Lesen(string Where, string Kennung)
		{
			SqlCommand cmd = new SqlCommand(this._FirmenDaten.Tabellennamen.ReplaceTablenames(
				"SELECT ID, Kennung, Nummer, Bezeichnung, Wert FROM $KONSTANTEN$" + Where + " ORDER BY Kennung, Nummer"), this._FirmenDaten.Database.ServerConnection);
			cmd.Parameters.Add(new SqlParameter("@Kennung", Kennung));
			KonstantenViewList list = KonstantenViewList.Empty;
			using(IDataReader r = cmd.ExecuteReader())
			{
				while(r.Read())
					list.Add(new KonstantenItemView((Guid)r["ID"], Convert.ToString(r["Kennung"]), Convert.ToInt32(r["Nummer"]), Convert.ToString(r["Bezeichnung"]), Convert.ToString(r["Wert"])));
			}
			return list;
		}
	}
}
