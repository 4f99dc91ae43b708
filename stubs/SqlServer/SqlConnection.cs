// Stand-in for Microsoft SQL Server (and its client SqlClient), which can't be had here.
// A server is a folder; each of its databases is a SQLite file "<name>.db" in it (Mono.Data.Sqlite,
// GUIDs kept as text). Sign-in is not rebuilt: any login is taken. The T-SQL that GalleLin sends is run
// by TSql (TSql.cs). DBAL reaches it through the ADO.NET interfaces, as it would reach SqlClient.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace SqlServer
{
	public class SqlConnection : IDbConnection
	{
		private SqliteConnection _Sqlite;
		private string _Server = "";
		private string _Database = "";
		private static bool _NewIdRegistered = false;

		public SqlConnection() {}
		public SqlConnection(string connectionString) { this.ConnectionString = connectionString; }

		internal SqliteConnection Sqlite { get { return this._Sqlite; } }
		internal string ServerFolder { get { return this._Server; } }

		/// <summary>"Data Source=server folder;Initial Catalog=database;User ID=...;Password=..."</summary>
		public string ConnectionString
		{
			// Gives back only server and database, unlike SqlClient, which returns the string as
			// it was set.
			get { return "Data Source=" + this._Server + ";Initial Catalog=" + this._Database; }
			set
			{
				DbConnectionStringBuilder parts = new DbConnectionStringBuilder();
				parts.ConnectionString = value;
				object val;
				if(parts.TryGetValue("data source", out val) || parts.TryGetValue("server", out val)) this._Server = Convert.ToString(val);
				if(parts.TryGetValue("initial catalog", out val) || parts.TryGetValue("database", out val)) this._Database = Convert.ToString(val);
			}
		}

		/// <summary>
		/// Always 15 here, whereas SqlClient reads Connect Timeout from the string (default 15).
		/// </summary>
		public int ConnectionTimeout { get { return 15; } }
		public string Database { get { return this._Database; } }
		public ConnectionState State { get { return this._Sqlite == null ? ConnectionState.Closed : ConnectionState.Open; } }

		public void Open()
		{
			if(this._Server == "" || !Directory.Exists(this._Server))
				throw new DataException("Der SQL Server '" + this._Server + "' wurde nicht gefunden oder ist nicht erreichbar.");
			string file = Path.Combine(this._Server, this._Database + ".db");
			if(!File.Exists(file))
				throw new DataException("Die Datenbank '" + this._Database + "' ist auf dem Server '" + this._Server + "' nicht vorhanden.");
			if(!_NewIdRegistered) SqliteFunction.RegisterFunction(typeof(NewId));
			_NewIdRegistered = true;
			DbConnectionStringBuilder sqlite = new DbConnectionStringBuilder();
			sqlite["Data Source"] = file;
			sqlite["Version"] = 3;
			sqlite["BinaryGUID"] = false;
			this._Sqlite = new SqliteConnection(sqlite.ConnectionString);
			this._Sqlite.Open();
		}

		public void Close()
		{
			if(this._Sqlite != null) this._Sqlite.Dispose();
			this._Sqlite = null;
		}

		public void Dispose() { this.Close(); }

		public IDbCommand CreateCommand() { return new SqlCommand(null, this); }
		public IDbTransaction BeginTransaction() { return this._Sqlite.BeginTransaction(); }
		public IDbTransaction BeginTransaction(IsolationLevel il) { return this._Sqlite.BeginTransaction(il); }
		public void ChangeDatabase(string databaseName)
		{
			this.Close();
			this._Database = databaseName;
			this.Open();
		}

		/// <summary>NEWID(): a new GUID, as text like the GUIDs of the tables.</summary>
		[SqliteFunction(Name = "NEWID", Arguments = 0, FuncType = FunctionType.Scalar)]
		private class NewId : SqliteFunction
		{
			public override object Invoke(object[] args) { return Guid.NewGuid().ToString(); }
		}
	}
}
