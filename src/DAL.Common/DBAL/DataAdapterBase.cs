using System.Data;
using SqlCommand = DBAL.SQL.Client.SqlCommand;

namespace DAL.Common.DBAL
{
	/// <summary>
	/// Select-, Update- und Insert-Befehl auf einer Serververbindung; Fill liest den Select in eine DataTable.
	/// </summary>
	public class DataAdapterBase
	{
		public SqlCommand SelectCommand;
		public SqlCommand UpdateCommand;
		public SqlCommand InsertCommand;

		public DataAdapterBase(global::DBAL.ServerConnection ServerConnection)
		{
			this.SelectCommand = new SqlCommand("", ServerConnection);
			this.UpdateCommand = new SqlCommand("", ServerConnection);
			this.InsertCommand = new SqlCommand("", ServerConnection);
		}

		public DataTable Fill(DataTable Table)
		{
			using(IDataReader reader = this.SelectCommand.ExecuteReader())
				Table.Load(reader);
			return Table;
		}
	}
}
