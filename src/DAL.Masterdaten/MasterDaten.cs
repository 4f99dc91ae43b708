/*
 * Loads master data (the version row, the user list and the company list) over the server
 * connection of the given Database, and keeps each one in a field after it is first read. A
 * property queries only while its field is null, and Clear resets all three so that the next
 * access reads the tables again. Every query goes through Read, which streams the rows of a query
 * as the open data reader itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DBAL;
using DBAL.SQL.Client;

namespace DAL.Masterdaten
{
	/// <summary>
	/// Stammdaten der Datenbank GalleLin: Version, Benutzer und Firmen; gelesen beim ersten Zugriff nach Clear().
	/// </summary>
	public class MasterDaten
	{
		private Database _Database;
		private VersionItemView _Version = null;
		private BenutzerItemView[] _Benutzer = null;
		private FirmaItemView[] _Firmen = null;

		public MasterDaten(Database Database)
		{
			this._Database = Database;
		}

		public void Clear()
		{
			this._Version = null;
			this._Benutzer = null;
			this._Firmen = null;
		}

		public VersionItemView Version
		{
			get
			{
				if(this._Version == null)
				{
					// If VERSION has several rows, the last one read is kept; if it has none, the
					// field stays null, so the property returns null and queries again on every
					// access.
					foreach(IDataRecord r in this.Read("SELECT Major, Minor, Build, Datum FROM VERSION"))
						this._Version = new VersionItemView(Convert.ToInt32(r["Major"]), Convert.ToInt32(r["Minor"]), Convert.ToInt32(r["Build"]), Convert.ToDateTime(r["Datum"]));
				}
				return this._Version;
			}
		}

		public BenutzerItemView[] Benutzer
		{
			get
			{
				if(this._Benutzer == null)
				{
					List<BenutzerItemView> list = new List<BenutzerItemView>();
					foreach(IDataRecord r in this.Read("SELECT Benutzername, Passwort FROM BENUTZER ORDER BY Benutzername"))
						list.Add(new BenutzerItemView(Convert.ToString(r["Benutzername"]), Convert.ToString(r["Passwort"])));
					// An empty table gives an empty, non-null array, which is cached like any
					// other result.
					this._Benutzer = list.ToArray();
				}
				return this._Benutzer;
			}
		}

		public FirmaItemView[] Firmen
		{
			get
			{
				if(this._Firmen == null)
				{
					List<FirmaItemView> list = new List<FirmaItemView>();
					// Convert.ToString turns a NULL column into an empty string, so none of these
					// fields ends up null.
					foreach(IDataRecord r in this.Read("SELECT * FROM FIRMEN ORDER BY Firmenname"))
						list.Add(new FirmaItemView(Convert.ToString(r["Firmenname"]), Convert.ToString(r["TabellenPräfix"]), Convert.ToString(r["Adresstabelle"]),
							Convert.ToString(r["Artikeltabelle"]), Convert.ToString(r["Konstantentabelle"]), Convert.ToString(r["Textbausteintabelle"])));
					this._Firmen = list.ToArray();
				}
				return this._Firmen;
			}
		}

		/// <summary>
		/// Each yielded record is the reader itself, positioned on the current row, so callers must
		/// take its values before moving on; the reader is disposed when the loop ends or is left
		/// early.
		/// </summary>
		private IEnumerable<IDataRecord> Read(string SQLQuery)
		{
			using(IDataReader reader = new SqlCommand(SQLQuery, this._Database.ServerConnection).ExecuteReader())
			{
				while(reader.Read())
					yield return reader;
			}
		}
	}

	public class VersionItemView
	{
		public int Major;
		public int Minor;
		public int Build;
		public DateTime Datum;

		public VersionItemView(int Major, int Minor, int Build, DateTime Datum)
		{
			this.Major = Major;
			this.Minor = Minor;
			this.Build = Build;
			this.Datum = Datum;
		}
	}

	public class BenutzerItemView
	{
		public string Benutzername;
		public string Passwort;

		public BenutzerItemView(string Benutzername, string Passwort)
		{
			this.Benutzername = Benutzername;
			this.Passwort = Passwort;
		}
	}

	public class FirmaItemView
	{
		public string Firmenname;
		public string TabellenPräfix;
		public string Adresstabelle;
		public string Artikeltabelle;
		public string Konstantentabelle;
		public string Textbausteintabelle;

		public FirmaItemView(string Firmenname, string TabellenPräfix, string Adresstabelle, string Artikeltabelle, string Konstantentabelle, string Textbausteintabelle)
		{
			this.Firmenname = Firmenname;
			this.TabellenPräfix = TabellenPräfix;
			this.Adresstabelle = Adresstabelle;
			this.Artikeltabelle = Artikeltabelle;
			this.Konstantentabelle = Konstantentabelle;
			this.Textbausteintabelle = Textbausteintabelle;
		}
	}
}
