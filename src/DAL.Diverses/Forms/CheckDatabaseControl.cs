/*
 * Adds a control that runs a fixed sequence of database maintenance steps when its single button
 * is clicked, using the FirmenDaten instance held by the base class as the only database context.
 * Most steps build a T-SQL batch containing $…$ table tokens, pass the text through
 * Tabellennamen.ReplaceTablenames and execute it on the shared ServerConnection. Other steps load
 * rows through view lists, typed header objects or DataAdapterBase instances and write back
 * row-by-row updates or inserts. The click handler first applies schema changes and seeds
 * constants, then deletes rows that refer to flagged addresses or articles or that have no header,
 * then runs steps gated by date or by a project switch. It finally restores the status label and
 * cursor and reports success.
 */
using System;
using System.Windows.Forms;

namespace DAL.Diverses.Forms
{
	/// <summary>
	/// Control whose helpers reach the database only through the inherited _FirmenDaten field: its
	/// connection, its table-name mapping, its constants and its view lists. The helpers keep no
	/// state of their own between calls, so each of them can also be called on its own.
	/// </summary>
	public class CheckDatabaseControl : DAL.Common.Forms.ControlBaseFirmenDaten
	{
		/// <summary>
		/// Starts a full check run; its Click event is wired to DatenbankPruefenStarten_Click in
		/// InitializeComponent.
		/// </summary>
		private System.Windows.Forms.Button ButtonCheckDatabase;
		/// <summary>
		/// Status label that stays hidden until a run starts and is hidden again when the run ends.
		/// AufträgeChecken also repaints it once per order.
		/// </summary>
		private Teslab.BlinkLabel.BlinkLabel LabelProgrammState;
		/// <summary>
		/// Top-docked container holding the button and the status label.
		/// </summary>
		private Teslab.AutoScalePanel.AutoScalePanel Panel;

		//*****************************************************************
		public CheckDatabaseControl() : base(null)
		{
			// Designer path: the base constructor receives null instead of a FirmenDaten instance,
			// so a control built this way has no database context for the checks.
			InitializeComponent();
		}

		//****************************************************************
		public CheckDatabaseControl(DAL.Firmendaten.FirmenDaten fd) : base(fd)
		{
			// Runtime path: fd goes to the base constructor before the child controls are created,
			// and every check below works against it.
			InitializeComponent();
		}

		#region Windows Form-Designer generierter Code

		//*****************************************************************
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.Panel = new Teslab.AutoScalePanel.AutoScalePanel();
			this.LabelProgrammState = new Teslab.BlinkLabel.BlinkLabel();
			this.ButtonCheckDatabase = new System.Windows.Forms.Button();
			this.Panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// Panel
			// 
			this.Panel.Controls.Add(this.ButtonCheckDatabase);
			this.Panel.Controls.Add(this.LabelProgrammState);
			this.Panel.Dock = System.Windows.Forms.DockStyle.Top;
			this.Panel.Location = new System.Drawing.Point(0, 0);
			this.Panel.Name = "Panel";
			this.Panel.Size = new System.Drawing.Size(624, 56);
			this.Panel.TabIndex = 0;
			// 
			// LabelProgrammState
			// 
			this.LabelProgrammState.Blinken = true;
			this.LabelProgrammState.BlinkFarbe = System.Drawing.Color.Red;
			this.LabelProgrammState.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelProgrammState.ForeColor = System.Drawing.Color.Red;
			this.LabelProgrammState.Location = new System.Drawing.Point(297, 33);
			this.LabelProgrammState.Name = "LabelProgrammState";
			this.LabelProgrammState.Size = new System.Drawing.Size(327, 24);
			this.LabelProgrammState.TabIndex = 202;
			this.LabelProgrammState.Text = "Programm arbeitet......";
			this.LabelProgrammState.Visible = false;
			// 
			// ButtonCheckDatabase
			// 
			this.ButtonCheckDatabase.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.ButtonCheckDatabase.Location = new System.Drawing.Point(23, 33);
			this.ButtonCheckDatabase.Name = "ButtonCheckDatabase";
			this.ButtonCheckDatabase.Size = new System.Drawing.Size(247, 24);
			this.ButtonCheckDatabase.TabIndex = 206;
			this.ButtonCheckDatabase.Text = "Datenbanküberprüfung starten";
			this.ButtonCheckDatabase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ButtonCheckDatabase.UseVisualStyleBackColor = false;
			this.ButtonCheckDatabase.Click += new System.EventHandler(this.DatenbankPruefenStarten_Click);
			// 
			// CheckDatabaseControl
			// 
			this.Controls.Add(this.Panel);
			this.HeaderText = "Datenbank überprüfen";
			this.Name = "CheckDatabaseControl";
			this.ProgID = "P910:";
			this.Size = new System.Drawing.Size(624, 512);
			this.Panel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		//*****************************************************************
		public override void InitViewLists()
		{
			// The design-mode branch is empty and there is no other code, so this override loads
			// nothing in either mode. Because the base implementation is not called, whatever it
			// would load is skipped for this control.
			if (DesignMode)
			{
				// do nothing!
			}
		}

		#region Prüfungs-Sub-Procedures
		//********************************************************************
		public void ADRESSENprüfen()
		{
			// Deletes address rows in which Matchcode and every other listed text column equal the
			// empty string, but keeps the row with the all-zero ID. A row with any non-empty
			// column is kept. So is a row with NULL in any of these columns, because NULL = '' is
			// not true in SQL.
			string sqlBefehl = "BEGIN " +
								"\n" +
								"\tDELETE FROM $ADRESSEN$ WHERE Matchcode = ''" +
								"\n\t\tAND Titel = '' " +
								"\n\t\tAND Anrede = '' " +
								"\n       AND Zuname = '' " +
								"\n\t\tAND Vorname = '' " +
								"\n\t\tAND Strasse = '' " +
								"\n       AND Land = '' " +
								"\n\t\tAND PLZ = '' " +
								"\n       AND Ort = '' " +
								"\n\t\tAND Name2 = '' " +
								"\n\t\tAND Name3 = '' " +
								"\n       AND ID<> '{00000000-0000-0000-0000-000000000000}' " +
								"\n" +
								"END";

			// Every helper sends its SQL text through ReplaceTablenames before executing it. The
			// raw text still holds the $…$ tokens, so skipping this call would send those tokens
			// to the server unchanged.
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			// The statement is run for its side effect only; no affected-row count is read back or
			// shown to the user.
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void AKTIVITAETENprüfen()
		{
			// Removes activities whose Kontakt refers to an address with a non-zero Gelöscht flag,
			// except the all-zero address ID. The flagged address rows themselves stay in place.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $AKTIVITAETEN$ WHERE Kontakt IN " +
							   "(Select ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void ANGEBOTEprüfen()
		{
			// First batch: deletes offers whose KundenID belongs to a flagged address. It runs
			// before the position batch, so that batch already sees the reduced offer table.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $ANGEBOTE$ WHERE KundenID IN " +
							   "(Select ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);

			// Second batch: removes offer positions according to the NOT IN test against the offer
			// table exactly as written. Archive offers, archive orders, orders and purchase orders
			// use the same shape.
			sqlBefehl = "BEGIN " +
						"\n" +
						"DELETE FROM $ANGEBOTSPOSITIONEN$ where Auftrag NOT IN (SELECT ID FROM $ANGEBOTE$ WHERE Auftrag = ID) " +
						"\n" +
						"END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void ANSPRECHPARTNERprüfen()
		{
			// Two DELETEs in one batch. A contact-person link goes when either side refers to a
			// flagged address, whether that is KontaktID or AnsprechpartnerID.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $ANSPRECHPARTNER$ WHERE KontaktID IN " +
							   "(Select ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "DELETE FROM $ANSPRECHPARTNER$ WHERE AnsprechpartnerID IN " +
							   "(Select ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void ARCHIVANGEBOTEprüfen()
		{
			// Same two-phase pattern as ANGEBOTEprüfen, applied to archived offers and their
			// positions: headers of flagged customers first, then positions.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $ARCHIVANGEBOTE$ WHERE KundenID IN " +
							   "(Select ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);

			sqlBefehl = "BEGIN " +
						"\n" +
						"DELETE FROM $ARCHIVANGEBOTSPOSITIONEN$ WHERE Auftrag NOT IN (SELECT ID FROM $ARCHIVANGEBOTE$ WHERE Auftrag = ID) " +
						"\n" +
						"END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void ARCHIVAUFTRÄGEprüfen()
		{
			// Same two-phase pattern for archived orders and their positions. The header delete
			// again comes first so the position test runs against the reduced header table.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $ARCHIVAUFTRÄGE$ WHERE KundenID IN " +
							   "(Select ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);

			sqlBefehl = "BEGIN " +
						"\n" +
						"DELETE FROM $ARCHIVAUFTRAGSPOSITIONEN$ WHERE Auftrag NOT IN (SELECT ID FROM $ARCHIVAUFTRÄGE$ WHERE Auftrag = ID) " +
						"\n" +
						"END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void ARTIKEL_BATCHNUMMERprüfen()
		{
			// Deletes batch numbers of articles whose Gelöscht flag is non-zero, skipping the
			// all-zero article ID. The article rows themselves are not touched.
			string sqlBefehl = "BEGIN " +
							   "\n" +
								"DELETE FROM $ARTIKELBATCHNUMMER$ WHERE ArtikelID in (SELECT ID FROM $ARTIKEL$ WHERE Gelöscht <> 0 " +
								"\n" +
								"AND ID <> '00000000-0000-0000-0000-000000000000') " +
								"\n" +
								"END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void ARTIKEL_EINKAUFSPREISEprüfen()
		{
			// Purchase prices are cleaned twice, first by article and then by supplier. A price
			// row therefore disappears if either its article or its supplier address is flagged.
			string sqlBefehl = "BEGIN " +
							   "\n" +
								"DELETE FROM $EINKAUFSPREISE$ WHERE ArtikelID in (SELECT ID FROM $ARTIKEL$ WHERE Gelöscht <> 0 " +
								"\n" +
								"AND ID <> '00000000-0000-0000-0000-000000000000') " +
								"\n" +
								"END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);

			// Lieferant is compared with address IDs here, while the first batch compares
			// ArtikelID with article IDs.
			sqlBefehl = "BEGIN " +
						"\n" +
						"DELETE FROM $EINKAUFSPREISE$ WHERE Lieferant in (SELECT ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 " +
						"\n" +
						"AND ID <> '00000000-0000-0000-0000-000000000000') " +
						"\n" +
						"END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void ARTIKEL_FREMDSPACHEprüfen()
		{
			// Removes foreign-language texts of flagged articles, again excluding the all-zero
			// article ID.
			string sqlBefehl = "BEGIN " +
							   "\n" +
								"DELETE FROM $ARTIKELFREMDSPRACHE$ WHERE ArtikelID in (SELECT ID FROM $ARTIKEL$ WHERE Gelöscht <> 0 " +
								"\n" +
								"AND ID <> '00000000-0000-0000-0000-000000000000') " +
								"\n" +
								"END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void ARTIKEL_Preislistenprüfen()
		{
			// Removes price-list rows of flagged articles.
			string sqlBefehl = "BEGIN " +
							   "\n" +
								"DELETE FROM $PREISLISTEN$ WHERE ArtikelID in (SELECT ID FROM $ARTIKEL$ WHERE Gelöscht <> 0 " +
								"\n" +
								"AND ID <> '00000000-0000-0000-0000-000000000000') " +
								"\n" +
								"END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void ARTIKEL_STAFFELPREISEprüfen()
		{
			// Removes tiered-price rows of flagged articles.
			string sqlBefehl = "BEGIN " +
							   "\n" +
								"DELETE FROM $ARTIKELSTAFFELPREIS$ WHERE ArtikelID in (SELECT ID FROM $ARTIKEL$ WHERE Gelöscht <> 0 " +
								"\n" +
								"AND ID <> '00000000-0000-0000-0000-000000000000') " +
								"\n" +
								"END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void ARTIKEL_ZUSATZDATENprüfen()
		{
			// Removes additional-data rows of flagged articles.
			string sqlBefehl = "BEGIN " +
							   "\n" +
								"DELETE FROM $ARTIKELZUSATZDATEN$ WHERE ArtikelID in (SELECT ID FROM $ARTIKEL$ WHERE Gelöscht <> 0 " +
								"\n" +
								"AND ID <> '00000000-0000-0000-0000-000000000000') " +
								"\n" +
								"END";
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void ArtikelTabellenPruefen()
		{
			// Creates three article sub-tables if they are missing. Each batch first asks
			// sysobjects whether a user table with that name exists and only then runs CREATE
			// TABLE, so a repeated run leaves existing tables and their data untouched. Every new
			// table gets a clustered primary key on ID and a foreign key from ArtikelID to the
			// article table, which must already exist for the CREATE to succeed.
			string sqlBefehl = "";

			// PRÜFEN 1: ARTIKELBATCHNUMMER
			sqlBefehl = "/****** Objekt:  Table [$ARTIKELBATCHNUMMER$]    Skriptdatum: 05/29/2008 17:00:40 ******/" +
								" if not exists (select * from dbo.sysobjects where id = object_id(N'[$ARTIKELBATCHNUMMER$]') " +
								"and OBJECTPROPERTY(id, N'IsUserTable') = 1) " +
									" BEGIN" +
									" CREATE TABLE [$ARTIKELBATCHNUMMER$]( " +
									  "\t[ID] [uniqueidentifier] NOT NULL, " +
									  "\t[ArtikelID] [uniqueidentifier] NOT NULL, " +
									  "\t[Batchnummer] [int] NOT NULL, " +
									  "\t[Artikelnummer] [nvarchar](20) COLLATE Latin1_General_CI_AS NOT NULL, " +
									  "\t[MatchCode] [nvarchar](45) COLLATE Latin1_General_CI_AS NOT NULL, " +
									  "\t[Bezeichnung] [nvarchar](1000) COLLATE Latin1_General_CI_AS NOT NULL, " +
									  "\t[ErstelltAm] [datetime] NOT NULL, " +
									  "\tCONSTRAINT [PK_$ARTIKELBATCHNUMMER$] PRIMARY KEY  CLUSTERED " +
									  "\t( " +
									  "\t\t[ID] " +
									  "\t)  ON [PRIMARY] , " +
									  "\tCONSTRAINT [FK_$ARTIKELBATCHNUMMER$_ArtikelID_TO_$ARTIKEL$_ID] FOREIGN KEY  " +
									  "\t( " +
									  "\t\t[ArtikelID] " +
									  "\t) REFERENCES [$ARTIKEL$] ( " +
									  "\t\t[ID] " +
									  "\t)  " +
									  ") ON [PRIMARY]  " +
									  "END";
			// The batch-number table is created with an integer Batchnummer plus copies of article
			// number, match code and description and a creation timestamp, all NOT NULL.
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);

			// PRÜFEN 2: ARTIKELFREMDSPRACHE
			sqlBefehl = "/****** Objekt:  Table [$ARTIKELFREMDSPRACHE$]    Skriptdatum: 05/29/2008 17:00:40 ******/" +
								" if not exists (select * from dbo.sysobjects where id = object_id(N'[$ARTIKELFREMDSPRACHE$]') " +
								"and OBJECTPROPERTY(id, N'IsUserTable') = 1)" +
									" BEGIN" +
									" CREATE TABLE [$ARTIKELFREMDSPRACHE$](" +
									  " [ID] [uniqueidentifier] NOT NULL," +
									  " [ArtikelID] [uniqueidentifier] NOT NULL," +
									  " [Sprache] [uniqueidentifier] NOT NULL ," +
									  " [Bezeichnung] [nvarchar](1000) COLLATE Latin1_General_CI_AS NOT NULL," +
									  " [VerpackungsmengeEinheit] [nvarchar](4) COLLATE Latin1_General_CI_AS NOT NULL," +
									  " [VerrechnungsmengeEinheit] [nvarchar](4) COLLATE Latin1_General_CI_AS NOT NULL," +
									  " CONSTRAINT [PK_$ARTIKELFREMDSPRACHE$] PRIMARY KEY  CLUSTERED" +
									  " ( [ID] )  ON [PRIMARY] ," +
									  " CONSTRAINT [FK_$ARTIKELFREMDSPRACHE$_ArtikelID_TO_$ARTIKEL$_ID] FOREIGN KEY" +
									  " ( [ArtikelID] ) REFERENCES [$ARTIKEL$] ( [ID] )" +
									  " ) ON [PRIMARY]" +
									  " END";
			// The foreign-language table holds per-language description and unit texts. Sprache is
			// a GUID column without a foreign key in this definition.
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);

			// PRÜFEN 3: ARTIKELSTAFFELPREIS
			sqlBefehl = "/****** Objekt:  Table [$ARTIKELSTAFFELPREIS$]    Skriptdatum: 05/29/2008 17:00:40 ******/" +
								" if not exists (select * from dbo.sysobjects where id = object_id(N'[$ARTIKELSTAFFELPREIS$]') " +
								"and OBJECTPROPERTY(id, N'IsUserTable') = 1)" +
									" BEGIN" +
									" CREATE TABLE [$ARTIKELSTAFFELPREIS$](" +
									  " [ID] [uniqueidentifier] NOT NULL," +
									  " [ArtikelID] [uniqueidentifier] NOT NULL," +
									  " [Ab_Menge1] [float] NOT NULL ," +
									  " [Preis1] [float] NOT NULL ," +
									  " [Ab_Menge2] [float] NOT NULL ," +
									  " [Preis2] [float] NOT NULL ," +
									  " [Ab_Menge3] [float] NOT NULL ," +
									  " [Preis3] [float] NOT NULL ," +
									  " [Ab_Menge4] [float] NOT NULL ," +
									  " [Preis4] [float] NOT NULL ," +
									  " [Ab_Menge5] [float] NOT NULL ," +
									  " [Preis5] [float] NOT NULL ," +
									  " [Ab_Menge6] [float] NOT NULL ," +
									  " [Preis6] [float] NOT NULL ," +
									  " [Ab_Menge7] [float] NOT NULL ," +
									  " [Preis7] [float] NOT NULL ," +
									  " [Ab_Menge8] [float] NOT NULL ," +
									  " [Preis8] [float] NOT NULL ," +
									  " [Ab_Menge9] [float] NOT NULL ," +
									  " [Preis9] [float] NOT NULL ," +
									  " [Ab_Menge10] [float] NOT NULL ," +
									  " [Preis10] [float] NOT NULL ," +
									  " CONSTRAINT [PK_$ARTIKELSTAFFELPREIS$] PRIMARY KEY  CLUSTERED" +
									  " ( [ID] )  ON [PRIMARY] ," +
									  " CONSTRAINT [FK_$ARTIKELSTAFFELPREIS$_ArtikelID_TO_$ARTIKEL$_ID] FOREIGN KEY" +
									  " ( [ArtikelID] ) REFERENCES [$ARTIKEL$] ( [ID] )" +
									  " ) ON [PRIMARY]" +
									  " END ";
			// The tiered-price table stores up to ten quantity/price pairs as fixed NOT NULL float
			// columns Ab_Menge1…Ab_Menge10 and Preis1…Preis10, rather than one row per tier.
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void AufträgeChecken(System.Collections.ArrayList Aufträge)
		{
			// Aligns dates in three tables with the data of the given orders: open items, customer
			// info and customer accounts. Each table is loaded completely once and its view sorted
			// by invoice number. Then, for every order, the matching row is found and a
			// parameterised UPDATE is sent only when a stored date differs. Aufträge must hold
			// KopfzeileItemView elements, since the foreach casts each element to that type.
			string cmdText = "";
			//Rechnungsjournal lesen
			cmdText = "SELECT * FROM $OFFENEPOSTEN$";
			// The adapter serves two purposes: it fills the table, and later it holds the UPDATE
			// command that is executed directly per row. The adapter's own Update is never called,
			// so the in-memory DataTable is not written back.
			DAL.Common.DBAL.DataAdapterBase adapterRJ = new DAL.Common.DBAL.DataAdapterBase(this._FirmenDaten.Database.ServerConnection);
			adapterRJ.SelectCommand.CommandText = this._FirmenDaten.Tabellennamen.ReplaceTablenames(cmdText);
			//UpdateStatement
			cmdText = "UPDATE $OFFENEPOSTEN$ SET Beleg_Datum=@Beleg_Datum, Fällig=@Fällig WHERE ID=@ID";
			cmdText = this._FirmenDaten.Tabellennamen.ReplaceTablenames(cmdText);
			adapterRJ.UpdateCommand.CommandText = cmdText;
			//Datatable generieren
			System.Data.DataTable tableRechnungsjournal = new System.Data.DataTable();
			// Fill returns the filled table, which replaces the empty instance created on the line
			// above.
			tableRechnungsjournal = adapterRJ.Fill(tableRechnungsjournal);
			// DataView.Find searches the sort key, so Sort must be set before the lookups in the
			// loop. The key column is Beleg_Nummer, and Find is later given the order's
			// Rechnungsnummer.
			tableRechnungsjournal.DefaultView.Sort = "Beleg_Nummer";

			//Kundeninfo lesen
			DAL.Common.DBAL.DataAdapterBase adapterKI = new DAL.Common.DBAL.DataAdapterBase(this._FirmenDaten.Database.ServerConnection);
			adapterKI.SelectCommand.CommandText = this._FirmenDaten.Tabellennamen.ReplaceTablenames("SELECT * FROM $KUNDENINFO$");
			//UpdateStatement
			cmdText = "UPDATE $KUNDENINFO$ SET Rechnungsdatum=@Beleg_Datum WHERE Rechnungsnummer=@RENR AND KundenID=@KUNDENID";
			cmdText = this._FirmenDaten.Tabellennamen.ReplaceTablenames(cmdText);
			adapterKI.UpdateCommand.CommandText = cmdText;
			//Datatable generieren
			System.Data.DataTable tableKundeninfo = new System.Data.DataTable();
			tableKundeninfo = adapterKI.Fill(tableKundeninfo);
			// Customer info is sorted and searched by Rechnungsnummer. Its UPDATE matches on
			// invoice number plus customer ID rather than on a row ID.
			tableKundeninfo.DefaultView.Sort = "Rechnungsnummer";

			//Kundenkonten lesen
			DAL.Common.DBAL.DataAdapterBase adapterKK = new DAL.Common.DBAL.DataAdapterBase(this._FirmenDaten.Database.ServerConnection);
			adapterKK.SelectCommand.CommandText = this._FirmenDaten.Tabellennamen.ReplaceTablenames("SELECT * FROM $KUNDENKONTEN$");
			//UpdateStatement
			cmdText = "UPDATE $KUNDENKONTEN$ SET Beleg_Datum=@Beleg_Datum WHERE ID=@ID";
			cmdText = this._FirmenDaten.Tabellennamen.ReplaceTablenames(cmdText);
			adapterKK.UpdateCommand.CommandText = cmdText;
			//Datatable generieren
			System.Data.DataTable tableKundenkonten = new System.Data.DataTable();
			tableKundenkonten = adapterKK.Fill(tableKundenkonten);
			// Customer accounts use the same Beleg_Nummer key as the open items, and their UPDATE
			// matches by row ID.
			tableKundenkonten.DefaultView.Sort = "Beleg_Nummer";

			// Change flag for the current table section. It is reset before each of the three
			// sections, so a change found in one table never causes an update in another.
			bool aenderung = false;

			// A single header object is created once and reloaded by Refresh for every order,
			// instead of constructing a new one per order.
			DAL.Auftrag.AuftragKopfzeile auftrag = new DAL.Auftrag.AuftragKopfzeile(this._FirmenDaten, false);
			foreach (DAL.Auftrag.KopfzeileItemView aufIV in Aufträge)
			{
				auftrag.Refresh(aufIV, _FirmenDaten.Konstanten);
				// The header is used through its KopfzeileItem form. If that yields null, all
				// three sections are skipped for this order, but the label is still repainted.
				DAL.Auftrag.KopfzeileItem aufItem = auftrag;
				if (aufItem != null)
				{
					aenderung = false;
					//Rechungsjournal---------------------------------------------------
					int index = tableRechnungsjournal.DefaultView.Find(aufIV.Rechnungsnummer);
					if (index >= 0)
					{
						System.Data.DataRow tableRow = tableRechnungsjournal.DefaultView[index].Row;

						// Both dates are read from the row with Convert.ToDateTime, which throws
						// InvalidCastException on DBNull.
						DateTime tableRJRechnungsdatum = Convert.ToDateTime(tableRow["Beleg_Datum"]);
						DateTime tableRJFaelligkeit = Convert.ToDateTime(tableRow["Fällig"]);

						// The due date starts from the value date when ValutadatumJN is set,
						// otherwise from the invoice date of the loaded header.
						DateTime valutaOderRechnung = aufItem.ValutadatumJN ? aufItem.Valutadatum : aufItem.Rechnungsdatum;

						DAL.Konstante.ZahlungsbedingungenItemView zabItem = new DAL.Konstante.ZahlungsbedingungenItemView(aufItem.Zahlungsbedingung);
						// The payment term with the most days is used. For Tage1 = 10, Tage2 = 30
						// and Tage3 = 14, the two Max calls give 30, so an invoice without a value
						// date becomes due 30 days after its invoice date.
						int tage = Math.Max(zabItem.Tage1, zabItem.Tage2);
						tage = Math.Max(zabItem.Tage3, tage);
						valutaOderRechnung = valutaOderRechnung.AddDays(tage);

						// The stored document date is compared with the view item's
						// Rechnungsdatum. DateTime comparison includes the time of day, so two
						// values on the same day but with different times count as a change.
						if (tableRJRechnungsdatum.CompareTo(aufIV.Rechnungsdatum) != 0)
						{
							tableRJRechnungsdatum = aufIV.Rechnungsdatum;
							aenderung = true;
						}
						// The due date recalculated above replaces the stored one whenever they
						// differ in any tick.
						if (tableRJFaelligkeit.CompareTo(valutaOderRechnung) != 0)
						{
							tableRJFaelligkeit = valutaOderRechnung;
							aenderung = true;
						}
						// Parameters are cleared first because the same UpdateCommand object is
						// reused for every order. Otherwise each execution would add another set
						// of parameters with the same names.
						if (aenderung)
						{
							adapterRJ.UpdateCommand.Parameters.Clear();
							adapterRJ.UpdateCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Beleg_Datum", tableRJRechnungsdatum));
							adapterRJ.UpdateCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Fällig", tableRJFaelligkeit));
							// The row is addressed by its ID, converted to a string, so only the
							// row found by Find is changed.
							adapterRJ.UpdateCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@ID", Convert.ToString(tableRow["ID"])));
							adapterRJ.UpdateCommand.ExecuteNonQuery();
						}
					}
					//Ende Rechnungsjournal-----------------------------------------------

					aenderung = false;
					//Kundeninfo---------------------------------------------------
					index = tableKundeninfo.DefaultView.Find(aufIV.Rechnungsnummer);
					// Customer info only carries an invoice date, so only that value is compared
					// and possibly replaced.
					if (index >= 0)
					{
						System.Data.DataRow tableRow = tableKundeninfo.DefaultView[index].Row;

						DateTime tableKIRechnungsdatum = Convert.ToDateTime(tableRow["Rechnungsdatum"]);

						if (tableKIRechnungsdatum.CompareTo(aufIV.Rechnungsdatum) != 0)
						{
							tableKIRechnungsdatum = aufIV.Rechnungsdatum;
							aenderung = true;
						}
						if (aenderung)
						{
							adapterKI.UpdateCommand.Parameters.Clear();
							adapterKI.UpdateCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Beleg_Datum", tableKIRechnungsdatum));
							// The update matches on invoice number and customer ID taken from the
							// found row. Every customer-info row sharing both values receives the
							// new date, not only the one row found by Find.
							adapterKI.UpdateCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@RENR", Convert.ToInt32(tableRow["Rechnungsnummer"])));
							adapterKI.UpdateCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@KUNDENID", Convert.ToString(tableRow["KundenID"])));
							adapterKI.UpdateCommand.ExecuteNonQuery();
						}
					}
					//Ende Kundeninfo-----------------------------------------------

					aenderung = false;
					//Kundenkonten---------------------------------------------------
					index = tableKundenkonten.DefaultView.Find(aufIV.Rechnungsnummer);
					// Customer accounts carry only the document date, so no due date is
					// recalculated in this section.
					if (index >= 0)
					{
						System.Data.DataRow tableRow = tableKundenkonten.DefaultView[index].Row;

						DateTime tableKKRechnungsdatum = Convert.ToDateTime(tableRow["Beleg_Datum"]);

						if (tableKKRechnungsdatum.CompareTo(aufIV.Rechnungsdatum) != 0)
						{
							tableKKRechnungsdatum = aufIV.Rechnungsdatum;
							aenderung = true;
						}
						if (aenderung)
						{
							adapterKK.UpdateCommand.Parameters.Clear();
							adapterKK.UpdateCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Beleg_Datum", tableKKRechnungsdatum));
							adapterKK.UpdateCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@ID", Convert.ToString(tableRow["ID"])));
							adapterKK.UpdateCommand.ExecuteNonQuery();
						}
					}
					//Ende Kundenkonten-----------------------------------------------
				}

				// Repainting once per order keeps the status label drawn while this loop holds the
				// UI thread.
				LabelProgrammState.Refresh();
			} //Ende Foreach
		}

		//********************************************************************
		public void AUFTRÄGEprüfen()
		{
			// Same two-phase pattern for live orders: headers of flagged customers first, then
			// positions tested against the reduced header table.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $AUFTRÄGE$ WHERE KundenID IN " +
							   "(Select ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);

			sqlBefehl = "BEGIN " +
						"\n" +
						"DELETE FROM $AUFTRAGSPOSITIONEN$ WHERE Auftrag NOT IN (SELECT ID FROM $AUFTRÄGE$ WHERE Auftrag = ID) " +
						"\n" +
						"END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		private void AuftragswerteÜberprüfen()
		{
			// Recomputes the stored net value of every offer, order and purchase order from
			// article prices, and saves only the headers whose stored value differs.
			DAL.Common.Kopfzeilenart[] Belegarten = new DAL.Common.Kopfzeilenart[]{DAL.Common.Kopfzeilenart.Angebotskopfzeile,
																			  DAL.Common.Kopfzeilenart.Auftragskopfzeile,
																			  DAL.Common.Kopfzeilenart.Bestellkopfzeile};
			foreach (DAL.Common.Kopfzeilenart Belegart in Belegarten)
			{
				// KopfzeileViewList returns the header view items of one document type. Each item
				// is loaded into a new typed header object of the matching class.
				foreach (DAL.Auftrag.KopfzeileItemView auftragIV in this._FirmenDaten.KopfzeileViewList(Belegart))
				{
					DAL.Auftrag.Kopfzeile auftrag = null;
					switch (Belegart)
					{
						case DAL.Common.Kopfzeilenart.Auftragskopfzeile:
							auftrag = new DAL.Auftrag.AuftragKopfzeile(this._FirmenDaten, false);
							break;
						case DAL.Common.Kopfzeilenart.Angebotskopfzeile:
							auftrag = new DAL.Auftrag.AngebotKopfzeile(this._FirmenDaten, false);
							break;
						case DAL.Common.Kopfzeilenart.Bestellkopfzeile:
							auftrag = new DAL.Auftrag.BestellKopfzeile(this._FirmenDaten);
							break;
						default:
							// Any document type other than the three handled cases skips the item.
							// With the fixed array above, every element matches one of the cases.
							continue;
					}
					// Refresh loads the header and its data from the view item before the value is
					// computed.
					auftrag.Refresh(auftragIV, _FirmenDaten.Konstanten);
					DAL.Auftrag.KopfzeileItem auftragItem = auftrag;
					// NettoAuftragswert is asked for the net value based on article prices, as
					// selected by Berechnungsgrundlage.Artikelpreis.
					double auftragswert = auftrag.NettoAuftragswert(DAL.Auftrag.Berechnungsgrundlage.Artikelpreis);

					// Exact double comparison: even a difference in the last binary digit leads to
					// an update.
					if (auftragItem.Auftragswert != auftragswert)
					{
						auftragItem.Auftragswert = auftragswert;
						// Only changed headers are written back, so the number of updates equals
						// the number of differing values.
						auftrag.Update();
					}
				}
			}
		}

		//********************************************************************
		public void BELEGE_POSITIONEN_ABprüfen()
		{
			// Deletes AB document positions whose BelegID has no matching header. The NOT EXISTS
			// subquery joins each position back to itself by ID and to the headers, so it returns
			// nothing exactly when no header with that ID exists. The all-zero position ID is
			// kept.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $BELEGE_AB_POSITIONEN$ where not exists(SELECT bp.ID, b.id " +
							   "\n" +
							   "FROM $BELEGE_AB_POSITIONEN$ as bp, $BELEGE_AB$ as b " +
							   "\n" +
							   "WHERE bp.BelegID = b.ID " +
							   "\n" +
							   "AND bp.ID = $BELEGE_AB_POSITIONEN$.ID) AND ID <> '00000000-0000-0000-0000-000000000000' " +
							   "\n" +
							   "END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void BELEGE_POSITIONEN_ANprüfen()
		{
			// Same orphan cleanup for the AN document positions and their headers.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $BELEGE_AN_POSITIONEN$ where not exists(SELECT bp.ID, b.id " +
							   "\n" +
							   "FROM $BELEGE_AN_POSITIONEN$ as bp, $BELEGE_AN$ as b " +
							   "\n" +
							   "WHERE bp.BelegID = b.ID " +
							   "\n" +
							   "AND bp.ID = $BELEGE_AN_POSITIONEN$.ID) AND ID <> '00000000-0000-0000-0000-000000000000' " +
							   "\n" +
							   "END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void BELEGE_POSITIONEN_BEprüfen()
		{
			// Same orphan cleanup for the BE document positions and their headers.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $BELEGE_BE_POSITIONEN$ where not exists(SELECT bp.ID, b.id " +
							   "\n" +
							   "FROM $BELEGE_BE_POSITIONEN$ as bp, $BELEGE_BE$ as b " +
							   "\n" +
							   "WHERE bp.BelegID = b.ID " +
							   "\n" +
							   "AND bp.ID = $BELEGE_BE_POSITIONEN$.ID) AND ID <> '00000000-0000-0000-0000-000000000000' " +
							   "\n" +
							   "END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void BELEGE_POSITIONEN_LIprüfen()
		{
			// Same orphan cleanup for the LI document positions and their headers.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $BELEGE_LI_POSITIONEN$ where not exists(SELECT bp.ID, b.id " +
							   "\n" +
							   "FROM $BELEGE_LI_POSITIONEN$ as bp, $BELEGE_LI$ as b " +
							   "\n" +
							   "WHERE bp.BelegID = b.ID " +
							   "\n" +
							   "AND bp.ID = $BELEGE_LI_POSITIONEN$.ID) AND ID <> '00000000-0000-0000-0000-000000000000' " +
							   "\n" +
							   "END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void BELEGE_POSITIONEN_REprüfen()
		{
			// Same orphan cleanup for the RE document positions and their headers.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $BELEGE_RE_POSITIONEN$ where not exists(SELECT bp.ID, b.id " +
							   "\n" +
							   "FROM $BELEGE_RE_POSITIONEN$ as bp, $BELEGE_RE$ as b " +
							   "\n" +
							   "WHERE bp.BelegID = b.ID " +
							   "\n" +
							   "AND bp.ID = $BELEGE_RE_POSITIONEN$.ID) AND ID <> '00000000-0000-0000-0000-000000000000' " +
							   "\n" +
							   "END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void BESTELLUNGENprüfen()
		{
			// Same two-phase pattern for purchase orders and their positions, keyed on KundenID of
			// the purchase order.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $BESTELLUNGEN$ WHERE KundenID IN " +
							   "(Select ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);

			sqlBefehl = "BEGIN " +
						"\n" +
						"DELETE FROM $BESTELLPOSITIONEN$ WHERE Auftrag NOT IN (SELECT ID FROM $BESTELLUNGEN$ WHERE Auftrag = ID) " +
						"\n" +
						"END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void BESTELLVORSCHLAGprüfen()
		{
			// Order proposals are removed when either their article or their supplier address is
			// flagged. Both DELETEs run in one batch.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $BESTELLVORSCHLAG$ WHERE ArtikelID IN " +
							   "(Select ID FROM $ARTIKEL$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "DELETE FROM $BESTELLVORSCHLAG$ WHERE LieferantID IN " +
							   "(Select ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void EINKAUFSKONDITIONENprüfen()
		{
			// Purchase conditions are cleaned by supplier first and then by article, so a row goes
			// if either reference is flagged.
			string sqlBefehl = "BEGIN " +
							   "\n" +
								"DELETE FROM $EINKAUFSKONDITIONEN$ WHERE LieferantID in (SELECT ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 " +
								"\n" +
								"AND ID <> '00000000-0000-0000-0000-000000000000') " +
								"\n" +
								"END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);

			// Second pass over the same table, now by ArtikelID against flagged articles.
			sqlBefehl = "BEGIN " +
						"\n" +
						"DELETE FROM $EINKAUFSKONDITIONEN$ WHERE ArtikelID in (SELECT ID FROM $ARTIKEL$ WHERE Gelöscht <> 0 " +
						"\n" +
						"AND ID <> '00000000-0000-0000-0000-000000000000') " +
						"\n" +
						"END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void DATENBANKAENDERUNGENprüfen()
		{
			//Datenbankversion
			DAL.Masterdaten.MasterDaten md = new DAL.Masterdaten.MasterDaten(_FirmenDaten.Database.ServerConnection.CurrentDatabase);

			// The database version comes from MasterDaten on the current database. Every block
			// below runs only when Major is above 1, Minor is below 3 and Build is below 26. For
			// example, version 2.1.25 applies all of them, while 2.1.26 or 2.3.10 skips all of
			// them.
			string sqlBefehl = " ";

			//ver 1.7.27.0
			if (md.Version.Major > 1 && md.Version.Minor < 3)
			{
				// The two column changes are plain ALTER statements with no existence test, so
				// they rely on the named tables and columns being present.
				if (md.Version.Build < 26)
				{
					sqlBefehl = "ALTER TABLE $AKTIVITAETEN$ ALTER COLUMN Bemerkung nvarchar(3000) not null";
					sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
					_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);

				}
			}

			//ver 1.7.27.0
			if (md.Version.Major > 1 && md.Version.Minor < 3)
			{
				if (md.Version.Build < 26)
				{
					sqlBefehl = "ALTER TABLE $KONSTANTEN$ ALTER COLUMN Bezeichnung nvarchar(100) not null";
					sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
					_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
				}
			}

			//ver 1.7.27.0
			if (md.Version.Major > 1 && md.Version.Minor < 3)
			{
				if (md.Version.Build < 26)
				{
					// A column is renamed with SP_RENAME only when syscolumns shows the old name
					// on that table. A second run after the rename finds no match and does
					// nothing; the same guard is used for each of the following renames.
					sqlBefehl = "if (exists (select 'Gruppe' from syscolumns as c, sysobjects as o where c.id = o.id and o.name = '$ADRESSEN$'" +
							  " and c.name = 'Art'))" +
							  " begin EXEC SP_RENAME '$ADRESSEN$.Art', 'Adressart' end ";
					sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
					_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
				}
			}

			//ver 1.7.27.0
			if (md.Version.Major > 1 && md.Version.Minor < 3)
			{
				if (md.Version.Build < 26)
				{
					sqlBefehl = "if (exists (select 'Gruppe' from syscolumns as c, sysobjects as o where c.id = o.id and o.name = '$ADRESSEN$'" +
							  " and c.name = 'Gruppe'))" +
							  " begin EXEC SP_RENAME '$ADRESSEN$.Gruppe', 'Adressgruppe' end ";
					sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
					_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
				}
			}

			//ver 1.7.27.0
			if (md.Version.Major > 1 && md.Version.Minor < 3)
			{
				if (md.Version.Build < 26)
				{
					// Renames the two purchase-price columns to their supplier-prefixed names,
					// again only while the old names exist.
					sqlBefehl = "if (exists (select 'Einkaufspreisteile' from syscolumns as c, sysobjects as o where c.id = o.id and o.name = '$EINKAUFSPREISE$'" +
							  " and c.name = 'Einkaufspreisteile'))" +
							  " begin EXEC SP_RENAME '$EINKAUFSPREISE$.Einkaufspreisteile', 'Lieferant_Einkaufspreis' end ";
					sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
					_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
				}
			}

			//ver 1.7.27.0
			if (md.Version.Major > 1 && md.Version.Minor < 3)
			{
				if (md.Version.Build < 26)
				{
					sqlBefehl = "if (exists (select 'Einstandspreisteile' from syscolumns as c, sysobjects as o where c.id = o.id and o.name = '$EINKAUFSPREISE$'" +
							  " and c.name = 'Einstandspreisteile'))" +
							  " begin EXEC SP_RENAME '$EINKAUFSPREISE$.Einstandspreisteile', 'Lieferant_Einstandspreis' end ";
					sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
					_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
				}
			}

			//ver 1.7.27.0
			if (md.Version.Major > 1 && md.Version.Minor < 3)
			{
				if (md.Version.Build < 26)
				{
					sqlBefehl = "if (exists (select 'Garantierpreis' from syscolumns as c, sysobjects as o where c.id = o.id and o.name = '$ARTIKEL$'" +
							  " and c.name = 'Garantierpreis'))" +
							  " begin EXEC SP_RENAME '$ARTIKEL$.Garantierpreis', 'Garantiepreis' end ";
					sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
					_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
				}
			}

			//ver 1.7.27.0
			if (md.Version.Major > 1 && md.Version.Minor < 3)
			{
				if (md.Version.Build < 26)
				{
					sqlBefehl = "if (exists (select 'Kalkulatinszeit' from syscolumns as c, sysobjects as o where c.id = o.id and o.name = '$ARTIKELZUSATZDATEN$'" +
							  " and c.name = 'Kalkulatinszeit'))" +
							  " begin EXEC SP_RENAME '$ARTIKELZUSATZDATEN$.Kalkulatinszeit', 'Kalkulationszeit' end ";
					sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
					_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
				}
			}

			//ver 1.7.27.0
			if (md.Version.Major > 1 && md.Version.Minor < 3)
			{
				if (md.Version.Build < 26)
				{
					// Drops the extra table only if sysobjects lists a table of that name. The
					// name is formed from the mapped address token plus a fixed suffix.
					sqlBefehl = "if (exists (select * from sysobjects as o where o.name = '$ADRESSEN$_WerbeCodes'))" +
							  " begin DROP TABLE $ADRESSEN$_WerbeCodes end ";
					sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
					_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
				}
			}
		}

		//********************************************************************
		public void KONSTANTENprüfen()
		{
			//Datenbankversion
			DAL.Masterdaten.MasterDaten md = new DAL.Masterdaten.MasterDaten(_FirmenDaten.Database.ServerConnection.CurrentDatabase);

			// Seeds, renames and removes rows of the constants table. It uses the same Major and
			// Minor test as the schema changes, but Build conditions that differ per block: below
			// 26, above 26, or below 27. A database at Build 26 therefore runs only the below-27
			// rename block, and one at Build 25 runs every below-26 block and the below-27 block.
			string sqlBefehl = " ";

			//ver 1.7.27.0
			if (md.Version.Major > 1 && md.Version.Minor < 3)
			{
				if (md.Version.Build < 26)
				{
					// Every insert in this method is wrapped in a count check on Kennung and
					// Nummer. Running the check twice never adds a second constant with the same
					// pair.
					sqlBefehl = "IF (select count(*) from $KONSTANTEN$ where Kennung = 'AUFTRAGART' AND Nummer = 0) = 0" +
								"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"VALUES(NEWID(), 'AUFTRAGART', 'Auftragsart 00', ' ', 0, 0) END ";
					sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
					_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
				}
			}

			//ver 1.7.27.0
			if (md.Version.Major > 1 && md.Version.Minor < 3)
			{
				// This and several later blocks require Build above 26, which is the opposite
				// range of the blocks guarded by Build below 26.
				if (md.Version.Build > 26)
				{
					// Seven ETIKETTNR constants, numbered 1 to 7, are inserted independently. A
					// database missing only some of them receives just the missing ones, and
					// existing values are left as they are.
					sqlBefehl = "IF (select count(*) from $KONSTANTEN$ where Kennung = 'ETIKETTNR' AND Nummer = 1) = 0 " +
								"\n\tBEGIN " +
								"\n\t\tINSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"\n\t\tVALUES(NEWID(), 'ETIKETTNR', 'Schlaufenetikett', 'C:\\GalleLin Daten\\Dateien\\ETIK1.CSV', 1, 0) " +
								"\n\tEND " +
								"\nIF (select count(*) from $KONSTANTEN$ where Kennung = 'ETIKETTNR' AND Nummer = 2) = 0 " +
								"\n\tBEGIN " +
								"\n\t\tINSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"\n\t\tVALUES(NEWID(), 'ETIKETTNR', 'Etikettenaufkleber', 'C:\\GalleLin Daten\\Dateien\\ETIK2', 2, 0) " +
								"\n\tEND " +
								"\nIF (select count(*) from $KONSTANTEN$ where Kennung = 'ETIKETTNR' AND Nummer = 3) = 0 " +
								"\n\tBEGIN " +
								"\n\t\tINSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"\n\t\tVALUES(NEWID(), 'ETIKETTNR', 'Schlaufenetikett 2', 'C:\\GalleLin Daten\\Dateien\\ETIK3', 3, 0) " +
								"\n\tEND " +
								"\nIF (select count(*) from $KONSTANTEN$ where Kennung = 'ETIKETTNR' AND Nummer = 4) = 0 " +
								"\n\tBEGIN " +
								"\n\t\tINSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"\n\t\tVALUES(NEWID(), 'ETIKETTNR', 'Etikettenaufkleber 2', 'C:\\GalleLin Daten\\Dateien\\ETIK4', 4, 0) " +
								"\n\tEND " +
								"\nIF (select count(*) from $KONSTANTEN$ where Kennung = 'ETIKETTNR' AND Nummer = 5) = 0 " +
								"\n\tBEGIN " +
								"\n\t\tINSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"\n\t\tVALUES(NEWID(), 'ETIKETTNR', 'Globale Etikettendatei', 'C:\\GalleLin Daten\\Dateien\\ETIK5.DBF', 5, 0) " +
								"\n\tEND " +
								"\nIF (select count(*) from $KONSTANTEN$ where Kennung = 'ETIKETTNR' AND Nummer = 6) = 0 " +
								"\n\tBEGIN " +
								"\n\t\tINSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"\n\t\tVALUES(NEWID(), 'ETIKETTNR', 'Etikettendatei im DBF-Format', 'C:\\GalleLin Daten\\Dateien\\ETIK6.DBF', 6, 0) " +
								"\n\tEND " +
								"\nIF (select count(*) from $KONSTANTEN$ where Kennung = 'ETIKETTNR' AND Nummer = 7) = 0 " +
								"\n\tBEGIN " +
								"\n\t\tINSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"\n\t\tVALUES(NEWID(), 'ETIKETTNR', 'Etikettendatei im CSV-Format', 'C:\\GalleLin Daten\\Dateien\\ETIK7.DBF', 7, 0) " +
								"\n\tEND ";

					sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
					_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
				}
			}

			//ver 1.7.27.0
			if (md.Version.Major > 1 && md.Version.Minor < 3)
			{
				if (md.Version.Build < 27)
				{
					// For Build below 27, rows with Kennung PFADNAMEN and Nummer 1, 2 or 99 are
					// renamed to Kennung PFADNAME. Each rename runs only when such a row exists.
					sqlBefehl = "IF (select count(*) from $KONSTANTEN$ where Kennung = 'PFADNAMEN' AND Nummer = 1) != 0" +
								"\tBEGIN " +
								"\n\t\tUPDATE $KONSTANTEN$ SET Kennung = 'PFADNAME' where Kennung = 'PFADNAMEN' AND Nummer = 1 " +
								"\n\tEND " +

								"\nIF (select count(*) from $KONSTANTEN$ where Kennung = 'PFADNAMEN' AND Nummer = 2) != 0" +
								"\tBEGIN " +
								"\n\t\tUPDATE $KONSTANTEN$ SET Kennung = 'PFADNAME' where Kennung = 'PFADNAMEN' AND Nummer = 2 " +
								"\n\tEND " +

								"\nIF (select count(*) from $KONSTANTEN$ where Kennung = 'PFADNAMEN' AND Nummer = 99) != 0" +
								"\tBEGIN " +
								"\n\t\tUPDATE $KONSTANTEN$ SET Kennung = 'PFADNAME' where Kennung = 'PFADNAMEN' AND Nummer = 99 " +
								"\n\tEND " +
								"\n";


					sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
					_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
				}
			}

			//ver 1.7.27.0
			if (md.Version.Major > 1 && md.Version.Minor < 3)
			{
				if (md.Version.Build > 26)
				{
					// For Build above 26 the rename block above does not run. Any leftover
					// PFADNAMEN rows with Nummer 1, 2, 98 or 99 are deleted instead of renamed.
					sqlBefehl = "IF (select count(*) from $KONSTANTEN$ where Kennung = 'PFADNAMEN' AND Nummer = 1) != 0" +
								"BEGIN " +
								"\n" +
								"DELETE FROM $KONSTANTEN$ where Kennung = 'PFADNAMEN' AND Nummer = 1 " +
								"\n" +
								"END " +
								"\n" +
								"IF (select count(*) from $KONSTANTEN$ where Kennung = 'PFADNAMEN' AND Nummer = 2) != 0" +
								"BEGIN " +
								"\n" +
								"DELETE FROM $KONSTANTEN$ where Kennung = 'PFADNAMEN' AND Nummer = 2 " +
								"\n" +
								"END " +
								"\n" +
								"IF (select count(*) from $KONSTANTEN$ where Kennung = 'PFADNAMEN' AND Nummer = 98) != 0" +
								"BEGIN " +
								"\n" +
								"DELETE FROM $KONSTANTEN$ where Kennung = 'PFADNAMEN' AND Nummer = 98 " +
								"\n" +
								"END " +
								"\n" +
								"IF (select count(*) from $KONSTANTEN$ where Kennung = 'PFADNAMEN' AND Nummer = 99) != 0" +
								"BEGIN " +
								"\n" +
								"DELETE FROM $KONSTANTEN$ where Kennung = 'PFADNAMEN' AND Nummer = 99 " +
								"\n" +
								"END ";

					sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
					_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
				}
			}

			// Default values: pfadname keeps its initial text unless the block below reads the
			// stored path from the database. The message box after the block shows whichever value
			// pfadname then holds.
			string gallelinDatenpath = "C:\\GalleLin Daten";
			string pfadname = "C:\\ML-GalleLin Daten";

			//ver 1.7.27.0
			if (md.Version.Major > 1 && md.Version.Minor < 3)
			{
				if (md.Version.Build > 26)
				{
					// Ensures that a PFADNAME constant with Nummer 99 exists. The SELECT that
					// follows relies on this insert having run.
					sqlBefehl = "IF (select count(*) from $KONSTANTEN$ where Kennung = 'PFADNAME' AND Nummer = 99) = 0" +
								"BEGIN " +
								"INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante])" +
								" VALUES(NEWID(), 'PFADNAME', 'Pfadname für GalleLin Datenverzeichnis', 'C:\\GalleLin Daten', 99, 0) " +
								"END ";

					sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
					_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);


					// Erst wenn der Eintrag in der Datenbank mit PFADNAME 99 vorhanden ist kann der folgende Select und das Update der DB durchgeführt worden.
					sqlBefehl = "SELECT Wert FROM $KONSTANTEN$ WHERE Kennung = 'PFADNAME' AND Nummer = 99";
					// Only the token replacement is applied here; the SELECT is run by
					// ExecuteScalar on the next line.
					sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);

					// ExecuteScalar yields the Wert of the first matching row, and the result is
					// cast to string.
					pfadname = (string)_FirmenDaten.Database.ServerConnection.ExecuteScalar(sqlBefehl);
					// Only an empty stored path is overwritten with the default path. Any other
					// stored value is kept.
					if (pfadname == "")
					{
						// The #…# marker in the UPDATE text is replaced with the default path
						// string first; the table tokens are mapped afterwards.
						string sqlUpdate = "UPDATE $KONSTANTEN$ SET Wert='#GalleLinDatenPath#' WHERE Kennung = 'PFADNAME' AND NUMMER =99";
						sqlUpdate = sqlUpdate.Replace("#GalleLinDatenPath#", gallelinDatenpath);
						sqlUpdate = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlUpdate);

						_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlUpdate);

					}
				}
			}
			// This message box sits outside the version test, so it appears on every run and halts
			// the click handler until it is confirmed. For databases that skip the block above, it
			// shows the initial default of pfadname.
			System.Windows.Forms.MessageBox.Show("GALLELIN Datenpfad Lautet: " + pfadname, "Datenbanküberprüfung",
				  System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);

			//ver 1.7.27.0
			if (md.Version.Major > 1 && md.Version.Minor < 3)
			{
				if (md.Version.Build > 26)
				{
					// Adds the PRJSCHALTER switches 101 and 102 when absent. Switch 102 is
					// inserted with a fixed ID instead of NEWID().
					sqlBefehl = "IF (select count(*) from $KONSTANTEN$ where Kennung = 'PRJSCHALTER' AND Nummer = 101) = 0 " +
								"\n\tBEGIN " +
								"\n\t\tINSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"\n\t\tVALUES(NEWID(), 'PRJSCHALTER', 'Liefermenge anzeigen J/N', 'J', 101, 0) " +
								"\n\tEND " +
								"\nIF (select count(*) from $KONSTANTEN$ where Kennung = 'PRJSCHALTER' AND Nummer = 102) = 0 " +
								"\n\tBEGIN " +
								"\n\t\tINSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"\n\t\tVALUES('{00000000-0000-0000-0000-000000000502}', 'PRJSCHALTER', 'Auftragsbezeichnung anzeigen J/N', 'N', 102, 0) " +
								"\n\tEND ";

					sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
					_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
				}
			}


			//ver 1.7.27.0
			if (md.Version.Major > 1 && md.Version.Minor < 3)
			{
				if (md.Version.Build > 26)
				{
					// Removes PROGSCHALTER number 1 when present, for Build above 26.
					sqlBefehl = "IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 1) != 0" +
								"\tBEGIN " +
								"\n\t\tDELETE FROM $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 1 " +
								"\n    END ";
					sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
					_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
				}
			}

			//ver 1.7.27.0
			if (md.Version.Major > 1 && md.Version.Minor < 3)
			{
				// Runs for Build below 26 only, so databases that received the deletion above
				// never get these inserts in the same run.
				if (md.Version.Build < 26)
				{
					// Seeds the cleanup-threshold switches with default date strings in Wert:
					// Nummer 10, 12, 13, 15, 50, 110, 120, 160, 220 and 222. Each insert has its
					// own count check, and each BEGIN block is closed by the END that precedes the
					// next IF.
					sqlBefehl = "IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 10) = 0" +
								"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"VALUES(NEWID(), 'PROGSCHALTER', 'Aktivitäten löschen, wenn Termin älter als ... ist', '01.01.2000', 10, 0) " +

								"END IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 12) = 0" +
								"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"VALUES(NEWID(), 'PROGSCHALTER', 'ArchivAngebote löschen, wenn Angebotsdatum älter als ... ist', '01.01.2000', 12, 0) " +

								"END IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 13) = 0" +
								"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"VALUES(NEWID(), 'PROGSCHALTER', 'ArchivAufträge löschen, wenn Auftragsdatum älter als ... ist', '01.01.2000', 13, 0) " +

								"END IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 15) = 0" +
								"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"VALUES(NEWID(), 'PROGSCHALTER', 'Belege (AB, AN, BE, LI, RE) löschen, wenn Belegdatum älter als ... ist', '01.01.2000', 15, 0) " +

								"END IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 50) = 0" +
								"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"VALUES(NEWID(), 'PROGSCHALTER', 'Einkaufskonditionen löschen, wenn Gültig bis älter', '01.01.2020', 50, 0) " +

								"END IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 110) = 0" +
								"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"VALUES(NEWID(), 'PROGSCHALTER', 'Kundeninfos löschen, die älter als ... sind', '01.01.2000', 110, 0) " +

								"END IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 120) = 0" +
								"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"VALUES(NEWID(), 'PROGSCHALTER', 'Lagerbewegungen löschen, die älter als ... sind', '01.01.2000', 120, 0) " +

								"END IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 160) = 0" +
								"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"VALUES(NEWID(), 'PROGSCHALTER', 'Provisionsabrechnungen löschen, wenn Rechnungsdatum älter als ... ist.', '01.01.2000', 160, 0) " +

								"END IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 220) = 0" +
								"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"VALUES(NEWID(), 'PROGSCHALTER', 'Verkaufskonditionen löschen, wenn Gültig bis älter', '01.01.2020', 220, 0) " +

								"END IF (select count(*) from $KONSTANTEN$ where Kennung = 'PROGSCHALTER' AND Nummer = 222) = 0" +
								"BEGIN INSERT INTO [$KONSTANTEN$]([ID], [Kennung], [Bezeichnung], [Wert], [Nummer], [Steuerkonstante]) " +
								"VALUES(NEWID(), 'PROGSCHALTER', 'Vertreterprovisionen löschen, wenn Gültig bis älter', '01.01.2000', 222, 0) " +
								"END ";

					sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
					_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
				}
			}
		}

		//********************************************************************
		private string KonstantenWertLesen(string Kennung, int KonstantenNummer)
		{
			// Reads one constant's Wert by Kennung and Nummer through a parameterised query and
			// returns it as text. It returns the empty string both when no row matches and when an
			// exception occurs; in the second case it also shows an error box. A caller therefore
			// cannot tell a missing constant from a failed read.
			string Wert = "";
			string SQLBefehl = "SELECT Wert FROM $KONSTANTEN$ WHERE Kennung=@Kennung AND Nummer=@Nummer";
			try
			{

				DBAL.SQL.Client.SqlCommand command = new DBAL.SQL.Client.SqlCommand();
				command.CommandText = this._FirmenDaten.Tabellennamen.ReplaceTablenames(SQLBefehl);
				command.Connection = this._FirmenDaten.Database.ServerConnection;
				// The command timeout is set to 300 seconds for this single lookup.
				command.CommandTimeout = 300;
				command.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Kennung", Kennung));
				command.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Nummer", KonstantenNummer));

				System.Data.IDataReader reader = command.ExecuteReader();
				// Only the first row is read. Further rows with the same Kennung and Nummer are
				// ignored.
				if (reader.Read())
				{
					Wert = Convert.ToString(reader["Wert"]);
				}
				reader.Close();
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show("Fehler beim Lesen von Konstanten", "Datenbankfehler",
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
			}
			return Wert;
		}
		//********************************************************************
		public void KorrekturRechnungsJournal_OP()
		{
		  // Copies payment amount and payment date from each open item onto the invoice-journal
		  // rows whose Rechnungsnummer equals the open item's Beleg_Nummer. The open items come
		  // from OffenePostenViewList for all addresses.
		  DAL.Rechnungsjournal.OffenePostenViewList offenevl = _FirmenDaten.OffenePostenViewList(true, DAL.Kontakte.KontakteItemView.AlleAdressen);

		  foreach (DAL.Rechnungsjournal.OffenePostenItemView op in offenevl)
		  {
			// The UPDATE matches on Rechnungsnummer alone, so every journal row with that number
			// receives the values.
			string sqlupdateRJ = "UPDATE $RECHNUNGSJOURNAL$ SET Zahlung=@Zahlung, BezahltAm=@BezahltAm WHERE Rechnungsnummer=@Rechnungsnummer";

			sqlupdateRJ = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlupdateRJ);
			// A new adapter is created for each open item and serves only as a carrier for its
			// UpdateCommand.
			Common.DBAL.DataAdapterBase adapterRJ = new Common.DBAL.DataAdapterBase(_FirmenDaten.Database.ServerConnection);
			adapterRJ.UpdateCommand.CommandText = sqlupdateRJ;

			adapterRJ.UpdateCommand.Parameters.Clear();
			adapterRJ.UpdateCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Zahlung", op.Zahlung));
			adapterRJ.UpdateCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@BezahltAm", op.Bezahlt));
			adapterRJ.UpdateCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Rechnungsnummer", op.Beleg_Nummer));
			adapterRJ.UpdateCommand.ExecuteNonQuery();
		  }
		}

		//********************************************************************
		public void KorrekturBelegArt_Kundeninfo(System.Collections.ArrayList Aufträge)
		{
			// Writes each order's Auftragsart ID, converted to a string, into the customer-info
			// rows with the same invoice number. The adapter and the header object are created
			// once and reused for all orders.
			DAL.Common.DBAL.DataAdapterBase adapterKI = new DAL.Common.DBAL.DataAdapterBase(this._FirmenDaten.Database.ServerConnection);
			DAL.Auftrag.AuftragKopfzeile auftrag = new DAL.Auftrag.AuftragKopfzeile(this._FirmenDaten, false);

			string sqlupdateKI = "UPDATE $KUNDENINFO$ SET Auftragsart=@Auftragsart WHERE Rechnungsnummer=@RENR";
			sqlupdateKI = this._FirmenDaten.Tabellennamen.ReplaceTablenames(sqlupdateKI);
			adapterKI.UpdateCommand.CommandText = sqlupdateKI;

			// Aufträge must hold KopfzeileItemView elements, since foreach casts each element to
			// that type.
			foreach (DAL.Auftrag.KopfzeileItemView auftragIV in Aufträge)
			{
				auftrag.Refresh(auftragIV, _FirmenDaten.Konstanten);
				DAL.Auftrag.KopfzeileItem auftragItem = auftrag;

				if (auftragItem != null)
				{
					// Parameters are cleared per order because the same UpdateCommand is executed
					// repeatedly.
					adapterKI.UpdateCommand.Parameters.Clear();
					adapterKI.UpdateCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Auftragsart", Convert.ToString(auftragItem.Auftragsart.ID)));
					adapterKI.UpdateCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@RENR", auftragItem.Rechnungsnummer));
					adapterKI.UpdateCommand.ExecuteNonQuery();
				}
			}
		}

		//********************************************************************
		public void KUNDENDATENprüfen()
		{
			// Removes customer additional data of flagged addresses.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $KUNDENZUSATZDATEN$ WHERE KontaktID IN " +
							   "(Select ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "END";
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void KUNDENINFOprüfen()
		{
			// Removes customer info rows whose KundenID belongs to a flagged address.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $KUNDENINFO$ WHERE KundenID IN " +
							   "(Select ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "END";

			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		private void LagerArtikelJ()
		{
			// Marks every article as a stock article, but only when the working-directory project
			// switch contains a fixed marker string. String.IndexOf(string) compares
			// case-sensitively, so a path with different casing does not match.
			if (_FirmenDaten.Projektschalter(DAL.Konstante.ProjektschalterID.PfadArbeitsverzeichnis).IndexOf("CALLAREL") != -1)
			{

				// The UPDATE has no WHERE clause and sets Lagerartikel on all article rows,
				// flagged ones included.
				string sqlBefehl = "UPDATE $ARTIKEL$ SET Lagerartikel=1";
				sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
				_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
			}
		}

		//********************************************************************
		private struct lagerbewegung
		{
			/// <summary>
			/// Row image of one stock movement. BewegungsätzeErstellen fills one per position that
			/// has no movement yet and later binds each field to the parameter of the same name in
			/// its INSERT.
			/// </summary>
			public Guid ID;
			public Guid Satzart;
			public DateTime Datum;
			public Guid Lager;
			public string ZusatzID;
			public string Lagerplatz;
			public Guid LieferantID;
			public int Auftragsnummer;
			public Guid Warengruppe;
			public string ArtikelBezeichnung;
			public string Teilenummer;
			public double Menge;
			public double EK_Preis;
			public string Währungskurs;
			public Guid VerrechnungsmengeEinheit;
			public double Verrechnungsmenge;
			public double EK_Faktor;
			public double Nachschlag;
			public double Zuschlag;
			public double VK_Preis;
			public double Konditionenrabatt;
			public double Sonderrabatt;
			public int Wareneinkaufskonto;
			public int Kundenauftrag;
			public Guid ArtikelID;
		}

		//********************************************************************
		private void BewegungsätzeErstellen(System.Collections.ArrayList Aufträge)
		{
			// Looks up the stock-accounting constant with Nummer 41 and uses its ID as the
			// movement type. If none exists the type stays Guid.Empty; if several exist, the last
			// one in the list wins.
			System.Guid WertKonstSatzartLieferung = Guid.Empty;
			for (int i = 0; i < this._FirmenDaten.Konstanten[DAL.Konstante.KonstantenKennung.Lagerbuchhaltung].Count; i++)
			{
				if (this._FirmenDaten.Konstanten[DAL.Konstante.KonstantenKennung.Lagerbuchhaltung][i].Nummer == 41)
					WertKonstSatzartLieferung = this._FirmenDaten.Konstanten[DAL.Konstante.KonstantenKennung.Lagerbuchhaltung][i].ID;
			}

			DAL.Common.DBAL.DataAdapterBase adapterLB;

			DAL.Auftrag.AuftragKopfzeile auftrag;
			adapterLB = new DAL.Common.DBAL.DataAdapterBase(this._FirmenDaten.Database.ServerConnection);
			// This header is constructed with true as its second argument, while the other helpers
			// in this control pass false for live orders.
			auftrag = new DAL.Auftrag.AuftragKopfzeile(this._FirmenDaten, true);

			// Column list and parameter list are in the same order, one entry per field of the
			// lagerbewegung struct.
			string sqlInsert = "INSERT INTO $LAGERBEWEGUNGEN$ " +
							 "(ID,Satzart,Datum,Lager,ZusatzID,Lagerplatz,LieferantID,Auftragsnummer,Warengruppe,ArtikelBezeichnung,Teilenummer," +
							 "Menge,EK_Preis,Währungskurs,VerrechnungsmengeEinheit,Verrechnungsmenge," +
							 "EK_Faktor,Nachschlag,Zuschlag,VK_Preis,Konditionenrabatt,Sonderrabatt,Wareneinkaufskonto,Kundenauftrag,ArtikelID) VALUES " +
							 "(@ID,@Satzart,@Datum,@Lager,@ZusatzID,@Lagerplatz,@LieferantID,@Auftragsnummer,@Warengruppe,@ArtikelBezeichnung,@Teilenummer,"+
							 "@Menge,@EK_Preis,@Währungskurs,@VerrechnungsmengeEinheit,@Verrechnungsmenge," +
							 "@EK_Faktor,@Nachschlag,@Zuschlag,@VK_Preis,@Konditionenrabatt,@Sonderrabatt,@Wareneinkaufskonto,@Kundenauftrag,@ArtikelID)";
			sqlInsert = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlInsert);
			adapterLB.InsertCommand.CommandText = sqlInsert;

			// New movements are first collected here and inserted only after all orders have been
			// scanned. The existence checks therefore compare against the movements stored before
			// this method runs, and two positions with the same article in one order each produce
			// a movement.
			System.Collections.ArrayList InsertList = new System.Collections.ArrayList();
			foreach (DAL.Auftrag.KopfzeileItemView auftragIV in Aufträge)
			{
				auftrag.Refresh(auftragIV, _FirmenDaten.Konstanten);
                bool vorhanden = false;

				foreach (DAL.Auftrag.PositionszeileItem posItem in auftrag.PositionszeileList)
				{
                    vorhanden = false;
                    // A position counts as booked when any existing movement has the same article
                    // number and the order's Verwaltungsnummer as Auftragsnummer. The whole
                    // movement list is walked for every position, so the work grows with positions
                    // times movements.
                    foreach (DAL.Lagerbuchhaltung.LagerbewegungItemView LBIV in _FirmenDaten.LagerbewegungViewList)
                    {
                        if ((posItem.Artikel.ArtikelnummerView == LBIV.Artikelnummer) && (auftragIV.Verwaltungsnummer == LBIV.Auftragsnummer))
                        {
                            vorhanden = true;
                        }
                    }
                    if (!vorhanden)
                    {
                        DAL.Artikel.Artikel artikel = new DAL.Artikel.Artikel(this._FirmenDaten);
                        artikel.Refresh(posItem.Artikel.ArtikelnummerDB, Common.DBAL.FetchDirection.ClientServer);
                        DAL.Artikel.ArtikelItem artItem = (DAL.Artikel.ArtikelItem)artikel;
                        // If the article cannot be loaded, the position is skipped and no movement
                        // is created for it.
                        if (artItem == null) continue;

                        lagerbewegung insertBDS = new lagerbewegung();
                        insertBDS.ID = Guid.NewGuid();
                        insertBDS.Satzart = WertKonstSatzartLieferung;
                        insertBDS.Datum = posItem.Datum;
                        insertBDS.Lager = artItem.Lager.ID;
                        insertBDS.ZusatzID = "";
                        insertBDS.Lagerplatz = artItem.Lagerplatz;
                        insertBDS.LieferantID = posItem.Lieferant.ID;
                        insertBDS.Auftragsnummer = auftragIV.Verwaltungsnummer;
                        insertBDS.Warengruppe = artItem.Warengruppe.ID;
                        insertBDS.ArtikelBezeichnung = artItem.Bezeichnung;
                        insertBDS.Teilenummer = artItem.Teilenummer;
                        // Deliveries reduce stock, so the delivered quantity is stored negated: a
                        // Liefermenge of 5 becomes a Menge of -5.
                        insertBDS.Menge = posItem.Liefermenge * -1.0;
                        insertBDS.EK_Preis = artItem.Einkaufspreis;
                        // The currency rate is stored as the result of ToString on the order's
                        // value, not as a number.
                        insertBDS.Währungskurs = auftragIV.Waehrungskurs.ToString();
                        insertBDS.VerrechnungsmengeEinheit = posItem.VerrechnungsmengeEinheit.ID;
                        insertBDS.Verrechnungsmenge = posItem.Verrechnungsmenge;
                        insertBDS.EK_Faktor = artItem.EK_Faktor;
                        // Surcharges and the customer-order reference are always written as zero,
                        // and ZusatzID as the empty string.
                        insertBDS.Nachschlag = 0;
                        insertBDS.Zuschlag = 0;
                        insertBDS.VK_Preis = artItem.Verkaufspreis;
                        insertBDS.Konditionenrabatt = posItem.Konditionenrabatt;
                        insertBDS.Sonderrabatt = posItem.Sonderrabatt;
                        insertBDS.Wareneinkaufskonto = artItem.Wareneinkaufskonto.Nummer;
                        insertBDS.Kundenauftrag = 0;
                        insertBDS.ArtikelID = posItem.Artikel.ID;
                        InsertList.Add(insertBDS);
                    }
				}
			}
			foreach (lagerbewegung insertBDS in InsertList)
			{
				// Parameters are reset for each row because one InsertCommand is reused for the
				// whole list.
				adapterLB.InsertCommand.Parameters.Clear();
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@ID", insertBDS.ID));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Satzart", insertBDS.Satzart));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Datum", insertBDS.Datum));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Lager", insertBDS.Lager));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@ZusatzID", insertBDS.ZusatzID));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Lagerplatz", insertBDS.Lagerplatz));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@LieferantID", insertBDS.LieferantID));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Auftragsnummer", insertBDS.Auftragsnummer));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Warengruppe", insertBDS.Warengruppe));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@ArtikelBezeichnung", insertBDS.ArtikelBezeichnung));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Teilenummer", insertBDS.Teilenummer));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Menge", insertBDS.Menge));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@EK_Preis", insertBDS.EK_Preis));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Währungskurs", insertBDS.Währungskurs));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@VerrechnungsmengeEinheit", insertBDS.VerrechnungsmengeEinheit));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Verrechnungsmenge", insertBDS.Verrechnungsmenge));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@EK_Faktor", insertBDS.EK_Faktor));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Nachschlag", insertBDS.Nachschlag));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Zuschlag", insertBDS.Zuschlag));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@VK_Preis", insertBDS.VK_Preis));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Konditionenrabatt", insertBDS.Konditionenrabatt));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Sonderrabatt", insertBDS.Sonderrabatt));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Wareneinkaufskonto", insertBDS.Wareneinkaufskonto));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@Kundenauftrag", insertBDS.Kundenauftrag));
				adapterLB.InsertCommand.Parameters.Add(new DBAL.SQL.Client.SqlParameter("@ArtikelID", insertBDS.ArtikelID));
				adapterLB.InsertCommand.ExecuteNonQuery();
			}

			// After the inserts, the stock-quantity table is rebuilt from scratch: all of its rows
			// are deleted and then regenerated from the movements.
			this._FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(this._FirmenDaten.Tabellennamen.ReplaceTablenames("DELETE FROM $LAGERMENGEN$"));

			DBAL.SQL.Client.SqlCommand command = new DBAL.SQL.Client.SqlCommand();
			// Produces one row per article and storage location, with Bestand as the sum of all
			// movement quantities. Movements of +10 and -5 for the same pair give a Bestand of 5.
			// Pairs without any movement get no row.
			string Bew = "INSERT INTO $LAGERMENGEN$ " +
				"SELECT NEWID() AS ID, ArtikelID, Lager AS LagerID, SUM(Menge) AS Bestand FROM $LAGERBEWEGUNGEN$ GROUP BY ArtikelID, Lager ";
			Bew = _FirmenDaten.Tabellennamen.ReplaceTablenames(Bew);
			command.CommandText = Bew;
			command.Connection = this._FirmenDaten.Database.ServerConnection;
			// This insert runs through a separate SqlCommand on the same connection instead of
			// ExecuteSQLQuery; the row IDs come from NEWID().
			command.ExecuteNonQuery();

		}

		//********************************************************************
		public void LAGERMENGENprüfen()
		{
			// Removes stock-quantity rows of flagged articles.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $LAGERMENGEN$ WHERE ArtikelID IN " +
							   "(Select ID FROM $ARTIKEL$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "END";
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void LIEFERANTENDATENprüfen()
		{
			// Removes supplier additional data of flagged addresses.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $LIEFERANTENZUSATZDATEN$ WHERE KontaktID IN " +
							   "(Select ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "END";
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void MATERIALERFASSUNGprüfen()
		{
			// Removes material headers whose KundenID belongs to a flagged address.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $MATERIAL$ WHERE KundenID IN " +
							   "(Select ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "END";
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void MATERIALERFASSUNGPOSITIONENprüfen()
		{
			// Removes material positions whose Auftrag matches no material header, using the same
			// self-joined NOT EXISTS shape as the document positions. The all-zero position ID is
			// kept.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $MATERIALPOSITIONEN$ where not exists(SELECT mp.ID, mat.ID " +
							   "\n" +
							   "FROM $MATERIALPOSITIONEN$ as mp, $MATERIAL$ as mat " +
							   "\n" +
							   "WHERE mp.Auftrag = mat.ID " +
							   "\n" +
							   "AND mp.ID = $MATERIALPOSITIONEN$.ID) AND ID <> '00000000-0000-0000-0000-000000000000' " +
							   "\n" +
							   "END";
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void MITARBEITERDATENprüfen()
		{
			// Removes employee additional data of flagged addresses.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $MITARBEITERZUSATZDATEN$ WHERE KontaktID IN " +
							   "(Select ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "END";
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		private void OP_Faelligkeit_neuberechnen()
		{
			// Recomputes the due date of the open item that belongs to each order header. Headers
			// from AuftragViewList(false) and AuftragViewList(true) are loaded first into one
			// list, each with the matching flag in its constructor, and processed afterwards.
			System.Collections.ArrayList Aufträge = new System.Collections.ArrayList();

			foreach (DAL.Auftrag.KopfzeileItemView aufIV in _FirmenDaten.AuftragViewList(false))
			{
				DAL.Auftrag.AuftragKopfzeile auftrag = new DAL.Auftrag.AuftragKopfzeile(this._FirmenDaten, false);
				auftrag.Refresh(aufIV, _FirmenDaten.Konstanten);
				Aufträge.Add(auftrag);
			}

			foreach (DAL.Auftrag.KopfzeileItemView aufIV in _FirmenDaten.AuftragViewList(true))
			{
				DAL.Auftrag.AuftragKopfzeile auftrag = new DAL.Auftrag.AuftragKopfzeile(this._FirmenDaten, true);
				auftrag.Refresh(aufIV, _FirmenDaten.Konstanten);
				Aufträge.Add(auftrag);
			}

			// The list holds AuftragKopfzeile objects only, as added above, so this cast always
			// succeeds.
			foreach (DAL.Auftrag.AuftragKopfzeile auftrag in Aufträge)
			{
				DAL.Auftrag.KopfzeileItem auftragItem = auftrag;
				DAL.Konstante.ZahlungsbedingungenItemView zabItem = new DAL.Konstante.ZahlungsbedingungenItemView(auftragItem.Zahlungsbedingung);
				// The base date is the value date when ValutadatumJN is set, otherwise the invoice
				// date.
				DateTime valutaOderRechnung = auftragItem.ValutadatumJN ? auftragItem.Valutadatum : auftragItem.Rechnungsdatum;
				// Only Tage3 of the payment terms is added here, while AufträgeChecken adds the
				// largest of Tage1 to Tage3. For terms of 10, 30 and 14 days, this method adds 14
				// days.
				valutaOderRechnung = valutaOderRechnung.AddDays(zabItem.Tage3);

				DAL.Rechnungsjournal.OffenePosten OPP = new DAL.Rechnungsjournal.OffenePosten(this._FirmenDaten);
				// The open item is looked up by the header's invoice number. Headers without an
				// open item leave OPP empty and are skipped.
				OPP.Refresh(auftragItem.Rechnungsnummer);
				if (!OPP.Empty)
				{
					DAL.Rechnungsjournal.OffenePostenItem OPItem = (DAL.Rechnungsjournal.OffenePostenItem)OPP;
					// Update is called only when the stored due date differs in any tick, so
					// unchanged open items are not written.
					if (OPItem.Fällig.CompareTo(valutaOderRechnung) != 0)
					{
						OPItem.Fällig = valutaOderRechnung;
						OPP.Update();
					}
				}
			}
		}

		//********************************************************************
		public void PROVISIONENprüfen()
		{
			// Removes commissions whose VertreterID belongs to a flagged address.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $PROVISIONEN$ WHERE VertreterID IN " +
							   "(Select ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "END";
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void RECHNUNGSANSCHRIFTENprüfen()
		{
			// Billing addresses are removed when either the customer (KundenID) or the address
			// used (AnschriftID) is flagged. Both DELETEs run in one batch.
			string sqlBefehl = "BEGIN " +
							   "\n" +
							   "DELETE FROM $RECHNUNGSANSCHRIFTEN$ WHERE KundenID IN " +
							   "(Select ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "DELETE FROM $RECHNUNGSANSCHRIFTEN$ WHERE AnschriftID IN " +
							   "(Select ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 AND ID <> '00000000-0000-0000-0000-000000000000') " +
							   "\n" +
							   "END";
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void SetLiefermengeToBestellmenge()
		{
			// Sets the delivered quantity to the ordered quantity in every position of orders,
			// offers and purchase orders. None of the three UPDATEs has a WHERE clause.
			string sqlBefehl = "UPDATE $AUFTRAGSPOSITIONEN$ SET Liefermenge = Bestellmenge";
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);

			sqlBefehl = "UPDATE $ANGEBOTSPOSITIONEN$ SET Liefermenge = Bestellmenge";
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);

			sqlBefehl = "UPDATE $BESTELLPOSITIONEN$ SET Liefermenge = Bestellmenge";
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void STUECKLAENGENprüfen()
		{
			// Removes piece-length rows of flagged articles.
			string sqlBefehl = "BEGIN " +
							   "\n" +
								"DELETE FROM $STÜCKLÄNGEN$ WHERE ArtikelID in (SELECT ID FROM $ARTIKEL$ WHERE Gelöscht <> 0 " +
								"\n" +
								"AND ID <> '00000000-0000-0000-0000-000000000000') " +
								"\n" +
								"END";
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void VERKAUFSKONDITIONENprüfen()
		{
			// Sales conditions are cleaned by customer and then by article, so a row goes if
			// either reference is flagged.
			string sqlBefehl = "BEGIN " +
							   "\n" +
								"DELETE FROM $VERKAUFSKONDITIONEN$ WHERE KundeID in (SELECT ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 " +
								"\n" +
								"AND ID <> '00000000-0000-0000-0000-000000000000') " +
								"\n" +
								"END";
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);

			sqlBefehl = "BEGIN " +
						"\n" +
						"DELETE FROM $VERKAUFSKONDITIONEN$ WHERE ArtikelID in (SELECT ID FROM $ARTIKEL$ WHERE Gelöscht <> 0 " +
						"\n" +
						"AND ID <> '00000000-0000-0000-0000-000000000000') " +
						"\n" +
						"END";
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
		}

		//********************************************************************
		public void VERTRETERPROVISIONENprüfen()
		{
			// Agent commissions are cleaned by agent and then by customer, both checked against
			// flagged addresses.
			string sqlBefehl = "BEGIN " +
							   "\n" +
								"DELETE FROM $VERTRETERPROVISIONEN$ WHERE VertreterID in (SELECT ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 " +
								"\n" +
								"AND ID <> '00000000-0000-0000-0000-000000000000') " +
								"\n" +
								"END";
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);

			sqlBefehl = "BEGIN " +
						"\n" +
						"DELETE FROM $VERTRETERPROVISIONEN$ WHERE KundeID in (SELECT ID FROM $ADRESSEN$ WHERE Gelöscht <> 0 " +
						"\n" +
						"AND ID <> '00000000-0000-0000-0000-000000000000') " +
						"\n" +
						"END";
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			_FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);

		}

		//********************************************************************
		public void SqlScriptsAusfuehren()
		{
			//Skript aus Datei lesen
			string sqlBefehl;
			// Reads an SQL script embedded in the assembly as a manifest resource and decodes it
			// with Encoding.Default. GetManifestResourceStream returns null for an unknown
			// resource name, and the StreamReader constructor then throws ArgumentNullException.
			using (System.IO.StreamReader reader = new System.IO.StreamReader(
				System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("DAL.Diverses.SqlScripts.LeereAdressenLoeschen.sql"), System.Text.Encoding.Default))
				sqlBefehl = reader.ReadToEnd();

			MessageBox.Show("CommanText", "Datenbankprüfung", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

			// The script text gets the same token replacement as the inline statements and then
			// runs as one batch.
			sqlBefehl = _FirmenDaten.Tabellennamen.ReplaceTablenames(sqlBefehl);
			this._FirmenDaten.Database.ServerConnection.ExecuteSQLQuery(sqlBefehl);
			// The success message is shown as soon as ExecuteSQLQuery returns; no result is
			// inspected.
			MessageBox.Show("Leere Adressen erfolgreich gelöscht!", "Datenbankprüfung", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		#endregion

		//********************************************************************
		private void DatenbankPruefenStarten_Click(object sender, EventArgs e)
		{
			// The current cursor is saved so it can be restored after the run.
			System.Windows.Forms.Cursor crs = this.Cursor;
			// The button stays disabled for the whole run and is enabled again only after the
			// final message box has been confirmed.
			ButtonCheckDatabase.Enabled = false;
			this.LabelProgrammState.Visible = true;
			this.LabelProgrammState.Blinken = true;
			// Refresh paints the label immediately, because the checks that follow run on the UI
			// thread and no regular paint would happen until they finish.
			this.LabelProgrammState.Refresh();
			this.Cursor = Cursors.WaitCursor;

			//Datenbankversion
			DATENBANKAENDERUNGENprüfen();
			// Constants are seeded and corrected after the schema changes and before any data
			// cleanup.
			KONSTANTENprüfen();

			//Tabellen von nicht mehr vorhandenen Datensätzen bereinigen
			//Angebote
			ANGEBOTEprüfen();
			// The following steps delete rows that refer to flagged addresses or articles, or
			// positions without a header. None of them deletes a row because of its own Gelöscht
			// flag.
			ARCHIVANGEBOTEprüfen();
			//Aufträge
			AUFTRÄGEprüfen();
			ARCHIVAUFTRÄGEprüfen();
			//Belege
			BELEGE_POSITIONEN_ABprüfen();
			// The five document-position cleanups are independent of each other, so their order
			// among themselves does not matter.
			BELEGE_POSITIONEN_ANprüfen();
			BELEGE_POSITIONEN_BEprüfen();
			BELEGE_POSITIONEN_LIprüfen();
			BELEGE_POSITIONEN_REprüfen();
			//Bestellungen
			BESTELLUNGENprüfen();
			BESTELLVORSCHLAGprüfen();
			//Lager und Material
			LAGERMENGENprüfen();
			// Material positions are matched against the headers as they stand before
			// MATERIALERFASSUNGprüfen removes headers of flagged customers.
			MATERIALERFASSUNGPOSITIONENprüfen();
			MATERIALERFASSUNGprüfen();
			//Provisionen
			PROVISIONENprüfen();
			//Kunden-, Lieferanten- und Mitarbeiterdaten
			KUNDENDATENprüfen();
			LIEFERANTENDATENprüfen();
			MITARBEITERDATENprüfen();
			//Kundeninfo
			KUNDENINFOprüfen();
			RECHNUNGSANSCHRIFTENprüfen();
			//Verschiedenes
			ANSPRECHPARTNERprüfen();
			AKTIVITAETENprüfen();
			// ADRESSENprüfen runs after all address-dependent cleanups and removes only addresses
			// whose listed text fields are empty.
			ADRESSENprüfen();
			//Artikel
			ARTIKEL_BATCHNUMMERprüfen();
			ARTIKEL_EINKAUFSPREISEprüfen();
			ARTIKEL_FREMDSPACHEprüfen();
			ARTIKEL_Preislistenprüfen();
			ARTIKEL_STAFFELPREISEprüfen();
			ARTIKEL_ZUSATZDATENprüfen();
			//EK.SK.VK Konditionen
			EINKAUFSKONDITIONENprüfen();
			VERKAUFSKONDITIONENprüfen();
			//Vertreterprovisionen
			VERTRETERPROVISIONENprüfen();
			//Stücklängenartikel
			STUECKLAENGENprüfen();
			// Neue Tabellenstruktur ab ML 1.7.32 Artikeleinträge prüfen
			if (DateTime.Today < new DateTime(2025, 7, 31)) ArtikelTabellenPruefen();

			//2007.06 Fälligkeit neuberechnen!
			if (DateTime.Today < new DateTime(2007, 6, 1))
			{
				// This step, the article-table creation above and the order-value check below run
				// only while today's date is before their fixed cutoffs. The quantity overwrite in
				// between depends on a marker string in the working-directory switch.
				OP_Faelligkeit_neuberechnen();
			}

			//Spezielle Bereinigungen/Erweiterungen
			if (this._FirmenDaten.Projektschalter(DAL.Konstante.ProjektschalterID.PfadArbeitsverzeichnis).IndexOf("SELSATRO") != -1) SetLiefermengeToBestellmenge();

			//Auftragswerte
			if (DateTime.Today < new DateTime(2008, 5, 1)) AuftragswerteÜberprüfen();

			// Label and cursor are restored before the success message, so the modal box appears
			// with the normal cursor.
			this.LabelProgrammState.Blinken = false;
			this.LabelProgrammState.Visible = false;
			this.Cursor = crs;
			MessageBox.Show("Datenbank erfolgreich überprüft!", "Datenbankprüfung", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			// Enabling the button again comes last, after the user has confirmed the success
			// message.
			ButtonCheckDatabase.Enabled = true;
		}
	}
}
