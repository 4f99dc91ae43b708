/*
 * A label that shows a payment term as readable text. Its handler takes the constant selected in a
 * ComboBoxKonstante and wraps it in a ZahlungsbedingungenItemView. The property setter then sets
 * the label's text and enabled state.
 */
namespace DAL.Konstante.Forms
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for ZahlungsbedingungControl.
	/// </summary>
	public class ZahlungsbedingungControl : Label
	{
		#region Private data

		private ZahlungsbedingungenItemView _Zahlungsbedingung = null;

		#endregion

		#region Handlers

		public void ZahlungsbedingungChanged(object sender, EventArgs e)
		{
			ComboBoxKonstante cb = sender as ComboBoxKonstante;
			// Events from any other sender are ignored.
			if (cb == null) return;

			KonstantenItemView kiw = cb.SelectedKonstante;
			this.Zahlungsbedingung = kiw == null ? null : new ZahlungsbedingungenItemView(kiw);
		}


		#endregion

		#region Constructors 

		public ZahlungsbedingungControl() : base()
		{}

		#endregion
		#region Properties

		public ZahlungsbedingungenItemView Zahlungsbedingung
		{
			get { return this._Zahlungsbedingung; }
			set
			{
				this._Zahlungsbedingung = value;
				// The label is enabled only while a payment term is set.
				this.Enabled = this._Zahlungsbedingung != null;
				if (this._Zahlungsbedingung == null)
					this.Text = "keine Angabe";
				else
				{
					this.Text = "";
					// Discount tiers with zero days are skipped, but the net days always appear.
					// For example, Tage1=10, Prozent1=2, Tage2=0 and Tage3=30 give "10 Tage 2%, 30
					// Tage netto".
					if (this._Zahlungsbedingung.Tage1 != 0) this.Text = this.Text + this._Zahlungsbedingung.Tage1 + " Tage " + this._Zahlungsbedingung.Prozent1 + "%, ";
					if (this._Zahlungsbedingung.Tage2 != 0) this.Text = this.Text + this._Zahlungsbedingung.Tage2 + " Tage " + this._Zahlungsbedingung.Prozent2 + "%, ";
					this.Text = this.Text + this._Zahlungsbedingung.Tage3 + " Tage netto";
				}
			}
		}
		
		#endregion
	}
}
