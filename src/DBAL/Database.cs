namespace DBAL
{
	/// <summary>
	/// Eine Datenbank auf dem Server
	/// </summary>
	public class Database
	{
		public ServerConnection ServerConnection;
		public string Name;

		public Database(ServerConnection ServerConnection, string Name)
		{
			this.ServerConnection = ServerConnection;
			this.Name = Name;
		}
	}
}
