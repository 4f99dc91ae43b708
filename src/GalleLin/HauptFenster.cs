/*
 * Main window that builds one set of program controls for the chosen company, lists them in the
 * Programme menu and docks the chosen one into the form. Choosing a company in the Firma menu
 * disposes the old controls and builds new ones with a fresh FirmenDaten. Showing a program moves
 * its menu items under an extra menu entry named after it. The window starts with the first
 * company of the master data.
 */
using System;
using System.Windows.Forms;
using DBAL;
using DAL.Common.Forms;
using DAL.Masterdaten;
using DAL.Firmendaten;

namespace GalleLin
{
	/// <summary>
	/// Hauptfenster: zeigt Firma und Benutzer im Titel und die Programme der Firma, gewählt im Menü "Programme";
	/// die Menüpunkte des gezeigten Programms stehen in der Menüleiste unter seinem Namen.
	/// </summary>
	public class HauptFenster : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu MainMenu;
		private System.Windows.Forms.MenuItem MenuItemDatei;
		private System.Windows.Forms.MenuItem MenuItemFirma;
		private System.Windows.Forms.MenuItem MenuItemBeenden;
		private System.Windows.Forms.MenuItem MenuItemProgramme;
		private System.Windows.Forms.MenuItem MenuItemProgramm;

		private Database _Database;
		private BenutzerItemView _Benutzer;
		private ControlBaseFirmenDaten _Programm = null;
		private ControlBaseFirmenDaten[] _Programme = new ControlBaseFirmenDaten[0];

		public HauptFenster(Database Database, MasterDaten md, BenutzerItemView Benutzer)
		{
			InitializeComponent();
			this._Database = Database;
			this._Benutzer = Benutzer;
			foreach(FirmaItemView Firma in md.Firmen)
			{
				// Each menu entry's handler captures this local copy of its company.
				FirmaItemView f = Firma;
				this.MenuItemFirma.MenuItems.Add(Firma.Firmenname, delegate { this.FirmaWählen(f); });
			}
			// The Firma menu is hidden when there is only one company; md.Firmen[0] below needs at
			// least one.
			this.MenuItemFirma.Visible = md.Firmen.Length > 1;
			this.FirmaWählen(md.Firmen[0]);
		}

		#region Vom Windows Form-Designer generierter Code
		private void InitializeComponent()
		{
			this.MainMenu = new System.Windows.Forms.MainMenu();
			this.MenuItemDatei = new System.Windows.Forms.MenuItem();
			this.MenuItemFirma = new System.Windows.Forms.MenuItem();
			this.MenuItemBeenden = new System.Windows.Forms.MenuItem();
			this.MenuItemProgramme = new System.Windows.Forms.MenuItem();
			this.MenuItemProgramm = new System.Windows.Forms.MenuItem();
			// 
			// MainMenu
			// 
			this.MainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.MenuItemDatei,
				this.MenuItemProgramme,
				this.MenuItemProgramm});
			// 
			// MenuItemDatei
			// 
			this.MenuItemDatei.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.MenuItemFirma,
				this.MenuItemBeenden});
			this.MenuItemDatei.Text = "Datei";
			// 
			// MenuItemFirma
			// 
			this.MenuItemFirma.Text = "Firma";
			// 
			// MenuItemBeenden
			// 
			this.MenuItemBeenden.Text = "Beenden";
			this.MenuItemBeenden.Click += new System.EventHandler(this.MenuItemBeenden_Click);
			// 
			// MenuItemProgramme
			// 
			this.MenuItemProgramme.Text = "Programme";
			// 
			// MenuItemProgramm
			// 
			this.MenuItemProgramm.Visible = false;
			// 
			// HauptFenster
			// 
			this.ClientSize = new System.Drawing.Size(800, 580);
			this.Menu = this.MainMenu;
			this.Name = "HauptFenster";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "GalleLin";
		}
		#endregion

		private void FirmaWählen(FirmaItemView Firma)
		{
			FirmenDaten fd = new FirmenDaten(this._Database, Firma);
			this.Text = "GalleLin - " + Firma.Firmenname + " - Benutzer: " + this._Benutzer.Benutzername;
			// Removes the shown program from the form before its control is disposed with the rest
			// of the old set.
			this.ProgrammZeigen(null);
			foreach(ControlBaseFirmenDaten Alt in this._Programme)
				Alt.Dispose();
			this.MenuItemProgramme.MenuItems.Clear();
			ControlBaseFirmenDaten[] Programme = new ControlBaseFirmenDaten[] {
				new DAL.Konstante.Forms.KonstantenListeControl(fd),
				new DAL.Diverses.Forms.CheckDatabaseControl(fd),
				new DAL.Diverses.Forms.DatabaseTools(fd)};
			this._Programme = Programme;
			foreach(ControlBaseFirmenDaten Programm in Programme)
			{
				ControlBaseFirmenDaten p = Programm;
				this.MenuItemProgramme.MenuItems.Add(Programm.ProgID + " " + Programm.HeaderText, delegate { this.ProgrammZeigen(p); });
			}
		}

		private void ProgrammZeigen(ControlBaseFirmenDaten Programm)
		{
			if(this._Programm != null)
				this.Controls.Remove(this._Programm);
			this._Programm = Programm;
			this.MenuItemProgramm.MenuItems.Clear();
			// Also hidden for a program without menu items, so an empty menu never appears.
			this.MenuItemProgramm.Visible = Programm != null && Programm.MenuItems.Count > 0;
			if(Programm == null) return;
			this.MenuItemProgramm.Text = Programm.HeaderText;
			foreach(MenuItem Item in Programm.MenuItems)
				this.MenuItemProgramm.MenuItems.Add(Item);
			// Docking makes the program fill the client area below the menu bar.
			Programm.Dock = DockStyle.Fill;
			this.Controls.Add(Programm);
		}

		private void MenuItemBeenden_Click(object sender, EventArgs e)
		{
			this.Close();
		}
	}
}
