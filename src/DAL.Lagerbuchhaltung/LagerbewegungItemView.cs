namespace DAL.Lagerbuchhaltung
{
	/// <summary>
	/// Eine Lagerbewegung: Artikelnummer und Auftragsnummer
	/// </summary>
	public class LagerbewegungItemView
	{
		public string Artikelnummer;
		public int Auftragsnummer;

		/// <summary>
		/// Both values are stored as given; a null Artikelnummer is not rejected.
		/// </summary>
		public LagerbewegungItemView(string Artikelnummer, int Auftragsnummer)
		{
			this.Artikelnummer = Artikelnummer;
			this.Auftragsnummer = Auftragsnummer;
		}
	}
}
