using System;

namespace DAL.Kontakte
{
	/// <summary>
	/// Verweis auf eine Adresse; AlleAdressen steht für alle
	/// </summary>
	public class KontakteItemView
	{
		public static readonly KontakteItemView AlleAdressen = new KontakteItemView(Guid.Empty);

		public Guid ID;

		public KontakteItemView(Guid ID)
		{
			this.ID = ID;
		}
	}
}
