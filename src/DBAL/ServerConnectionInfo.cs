namespace DBAL
{
	/// <summary>
	/// Server und Anmeldung einer Serververbindung
	/// </summary>
	public class ServerConnectionInfo
	{
		public string Server;
		public LoginInfo LoginInfo;

		public ServerConnectionInfo(string Server, LoginInfo LoginInfo)
		{
			this.Server = Server;
			this.LoginInfo = LoginInfo;
		}
	}
}
