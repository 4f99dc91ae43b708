namespace DAL.Common
{
	/// <summary>
	/// Art eines Belegkopfes
	/// </summary>
	public enum Kopfzeilenart
	{
		Angebotskopfzeile,
		Auftragskopfzeile,
		Bestellkopfzeile
	}
}
