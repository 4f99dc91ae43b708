// Stand-in for Microsoft SQL Server's client command (SqlClient): runs T-SQL on the SQLite files of
// the stand-in server through TSql. Parameters are named @Name, as SqlClient takes them.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace SqlServer
{
	public class SqlCommand : IDbCommand
	{
		private SqliteCommand _ParameterHolder = new SqliteCommand();
		private SqlConnection _Connection;

		public SqlCommand(string commandText, SqlConnection connection)
		{
			this.CommandText = commandText;
			this._Connection = connection;
			this.CommandTimeout = 30;
			this.CommandType = CommandType.Text;
		}

		public IDbConnection Connection
		{
			get { return this._Connection; }
			set { this._Connection = (SqlConnection)value; }
		}
		public IDbTransaction Transaction { get; set; }
		public string CommandText { get; set; }
		public int CommandTimeout { get; set; }
		public CommandType CommandType { get; set; }
		public UpdateRowSource UpdatedRowSource { get; set; }
		public IDataParameterCollection Parameters { get { return this._ParameterHolder.Parameters; } }

		public IDbDataParameter CreateParameter() { return this._ParameterHolder.CreateParameter(); }
		/// <summary>
		/// Cancel does nothing in this stub; in SqlClient it tries to stop a running command.
		/// </summary>
		public void Cancel() {}
		public void Prepare() {}
		public void Dispose() { this._ParameterHolder.Dispose(); }

		public int ExecuteNonQuery()
		{
			IDataReader reader;
			return this.Run(false, out reader);
		}

		public IDataReader ExecuteReader()
		{
			IDataReader reader;
			this.Run(true, out reader);
			return reader;
		}

		/// <summary>
		/// The behavior argument is ignored here, unlike SqlClient, where flags such as
		/// CloseConnection take effect.
		/// </summary>
		public IDataReader ExecuteReader(CommandBehavior behavior) { return this.ExecuteReader(); }

		public object ExecuteScalar()
		{
			using(IDataReader reader = this.ExecuteReader())
			{
				if(reader == null || !reader.Read()) return null;
				return reader.IsDBNull(0) ? DBNull.Value : reader.GetValue(0);
			}
		}

		private int Run(bool wantReader, out IDataReader reader)
		{
			if(this._Connection == null || this._Connection.Sqlite == null)
				throw new InvalidOperationException("Die Verbindung zum SQL Server ist nicht geöffnet.");
			TSql batch = new TSql(this._Connection, this._ParameterHolder.Parameters);
			return batch.Run(this.CommandText, wantReader, out reader);
		}
	}
}
