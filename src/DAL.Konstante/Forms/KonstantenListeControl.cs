/*
 * Shows a filterable list of constants with print and preview. The filter is a Kennung range from
 * two combo boxes and a number range from two numeric text boxes. Search rebuilds
 * _KonstanteViewList from all constants in the company data and pushes it into the list view.
 * Print and preview run Search first, so the report always matches the current filter. The
 * validating handlers keep the number range ordered.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DAL.Common.Forms;
using Teslab.AutoScalePanel;
using System.Windows.Forms;
using Teslab.DoubleTextBox;
using DAL.Firmendaten;
using DAL.Common;

namespace DAL.Konstante.Forms
{
	public class KonstantenListeControl : ControlBaseFirmenDaten, ControlPrint
	{
		private AutoScalePanel Panel;
		private Label LabelKennungVon;
		private ComboBox ComboBoxKennungVon;
		private Label LabelKennungBis;
		private ComboBox ComboBoxKennungBis;
		private Label LabelNummerVon;
		private DoubleTextBox TextBoxNummerVon;
		private Label LabelNummerBis;
		private DoubleTextBox TextBoxNummerBis;
		private KonstanteListView ListViewConstants;
		/// <summary>
		/// Holds the list the view and the reports show: all constants at construction, then the
		/// filtered result after each Search.
		/// </summary>
		private KonstantenViewList _KonstanteViewList;

		public KonstantenListeControl() : base(null)
		{
			this.InitializeComponent();
		}

		public KonstantenListeControl(FirmenDaten fd) : base(fd)
		{
			this._KonstanteViewList = this._FirmenDaten.Konstanten.Alle;


			this.InitializeComponent();

			// F10 searches, F8 prints and F9 opens the preview.
			this.AddMenuItem("Suchen",new System.EventHandler(this.Search), Shortcut.F10);
			this.AddMenuItem("Drucken",new System.EventHandler(this.Print), Shortcut.F8);
			this.AddMenuItem("Druckvorschau",new System.EventHandler(this.PrintPreview), Shortcut.F9);
		}


		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// Shows the unfiltered list as soon as the control is created.
			this.UpdateView();
		}


		public override void InitViewLists()
		{
			
			this.ComboBoxKennungVon.Items.Clear();
			this.ComboBoxKennungBis.Items.Clear();
			Int32 i = -1;
			
			// Compares each Kennung only with the last one added (index i), so repeats are dropped
			// only where they follow each other. For example, A, A, B, A becomes A, B, A.
			foreach(KonstantenItemView k in this._FirmenDaten.Konstanten.Alle)
			{
				if (i == -1)
				{
					this.ComboBoxKennungVon.Items.Add(k.Kennung);
					this.ComboBoxKennungBis.Items.Add(k.Kennung);
					i = 0;
				}
				else
				{
					if (k.Kennung != Convert.ToString(this.ComboBoxKennungVon.Items[i]))
					{
						this.ComboBoxKennungVon.Items.Add(k.Kennung);
						this.ComboBoxKennungBis.Items.Add(k.Kennung);
						i++;
					}
				}
			}
			// Presets the widest Kennung range, first entry to last, together with the numbers 0
			// to 9999.
			if (this.ComboBoxKennungVon.Items.Count > 0)
			{
				this.ComboBoxKennungVon.Text = this.ComboBoxKennungVon.Items[0].ToString();
				this.ComboBoxKennungBis.Text = this.ComboBoxKennungBis.Items[this.ComboBoxKennungBis.Items.Count-1].ToString();
			}
			this.TextBoxNummerVon.Text = "0";
			this.TextBoxNummerBis.Text = "9999";

			this.ListViewConstants.KonstantenViewList = this._KonstanteViewList;
		}


		private void InitializeComponent()
		{
			this.LabelKennungVon = new System.Windows.Forms.Label();
			this.ComboBoxKennungVon = new System.Windows.Forms.ComboBox();
			this.LabelKennungBis = new System.Windows.Forms.Label();
			this.ComboBoxKennungBis = new System.Windows.Forms.ComboBox();
			this.LabelNummerVon = new System.Windows.Forms.Label();
			this.TextBoxNummerVon = new Teslab.DoubleTextBox.DoubleTextBox();
			this.LabelNummerBis = new System.Windows.Forms.Label();
			this.TextBoxNummerBis = new Teslab.DoubleTextBox.DoubleTextBox();
			this.Panel = new Teslab.AutoScalePanel.AutoScalePanel();
			this.ListViewConstants = new DAL.Konstante.Forms.KonstanteListView();
			this.Panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// LabelKennungVon
			// 
			this.LabelKennungVon.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelKennungVon.Location = new System.Drawing.Point(1, 16);
			this.LabelKennungVon.Name = "LabelKennungVon";
			this.LabelKennungVon.Size = new System.Drawing.Size(80, 20);
			this.LabelKennungVon.TabIndex = 1;
			this.LabelKennungVon.Text = "Kennung von";
			// 
			// ComboBoxKennungVon
			// 
			this.ComboBoxKennungVon.Location = new System.Drawing.Point(100, 16);
			this.ComboBoxKennungVon.Name = "ComboBoxKennungVon";
			this.ComboBoxKennungVon.Size = new System.Drawing.Size(180, 21);
			this.ComboBoxKennungVon.TabIndex = 2;
			// 
			// LabelKennungBis
			// 
			this.LabelKennungBis.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelKennungBis.Location = new System.Drawing.Point(1, 40);
			this.LabelKennungBis.Name = "LabelKennungBis";
			this.LabelKennungBis.Size = new System.Drawing.Size(80, 20);
			this.LabelKennungBis.TabIndex = 3;
			this.LabelKennungBis.Text = "Kennung bis";
			// 
			// ComboBoxKennungBis
			// 
			this.ComboBoxKennungBis.Location = new System.Drawing.Point(100, 40);
			this.ComboBoxKennungBis.Name = "ComboBoxKennungBis";
			this.ComboBoxKennungBis.Size = new System.Drawing.Size(180, 21);
			this.ComboBoxKennungBis.TabIndex = 4;
			// 
			// LabelNummerVon
			// 
			this.LabelNummerVon.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelNummerVon.Location = new System.Drawing.Point(1, 64);
			this.LabelNummerVon.Name = "LabelNummerVon";
			this.LabelNummerVon.Size = new System.Drawing.Size(80, 20);
			this.LabelNummerVon.TabIndex = 5;
			this.LabelNummerVon.Text = "Nummer von";
			// 
			// TextBoxNummerVon
			// 
			this.TextBoxNummerVon.AllowNegativeNumbers = false;
			this.TextBoxNummerVon.Decimal = 0;
			this.TextBoxNummerVon.Location = new System.Drawing.Point(100, 64);
			this.TextBoxNummerVon.MaxLength = 10;
			this.TextBoxNummerVon.Name = "TextBoxNummerVon";
			this.TextBoxNummerVon.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.TextBoxNummerVon.Size = new System.Drawing.Size(180, 20);
			this.TextBoxNummerVon.TabIndex = 6;
			this.TextBoxNummerVon.Text = "0";
			this.TextBoxNummerVon.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.TextBoxNummerVon.Value = 0;
			this.TextBoxNummerVon.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxNummerVon_Validating);
			// 
			// LabelNummerBis
			// 
			this.LabelNummerBis.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelNummerBis.Location = new System.Drawing.Point(1, 88);
			this.LabelNummerBis.Name = "LabelNummerBis";
			this.LabelNummerBis.Size = new System.Drawing.Size(80, 20);
			this.LabelNummerBis.TabIndex = 7;
			this.LabelNummerBis.Text = "Nummer bis";
			// 
			// TextBoxNummerBis
			// 
			this.TextBoxNummerBis.AllowNegativeNumbers = false;
			this.TextBoxNummerBis.Decimal = 0;
			this.TextBoxNummerBis.Location = new System.Drawing.Point(100, 88);
			this.TextBoxNummerBis.MaxLength = 10;
			this.TextBoxNummerBis.Name = "TextBoxNummerBis";
			this.TextBoxNummerBis.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.TextBoxNummerBis.Size = new System.Drawing.Size(180, 20);
			this.TextBoxNummerBis.TabIndex = 8;
			this.TextBoxNummerBis.Text = "0";
			this.TextBoxNummerBis.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.TextBoxNummerBis.Value = 0;
			this.TextBoxNummerBis.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxNummerBis_Validating);
			// 
			// Panel
			// 
			this.Panel.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.LabelKennungVon,
																				this.ComboBoxKennungVon,
																				this.LabelKennungBis,
																				this.ComboBoxKennungBis,
																				this.LabelNummerVon,
																				this.TextBoxNummerVon,
																				this.LabelNummerBis,
																				this.TextBoxNummerBis});
			this.Panel.Dock = System.Windows.Forms.DockStyle.Top;
			this.Panel.Location = new System.Drawing.Point(0, 0);
			this.Panel.Name = "Panel";
			this.Panel.Size = new System.Drawing.Size(300, 150);
			this.Panel.TabIndex = 9;
			// 
			// ListViewConstants
			// 
			this.ListViewConstants.BackColor = System.Drawing.SystemColors.Info;
			this.ListViewConstants.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.ListViewConstants.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ListViewConstants.FullRowSelect = true;
			this.ListViewConstants.HideSelection = false;
			this.ListViewConstants.KonstantenViewList = null;
			this.ListViewConstants.Location = new System.Drawing.Point(0, 197);
			this.ListViewConstants.Name = "ListViewConstants";
			this.ListViewConstants.SelectedKonstante = null;
			this.ListViewConstants.ShowBezeichnungOnly = false;
			this.ListViewConstants.Size = new System.Drawing.Size(720, 307);
			this.ListViewConstants.TabIndex = 10;
			this.ListViewConstants.UseCompatibleStateImageBehavior = false;
			this.ListViewConstants.View = System.Windows.Forms.View.Details;
			// 
			// KonstantenListeControl
			// 
			this.AutoScroll = true;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ListViewConstants,
																		  this.Panel});
			this.HeaderText = "Konstantenliste";
			this.Name = "KonstantenListeControl";
			this.ProgID = "D040:";
			this.Size = new System.Drawing.Size(720, 504);
			this.Panel.ResumeLayout(false);
			this.Panel.PerformLayout();
			this.ResumeLayout(false);

		}

		#region Methoden


		public override void UpdateView()
		{
			this.SuspendLayout();

			this.ListViewConstants.KonstantenViewList = this._KonstanteViewList;
			this.ListViewConstants.Refresh();

			this.ResumeLayout();
		}


		public void Print(object sender, EventArgs e)
		{
			// Searches first so the printout uses the current filter, not a list from an earlier
			// search.
			this.Search(sender, e);
			this._KonstanteViewList.Description = this.MakeReportDescription();
			DAL.Konstante.Reports.Konstantenliste DALReport = new DAL.Konstante.Reports.Konstantenliste(this._KonstanteViewList);
			DALReport.PrintToPrinter(1);
		}


		public void PrintPreview(object sender, EventArgs e)
		{
			this.Search(sender, e);
			this._KonstanteViewList.Description = this.MakeReportDescription();
			DAL.Konstante.Reports.Konstantenliste DALReport = new DAL.Konstante.Reports.Konstantenliste(this._KonstanteViewList);
			MLReportPreview.Show(DALReport);
		}

		public void Search(object sender, EventArgs e)
		{
			this.FillKonstantenViewList();
			this.UpdateView();
		}


		private void FillKonstantenViewList()
		{
			// Starts from KonstantenViewList.Empty and adds matching entries, so only what passes
			// both range tests is shown.
			this._KonstanteViewList = KonstantenViewList.Empty;
			foreach (KonstantenItemView kiw in this._FirmenDaten.Konstanten.Alle)
			{
				// Compares uppercased strings so the Kennung range ignores case, with both ends
				// inclusive.
				if ((String.Compare(kiw.Kennung.ToUpper(), this.ComboBoxKennungVon.Text.ToUpper()) >= 0) &&
					(String.Compare(kiw.Kennung.ToUpper(), this.ComboBoxKennungBis.Text.ToUpper()) <= 0))
				{
					// An empty Bis field leaves the upper number bound open, while Von always
					// applies.
					if ((kiw.Nummer >= this.TextBoxNummerVon.Value) && (this.TextBoxNummerBis.Text == "" || kiw.Nummer <= this.TextBoxNummerBis.Value))
					{
						this._KonstanteViewList.Add(kiw);
					}
				}
			}
		}

		private string MakeReportDescription()
		{
			// With Kennung A to C and numbers 0 to 9999 this yields "\nKennung von: A bis:
			// C\nNummer von:  0 bis: 9999". Each part is left out when its Von field is empty.
			string beschreibung = "";
			if (this.ComboBoxKennungVon.Text != "")
			{
				beschreibung += "\nKennung von: "+this.ComboBoxKennungVon.Text+
							" bis: "+this.ComboBoxKennungBis.Text+"\n";
			}
			if (this.TextBoxNummerVon.Text != "")
			{
				beschreibung += "Nummer von:  "+this.TextBoxNummerVon.Text+
							 " bis: "+this.TextBoxNummerBis.Text;
			}				
			
			return beschreibung;
		}

		#endregion

		private void TextBoxNummerBis_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				if (this.TextBoxNummerBis.Text != "")
				{
					// Cancelling the event keeps the focus in the field until Bis is not below
					// Von.
					if (this.TextBoxNummerBis.Value < this.TextBoxNummerVon.Value)
					{
						System.Windows.Forms.MessageBox.Show("'Bis-Nummer' darf nicht kleiner sein als 'Von-Nummer'");
						e.Cancel = true;
					}
				}
				else
				{
					// An emptied Bis field falls back to 9999, the preset upper bound.
					this.TextBoxNummerBis.Text = "9999";
				}
			}
			catch{}
		}

		private void TextBoxNummerVon_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				if (this.TextBoxNummerVon.Text != "")
				{
					// Von is checked against Bis only while Bis holds text; an emptied Von falls
					// back to 0. Any exception raised while reading the values is caught and
					// ignored, so the field then passes validation.
					if (this.TextBoxNummerBis.Text != "" && this.TextBoxNummerVon.Value > this.TextBoxNummerBis.Value)
					{
						System.Windows.Forms.MessageBox.Show("'Von-Nummer' darf nicht grösser sein als 'Bis-Nummer'");
						e.Cancel = true;
					}
				}
				else
				{
					this.TextBoxNummerVon.Text = "0";
				}
			}
			catch{}
		}
	}
}
