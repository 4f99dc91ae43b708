/*
 * Splits a constant's value at semicolons into two discount steps (days, percent) and a net day
 * count; a part that is missing or not a number becomes 0, and a null constant gives all zeros.
 */
using System;
using System.Globalization;

namespace DAL.Konstante
{
	/// <summary>
	/// Zahlungsbedingung aus dem Wert einer Konstanten: "Tage1;Prozent1;Tage2;Prozent2;Tage3",
	/// z.B. "10;2;0;0;30" für 10 Tage 2%, 30 Tage netto
	/// </summary>
	public class ZahlungsbedingungenItemView
	{
		public int Tage1;
		public double Prozent1;
		public int Tage2;
		public double Prozent2;
		public int Tage3;

		public ZahlungsbedingungenItemView(KonstantenItemView Konstante)
		{
			string[] Teile = (Konstante == null ? "" : Konstante.Wert).Split(';');
			this.Tage1 = (int)Zahl(Teile, 0);
			this.Prozent1 = Zahl(Teile, 1);
			this.Tage2 = (int)Zahl(Teile, 2);
			this.Prozent2 = Zahl(Teile, 3);
			this.Tage3 = (int)Zahl(Teile, 4);
		}

		private static double Zahl(string[] Teile, int i)
		{
			double d;
			// A comma becomes a dot, so "2,5" reads as 2.5; the int casts in the constructor
			// truncate, so "10.9" days gives 10.
			if(i < Teile.Length && double.TryParse(Teile[i].Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				return d;
			return 0;
		}
	}
}
