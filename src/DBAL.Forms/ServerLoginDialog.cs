/*
 * Asks for server, user name and password, filling in the first two from a given
 * ServerConnectionInfo. OK replaces Info with one built from the three boxes and sets
 * DBLoginResult to OK; Cancel or closing leaves Info as it was passed in and DBLoginResult at
 * Break, so callers read both after ShowDialog.
 */
using System;
using System.Windows.Forms;

namespace DBAL.Forms
{
	/// <summary>
	/// Anmeldung am Datenbankserver: Server, Benutzer und Passwort
	/// </summary>
	public class ServerLoginDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label LabelServer;
		private System.Windows.Forms.TextBox TextBoxServer;
		private System.Windows.Forms.Label LabelBenutzer;
		private System.Windows.Forms.TextBox TextBoxBenutzer;
		private System.Windows.Forms.Label LabelPasswort;
		private System.Windows.Forms.TextBox TextBoxPasswort;
		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.Button ButtonAbbrechen;

		public ServerConnectionInfo Info;
		public DBLoginResult DBLoginResult = DBLoginResult.Break;

		public ServerLoginDialog(ServerConnectionInfo Info)
		{
			InitializeComponent();
			this.Info = Info;
			if(Info != null)
			{
				this.TextBoxServer.Text = Info.Server;
				if(Info.LoginInfo != null) this.TextBoxBenutzer.Text = Info.LoginInfo.LoginName;
			}
		}

		#region Vom Windows Form-Designer generierter Code
		private void InitializeComponent()
		{
			this.LabelServer = new System.Windows.Forms.Label();
			this.TextBoxServer = new System.Windows.Forms.TextBox();
			this.LabelBenutzer = new System.Windows.Forms.Label();
			this.TextBoxBenutzer = new System.Windows.Forms.TextBox();
			this.LabelPasswort = new System.Windows.Forms.Label();
			this.TextBoxPasswort = new System.Windows.Forms.TextBox();
			this.ButtonOK = new System.Windows.Forms.Button();
			this.ButtonAbbrechen = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// LabelServer
			// 
			this.LabelServer.Location = new System.Drawing.Point(17, 20);
			this.LabelServer.Name = "LabelServer";
			this.LabelServer.Size = new System.Drawing.Size(100, 20);
			this.LabelServer.Text = "Server";
			// 
			// TextBoxServer
			// 
			this.TextBoxServer.Location = new System.Drawing.Point(128, 17);
			this.TextBoxServer.Name = "TextBoxServer";
			this.TextBoxServer.Size = new System.Drawing.Size(260, 20);
			this.TextBoxServer.TabIndex = 1;
			// 
			// LabelBenutzer
			// 
			this.LabelBenutzer.Location = new System.Drawing.Point(17, 50);
			this.LabelBenutzer.Name = "LabelBenutzer";
			this.LabelBenutzer.Size = new System.Drawing.Size(100, 20);
			this.LabelBenutzer.Text = "Benutzer";
			// 
			// TextBoxBenutzer
			// 
			this.TextBoxBenutzer.Location = new System.Drawing.Point(128, 47);
			this.TextBoxBenutzer.Name = "TextBoxBenutzer";
			this.TextBoxBenutzer.Size = new System.Drawing.Size(260, 20);
			this.TextBoxBenutzer.TabIndex = 2;
			// 
			// LabelPasswort
			// 
			this.LabelPasswort.Location = new System.Drawing.Point(17, 80);
			this.LabelPasswort.Name = "LabelPasswort";
			this.LabelPasswort.Size = new System.Drawing.Size(100, 20);
			this.LabelPasswort.Text = "Passwort";
			// 
			// TextBoxPasswort
			// 
			this.TextBoxPasswort.Location = new System.Drawing.Point(128, 77);
			this.TextBoxPasswort.Name = "TextBoxPasswort";
			this.TextBoxPasswort.PasswordChar = '*';
			this.TextBoxPasswort.Size = new System.Drawing.Size(260, 20);
			this.TextBoxPasswort.TabIndex = 3;
			// 
			// ButtonOK
			// 
			this.ButtonOK.Location = new System.Drawing.Point(208, 115);
			this.ButtonOK.Name = "ButtonOK";
			this.ButtonOK.Size = new System.Drawing.Size(85, 24);
			this.ButtonOK.TabIndex = 4;
			this.ButtonOK.Text = "OK";
			this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
			// 
			// ButtonAbbrechen
			// 
			this.ButtonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButtonAbbrechen.Location = new System.Drawing.Point(303, 115);
			this.ButtonAbbrechen.Name = "ButtonAbbrechen";
			this.ButtonAbbrechen.Size = new System.Drawing.Size(85, 24);
			this.ButtonAbbrechen.TabIndex = 5;
			this.ButtonAbbrechen.Text = "Abbrechen";
			// 
			// ServerLoginDialog
			// 
			this.AcceptButton = this.ButtonOK;
			this.CancelButton = this.ButtonAbbrechen;
			this.ClientSize = new System.Drawing.Size(410, 155);
			this.Controls.Add(this.LabelServer);
			this.Controls.Add(this.TextBoxServer);
			this.Controls.Add(this.LabelBenutzer);
			this.Controls.Add(this.TextBoxBenutzer);
			this.Controls.Add(this.LabelPasswort);
			this.Controls.Add(this.TextBoxPasswort);
			this.Controls.Add(this.ButtonOK);
			this.Controls.Add(this.ButtonAbbrechen);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ServerLoginDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Anmeldung am Datenbankserver";
			this.TopMost = true;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void ButtonOK_Click(object sender, EventArgs e)
		{
			// The password box is never filled in beforehand, so the password comes only from what
			// was typed.
			this.Info = new ServerConnectionInfo(this.TextBoxServer.Text, new LoginInfo(this.TextBoxBenutzer.Text, this.TextBoxPasswort.Text));
			this.DBLoginResult = DBLoginResult.OK;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
