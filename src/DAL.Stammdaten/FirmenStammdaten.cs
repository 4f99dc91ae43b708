using DBAL;
using DAL.Firmendaten;
using DAL.Masterdaten;

namespace DAL.Stammdaten
{
	/// <summary>
	/// Die Daten einer Firma, wie das Hauptfenster sie den Programmen gibt
	/// </summary>
	public class FirmenStammdaten : FirmenDaten
	{
		public FirmenStammdaten(Database Database, FirmaItemView Firma) : base(Database, Firma)
		{
		}
	}
}
