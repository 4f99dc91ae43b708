/*
 * Shows a KonstantenViewList in a ListView and rebuilds all columns and rows whenever the list or
 * the display mode is set. Each row's Tag holds its KonstantenItemView, which selection reads and
 * writes.
 */
using System.Windows.Forms;

namespace DAL.Konstante.Forms
{
	/// <summary>
	/// Liste von Konstanten mit Kennung, Nummer, Bezeichnung und Wert (nur Bezeichnung bei ShowBezeichnungOnly)
	/// </summary>
	public class KonstanteListView : ListView
	{
		private KonstantenViewList _KonstantenViewList = null;
		private bool _ShowBezeichnungOnly = false;

		public KonstantenViewList KonstantenViewList
		{
			get { return this._KonstantenViewList; }
			set
			{
				this._KonstantenViewList = value;
				this.Füllen();
			}
		}

		public bool ShowBezeichnungOnly
		{
			get { return this._ShowBezeichnungOnly; }
			set
			{
				this._ShowBezeichnungOnly = value;
				this.Füllen();
			}
		}

		public KonstantenItemView SelectedKonstante
		{
			// Returns the constant of the first selected row, or null when nothing is selected.
			get { return this.SelectedItems.Count == 0 ? null : (KonstantenItemView)this.SelectedItems[0].Tag; }
			set
			{
				// Rows are matched by reference to their Tag, so only an instance from the current
				// list selects a row; null clears the selection.
				foreach(ListViewItem Item in this.Items)
					Item.Selected = value != null && Item.Tag == value;
			}
		}

		private void Füllen()
		{
			// BeginUpdate and EndUpdate suppress redrawing while the columns and rows are
			// replaced.
			this.BeginUpdate();
			this.Items.Clear();
			this.Columns.Clear();
			if(!this._ShowBezeichnungOnly)
			{
				this.Columns.Add("Kennung", 120);
				this.Columns.Add("Nummer", 70, HorizontalAlignment.Right);
			}
			this.Columns.Add("Bezeichnung", 300);
			if(!this._ShowBezeichnungOnly)
				this.Columns.Add("Wert", 200);
			if(this._KonstantenViewList != null)
			{
				foreach(KonstantenItemView k in this._KonstantenViewList)
				{
					ListViewItem Item = this._ShowBezeichnungOnly ? new ListViewItem(k.Bezeichnung)
						: new ListViewItem(new string[] { k.Kennung, k.Nummer.ToString(), k.Bezeichnung, k.Wert });
					Item.Tag = k;
					this.Items.Add(Item);
				}
			}
			this.EndUpdate();
		}
	}
}
