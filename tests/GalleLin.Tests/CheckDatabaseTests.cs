/*
 * xUnit tests of CheckDatabaseControl against a test company's database, filled through
 * Testdatenbank with raw SQL. FirmaMitAuftrag sets up one invoiced order with open item, customer
 * info, customer account and invoice journal rows whose dates and payment fields differ from the
 * order. Tests whose run shows messages first create a Bediener with one entry per expected
 * message, wait on it, and then check that it logged that many.
 */
using System;
using System.Reflection;
using DAL.Diverses.Forms;
using DAL.Firmendaten;
using Xunit;

namespace GalleLin.Tests
{
	/// <summary>P910: der Knopf über den Handler des Bildschirms und die öffentlichen Aufrufe, Meldungen beantwortet der Bediener.</summary>
	public class CheckDatabaseTests
	{
		private const string Weg = "'00000000-0000-0000-0000-0000000000d1'";
		private const string Gut = "'00000000-0000-0000-0000-0000000000a1'";
		private const string WegArtikel = "'00000000-0000-0000-0000-0000000000d2'";
		private const string GutArtikel = "'00000000-0000-0000-0000-0000000000a2'";
		private const string Auftrag = "'00000000-0000-0000-0000-0000000000c1'";

		/// <summary>
		/// Counts rows; as the callers do, Tabelle may carry a WHERE clause after the table name.
		/// </summary>
		private static long Anzahl(FirmenDaten fd, string Tabelle)
		{
			return Convert.ToInt64(Testdatenbank.Wert(fd, "SELECT count(*) FROM " + Tabelle));
		}

		/// <summary>Ein Auftrag (Rechnung 100 vom 10.05.2024, 10 Tage 2%, 30 Tage netto) mit offenem Posten, Kundeninfo und Kundenkonto vom 01.05.2024</summary>
		private static FirmenDaten FirmaMitAuftrag()
		{
			FirmenDaten fd = Testdatenbank.Firma();
			// The order takes its payment terms from constant ZAHLUNGSBED 2 and its order type
			// from AUFTRAGART 0; if either constant is missing, the SELECT yields no row and no
			// order is inserted.
			Testdatenbank.Sql(fd, "INSERT INTO $AUFTRÄGE$ (ID, KundenID, Verwaltungsnummer, Rechnungsnummer, Rechnungsdatum, Zahlungsbedingung, Auftragsart) " +
				"SELECT " + Auftrag + ", " + Gut + ", 1, 100, '2024-05-10T00:00:00', z.ID, a.ID FROM $KONSTANTEN$ z, $KONSTANTEN$ a " +
				"WHERE z.Kennung = 'ZAHLUNGSBED' AND z.Nummer = 2 AND a.Kennung = 'AUFTRAGART' AND a.Nummer = 0");
			// Its Beleg_Datum 01.05. and due date 15.05. differ from the order's invoice date
			// 10.05., which the AufträgeChecken test expects to be carried over.
			Testdatenbank.Sql(fd, "INSERT INTO $OFFENEPOSTEN$ (ID, KundenID, Beleg_Nummer, Beleg_Datum, Fällig, Betrag, Zahlung, Bezahlt) VALUES (NEWID(), " + Gut + ", 100, '2024-05-01T00:00:00', '2024-05-15T00:00:00', 80, 50, '2024-06-01T00:00:00')");
			Testdatenbank.Sql(fd, "INSERT INTO $KUNDENINFO$ (ID, KundenID, Rechnungsnummer, Rechnungsdatum) VALUES (NEWID(), " + Gut + ", 100, '2024-05-01T00:00:00')");
			Testdatenbank.Sql(fd, "INSERT INTO $KUNDENKONTEN$ (ID, KundenID, Beleg_Nummer, Beleg_Datum) VALUES (NEWID(), " + Gut + ", 100, '2024-05-01T00:00:00')");
			Testdatenbank.Sql(fd, "INSERT INTO $RECHNUNGSJOURNAL$ (ID, KundenID, Rechnungsnummer, Betrag) VALUES (NEWID(), " + Gut + ", 100, 80)");
			return fd;
		}

		[Fact]
		public void Der_Knopf_entfernt_was_zu_gelöschten_oder_fehlenden_Sätzen_gehört()
		{
			FirmenDaten fd = FirmaMitAuftrag();
			// Three addresses: one marked deleted, one kept, and one with only an ID, which the
			// test expects to be removed, so that two addresses remain.
			Testdatenbank.Sql(fd, "INSERT INTO $ADRESSEN$ (ID, Matchcode, Gelöscht) VALUES (" + Weg + ", 'WEG', 1) " +
				"INSERT INTO $ADRESSEN$ (ID, Matchcode) VALUES (" + Gut + ", 'GUT') " +
				"INSERT INTO $ADRESSEN$ (ID) VALUES ('00000000-0000-0000-0000-0000000000e1') " +
				"INSERT INTO $ARTIKEL$ (ID, Artikelnummer, Gelöscht) VALUES (" + WegArtikel + ", 'A-WEG', 1) " +
				"INSERT INTO $ARTIKEL$ (ID, Artikelnummer) VALUES (" + GutArtikel + ", 'A-GUT')");
			// Each related table gets one row for the deleted address and one for the kept
			// address, so the asserts can tell a targeted deletion from the loss of every row.
			foreach(string Adresse in new string[] { Weg, Gut })
			{
				Testdatenbank.Sql(fd, "INSERT INTO $ANGEBOTE$ (ID, KundenID) VALUES (NEWID(), " + Adresse + ") " +
					"INSERT INTO $KUNDENINFO$ (ID, KundenID, Rechnungsdatum) VALUES (NEWID(), " + Adresse + ", '2024-01-01T00:00:00') " +
					"INSERT INTO $AKTIVITAETEN$ (ID, Kontakt, Termin) VALUES (NEWID(), " + Adresse + ", '2024-01-01T00:00:00') " +
					"INSERT INTO $VERKAUFSKONDITIONEN$ (ID, KundeID, GültigBis) VALUES (NEWID(), " + Adresse + ", '2030-01-01T00:00:00')");
			}
			foreach(string Artikel in new string[] { WegArtikel, GutArtikel })
				Testdatenbank.Sql(fd, "INSERT INTO $EINKAUFSPREISE$ (ID, ArtikelID) VALUES (NEWID(), " + Artikel + ") INSERT INTO $LAGERMENGEN$ (ID, ArtikelID) VALUES (NEWID(), " + Artikel + ")");
			// One order line points to the existing order and one to an ID with no order row;
			// project switch 1 is given a path value.
			Testdatenbank.Sql(fd, "INSERT INTO $AUFTRAGSPOSITIONEN$ (ID, Auftrag, Bestellmenge) VALUES (NEWID(), " + Auftrag + ", 5) " +
				"INSERT INTO $AUFTRAGSPOSITIONEN$ (ID, Auftrag, Bestellmenge) VALUES (NEWID(), '00000000-0000-0000-0000-0000000000c9', 5) " +
				"UPDATE $KONSTANTEN$ SET Wert = 'C:\\SELSATRO' WHERE Kennung = 'PRJSCHALTER' AND Nummer = 1");
			// Both BELEGE_AB and MATERIAL get one parent row with one position, plus one position
			// whose parent ID has no row.
			Testdatenbank.Sql(fd, "INSERT INTO $BELEGE_AB$ (ID, Belegdatum) VALUES ('00000000-0000-0000-0000-0000000000b1', '2024-01-01T00:00:00') " +
				"INSERT INTO $BELEGE_AB_POSITIONEN$ (ID, BelegID) VALUES (NEWID(), '00000000-0000-0000-0000-0000000000b1') " +
				"INSERT INTO $BELEGE_AB_POSITIONEN$ (ID, BelegID) VALUES (NEWID(), '00000000-0000-0000-0000-0000000000b9') " +
				"INSERT INTO $MATERIAL$ (ID, KundenID) VALUES ('00000000-0000-0000-0000-0000000000f1', " + Gut + ") " +
				"INSERT INTO $MATERIALPOSITIONEN$ (ID, Auftrag) VALUES (NEWID(), '00000000-0000-0000-0000-0000000000f1') " +
				"INSERT INTO $MATERIALPOSITIONEN$ (ID, Auftrag) VALUES (NEWID(), '00000000-0000-0000-0000-0000000000f9')");
			CheckDatabaseControl p = new CheckDatabaseControl(fd);

			Bediener b = new Bediener("GALLELIN Datenpfad Lautet|OK", "Datenbank erfolgreich überprüft!|OK");
			// The click handler is private, so it is called through reflection with a null sender
			// and empty EventArgs.
			p.GetType().GetMethod("DatenbankPruefenStarten_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p, new object[] { null, EventArgs.Empty });
			b.Warten();

			Assert.Equal(2, b.Protokoll.Count);
			foreach(string Tabelle in new string[] { "$ANGEBOTE$ WHERE KundenID", "$KUNDENINFO$ WHERE KundenID", "$AKTIVITAETEN$ WHERE Kontakt", "$VERKAUFSKONDITIONEN$ WHERE KundeID" })
			{
				Assert.Equal(0L, Anzahl(fd, Tabelle + " = " + Weg));
				Assert.NotEqual(0L, Anzahl(fd, Tabelle + " = " + Gut));
			}
			// Purchase prices and stock quantities survive only for the kept article, giving
			// expected counts 0, 1, 0, 1 for the deleted and kept article in each table.
			Assert.Equal(new long[] { 0, 1, 0, 1 }, new long[] { Anzahl(fd, "$EINKAUFSPREISE$ WHERE ArtikelID = " + WegArtikel), Anzahl(fd, "$EINKAUFSPREISE$ WHERE ArtikelID = " + GutArtikel),
				Anzahl(fd, "$LAGERMENGEN$ WHERE ArtikelID = " + WegArtikel), Anzahl(fd, "$LAGERMENGEN$ WHERE ArtikelID = " + GutArtikel) });
			Assert.Equal(2L, Anzahl(fd, "$ADRESSEN$"));
			// The line of the existing order is expected to get Liefermenge 5 from its
			// Bestellmenge 5, and the orphan line is gone, leaving one line in total.
			Assert.Equal(1L, Anzahl(fd, "$AUFTRAGSPOSITIONEN$ WHERE Auftrag = " + Auftrag + " AND Liefermenge = 5"));
			Assert.Equal(1L, Anzahl(fd, "$AUFTRAGSPOSITIONEN$"));
			Assert.Equal(new long[] { 1, 1, 1, 1 }, new long[] { Anzahl(fd, "$BELEGE_AB_POSITIONEN$"), Anzahl(fd, "$BELEGE_AB_POSITIONEN$ WHERE BelegID = '00000000-0000-0000-0000-0000000000b1'"),
				Anzahl(fd, "$MATERIALPOSITIONEN$"), Anzahl(fd, "$MATERIALPOSITIONEN$ WHERE Auftrag = '00000000-0000-0000-0000-0000000000f1'") });
		}

		[Fact]
		public void AufträgeChecken_gleicht_offene_Posten_Kundeninfo_und_Kundenkonten_an_den_Auftrag_an()
		{
			FirmenDaten fd = FirmaMitAuftrag();
			new CheckDatabaseControl(fd).AufträgeChecken(fd.AuftragViewList(false));

			// Invoice date 10.05. plus 30 days net gives the due date 09.06., and all three dates
			// move from 01.05. to 10.05.
			Assert.Equal(1L, Anzahl(fd, "$OFFENEPOSTEN$ WHERE Beleg_Datum = '2024-05-10T00:00:00' AND Fällig = '2024-06-09T00:00:00'"));
			Assert.Equal(1L, Anzahl(fd, "$KUNDENINFO$ WHERE Rechnungsdatum = '2024-05-10T00:00:00'"));
			Assert.Equal(1L, Anzahl(fd, "$KUNDENKONTEN$ WHERE Beleg_Datum = '2024-05-10T00:00:00'"));
		}

		[Fact]
		public void KorrekturRechnungsJournal_OP_schreibt_die_Zahlungen_ins_Rechnungsjournal()
		{
			FirmenDaten fd = FirmaMitAuftrag();
			new CheckDatabaseControl(fd).KorrekturRechnungsJournal_OP();
			// The open item's payment 50 and payment date 01.06. are expected on the journal row
			// of invoice 100.
			Assert.Equal(1L, Anzahl(fd, "$RECHNUNGSJOURNAL$ WHERE Rechnungsnummer = 100 AND Zahlung = 50 AND BezahltAm = '2024-06-01T00:00:00'"));
		}

		[Fact]
		public void KorrekturBelegArt_Kundeninfo_übernimmt_die_Auftragsart()
		{
			FirmenDaten fd = FirmaMitAuftrag();
			new CheckDatabaseControl(fd).KorrekturBelegArt_Kundeninfo(fd.AuftragViewList(false));
			// The order type stored on the order must equal the one written to the customer info.
			Assert.Equal(Testdatenbank.Wert(fd, "SELECT Auftragsart FROM $AUFTRÄGE$").ToString(), Testdatenbank.Wert(fd, "SELECT Auftragsart FROM $KUNDENINFO$"));
		}

		[Fact]
		public void SqlScriptsAusfuehren_löscht_die_leeren_Adressen()
		{
			FirmenDaten fd = Testdatenbank.Firma();
			// Two addresses have only an ID and one also has a town; after the run, the address
			// checked below is gone and two of the three remain.
			Testdatenbank.Sql(fd, "INSERT INTO $ADRESSEN$ (ID) VALUES ('00000000-0000-0000-0000-000000000000') " +
				"INSERT INTO $ADRESSEN$ (ID) VALUES ('00000000-0000-0000-0000-0000000000e1') " +
				"INSERT INTO $ADRESSEN$ (ID, Ort) VALUES ('00000000-0000-0000-0000-0000000000e2', 'Ulm')");
			Bediener b = new Bediener("CommanText|OK", "Leere Adressen erfolgreich gelöscht!|OK");
			new CheckDatabaseControl(fd).SqlScriptsAusfuehren();
			b.Warten();
			Assert.Equal(2, b.Protokoll.Count);
			Assert.Equal(0L, Anzahl(fd, "$ADRESSEN$ WHERE ID = '00000000-0000-0000-0000-0000000000e1'"));
			Assert.Equal(2L, Anzahl(fd, "$ADRESSEN$"));
		}
	}
}
