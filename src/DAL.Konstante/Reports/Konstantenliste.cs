/*
 * Prints a list of constants as a PrintDocument. Each page repeats the title, the description and
 * the column heads, then draws rows until the bottom margin is reached. _Zeile carries the next
 * row across pages and is reset when printing begins, so the document can be printed or previewed
 * more than once.
 */
using System.Drawing;
using System.Drawing.Printing;

namespace DAL.Konstante.Reports
{
	/// <summary>
	/// Bericht Konstantenliste: Titel, Beschreibung (der Filter) und eine Zeile je Konstante, über so viele Seiten wie nötig
	/// </summary>
	public class Konstantenliste : PrintDocument
	{
		private KonstantenViewList _Liste;
		private int _Zeile = 0;

		public Konstantenliste(KonstantenViewList Liste)
		{
			this._Liste = Liste;
			this.DocumentName = "Konstantenliste";
		}

		public void PrintToPrinter(int Kopien)
		{
			this.PrinterSettings.Copies = (short)Kopien;
			this.Print();
		}

		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);
			this._Zeile = 0;
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);
			Graphics g = e.Graphics;
			g.PageUnit = GraphicsUnit.Point;
			// Margin bounds are in hundredths of an inch, and multiplying by 0.72 turns them into
			// points: 100 becomes 72 pt, which matches the Point page unit.
			RectangleF r = new RectangleF(e.MarginBounds.Left * 0.72f, e.MarginBounds.Top * 0.72f, e.MarginBounds.Width * 0.72f, e.MarginBounds.Height * 0.72f);
			using(Font Titel = new Font("Arial", 16, FontStyle.Bold))
			using(Font Text = new Font("Arial", 9))
			using(Font Fett = new Font("Arial", 9, FontStyle.Bold))
			{
				float y = r.Top;
				g.DrawString("Konstantenliste", Titel, Brushes.Black, r.Left, y);
				y += Titel.GetHeight(g) + 4;
				foreach(string Zeile in this._Liste.Description.Trim().Split('\n'))
				{
					g.DrawString(Zeile, Text, Brushes.Black, r.Left, y);
					y += Text.GetHeight(g);
				}
				y += 10;
				// The columns start 0, 105, 165 and 415 points from the left margin.
				float[] x = { r.Left, r.Left + 105, r.Left + 165, r.Left + 415 };
				string[] Kopf = { "Kennung", "Nummer", "Bezeichnung", "Wert" };
				for(int i = 0; i < 4; i++) g.DrawString(Kopf[i], Fett, Brushes.Black, x[i], y);
				y += Fett.GetHeight(g) + 6;
				float Höhe = Text.GetHeight(g) + 2;
				// A row is drawn only if its whole height fits above the bottom margin.
				while(this._Zeile < this._Liste.Count && y + Höhe <= r.Bottom)
				{
					KonstantenItemView k = this._Liste[this._Zeile++];
					string[] Spalten = { k.Kennung, k.Nummer.ToString(), k.Bezeichnung, k.Wert };
					for(int i = 0; i < 4; i++)
					{
						// Each cell is cut to its first 40 characters.
						string Spalte = Spalten[i].Length > 40 ? Spalten[i].Substring(0, 40) : Spalten[i];
						g.DrawString(Spalte, Text, Brushes.Black, x[i], y);
					}
					y += Höhe;
				}
				e.HasMorePages = this._Zeile < this._Liste.Count;
			}
		}
	}
}
