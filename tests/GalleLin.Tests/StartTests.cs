/*
 * Runs the program's executable end to end in a separate AppDomain while a Bediener started inside
 * that domain works through the server, version, update and login dialogs. Afterwards the tests
 * check the log, the VERSION row, backup files and the config file. Each start must exit with code
 * 0 and log no FEHLT or FEHLER line; with the config file deleted, the program asks for the server
 * first.
 */
using System;
using System.IO;
using DBAL;
using DAL.Masterdaten;
using Xunit;

namespace GalleLin.Tests
{
	/// <summary>Der Start von GalleLin.exe wie durch einen Benutzer: Main in einem eigenen AppDomain, die Fenster bedient der Bediener.</summary>
	public class StartTests
	{
		private static string Config
		{
			get { return Path.Combine(Testdatenbank.Ordner, "GALLELIN.config"); }
		}

		/// <summary>
		/// The steps go in through domain data before the Bediener starts there; ExecuteAssembly
		/// blocks until Main returns, and the log is then copied out through SetData and GetData.
		/// </summary>
		private static string[] Starten(params string[] Schritte)
		{
			AppDomainSetup Setup = new AppDomainSetup();
			Setup.ApplicationBase = Testdatenbank.Ordner;
			AppDomain Domain = AppDomain.CreateDomain("GalleLin", null, Setup);
			Domain.SetData("Schritte", Schritte);
			// The static StartInDomain runs inside the new domain, so the Bediener sees that
			// domain's forms.
			Domain.DoCallBack(Bediener.StartInDomain);
			Assert.Equal(0, Domain.ExecuteAssembly(Path.Combine(Testdatenbank.Ordner, "GalleLin.exe")));
			Domain.DoCallBack(delegate { AppDomain.CurrentDomain.SetData("Protokoll", Bediener.ProtokollInDomain()); });
			string[] Protokoll = (string[])Domain.GetData("Protokoll");
			foreach(string Zeile in Protokoll)
				Assert.False(Zeile.StartsWith("FEHLT") || Zeile.StartsWith("FEHLER"), string.Join("\n", Protokoll));
			return Protokoll;
		}

		private static string ServerLogin(string Server)
		{
			return "ServerLoginDialog|TextBoxServer=" + Server + ";TextBoxBenutzer=sa;TextBoxPasswort=geheim;OK";
		}

		private static VersionItemView Version(string Server)
		{
			ServerConnection con = Testdatenbank.Verbinden(Server);
			// The connection is closed even when reading the version fails.
			try { return new MasterDaten(con.CurrentDatabase).Version; }
			finally { con.Close(); }
		}

		[Fact]
		public void Erster_Start_mit_Update_und_Anmeldung_dann_zweiter_Start_ohne_Serverdialog()
		{
			File.Delete(Config);
			string Server = Testdatenbank.NeuerServer(13, 2, 30);
			string[] Protokoll = Starten(
				ServerLogin(Server),
				"Die Version der Datenbank stimmt nicht|Yes",
				"Datensicherung durchgeführt?|No",
				"LoginDialog|TextBoxPassword=falsch;Login",
				"Falsches Passwort.|OK",
				"LoginDialog|TextBoxPassword=schmidt;Login",
				"HauptFenster|Close");

			// Protokoll[3] is the first login dialog; its description lists the user combo box
			// entries, which must not include an administrator.
			Assert.Contains("| Schmidt | Weber", Protokoll[3]);
			Assert.DoesNotContain("Administrator", Protokoll[3]);
			Assert.Contains("GalleLin - Muster GmbH - Benutzer: Schmidt", Protokoll[6]);
			Version Programm = typeof(Programm).Assembly.GetName().Version;
			VersionItemView v = Version(Server);
			// The update sets Minor 3 and the program's build, dated today; answering No to the
			// backup question still leaves exactly one backup named after the old version 13.2.30.
			Assert.Equal(new int[] { 13, 3, Programm.Build }, new int[] { v.Major, v.Minor, v.Build });
			Assert.Equal(DateTime.Today, v.Datum);
			Assert.Single(Directory.GetFiles(Server, "GalleLin_13.2.30_*.bak"));
			string Einstellungen = File.ReadAllText(Config);
			// Neither the server path nor the password ends up in the config file.
			Assert.DoesNotContain(Server, Einstellungen);
			Assert.DoesNotContain("geheim", Einstellungen);

			// The second start begins at the login dialog, so Protokoll[1] is the main window.
			Protokoll = Starten(
				"LoginDialog|TextBoxPassword=weber;ComboBoxBenutzer=Weber;Login",
				"HauptFenster|Close");
			Assert.Contains("Benutzer: Weber", Protokoll[1]);
		}

		[Fact]
		public void Das_Startfenster_schliesst_auch_sofort_nach_dem_Start()
		{
			Type t = typeof(Programm).Assembly.GetType("ApplicationBase.StartupFormThread");
			object s = Activator.CreateInstance(t, new object[] { typeof(Programm).Assembly.GetName() });
			t.GetMethod("CloseStartUpForm").Invoke(s, null);
			// Closing right after creation must still end the startup thread within ten seconds.
			Assert.True(((System.Threading.Thread)t.GetField("StartupThread").GetValue(s)).Join(10000));
		}

		[Fact]
		public void Ein_Server_den_es_nicht_gibt_meldet_den_Fehler_und_fragt_erneut()
		{
			File.Delete(Config);
			string[] Protokoll = Starten(
				ServerLogin("/tmp/gallelin-kein-server"),
				"Fehler beim Öffnen der Datenbankverbindung|OK",
				"ServerLoginDialog|Abbrechen");
			// Protokoll[1] is the error dialog, which names the missing path.
			Assert.Contains("/tmp/gallelin-kein-server", Protokoll[1]);
		}

		[Fact]
		public void Eine_neuere_Datenbank_verlangt_ein_neueres_Programm()
		{
			File.Delete(Config);
			string Server = Testdatenbank.NeuerServer(13, 9, 1);
			string[] Protokoll = Starten(
				ServerLogin(Server),
				"Es wird mindestens die Version 13.9von GalleLin benötigt|OK",
				"ServerLoginDialog|Abbrechen");
			// The newer database is left unchanged.
			Assert.Equal(9, Version(Server).Minor);
		}

		[Fact]
		public void Ohne_Update_verlangt_eine_ältere_Datenbank_ein_Programmupdate()
		{
			File.Delete(Config);
			string Server = Testdatenbank.NeuerServer(13, 2, 30);
			Starten(
				ServerLogin(Server),
				"Die Version der Datenbank stimmt nicht|No",
				"ProgrammUpdate ist erforderlich!|OK",
				"ServerLoginDialog|Abbrechen");
			// Declining the update leaves the database at Minor 2.
			Assert.Equal(2, Version(Server).Minor);
		}

		[Fact]
		public void Ein_neuerer_Build_wird_still_eingetragen_eine_alte_Version_erinnert_ans_Update_F7_und_Escape()
		{
			File.Delete(Config);
			string Server = Testdatenbank.NeuerServer(13, 2, 30);
			// The backup question is answered Yes here, and Escape at the login dialog ends the
			// program.
			Starten(ServerLogin(Server), "Die Version der Datenbank stimmt nicht|Yes", "Datensicherung durchgeführt?|Yes", "LoginDialog|{Escape}");
			ServerConnection con = Testdatenbank.Verbinden(Server);
			// An old build and a date more than a year back trigger the reminder on the next
			// start.
			con.ExecuteSQLQuery("UPDATE VERSION SET Build = 1, Datum = '2020-01-01T00:00:00'");
			con.Close();

			Starten("LoginDialog|TextBoxPassword=schmidt;Login", "Ihre GalleLin Version ist älter als 1 Jahr|OK", "HauptFenster|Close");
			// F7 at the login dialog opens the server dialog, which is cancelled.
			Starten("LoginDialog|{F7}", "ServerLoginDialog|Abbrechen");
			VersionItemView v = Version(Server);
			// The program's build is written back without a prompt while the date stays
			// 2020-01-01, and answering Yes to the backup question left no .bak file.
			Assert.Equal(typeof(Programm).Assembly.GetName().Version.Build, v.Build);
			Assert.Equal(new DateTime(2020, 1, 1), v.Datum);
			Assert.Empty(Directory.GetFiles(Server, "*.bak"));
		}
	}
}
