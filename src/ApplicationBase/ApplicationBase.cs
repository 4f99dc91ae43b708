/*
 * Runs the startup sequence of a database desktop application. It reads stored server credentials,
 * opens the server connection and checks the database version against the entry assembly's
 * version, offering or running updates. It then loops through user login and the subclass's
 * MainFunction. A splash window from StartupFormThread stays up until the first dialog or a
 * successful connection closes it. Retries hinge on the CloseMainWindow flag: each refusal during
 * startup sets it and sends control back to the server login dialog, and the connection is closed
 * between attempts.
 */
using System;
using DBAL;
using DAL.Masterdaten;
using DAL.Common;
using DBAL.Forms;
using DAL.DatabaseUpdate;
using System.Windows.Forms;
using System.Reflection;

namespace ApplicationBase
{
	/// <summary>
	/// StartUpLogin runs the whole session and calls Dispose in its finally block, so the tray icon
	/// and the connection are released when it returns.
	/// </summary>
	public class ApplicationBase
	{
		/// <summary>
		/// Shared by every step: the server login dialog replaces its Info, StartUpLogin opens and
		/// closes it on each attempt, and the update helpers work on its CurrentDatabase.
		/// </summary>
		protected ServerConnection		_Server;
		private		StartupFormThread	_StartupFormThread;

		/// <summary>
		/// Tray icon bound to _Server; Dispose hides and disposes it.
		/// </summary>
		ServerConnectionInfoNotifyIcon	_ServerConnectionInfoNotifyIcon;
		protected ApplicationBase()
		{
			// The splash thread is started before the connection objects are built, so the splash
			// window comes up while the rest of the constructor runs.
			_StartupFormThread = new StartupFormThread(Assembly.GetEntryAssembly().GetName());
			
			_Server	= new ServerConnection();
			_ServerConnectionInfoNotifyIcon = new ServerConnectionInfoNotifyIcon(_Server);
			// Routes server errors globally to the error dialog; StartUpLogin suppresses this
			// handler around Open so that an open failure is reported only through its own message
			// box.
			DBAL.ServerErrorProcessingBase.ServerError = new ServerErrorProcessingBase.ServerErrorHandler(ServerErrorDialog.ServerErrorHandler);
		}

		/// <summary>
		/// Hides the tray icon before disposing it so it does not stay in the notification area,
		/// then closes the server. Each step has its own try, so a failure with the icon still lets
		/// the connection close.
		/// </summary>
		public void Dispose()
		{
			try
			{
				if(_ServerConnectionInfoNotifyIcon != null)
				{
					_ServerConnectionInfoNotifyIcon.NotifyIcon.Visible=false;
					_ServerConnectionInfoNotifyIcon.NotifyIcon.Dispose();
				}
			}
			catch(Exception){}
			try{_Server.Close();}catch(Exception){}
		}

		/// <summary>
		/// Closes the splash, then shows the server login dialog seeded with the current
		/// _Server.Info. On Break it returns at once and leaves the settings untouched. Otherwise
		/// it writes server, user name and password back into AppSettings and adopts the dialog's
		/// Info, so the next Open uses the new values.
		/// </summary>
		private DBLoginResult ShowServerLoginDialog()
		{
			if(_StartupFormThread!=null)
				_StartupFormThread.CloseStartUpForm();
			
			// Server Login Dialog
			ServerLoginDialog	ServerLoginDlg = new ServerLoginDialog(_Server.Info);
			ServerLoginDlg.ShowDialog();

			if(ServerLoginDlg.DBLoginResult == DBLoginResult.Break) 
				return DBLoginResult.Break;
			ConfigurationSettings.AppSettings["Servername"] = ServerLoginDlg.Info.Server;
			ConfigurationSettings.AppSettings["Benutzername"] = ServerLoginDlg.Info.LoginInfo.LoginName;
			ConfigurationSettings.AppSettings["Passwort"] = ServerLoginDlg.Info.LoginInfo.Password;

			_Server.Info = ServerLoginDlg.Info;

			return ServerLoginDlg.DBLoginResult;
		}

		/// <summary>
		/// Declining the first question returns without any change; StartUpLogin's second version
		/// check then refuses the database.
		/// </summary>
		private void InternalPerformDatabaseUpdate(MasterDaten md)
		{
			if(MessageBox.Show("Die Version der Datenbank stimmt nicht mit der Programmversion überein!\nSoll ein Update durchgeführt werden?", "Datenbankupdate", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes) return;

			// The wait form is shown and repainted at once because the update runs synchronously
			// on this UI thread, so no messages are processed until it finishes.
			Form WaitForm = new WaitUpdate();
			WaitForm.Show();
			WaitForm.Refresh();
			bool RetVal = false;
			try
			{
				DatabaseUpdate du = new DatabaseUpdate(_Server.CurrentDatabase, md, Assembly.GetEntryAssembly().GetName());
				// The backup answer only selects the PerformUpdate overload: Yes calls it with
				// false, No calls the parameterless one.
				if(MessageBox.Show("Datensicherung durchgeführt?", "Datenbankupdate", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
					du.PerformUpdate(false);
				else
					du.PerformUpdate();
				RetVal = true;
			}
			catch(Exception ex)
			{
				// Errors are shown and swallowed; the wait form still closes, and the caller's
				// recheck decides what happens next.
				MessageBox.Show(ex.Message, "Fehler beim Datenbankupdate", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				RetVal = false;
			}
			WaitForm.Close();
			if(RetVal == false)return;
			// md is cleared only after a successful update; StartUpLogin reads md.Version again
			// right after this call.
			md.Clear();
		}

		/// <summary>
		/// Same as StartUpLogin(false), which hides the Administrator account in the login dialog.
		/// </summary>
		protected int StartUpLogin()
		{
			return StartUpLogin(false);
		}
		/// <summary>
		/// Returns 0 both when the server login is cancelled and at the normal end.
		/// </summary>
		protected int StartUpLogin(bool ShowAdministratorAccount)
		{
			// Liest die aktuelle Server-Login-Info aus den Einstellungen
			ConfigurationSettings.ConfigFileName = @"GALLELIN.config";
			// The key and XML root must be set before any value is read, because the three reads
			// below depend on them.
			ConfigurationSettings.CryptoKey = "CONFIG_CRYPTO_KEY_PLACEHOLDER";
			ConfigurationSettings.AppSettings.XmlRoot = "configuration/appSettings";

			// A null in any of the three forces the server login dialog on the first pass.
			string Server	 = ConfigurationSettings.AppSettings["Servername"];
			string Benutzer	 = ConfigurationSettings.AppSettings["Benutzername"];
			string Passwort	 = ConfigurationSettings.AppSettings["Passwort"];

			_Server.Info = new ServerConnectionInfo(Server, new LoginInfo(Benutzer, Passwort));

			int RetVal = 0;
			bool CloseMainWindow = false;	// Versuch mit neuer Server-Verbindung

			#region Datenbanklogin
			try
			{
				// Outer loop, one pass per connection attempt. A continue inside the do body jumps
				// to the while(CloseMainWindow) test after the inner finally has closed the
				// server. Each refusal below therefore sets CloseMainWindow first, so that control
				// comes back to the server login dialog.
				do
				{
					// Example: with no stored password the dialog shows on the first pass. After a
					// failed open, CloseMainWindow is true and the dialog shows again, seeded with
					// the values last entered.
					if(
						(Server == null || Benutzer == null || Passwort == null) ||
						CloseMainWindow
						)
					{
						// Break ends the session; the outer finally still calls Dispose.
						if(ShowServerLoginDialog() == DBLoginResult.Break)
							return RetVal = 0;
					}

					// Server-Benutzername und Password wird nur einmal verwendet
					Benutzer = Passwort = null;

					try
					{
						// Suppresses the global error dialog during Open so that a failure appears
						// only in the message box below.
						ServerErrorProcessingBase.SuspressErrorHandler = true;
						try{_Server.Open();}
						catch(Exception ex)
						{
							if(_StartupFormThread!=null)
								_StartupFormThread.CloseStartUpForm();
							MessageBox.Show(null, ex.Message, "Fehler beim Öffnen der Datenbankverbindung", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							CloseMainWindow = true;
							// Back to the server login dialog through the loop test.
							continue;
						}
						ServerErrorProcessingBase.SuspressErrorHandler = false;

						CloseMainWindow = false;

						MasterDaten	md = new MasterDaten(_Server.CurrentDatabase);
						// Reaching this point means the splash can go; CloseStartUpForm swallows
						// its own exceptions, so calling it after an earlier close is tolerated.
						_StartupFormThread.CloseStartUpForm();
						
						// VersionsKonflikt
						AssemblyName an = Assembly.GetEntryAssembly().GetName();
						// End-of-life gate on the database version. For example, 2.2.15 (major
						// above 1, minor below 3, build below 20) is refused, while 2.2.20 or
						// 1.2.5 passes.
						if(md.Version.Major > 1 && md.Version.Minor < 3)
						{
							if(md.Version.Build < 20)
							{
								MessageBox.Show("Ihre GalleLin Version ist 'End of Life' und wird nicht mehr gewartet.\nAuf www.gallelin.example finden sie die aktuellste GALLELIN Version.", "Update - Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Error);
								CloseMainWindow = true;
								continue;
							}
						}
						// Refuses a program older than the database. For example, program 2.3
						// against database 2.4, or 2.x against 3.y, is refused; the build number
						// is not compared here.
						if( an.Version.Major < md.Version.Major || (an.Version.Major == md.Version.Major && an.Version.Minor < md.Version.Minor))
						{
							MessageBox.Show("Die Datenbank kann mit dieser Programmversion von GalleLin nicht bearbeitet werden. Es wird mindestens die Version " + md.Version.Major + "." + md.Version.Minor + "von GalleLin benötigt.", "Datenbankfehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
							CloseMainWindow = true;
							continue;
						}

						// Equal major and minor means only the builds may differ. Otherwise the
						// program is newer, for example program 2.4 against database 2.3, and an
						// update is offered when ForceDatabaseUpToDate allows it.
						bool OnlyBuild = an.Version.Major == md.Version.Major && an.Version.Minor == md.Version.Minor;

						// Datenbankversion aktualisieren
						if(!OnlyBuild && ForceDatabaseUpToDate())
							InternalPerformDatabaseUpdate(md);

						// Recomputed after the update attempt. If the update was declined or
						// failed, the mismatch remains and the session returns to server login.
						OnlyBuild = an.Version.Major == md.Version.Major && an.Version.Minor == md.Version.Minor;
						if(!OnlyBuild && ForceDatabaseUpToDate())
						{
							MessageBox.Show("Die Datenbank kann mit dieser Programmversion von GalleLin nicht bearbeitet werden. Es wird mindestens die Version " + an.Version.Major + "." + an.Version.Minor+ "der Datenbank benötigt.\nProgrammUpdate ist erforderlich!", "Hinweis auf ProgrammUpdate", MessageBoxButtons.OK, MessageBoxIcon.Error);
							CloseMainWindow = true;
							continue;
						}


						// Example: program build 30 against database build 25 runs the version
						// update. Any failure is ignored, so login still proceeds.
						if(an.Version.Build > md.Version.Build)
						{
							try
							{
								DatabaseUpdate du = new DatabaseUpdate(_Server.CurrentDatabase, md, Assembly.GetEntryAssembly().GetName());
								du.PerformVersionUpdate(null);
							}
							catch{}
						}

						// Login
						bool RestartLogin = false;
						// Inner loop that repeats the user login while RestartLogin is true. F7 in
						// the dialog yields Retry, which sets CloseMainWindow and leaves this loop
						// so the outer loop shows the server login again.
						do
						{
							LoginDialog LoginDlg = new LoginDialog(md.Benutzer, ShowAdministratorAccount);
							if(LoginDlg.ShowDialog() == DialogResult.Retry)
							{
								CloseMainWindow = true;
								break;
							}

							if(LoginDlg.DialogResult == DialogResult.OK)
							{
								// Per-company checks and schema fixes run on every successful
								// login, before the subclass's work starts.
								ProgrammUpdateDurchfuehrenJN(md, _Server.CurrentDatabase);
								ManuellesDatenbankUpdate(md, _Server.CurrentDatabase);
								
								// User-specific settings are read under a node named after the
								// chosen user.
								DAL.Common.ConfigurationSettings.UserAppSettings.XmlRoot = "configuration/GalleLinUser/" + LoginDlg.BenutzerItemView.Benutzername; 
								// A nonzero result shows the login dialog again. Zero leaves the
								// loop, and with CloseMainWindow false the outer loop ends too.
								RestartLogin = MainFunction(md, LoginDlg.BenutzerItemView)!=0;
							}
						}
						while(RestartLogin);
					}
					finally
					{
						// Runs on every exit from the attempt, including the continue and break
						// paths; close errors are ignored.
						try{_Server.Close();}catch(Exception){}
					}
				}
				while(CloseMainWindow);
			}
			finally
			{
				// Releases the icon and the connection whether the session ends normally, by
				// Break, or by an exception.
				Dispose();
			}
			#endregion

			return RetVal;
		}

		/// <summary>
		/// An override returning false accepts a database whose major or minor differs from the
		/// program's, skipping both the update offer and the second refusal. A program older than
		/// the database is still refused at the earlier check.
		/// </summary>
		protected virtual bool ForceDatabaseUpToDate()
		{
			return true;
		}

		public virtual int MainFunction()
		{
			return 0;
		}
		/// <summary>
		/// Subclass entry point after a successful login. Return nonzero to show the login dialog
		/// again, or zero to end.
		/// </summary>
		public virtual int MainFunction(MasterDaten md, BenutzerItemView Benutzer)
		{
			return 0;
		}


		/// <summary>
		/// Per company, reads constant PRJSCHALTER number 0 from that company's constants table.
		/// Unless its value starts with 'N', a notice appears when md.Version.Datum lies more than
		/// 365 days before today, so with several companies switched on the notice can appear once
		/// per company.
		/// </summary>
		public void ProgrammUpdateDurchfuehrenJN(MasterDaten md, Database Database)
		{
			FirmaItemView[] FirmenList = md.Firmen;
			foreach(FirmaItemView firmaView in FirmenList)
			{
				// ReplaceTablenames uses this object to turn placeholders such as $KONSTANTEN$
				// into this company's table names.
				Tabellennamen tn = new Tabellennamen(firmaView.TabellenPräfix, firmaView.Adresstabelle, firmaView.Artikeltabelle, firmaView.Konstantentabelle, firmaView.Textbausteintabelle);
				string SQLQuery = "SELECT Wert FROM $KONSTANTEN$ WHERE Kennung = 'PRJSCHALTER' AND Nummer = 0";
				SQLQuery = tn.ReplaceTablenames(SQLQuery);
				string Wert = (string)Database.ServerConnection.ExecuteScalar(SQLQuery);
				if(Wert[0] == 'N')
				{
					// Projektiv Auswertung ist ausgeschalltet
				}
				else
				{
					// Projektive Auswertung ist eingeschalltet
					if(DateTime.Today - md.Version.Datum > new TimeSpan(365, 0, 0,0))
						MessageBox.Show("Ihre GalleLin Version ist älter als 1 Jahr.\nAuf www.gallelin.example finden sie die aktuellste GALLELIN Version.", "Update - Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// Applies per-company schema and data fixes to databases with major above 1 and minor
		/// below 3, mostly when the build is below 26. The renames, the drop and the inserts carry
		/// existence or count checks in their SQL, so repeating them after a fix changes nothing.
		/// Example: database 2.2.25 gets every block, 2.2.26 gets only the PFADNAMEN rename (gated
		/// on build below 27), and 2.3.x or 1.x gets none.
		/// </summary>
		private void ManuellesDatenbankUpdate(MasterDaten md, Database Database)
		{
			// Hier sind ad hoc SQL-Anweisungen zum Updaten des Datenbankbestandes notwendig
			FirmaItemView[] FirmenList = md.Firmen;
			foreach(FirmaItemView firmaView in FirmenList)
			{
				Tabellennamen tn = new Tabellennamen(firmaView.TabellenPräfix, firmaView.Adresstabelle, firmaView.Artikeltabelle, firmaView.Konstantentabelle, firmaView.Textbausteintabelle);
				string SQLQuery = "";

				#region für Version 1.3 auf 1.3.26 benötigt
                // The two column redefinitions here have no existence check of their own.
                if (md.Version.Major > 1 && md.Version.Minor < 3)
				{
					if(md.Version.Build < 26)
					{
                        SQLQuery = "ALTER TABLE $AKTIVITAETEN$ ALTER COLUMN Bemerkung nvarchar(3000) not null";
						SQLQuery = tn.ReplaceTablenames(SQLQuery);
						Database.ServerConnection.ExecuteSQLQuery(SQLQuery);
					}
				}
				if (md.Version.Major > 1 && md.Version.Minor < 3)
				{
					if(md.Version.Build < 26)
					{
                        SQLQuery = "ALTER TABLE $KONSTANTEN$ ALTER COLUMN Bezeichnung nvarchar(100) not null";
						SQLQuery = tn.ReplaceTablenames(SQLQuery);
						Database.ServerConnection.ExecuteSQLQuery(SQLQuery);
					}
				}

				if (md.Version.Major > 1 && md.Version.Minor < 3)
				{
					if(md.Version.Build < 26)
					{
                        // Renames the column only while the old name still exists in syscolumns,
                        // which makes the step repeatable.
                        SQLQuery = "if (exists (select 'Gruppe' from syscolumns as c, sysobjects as o where c.id = o.id and o.name = '$ADRESSEN$' and c.name = 'Art')) begin EXEC SP_RENAME '$ADRESSEN$.Art', 'Adressart' end ";
						SQLQuery = tn.ReplaceTablenames(SQLQuery);
						Database.ServerConnection.ExecuteSQLQuery(SQLQuery);
					}
				}

				if (md.Version.Major > 1 && md.Version.Minor < 3)
				{
					if(md.Version.Build < 26)
					{
                        SQLQuery = "if (exists (select 'Gruppe' from syscolumns as c, sysobjects as o where c.id = o.id and o.name = '$ADRESSEN$' and c.name = 'Gruppe')) begin EXEC SP_RENAME '$ADRESSEN$.Gruppe', 'Adressgruppe' end ";
						SQLQuery = tn.ReplaceTablenames(SQLQuery);
						Database.ServerConnection.ExecuteSQLQuery(SQLQuery);
					}
				}

				if (md.Version.Major > 1 && md.Version.Minor < 3)
				{
					if(md.Version.Build < 26)
					{
                        SQLQuery = "if (exists (select 'Einkaufspreisteile' from syscolumns as c, sysobjects as o where c.id = o.id and o.name = '$EINKAUFSPREISE$' and c.name = 'Einkaufspreisteile')) begin EXEC SP_RENAME '$EINKAUFSPREISE$.Einkaufspreisteile', 'Lieferant_Einkaufspreis' end ";
						SQLQuery = tn.ReplaceTablenames(SQLQuery);
						Database.ServerConnection.ExecuteSQLQuery(SQLQuery);
					}
				}

				if (md.Version.Major > 1 && md.Version.Minor < 3)
				{
					if(md.Version.Build < 26)
					{
                        SQLQuery = "if (exists (select 'Einstandspreisteile' from syscolumns as c, sysobjects as o where c.id = o.id and o.name = '$EINKAUFSPREISE$' and c.name = 'Einstandspreisteile')) begin EXEC SP_RENAME '$EINKAUFSPREISE$.Einstandspreisteile', 'Lieferant_Einstandspreis' end ";
						SQLQuery = tn.ReplaceTablenames(SQLQuery);
						Database.ServerConnection.ExecuteSQLQuery(SQLQuery);
					}
				}

				if (md.Version.Major > 1 && md.Version.Minor < 3)
				{
					if(md.Version.Build < 26)
					{
                        SQLQuery = "if (exists (select 'Garantierpreis' from syscolumns as c, sysobjects as o where c.id = o.id and o.name = '$ARTIKEL$' and c.name = 'Garantierpreis')) begin EXEC SP_RENAME '$ARTIKEL$.Garantierpreis', 'Garantiepreis' end ";
						SQLQuery = tn.ReplaceTablenames(SQLQuery);
						Database.ServerConnection.ExecuteSQLQuery(SQLQuery);
					}
				}

				if (md.Version.Major > 1 && md.Version.Minor < 3)
				{
					if(md.Version.Build < 26)
					{
                        SQLQuery = "if (exists (select 'Kalkulatinszeit' from syscolumns as c, sysobjects as o where c.id = o.id and o.name = '$ARTIKELZUSATZDATEN$' and c.name = 'Kalkulatinszeit')) begin EXEC SP_RENAME '$ARTIKELZUSATZDATEN$.Kalkulatinszeit', 'Kalkulationszeit' end ";
						SQLQuery = tn.ReplaceTablenames(SQLQuery);
						Database.ServerConnection.ExecuteSQLQuery(SQLQuery);
					}
				}

				if (md.Version.Major > 1 && md.Version.Minor < 3)
				{
					if(md.Version.Build < 26)
					{
                        // Drops the table only if it exists.
                        SQLQuery = "if (exists (select * from sysobjects as o where o.name = '$ADRESSEN$_WerbeCodes')) begin DROP TABLE $ADRESSEN$_WerbeCodes end ";
						SQLQuery = tn.ReplaceTablenames(SQLQuery);
						Database.ServerConnection.ExecuteSQLQuery(SQLQuery);
					}
				}

				if (md.Version.Major > 1 && md.Version.Minor < 3)
				{
					if(md.Version.Build < 26)
					{
                        // Inserts a default AUFTRAGART row only when none with number 0 exists.
                        SQLQuery = "IF (select count(*) from $KONSTANTEN$ where Kennung = 'AUFTRAGART' AND Nummer = 0) = 0" + 
						    "BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) VALUES" +
						    "(NEWID(), 'AUFTRAGART', 'Auftragsart 00', ' ', 0, 0) END ";
						SQLQuery = tn.ReplaceTablenames(SQLQuery);
						Database.ServerConnection.ExecuteSQLQuery(SQLQuery);
					}
				}

				if (md.Version.Major > 1 && md.Version.Minor < 3)
				{
					if(md.Version.Build < 27)
					{
                        // Renames the key PFADNAMEN to PFADNAME for numbers 1, 2 and 99, each only
                        // if such a row exists. Its gate is build below 27, one higher than in the
                        // other blocks.
                        string Query = "IF (select count(*) from $KONSTANTEN$ where Kennung = 'PFADNAMEN' AND Nummer = 1) != 0" +
							"\tBEGIN \n\t\tUPDATE $KONSTANTEN$ SET Kennung = 'PFADNAME' where Kennung = 'PFADNAMEN' AND Nummer = 1 \n\tEND " +
							"\nIF (select count(*) from $KONSTANTEN$ where Kennung = 'PFADNAMEN' AND Nummer = 2) != 0" +
							"\tBEGIN \n\t\tUPDATE $KONSTANTEN$ SET Kennung = 'PFADNAME' where Kennung = 'PFADNAMEN' AND Nummer = 2 \n\tEND " +
							"\nIF (select count(*) from $KONSTANTEN$ where Kennung = 'PFADNAMEN' AND Nummer = 99) != 0" +
							"\tBEGIN \n\t\tUPDATE $KONSTANTEN$ SET Kennung = 'PFADNAME' where Kennung = 'PFADNAMEN' AND Nummer = 99 \n\tEND \n";

						Query = tn.ReplaceTablenames(Query);
						Database.ServerConnection.ExecuteSQLQuery(Query);
					}
				}

				if (md.Version.Major > 1 && md.Version.Minor < 3)
				{
					if(md.Version.Build < 26)
					{
						// Ensures a PFADNAME 99 row exists. Then, only when its value is an empty
						// string, it writes the default path; a non-empty value is kept.
						SQLQuery = "IF (select count(*) from $KONSTANTEN$ where Kennung = 'PFADNAME' AND Nummer = 99) = 0" +
							"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) VALUES" +
							"(NEWID(), 'PFADNAME', 'Pfadname für GalleLin Datenverzeichnis', 'C:\\GalleLin Daten', 99, 0) END ";
						SQLQuery = tn.ReplaceTablenames(SQLQuery);
						Database.ServerConnection.ExecuteSQLQuery(SQLQuery);

						// Setze Standardpfad
						string Standardpfad = "C:\\GalleLin Daten";
												
						SQLQuery = "SELECT Wert FROM $KONSTANTEN$ WHERE Kennung = 'PFADNAME' AND Nummer = 99";
						SQLQuery = tn.ReplaceTablenames(SQLQuery);
						string Wert = (string)Database.ServerConnection.ExecuteScalar(SQLQuery);
						
						if(Wert == "")
						{
							SQLQuery = "UPDATE $KONSTANTEN$ SET Wert='#GalleLinDatenPath#' WHERE Kennung = 'PFADNAME' AND NUMMER = 99";
							SQLQuery = SQLQuery.Replace("#GalleLinDatenPath#", Standardpfad);
							SQLQuery = tn.ReplaceTablenames(SQLQuery);
							Database.ServerConnection.ExecuteSQLQuery(SQLQuery);
						}
					}
				}
				// Adds two PRJSCHALTER switches, 101 defaulting to J and 102 to N, each only if
				// missing.
				if (md.Version.Major > 1 && md.Version.Minor < 3)
				{
					if(md.Version.Build < 26)
					{
						// Liefermenge anzeigen
						SQLQuery =	"IF (select count(*) from $KONSTANTEN$ where Kennung = 'PRJSCHALTER' AND Nummer = 101) = 0" +
							"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) VALUES" +
							"(NEWID(), 'PRJSCHALTER', 'Liefermenge anzeigen J/N', 'J', 101, 0) END ";
						SQLQuery = tn.ReplaceTablenames(SQLQuery);
						Database.ServerConnection.ExecuteSQLQuery(SQLQuery);
						
						// Auftragsbezeichnung anzeigen
						SQLQuery = "IF (select count(*) from $KONSTANTEN$ where Kennung = 'PRJSCHALTER' AND Nummer = 102) = 0" +
							"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) VALUES" +
							"('{00000000-0000-0000-0000-000000000502}', 'PRJSCHALTER', 'Auftragsbezeichnung anzeigen J/N', 'N', 102, 0) END ";
						SQLQuery = tn.ReplaceTablenames(SQLQuery);
						Database.ServerConnection.ExecuteSQLQuery(SQLQuery);
					}
				}

				// Aufräumparameter einfügen
				if (md.Version.Major > 1 && md.Version.Minor < 3)
				{
					// One batch inserts each missing PROGSCHALTER cleanup threshold, numbers 10 to
					// 222, with a default date; existing rows are left as they are.
					if(md.Version.Build < 26)
					{
						// Aktivitäten nach Termin löschen
						SQLQuery = "IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 10) = 0" +
							"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) VALUES" +
							"(NEWID(), 'PROGSCHALTER', 'Aktivitäten löschen, wenn Termin älter als ... ist', '01.01.2000', 10, 0) END " +

                            "IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 12) = 0" +
							"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) VALUES" +
							"(NEWID(), 'PROGSCHALTER', 'ArchivAngebote löschen, wenn Angebotsdatum älter als ... ist', '01.01.2000', 12, 0) END " +

							"IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 13) = 0" +
							"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) VALUES" +
							"(NEWID(), 'PROGSCHALTER', 'ArchivAufträge löschen, wenn Auftragsdatum älter als ... ist', '01.01.2000', 13, 0) END " +

							"IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 15) = 0" +
							"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) VALUES" +
							"(NEWID(), 'PROGSCHALTER', 'Belege (AB, AN, BE, LI, RE) löschen, wenn Belegdatum älter als ... ist', '01.01.2000', 15, 0) END " +

							"IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 50) = 0" +
							"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) VALUES" +
							"(NEWID(), 'PROGSCHALTER', 'Einkaufskonditionen löschen, wenn Gültig bis älter', '01.01.2020', 50, 0) END " +
							"IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 110) = 0" +
							"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) VALUES" +
							"(NEWID(), 'PROGSCHALTER', 'Kundeninfos löschen, die älter als ... sind', '01.01.2000', 110, 0) END " +

							"IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 120) = 0" +
							"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) VALUES" +
							"(NEWID(), 'PROGSCHALTER', 'Lagerbewegungen löschen, die älter als ... sind', '01.01.2000', 120, 0) END " +

							"IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 160) = 0" +
							"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) VALUES" +
							"(NEWID(), 'PROGSCHALTER', 'Provisionsabrechnungen löschen, wenn Rechnungsdatum älter als ... ist.', '01.01.2000', 160, 0) END " +

							"IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 220) = 0" +
							"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) VALUES" +
							"(NEWID(), 'PROGSCHALTER', 'Verkaufskonditionen löschen, wenn Gültig bis älter', '01.01.2020', 220, 0) END " +

							"IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 222) = 0" +
							"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) VALUES" +
							"(NEWID(), 'PROGSCHALTER', 'Vertreterprovisionen löschen, wenn Gültig bis älter', '01.01.2000', 222, 0) END ";

						SQLQuery = tn.ReplaceTablenames(SQLQuery);
						Database.ServerConnection.ExecuteSQLQuery(SQLQuery);
					}
				}

				#endregion
			}
		}
	}
}
