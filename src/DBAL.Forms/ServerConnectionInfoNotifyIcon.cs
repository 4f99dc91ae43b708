/*
 * Shows a tray icon whose tooltip is rebuilt on each mouse move from the current server, database
 * and login, so it follows changes to the connection; until the first move it reads "GalleLin".
 */
using System.Drawing;
using System.Windows.Forms;

namespace DBAL.Forms
{
	/// <summary>
	/// Symbol im Infobereich, dessen Text Server, Datenbank und Anmeldung der Serververbindung zeigt
	/// </summary>
	public class ServerConnectionInfoNotifyIcon
	{
		public NotifyIcon NotifyIcon = new NotifyIcon();
		private ServerConnection _Server;

		public ServerConnectionInfoNotifyIcon(ServerConnection Server)
		{
			this._Server = Server;
			this.NotifyIcon.Icon = SystemIcons.Application;
			this.NotifyIcon.Text = "GalleLin";
			this.NotifyIcon.MouseMove += delegate { this.Aktualisieren(); };
			this.NotifyIcon.Visible = true;
		}

		private void Aktualisieren()
		{
			string Text = "Server: " + this._Server.Info.Server;
			if(this._Server.CurrentDatabase != null) Text += "\nDatenbank: " + this._Server.CurrentDatabase.Name;
			Text += "\nLogin: " + this._Server.Info.LoginInfo.LoginName;
			// Longer texts are cut to 63 characters, because NotifyIcon throws when Text exceeds
			// its tooltip limit.
			this.NotifyIcon.Text = Text.Length > 63 ? Text.Substring(0, 63) : Text;
		}
	}
}
