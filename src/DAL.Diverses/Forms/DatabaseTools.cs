/*
 * Presents a panel of maintenance buttons, each of which deletes old rows from one group of
 * company tables, with the cutoff date read from the constants table. Each click handler loads its
 * date through GetKonstantenWert with Kennung PROGSCHALTER and its own number. It shows the raw
 * value in the label beside the button, rejects values shorter than ten characters, reorders the
 * characters into a year-first timestamp, asks for Yes/No confirmation and then sends a DELETE
 * through the company's server connection. Table names are written as $NAME$ tokens and resolved
 * by Tabellennamen.ReplaceTablenames before they run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using DAL.Firmendaten;
using DAL.Common.Forms;

namespace DAL.Diverses.Forms
{
	/// <summary>
	/// Summary description for P920_Datenbank.
	/// </summary>
	public class DatabaseTools : ControlBaseFirmenDaten
	{
		#region Klassenvariable

		/// <summary>
		/// Each Loeschen button is paired with the label to its right; the label starts with
		/// designer text and is overwritten with the raw constant value when its button is clicked.
		/// </summary>
		private Label LabelAnzeigeDatensicherungshinweis;
		private Label LabelAnzeigeStammdaten;
		private Button ButtonAdressAktivitaetenPerTerminLoeschen;
		private Label LabelAnzeigeAktivitaetenTermindatum;
		private Button ButtonEinkaufskonditionenLoeschen;
		private Label LabelAnzeigeEinkaufskonditionenGueltigBis;
		private Button ButtonKundeninfoLoeschen;
		private Label LabelAnzeigeKundeninfoLoeschdatum;
		private Button ButtonLagerbewegungenLoeschen;
		private Label LabelAnzeigeLagerbewegungenLoeschdatum;
		private Button ButtonVerkaufskonditionenLoeschen;
		private Label LabelAnzeigeVerkaufskonditionenGueltigBis;
		private Button ButtonVertreterprovisionenLoeschen;
		private Label LabelAnzeigeVertreterprovisionenGueltigBis;
		private Label LabelAnzeigeSonstiges;
		private Button ButonArchivAngeboteLoeschen;
		private Label LabelAnzeigeArchivAngeboteLoeschdatum;
		private Button ButonArchivAuftraegeLoeschen;
		private Label LabelAnzeigeArchivAuftraegeLoeschdatum;
		private Button ButtonBelegeLoeschen;
		private Label LabelAnzeigeBelegeLoeschdatum;
		private Button ButtonProvisionsabrechnungenLoeschen;
		private Label LabelAnzeigeProvisionsabrechnungenLoeschdatum;
		/// <summary>
		/// Unlike the other buttons, this one is not tied to a PROGSCHALTER constant and has no
		/// paired label.
		/// </summary>
		private Button ButtonTestFuerNeugierige;
		#endregion

		#region Konstruktoren
		/// <summary>
		/// Passes null as the company data to the base; GetKonstantenWert and every click handler
		/// read _FirmenDaten, so the database paths need the other constructor.
		/// </summary>
		public DatabaseTools() : base(null)
		{
			InitializeComponent();	
		}
		/// <summary>
		/// The FirmenDaten given here supplies the table-name mapping and the server connection
		/// that every query in this class goes through.
		/// </summary>
		public DatabaseTools(FirmenDaten fd) : base(fd)
		{
			InitializeComponent();
		}
		#endregion

		#region Vom Windows Form Designer generierter Code
		/// <summary>
		/// Lays out the buttons at x=23 and their labels at x=450, one row every 30 pixels, wires
		/// each Click to its handler, and sets the base's HeaderText and ProgID.
		/// </summary>
		private void InitializeComponent()
		{
			this.LabelAnzeigeDatensicherungshinweis = new System.Windows.Forms.Label();
			this.LabelAnzeigeStammdaten = new System.Windows.Forms.Label();
			this.ButtonAdressAktivitaetenPerTerminLoeschen = new System.Windows.Forms.Button();
			this.LabelAnzeigeAktivitaetenTermindatum = new System.Windows.Forms.Label();
			this.ButtonEinkaufskonditionenLoeschen = new System.Windows.Forms.Button();
			this.LabelAnzeigeEinkaufskonditionenGueltigBis = new System.Windows.Forms.Label();
			this.ButtonKundeninfoLoeschen = new System.Windows.Forms.Button();
			this.LabelAnzeigeKundeninfoLoeschdatum = new System.Windows.Forms.Label();
			this.ButtonLagerbewegungenLoeschen = new System.Windows.Forms.Button();
			this.LabelAnzeigeLagerbewegungenLoeschdatum = new System.Windows.Forms.Label();
			this.ButtonVerkaufskonditionenLoeschen = new System.Windows.Forms.Button();
			this.LabelAnzeigeVerkaufskonditionenGueltigBis = new System.Windows.Forms.Label();
			this.LabelAnzeigeSonstiges = new System.Windows.Forms.Label();
			this.ButonArchivAngeboteLoeschen = new System.Windows.Forms.Button();
			this.LabelAnzeigeArchivAngeboteLoeschdatum = new System.Windows.Forms.Label();
			this.ButonArchivAuftraegeLoeschen = new System.Windows.Forms.Button();
			this.LabelAnzeigeArchivAuftraegeLoeschdatum = new System.Windows.Forms.Label();
			this.ButtonBelegeLoeschen = new System.Windows.Forms.Button();
			this.LabelAnzeigeBelegeLoeschdatum = new System.Windows.Forms.Label();
			this.ButtonProvisionsabrechnungenLoeschen = new System.Windows.Forms.Button();
			this.LabelAnzeigeProvisionsabrechnungenLoeschdatum = new System.Windows.Forms.Label();
			this.ButtonVertreterprovisionenLoeschen = new System.Windows.Forms.Button();
			this.LabelAnzeigeVertreterprovisionenGueltigBis = new System.Windows.Forms.Label();
			this.ButtonTestFuerNeugierige = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// LabelAnzeigeDatensicherungshinweis
			// 
			this.LabelAnzeigeDatensicherungshinweis.AutoSize = true;
			this.LabelAnzeigeDatensicherungshinweis.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LabelAnzeigeDatensicherungshinweis.Location = new System.Drawing.Point(23, 20);
			this.LabelAnzeigeDatensicherungshinweis.Name = "LabelAnzeigeDatensicherungshinweis";
			this.LabelAnzeigeDatensicherungshinweis.Size = new System.Drawing.Size(474, 16);
			this.LabelAnzeigeDatensicherungshinweis.TabIndex = 213;
			this.LabelAnzeigeDatensicherungshinweis.Text = "ACHTUNG: Bitte vorher unbedingt eine Datensicherung durchführen!";
			// 
			// LabelAnzeigeStammdaten
			// 
			this.LabelAnzeigeStammdaten.AutoSize = true;
			this.LabelAnzeigeStammdaten.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LabelAnzeigeStammdaten.Location = new System.Drawing.Point(23, 60);
			this.LabelAnzeigeStammdaten.Name = "LabelAnzeigeStammdaten";
			this.LabelAnzeigeStammdaten.Size = new System.Drawing.Size(97, 16);
			this.LabelAnzeigeStammdaten.TabIndex = 225;
			this.LabelAnzeigeStammdaten.Text = "Stammdaten:";
			// 
			// ButtonAdressAktivitaetenPerTerminLoeschen
			// 
			this.ButtonAdressAktivitaetenPerTerminLoeschen.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.ButtonAdressAktivitaetenPerTerminLoeschen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.ButtonAdressAktivitaetenPerTerminLoeschen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ButtonAdressAktivitaetenPerTerminLoeschen.Location = new System.Drawing.Point(23, 90);
			this.ButtonAdressAktivitaetenPerTerminLoeschen.Name = "ButtonAdressAktivitaetenPerTerminLoeschen";
			this.ButtonAdressAktivitaetenPerTerminLoeschen.Size = new System.Drawing.Size(404, 24);
			this.ButtonAdressAktivitaetenPerTerminLoeschen.TabIndex = 209;
			this.ButtonAdressAktivitaetenPerTerminLoeschen.Text = "Aktivit\u00e4ten l\u00f6schen, wenn Termin \u00e4lter als ... ist";
			this.ButtonAdressAktivitaetenPerTerminLoeschen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ButtonAdressAktivitaetenPerTerminLoeschen.UseVisualStyleBackColor = true;
			this.ButtonAdressAktivitaetenPerTerminLoeschen.Click += new System.EventHandler(this.AdressAktivitaetenPerTermindatumLoeschen_Click);
			// 
			// LabelAnzeigeAktivitaetenTermindatum
			// 
			this.LabelAnzeigeAktivitaetenTermindatum.AutoSize = true;
			this.LabelAnzeigeAktivitaetenTermindatum.Location = new System.Drawing.Point(450, 96);
			this.LabelAnzeigeAktivitaetenTermindatum.Name = "LabelAnzeigeAktivitaetenTermindatum";
			this.LabelAnzeigeAktivitaetenTermindatum.Size = new System.Drawing.Size(116, 13);
			this.LabelAnzeigeAktivitaetenTermindatum.TabIndex = 210;
			this.LabelAnzeigeAktivitaetenTermindatum.Text = "PROGSCHALTER   10";
			// 
			// ButtonEinkaufskonditionenLoeschen
			// 
			this.ButtonEinkaufskonditionenLoeschen.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.ButtonEinkaufskonditionenLoeschen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.ButtonEinkaufskonditionenLoeschen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ButtonEinkaufskonditionenLoeschen.Location = new System.Drawing.Point(23, 120);
			this.ButtonEinkaufskonditionenLoeschen.Name = "ButtonEinkaufskonditionenLoeschen";
			this.ButtonEinkaufskonditionenLoeschen.Size = new System.Drawing.Size(404, 24);
			this.ButtonEinkaufskonditionenLoeschen.TabIndex = 217;
			this.ButtonEinkaufskonditionenLoeschen.Text = "Einkaufskonditionen l\u00f6schen, wenn G\u00fcltig bis \u00e4lter als ... ist";
			this.ButtonEinkaufskonditionenLoeschen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ButtonEinkaufskonditionenLoeschen.UseVisualStyleBackColor = true;
			this.ButtonEinkaufskonditionenLoeschen.Click += new System.EventHandler(this.EinkaufskonditionenGueltigBisLoeschen_Click);
			// 
			// LabelAnzeigeEinkaufskonditionenGueltigBis
			// 
			this.LabelAnzeigeEinkaufskonditionenGueltigBis.AutoSize = true;
			this.LabelAnzeigeEinkaufskonditionenGueltigBis.Location = new System.Drawing.Point(450, 126);
			this.LabelAnzeigeEinkaufskonditionenGueltigBis.Name = "LabelAnzeigeEinkaufskonditionenGueltigBis";
			this.LabelAnzeigeEinkaufskonditionenGueltigBis.Size = new System.Drawing.Size(116, 13);
			this.LabelAnzeigeEinkaufskonditionenGueltigBis.TabIndex = 218;
			this.LabelAnzeigeEinkaufskonditionenGueltigBis.Text = "PROGSCHALTER   50";
			// 
			// ButtonKundeninfoLoeschen
			// 
			this.ButtonKundeninfoLoeschen.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.ButtonKundeninfoLoeschen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.ButtonKundeninfoLoeschen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ButtonKundeninfoLoeschen.Location = new System.Drawing.Point(23, 150);
			this.ButtonKundeninfoLoeschen.Name = "ButtonKundeninfoLoeschen";
			this.ButtonKundeninfoLoeschen.Size = new System.Drawing.Size(404, 24);
			this.ButtonKundeninfoLoeschen.TabIndex = 207;
			this.ButtonKundeninfoLoeschen.Text = "Kundeninfos l\u00f6schen, die \u00e4lter als ... sind";
			this.ButtonKundeninfoLoeschen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ButtonKundeninfoLoeschen.UseVisualStyleBackColor = true;
			this.ButtonKundeninfoLoeschen.Click += new System.EventHandler(this.KundenInfoPerLoeschdatumLoeschen_Click);
			// 
			// LabelAnzeigeKundeninfoLoeschdatum
			// 
			this.LabelAnzeigeKundeninfoLoeschdatum.AutoSize = true;
			this.LabelAnzeigeKundeninfoLoeschdatum.Location = new System.Drawing.Point(450, 156);
			this.LabelAnzeigeKundeninfoLoeschdatum.Name = "LabelAnzeigeKundeninfoLoeschdatum";
			this.LabelAnzeigeKundeninfoLoeschdatum.Size = new System.Drawing.Size(122, 13);
			this.LabelAnzeigeKundeninfoLoeschdatum.TabIndex = 208;
			this.LabelAnzeigeKundeninfoLoeschdatum.Text = "PROGSCHALTER   110";
			// 
			// ButtonLagerbewegungenLoeschen
			// 
			this.ButtonLagerbewegungenLoeschen.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.ButtonLagerbewegungenLoeschen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.ButtonLagerbewegungenLoeschen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ButtonLagerbewegungenLoeschen.Location = new System.Drawing.Point(23, 180);
			this.ButtonLagerbewegungenLoeschen.Name = "ButtonLagerbewegungenLoeschen";
			this.ButtonLagerbewegungenLoeschen.Size = new System.Drawing.Size(404, 24);
			this.ButtonLagerbewegungenLoeschen.TabIndex = 215;
			this.ButtonLagerbewegungenLoeschen.Text = "Lagerbewegungen l\u00f6schen, die \u00e4lter als ... sind";
			this.ButtonLagerbewegungenLoeschen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ButtonLagerbewegungenLoeschen.UseVisualStyleBackColor = true;
			this.ButtonLagerbewegungenLoeschen.Click += new System.EventHandler(this.LagerbewegungenPerLoeschdatumLoeschen_Click);
			// 
			// LabelAnzeigeLagerbewegungenLoeschdatum
			// 
			this.LabelAnzeigeLagerbewegungenLoeschdatum.AutoSize = true;
			this.LabelAnzeigeLagerbewegungenLoeschdatum.Location = new System.Drawing.Point(450, 186);
			this.LabelAnzeigeLagerbewegungenLoeschdatum.Name = "LabelAnzeigeLagerbewegungenLoeschdatum";
			this.LabelAnzeigeLagerbewegungenLoeschdatum.Size = new System.Drawing.Size(122, 13);
			this.LabelAnzeigeLagerbewegungenLoeschdatum.TabIndex = 216;
			this.LabelAnzeigeLagerbewegungenLoeschdatum.Text = "PROGSCHALTER   120";
			// 
			// ButtonVerkaufskonditionenLoeschen
			// 
			this.ButtonVerkaufskonditionenLoeschen.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.ButtonVerkaufskonditionenLoeschen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.ButtonVerkaufskonditionenLoeschen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ButtonVerkaufskonditionenLoeschen.Location = new System.Drawing.Point(23, 210);
			this.ButtonVerkaufskonditionenLoeschen.Name = "ButtonVerkaufskonditionenLoeschen";
			this.ButtonVerkaufskonditionenLoeschen.Size = new System.Drawing.Size(404, 24);
			this.ButtonVerkaufskonditionenLoeschen.TabIndex = 219;
			this.ButtonVerkaufskonditionenLoeschen.Text = "Verkaufskonditionen l\u00f6schen, wenn G\u00fcltig bis \u00e4lter als ... ist";
			this.ButtonVerkaufskonditionenLoeschen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ButtonVerkaufskonditionenLoeschen.UseVisualStyleBackColor = true;
			this.ButtonVerkaufskonditionenLoeschen.Click += new System.EventHandler(this.VerkaufskonditionenGueltigBisLoeschen_Click);
			// 
			// LabelAnzeigeVerkaufskonditionenGueltigBis
			// 
			this.LabelAnzeigeVerkaufskonditionenGueltigBis.AutoSize = true;
			this.LabelAnzeigeVerkaufskonditionenGueltigBis.Location = new System.Drawing.Point(450, 216);
			this.LabelAnzeigeVerkaufskonditionenGueltigBis.Name = "LabelAnzeigeVerkaufskonditionenGueltigBis";
			this.LabelAnzeigeVerkaufskonditionenGueltigBis.Size = new System.Drawing.Size(122, 13);
			this.LabelAnzeigeVerkaufskonditionenGueltigBis.TabIndex = 220;
			this.LabelAnzeigeVerkaufskonditionenGueltigBis.Text = "PROGSCHALTER   220";
			// 
			// LabelAnzeigeSonstiges
			// 
			this.LabelAnzeigeSonstiges.AutoSize = true;
			this.LabelAnzeigeSonstiges.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LabelAnzeigeSonstiges.Location = new System.Drawing.Point(23, 280);
			this.LabelAnzeigeSonstiges.Name = "LabelAnzeigeSonstiges";
			this.LabelAnzeigeSonstiges.Size = new System.Drawing.Size(80, 16);
			this.LabelAnzeigeSonstiges.TabIndex = 226;
			this.LabelAnzeigeSonstiges.Text = "Sonstiges:";
			// 
			// ButonArchivAngeboteLoeschen
			// 
			this.ButonArchivAngeboteLoeschen.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.ButonArchivAngeboteLoeschen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.ButonArchivAngeboteLoeschen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ButonArchivAngeboteLoeschen.Location = new System.Drawing.Point(23, 310);
			this.ButonArchivAngeboteLoeschen.Name = "ButonArchivAngeboteLoeschen";
			this.ButonArchivAngeboteLoeschen.Size = new System.Drawing.Size(404, 24);
			this.ButonArchivAngeboteLoeschen.TabIndex = 231;
			this.ButonArchivAngeboteLoeschen.Text = "ArchivAngebote l\u00f6schen, wenn Angebotsdatum \u00e4lter als ... ist";
			this.ButonArchivAngeboteLoeschen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ButonArchivAngeboteLoeschen.UseVisualStyleBackColor = false;
			this.ButonArchivAngeboteLoeschen.Click += new System.EventHandler(this.ArchivAngeboteLoeschen_Click);
			// 
			// LabelAnzeigeArchivAngeboteLoeschdatum
			// 
			this.LabelAnzeigeArchivAngeboteLoeschdatum.AutoSize = true;
			this.LabelAnzeigeArchivAngeboteLoeschdatum.Location = new System.Drawing.Point(450, 316);
			this.LabelAnzeigeArchivAngeboteLoeschdatum.Name = "LabelAnzeigeArchivAngeboteLoeschdatum";
			this.LabelAnzeigeArchivAngeboteLoeschdatum.Size = new System.Drawing.Size(116, 13);
			this.LabelAnzeigeArchivAngeboteLoeschdatum.TabIndex = 232;
			this.LabelAnzeigeArchivAngeboteLoeschdatum.Text = "PROGSCHALTER   12";
			// 
			// ButonArchivAuftraegeLoeschen
			// 
			this.ButonArchivAuftraegeLoeschen.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.ButonArchivAuftraegeLoeschen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.ButonArchivAuftraegeLoeschen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ButonArchivAuftraegeLoeschen.Location = new System.Drawing.Point(23, 340);
			this.ButonArchivAuftraegeLoeschen.Name = "ButonArchivAuftraegeLoeschen";
			this.ButonArchivAuftraegeLoeschen.Size = new System.Drawing.Size(404, 24);
			this.ButonArchivAuftraegeLoeschen.TabIndex = 233;
			this.ButonArchivAuftraegeLoeschen.Text = "ArchivAufträge löschen, wenn Auftragsdatum älter als ... ist";
			this.ButonArchivAuftraegeLoeschen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ButonArchivAuftraegeLoeschen.UseVisualStyleBackColor = false;
			this.ButonArchivAuftraegeLoeschen.Click += new System.EventHandler(this.ArchivAuftraegeLoeschen_Click);
			// 
			// LabelAnzeigeArchivAuftraegeLoeschdatum
			// 
			this.LabelAnzeigeArchivAuftraegeLoeschdatum.AutoSize = true;
			this.LabelAnzeigeArchivAuftraegeLoeschdatum.Location = new System.Drawing.Point(450, 346);
			this.LabelAnzeigeArchivAuftraegeLoeschdatum.Name = "LabelAnzeigeArchivAuftraegeLoeschdatum";
			this.LabelAnzeigeArchivAuftraegeLoeschdatum.Size = new System.Drawing.Size(116, 13);
			this.LabelAnzeigeArchivAuftraegeLoeschdatum.TabIndex = 234;
			this.LabelAnzeigeArchivAuftraegeLoeschdatum.Text = "PROGSCHALTER   13";
			// 
			// ButtonBelegeLoeschen
			// 
			this.ButtonBelegeLoeschen.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.ButtonBelegeLoeschen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.ButtonBelegeLoeschen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ButtonBelegeLoeschen.Location = new System.Drawing.Point(23, 370);
			this.ButtonBelegeLoeschen.Name = "ButtonBelegeLoeschen";
			this.ButtonBelegeLoeschen.Size = new System.Drawing.Size(404, 24);
			this.ButtonBelegeLoeschen.TabIndex = 229;
			this.ButtonBelegeLoeschen.Text = "Belege löschen, wenn Belegdatum älter als ... ist";
			this.ButtonBelegeLoeschen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ButtonBelegeLoeschen.UseVisualStyleBackColor = false;
			this.ButtonBelegeLoeschen.Click += new System.EventHandler(this.BelegePerLoeschdatumLoeschen_Click);
			// 
			// LabelAnzeigeBelegeLoeschdatum
			// 
			this.LabelAnzeigeBelegeLoeschdatum.AutoSize = true;
			this.LabelAnzeigeBelegeLoeschdatum.Location = new System.Drawing.Point(450, 376);
			this.LabelAnzeigeBelegeLoeschdatum.Name = "LabelAnzeigeBelegeLoeschdatum";
			this.LabelAnzeigeBelegeLoeschdatum.Size = new System.Drawing.Size(116, 13);
			this.LabelAnzeigeBelegeLoeschdatum.TabIndex = 230;
			this.LabelAnzeigeBelegeLoeschdatum.Text = "PROGSCHALTER   15";
			// 
			// ButtonProvisionsabrechnungenLoeschen
			// 
			this.ButtonProvisionsabrechnungenLoeschen.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.ButtonProvisionsabrechnungenLoeschen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.ButtonProvisionsabrechnungenLoeschen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ButtonProvisionsabrechnungenLoeschen.Location = new System.Drawing.Point(23, 400);
			this.ButtonProvisionsabrechnungenLoeschen.Name = "ButtonProvisionsabrechnungenLoeschen";
			this.ButtonProvisionsabrechnungenLoeschen.Size = new System.Drawing.Size(404, 24);
			this.ButtonProvisionsabrechnungenLoeschen.TabIndex = 223;
			this.ButtonProvisionsabrechnungenLoeschen.Text = "Provisionsabrechnungen l\u00f6schen, wenn Rechnungsdatum \u00e4lter als ... ist";
			this.ButtonProvisionsabrechnungenLoeschen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ButtonProvisionsabrechnungenLoeschen.UseVisualStyleBackColor = false;
			this.ButtonProvisionsabrechnungenLoeschen.Click += new System.EventHandler(this.ProvionsabrechnungenBisRechnungsdatumLoeschen_Click);
			// 
			// LabelAnzeigeProvisionsabrechnungenLoeschdatum
			// 
			this.LabelAnzeigeProvisionsabrechnungenLoeschdatum.AutoSize = true;
			this.LabelAnzeigeProvisionsabrechnungenLoeschdatum.Location = new System.Drawing.Point(450, 406);
			this.LabelAnzeigeProvisionsabrechnungenLoeschdatum.Name = "LabelAnzeigeProvisionsabrechnungenLoeschdatum";
			this.LabelAnzeigeProvisionsabrechnungenLoeschdatum.Size = new System.Drawing.Size(122, 13);
			this.LabelAnzeigeProvisionsabrechnungenLoeschdatum.TabIndex = 224;
			this.LabelAnzeigeProvisionsabrechnungenLoeschdatum.Text = "PROGSCHALTER   160";
			// 
			// ButtonVertreterprovisionenLoeschen
			// 
			this.ButtonVertreterprovisionenLoeschen.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.ButtonVertreterprovisionenLoeschen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.ButtonVertreterprovisionenLoeschen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ButtonVertreterprovisionenLoeschen.Location = new System.Drawing.Point(23, 240);
			this.ButtonVertreterprovisionenLoeschen.Name = "ButtonVertreterprovisionenLoeschen";
			this.ButtonVertreterprovisionenLoeschen.Size = new System.Drawing.Size(404, 24);
			this.ButtonVertreterprovisionenLoeschen.TabIndex = 228;
			this.ButtonVertreterprovisionenLoeschen.Text = "Vertreterprovisionen löschen, wenn Gültig bis älter als ... ist";
			this.ButtonVertreterprovisionenLoeschen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ButtonVertreterprovisionenLoeschen.UseVisualStyleBackColor = false;
			this.ButtonVertreterprovisionenLoeschen.Click += new System.EventHandler(this.VertreterprovisionenGueltigBisLoeschen_Click);
			// 
			// LabelAnzeigeVertreterprovisionenGueltigBis
			// 
			this.LabelAnzeigeVertreterprovisionenGueltigBis.AutoSize = true;
			this.LabelAnzeigeVertreterprovisionenGueltigBis.Location = new System.Drawing.Point(450, 246);
			this.LabelAnzeigeVertreterprovisionenGueltigBis.Name = "LabelAnzeigeVertreterprovisionenGueltigBis";
			this.LabelAnzeigeVertreterprovisionenGueltigBis.Size = new System.Drawing.Size(122, 13);
			this.LabelAnzeigeVertreterprovisionenGueltigBis.TabIndex = 227;
			this.LabelAnzeigeVertreterprovisionenGueltigBis.Text = "PROGSCHALTER   222";
			// 
			// ButtonTestFuerNeugierige
			// 
			this.ButtonTestFuerNeugierige.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.ButtonTestFuerNeugierige.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.ButtonTestFuerNeugierige.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonTestFuerNeugierige.Location = new System.Drawing.Point(23, 456);
			this.ButtonTestFuerNeugierige.Name = "ButtonTestFuerNeugierige";
			this.ButtonTestFuerNeugierige.Size = new System.Drawing.Size(404, 24);
			this.ButtonTestFuerNeugierige.TabIndex = 214;
			this.ButtonTestFuerNeugierige.Text = "Test für Neugierige";
			this.ButtonTestFuerNeugierige.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ButtonTestFuerNeugierige.UseVisualStyleBackColor = false;
			this.ButtonTestFuerNeugierige.Click += new System.EventHandler(this.TestFuerNeugierige_Click);
			// 
			// DatabaseTools
			// 
			this.Controls.Add(this.LabelAnzeigeDatensicherungshinweis);
			this.Controls.Add(this.LabelAnzeigeStammdaten);
			this.Controls.Add(this.ButtonAdressAktivitaetenPerTerminLoeschen);
			this.Controls.Add(this.LabelAnzeigeAktivitaetenTermindatum);
			this.Controls.Add(this.ButtonEinkaufskonditionenLoeschen);
			this.Controls.Add(this.LabelAnzeigeEinkaufskonditionenGueltigBis);
			this.Controls.Add(this.ButtonKundeninfoLoeschen);
			this.Controls.Add(this.LabelAnzeigeKundeninfoLoeschdatum);
			this.Controls.Add(this.ButtonLagerbewegungenLoeschen);
			this.Controls.Add(this.LabelAnzeigeLagerbewegungenLoeschdatum);
			this.Controls.Add(this.ButtonVerkaufskonditionenLoeschen);
			this.Controls.Add(this.LabelAnzeigeVerkaufskonditionenGueltigBis);
			this.Controls.Add(this.ButtonVertreterprovisionenLoeschen);
			this.Controls.Add(this.LabelAnzeigeVertreterprovisionenGueltigBis);
			this.Controls.Add(this.LabelAnzeigeSonstiges);
			this.Controls.Add(this.ButonArchivAngeboteLoeschen);
			this.Controls.Add(this.LabelAnzeigeArchivAngeboteLoeschdatum);
			this.Controls.Add(this.ButonArchivAuftraegeLoeschen);
			this.Controls.Add(this.LabelAnzeigeArchivAuftraegeLoeschdatum);
			this.Controls.Add(this.ButtonBelegeLoeschen);
			this.Controls.Add(this.LabelAnzeigeBelegeLoeschdatum);
			this.Controls.Add(this.ButtonProvisionsabrechnungenLoeschen);
			this.Controls.Add(this.LabelAnzeigeProvisionsabrechnungenLoeschdatum);
			this.Controls.Add(this.ButtonTestFuerNeugierige);
			this.HeaderText = "Datenbank TOOLS";
			this.Name = "DatabaseTools";
			this.ProgID = "P920:";
			this.Size = new System.Drawing.Size(624, 512);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#region Initialisierungen
		/// <summary>
		/// Does nothing beyond the design-mode guard; the panel has no lists to fill, and all data
		/// is loaded on demand by the click handlers.
		/// </summary>
		public override void InitViewLists()
		{
			if(DesignMode) return;
		}

		/// <summary>
		/// Returns the Wert column for one (Kennung, Nummer) pair from the constants table, or ""
		/// when no row matches, the column is null, or the query fails.
		/// </summary>
		private string GetKonstantenWert(string Kennung, int KonstantenNummer)
		{
			string Wert = "";

			// #KENNUNG# and #KONSTNR# are filled in by text replacement below, and $KONSTANTEN$ is
			// resolved to the real table name just before execution.
			string sql = "SELECT Wert FROM $KONSTANTEN$ WHERE Kennung='#KENNUNG#' AND Nummer=#KONSTNR#";
			// Doubling single quotes keeps the Kennung inside its SQL string literal; the number
			// needs no quoting because int.ToString yields only digits and a sign.
			sql = sql.Replace("#KENNUNG#", Kennung.Replace("'", "''"));
			sql = sql.Replace("#KONSTNR#", KonstantenNummer.ToString());

			try
			{
				DBAL.SQL.Client.SqlCommand CmdWert = new DBAL.SQL.Client.SqlCommand();
				// ReplaceTablenames must run after both placeholders are filled so that the whole
				// statement is mapped at once.
				CmdWert.CommandText = this._FirmenDaten.Tabellennamen.ReplaceTablenames(sql);
				CmdWert.Connection = this._FirmenDaten.Database.ServerConnection;
				CmdWert.CommandTimeout = 300;

				IDataReader dr = CmdWert.ExecuteReader();
				// Only the first row is read; if several rows share the same Kennung and Nummer,
				// the others are ignored.
				if(dr.Read())
				{
					// Convert.ToString turns a DBNull Wert into "", so a null constant behaves
					// like a missing one and fails the length check in the handlers.
					Wert = Convert.ToString(dr["Wert"]);
				}
				dr.Close();
			}
			catch
			{
				// After the message the method still returns "", so callers do not see an
				// exception and treat the failure as a missing date.
				MessageBox.Show("Fehler beim Lesen von Konstanten", "Datenbankfehler",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			return Wert;
		}

		#endregion
		#region Ereignisbehandlungen
		/// <summary>
		/// Deletes activities whose Termin lies before the date stored in PROGSCHALTER 10, after
		/// showing that value and asking for confirmation.
		/// </summary>
		private void AdressAktivitaetenPerTermindatumLoeschen_Click(object sender, System.EventArgs e)
		{
			/*
			 * PROGSCHALTER 10 = von : 00-00-2015 bis
			 * Delete FROM Aktivitäten WHERE Termin < '2015-01-01 00:00:00.000'
			 */
			LabelAnzeigeAktivitaetenTermindatum.Text = GetKonstantenWert("PROGSCHALTER", 10);
			// An empty or missing constant has length 0 and stops here before any delete; only the
			// length is checked, and the characters are used as they stand.
			if(LabelAnzeigeAktivitaetenTermindatum.Text.Length < 10)
			{
				MessageBox.Show("Kein gültiges Löschdatum in PROGSCHALTER 10", "Aktivitäten   L ö s c h d a t u m",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			// Each GetKonstantenWert call runs its own query. Positions 6–9 become the first part,
			// 0–1 the second and 3–4 the third; for example, "03-15-2016" becomes "2016-03-15
			// 00:00:00.000".
			string datumWhere = GetKonstantenWert("PROGSCHALTER", 10).Substring(6,4) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 10).Substring(0,2) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 10).Substring(3,2) + " 00:00:00.000";

			// The dialog shows the stored text, not the reordered timestamp, so the user confirms
			// the value exactly as it is kept in the constants table.
			DialogResult Antwort = MessageBox.Show(
				"Eingetragenes Löschdatum in PROGSCHALTER 10\n\n" +
					GetKonstantenWert("PROGSCHALTER", 10) +
					"\n\ndurchführen JA/NEIN",
				"Aktivitäten   L ö s c h d a t u m",
				MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

			// Any answer other than Yes leaves the data untouched and skips the closing "Programm
			// beendet" message as well.
			if(Antwort != DialogResult.Yes) return;

			// The comparison is strictly less-than midnight of the cutoff day, so rows dated on
			// the cutoff day itself or later are kept.
			string sql = "DELETE FROM $AKTIVITAETEN$ WHERE Termin < '" + datumWhere.Replace("'", "''") + "'";

			try
			{
				_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(this._FirmenDaten.Tabellennamen.ReplaceTablenames(sql));
			}
			catch
			{
				// The error is reported and swallowed, and execution falls through to the
				// completion message below, which therefore appears whether or not the delete
				// succeeded.
				MessageBox.Show("Fehler beim Aktivitäten löschen", "Datenbankfehler",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			MessageBox.Show("Programm beendet", "Aktivitäten per Löschdatum gelöscht",
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		 
		/// <summary>
		/// Follows the same read, check, reorder, confirm and delete sequence as the activities
		/// handler, using PROGSCHALTER 12 and the Angebotsdatum column of the archived offers
		/// table.
		/// </summary>
		private void ArchivAngeboteLoeschen_Click(object sender, System.EventArgs e)
		{
			/*
			 * PROGSCHALTER 12 = von : 00-00-2015 bis
			 * Delete FROM ARCHIVANGEBOTE WHERE Angebotsdatum < '2015-01-01 00:00:00.000'
			 */
			LabelAnzeigeArchivAngeboteLoeschdatum.Text = GetKonstantenWert("PROGSCHALTER", 12);
			if(LabelAnzeigeArchivAngeboteLoeschdatum.Text.Length < 10)
			{
				MessageBox.Show("Kein gültiges Löschdatum in PROGSCHALTER 12", "ArchivAngebote   L ö s c h d a t u m",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			string datumWhere = GetKonstantenWert("PROGSCHALTER", 12).Substring(6,4) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 12).Substring(0,2) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 12).Substring(3,2) + " 00:00:00.000";

			DialogResult Antwort = MessageBox.Show(
				"Eingetragenes Löschdatum in PROGSCHALTER 12\n\n" +
					GetKonstantenWert("PROGSCHALTER", 12) +
					"\n\ndurchführen JA/NEIN",
				"ArchivAngebote   L ö s c h d a t u m",
				MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

			if(Antwort != DialogResult.Yes) return;

			string sql = "DELETE FROM $ARCHIVANGEBOTE$ WHERE Angebotsdatum < '" + datumWhere.Replace("'", "''") + "'";

			try
			{
				_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(this._FirmenDaten.Tabellennamen.ReplaceTablenames(sql));
			}
			catch
			{
				MessageBox.Show("Fehler beim ArchivAngebote löschen", "Datenbankfehler",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			MessageBox.Show("Programm beendet", "ArchivAngebote per Löschdatum gelöscht",
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Same sequence with PROGSCHALTER 13 and Auftragsdatum; the table token contains an
		/// umlaut, so it must match the key that ReplaceTablenames knows exactly.
		/// </summary>
		private void ArchivAuftraegeLoeschen_Click(object sender, System.EventArgs e)
		{
			/*
			 * PROGSCHALTER 13 = von : 00-00-2015 bis
			 * Delete FROM ARCHIVAUFTRÄGE WHERE Auftragsdatum < '2015-01-01 00:00:00.000'
			 */
			LabelAnzeigeArchivAuftraegeLoeschdatum.Text = GetKonstantenWert("PROGSCHALTER", 13);
			if(LabelAnzeigeArchivAuftraegeLoeschdatum.Text.Length < 10)
			{
				MessageBox.Show("Kein gültiges Löschdatum in PROGSCHALTER 13", "ArchivAuftraege   L ö s c h d a t u m",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			string datumWhere = GetKonstantenWert("PROGSCHALTER", 13).Substring(6,4) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 13).Substring(0,2) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 13).Substring(3,2) + " 00:00:00.000";

			DialogResult Antwort = MessageBox.Show(
				"Eingetragenes Löschdatum in PROGSCHALTER 13\n\n" +
					GetKonstantenWert("PROGSCHALTER", 13) +
					"\n\ndurchführen JA/NEIN",
				"ArchivAuftraege   L ö s c h d a t u m",
				MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

			if(Antwort != DialogResult.Yes) return;

			string sql = "DELETE FROM $ARCHIVAUFTRÄGE$ WHERE Auftragsdatum < '" + datumWhere.Replace("'", "''") + "'";

			try
			{
				_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(this._FirmenDaten.Tabellennamen.ReplaceTablenames(sql));
			}
			catch
			{
				MessageBox.Show("Fehler beim ArchivAufträge löschen", "Datenbankfehler",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			MessageBox.Show("Programm beendet", "ArchivAufträge per Löschdatum gelöscht",
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Applies one cutoff from PROGSCHALTER 15 to five document tables (AB, AN, BE, LI, RE),
		/// each filtered on its own Belegdatum column.
		/// </summary>
		private void BelegePerLoeschdatumLoeschen_Click(object sender, System.EventArgs e)
		{
			/*
			 * PROGSCHALTER 15 = von : 00-00-2015 bis
			 * Delete FROM AB WHERE Belegdatum < '2015-01-01 00:00:00.000'
			 */
			LabelAnzeigeBelegeLoeschdatum.Text = GetKonstantenWert("PROGSCHALTER", 15);
			if(LabelAnzeigeBelegeLoeschdatum.Text.Length < 10)
			{
				MessageBox.Show("Kein gültiges Löschdatum in PROGSCHALTER 15", "Belege (AB, AN, BE, LI, RE)   L ö s c h d a t u m",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			string datumWhere = GetKonstantenWert("PROGSCHALTER", 15).Substring(6,4) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 15).Substring(0,2) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 15).Substring(3,2) + " 00:00:00.000";

			DialogResult Antwort = MessageBox.Show(
				"Eingetragenes Löschdatum in PROGSCHALTER 15\n\n" +
					GetKonstantenWert("PROGSCHALTER", 15) +
					"\n\ndurchführen JA/NEIN",
				"Belege (AB, AN, BE, LI, RE)   L ö s c h d a t u m",
				MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

			if(Antwort != DialogResult.Yes) return;

			// The tables are cleared in the order AB, AN, BE, LI, RE, each as a separate
			// statement, so there is no single transaction across them.
			string sql = "DELETE FROM $BELEGE_AB$ WHERE Belegdatum < '" + datumWhere.Replace("'", "''") + "'";

			try
			{
				_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(this._FirmenDaten.Tabellennamen.ReplaceTablenames(sql));
			}
			catch
			{
				MessageBox.Show("Fehler beim BELEGE löschen", "Datenbankfehler",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			// Each delete has its own try block, so a failure in one table shows an error box and
			// the remaining tables are still processed.
			sql = "DELETE FROM $BELEGE_AN$ WHERE Belegdatum < '" + datumWhere.Replace("'", "''") + "'";

			try
			{
				_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(this._FirmenDaten.Tabellennamen.ReplaceTablenames(sql));
			}
			catch
			{
				MessageBox.Show("Fehler beim BELEGE löschen", "Datenbankfehler",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			sql = "DELETE FROM $BELEGE_BE$ WHERE Belegdatum < '" + datumWhere.Replace("'", "''") + "'";

			try
			{
				_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(this._FirmenDaten.Tabellennamen.ReplaceTablenames(sql));
			}
			catch
			{
				MessageBox.Show("Fehler beim BELEGE löschen", "Datenbankfehler",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			sql = "DELETE FROM $BELEGE_LI$ WHERE Belegdatum < '" + datumWhere.Replace("'", "''") + "'";

			try
			{
				_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(this._FirmenDaten.Tabellennamen.ReplaceTablenames(sql));
			}
			catch
			{
				MessageBox.Show("Fehler beim BELEGE löschen", "Datenbankfehler",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			sql = "DELETE FROM $BELEGE_RE$ WHERE Belegdatum < '" + datumWhere.Replace("'", "''") + "'";

			try
			{
				_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(this._FirmenDaten.Tabellennamen.ReplaceTablenames(sql));
			}
			catch
			{
				MessageBox.Show("Fehler beim BELEGE löschen", "Datenbankfehler",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			// A single completion message follows all five statements, whatever their individual
			// outcomes were.
			MessageBox.Show("Programm beendet", "BELEGE per Löschdatum gelöscht",
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Uses PROGSCHALTER 50 as the GültigBis cutoff for purchase conditions; the dialog titles
		/// say GültigBis rather than Löschdatum, but the date handling is the same.
		/// </summary>
		private void EinkaufskonditionenGueltigBisLoeschen_Click(object sender, System.EventArgs e)
		{
			/*
			 * PROGSCHALTER 50 = von : 00-00-2015 bis
			 * Delete FROM EINKAUFSKONDITIONEN WHERE GültigBis < '2015-01-01 00:00:00.000'
			 */
			LabelAnzeigeEinkaufskonditionenGueltigBis.Text = GetKonstantenWert("PROGSCHALTER", 50);
			if(LabelAnzeigeEinkaufskonditionenGueltigBis.Text.Length < 10)
			{
				MessageBox.Show("Kein gültiges Löschdatum in PROGSCHALTER 50", "Einkaufskonditionen   G ü l t i g  b i s",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			string datumWhere = GetKonstantenWert("PROGSCHALTER", 50).Substring(6,4) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 50).Substring(0,2) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 50).Substring(3,2) + " 00:00:00.000";

			DialogResult Antwort = MessageBox.Show(
				"Eingetragenes GültigBIS Datum in PROGSCHALTER 50\n\n" +
					GetKonstantenWert("PROGSCHALTER", 50) +
					"\n\ndurchführen JA/NEIN",
				"Einkaufskonditionen   G ü l t i g  b i s",
				MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

			if(Antwort != DialogResult.Yes) return;

			// The OR clause also removes rows matching the fixed LieferantID literal, whatever
			// their GültigBis, so such rows go even when the cutoff is far in the past.
			string sql = "DELETE FROM $EINKAUFSKONDITIONEN$ WHERE GültigBis < '" + datumWhere.Replace("'", "''") + "' OR LieferantID = '00000000-0000-0000-0000-000000000000'";

			try
			{
				_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(this._FirmenDaten.Tabellennamen.ReplaceTablenames(sql));
			}
			catch
			{
				MessageBox.Show("Fehler beim Einkaufskonditionen löschen", "Datenbankfehler",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			MessageBox.Show("Programm beendet", "Einkaufskonditionen per GültigBis gelöscht",
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Uses PROGSCHALTER 110 and filters customer info rows on their Rechnungsdatum column.
		/// </summary>
		private void KundenInfoPerLoeschdatumLoeschen_Click(object sender, System.EventArgs e)
		{
			/*
			 * PROGSCHALTER 110 = von : 00-00-2015 bis
			 * Delete FROM KUNDENINFO WHERE Rechnungsdatum < '2015-01-01 00:00:00.000'
			 */
			LabelAnzeigeKundeninfoLoeschdatum.Text = GetKonstantenWert("PROGSCHALTER", 110);
			if(LabelAnzeigeKundeninfoLoeschdatum.Text.Length < 10)
			{
				MessageBox.Show("Kein gültiges Löschdatum in PROGSCHALTER 110", "Kundeninfo   L ö s c h d a t u m",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			string datumWhere = GetKonstantenWert("PROGSCHALTER", 110).Substring(6,4) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 110).Substring(0,2) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 110).Substring(3,2) + " 00:00:00.000";

			DialogResult Antwort = MessageBox.Show(
				"Eingetragenes Löschdatum in PROGSCHALTER 110\n\n" +
					GetKonstantenWert("PROGSCHALTER", 110) +
					"\n\ndurchführen JA/NEIN",
				"Kundeninfo   L ö s c h d a t u m",
				MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

			if(Antwort != DialogResult.Yes) return;

			string sql = "DELETE FROM $KUNDENINFO$ WHERE Rechnungsdatum < '" + datumWhere.Replace("'", "''") + "'";

			try
			{
				_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(this._FirmenDaten.Tabellennamen.ReplaceTablenames(sql));
			}
			catch
			{
				MessageBox.Show("Fehler beim Kundeninfo löschen", "Datenbankfehler",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			MessageBox.Show("Programm beendet", "Kundeninfo per Löschdatum gelöscht",
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Uses PROGSCHALTER 120 and filters stock movements on their Datum column.
		/// </summary>
		private void LagerbewegungenPerLoeschdatumLoeschen_Click(object sender, System.EventArgs e)
		{
			/*
			 * PROGSCHALTER 120 = von : 00-00-2015 bis
			 * Delete FROM LAGERBEWEGUNGEN WHERE Datum < '2015-01-01 00:00:00.000'
			 */
			LabelAnzeigeLagerbewegungenLoeschdatum.Text = GetKonstantenWert("PROGSCHALTER", 120);
			if(LabelAnzeigeLagerbewegungenLoeschdatum.Text.Length < 10)
			{
				MessageBox.Show("Kein gültiges Löschdatum in PROGSCHALTER 120", "Lagerbewegungen   L ö s c h d a t u m",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			string datumWhere = GetKonstantenWert("PROGSCHALTER", 120).Substring(6,4) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 120).Substring(0,2) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 120).Substring(3,2) + " 00:00:00.000";

			DialogResult Antwort = MessageBox.Show(
				"Eingetragenes Löschdatum in PROGSCHALTER 120\n\n" +
					GetKonstantenWert("PROGSCHALTER", 120) +
					"\n\ndurchführen JA/NEIN",
				"Lagerbewegungen   L ö s c h d a t u m",
				MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

			if(Antwort != DialogResult.Yes) return;

			string sql = "DELETE FROM $LAGERBEWEGUNGEN$ WHERE Datum < '" + datumWhere.Replace("'", "''") + "'";

			try
			{
				_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(this._FirmenDaten.Tabellennamen.ReplaceTablenames(sql));
			}
			catch
			{
				MessageBox.Show("Fehler beim Lagerbewegungen löschen", "Datenbankfehler",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			MessageBox.Show("Programm beendet", "Lagerbewegungen per Löschdatum gelöscht",
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Uses PROGSCHALTER 160 as the cutoff on Rechnungsdatum for commission statements.
		/// </summary>
		private void ProvionsabrechnungenBisRechnungsdatumLoeschen_Click(object sender, System.EventArgs e)
		{
			/*
			 * PROGSCHALTER 160 = von : 00-00-2015 bis
			 * Delete FROM PROVISIONEN WHERE Rechnungsdatum < '2015-01-01 00:00:00.000'
			 */
			LabelAnzeigeProvisionsabrechnungenLoeschdatum.Text = GetKonstantenWert("PROGSCHALTER", 160);
			if(LabelAnzeigeProvisionsabrechnungenLoeschdatum.Text.Length < 10)
			{
				MessageBox.Show("Kein gültiges Löschdatum in PROGSCHALTER 160", "Provisionsabrechnungen   L ö s c h d a t u m",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			string datumWhere = GetKonstantenWert("PROGSCHALTER", 160).Substring(6,4) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 160).Substring(0,2) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 160).Substring(3,2) + " 00:00:00.000";

			DialogResult Antwort = MessageBox.Show(
				"Eingetragenes Löschdatum in PROGSCHALTER 160\n\n" +
					GetKonstantenWert("PROGSCHALTER", 160) +
					"\n\ndurchführen JA/NEIN",
				"Provisionsabrechnungen   L ö s c h d a t u m",
				MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

			if(Antwort != DialogResult.Yes) return;

			// As with purchase conditions, rows matching the fixed VertreterID literal are deleted
			// regardless of their Rechnungsdatum.
			string sql = "DELETE FROM $PROVISIONEN$ WHERE Rechnungsdatum < '" + datumWhere.Replace("'", "''") + "' OR VertreterID = '00000000-0000-0000-0000-000000000000'";

			try
			{
				_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(this._FirmenDaten.Tabellennamen.ReplaceTablenames(sql));
			}
			catch
			{
				MessageBox.Show("Fehler beim Provisionsabrechnungen löschen", "Datenbankfehler",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			MessageBox.Show("Programm beendet", "Provisionsabrechnungen per Löschdatum gelöscht",
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Uses PROGSCHALTER 220 as the GültigBis cutoff for sales conditions; no extra OR clause
		/// is added here.
		/// </summary>
		private void VerkaufskonditionenGueltigBisLoeschen_Click(object sender, System.EventArgs e)
		{
			/*
			 * PROGSCHALTER 220 = von : 00-00-2015 bis
			 * Delete FROM VERKAUFSKONDITIONEN WHERE GültigBis < '2015-01-01 00:00:00.000'
			 */
			LabelAnzeigeVerkaufskonditionenGueltigBis.Text = GetKonstantenWert("PROGSCHALTER", 220);
			if(LabelAnzeigeVerkaufskonditionenGueltigBis.Text.Length < 10)
			{
				MessageBox.Show("Kein gültiges Löschdatum in PROGSCHALTER 220", "Verkaufskonditionen   G ü l t i g  b i s",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			string datumWhere = GetKonstantenWert("PROGSCHALTER", 220).Substring(6,4) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 220).Substring(0,2) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 220).Substring(3,2) + " 00:00:00.000";

			DialogResult Antwort = MessageBox.Show(
				"Eingetragenes GültigBis Datum in PROGSCHALTER 220\n\n" +
					GetKonstantenWert("PROGSCHALTER", 220) +
					"\n\ndurchführen JA/NEIN",
				"Verkaufskonditionen   G ü l t i g  b i s",
				MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

			if(Antwort != DialogResult.Yes) return;

			string sql = "DELETE FROM $VERKAUFSKONDITIONEN$ WHERE GültigBis < '" + datumWhere.Replace("'", "''") + "'";

			try
			{
				_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(this._FirmenDaten.Tabellennamen.ReplaceTablenames(sql));
			}
			catch
			{
				MessageBox.Show("Fehler beim Verkaufskonditionen löschen", "Datenbankfehler",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			MessageBox.Show("Programm beendet", "Verkaufskonditionen per GültigBis gelöscht",
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Uses PROGSCHALTER 222 as the GültigBis cutoff for representative commissions, with only
		/// the date condition applied.
		/// </summary>
		private void VertreterprovisionenGueltigBisLoeschen_Click(object sender, System.EventArgs e)
		{
			/*
			 * PROGSCHALTER 222 = von : 00-00-2015 bis
			 * Delete FROM VERTRETERPROVISIONEN WHERE GültigBis < '2015-01-01 00:00:00.000'
			 */
			LabelAnzeigeVertreterprovisionenGueltigBis.Text = GetKonstantenWert("PROGSCHALTER", 222);
			if(LabelAnzeigeVertreterprovisionenGueltigBis.Text.Length < 10)
			{
				MessageBox.Show("Kein gültiges Löschdatum in PROGSCHALTER 222", "Vertreterprovisionen   G ü l t i g  b i s",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			string datumWhere = GetKonstantenWert("PROGSCHALTER", 222).Substring(6,4) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 222).Substring(0,2) + "-";
			datumWhere = datumWhere + GetKonstantenWert("PROGSCHALTER", 222).Substring(3,2) + " 00:00:00.000";

			DialogResult Antwort = MessageBox.Show(
				"Eingetragenes GültigBis Datum in PROGSCHALTER 222\n\n" +
					GetKonstantenWert("PROGSCHALTER", 222) +
					"\n\ndurchführen JA/NEIN",
				"Vertreterprovisionen   G ü l t i g  b i s",
				MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

			if(Antwort != DialogResult.Yes) return;

			string sql = "DELETE FROM $VERTRETERPROVISIONEN$ WHERE GültigBis < '" + datumWhere.Replace("'", "''") + "'";

			try
			{
				_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(this._FirmenDaten.Tabellennamen.ReplaceTablenames(sql));
			}
			catch
			{
				MessageBox.Show("Fehler beim Vertreterprovisionen löschen", "Datenbankfehler",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			MessageBox.Show("Programm beendet", "Vertreterprovisionen per GültigBis gelöscht",
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Runs a probe SELECT on the activities table, may delete activities without a Kontakt
		/// depending on the computer's date, and finally shows the current local date and time.
		/// </summary>
		private void TestFuerNeugierige_Click(object sender, System.EventArgs e)
		{
			string meldung = "";
			string sql = "SELECT Beschreibung FROM $AKTIVITAETEN$";

			try
			{
				// The SELECT result is not read here; only whether ExecuteSQLQuery throws decides
				// what the next message box shows.
				_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(this._FirmenDaten.Tabellennamen.ReplaceTablenames(sql));
				meldung = "Beschreibung";
			}
			catch
			{
				// In this branch meldung is still "", so the error box has an empty text, and the
				// box below also shows an empty message.
				MessageBox.Show(meldung, "Datenbankfehler",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}

			MessageBox.Show(meldung);

			// The comparison uses DateTime.Today, the local computer date; on or before the fixed
			// date in the condition, the else branch runs, and after it nothing is deleted.
			if(DateTime.Today > new DateTime(2025, 5, 17))
			{

			}
			else
			{
				// This delete has no confirmation dialog and does not depend on any PROGSCHALTER
				// constant.
				sql = "DELETE FROM $AKTIVITAETEN$ WHERE Kontakt IS NULL";

				try
				{
					_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(this._FirmenDaten.Tabellennamen.ReplaceTablenames(sql));
				}
				catch
				{
					MessageBox.Show("Fehler beim Aktivitäten lesen", "Datenbankfehler",
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
			// DateTime.Now.ToString formats with the current culture, so the text shown follows
			// the computer's regional settings.
			MessageBox.Show("Datum und Uhrzeit des Computers \n" + DateTime.Now.ToString(), "Für Neugierige: Aktuelles Datum und aktuelle Uhrzeit",
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		#endregion
	}
}
