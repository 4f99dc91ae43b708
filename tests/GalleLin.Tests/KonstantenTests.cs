/*
 * Tests the constants list screen D040 and its report, plus the payment-terms display. The list
 * control is hosted in a shown form, its private filter fields are set through reflection, and its
 * Search, Print, InitViewLists and validation handlers are called directly. Results are read from
 * the private list view, from a generated PDF turned into text by an external tool, or from the
 * pages of a print preview.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DAL.Konstante;
using DAL.Konstante.Forms;
using DAL.Firmendaten;
using Xunit;

namespace GalleLin.Tests
{
	public class KonstantenTests
	{
		private static T Feld<T>(object o, string Name)
		{
			// Reads a private instance field by name; throws if no such field exists.
			return (T)o.GetType().GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		/// <summary>D040 in einem Fenster, Filter Kennung und Nummer gesetzt</summary>
		private static KonstantenListeControl D040(FirmenDaten fd, string Von, string Bis, string NummerVon, string NummerBis)
		{
			KonstantenListeControl c = new KonstantenListeControl(fd);
			Form f = new Form();
			f.Controls.Add(c);
			// Showing the host form gives the control its handles before the filters are filled
			// in.
			f.Show();
			Feld<ComboBox>(c, "ComboBoxKennungVon").Text = Von;
			Feld<ComboBox>(c, "ComboBoxKennungBis").Text = Bis;
			Feld<TextBox>(c, "TextBoxNummerVon").Text = NummerVon;
			Feld<TextBox>(c, "TextBoxNummerBis").Text = NummerBis;
			return c;
		}

		[Fact]
		public void Suchen_zeigt_nur_die_Konstanten_im_Filter()
		{
			KonstantenListeControl c = D040(Testdatenbank.Firma(), "PROGSCHALTER", "PROGSCHALTER", "12", "120");
			// Before Search the list holds 19 entries; after it only PROGSCHALTER numbers 12 to
			// 120 remain, in ascending order.
			Assert.Equal(19, Feld<KonstanteListView>(c, "ListViewConstants").Items.Count);
			c.Search(null, EventArgs.Empty);
			ListView l = Feld<KonstanteListView>(c, "ListViewConstants");
			// SubItems[1] is the number column, the item text the Kennung.
			Assert.Equal(new string[] { "12", "13", "15", "50", "110", "120" }, l.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray());
			Assert.All(l.Items.Cast<ListViewItem>(), i => Assert.Equal("PROGSCHALTER", i.Text));
		}

		[Fact]
		public void Leere_und_zehnstellige_Nummern_und_eine_Firma_ohne_Konstanten_bringen_D040_nicht_zum_Absturz()
		{
			FirmenDaten fd = Testdatenbank.Firma();
			// 9999999999 exceeds Int32.MaxValue (2147483647), and with an empty Nummer-von the
			// search must still succeed, here with ten entries.
			KonstantenListeControl c = D040(fd, "PROGSCHALTER", "PROGSCHALTER", "", "9999999999");
			c.Search(null, EventArgs.Empty);
			Assert.Equal(10, Feld<KonstanteListView>(c, "ListViewConstants").Items.Count);

			fd = Testdatenbank.Firma();
			Testdatenbank.Sql(fd, "DELETE FROM $KONSTANTEN$");
			// With KONSTANTEN emptied and only Nummer-von set, InitViewLists and Search must leave
			// an empty list.
			c = D040(fd, "", "", "0", "");
			c.InitViewLists();
			c.Search(null, EventArgs.Empty);
			Assert.Empty(Feld<KonstanteListView>(c, "ListViewConstants").Items);
		}

		[Fact]
		public void Drucken_schreibt_die_gefilterte_Liste_mit_dem_Filter_als_Beschreibung()
		{
			string Ordner = "/tmp/gallelin-pdf";
			// PDFs already in the folder are remembered so that Except finds only the new one.
			string[] Vorher = Directory.Exists(Ordner) ? Directory.GetFiles(Ordner, "*.pdf") : new string[0];
			D040(Testdatenbank.Firma(), "PRJSCHALTER", "PROGSCHALTER", "0", "12").Print(null, EventArgs.Empty);

			string Pdf = null;
			// Up to 60 polls of 500 ms, about 30 seconds, for the file to appear.
			for(int i = 0; i < 60 && Pdf == null; i++)
			{
				Thread.Sleep(500);
				Pdf = Directory.GetFiles(Ordner, "*.pdf").Except(Vorher).FirstOrDefault();
			}
			Assert.NotNull(Pdf);
			// The extra second gives the writer time to finish before the text is extracted.
			Thread.Sleep(1000);
			Process p = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + Pdf + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
			string Text = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			Assert.Contains("Konstantenliste", Text);
			Assert.Contains("Kennung von: PRJSCHALTER bis: PROGSCHALTER", Text);
			Assert.Contains("Nummer von: 0 bis: 12", Text);
			Assert.Contains("Pfad Arbeitsverzeichnis", Text);
			Assert.Contains("ArchivAngebote", Text);
			// These absent texts show that rows outside the Kennung and number filter were not
			// printed.
			Assert.DoesNotContain("Liefermenge", Text);
			Assert.DoesNotContain("ZAHLUNGSBED", Text);
		}

		[Fact]
		public void Eine_lange_Liste_geht_über_mehrere_Seiten()
		{
			KonstantenViewList Liste = KonstantenViewList.Empty;
			for(int i = 0; i < 150; i++)
				Liste.Add(new KonstantenItemView(Guid.NewGuid(), "TEST", i, "Konstante " + i, i.ToString()));
			DAL.Konstante.Reports.Konstantenliste Bericht = new DAL.Konstante.Reports.Konstantenliste(Liste);
			PreviewPrintController Vorschau = new PreviewPrintController();
			// The preview controller renders pages in memory, so the page count can be read
			// without a printer.
			Bericht.PrintController = Vorschau;
			Bericht.Print();
			// 150 rows must spread over two to five pages.
			Assert.InRange(Vorschau.GetPreviewPageInfo().Length, 2, 5);
		}

		[Fact]
		public void Nummer_bis_unter_Nummer_von_wird_gemeldet_und_bleibt_im_Feld()
		{
			KonstantenListeControl c = D040(Testdatenbank.Firma(), "A", "Z", "50", "10");
			// The Bediener answers the message box that the handler blocks on.
			Bediener b = new Bediener("'Bis-Nummer' darf nicht kleiner sein als 'Von-Nummer'|OK");
			CancelEventArgs e = new CancelEventArgs();
			c.GetType().GetMethod("TextBoxNummerBis_Validating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { null, e });
			b.Warten();
			// A cancelled Validating keeps the focus in the field.
			Assert.True(e.Cancel);
			Assert.Single(b.Protokoll);

			Feld<TextBox>(c, "TextBoxNummerBis").Text = "";
			e = new CancelEventArgs();
			c.GetType().GetMethod("TextBoxNummerBis_Validating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { null, e });
			Assert.False(e.Cancel);
			// An empty Bis field is accepted and filled with 9999.
			Assert.Equal("9999", Feld<TextBox>(c, "TextBoxNummerBis").Text);
		}

		/// <summary>
		/// Judging by the cases, the value holds days and percent of two discount stages and the
		/// net days: "8;3;14;2;30" gives 8 Tage 3%, 14 Tage 2%, 30 Tage netto; zero stages are left
		/// out, and no selection gives "keine Angabe".
		/// </summary>
		[Theory]
		[InlineData("10;2;0;0;30", "10 Tage 2%, 30 Tage netto")]
		[InlineData("8;3;14;2;30", "8 Tage 3%, 14 Tage 2%, 30 Tage netto")]
		[InlineData("0;0;0;0;20", "20 Tage netto")]
		[InlineData(null, "keine Angabe")]
		public void Das_Zahlungsbedingungsfeld_zeigt_die_Bedingung_der_gewählten_Konstante(string Wert, string Text)
		{
			ComboBoxKonstante cb = new ComboBoxKonstante();
			if(Wert != null)
			{
				cb.Items.Add(new KonstantenItemView(Guid.NewGuid(), "ZAHLUNGSBED", 1, "Bedingung", Wert));
				cb.SelectedIndex = 0;
			}
			ZahlungsbedingungControl z = new ZahlungsbedingungControl();
			// Subscribed after SelectedIndex was set, so the handler runs only through the direct
			// call below.
			cb.SelectedIndexChanged += new EventHandler(z.ZahlungsbedingungChanged);
			z.ZahlungsbedingungChanged(cb, EventArgs.Empty);
			Assert.Equal(Text, z.Text);
		}
	}
}
