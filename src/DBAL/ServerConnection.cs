/*
 * Opens and holds one ADO.NET connection to the database GalleLin on the server named in Info.
 * Open replaces any earlier connection and sets CurrentDatabase. SqlCommand reaches the open
 * connection through the internal Connection property, and ExecuteSQLQuery and ExecuteScalar each
 * run one statement through a new SqlCommand.
 */
using System;
using System.Data;
using System.Data.Common;

namespace DBAL
{
	/// <summary>
	/// Verbindung zum SQL Server (hier dessen Stand-in SqlServer aus stubs/) und seiner Datenbank GalleLin
	/// </summary>
	public class ServerConnection
	{
		public const string DatabaseName = "GalleLin";

		private ServerConnectionInfo _Info = new ServerConnectionInfo(null, new LoginInfo(null, null));
		private IDbConnection _Connection = null;
		private Database _CurrentDatabase = null;

		public ServerConnection()
		{
		}

		public ServerConnectionInfo Info
		{
			get { return this._Info; }
			set { this._Info = value; }
		}

		public Database CurrentDatabase
		{
			get { return this._CurrentDatabase; }
		}

		internal IDbConnection Connection
		{
			get { return this._Connection; }
		}

		public void Open()
		{
			// Closing first means a second Open drops the earlier connection instead of leaving it
			// open.
			this.Close();
			DbConnectionStringBuilder Verbindung = new DbConnectionStringBuilder();
			Verbindung["Data Source"] = this._Info.Server;
			Verbindung["Initial Catalog"] = DatabaseName;
			Verbindung["User ID"] = this._Info.LoginInfo.LoginName;
			Verbindung["Password"] = this._Info.LoginInfo.Password;
			IDbConnection con = new SqlServer.SqlConnection(Verbindung.ConnectionString);
			try
			{
				con.Open();
			}
			catch(Exception ex)
			{
				// A failed open disposes the new connection, reports the error and rethrows it,
				// leaving _Connection null from the Close above.
				con.Dispose();
				ServerErrorProcessingBase.OnServerError(ex);
				throw;
			}
			this._Connection = con;
			this._CurrentDatabase = new Database(this, DatabaseName);
		}

		public void Close()
		{
			if(this._Connection != null)
				this._Connection.Close();
			this._Connection = null;
		}

		public int ExecuteSQLQuery(string SQLQuery)
		{
			return new SQL.Client.SqlCommand(SQLQuery, this).ExecuteNonQuery();
		}

		public object ExecuteScalar(string SQLQuery)
		{
			return new SQL.Client.SqlCommand(SQLQuery, this).ExecuteScalar();
		}
	}
}
