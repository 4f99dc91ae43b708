using System;

namespace DAL.Konstante
{
	/// <summary>
	/// Eine Konstante: Kennung und Nummer, Bezeichnung und Wert
	/// </summary>
	public class KonstantenItemView
	{
		public Guid ID;
		public string Kennung;
		public int Nummer;
		public string Bezeichnung;
		public string Wert;

		public KonstantenItemView(Guid ID, string Kennung, int Nummer, string Bezeichnung, string Wert)
		{
			this.ID = ID;
			this.Kennung = Kennung;
			this.Nummer = Nummer;
			this.Bezeichnung = Bezeichnung;
			this.Wert = Wert;
		}

		public override string ToString()
		{
			return this.Bezeichnung;
		}
	}

	/// <summary>Kennungen der Konstanten</summary>
	public enum KonstantenKennung
	{
		Lagerbuchhaltung
	}

	/// <summary>Nummern der Projektschalter (PRJSCHALTER)</summary>
	public enum ProjektschalterID
	{
		PfadArbeitsverzeichnis = 1
	}
}
