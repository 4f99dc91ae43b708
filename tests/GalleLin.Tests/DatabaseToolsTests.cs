/*
 * Drives the database tools screen through its private click handlers, with a Bediener answering
 * the confirmation and result dialogs, then checks the rows left in the affected tables. Deletion
 * cut-offs come from PROGSCHALTER constants in KONSTANTEN, either set by the test or left as Firma
 * created them.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using DAL.Diverses.Forms;
using DAL.Firmendaten;
using Xunit;

namespace GalleLin.Tests
{
	/// <summary>P920: die Knöpfe über die Handler des Bildschirms, die Fragen beantwortet der Bediener.</summary>
	public class DatabaseToolsTests
	{
		/// <summary>
		/// The Bediener must start before the handler is invoked, because the handler blocks on its
		/// modal dialogs until they are answered from that thread; the handler gets a null sender.
		/// Warten then waits up to 60 seconds for the remaining steps.
		/// </summary>
		private static Bediener Klicken(DatabaseTools p, string Handler, params string[] Schritte)
		{
			Bediener b = new Bediener(Schritte);
			p.GetType().GetMethod(Handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p, new object[] { null, EventArgs.Empty });
			b.Warten();
			return b;
		}

		/// <summary>
		/// Tabelle is concatenated as is, so it may carry a WHERE clause after the placeholder.
		/// </summary>
		private static long Anzahl(FirmenDaten fd, string Tabelle)
		{
			return Convert.ToInt64(Testdatenbank.Wert(fd, "SELECT count(*) FROM " + Tabelle));
		}

		[Fact]
		public void Aktivitäten_vor_dem_Löschdatum_werden_gelöscht()
		{
			FirmenDaten fd = Testdatenbank.Firma();
			Testdatenbank.Sql(fd, "UPDATE $KONSTANTEN$ SET Wert = '15.03.2020' WHERE Kennung = 'PROGSCHALTER' AND Nummer = 10");
			DBAL.SQL.Client.SqlCommand cmd = new DBAL.SQL.Client.SqlCommand(fd.Tabellennamen.ReplaceTablenames("INSERT INTO $AKTIVITAETEN$ (ID, Termin) VALUES (NEWID(), @Termin)"), fd.Database.ServerConnection);
			foreach(DateTime Termin in new DateTime[] { new DateTime(2020, 3, 14), new DateTime(2020, 3, 15), new DateTime(2020, 12, 1) })
			{
				// Clearing each pass keeps exactly one @Termin on the reused command.
				cmd.Parameters.Clear();
				cmd.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Termin", Termin));
				cmd.ExecuteNonQuery();
			}
			DatabaseTools p = new DatabaseTools(fd);

			Bediener b = Klicken(p, "AdressAktivitaetenPerTermindatumLoeschen_Click", "PROGSCHALTER 10|Yes", "Programm beendet|OK");

			// Protokoll[0] is the confirmation dialog, whose text names the cut-off date.
			Assert.Contains("15.03.2020", b.Protokoll[0]);
			Assert.Equal("15.03.2020", ((Label)p.Controls.Find("LabelAnzeigeAktivitaetenTermindatum", false)[0]).Text);
			// With the cut-off 15.03.2020 only the 14.03 row lies before it, so two rows remain
			// and the row dated on the cut-off itself is kept.
			Assert.Equal(2L, Anzahl(fd, "$AKTIVITAETEN$"));
			Assert.Equal(0L, Anzahl(fd, "$AKTIVITAETEN$ WHERE Termin < '2020-03-15'"));
		}

		[Fact]
		public void Belege_werden_in_allen_fünf_Tabellen_gelöscht_bei_Nein_keine()
		{
			FirmenDaten fd = Testdatenbank.Firma();
			string[] Arten = { "AB", "AN", "BE", "LI", "RE" };
			foreach(string Art in Arten)
				Testdatenbank.Sql(fd, "INSERT INTO $BELEGE_" + Art + "$ (ID, Belegdatum) VALUES (NEWID(), '1999-12-31T00:00:00') INSERT INTO $BELEGE_" + Art + "$ (ID, Belegdatum) VALUES (NEWID(), '2000-01-01T00:00:00')");
			DatabaseTools p = new DatabaseTools(fd);

			// Answering No ends the handler without a further dialog and leaves all ten rows.
			Klicken(p, "BelegePerLoeschdatumLoeschen_Click", "PROGSCHALTER 15|No");
			foreach(string Art in Arten)
				Assert.Equal(2L, Anzahl(fd, "$BELEGE_" + Art + "$"));

			Klicken(p, "BelegePerLoeschdatumLoeschen_Click", "PROGSCHALTER 15|Yes", "Programm beendet|OK");
			foreach(string Art in Arten)
			{
				Assert.Equal(1L, Anzahl(fd, "$BELEGE_" + Art + "$"));
				Assert.Equal(1L, Anzahl(fd, "$BELEGE_" + Art + "$ WHERE Belegdatum = '2000-01-01T00:00:00'"));
			}
		}

		[Fact]
		public void Ein_fehlendes_Löschdatum_wird_gemeldet_und_nichts_gelöscht()
		{
			FirmenDaten fd = Testdatenbank.Firma();
			// An empty PROGSCHALTER 12 makes the handler report and stop: one dialog is logged and
			// the archived offer stays.
			Testdatenbank.Sql(fd, "UPDATE $KONSTANTEN$ SET Wert = '' WHERE Kennung = 'PROGSCHALTER' AND Nummer = 12");
			Testdatenbank.Sql(fd, "INSERT INTO $ARCHIVANGEBOTE$ (ID, Angebotsdatum) VALUES (NEWID(), '1999-12-31T00:00:00')");
			Bediener b = Klicken(new DatabaseTools(fd), "ArchivAngeboteLoeschen_Click", "Kein gültiges Löschdatum in PROGSCHALTER 12|OK");
			Assert.Single(b.Protokoll);
			Assert.Equal(1L, Anzahl(fd, "$ARCHIVANGEBOTE$"));
		}

		[Fact]
		public void Eine_fehlende_Tabelle_wird_gemeldet_und_das_Programm_geht_weiter()
		{
			FirmenDaten fd = Testdatenbank.Firma();
			Testdatenbank.Sql(fd, "DROP TABLE $KUNDENINFO$");
			// After the error dialog for the dropped table the handler still reaches its closing
			// message, so three dialogs are logged.
			Bediener b = Klicken(new DatabaseTools(fd), "KundenInfoPerLoeschdatumLoeschen_Click", "PROGSCHALTER 110|Yes", "Fehler beim Kundeninfo löschen|OK", "Programm beendet|OK");
			Assert.Equal(3, b.Protokoll.Count);
		}
	}
}
