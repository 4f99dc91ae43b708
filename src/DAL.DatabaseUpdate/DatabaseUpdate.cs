using System;
using System.IO;
using System.Reflection;
using System.Text;
using DBAL;
using DBAL.SQL.Client;
using DAL.Common;
using DAL.Masterdaten;

namespace DAL.DatabaseUpdate
{
	/// <summary>
	/// Bringt die Tabellen aller Firmen auf den Stand des Programms (Skript DAL.DatabaseUpdate.Update.sql) und
	/// trägt die Programmversion in die Datenbank ein.
	/// </summary>
	public class DatabaseUpdate
	{
		private Database _Database;
		private MasterDaten _MasterDaten;
		private AssemblyName _AssemblyName;

		public DatabaseUpdate(Database Database, MasterDaten md, AssemblyName an)
		{
			this._Database = Database;
			this._MasterDaten = md;
			this._AssemblyName = an;
		}

		public void PerformUpdate()
		{
			this.PerformUpdate(true);
		}

		/// <param name="Datensicherung">true: vor dem Update wird die Datenbank auf dem Server gesichert</param>
		public void PerformUpdate(bool Datensicherung)
		{
			if(Datensicherung)
			{
				VersionItemView v = this._MasterDaten.Version;
				string Datei = this._Database.Name + "_" + v.Major + "." + v.Minor + "." + v.Build + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".bak";
				this._Database.ServerConnection.ExecuteSQLQuery("BACKUP DATABASE [" + this._Database.Name + "] TO DISK = N'" + Datei + "'");
			}

			string Skript;
			using(Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("DAL.DatabaseUpdate.Update.sql"))
				Skript = new StreamReader(s, Encoding.UTF8).ReadToEnd();

			foreach(FirmaItemView firma in this._MasterDaten.Firmen)
			{
				Tabellennamen tn = new Tabellennamen(firma.TabellenPräfix, firma.Adresstabelle, firma.Artikeltabelle, firma.Konstantentabelle, firma.Textbausteintabelle);
				this._Database.ServerConnection.ExecuteSQLQuery(tn.ReplaceTablenames(Skript));
			}
			this.PerformVersionUpdate(DateTime.Today);
		}

		/// <summary>Trägt die Programmversion ein, mit Datum dessen Tag (null: das Datum bleibt).</summary>
		public void PerformVersionUpdate(DateTime? Datum)
		{
			Version pv = this._AssemblyName.Version;
			SqlCommand cmd = new SqlCommand("UPDATE VERSION SET Major=@Major, Minor=@Minor, Build=@Build" + (Datum == null ? "" : ", Datum=@Datum"), this._Database.ServerConnection);
			cmd.Parameters.Add(new SqlParameter("@Major", pv.Major));
			cmd.Parameters.Add(new SqlParameter("@Minor", pv.Minor));
			cmd.Parameters.Add(new SqlParameter("@Build", pv.Build));
			if(Datum != null) cmd.Parameters.Add(new SqlParameter("@Datum", Datum.Value));
			cmd.ExecuteNonQuery();
		}
	}
}
