/*
 * A label whose text colour alternates every 500 ms while Blinken is true; the colour in effect
 * when blinking starts is saved and restored when it stops.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Teslab.BlinkLabel
{
	/// <summary>
	/// Label, dessen Text in BlinkFarbe blinkt, solange Blinken gesetzt ist und es sichtbar ist
	/// </summary>
	public class BlinkLabel : Label
	{
		private Timer _Timer = new Timer();
		private bool _Blinken = false;
		private Color _Farbe;

		public Color BlinkFarbe = Color.Red;

		public BlinkLabel()
		{
			this._Timer.Interval = 500;
			this._Timer.Tick += new EventHandler(this.Timer_Tick);
		}

		public bool Blinken
		{
			get { return this._Blinken; }
			set
			{
				// The comparison with the old state keeps a repeated true from saving the current
				// blink colour as the original.
				if(value && !this._Blinken) this._Farbe = this.ForeColor;
				if(!value && this._Blinken) this.ForeColor = this._Farbe;
				this._Blinken = value;
				this._Timer.Enabled = value;
			}
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			// Switching to BackColor makes the text invisible, so it flashes between BlinkFarbe
			// and hidden; any other ForeColor goes to BlinkFarbe first.
			this.ForeColor = this.ForeColor == this.BlinkFarbe ? this.BackColor : this.BlinkFarbe;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing) this._Timer.Dispose();
			base.Dispose(disposing);
		}
	}
}
