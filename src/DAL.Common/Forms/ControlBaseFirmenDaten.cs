using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DAL.Firmendaten;

namespace DAL.Common.Forms
{
	/// <summary>
	/// Grundlage der Programme (Bildschirme) einer Firma: das Hauptfenster zeigt HeaderText und ProgID im Menü
	/// und die mit AddMenuItem angemeldeten Menüpunkte in seiner Menüleiste.
	/// </summary>
	public class ControlBaseFirmenDaten : UserControl
	{
		protected FirmenDaten _FirmenDaten;
		private string _HeaderText = "";
		private string _ProgID = "";
		public readonly List<MenuItem> MenuItems = new List<MenuItem>();

		public ControlBaseFirmenDaten(FirmenDaten fd)
		{
			this._FirmenDaten = fd;
		}

		public string HeaderText
		{
			get { return this._HeaderText; }
			set { this._HeaderText = value; }
		}

		public string ProgID
		{
			get { return this._ProgID; }
			set { this._ProgID = value; }
		}

		public void AddMenuItem(string Text, EventHandler Handler, Shortcut Shortcut)
		{
			this.MenuItems.Add(new MenuItem(Text, Handler, Shortcut));
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if(this._FirmenDaten != null)
				this.InitViewLists();
		}

		public virtual void InitViewLists()
		{
		}

		public virtual void UpdateView()
		{
		}
	}
}
