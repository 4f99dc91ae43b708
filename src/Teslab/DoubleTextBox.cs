/*
 * TextBox that filters typed characters so the text stays a number with at most Decimal places. It
 * reads and writes that number as a double in the current culture.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace Teslab.DoubleTextBox
{
	/// <summary>
	/// Eingabefeld für eine Zahl mit Decimal Nachkommastellen; ein Minuszeichen nur bei AllowNegativeNumbers
	/// </summary>
	public class DoubleTextBox : TextBox
	{
		public bool AllowNegativeNumbers = false;
		public int Decimal = 2;

		public double Value
		{
			get
			{
				double d;
				// Text that doesn't parse, including empty text, reads as 0.
				return double.TryParse(this.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out d) ? d : 0;
			}
			set { this.Text = value.ToString("F" + this.Decimal, CultureInfo.CurrentCulture); }
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			string Komma = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			char c = e.KeyChar;
			if(char.IsControl(c)) { base.OnKeyPress(e); return; }
			// Checks the text as it would read after this key replaces the selection. For example,
			// with Decimal 2, a comma separator and text "1,23", a digit typed at the end gives
			// "1,234" with three places, so it is refused.
			string Neu = this.Text.Remove(this.SelectionStart, this.SelectionLength).Insert(this.SelectionStart, c.ToString());
			bool Ziffer = char.IsDigit(c) && (Neu.IndexOf(Komma) < 0 || Neu.Length - Neu.IndexOf(Komma) - Komma.Length <= this.Decimal);
			bool Minus = c == '-' && this.AllowNegativeNumbers && Neu.IndexOf('-') == 0 && Neu.LastIndexOf('-') == 0;
			bool Trenner = c.ToString() == Komma && this.Decimal > 0 && Neu.IndexOf(Komma) == Neu.LastIndexOf(Komma);
			e.Handled = !(Ziffer || Minus || Trenner);
			base.OnKeyPress(e);
		}
	}
}
