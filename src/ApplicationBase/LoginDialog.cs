/*
 * Modal user login that lists user names from an array and checks the typed password in memory
 * against that user's stored Passwort. The caller reads DialogResult: OK with BenutzerItemView set
 * after a match, Retry after F7, and Cancel when the dialog is closed any other way.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DAL.Masterdaten;
using System.Reflection;

namespace ApplicationBase
{
	public class LoginDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.LinkLabel LinkLabelLogin;
		private System.Windows.Forms.ComboBox ComboBoxBenutzer;
		private System.Windows.Forms.TextBox TextBoxPassword;
		private System.Windows.Forms.Label LabelPassword;
		private	DAL.Masterdaten.BenutzerItemView[] _BenutzerList = null;

		public DAL.Masterdaten.BenutzerItemView BenutzerItemView = null;

		public LoginDialog()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
			AssemblyName an = Assembly.GetEntryAssembly().GetName();
			this.Text = an.Name + " Login";
			// Preset so that Escape or the window's close box reports Cancel.
			DialogResult = DialogResult.Cancel;
		}
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			Activate();
			this.Focus();
			ComboBoxBenutzer.Select();
		}
		/// <summary>
		/// Hides the entry named Administrator unless requested and preselects the first listed
		/// name; the full list is kept for the password check.
		/// </summary>
		public LoginDialog(DAL.Masterdaten.BenutzerItemView[] BenutzerList, bool ShowAdministratorAccount) : this()
		{
			// User Besonderheiten
			this._BenutzerList = BenutzerList;
			foreach(BenutzerItemView bView in BenutzerList)
			{
				if(bView.Benutzername != "Administrator" || ShowAdministratorAccount )
					ComboBoxBenutzer.Items.Add(bView.Benutzername);
			}
			if(ComboBoxBenutzer.Items.Count > 0)
				ComboBoxBenutzer.SelectedIndex = 0;
		}
		protected override bool ProcessDialogKey(Keys keyData)
		{
			bool Ret = true;
			switch(keyData)
			{
				case( Keys.Escape ):			// Escape-Taste
					Close();
					break;

				case Keys.Return:
					// Return in the user box moves focus to the password box; anywhere else it
					// attempts the login.
					if(this.ActiveControl == ComboBoxBenutzer)
						this.SelectNextControl(ComboBoxBenutzer, true, true, true, false);
					else
						LinkLabelLogin_LinkClicked(this, null);
					break;
				
				case Keys.F7:
					// Retry tells the caller to go back to the server login.
					DialogResult = DialogResult.Retry;
					Close();
					break;

				default:
					Ret = base.ProcessDialogKey (keyData);
					break;
			}
			return Ret;
		}

		#region Vom Windows Form-Designer generierter Code
		private void InitializeComponent()
		{
            this.LinkLabelLogin = new System.Windows.Forms.LinkLabel();
            this.ComboBoxBenutzer = new System.Windows.Forms.ComboBox();
            this.TextBoxPassword = new System.Windows.Forms.TextBox();
            this.LabelPassword = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // LinkLabelLogin
            // 
            this.LinkLabelLogin.Location = new System.Drawing.Point(290, 102);
            this.LinkLabelLogin.Name = "LinkLabelLogin";
            this.LinkLabelLogin.Size = new System.Drawing.Size(42, 23);
            this.LinkLabelLogin.TabIndex = 3;
            this.LinkLabelLogin.TabStop = true;
            this.LinkLabelLogin.Text = "Login";
            this.LinkLabelLogin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelLogin_LinkClicked);
            // 
            // ComboBoxBenutzer
            // 
            this.ComboBoxBenutzer.DropDownHeight = 300;
            this.ComboBoxBenutzer.IntegralHeight = false;
            this.ComboBoxBenutzer.Location = new System.Drawing.Point(17, 26);
            this.ComboBoxBenutzer.Name = "ComboBoxBenutzer";
            this.ComboBoxBenutzer.Size = new System.Drawing.Size(315, 21);
            this.ComboBoxBenutzer.TabIndex = 1;
            // 
            // TextBoxPassword
            // 
            this.TextBoxPassword.Location = new System.Drawing.Point(128, 60);
            this.TextBoxPassword.Name = "TextBoxPassword";
            this.TextBoxPassword.PasswordChar = '*';
            this.TextBoxPassword.Size = new System.Drawing.Size(204, 20);
            this.TextBoxPassword.TabIndex = 2;
            // 
            // LabelPassword
            // 
            this.LabelPassword.Location = new System.Drawing.Point(17, 60);
            this.LabelPassword.Name = "LabelPassword";
            this.LabelPassword.Size = new System.Drawing.Size(106, 24);
            this.LabelPassword.TabIndex = 3;
            this.LabelPassword.Text = "Passwort";
            // 
            // LoginDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ClientSize = new System.Drawing.Size(419, 154);
            this.Controls.Add(this.LabelPassword);
            this.Controls.Add(this.TextBoxPassword);
            this.Controls.Add(this.ComboBoxBenutzer);
            this.Controls.Add(this.LinkLabelLogin);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "LoginDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LoginDialog";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Takes the first user whose name equals the combo text; a wrong password keeps the dialog
		/// open.
		/// </summary>
		private void LinkLabelLogin_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			foreach(BenutzerItemView bView in _BenutzerList)
			{
				if(bView.Benutzername == ComboBoxBenutzer.Text)
				{
					if(TextBoxPassword.Text == bView.Passwort)
					{
						BenutzerItemView = bView;
						DialogResult = DialogResult.OK;
						Close();
					}
					else
						MessageBox.Show(null, "Falsches Passwort.", "Fehler", MessageBoxButtons.OK);
					return;
				}
			}
			MessageBox.Show(null, "Unbekanter Benutzername.", "Fehler", MessageBoxButtons.OK);
		}
	}
}
