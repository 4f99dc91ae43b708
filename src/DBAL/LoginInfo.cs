/*
 * Holds the login name and password used when a ServerConnection opens.
 */
namespace DBAL
{
	/// <summary>
	/// Anmeldung am Datenbankserver
	/// </summary>
	public class LoginInfo
	{
		public string LoginName;
		public string Password;

		public LoginInfo(string LoginName, string Password)
		{
			this.LoginName = LoginName;
			this.Password = Password;
		}
	}
}
