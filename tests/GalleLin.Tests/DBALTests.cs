/*
 * Exercises the data-access layer directly: placeholder replacement in table names, reporting of
 * connection failures through the static ServerError hook, opening a server folder whose name
 * holds a semicolon, and the ANSPRECHPARTNER check. Each test that needs a database gets its own
 * fresh server folder from Testdatenbank.
 */
using System;
using System.Data;
using DBAL;
using DAL.Common;
using DAL.Firmendaten;
using Xunit;

namespace GalleLin.Tests
{
	public class DBALTests
	{
		[Fact]
		public void Tabellennamen_ersetzen_die_Platzhalter()
		{
			Tabellennamen tn = new Tabellennamen("F01_", "ADR", "ART", "KON", "TXT");
			// The four named placeholders map to the constructor's names in order (ADRESSEN to
			// ADR, ARTIKEL to ART, KONSTANTEN to KON, TEXTBAUSTEINE to TXT); any other placeholder
			// becomes prefix plus its name, so $AUFTRÄGE$ gives F01_AUFTRÄGE.
			Assert.Equal("SELECT * FROM ADR, ART, KON, TXT, F01_AUFTRÄGE",
				tn.ReplaceTablenames("SELECT * FROM $ADRESSEN$, $ARTIKEL$, $KONSTANTEN$, $TEXTBAUSTEINE$, $AUFTRÄGE$"));
			Assert.Equal("F01_ARTIKELZUSATZDATEN", tn.ReplaceTablenames("$ARTIKELZUSATZDATEN$"));
			// Placeholders are replaced wherever they stand, also when followed by a suffix and
			// inside a quoted literal.
			Assert.Equal("DROP TABLE ADR_WerbeCodes WHERE o.name = 'ADR_WerbeCodes'", tn.ReplaceTablenames("DROP TABLE $ADRESSEN$_WerbeCodes WHERE o.name = '$ADRESSEN$_WerbeCodes'"));
		}

		[Fact]
		public void Ein_fehlender_Server_meldet_sich_beim_Fehlerhandler_und_beim_Aufrufer()
		{
			string Gemeldet = null;
			// ServerError is static, so the finally block resets it and SuspressErrorHandler for
			// later tests.
			ServerErrorProcessingBase.ServerError = delegate(Exception ex) { Gemeldet = ex.Message; };
			try
			{
				ServerConnection con = new ServerConnection();
				con.Info = new ServerConnectionInfo("/tmp/gibt-es-nicht", new LoginInfo("sa", ""));
				Exception e = Assert.ThrowsAny<Exception>(() => con.Open());
				Assert.Contains("/tmp/gibt-es-nicht", e.Message);
				// The hook receives the same message that the caller's exception carries.
				Assert.Equal(e.Message, Gemeldet);

				Gemeldet = null;
				// With suppression on, Open still throws, but the hook is not called.
				ServerErrorProcessingBase.SuspressErrorHandler = true;
				Assert.ThrowsAny<Exception>(() => con.Open());
				Assert.Null(Gemeldet);
			}
			finally
			{
				ServerErrorProcessingBase.ServerError = null;
				ServerErrorProcessingBase.SuspressErrorHandler = false;
			}
		}

		[Fact]
		public void Ein_Servername_mit_Semikolon_wird_geöffnet()
		{
			string Server = Testdatenbank.NeuerServer(13, 2, 30);
			// A semicolon separates connection-string keys, so this checks that such a folder name
			// still reaches its database; Minor 2 identifies the one NeuerServer wrote.
			System.IO.Directory.Move(Server, Server + ";2");
			ServerConnection con = Testdatenbank.Verbinden(Server + ";2");
			Assert.Equal(2, new DAL.Masterdaten.MasterDaten(con.CurrentDatabase).Version.Minor);
			con.Close();
		}

		[Fact]
		public void Ein_Block_mit_zwei_DELETE_löscht_die_richtigen_Zeilen()
		{
			FirmenDaten fd = Testdatenbank.Firma();
			// Address a1 is flagged Gelöscht=1 and written with braces and upper case, while the
			// references use the bare lower-case form, so the expected counts rely on the check
			// matching both spellings.
			Testdatenbank.Sql(fd, "INSERT INTO $ADRESSEN$ (ID, Matchcode, Gelöscht) VALUES ('{00000000-0000-0000-0000-0000000000A1}', 'WEG', 1)");
			Testdatenbank.Sql(fd, "INSERT INTO $ADRESSEN$ (ID, Matchcode, Gelöscht) VALUES ('00000000-0000-0000-0000-0000000000a2', 'BLEIBT', 0)");
			Testdatenbank.Sql(fd, "INSERT INTO $ANSPRECHPARTNER$ (ID, KontaktID, AnsprechpartnerID) VALUES (NEWID(), '00000000-0000-0000-0000-0000000000a1', '00000000-0000-0000-0000-0000000000a2')");
			Testdatenbank.Sql(fd, "INSERT INTO $ANSPRECHPARTNER$ (ID, KontaktID, AnsprechpartnerID) VALUES (NEWID(), '00000000-0000-0000-0000-0000000000a2', '00000000-0000-0000-0000-0000000000a1')");
			Testdatenbank.Sql(fd, "INSERT INTO $ANSPRECHPARTNER$ (ID, KontaktID, AnsprechpartnerID) VALUES (NEWID(), '00000000-0000-0000-0000-0000000000a2', '00000000-0000-0000-0000-0000000000a2')");

			new DAL.Diverses.Forms.CheckDatabaseControl(fd).ANSPRECHPARTNERprüfen();

			// Two of the three rows reference a1; a count of one expects both removed and the
			// a2-to-a2 row kept, while both addresses stay.
			Assert.Equal(1L, Convert.ToInt64(Testdatenbank.Wert(fd, "SELECT count(*) FROM $ANSPRECHPARTNER$")));
			Assert.Equal(2L, Convert.ToInt64(Testdatenbank.Wert(fd, "SELECT count(*) FROM $ADRESSEN$")));
		}
	}
}
