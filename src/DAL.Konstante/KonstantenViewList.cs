using System.Collections.Generic;

namespace DAL.Konstante
{
	/// <summary>
	/// Eine Liste von Konstanten; Description beschreibt sie im Ausdruck
	/// </summary>
	public class KonstantenViewList : List<KonstantenItemView>
	{
		public string Description = "";

		/// <summary>Eine neue leere Liste</summary>
		public static KonstantenViewList Empty
		{
			get { return new KonstantenViewList(); }
		}
	}
}
