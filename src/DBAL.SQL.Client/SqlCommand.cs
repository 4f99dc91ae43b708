/*
 * Wraps SQL text, a timeout and named parameters, and builds a fresh ADO.NET command from them on
 * the ServerConnection's open connection at each execution. Each execute method reports a failure
 * to ServerErrorProcessingBase and then rethrows it, so callers still receive the exception.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DBAL.SQL.Client
{
	/// <summary>
	/// SQL-Befehl über eine ServerConnection; Serverfehler gehen an ServerErrorProcessingBase und weiter an den Aufrufer.
	/// </summary>
	public class SqlCommand
	{
		public string CommandText = "";
		public ServerConnection Connection = null;
		public int CommandTimeout = 30;
		public readonly List<SqlParameter> Parameters = new List<SqlParameter>();

		public SqlCommand()
		{
		}

		public SqlCommand(string CommandText, ServerConnection Connection)
		{
			this.CommandText = CommandText;
			this.Connection = Connection;
		}

		private IDbCommand CreateCommand()
		{
			// Fails before any server contact when the ServerConnection was never opened or has
			// been closed.
			if(this.Connection == null || this.Connection.Connection == null)
				throw new InvalidOperationException("Keine geöffnete Serververbindung.");
			IDbCommand cmd = this.Connection.Connection.CreateCommand();
			cmd.CommandText = this.CommandText;
			cmd.CommandTimeout = this.CommandTimeout;
			foreach(SqlParameter p in this.Parameters)
			{
				IDbDataParameter dp = cmd.CreateParameter();
				dp.ParameterName = p.ParameterName;
				// A null value becomes DBNull, the value ADO.NET uses to send SQL NULL.
				dp.Value = p.Value ?? DBNull.Value;
				cmd.Parameters.Add(dp);
			}
			return cmd;
		}

		public IDataReader ExecuteReader()
		{
			// Unlike the other two methods, the command is not wrapped in using, because the
			// reader is handed back to the caller.
			try { return this.CreateCommand().ExecuteReader(); }
			catch(Exception ex) { ServerErrorProcessingBase.OnServerError(ex); throw; }
		}

		public int ExecuteNonQuery()
		{
			try { using(IDbCommand cmd = this.CreateCommand()) return cmd.ExecuteNonQuery(); }
			catch(Exception ex) { ServerErrorProcessingBase.OnServerError(ex); throw; }
		}

		public object ExecuteScalar()
		{
			try { using(IDbCommand cmd = this.CreateCommand()) return cmd.ExecuteScalar(); }
			catch(Exception ex) { ServerErrorProcessingBase.OnServerError(ex); throw; }
		}
	}
}
