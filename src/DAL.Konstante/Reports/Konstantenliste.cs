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
			Rectangle r = e.MarginBounds;
			using(Font Titel = new Font("Arial", 16, FontStyle.Bold))
			using(Font Text = new Font("Arial", 9))
			using(Font Fett = new Font("Arial", 9, FontStyle.Bold))
			{
				float y = r.Top;
				g.DrawString("Konstantenliste", Titel, Brushes.Black, r.Left, y);
				y += Titel.GetHeight(g) + 4;
				SizeF Beschreibung = g.MeasureString(this._Liste.Description.Trim(), Text, r.Width);
				g.DrawString(this._Liste.Description.Trim(), Text, Brushes.Black, new RectangleF(r.Left, y, r.Width, Beschreibung.Height));
				y += Beschreibung.Height + 10;
				float[] x = { r.Left, r.Left + 110, r.Left + 170, r.Left + 450 };
				string[] Kopf = { "Kennung", "Nummer", "Bezeichnung", "Wert" };
				for(int i = 0; i < 4; i++) g.DrawString(Kopf[i], Fett, Brushes.Black, x[i], y);
				y += Fett.GetHeight(g) + 2;
				g.DrawLine(Pens.Black, r.Left, y, r.Right, y);
				y += 4;
				float Höhe = Text.GetHeight(g) + 2;
				while(this._Zeile < this._Liste.Count && y + Höhe <= r.Bottom)
				{
					KonstantenItemView k = this._Liste[this._Zeile++];
					string[] Spalten = { k.Kennung, k.Nummer.ToString(), k.Bezeichnung, k.Wert };
					for(int i = 0; i < 4; i++)
					{
						float Breite = (i < 3 ? x[i + 1] : r.Right) - x[i] - 4;
						g.DrawString(Spalten[i], Text, Brushes.Black, new RectangleF(x[i], y, Breite, Höhe), new StringFormat(StringFormatFlags.NoWrap));
					}
					y += Höhe;
				}
				e.HasMorePages = this._Zeile < this._Liste.Count;
			}
		}
	}
}
